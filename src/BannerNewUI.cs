using UnityEngine;
using UnityEngine.UI;

public class BannerNewUI : MonoBehaviour {
	
	
	public int bannerID = 1;
	
	private string url;
	private bool textureSet = false;
	
	private Image bg;
	
	void Start () {
		LoadTexture();
		
	}
	
	// Update is called once per frame
	void Update () {
	// Retries every frame until the ad texture exists; textureSet stops a second Image being
	// added.
	if(!textureSet) LoadTexture();
	}
	
	
	void LoadTexture()
	{
		if(IAS_Manager.Instance.GetAdTexture(bannerID, false) != null){
			Texture2D overlayTexture = (Texture2D)IAS_Manager.Instance.GetAdTexture(bannerID, false);
			url = IAS_Manager.Instance.GetAdURL(bannerID, false);
			
			//sprite
			// Always cuts a fixed 300x480 region from the texture's bottom-left corner.
			Sprite sprt = Sprite.Create(overlayTexture, new Rect(0,0,300,480), Vector2.zero);
			
			//add this sprite on the npot overlay image 
			bg = gameObject.AddComponent<Image>();
			bg.sprite = sprt;
			
			textureSet = true;
		}
	}
	
	public void OpenUrl()
	{
		if(!string.IsNullOrEmpty(url)) Application.OpenURL(url); //When click on the overlay image it will open the click url and take towards the store as well
	}
	
	
}
