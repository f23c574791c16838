/*
 * Drives the game level by level through LevelTest: each test writes saved preference lines, loads
 * a level, then feeds text commands (frames, touches, tilt, set, send) and checks what the
 * components publish. Most driving results are read from GasScript's static fields, while a
 * button's visibility is read from whether its GUITexture is enabled. The car's input fields are
 * set directly with "set" commands, so lights, stunt records and tuning are checked without any
 * physics. Since Load starts the game afresh, a test may call it twice to compare two settings.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class DrivingTests : LevelTest {
	/// <summary>
	/// Looked up again on each use, because Get takes the last object with that name and a second
	/// Load replaces the scene.
	/// </summary>
	GasScript gas { get { return Get<GasScript>("Controls"); } }
	VehicleParent car { get { return Get<VehicleParent>("Car"); } }

	/// <summary>
	/// A button counts as shown only while its GUITexture is enabled; Get uses Last, which throws
	/// when no object has that name, so a misspelt button fails the test instead of reading false.
	/// </summary>
	static bool Shown(string button) { return Get<GUITexture>(button).enabled; }

	[Fact]
	public void TouchControlsSizeTheButtonsAndDrive() {
		// _control=0 is the touch-button mode, and the button sizes checked below and which
		// buttons show all follow from it.
		Load(3, "int _control=0");
		Run("frame");
		var gasInset = Get<GUITexture>("Gas").pixelInset;
		Assert.Equal(new[] { -128f, 128, 256 }, new[] { gasInset.x, gasInset.width, gasInset.height });
		// The inset's y is not a whole number, so it is compared to two decimal places.
		Assert.Equal(-85.33, gasInset.y, 2);
		Assert.Equal(170.67, Get<GUITexture>("Boost").pixelInset.width, 2);
		Assert.Equal(85.33, Get<GUITexture>("Boost").pixelInset.height, 2);
		Assert.Equal(512, Get<GUITexture>("HandBrakeLeft").pixelInset.width);
		Assert.True(Shown("Left") && Shown("Right") && Shown("HandBrake"));
		Assert.False(Shown("HandBrakeLeft") || Shown("ShiftUp"));

		// Touch 1 on the right holds the gas while touch 2, begun on the far left, steers left,
		// and both are read in the same frame.
		Run("touch 1 Stationary 1150 200", "touch 2 Began 100 150", "frame");
		Assert.Equal(1, GasScript.gasAxisStatic);
		Assert.Equal(1, GasScript.accelAxisStatic);
		Assert.Equal(-1, GasScript.steerAxisStatic);
		// The same finger held at 950,150 now reads as the brake, so the gas axis turns to -1.
		Run("touch 1 Stationary 950 150", "frame");
		Assert.Equal(-1, GasScript.gasAxisStatic);
		// A touch in the Moved phase does not count as a press, so gas drops to 0 even over the
		// brake, and ending touch 2 releases the steering.
		Run("touch 1 Moved 950 150", "touch 2 Ended 100 150", "frame");
		Assert.Equal(0, GasScript.gasAxisStatic);
		Assert.Equal(0, GasScript.steerAxisStatic);

		// A tap at 700,150 holds the hand brake: both its bool and float forms switch on, and the
		// button shows handBrake2.
		Run("touch 1 Began 700 150", "frame");
		Assert.True(GasScript.ebrakeButtonStatic);
		Assert.Equal(1, GasScript.ebrakeButtonStaticF);
		Assert.Same(gas.handBrake2, Get<GUITexture>("HandBrake").texture);
		Run("touch 1 Ended 700 150", "frame");
		Assert.False(GasScript.ebrakeButtonStatic);

		// Each remaining button is hit with a fresh Began touch at its own spot: boost, look-back
		// and camera position.
		Run("touch 1 Began 1150 430", "frame");
		Assert.True(GasScript.boostButtonStatic);
		Run("touch 1 Began 640 670", "frame");
		Assert.Equal(true, GasScript.lookBackButtonStatic);
		Run("touch 1 Began 1037 670", "frame");
		Assert.Equal(1, GasScript.changeCamPosButtonStatic);
		// The Switch message sets isAcceleration without a reload.
		Run("send Controls Switch");
		Assert.True(gas.isAcceleration);
	}

	[Fact]
	public void ControlModeComesFromTheSettings() {
		// _control=1 steers by tilt: isAcceleration is on, only the left hand brake shows, and the
		// steering buttons and wheel stay hidden.
		Load(3, "int _control=1");
		Run("tilt -0.5", "frame");
		Assert.True(gas.isAcceleration);
		Assert.True(Shown("HandBrakeLeft"));
		Assert.False(Shown("HandBrake") || Shown("Left") || Get<mobileDirection>("SteeringWheel").enabled);
		// A tilt of -0.5 gives the full -1 and a tilt of 0.3 the full 1.
		Assert.Equal(-1, GasScript.steerAxisStatic);
		Run("tilt 0.3", "frame");
		Assert.Equal(1, GasScript.steerAxisStatic);

		// _control=2 turns on the on-screen steering wheel and hides the left and right buttons.
		Load(3, "int _control=2");
		Run("frame");
		Assert.True(gas.directionControl && Get<mobileDirection>("SteeringWheel").enabled);
		Assert.False(Shown("Left") || Shown("Right"));
		// A drag from 320,400 to 400,320, then two frames held still, leaves the steer axis at
		// 0.18, compared to two places.
		Run("touch 1 Began 320 400", "frame", "touch 1 Moved 400 320", "frame");
		Run("touch 1 Stationary 400 320", "frame", "touch 1 Stationary 400 320", "frame");
		Assert.Equal(0.18, GasScript.steerAxisStatic, 2);
	}

	[Fact]
	public void DragModeShowsTheShiftButtonsAndHoldsTheThrottle() {
		// isDrag is saved as the string "True"; isRace is set on GasScript too, and two frames run
		// before the checks.
		Load(3, "string isDrag=True");
		Run("set Controls.GasScript.isRace True", "frame 2");
		Assert.True(Shown("ShiftUp") && Shown("ShiftDown"));
		// Shown is passed as the predicate, so this fails if any one of these buttons is enabled.
		Assert.DoesNotContain(new[] { "Gas", "Brake", "HandBrake", "HandBrakeLeft", "Boost", "F1", "Left", "Right" }, Shown);
		Assert.False(Get<mobileDirection>("SteeringWheel").enabled);
		// No touch has been given, yet the throttle reads 1.
		Assert.Equal(1, GasScript.accelAxisStatic);
		Assert.False(car.autoShift);
		Assert.Equal(1, Get<CameraScript>("Camera").dragCam);
		Assert.Equal(40, car.maxDrive);
		Assert.Equal(4, car.maxGears);
		// The touch at 1190,300 hits up-shift only; down-shift staying 0 shows the two buttons do
		// not overlap there.
		Run("touch 1 Began 1190 300", "frame");
		Assert.Equal(1, GasScript.upShiftButtonStatic);
		Assert.Equal(0, GasScript.downShiftButtonStatic);

		// Loading with no saved lines leaves drag mode off and the shift buttons hidden.
		Load(3);
		Run("frame");
		Assert.False(gas.isDrag || Shown("ShiftUp"));
	}

	[Fact]
	public void TuningReachesTheWheelsAndStuntsKeepTheirRecords() {
		// Helezon 0.6 must give each wheel a suspension distance of 0.2 and Camber 0.5 a camber
		// factor of 10, while SuspensionType passes through as 2.
		Load(3, "float Helezon=0.6", "float Camber=0.5", "float SuspensionType=2", "float MaxScore=100", "float MaxJump=500");
		// A drift of 30 becomes MaxDrift, while an air height of 150, below the saved 500, leaves
		// MaxJump at 500.
		Run("set Car.VehicleParent.driftDist 30", "set Car.VehicleParent.airHeight 150", "set Car.VehicleParent.score 50", "frame");
		foreach (var wheel in Engine.scene.Where(o => o.name.StartsWith("Wheel"))) {
			Assert.Equal(0.2, wheel.GetComponent<WheelCollider>().suspensionDistance, 5);
			Assert.Equal(10, wheel.GetComponent<CarWheelScript>().camberFactor, 5);
			Assert.Equal(2, wheel.GetComponent<CarWheelScript>().suspensionType);
		}
		Assert.Equal(Color.yellow, Get<TextMesh>("StuntScore").color);
		Assert.Equal(30, PlayerPrefs.GetFloat("MaxDrift"));
		Assert.Equal(500, PlayerPrefs.GetFloat("MaxJump"));
		// Dropping the drift to 10 keeps MaxDrift at 30, so the record only rises; MaxScore reads
		// 150, the saved 100 plus the car's score of 50.
		Run("set Car.VehicleParent.driftDist 10", "frame", "frame");
		Assert.Equal(30, PlayerPrefs.GetFloat("MaxDrift"));
		Assert.Equal(150, PlayerPrefs.GetFloat("MaxScore"));

		Load(3, "float Helezon=0.6", "float Camber=0.5");
		// Renamed to "06 Bike(Clone)" before the first frame, the car gets 0.3 from the same
		// Helezon instead of 0.2.
		Object("Car").name = "06 Bike(Clone)";
		Run("frame");
		Assert.All(Engine.scene.Where(o => o.name.StartsWith("Wheel")), wheel => Assert.Equal(0.3f, wheel.GetComponent<WheelCollider>().suspensionDistance));
	}

	/// <summary>
	/// A drift of 24 leaves the stunt score white; 25 turns it yellow (1, 0.92, 0.016, Unity's
	/// Color.yellow); a drift or a jump of 100 turns it green.
	/// </summary>
	[Theory]
	[InlineData(24, 0, 1, 1, 1)]
	[InlineData(25, 0, 1, 0.92f, 0.016f)]
	[InlineData(100, 0, 0, 1, 0)]
	[InlineData(0, 100, 0, 1, 0)]
	public void StuntScoreColourBands(float drift, float jump, float r, float g, float b) {
		Load(3);
		Run("set Car.VehicleParent.driftDist " + drift, "set Car.VehicleParent.airDistance " + jump, "frame");
		Assert.Equal(new Color(r, g, b), Get<TextMesh>("StuntScore").color);
	}

	/// <summary>
	/// Level 2 leaves CarDamage disabled and level 3 enables it; the quality is set after Load but
	/// before the first frame.
	/// </summary>
	[Theory]
	[InlineData(2, false)]
	[InlineData(3, true)]
	public void CarDamageNeedsQualityThree(int quality, bool damage) {
		Load(3);
		QualitySettings.SetQualityLevel(quality, false);
		Run("frame");
		Assert.Equal(damage, Get<CarDamage>("Car").enabled);
	}

	[Fact]
	public void LightsFollowTheCar() {
		Load(3);
		// activeSelf is read, so a light counts as on by its own flag alone.
		bool On(string light) { return Object(light).activeSelf; }
		// At night, steering left with the brake held lights only the left signals and both stop
		// lights, turns the directional light off and swaps in the Night Sky skybox.
		Run("set Controls.GasScript.night True", "set Car.VehicleParent.steerInput -1", "set Car.VehicleParent.brakeInput 1", "frame");
		Assert.True(On("LSignal") && On("LFrontSignal") && On("RStop") && On("LStop"));
		Assert.False(On("RSignal") || On("RFrontSignal") || On("RBackSignal"));
		Assert.False(Get<Light>("DirectionalLight").enabled);
		Assert.Equal("Night Sky", RenderSettings.skybox.name);
		Assert.Equal(new[] { 20f, 60, 1 }, new[] { Get<Light>("RInFar").range, Get<Light>("RInFar").spotAngle, Get<Light>("LInFar").intensity });

		// Gear -1 lights the back lights on both sides together with the stop light.
		Run("set Car.VehicleParent.steerInput 0", "set Car.VehicleParent.brakeInput 0", "set Car.VehicleParent.gear -1", "frame");
		Assert.True(On("RBackSignal") && On("LBackSignal") && On("RStop"));

		// Idle: all four signals blink, on and off as the half-second waits pass.
		Run("set Car.VehicleParent.gear 0", "frame");
		Assert.True(On("RSignal") && On("LSignal") && On("RFrontSignal") && On("LFrontSignal"));
		// frames counts how long the signals stay on; the 60 and 200 caps end the loops, so a
		// signal that never toggles fails the asserts instead of hanging the test.
		int frames = 0;
		while (On("RSignal") && frames++ < 60) Run("frame");
		// A range of 20 to 40 frames brackets the half-second without fixing the exact frame
		// length.
		Assert.InRange(frames, 20, 40);
		Assert.False(On("LSignal") || On("LFrontSignal"));
		while (!On("RSignal") && frames++ < 200) Run("frame");
		Assert.True(On("RSignal") && frames < 200);
	}

	[Fact]
	public void SteeringWheelTurnsWithTheFingerAndReturns() {
		Load(3, "int _control=2");
		var wheel = Get<mobileDirection>("SteeringWheel");
		// The drag turns the wheel a quarter turn: EgimiAl times maksimumDonusAcisi reads -90,
		// drawn as +90 with direksiyonTexture.
		Run("frame", "touch 1 Began 320 400", "frame", "touch 1 Moved 400 320", "frame");
		Assert.Equal(-90, wheel.EgimiAl() * wheel.maksimumDonusAcisi, 3);
		Assert.Equal(90, GUI.drawnRotation, 3);
		Assert.Same(wheel.direksiyonTexture, GUI.drawnTexture);
		// A small move and a release keep the angle at -90, and _egim holds -90/500.
		Run("touch 1 Moved 330 325", "frame", "touch 1 Ended 330 325", "frame");
		Assert.Equal(-90, wheel.EgimiAl() * wheel.maksimumDonusAcisi, 3);
		Assert.Equal(-90 / 500.0, mobileDirection._egim, 3);
		// One frame after release the wheel has come back by 200/60 degrees, to about -86.67.
		Run("frame");
		Assert.Equal(-90 + 200 / 60.0, wheel.EgimiAl() * wheel.maksimumDonusAcisi, 2);

		// With maksimumDonusAcisi at 60 the same 90-degree drag gives EgimiAl -1, so the turn
		// stops at that angle.
		Run("set SteeringWheel.mobileDirection.maksimumDonusAcisi 60", "touch 1 Began 320 400", "frame", "touch 1 Moved 400 320", "frame");
		Assert.Equal(-1, wheel.EgimiAl(), 3);
	}

	[Fact]
	public void HornSoundsOnceATap() {
		Load(3);
		Run("frame");
		Assert.Equal(1, Output("send Horn OnMouseDown", "frame", "send Horn OnMouseDown").Split("Horn plays horn").Length - 1);
		Assert.Contains("Horn plays horn", Output("frame 60", "send Horn OnMouseDown"));
	}

	[Fact]
	public void EachLevelPlaysItsMusicAtTheSavedVolume() {
		// Level 1 plays the menu music at the saved Volume of 0.7, and level 3 swaps in the game
		// music.
		Load(1, "float Volume=0.7");
		Run("frame");
		var music = Get<AudioSource>("Music");
		Assert.Equal("Menu music", music.clip.name);
		Assert.True(music.isPlaying);
		Assert.Equal(0.7f, music.volume);
		Run("load 3", "frame");
		Assert.Equal("Game music", Get<AudioSource>("Music").clip.name);
	}

	[Fact]
	public void SaveScoreWritesTheFileEveryFrame() {
		Load(3);
		// GasScript is disabled, yet the value put in PlayerPrefs reaches the file after one
		// frame, so another component writes it.
		Get<GasScript>("Controls").enabled = false;
		PlayerPrefs.SetFloat("Helezon", 0.6f);
		Run("frame");
		Assert.Contains("float Helezon=0.6", prefsFile);
	}
}
