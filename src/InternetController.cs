/*
 * Stores at startup whether a web request succeeds, as the string True or False under isOnline in
 * PlayerPrefs.
 */
using UnityEngine;
using System;

[Serializable]
public class InternetController:MonoBehaviour
{
	public virtual void Awake(){
		if (!CheckForInternetConnection())
		{
			PlayerPrefs.SetString("isOnline", "False");
		}
		else
		{
			PlayerPrefs.SetString("isOnline", "True");
			
		}
		PlayerPrefs.Save();
	}


	public virtual bool CheckForInternetConnection()
	{
		try
		{
			using (System.Net.WebClient client = new System.Net.WebClient())
			using (System.IO.Stream stream = client.OpenRead(Environment.GetEnvironmentVariable("INTERNET_CHECK_URL") ?? "http://www.google.com"))
			{
				return true;
			}
		}
		catch
		{
			return false;
		}
	}
	
	
	virtual public void Main()
	{}
}
