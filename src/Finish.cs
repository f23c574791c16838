using UnityEngine;
using System;

[Serializable]
public class Finish:MonoBehaviour
{
	// The finish line's trigger: set for the frame in which a car crosses it, with that car's object,
	// so RaceManager counts each crossing once.
	public bool trigged = false;
	public GameObject triggedObj;

	virtual public void OnTriggerEnter(Collider other)
	{
		trigged = true;
		triggedObj = other.gameObject;
	}
	virtual public void LateUpdate()
	{
		trigged = false;
	}
	virtual public void Main()
	{}
}
