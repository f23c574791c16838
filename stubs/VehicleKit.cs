// Stand-in for the vehicle physics kit: the plain fields that its physics and AI would drive, no physics.
using UnityEngine;

public class VehicleParent : MonoBehaviour {
	public bool autoShift = true;
	public bool ai;
	public float maxDrive = 100;
	public int maxGears = 6;
	public float driftDist, airDistance, airHeight, score;
	public float accelInput, steerInput, ebrakeInput, brakeInput;
	public int gear;
	public string description;
}

public class HUDScript : MonoBehaviour {
	public VehicleParent targetScript;
}

public class CarDamage : MonoBehaviour { }

public class CameraScript : MonoBehaviour {
	public float dragCam;
}

public class CarWheelScript : MonoBehaviour {
	public float camberFactor;
	public int suspensionType;
}

public class AICarScript : MonoBehaviour {
	public bool isRacer, isNeedSensor, isRandom;
}
