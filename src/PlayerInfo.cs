using UnityEngine;

/// <summary>
/// The player's progress, kept in PlayerPrefs.
/// </summary>
public class PlayerInfo {

	public static int currentPlay;
	public static bool soundOn;
	public static int currentUnlockedLevel;

	// first launch: no plays yet, sound on, level 1 unlocked
	public static void Init() {
		currentPlay = PlayerPrefs.GetInt("currentPlay", 0);
		soundOn = PlayerPrefs.GetInt("soundOn", 1) == 1;
		currentUnlockedLevel = PlayerPrefs.GetInt("currentUnlockedLevel", 1);
	}

	public static void SaveValues() {
		PlayerPrefs.SetInt("currentPlay", currentPlay);
		PlayerPrefs.SetInt("soundOn", soundOn ? 1 : 0);
		PlayerPrefs.SetInt("currentUnlockedLevel", currentUnlockedLevel);
		PlayerPrefs.Save();
	}
}
