/*
 * Registers four level builders with Engine in the order of names, so a level's index in names is
 * the number Application.LoadLevel takes and its entry is the name it takes; Register must run
 * before any level is loaded. Each builder runs inside a level load, after the objects of the
 * previous level that were not kept have been destroyed. It creates GameObjects through Add and
 * Child and fills the public fields the scripts read, and Engine calls their Awake only once the
 * builder returns, so Awake sees those fields filled. Objects passed to Engine.Prefab leave the
 * scene while fields still hold them. Menu, CarModify and Game each call Music.
 */
using System;
using System.Linq;
using UnityEngine;

// The game's four levels, built as their scenes would be: the objects and components the scripts'
// fields need, wired together. Art is a blank placeholder.
public static class Levels {
	/// <summary>
	/// The position of each name is the level's number: Register adds them in this order and Engine
	/// numbers levels as they are added, so LoadLevel(2) and LoadLevel("Car Modify") build the same
	/// level.
	/// </summary>
	public static readonly string[] names = { "Start", "Menu", "Car Modify", "Game" };

	/// <summary>
	/// Each call appends four more levels, since RegisterLevel never replaces one; a second call
	/// would give numbers 4 to 7 the same builders, and a load by name would still find the first
	/// of them.
	/// </summary>
	public static void Register() {
		Engine.RegisterLevel(names[0], Start);
		Engine.RegisterLevel(names[1], Menu);
		Engine.RegisterLevel(names[2], CarModify);
		Engine.RegisterLevel(names[3], Game);
	}

	/// <summary>
	/// The new object joins the scene as a root when it is constructed; AddComponent then asks for
	/// Awake, which during a level load waits until the builder has returned, so fields set after
	/// this call are filled before Awake reads them.
	/// </summary>
	static T Add<T>(string name) where T : Component, new() { return new GameObject(name).AddComponent<T>(); }

	/// <summary>
	/// Setting the parent puts the object in the parent's children, so Destroy and Engine.Prefab on
	/// the parent reach it as well.
	/// </summary>
	static T Child<T>(string name, Transform parent) where T : Component, new() {
		var component = Add<T>(name);
		component.transform.parent = parent;
		return component;
	}

	/// <summary>
	/// The length is how long an AudioSource playing this clip reports isPlaying, counted on the
	/// engine clock.
	/// </summary>
	static AudioClip Clip(string name, float length) { return new AudioClip { name = name, length = length }; }
	/// <summary>
	/// Objects that differ only by name, numbered from 0: Textures("HandBrake", 4) gives "HandBrake
	/// 0" to "HandBrake 3".
	/// </summary>
	static Texture2D[] Textures(string name, int count) { return Enumerable.Range(0, count).Select(i => new Texture2D { name = name + " " + i }).ToArray(); }
	static Material[] Materials(string name, int count) { return Enumerable.Range(0, count).Select(i => new Material { name = name + " " + i }).ToArray(); }

	static void Music() {
		var music = Add<MusicChanger>("Music");
		music.source = music.gameObject.AddComponent<AudioSource>();
		// One clip per entry of names and in the same order, so clip i is named for level i, e.g.
		// audioC[3] is "Game music"; each level that calls Music builds this object and its clips
		// again.
		music.audioC = names.Select(n => Clip(n + " music", 120)).ToArray();
	}

	static void Start() {
		var start = new GameObject("Start");
		start.AddComponent<InternetController>();
		start.AddComponent<StartGame>();
	}

