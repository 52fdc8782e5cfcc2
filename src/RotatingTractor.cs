/*
 * Spins its object about the up axis and textures the chassis's second material according to
 * GameManager's current vehicle colour.
 */
using UnityEngine;

public class RotatingTractor : MonoBehaviour {
	
	private float ROT_SPEED = 1.0f;
	
	public Renderer chasisRenderer;
	public Texture materialSet_1;
	public Texture materialSet_2;
	public Texture materialSet_3;
	
	// Use this for initialization
	void Start () {
		UpdateChasisColor();
	}
	
	// Update is called once per frame
	void Update () {
		transform.RotateAround(Vector3.up, Time.deltaTime * ROT_SPEED );
	
	}
	
	public void UpdateChasisColor()
	{
		int color = Singleton<GameManager>.Instance.GetVehicleCurrentColor();
		
		// Colours 0 to 2 map to the three texture sets; any other value leaves the texture
		// unchanged.
		Material curMat = chasisRenderer.materials[1];
		
		if(color == 0)
		curMat.mainTexture = materialSet_1;
		else if (color == 1)
		curMat.mainTexture = materialSet_2;
		else if (color == 2)
		curMat.mainTexture = materialSet_3;
		else if (color == 3){
		// not used for now 
		}
		
	}
}
