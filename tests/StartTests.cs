/*
 * Checks that level 0 stores isOnline as False, loads Menu on the next frame, and then shows Drift
 * Car in CarName.
 */
using UnityEngine;
using Xunit;

public class StartTests : LevelTest {
	[Fact]
	public void LevelZeroChecksTheInternetAndOpensTheMenu() {
		Load(0);
		Assert.Equal("False", PlayerPrefs.GetString("isOnline"));
		Run("frame");
		Assert.Equal("Menu", Application.loadedLevelName);
		Run("frame");
		Assert.Equal("Drift Car", Get<UILabel>("CarName").text);
		Assert.Contains("string isOnline=False", prefsFile);
	}
}
