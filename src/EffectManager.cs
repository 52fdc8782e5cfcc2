using UnityEngine;

public class EffectManager {

	// puts an instance of the effect on the holder, as its child
	public static void PlayEffect(GameObject prefab, GameObject holder) {
		GameObject effect = Object.Instantiate(prefab, holder.transform.position, holder.transform.rotation);
		effect.transform.parent = holder.transform;
	}

	public static bool IsEffectPlaying(GameObject prefab, GameObject holder) {
		ParticleSystem particles = holder.GetComponentInChildren<ParticleSystem>();
		return particles != null && particles.isPlaying;
	}
}
