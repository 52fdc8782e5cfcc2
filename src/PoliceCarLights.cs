using UnityEngine;

public class PoliceCarLights : MonoBehaviour {
	
	private float SPEED = 1.0f;
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		// Spins continuously around the world up axis at a frame-rate-independent rate.
		transform.RotateAround(Vector3.up, Time.deltaTime * SPEED );
	}
}