	static void Menu() {
		var settings = Add<SetSettings>("Settings");
		settings._uiroot = Add<UIPanel>("SettingsPanel");
		settings.volume = Add<UISlider>("Volume");
		settings.smartCar = Add<UIToggle>("SmartCar");
		settings.gear = Add<UIToggle>("Gear");
		settings.control = Add<UIPopupList>("Control");
		settings.control.items.AddRange(new[] { "Buton", "Sensor", "Direksiyon" });
		settings.quality = Add<UIPopupList>("Quality");
		settings.qualityName = Add<UILabel>("QualityName");
		settings.warningPanel = Add<UIPanel>("Warning");
		// UIPanel starts with alpha 1, so setting 0 makes the warning begin hidden.
		settings.warningPanel.alpha = 0;

		// One TypeSwitch for each value of raceType, each on an object named after its value.
		foreach (TypeSwitch.raceType type in Enum.GetValues(typeof(TypeSwitch.raceType))) Add<TypeSwitch>(type.ToString()).myRaceType = type;

		var garage = Add<SelectCar>("Garage");
		garage.carName = Add<UILabel>("CarName");
		garage.cover = new GameObject("Cover");
		garage.lockTexture = new GameObject("Lock");
		garage.lockText = Add<UILabel>("LockText");
		garage.buy = new GameObject("Buy");
		garage.cashLabel = Add<UILabel>("Cash");
		string[] kinds = { "Drift", "Drag", "Race" };
		// Seventeen car prefabs whose kind cycles with i % 3: i = 0 gives "01 Drift Car", i = 1
		// "02 Drag Car", i = 16 "17 Drag Car". Prefab takes each out of the scene, so no frame
		// runs its scripts and FindObjectsOfType doesn't see it, while carList still holds it.
		garage.carList = Enumerable.Range(0, 17).Select(i => Engine.Prefab(new GameObject((i + 1).ToString("00") + " " + kinds[i % 3] + " Car"))).ToArray();
		// One score slot per car, the same length as carList.
		garage.scoreList = new float[17];

		Add<Pazar>("NoAds");
		Add<UnityADLoader>("UnityAds");
		var ads = Add<AdMobBannerInterstitial>("AdMob");
		ads.InterstitialUnityId = "YOUR_INTERSTITIAL_ID";
		// AdLoader shares the AdMob object and is handed the AdMobBannerInterstitial directly.
		ads.gameObject.AddComponent<AdLoader>().interstitial = ads;
		Add<GooglePlayService>("GooglePlay");
		var leaderBoard = Add<LeaderBoardController>("LeaderBoard");
		Add<AchivmentManager>("Achievements").leaderBoard = leaderBoard;
		Music();
	}

	static void CarModify() {
		var body = Add<CarColorSlider>("CarColor");
		// The UISlider and the UISliderColors must share an object, because UISliderColors.c reads
		// the UISlider of its own object.
		body.sliderValue = body.gameObject.AddComponent<UISlider>();
		body.slider = body.gameObject.AddComponent<UISliderColors>();
		// Seventeen materials, as many as the cars in carList.
		body.carMat = Materials("Car", 17);

		var rim = Add<RimColorSlider>("RimColor");
		rim.sliderValue = rim.gameObject.AddComponent<UISlider>();
		rim.slider = rim.gameObject.AddComponent<UISliderColors>();
		rim.carMat = Materials("Rim", 17);

		var glow = Add<AnimationColorSlider>("AnimationColor");
		glow.firstSliderValue = Add<UISlider>("FirstSlider");
		// Each UISliderColors goes on the object of the UISlider it is paired with, because it
		// reads the slider value from its own object.
		glow.firstSlider = glow.firstSliderValue.gameObject.AddComponent<UISliderColors>();
		glow.secondSliderValue = Add<UISlider>("SecondSlider");
		glow.secondSlider = glow.secondSliderValue.gameObject.AddComponent<UISliderColors>();
		glow.carMat = Materials("Animation", 3);
		glow.resetChosenCar = -1;
		Music();
	}

	// A button 80 px square, centred on a point of the screen (0 to 1 each way); GasScript.Start
	// resizes most of them.
	static GUITexture Button(string name, float x, float y) {
		var button = Add<GUITexture>(name);
		button.transform.position = new Vector3(x, y, 0);
		// The inset is measured in pixels from the anchor, so HitTest covers 80 px around the
		// scaled point: Gas at (0.95, 0.2) on the default 1280 by 720 screen covers x 1176 to 1256
		// and y 104 to 184.
		button.pixelInset = new Rect(-40, -40, 80, 80);
		button.texture = new Texture2D { name = name };
		return button;
	}

	static VehicleParent Car(string name, string description) {
		var car = Add<VehicleParent>(name);
		car.description = description;
		// The Collider is what Program.Argument hands on when a command names this car as a
		// message argument.
		car.gameObject.AddComponent<Collider>();
		car.gameObject.AddComponent<Rigidbody>();
		return car;
	}

