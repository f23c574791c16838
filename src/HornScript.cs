/*
 * Sounds a horn clip on click through the AudioSource of the object tagged Horn.
 */
using UnityEngine;
using System;

[Serializable]
public class HornScript:MonoBehaviour
{
	public AudioSource horn;
	public AudioClip hornClip;

	
	virtual public void Start()
	{
		horn=(AudioSource)GameObject.FindGameObjectWithTag("Horn").GetComponent("AudioSource");
	}
	virtual public void OnMouseDown()
	{
		// Clicks while the source is playing are ignored, so horns don't stack.
		if(!horn.isPlaying)
		{horn.PlayOneShot(hornClip);}
	}
	virtual public void Main()
	{}
}
