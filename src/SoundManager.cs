using UnityEngine;

/// <summary>
/// Holds the clips by name; plays one-shot sounds and one looped sound at a time.
/// </summary>
public class SoundManager : Singleton<SoundManager> {

	public AudioClip[] clips;
	AudioSource loopSource;

	void Awake() {
		loopSource = gameObject.AddComponent<AudioSource>();
		loopSource.loop = true;
	}

	AudioClip GetClip(string clipName) {
		foreach (AudioClip clip in clips) {
			if (clip.name == clipName) return clip;
		}
		return null;
	}

	public void PlaySound(string clipName, GameObject source) {
		AudioSource.PlayClipAtPoint(GetClip(clipName), source.transform.position);
	}

	public void PlayLoopedSound(string clipName, float volume) {
		loopSource.clip = GetClip(clipName);
		loopSource.volume = volume;
		loopSource.Play();
	}

	public void StopLoopedSound() {
		loopSource.Stop();
	}
}
