// Stand-ins for the outside plug-ins the scripts call: NGUI's sound volume, the mobile ad SDK's demo
// script and the in-house ad service. Nothing is fetched or shown; they keep what they were asked.
using System.Collections.Generic;
using UnityEngine;

public static class NGUITools {
	public static float soundVolume = 1;
}

public class InterstitialAd {
	public bool loaded;
	public bool IsLoaded () { return loaded; }
}

public class GoogleMobileAdsDemoScript : MonoBehaviour {
	public InterstitialAd interstitial = new InterstitialAd();
	public bool bannerShown;
	public int bannerChanges, interstitialsShown;

	// a requested banner shows once it has loaded
	public void RequestBanner () { bannerShown = true; }
	public void ShowBanner () { bannerShown = true; bannerChanges++; }
	public void HideBanner () { bannerShown = false; bannerChanges++; }
	public void DestroyBanner () { bannerShown = false; }
	public void RequestInterstitial () { interstitial.loaded = true; }
	// showing uses the loaded interstitial up
	public void ShowInterstitial () {
		if (!interstitial.IsLoaded()) return;
		interstitial.loaded = false;
		interstitialsShown++;
	}
	public void DestroyInterstitial () { interstitial.loaded = false; }
}

// serves what the host has given it for a banner id, and nothing before that
public class IAS_Manager {
	public static IAS_Manager Instance = new IAS_Manager();
	Dictionary<int, Texture> textures = new Dictionary<int, Texture>();
	Dictionary<int, string> urls = new Dictionary<int, string>();

	public void SetAd (int id, Texture texture, string url) {
		textures[id] = texture;
		urls[id] = url;
	}
	public Texture GetAdTexture (int id, bool square) { return textures.GetValueOrDefault(id); }
	public string GetAdURL (int id, bool square) { return urls.GetValueOrDefault(id); }
}
