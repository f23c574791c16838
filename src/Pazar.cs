/*
 * Starts the store at wake and starts a purchase of the no_ads product when its object is clicked.
 */
using UnityEngine;

public class Pazar : MonoBehaviour {
	bool isInıt;
	bool isPurchase;
	// Use this for initialization
	void Awake () {
		PazarYeri.init ();
	}
	
	void FixedUpdate()
	{
		isInıt = PazarYeri.isInited;
		isPurchase = bool.Parse( PlayerPrefs.GetString ("NO_ADS"));
	}
	
	public void NO_ADS(){
		PazarYeri.purchase ("no_ads");
	}
	void OnMouseDown()
	{
	
		NO_ADS ();
	}
	
}
