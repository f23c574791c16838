/*
 * At start, connects to Google Play services when not already connected and the stored online flag
 * is true.
 */
using UnityEngine;

public class GooglePlayService : MonoBehaviour {
	bool  isOnline;
	// Use this for initialization
	void Start () {
		isOnline = bool.Parse(PlayerPrefs.GetString ("isOnline"));

		if (GooglePlayConnection.state != GPConnectionState.STATE_CONNECTED  && isOnline )
			SA_Singleton<GooglePlayConnection>.instance.connect ();
		
	}
	
	
}
