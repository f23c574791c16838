/*
 * Turns on-screen touches into static input values and drives the car's signal, brake and reverse
 * lights, wheel tuning and stunt scores from the car's state. Start sizes every touch button from
 * the screen width and picks the button layout from saved settings. FixedUpdate writes steering,
 * or in drag mode forces full throttle. Update reads the buttons, handbrake and pedals. LateUpdate
 * reads tuning values from PlayerPrefs, finds the car's components the first time they are needed,
 * colours and saves scores, and switches lights. The three blink coroutines share the signalTime
 * countdown and the blinking flag with Update and LateUpdate.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class GasScript : MonoBehaviour {

	public bool isDrag = false;
	public bool isRace = false;
	//UI GUI elements
	public GUITexture gasPedal;
	public GUITexture frenPedal;
	public GUITexture handBrakeTexture;
	public GUITexture handBrakeLeft;
	public GUITexture boostButton;
	public GUITexture restart;
	public GUITexture reSpawn;
	public GUITexture shiftUp;
	public GUITexture shiftDown;
	public GUITexture cameraTexture;
	public GUITexture mirror;
	public GUITexture f1;
	public GUITexture left;
	public GUITexture right;
	public Texture2D handBrake1;
	public Texture2D handBrake2;
	public Texture2D handBrakeleft1;
	public Texture2D handBrakeleft2;
	
	/// <summary>
	/// Copied from PlayerPrefs "Helezon" every LateUpdate; a third of it becomes each wheel
	/// collider's suspension distance.
	/// </summary>
	public float helezon = 0f;
	/// <summary>
	/// Copied from PlayerPrefs "Camber" every LateUpdate and multiplied by 20 into each wheel's
	/// camberFactor, so 0.5 gives 10.
	/// </summary>
	public float camber = 0f;
	public int suspensionType = 0;
	public object acceleration;
	
	public HUDScript hud;
	public VehicleParent car;
	public CarDamage damageFalse;
	public CameraScript cameraScript;
	/// <summary>
	/// Filled from the car's children the first time LateUpdate finds the array empty; after that
	/// it is reused.
	/// </summary>
	public Component[] wheels;
	public Component[] wheelColliders;

	/// <summary>
	/// Quality level read in Start; LateUpdate disables the car's damage component when this is
	/// below 3.
	/// </summary>
	public float quality = 0f;
	//Signals
	public bool noLight = false;
	public Light RSignal;
	public Light LSignal;
	public Light RFrontSignal;
	public Light LFrontSignal;
	public Light RBackSignal;
	public Light LBackSignal;
	public Light RStop;
	public Light LStop;
	public Light RInFar;
	public Light LInFar;
	/// <summary>
	/// These three values are pushed onto both far lights every LateUpdate, but only when night is
	/// on.
	/// </summary>
	public float range = 20;
	public float spotAngle = 60;
	public float intensity = 1;
	
	public Light sceneLight;
	public bool night = false;
	public Material nightSkyBox;
	
	/// <summary>
	/// Countdown shared by all three blink coroutines; a value at or below zero means the next call
	/// turns lights on.
	/// </summary>
	public float signalTime = 0;
	/// <summary>
	/// Set by BlinkSignal and cleared by Update when a pedal is touched, or by LateUpdate when
	/// noLight is set; while true, LateUpdate starts no turn signal.
	/// </summary>
	public bool blinking = false;
	public bool onLight = false;
	
	public TextMesh stuntScore;
	public TextMesh smallStuntScore;
	public float maxDrift;
	public float maxJump;
	public float maxScore;
	/// <summary>
	/// The total this script last wrote to "MaxScore"; LateUpdate compares the stored value with it
	/// to find what other code added.
	/// </summary>
	float savedScore;
	public float driftScore;
	public float jumpScore;

	//staticたち
	
	[System.NonSerialized]
	public static float accelAxisStatic	= 0f;
	[System.NonSerialized]
	public static float gasAxisStatic	= 0f;
	[System.NonSerialized]
	public static float flipAxisStatic	= 0f;
	[System.NonSerialized]
	public static float brakeAxisStatic	= 0f;
	[System.NonSerialized]
	public static float steerAxisStatic	= 0f;
	[System.NonSerialized]
	public static float rollAxisStatic	= 0f;
	[System.NonSerialized]
	public static float changeCamPosButtonStatic = 0f;
	[System.NonSerialized]
	public static float respawnButtonStatic = 0f;
	[System.NonSerialized]
	public static float resetButtonStatic = 0f;
	[System.NonSerialized]
	public static float upShiftButtonStatic = 0f;
	[System.NonSerialized]
	public static float downShiftButtonStatic = 0f;
	[System.NonSerialized]
	public static float changeCamModeButtonStatic = 0f;
	[System.NonSerialized]
	public static bool boostButtonStatic = false;
	[System.NonSerialized]
	public static bool ebrakeButtonStatic = false;
	/// <summary>
	/// Integer copy of ebrakeButtonStatic: 1 while the handbrake is held, 0 after release.
	/// </summary>
	[System.NonSerialized]
	public static int ebrakeButtonStaticF = 0;
	/// <summary>
	/// Holds a boxed bool once the mirror button is touched.
	/// </summary>
	[System.NonSerialized]
	public static object lookBackButtonStatic;

	public bool directionControl;
	public bool buttonsControl;
	public bool isAcceleration;
	Vector3 ilkPozisyon;
	public mobileDirection direction;
	


	/// <summary>
	/// Must run before the first LateUpdate, because savedScore and maxScore set here are the
	/// baseline for the score bookkeeping.
	/// </summary>
	public virtual void  Start (){
		// Both fields start at the stored total, so the first LateUpdate adds a difference of
		// zero.
		savedScore = maxScore = PlayerPrefs.GetFloat("MaxScore");
		ilkPozisyon = Input.acceleration;

		//Reset all buttons positions and sizes at Start
		//Reset all buttons for right position and 
		//calculate the lenght of the screen and adjust
		//buttons postion on GUI
		
		//Right Screen buttons
		// Sizes use integer division where both operands are int, so fractions are dropped. For a
		// 1280-pixel-wide screen the gas pedal is 128 wide, x = -128, height 256, and y =
		// -1280/7.5/2 ≈ -85.3.
		Rect gasInset = gasPedal.guiTexture.pixelInset;
		gasInset.width = Screen.width / 10; 
		gasInset.x = -Screen.width / 5 / 2; 
		gasInset.height = Screen.width / 5; 
		gasInset.y = -Screen.width / 7.5f / 2; 
		gasPedal.guiTexture.pixelInset = gasInset;
		
		Rect frenInset = frenPedal.guiTexture.pixelInset;
		frenInset.width = Screen.width / 5; 
		frenInset.x = -Screen.width / 5 / 2; 
		frenInset.height = Screen.width / 7.5f; 
		frenInset.y = -Screen.width / 7.5f / 2; 
		frenPedal.guiTexture.pixelInset = frenInset;
		
		// Each inset puts x at minus half the width and y at minus half the height, which centres
		// the texture on its position; at 1280 pixels this one is 256 by 256 at (-128, -128).
		Rect handBrakeInset = handBrakeTexture.guiTexture.pixelInset;
		handBrakeInset.width = Screen.width / 5; 
		handBrakeInset.x = -Screen.width / 5 / 2; 
		handBrakeInset.height = Screen.width / 5; 
		handBrakeInset.y = -Screen.width / 5 / 2; 
		handBrakeTexture.guiTexture.pixelInset = handBrakeInset;


		Rect boostInset = boostButton.guiTexture.pixelInset;
		// At 1280 pixels the boost button is about 170.7 wide and 85.3 high, with x -85.3 and y
		// -42.7, so it is also centred.
		boostInset.width = Screen.width / 3.75f / 2; 
		boostInset.x = -Screen.width / 7.5f / 2; 
		boostInset.height = Screen.width / 7.5f / 2; 
		boostInset.y = -Screen.width / 7.5f / 4;
		boostButton.guiTexture.pixelInset = boostInset;

		//Left Screen buttons
		Rect rightInset = right.guiTexture.pixelInset;
		rightInset.width = Screen.width / 5; 
		rightInset.x = -Screen.width / 5 / 2; 
		rightInset.height = Screen.width / 5; 
		rightInset.y = -Screen.width / 5 / 2; 
		right.guiTexture.pixelInset = rightInset;


		Rect leftInset = left.guiTexture.pixelInset;
		leftInset.width = Screen.width / 5; 
		leftInset.x = -Screen.width / 5 / 2; 
		leftInset.height = Screen.width / 5; 
		leftInset.y = -Screen.width / 5 / 2; 
		left.guiTexture.pixelInset = leftInset;


		Rect handBrakeLeftInset = handBrakeLeft.guiTexture.pixelInset;
		// At 1280 pixels the left handbrake is 512 wide and 256 high, centred at (-256, -128).
		handBrakeLeftInset.width = Screen.width / 2.5f; 
		handBrakeLeftInset.x = -Screen.width / 2.5f / 2; 
		handBrakeLeftInset.height = Screen.width / 2.5f / 2; 
		handBrakeLeftInset.y = -Screen.width / 2.5f / 4; 
		handBrakeLeft.guiTexture.pixelInset = handBrakeLeftInset;


		Rect f1Inset = f1.guiTexture.pixelInset;
		// All int operands: at 1280 pixels this gives 64 wide, 128 high, x -32 and y -64.
		f1Inset.width = Screen.width / 10 / 2; 
		f1Inset.x = -Screen.width / 10 / 4; 
		f1Inset.height = Screen.width / 5 / 2; 
		f1Inset.y = -Screen.width / 10 / 2;
		f1.guiTexture.pixelInset = f1Inset;


		Rect shiftUpInset = shiftUp.guiTexture.pixelInset;
		// Both shift buttons are tall: at 1280 pixels about 170.7 wide and 341.3 high.
		shiftUpInset.width = Screen.width / 7.5f; 
		shiftUpInset.x = -Screen.width / 7.5f / 2; 
		shiftUpInset.height = Screen.width / 3.75f; 
		shiftUpInset.y = -Screen.width / 3.75f / 2; 
		shiftUp.guiTexture.pixelInset = shiftUpInset;
		
		Rect shiftDownInset = shiftDown.guiTexture.pixelInset;
		shiftDownInset.width = Screen.width / 7.5f; 
		shiftDownInset.x = -Screen.width / 7.5f / 2; 
		shiftDownInset.height = Screen.width / 3.75f; 
		shiftDownInset.y = -Screen.width / 3.75f / 2; 
		shiftDown.guiTexture.pixelInset = shiftDownInset;
		

		
		quality = QualitySettings.GetQualityLevel();

		if (!sceneLight){
			// FindObjectOfType returns the first Light it finds, of any type; the next check only
			// acts if that light is directional.
			sceneLight = (Light)FindObjectOfType(typeof(Light));
		}
		
		if (night&&sceneLight && sceneLight.type == LightType.Directional){
			sceneLight.enabled = false;
		}

		if (night){
			RenderSettings.skybox = nightSkyBox;
		}

		// The control chosen in settings (0 buttons, 1 tilt sensor, 2 steering wheel) and the
		// race type clicked in the menu choose the layout below.
		int control = PlayerPrefs.GetInt("_control");
		// GetInt returns 0 for a missing key, so buttons mode is the default; any stored value
		// other than 0, 1 or 2 leaves all three flags false, and no free-roam branch below changes
		// the controls.
		buttonsControl = control == 0;
		isAcceleration = control == 1;
		directionControl = control == 2;
		// Only the exact string "True" turns drag mode on.
		isDrag = PlayerPrefs.GetString("isDrag") == "True";

		//Check if the drag mode is active, or not 
		//Disable the buttons depends on the button clicked in the menu 
		if (isDrag){
			//Disable the Direction Touch Buttons
			boostButton.guiTexture.enabled = false;
			gasPedal.guiTexture.enabled = false;
			frenPedal.guiTexture.enabled = false;
			handBrakeTexture.guiTexture.enabled = false;
			handBrakeLeft.guiTexture.enabled = false;
			f1.gameObject.guiTexture.enabled = false;
			left.gameObject.guiTexture.enabled = false;
			right.gameObject.guiTexture.enabled = false;
			direction.enabled = false;
		}else{
			//Disabling Drag Shift Buttons
			shiftUp.guiTexture.enabled = false;
			shiftDown.guiTexture.enabled = false;
			
			//Used to experience Free Roam Mode left/right buttons 
			if (buttonsControl){
				direction.enabled = false;
				handBrakeLeft.guiTexture.enabled = false;
				handBrakeTexture.guiTexture.enabled = true;
				left.guiTexture.enabled = true;
				right.guiTexture.enabled = true;
			}
			//Used to experience Free Roam Mode direction mode
			else if (directionControl){
				direction.enabled = true;
				handBrakeLeft.guiTexture.enabled = false;
				handBrakeTexture.guiTexture.enabled = true;
				left.guiTexture.enabled = false;
				right.guiTexture.enabled = false;
			}
			//Used to experience Free Roam Mode
			else if (isAcceleration){
				direction.enabled = false;
				handBrakeLeft.guiTexture.enabled = true;
				handBrakeTexture.guiTexture.enabled = false;
				left.guiTexture.enabled = false;
				right.guiTexture.enabled = false;
			}
		}

		
		// Starts a respawn request; it stays at 1 until Update handles a touch and rewrites it.
		respawnButtonStatic = 1;
	}

	public virtual void  FixedUpdate (){
		if(isDrag == false){

			//The game has three control modes to steer the vehicle...
			//1) Using right/left buttons
			if (buttonsControl){
				// Later touches in the list override earlier ones; a touch that is not on either
				// button leaves the value unchanged, and steering returns to 0 only when a touch
				// ends on one of the buttons.
				foreach (Touch touch in Input.touches){	
					if (left.HitTest(touch.position) && touch.phase != TouchPhase.Ended){
						steerAxisStatic = -1;
					}else if (right.HitTest(touch.position) && touch.phase != TouchPhase.Ended){
						steerAxisStatic = 1;
					}else if(left.HitTest(touch.position) || right.HitTest(touch.position)){
						if(touch.phase == TouchPhase.Ended){
							steerAxisStatic = 0;
						}
					}
				}
					
			//2)Using mobile phone tilt
			}else if (directionControl){
				// The sign of the shared tilt value is flipped to give the steering axis.
				steerAxisStatic = -mobileDirection._egim;
			//3)Using mobile tilt dependent between gas and steer.
			}else if (isAcceleration){
				// Only the sign of the tilt matters: any x at or below 0, including a level phone,
				// gives full left (-1), and anything else gives full right (1).
				steerAxisStatic = Input.acceleration.x<=0 ? -1 : 1;
			}
				
		}else {//if it is Drag
			// Automatic shifting is turned off so that gear changes come from the shift buttons'
			// static values.
			if (car.autoShift)
				car.autoShift = false;
			
			//Automatical Throttle with minimum one
			if (accelAxisStatic!=1)
				accelAxisStatic = 1;
			//Blinking function. Just to give more real look and feel
			if (!noLight)
				StartCoroutine(BlinkSignal(.5f));
			
			cameraScript.dragCam = 1;
		}
	}


	/// <summary>
	/// With no touches in a frame, none of the values set here change.
	/// </summary>
	public virtual void  Update (){
		//Other features using Buttons
		foreach (Touch touch in Input.touches){
			//Reset the game
			if (restart.HitTest(touch.position) && touch.phase == TouchPhase.Began){
				resetButtonStatic = 1;
			}else{
				resetButtonStatic = 0;
			}
			
			if (reSpawn.HitTest(touch.position) && touch.phase == TouchPhase.Began){
				respawnButtonStatic = 1;
			}else{
				respawnButtonStatic = 0;
			}
		
			//Boost
			if (boostButton.HitTest(touch.position) && touch.phase != TouchPhase.Ended){
				boostButtonStatic = true;
			}else if (boostButton.HitTest(touch.position) && touch.phase == TouchPhase.Ended){
				boostButtonStatic = false;
			}
			//Change Camera
			if (cameraTexture.HitTest(touch.position) && touch.phase == TouchPhase.Began){
				changeCamPosButtonStatic = 1;
			}else{
				changeCamPosButtonStatic = 0;
			}
			//Hold to look behind
			if (mirror.HitTest(touch.position) && touch.phase == TouchPhase.Began){
				lookBackButtonStatic = true;
			}else if (mirror.HitTest(touch.position) && touch.phase == TouchPhase.Ended){
				lookBackButtonStatic = false;
			}
		}

		//In drag shifting is touch action
		if (isDrag){
			// Each shift button gives a one-frame pulse of 1 on the frame a touch begins on it.
			foreach (Touch touch in Input.touches){
				if (shiftUp.HitTest(touch.position) && touch.phase == TouchPhase.Began){
					upShiftButtonStatic = 1;
				}else{
					upShiftButtonStatic = 0;
				}
				
				if (shiftDown.HitTest(touch.position) && touch.phase == TouchPhase.Began){
					downShiftButtonStatic = 1;
				}else{
					downShiftButtonStatic = 0;
				}
			}
		}else{
			
				//Using Handbrake  with buttons
				foreach (Touch touch in Input.touches){
					//EBrakeButton for left
					if (!isAcceleration || buttonsControl)
					{
						if(handBrakeTexture.HitTest(touch.position)){ 
							// Began, Moved and Stationary all count as holding; a Canceled touch
							// matches neither branch, so the handbrake state stays as it was.
							if(touch.phase == TouchPhase.Moved || touch.phase == TouchPhase.Began || touch.phase == TouchPhase.Stationary) {
								handBrakeTexture.texture = handBrake2;
								ebrakeButtonStatic = true;
								ebrakeButtonStaticF= 1;
							}else if (handBrakeTexture.HitTest(touch.position) && touch.phase == TouchPhase.Ended) {
								handBrakeTexture.texture = handBrake1;
								ebrakeButtonStatic = false;
								ebrakeButtonStaticF=0;
							}
						}
					}
					
					//EBrakeButton for right HandBayak
					else{
						
						if(handBrakeLeft.HitTest(touch.position)){ 
							if(touch.phase == TouchPhase.Moved || touch.phase == TouchPhase.Began || touch.phase == TouchPhase.Stationary) {
								handBrakeLeft.texture = handBrakeleft2;
								ebrakeButtonStatic = true;
								ebrakeButtonStaticF = 1;
							}else if (handBrakeLeft.HitTest(touch.position) && touch.phase == TouchPhase.Ended) {
								handBrakeLeft.texture = handBrakeleft1;
								ebrakeButtonStatic = false;
								ebrakeButtonStaticF=0;
							}
						}
					}

		
					//Use Gas and Break controller in the System
					if (gasPedal.HitTest(touch.position) && touch.phase == TouchPhase.Stationary){
						gasAxisStatic =  1;
						accelAxisStatic = 1;
					}else if (frenPedal.HitTest(touch.position) && touch.phase == TouchPhase.Stationary){
						gasAxisStatic = -1;
						accelAxisStatic= -1;
					}else if (frenPedal.HitTest(touch.position) || gasPedal.HitTest(touch.position)){
						if(touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Moved){
							gasAxisStatic = 0;
							accelAxisStatic = 0;
						}
					}
		
		
		
					//Blinking function. Just to give more real look and feel
					if (!frenPedal.HitTest(touch.position) && !gasPedal.HitTest(touch.position)){
						if (!noLight)
							StartCoroutine(BlinkSignal(.5f));
					}else{
						blinking = false;
					}
					
				}

		}
		
			
	}


	public virtual void  LateUpdate (){
		//Get the KnobsScripts values for all wheels
		//until LateUpdate of GasScript 
		//because of the PlayerPrefs value which was set in KnobsScript Update ()
		helezon = PlayerPrefs.GetFloat("Helezon");
		camber = PlayerPrefs.GetFloat("Camber");
		suspensionType = (int)(PlayerPrefs.GetFloat("SuspensionType"));
		
		//Find the VehicleParent script of the car
		if (!car){
			// Until a car is assigned, the target of the HUD script is used.
			car = hud.targetScript;
		}
		
		//Find the damage effect of the car
		if(!damageFalse){
			// Fetched only once, so the quality check decides whether damage is enabled only at
			// that time.
			damageFalse = (CarDamage)car.gameObject.GetComponent("CarDamage");
			if(quality<3){// < QualityLevel.High
				damageFalse.enabled = false;
			}else{
				damageFalse.enabled = true;
			}
		}
		
		//Finding all the light components
		if (!noLight){
			// Each light is looked up by name under the car's "Light" child, and only while its
			// field is still unset.
			if (!RSignal){
				RSignal = (Light)car.transform.FindChild("Light").FindChild("RSignal").GetComponent(typeof(Light));
			}
			if(!LSignal){
				LSignal = (Light)car.transform.FindChild("Light").FindChild("LSignal").GetComponent(typeof(Light));
			}
			if(!RFrontSignal){
				RFrontSignal = (Light)car.transform.FindChild("Light").FindChild("RFrontSignal").GetComponent(typeof(Light));
			}
			if(!LFrontSignal){
				LFrontSignal = (Light)car.transform.FindChild("Light").FindChild("LFrontSignal").GetComponent(typeof(Light));
			}
			if(!RBackSignal){
				RBackSignal = (Light)car.transform.FindChild("Light").FindChild("RBackSignal").GetComponent(typeof(Light));
			}
			if(!LBackSignal){
				LBackSignal = (Light)car.transform.FindChild("Light").FindChild("LBackSignal").GetComponent(typeof(Light));
			}
			if(!RStop){
				RStop = (Light)car.transform.FindChild("Light").FindChild("RStop").GetComponent(typeof(Light));
			}
			if(!LStop){
				LStop = (Light)car.transform.FindChild("Light").FindChild("LStop").GetComponent(typeof(Light));
			}
			if(!RInFar){
				RInFar = (Light)car.transform.FindChild("Light").FindChild("RInFar").GetComponent(typeof(Light));
			}
			if(!LInFar){
				LInFar = (Light)car.transform.FindChild("Light").FindChild("LInFar").GetComponent(typeof(Light));
			}
			
			//Changing lights values and size
			
			if (night){
				if (RInFar.range != range){
					RInFar.range = range;
				}
				
				if (RInFar.spotAngle != spotAngle){
					RInFar.spotAngle = spotAngle;
				}
				
				if (RInFar.intensity != intensity){
					RInFar.intensity = intensity;
				}
				
				if (LInFar.range != range){
					LInFar.range = range;
				}
				
				if (LInFar.spotAngle != spotAngle){
					LInFar.spotAngle = spotAngle;
				}
				
				if (LInFar.intensity != intensity){
					LInFar.intensity = intensity;
				}
			}
		}
		
		//Changing Wheel Collider and WheelScript values of camber and spring
		if (wheelColliders.Length == 0){
			// Both arrays are searched only while empty, so they stay bound to the car found
			// first.
			wheelColliders = car.transform.GetComponentsInChildren(typeof(WheelCollider));
		}
		
		if (wheels.Length == 0){
			wheels = car.transform.GetComponentsInChildren(typeof(CarWheelScript));
		}
		// The object with this exact name keeps its own suspension and camber values.
		if (car.gameObject.name!="06 Bike(Clone)")
		{
			foreach (WheelCollider wheelCollider in wheelColliders){
				// For example, a Helezon value of 0.6 gives a suspension distance of 0.2.
				wheelCollider.suspensionDistance = helezon/3;
			}
			
			foreach (CarWheelScript wheel in wheels){
				wheel.camberFactor = camber*20;
				wheel.suspensionType = suspensionType;
			}
		}

		// Drag races cap the car at 4 gears and a maxDrive of 40 every frame.
		if (isDrag && isRace){
			car.maxDrive = 40;
			car.maxGears = 4;
		}
		
		//Calculate all drift and jump stuff to count the maxScore
		maxDrift = PlayerPrefs.GetFloat("MaxDrift");
		maxJump = PlayerPrefs.GetFloat("MaxJump");
		
		// Scores are rounded to whole numbers, and the jump score uses the larger of air distance
		// and air height; for example, 30.4 and 12 give 30.
		driftScore = Mathf.Round(car.driftDist);
		jumpScore = Mathf.Round(Mathf.Max(car.airDistance,car.airHeight));
		
		// Yellow wins if either score is between 25 and 99, even when the other is 100 or more;
		// for example, drift 120 with jump 40 is yellow. Because the scores are rounded, the white
		// case covers every remaining pair.
		if (
			(driftScore >= 25 && driftScore <=99) ||
			(jumpScore >=25 && jumpScore <=99)
		)
		{
			stuntScore.color = Color.yellow;
		}else if (
			driftScore >= 100 ||
			(jumpScore >=100)
		)
		{
			stuntScore.color = Color.green;
		}else if (
			driftScore < 25 ||
			(jumpScore <25)
		)
		{
			stuntScore.color = Color.white;
		}
		
		// Each best value is written only when beaten; maxDrift and maxJump are read again every
		// frame.
		if (driftScore > maxDrift){
			PlayerPrefs.SetFloat("MaxDrift",driftScore);
		}
		
		if (jumpScore > maxJump){
			PlayerPrefs.SetFloat("MaxJump",jumpScore);
		}
		
		// This is the start-time total plus the current car score, so the saved value does not
		// grow frame after frame; what another script added meanwhile (the race's prize) is kept.
		maxScore += PlayerPrefs.GetFloat("MaxScore") - savedScore;
		// Example: stored 500 at start, car score 20 gives 520; another script raises the stored
		// value to 620, so maxScore becomes 600, and a car score of 25 saves 625.
		savedScore = maxScore+car.score;
		PlayerPrefs.SetFloat("MaxScore",savedScore);
		// The preferences are flushed every frame.
		PlayerPrefs.Save();
		
		//Lights effect controlling when accelerating, breaking and steering
		if(car.accelInput==0 && car.steerInput==0){
			if (!noLight)
				StartCoroutine(BlinkSignal(.5f));
			else
				blinking = false;
		}
		
		if (!noLight){
			if ((car.ebrakeInput>0)||(car.brakeInput>0)){
				RStop.gameObject.SetActive(true);
				LStop.gameObject.SetActive(true);
			}else{
				RStop.gameObject.SetActive(false);
				LStop.gameObject.SetActive(false);
			}
			
			// Reverse gear also forces the stop lights on, overriding the off state set just
			// above.
			if (car.gear<0){
				RBackSignal.gameObject.SetActive(true);
				LBackSignal.gameObject.SetActive(true);
				RStop.gameObject.SetActive(true);
				LStop.gameObject.SetActive(true);
			}else{
				RBackSignal.gameObject.SetActive(false);
				LBackSignal.gameObject.SetActive(false);
			}
			
			// A turn signal starts only when no hazard blink is running, and the lights on the
			// other side are turned off.
			if (car.steerInput<0 && !blinking){
				StartCoroutine(BlinkLeftSignal(.35f));
				RSignal.gameObject.SetActive(false);
				RFrontSignal.gameObject.SetActive(false);
			}else if (car.steerInput>0 && !blinking){
				StartCoroutine(BlinkRightSignal(.35f));
				LSignal.gameObject.SetActive(false);
				LFrontSignal.gameObject.SetActive(false);
			}else if(!blinking && !noLight){
				RSignal.gameObject.SetActive(false);
				LSignal.gameObject.SetActive(false);
				RFrontSignal.gameObject.SetActive(false);
				LFrontSignal.gameObject.SetActive(false);
			}
		}
		
	}


	/// <summary>
	/// Each call does one step rather than looping: with the countdown expired it lights the left
	/// lamps, waits half a second, and resets the countdown to setTime; otherwise it subtracts the
	/// frame time and turns them off. Because LateUpdate starts one per frame, repeated calls make
	/// the flashing.
	/// </summary>
	public virtual System.Collections.IEnumerator BlinkLeftSignal ( float setTime  ){
		if (signalTime<=0){
			LSignal.gameObject.SetActive(true);
			LFrontSignal.gameObject.SetActive(true);
			yield return new WaitForSeconds(.5f);
			signalTime = setTime;
		}else{
			signalTime -= Time.deltaTime;
			LSignal.gameObject.SetActive(false);
			LFrontSignal.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Same single step as BlinkLeftSignal, using the right lamps and the same shared countdown.
	/// </summary>
	public virtual System.Collections.IEnumerator BlinkRightSignal ( float setTime  ){
		if (signalTime<=0){
			RSignal.gameObject.SetActive(true);
			RFrontSignal.gameObject.SetActive(true);
			yield return new WaitForSeconds(.5f);
			signalTime = setTime;
		}else{
			signalTime -= Time.deltaTime;
			RSignal.gameObject.SetActive(false);
			RFrontSignal.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Raises blinking before anything else; it stays raised until Update sees a pedal touch, or
	/// LateUpdate runs with noLight set.
	/// </summary>
	public virtual System.Collections.IEnumerator BlinkSignal ( float setTime  ){
		blinking = true;
		if (signalTime<=0){
			RSignal.gameObject.SetActive(true);
			LSignal.gameObject.SetActive(true);
			RFrontSignal.gameObject.SetActive(true);
			LFrontSignal.gameObject.SetActive(true);
			yield return new WaitForSeconds(.5f);
			signalTime = setTime;
		}else{
			signalTime -= Time.deltaTime;
			RSignal.gameObject.SetActive(false);
			LSignal.gameObject.SetActive(false);
			RFrontSignal.gameObject.SetActive(false);
			LFrontSignal.gameObject.SetActive(false);
		}
	}

	//Function that changes the active type
	public virtual void  Switch (){
		isAcceleration = !isAcceleration;
	}

}
