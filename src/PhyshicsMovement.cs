using UnityEngine;

public class PhyshicsMovement : MonoBehaviour {
	
	Rigidbody myRigidBody;
	public float speed = 50000;
	public float steeringSpeed = 0.00001f;
	
	private const float MAX_STEER_ANG = 200.0f; //maximum bike steerable angle
	private const float STEER_ADJUSTMENT_FACTOR = 0.05f;
	private const float DEFAULT_BRAKE_TORQUE = 10.0f;
	// Use this for initialization
	void Start () {
		myRigidBody = GetComponent<Rigidbody>();
	}
	
	// Update is called once per frame
	void Update () {
		if (Singleton<GameManager>.Instance.accelerating) {
			myRigidBody.AddForce(speed * transform.forward );
		}
		
		if (rigidbody.velocity.magnitude > 1) {
			float direction = Mathf.Sign( Singleton<GameManager>.Instance.acumWheelRotation ); //Check for the direction, left or right
			float angle = Mathf.Abs( Singleton<GameManager>.Instance.acumWheelRotation );
			//Check if angle is higher than the maximum
			float steerAngle = -1 * direction * Mathf.Clamp(angle,0, MAX_STEER_ANG) * steeringSpeed * rigidbody.velocity.magnitude;
			transform.RotateAround(Vector3.up, steerAngle);
		}
	}
	
	public void PressBrake(){	
		myRigidBody.velocity = Vector3.zero;
	}
}
