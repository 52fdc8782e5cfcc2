/*
 * Drives the player vehicle through four WheelColliders, but only while GameManager is in its
 * action phase and busCanMove is set. Each frame it derives engine rpm from the front wheels and
 * the gear ratio and picks a gear. It applies front-wheel torque from the accelerating flag and
 * currentGear, switches looped engine sounds, and steers from the accumulated wheel rotation, or
 * from keyboard axes off Android. The brake methods change front brake torque and the brake
 * lights.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PlayerVehicle : MonoBehaviour {

	public WheelCollider FrontLeftWheel;
	public WheelCollider FrontRightWheel;
	public WheelCollider BackLeftWheel;
	public WheelCollider BackRightWheel;
	
	public GameObject FrontLeftWheelObject;
	public GameObject FrontRightWheelObject;
	public GameObject BackLeftWheelObject;
	public GameObject BackRightWheelObject;
	
	public GameObject trailHolderRight;
	/// <summary>
	/// Torque is divided by the current gear ratio, so a higher ratio gives less push; e.g. ratio 2
	/// yields 50.
	/// </summary>
	private float EngineTorque = 100.0f;
	
	/// <summary>
	/// Indexed by CurrentGear, so it needs at least one entry; ShiftGears scans it upward from
	/// index 0 and downward from the last index.
	/// </summary>
	public float[] GearRatio;
	public int CurrentGear = 0;
	
	public float MaxEngineRPM = 3000.0f;
	public float MinEngineRPM = 1000.0f;
	private float MaxWheelRPM = 100.0f;
	private float MinWheelRPMForSound = 50.0f;
	
	public GameObject[] brakeLights;
	
	private float EngineRPM;
	private float xRotation = 0.0f;
	
	private const float  LOOP_SOUND_TIME = 2.7f;
	public AudioClip runningSound = null;
	private bool playingSound = false;
	private float soundTimer = 0.0f;
	private AudioSource audioSource;
	private bool startSoundPlayed = false;
	private bool engineStarted = false;
	
	private const float DEFAULT_BRAKE_TORQUE = 10.0f;
	private const float MAX_STEER_ANG = 350.0f;
	private const float STEER_ADJUSTMENT_FACTOR = 0.08f;
	
	private int soundGear = 0; // 0 forward, 1 backward
	
	// Use this for initialization
	void Start () {
		// Lowering the centre of mass by one unit, plus a slight forward nudge, makes the body
		// harder to roll over.
		rigidbody.centerOfMass += new Vector3(0, -1,0.01f);
		FrontLeftWheel.brakeTorque = DEFAULT_BRAKE_TORQUE;
		FrontRightWheel.brakeTorque = DEFAULT_BRAKE_TORQUE;
		
		soundTimer = LOOP_SOUND_TIME;
		playingSound = false;
		
		for (int i = 0; i < brakeLights.Length;i++)
		brakeLights[i].light.intensity = 0.0f;
	}
	
	// Update is called once per frame
	void Update () {
	// Sound, torque, steering and wheel animation are all skipped outside the action phase or
	// while a stop holds the bus.
	if(Singleton<GameManager>.Instance.stateManager.GetCurrentState() == Singleton<GameManager>.Instance.gameStates.actionPhase && Singleton<GameManager>.Instance.busCanMove)
	{
		if(!startSoundPlayed){
			if(!engineStarted) {
				SoundManager.Instance.PlaySound("sfx_engineStart", this.gameObject );
				engineStarted = true;
			}
			startSoundPlayed = true;
		}
		
		// Engine rpm is the front wheels' mean rpm times the current ratio; e.g. 400 and 600 rpm
		// at ratio 3 give 1500.
		EngineRPM = ((FrontLeftWheel.rpm + FrontRightWheel.rpm)/2.0f) * GearRatio[ CurrentGear ];
		
		ShiftGears();
		
		soundTimer += Time.deltaTime;
		
		if (Singleton<GameManager>.Instance.accelerating)
		{
			if (FrontLeftWheel.rpm > 20)
			{
				if (!EffectManager.IsEffectPlaying(Singleton<GameManager>.Instance.prefabs.fxTrail, trailHolderRight) )
					EffectManager.PlayEffect(Singleton<GameManager>.Instance.prefabs.fxTrail, trailHolderRight );
			}
			// A looped sound that belongs to the other direction is stopped first; the matching
			// one starts on the next frame, once playingSound is false again.
			if (Singleton<GameManager>.Instance.currentGear == 0) { // forward
				
				if (playingSound == false){
					SoundManager.Instance.PlayLoopedSound("sfx_running", Singleton<GameManager>.Instance.soundVolume);
					playingSound = true;
					soundGear = 0;
				} else {
					if (soundGear == 1) {
						SoundManager.Instance.StopLoopedSound();
						playingSound = false;
					}
				}

				FrontLeftWheel.motorTorque = EngineTorque / GearRatio[CurrentGear];
				FrontRightWheel.motorTorque = EngineTorque / GearRatio[CurrentGear];
			} else {
				
				if (playingSound == false){
					if(!engineStarted) {
						SoundManager.Instance.PlaySound("sfx_engineStart", this.gameObject );
						engineStarted = true;
					}
					SoundManager.Instance.PlayLoopedSound("sfx_reverse", Singleton<GameManager>.Instance.soundVolume);
					playingSound = true;
					soundGear = 1;
				} else {
					if (soundGear == 0) {
						SoundManager.Instance.StopLoopedSound();
						playingSound = false;
					}
				}

				FrontLeftWheel.motorTorque = EngineTorque / GearRatio[CurrentGear]*-1;
				FrontRightWheel.motorTorque = EngineTorque / GearRatio[CurrentGear]*-1;
			}
			
			
		}
		else
		{
			// When coasting, the loop is cut only once the front-left wheel is within 50 rpm of
			// zero, but not at exactly zero.
			if((FrontLeftWheel.rpm > 0 && FrontLeftWheel.rpm < MinWheelRPMForSound) || (FrontLeftWheel.rpm < 0 && FrontLeftWheel.rpm > -MinWheelRPMForSound)){
				SoundManager.Instance.StopLoopedSound();
				playingSound = false;
			}
			FrontLeftWheel.motorTorque = 0;
			FrontRightWheel.motorTorque = 0;
			
		}
		
		
		// The accumulated rotation is clamped to ±350 and then scaled by 0.08, so the steer angle
		// is at most 28 degrees, with its sign inverted.
		float direction = Mathf.Sign(Singleton<GameManager>.Instance.acumWheelRotation); //Check for the direction, left or right
		float angle = Mathf.Abs(Singleton<GameManager>.Instance.acumWheelRotation);
		//Check if angle is higher than the maximum
		float truncAngle = direction * Mathf.Clamp(angle, 0, MAX_STEER_ANG);
		//calc steering
		if (FrontLeftWheel.rpm >= 0) { // Normal
			FrontLeftWheel.steerAngle = -STEER_ADJUSTMENT_FACTOR * truncAngle;
			FrontRightWheel.steerAngle = -STEER_ADJUSTMENT_FACTOR * truncAngle;
			BackLeftWheel.steerAngle = 0;
			BackRightWheel.steerAngle = 0;
		} else { //inverted
			// When rolling backward (negative rpm), steering moves to the rear wheels with the
			// sign reversed.
			FrontLeftWheel.steerAngle = 0;
			FrontRightWheel.steerAngle = 0;
			BackLeftWheel.steerAngle = STEER_ADJUSTMENT_FACTOR * truncAngle;
			BackRightWheel.steerAngle = STEER_ADJUSTMENT_FACTOR * truncAngle;
		}

		
		//Keyboard Controls
		if(Application.platform != RuntimePlatform.Android){
			// Off Android, the keyboard axes overwrite the torque and steering set above, with
			// steering of up to 20 degrees.
			FrontLeftWheel.motorTorque = EngineTorque / GearRatio[CurrentGear] * Input.GetAxis("Vertical");
			FrontRightWheel.motorTorque = EngineTorque / GearRatio[CurrentGear] * Input.GetAxis("Vertical");
			
			if (FrontLeftWheel.rpm >= 0) { // Normal
				FrontLeftWheel.steerAngle = 20*Input.GetAxis("Horizontal");
				FrontRightWheel.steerAngle = 20*Input.GetAxis("Horizontal");
				BackLeftWheel.steerAngle = 0;
				BackRightWheel.steerAngle = 0;
			} else { //inverted
				FrontLeftWheel.steerAngle = 0;
				FrontRightWheel.steerAngle = 0;
				BackLeftWheel.steerAngle = -20*Input.GetAxis("Horizontal");
				BackRightWheel.steerAngle = -20*Input.GetAxis("Horizontal");
			}
		}
		
		//change the angle of rotation
		xRotation += FrontLeftWheel.rpm * 6 * Time.deltaTime;
		// rpm × 6 gives degrees per second; the meshes lerp toward it at deltaTime × 10.
		Quaternion RotationFront = Quaternion.Euler(xRotation,FrontLeftWheel.steerAngle,0);
		Quaternion RotationBack = Quaternion.Euler(xRotation,0,0);
		// In reverse, the front mesh yaw mirrors the rear steer angle, because the front colliders
		// are at zero then.
		if(FrontLeftWheel.rpm < 0) RotationFront = Quaternion.Euler(xRotation,-BackLeftWheel.steerAngle,0);
		
		//animate wheel rotation
		FrontLeftWheelObject.transform.localRotation = Quaternion.Lerp(FrontLeftWheelObject.transform.localRotation, RotationFront, Time.deltaTime*DEFAULT_BRAKE_TORQUE);
		FrontRightWheelObject.transform.localRotation = Quaternion.Lerp(FrontRightWheelObject.transform.localRotation, RotationFront, Time.deltaTime*DEFAULT_BRAKE_TORQUE);
		BackLeftWheelObject.transform.localRotation = Quaternion.Lerp(BackLeftWheelObject.transform.localRotation, RotationBack, Time.deltaTime*DEFAULT_BRAKE_TORQUE);
		BackRightWheelObject.transform.localRotation = Quaternion.Lerp(BackRightWheelObject.transform.localRotation, RotationBack, Time.deltaTime*DEFAULT_BRAKE_TORQUE);
	}
	}
	
	/// <summary>
	/// At or above the max, it picks the lowest index whose ratio keeps front-left rpm × ratio
	/// under MaxEngineRPM. At or below the min, it picks the highest index that keeps it over
	/// MinEngineRPM. If no ratio fits, the gear stays. E.g. ratios {3, 2, 1}, wheel rpm 1200, max
	/// 3000: index 0 gives 3600 and index 1 gives 2400, so the gear becomes 1.
	/// </summary>
	void ShiftGears()
	{
		int AppropiateGear = CurrentGear;
		
		if ( EngineRPM >= MaxEngineRPM )
		{
			AppropiateGear = CurrentGear;
			
			for ( int i = 0; i < GearRatio.Length; i ++ )
			{
				if ( FrontLeftWheel.rpm * GearRatio[i] < MaxEngineRPM )
				{
					AppropiateGear = i;
					break;
				}
			}
			
			CurrentGear = AppropiateGear;
		}
		
		if ( EngineRPM <= MinEngineRPM )
		{
			AppropiateGear = CurrentGear;
			
			for ( int j = GearRatio.Length-1; j >= 0; j -- )
			{
				if ( FrontLeftWheel.rpm * GearRatio[j] > MinEngineRPM )
				{
					AppropiateGear = j;
					break;
				}
			}
			
			CurrentGear = AppropiateGear;
		}
	}
	
	/// <summary>
	/// Cuts the looped sound, applies FullStop and sets the brake lights to full intensity;
	/// ReleaseBrake restores the torque and turns the lights off.
	/// </summary>
	public void PressBrake(){
		SoundManager.Instance.StopLoopedSound();
		playingSound = false;
		FullStop();
		for (int i = 0; i < brakeLights.Length;i++)
		brakeLights[i].light.intensity = 1.0f;
		
	}
	
	public void FullStop()
	{
		FrontLeftWheel.brakeTorque = 40.0f; 
		FrontRightWheel.brakeTorque = 40.0f; 
		CurrentGear = 0;
		
		// remove trail
		if(trailHolderRight.gameObject.GetComponentInChildren<ParticleSystem>() != null){
			Destroy(trailHolderRight.gameObject.GetComponentInChildren<ParticleSystem>());
		}
	}
	
	public void ReleaseBrake(){
		FrontLeftWheel.brakeTorque = DEFAULT_BRAKE_TORQUE; 
		FrontRightWheel.brakeTorque = DEFAULT_BRAKE_TORQUE; 
		for (int i = 0; i < brakeLights.Length;i++)
		brakeLights[i].light.intensity = 0.0f;
	}
	
	public float GetRPM()
	{
		return EngineRPM;
	}
	
	private IEnumerator StopSoundCoroutine() {
		
		// Lowers the volume by 0.05 each frame until it is at or below 0.1, then restores the
		// starting volume and stops playback.
		float volumeStart = audioSource.volume;
		do {
			audioSource.volume -= 0.05F;
			yield return null;
		} while (audioSource.volume > 0.1F);
		
		audioSource.volume = volumeStart;
		audioSource.Stop();
		
		
	}
	
	public void StopSound(){
		if (audioSource != null && NGUITools.soundVolume > 0.0f) {
			audioSource.Stop();
		}
	}
}