	static void Game() {
		Add<Light>("DirectionalLight").type = LightType.Directional;

		var car = Car("Car", "You");
		car.gameObject.AddComponent<CarDamage>();
		// Four WheelCollider children, each with a CarWheelScript on the same object.
		for (int i = 0; i < 4; i++) Child<WheelCollider>("Wheel" + i, car.transform).gameObject.AddComponent<CarWheelScript>();
		var lights = new GameObject("Light");
		lights.transform.parent = car.transform;
		foreach (var light in new[] { "RSignal", "LSignal", "RFrontSignal", "LFrontSignal", "RBackSignal", "LBackSignal", "RStop", "LStop", "RInFar", "LInFar" }) Child<Light>(light, lights.transform).type = LightType.Spot;

		var hud = Add<HUDScript>("HUD");
		hud.targetScript = car;
		hud.gameObject.AddComponent<SaveScore>();

		var gas = Add<GasScript>("Controls");
		gas.hud = hud;
		gas.cameraScript = Add<CameraScript>("Camera");
		gas.gasPedal = Button("Gas", 0.95f, 0.2f);
		gas.frenPedal = Button("Brake", 0.75f, 0.2f);
		gas.handBrakeTexture = Button("HandBrake", 0.55f, 0.2f);
		gas.handBrakeLeft = Button("HandBrakeLeft", 0.2f, 0.2f);
		gas.boostButton = Button("Boost", 0.9f, 0.6f);
		gas.restart = Button("Restart", 0.95f, 0.93f);
		gas.reSpawn = Button("Respawn", 0.88f, 0.93f);
		gas.cameraTexture = Button("CameraButton", 0.81f, 0.93f);
		gas.mirror = Button("Mirror", 0.5f, 0.93f);
		gas.f1 = Button("F1", 0.05f, 0.9f);
		gas.left = Button("Left", 0.1f, 0.2f);
		gas.right = Button("Right", 0.3f, 0.2f);
		gas.shiftUp = Button("ShiftUp", 0.93f, 0.3f);
		gas.shiftDown = Button("ShiftDown", 0.78f, 0.3f);
		var handBrakes = Textures("HandBrake", 4);
		gas.handBrake1 = handBrakes[0];
		gas.handBrake2 = handBrakes[1];
		gas.handBrakeleft1 = handBrakes[2];
		gas.handBrakeleft2 = handBrakes[3];
		// Empty arrays rather than null, so a loop over them runs zero times instead of throwing.
		gas.wheels = new Component[0];
		gas.wheelColliders = new Component[0];
		gas.stuntScore = Add<TextMesh>("StuntScore");
		gas.smallStuntScore = Add<TextMesh>("SmallStuntScore");
		gas.nightSkyBox = new Material { name = "Night Sky" };

		var wheel = Add<mobileDirection>("SteeringWheel");
		wheel.RectX = 256;
		wheel.RectY = 256;
		wheel.direksiyonTexture = new Texture2D { name = "Steering Wheel" };
		gas.direction = wheel;

		var horn = Add<AudioSource>("Horn");
		// FindGameObjectWithTag("Horn") returns the first active object with this tag, so this is
		// the object a lookup by that tag finds.
		horn.gameObject.tag = "Horn";
		horn.gameObject.AddComponent<HornScript>().hornClip = Clip("horn", 1);

		var race = Add<RaceManager>("RaceManager");
		race.racersLenght = 4;
		// Each racer is built, taken out of the scene by Engine.Prefab, then given its
		// AICarScript. The prefab keeps that component, but Engine.Wake skips Awake for objects
		// outside the scene, so only copies made by Instantiate get Awake and take part in frames.
		race.racerPrefabs = Enumerable.Range(1, 3).Select(i => {
			var racer = Car("Racer" + i, "Racer " + i);
			racer.ai = true;
			Engine.Prefab(racer.gameObject);
			return racer.gameObject.AddComponent<AICarScript>();
		}).ToArray();
		race.spawnPoint = new GameObject("SpawnPoint").transform;
		race.buttons = new GameObject("Buttons");
		race.panel = Add<UIPanel>("ScorePanel");
		race.panel.alpha = 0;
		race.finish = Add<Finish>("Finish");
		// Nothing in the engine calls OnTriggerEnter; the host command "send Finish OnTriggerEnter
		// Car" delivers it, with the car's Collider as the argument.
		race.finish.gameObject.AddComponent<Collider>();
		race.racers = new VehicleParent[0];
		race.racersAI = new AICarScript[0];
		race.labels = Enumerable.Range(1, 3).Select(i => Add<UILabel>("Label" + i)).ToArray();
		race.lightGUI = Enumerable.Range(1, 3).Select(i => Add<GUITexture>("StartLight" + i).gameObject).ToArray();
		race.lightTexture = Textures("StartLight", 5);
		Music();
	}
}
