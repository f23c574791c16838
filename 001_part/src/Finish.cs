using UnityEngine;
using System;

[Serializable]
public class Finish:MonoBehaviour
{
	// The finish line's trigger: set once a car crosses it, with that car's object.
	public bool trigged = false;
	public GameObject triggedObj;

	virtual public void OnTriggerEnter(Collider other)
	{
		trigged = true;
		triggedObj = other.gameObject;
	}
	virtual public void Main()
	{}
}
