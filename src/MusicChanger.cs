/*
 * Starts the clip whose index matches the loaded scene and keeps its volume in step with the saved
 * Volume setting.
 */
using UnityEngine;
using System;

[Serializable]
public class MusicChanger:MonoBehaviour
{
	public AudioClip[] audioC;
	public AudioSource source;
	public float level;

	
	virtual public void Start()
	{
		level = Application.loadedLevel;

		// audioC needs an entry at the scene's index, or this throws.
		if(audioC[(int)level].isReadyToPlay && !source.isPlaying)
		{
			source.clip= audioC[(int)level];
			source.Play();
		}
	}


	virtual public void Update()
	{

		source.volume = PlayerPrefs.GetFloat("Volume");
	}
	
	virtual public void Main()
	{}
}
