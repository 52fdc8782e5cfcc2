/*
 * Makes a wheel mesh follow its WheelCollider each frame: it spins by the collider's rpm, takes
 * the steer angle as yaw, and sits on the ground hit or at full suspension droop.
 */
using UnityEngine;

public class AIWheelScript : MonoBehaviour {
	
	public WheelCollider myWheelCollider;
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
		//update wheel visual
		transform.Rotate(myWheelCollider.rpm/60*360 * Time.deltaTime , 0, 0);
		Vector3 temp = transform.localEulerAngles;
		temp.y = myWheelCollider.steerAngle - transform.localEulerAngles.z;
		transform.localEulerAngles = temp;
		
		RaycastHit hit;
		Vector3 wheelPosition;
		// The ray reaches radius plus suspension travel; on a hit the wheel centre is placed one
		// radius above the contact point.
		if (Physics.Raycast(myWheelCollider.transform.position, -myWheelCollider.transform.up, out hit, myWheelCollider.radius + myWheelCollider.suspensionDistance))
		{
			wheelPosition = hit.point + myWheelCollider.transform.up * myWheelCollider.radius;
		}
		else
		{
			wheelPosition = myWheelCollider.transform.position - myWheelCollider.transform.up * myWheelCollider.suspensionDistance;
		}
		transform.position = wheelPosition;
	}
}
