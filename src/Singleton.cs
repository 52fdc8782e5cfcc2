using UnityEngine;

/// <summary>
/// Finds the scene's one T and keeps it; once that one is destroyed it is found again.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour {

	static T instance;

	public static T Instance {
		get {
			if (instance == null) {
				instance = (T) FindObjectOfType(typeof(T));
			}
			return instance;
		}
	}
}
