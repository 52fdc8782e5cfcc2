using UnityEngine;

public class SmoothFollow : MonoBehaviour {
	
	// The target we are following
	public Transform target;
	// The distance in the x-z plane to the target
	public float distance = 8.0f;
	// the height we want the camera to be above the target
	public float height = 4.0f;
	public float heightDamping = 2.0f;
	public float rotationDamping = 3.0f;
	
	/// <summary>
	/// LateUpdate lets the target finish moving this frame before the camera follows.
	/// </summary>
	void LateUpdate () {
		// Early out if we don't have a target
		if (!target)
			return;
		
		// Calculate the current rotation angles
		float wantedRotationAngle = target.eulerAngles.y;
		float wantedHeight = target.position.y + height;
		
		// get our current variables
		float currentRotationAngle = transform.eulerAngles.y;
		float currentHeight = transform.position.y;
		
		// Only yaw and height are damped; with damping 3 at 60 fps, each frame covers 5% of the
		// remaining angle.
		currentRotationAngle = Mathf.LerpAngle (currentRotationAngle, wantedRotationAngle, rotationDamping * Time.deltaTime);
		
		// Damp the height
		currentHeight = Mathf.Lerp (currentHeight, wantedHeight, heightDamping * Time.deltaTime);
		
		// Convert the angle into a rotation
		Quaternion currentRotation = Quaternion.Euler (0, currentRotationAngle, 0);
		
		// Set the position of the camera on the x-z plane to:
		// distance meters behind the target
		transform.position = target.position;
		// The horizontal position is not damped: it is set each frame to distance units behind,
		// along the damped yaw.
		transform.position -= currentRotation * Vector3.forward * distance;

		// Set the height of the camera
		Vector3 tempCamPos = transform.position;
		tempCamPos.y = currentHeight;
		transform.position = tempCamPos;
		
	    // Always look at the target
		transform.LookAt (target);
	}
}
