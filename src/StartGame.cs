/*
 * Loads the scene at build index 1 as soon as this starts.
 */
using UnityEngine;
using System;

[Serializable]
public class StartGame:MonoBehaviour
{
	virtual public void Start()
	{
		Application.LoadLevel(1);
	}
	virtual public void Main()
	{}
}
