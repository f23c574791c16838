/*
 * Keeps its object alive across scene loads and shows an interstitial whenever a scene with build
 * index above 2 finishes loading.
 */
using UnityEngine;

public class AdLoader : MonoBehaviour {
	bool isOnline;
	public AdMobBannerInterstitial interstitial;
	public AdMobBanner banner;
	void Awake () {
		DontDestroyOnLoad (gameObject);
	}
	
	// Use this for initialization
	void Start () {
		isOnline = bool.Parse(PlayerPrefs.GetString ("isOnline"));
		
	}
	void OnLevelWasLoaded(int level)
	{
		if (level>2) {
			interstitial.ShowAD ();
		}
	}
	
	public void ShowAD()
	{
		interstitial.ShowAD ();
	}
}
