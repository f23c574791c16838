/*
 * Fetches the HUDScript on the same object and flushes PlayerPrefs to storage every frame.
 */
using UnityEngine;
using System;

[Serializable]
public class SaveScore:MonoBehaviour
{
    public HUDScript _target;
	
	virtual public void Start(){
		_target = (HUDScript)this.GetComponent("HUDScript");
	   
	}

	virtual public void Update()
	{
		PlayerPrefs.Save();//every frame...
	}
	
	virtual public void Main()
	{}
}
