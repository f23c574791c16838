/*
 * Checks the menu levels: level 1 holds the garage, settings and race-type buttons, level 2 the
 * paint sliders. Each test loads saved lines, sends the messages that UI buttons would send, and
 * reads labels, PlayerPrefs and the prefs file on disk. Cars are bought with the saved MaxScore,
 * which the garage shows as cash.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests : LevelTest {
	static SelectCar garage { get { return Get<SelectCar>("Garage"); } }
	static SetSettings settings { get { return Get<SetSettings>("Settings"); } }

	[Fact]
	public void GarageStepsThroughTheCarsAndSellsThem() {
		// MaxScore 1234.2 shows as 1,235 of cash; car 0 costs 0, so neither Lock nor Buy shows.
		Load(1, "int ChoseCarInt=0", "float MaxScore=1234.2");
		Run("frame");
		Assert.Equal(0, garage.counter);
		Assert.Equal(new[] { 0f, 500, 1000 }, garage.scoreList.Take(3));
		Assert.Equal("Drift Car", Get<UILabel>("CarName").text);
		Assert.Equal("My Cash: 1,235", Get<UILabel>("Cash").text);
		Assert.False(Object("Lock").activeSelf || Object("Buy").activeSelf);

		// Geri from the first car wraps to the last one, and only that car's clone stays in the
		// scene.
		Run("send Garage Geri", "frame");
		Assert.Equal("17 Drag Car(Clone)", garage.activeCar.name);
		Assert.Single(Engine.scene, o => o.name.EndsWith("Car(Clone)"));
		// Two Ileri steps wrap past the last car to car 0 and then car 1, which is saved as
		// ChoseCarInt and locked at 500.
		Run("send Garage Ileri", "send Garage Ileri", "frame");
		Assert.Equal(1, PlayerPrefs.GetInt("ChoseCarInt"));
		Assert.Equal("Drag Car", Get<UILabel>("CarName").text);
		Assert.True(Object("Lock").activeSelf && Object("Buy").activeSelf);
		Assert.Equal("Cash: 500", Get<UILabel>("LockText").text);

		// Buying subtracts the price, 1234.2 - 500 = 734.2, and writes this car's price as 0 to
		// the file, while car 03 keeps 1000.
		Run("send Garage UnLockCar", "frame");
		Assert.Equal(734.2, PlayerPrefs.GetFloat("MaxScore"), 3);
		Assert.Contains("float 02 Drag Car=0", prefsFile);
		Assert.Contains("float 03 Race Car=1000", prefsFile);
		Assert.False(Object("Lock").activeSelf);

		// Reloading Menu keeps counter 1 and reads the bought car's price back as 0.
		Run("load Menu", "frame");
		Assert.Equal(1, garage.counter);
		Assert.Equal(0, garage.scoreList[1]);
		// PlayGame loads Car Modify for an owned car, and ExitGame asks the engine to quit.
		Run("send Garage PlayGame", "frame");
		Assert.Equal("Car Modify", Application.loadedLevelName);
		Run("load 1", "send Garage ExitGame");
		Assert.True(Engine.quit);
	}

	[Fact]
	public void LockedCarsNeitherPlayNorSellWithoutCash() {
		// MaxScore 400 is below car 1's price of 500, so PlayGame stays in Menu and UnLockCar
		// changes neither price, cash nor file.
		Load(1, "int ChoseCarInt=1", "float MaxScore=400");
		Run("frame", "send Garage PlayGame", "send Garage UnLockCar", "frame");
		Assert.Equal("Menu", Application.loadedLevelName);
		Assert.Equal(500, garage.scoreList[1]);
		Assert.Equal(400, PlayerPrefs.GetFloat("MaxScore"));
		Assert.DoesNotContain("02 Drag Car", prefsFile);
	}

	[Fact]
	public void PaintSlidersColourTheChosenCar() {
		// Car 3 is painted through carMat[3]: CarColor 0.5 gives yellow, 0 gives red, RimColor 1
		// gives green, and SetColor saves the slider value.
		Load(2, "int ChoseCarInt=3", "float CarColor=0.5", "float RimColor=1");
		Run("frame");
		Assert.Equal(0.5f, Get<UISlider>("CarColor").value);
		Assert.Equal(Color.yellow, Get<CarColorSlider>("CarColor").carMat[3].GetColor("_Color"));
		Assert.Equal(Color.green, Get<RimColorSlider>("RimColor").carMat[3].GetColor("_Color"));
		Run("set CarColor.UISlider.value 0", "send CarColor SetColor");
		Assert.Equal(Color.red, Get<CarColorSlider>("CarColor").carMat[3].GetColor("_Color"));
		Assert.Contains("float CarColor=0", prefsFile);
		Assert.All(Get<AnimationColorSlider>("AnimationColor").carMat, m => Assert.Equal(new Color(), m.GetColor("_TexColor")));

		// For car 15 the animation sliders colour carMat[1] only: FirstSlider 1 sets _TexColor
		// green, SecondSlider 0.5 sets _GlowColor yellow, and both values are saved.
		Load(2, "int ChoseCarInt=15");
		Run("frame", "set FirstSlider.UISlider.value 1", "set SecondSlider.UISlider.value 0.5", "send AnimationColor SetColor");
		var glow = Get<AnimationColorSlider>("AnimationColor");
		Assert.Equal(Color.green, glow.carMat[1].GetColor("_TexColor"));
		Assert.Equal(Color.yellow, glow.carMat[1].GetColor("_GlowColor"));
		Assert.Equal(new Color(), glow.carMat[2].GetColor("_TexColor"));
		Assert.Contains("float FSliderColor=1", prefsFile);
		Assert.Contains("float SSliderColor=0.5", prefsFile);
	}

	[Fact]
	public void SettingsLoadAndSave() {
		// Toggles and the control mode are saved as strings; with no Quality line the popup shows
		// Good.
		Load(1, "string smartCar=True", "string F1=False", "string control=Sensor");
		Run("frame");
		Assert.Equal(QualitySettings.names, settings.quality.items);
		Assert.True(Get<UIToggle>("SmartCar").value);
		Assert.Equal("Sensor", settings.control.value);
		Assert.Equal("Good", settings.quality.value);

		var before = settings;
		// Saving maps Direksiyon to _control 2, and with Gear on both F1 and isChange become
		// "True".
		Run("set Control.UIPopupList.value Direksiyon", "set Volume.UISlider.value 0.4", "set Gear.UIToggle.value True", "send Settings SaveSetting");
		Assert.Equal(2, PlayerPrefs.GetInt("_control"));
		Assert.Equal("Direksiyon", PlayerPrefs.GetString("control"));
		Assert.Equal(new[] { "True", "True" }, new[] { PlayerPrefs.GetString("F1"), PlayerPrefs.GetString("isChange") });
		Assert.Equal(0.4f, PlayerPrefs.GetFloat("Volume"));
		// A new SetSettings instance shows that SaveSetting reloaded the level.
		Assert.NotSame(before, settings);

		// SetVolume saves by itself, and SaveQuality with Fast sets quality level 1; QuitGame then
		// reloads as well.
		Run("frame", "set Volume.UISlider.value 0.9", "send Settings SetVolume", "set Quality.UIPopupList.value Fast", "send Settings SaveQuality");
		Assert.Equal(0.9f, PlayerPrefs.GetFloat("Volume"));
		Assert.Equal(1, QualitySettings.GetQualityLevel());
		before = settings;
		Run("send Settings QuitGame");
		Assert.NotSame(before, settings);
	}

	[Fact]
	public void QualityChangeShowsTheWarningInsteadOfReloading() {
		Load(1, "string smartCar=False", "string F1=True", "string Quality=Fast");
		Run("frame");
		Assert.Equal("Fast", settings.quality.value);
		var before = settings;
		// After SwitchValue picks another quality, SaveSetting keeps the scene, saves the quality
		// and swaps the settings panel for the warning by alpha.
		Run("set Quality.UIPopupList.value Simple", "send Settings SwitchValue", "send Settings SaveSetting");
		Assert.Same(before, settings);
		Assert.Equal("Simple", PlayerPrefs.GetString("Quality"));
		Assert.Equal(1, Get<UIPanel>("Warning").alpha);
		Assert.Equal(0, Get<UIPanel>("SettingsPanel").alpha);
		// HideWarning swaps the panels back and resets the popup to the saved Simple, dropping the
		// unsaved Fantastic.
		Run("set Quality.UIPopupList.value Fantastic", "send Settings HideWarning");
		Assert.Equal(0, Get<UIPanel>("Warning").alpha);
		Assert.Equal(1, Get<UIPanel>("SettingsPanel").alpha);
		Assert.Equal("Simple", settings.quality.value);
	}

	[Fact]
	public void SettingsWithoutSavedTogglesFailToLoad() {
		// Without the smartCar and F1 lines, Start fails with a FormatException that the runner
		// prints, and the control popup stays empty.
		Load(1, "string control=Sensor");
		Assert.Contains("SetSettings.Start: FormatException", Output("frame"));
		Assert.Equal("", settings.control.value);
	}

	[Theory]
	[InlineData("Drift")]
	[InlineData("Drag")]
	[InlineData("Race")]
	public void RaceTypeLeavesExactlyOneTrue(string type) {
		// Whichever button is clicked, only its key reads "True", and the other two are written as
		// "False" rather than left unset.
		Load(1);
		Run("send " + type + " OnClick");
		Assert.Equal(new[] { type }, new[] { "Drift", "Drag", "Race" }.Where(t => PlayerPrefs.GetString("is" + t) == "True"));
		Assert.All(new[] { "isDrift", "isDrag", "isRace" }, key => Assert.Contains(PlayerPrefs.GetString(key), new[] { "True", "False" }));
	}
}
