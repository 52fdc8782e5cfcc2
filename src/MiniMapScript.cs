using UnityEngine;

public class MiniMapScript : MonoBehaviour {

	// one passenger icon per pickup stop
	public GameObject[] personIcons;

	public void hidePerson(int index) {
		personIcons[index].SetActive(false);
	}
}
