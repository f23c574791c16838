/*
 * Wraps the Android AdMob controller singleton for interstitial ads. On wake it sets the unit id,
 * subscribes to the load and display events, and requests a first ad. The loaded flag follows the
 * loaded and opened events. The closing flag makes the close event quit the app, which is how an
 * ad is shown on exit.
 */
using UnityEngine;

public class AdMobBannerInterstitial : MonoBehaviour {
	
	public string sceneBannerId {
		get {return Application.loadedLevelName + "_" + this.gameObject.name;}
	}
	public string InterstitialUnityId;
	
	
	
	public bool closing=false;
	bool loaded=false;
	
	void Awake() {
		// If the controller is already set up, the unit id is only swapped when it differs;
		// otherwise the controller is initialised with this id.
		if(SA_Singleton<AndroidAdMobController>.instance.IsInited) {
			if(!SA_Singleton<AndroidAdMobController>.instance.InterstisialUnitId.Equals(InterstitialUnityId)) {
				SA_Singleton<AndroidAdMobController>.instance.SetInterstisialsUnitID (InterstitialUnityId);
			}
		} else {
			SA_Singleton<AndroidAdMobController>.instance.Init(InterstitialUnityId);
		}
		
		AndroidAdMobController.instance.OnInterstitialFailedLoading += OnInterstisialsDontLoaded;
		AndroidAdMobController.instance.OnInterstitialLoaded += OnInterstisialsLoaded;
		AndroidAdMobController.instance.OnInterstitialOpened += OnInterstisialsOpen;
		AndroidAdMobController.instance.OnInterstitialClosed += OnInterstisialsClosed;
		LoadAD ();
	}
	
	/// <summary>
	/// A failed load requests another ad right away.
	/// </summary>
	void OnInterstisialsDontLoaded() {
		
		SA_Singleton<AndroidAdMobController>.instance.LoadInterstitialAd ();
	}
	
	void OnInterstisialsLoaded() {
		loaded = true;
	}
	
	void OnInterstisialsOpen() {
		loaded = false;
		
	}
	
	void OnInterstisialsClosed() {
		if (closing)
			Application.Quit ();
	}
	
	public void ShowAD()
	{
		// The next ad is requested straight after showing, so one can be ready for a later call.
		SA_Singleton<AndroidAdMobController>.instance.ShowInterstitialAd ();
		SA_Singleton<AndroidAdMobController>.instance.LoadInterstitialAd ();
	}
	
	public void LoadAD()
	{
		SA_Singleton<AndroidAdMobController>.instance.LoadInterstitialAd ();
	}
	
	public void ClosingAD()
	{	Application.CancelQuit ();
		closing = true;
		// With no interstitial loaded no close event would come to quit on.
		if (loaded) ShowAD (); else Application.Quit ();
		
		
	}
	void OnLevelWasLoaded() {
		closing = false;
	}
	
}
