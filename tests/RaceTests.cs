/*
 * Drives level 3 through frames and Finish trigger messages, then checks RaceManager's start-light
 * countdown, racer constraints, AI flags, finish-order scores and the stored MaxScore.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class RaceTests : LevelTest {
	/// <summary>
	/// Each access calls Get again, so the value reflects the scene after the latest Run.
	/// </summary>
	static RaceManager race { get { return Get<RaceManager>("RaceManager"); } }
	static Texture StartLight() { return Get<GUITexture>("StartLight1").texture; }

	[Fact]
	public void RaceRunsFromTheStartLightsToTheScores() {
		Load(3, "string smartCar=True", "string isRace=True", "float MaxScore=1000");
		Run("frame");
		var racers = Engine.scene.Where(o => o.name.EndsWith("(Clone)")).ToArray();
		// One frame spawns three AI clones spaced 2.5 apart along x.
		Assert.Equal(new[] { 2.5f, 5f, 7.5f }, racers.Select(o => o.transform.position.x));
		Run("frame");
		// The three AI clones plus one more make four racers; only the clones have AI entries.
		Assert.Equal(4, race.racers.Length);
		Assert.Equal(3, race.racersAI.Length);
		Assert.Same(race.lightTexture[4], StartLight());
		Assert.All(race.racers, r => Assert.Equal(RigidbodyConstraints.FreezePositionZ, r.rigidbody.constraints));
		// Each 180 frames steps the light from 4 to 3 to 2 to 0, and racers stay frozen in z until
		// 0.
		Run("frame 180");
		Assert.Same(race.lightTexture[3], StartLight());
		Run("frame 180");
		Assert.Same(race.lightTexture[2], StartLight());
		Run("frame 180");
		Assert.Same(race.lightTexture[0], StartLight());
		Assert.All(race.racers, r => Assert.Equal(RigidbodyConstraints.None, r.rigidbody.constraints));
		Assert.All(race.racersAI, ai => Assert.True(ai.isRacer && ai.isNeedSensor && !ai.isRandom));

		// One AI finishing leaves the score panel hidden; it shows once Car finishes too.
		Run("send Finish OnTriggerEnter Racer2(Clone)", "frame 5");
		Assert.Equal(0, Get<UIPanel>("ScorePanel").alpha);
		Run("send Finish OnTriggerEnter Car", "frame", "send Finish OnTriggerEnter Racer1(Clone)", "frame");
		Assert.Equal(new[] { "Racer 2 / +300 Skor", "You / +200 Skor", "" }, race.labels.Select(l => l.text));
		// Second place earns 200, so 1000 + 200 = 1200 is saved.
		Assert.Equal(1200, PlayerPrefs.GetFloat("MaxScore"));
		Assert.False(Object("Buttons").activeSelf);
		Assert.Equal(1, Get<UIPanel>("ScorePanel").alpha);
		Assert.Contains("float MaxScore=1200", prefsFile);
	}

	[Fact]
	public void FreeRoamSetsTheAIFlags() {
		Load(3, "string smartCar=True", "string isRace=False");
		Run("frame 2");
		Assert.All(race.racersAI, ai => Assert.True(!ai.isRacer && !ai.isNeedSensor && ai.isRandom));
		Run("set RaceManager.RaceManager.isLikeARacer True", "frame");
		Assert.All(race.racersAI, ai => Assert.True(ai.isRacer && ai.isNeedSensor && !ai.isRandom));
		Run("set RaceManager.RaceManager.isLikeADrunk True", "frame");
		Assert.All(race.racersAI, ai => Assert.True(ai.isRandom));
		Assert.Same(race.lightTexture[0], StartLight());
	}

	[Fact]
	public void WithoutSmartCarsNoAIRacesAndNoScoreIsGiven() {
		// With smartCar False no AI spawns, the light stays at 0 and Car's finish adds no score.
		Load(3, "string smartCar=False", "string isRace=True", "float MaxScore=1000");
		Run("frame 2", "send Finish OnTriggerEnter Car", "frame 5");
		Assert.DoesNotContain(Engine.scene, o => o.GetComponent<AICarScript>() != null);
		Assert.Same(race.lightTexture[0], StartLight());
		Assert.All(race.labels, l => Assert.Equal("", l.text));
		Assert.Equal(1000, PlayerPrefs.GetFloat("MaxScore"));
	}
}
