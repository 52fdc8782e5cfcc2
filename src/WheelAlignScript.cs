/*
 * Aligns a wheel mesh to its collider, spins it by rpm, and spawns SlipPrefab at the contact point
 * on each frame that sideways slip exceeds 1.5.
 */
using UnityEngine;

public class WheelAlignScript : MonoBehaviour {
	
	public WheelCollider CorrespondingCollider;
	public GameObject SlipPrefab;
	public float RotationValue;
	
	// Update is called once per frame
	void Update () {
		
		transform.rotation = CorrespondingCollider.transform.rotation * Quaternion.Euler(RotationValue,0,0);
		// rpm × 6 is degrees per second; the 0.25 factor turns the mesh at a quarter of that.
		RotationValue += CorrespondingCollider.rpm * 0.25f * 6 * Time.deltaTime;
		
		
		WheelHit wheelHit = new WheelHit();
		CorrespondingCollider.GetGroundHit(out wheelHit);
		if ( Mathf.Abs(wheelHit.sidewaysSlip) > 1.5f )
		{
			if ( SlipPrefab )
			{
			
				Instantiate(SlipPrefab, wheelHit.point, Quaternion.identity);
			}
		}
		
	}
}
