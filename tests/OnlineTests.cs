/*
 * Checks the online parts: the internet check, Google Play sign-in, leaderboard and achievements,
 * ads, and the no-ads purchase. Being online comes from the saved isOnline string, except in the
 * internet check, which talks to a local HTTP listener.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

public class OnlineTests : LevelTest {
	[Fact]
	public async Task InternetCheckAsksTheConfiguredAddress() {
		// LevelTest points INTERNET_CHECK_URL at a free port with nothing on it; here a listener
		// on a port of its own replaces that address.
		var listener = new TcpListener(IPAddress.Loopback, 0);
		listener.Start();
		Environment.SetEnvironmentVariable("INTERNET_CHECK_URL", "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port + "/");
		// Reads the request's header lines up to the blank one, then sends an empty 200 reply and
		// closes the connection.
		var server = Task.Run(() => {
			using (var client = listener.AcceptTcpClient()) {
				var stream = client.GetStream();
				var request = new StreamReader(stream);
				while (!string.IsNullOrEmpty(request.ReadLine())) { }
				var answer = Encoding.ASCII.GetBytes("HTTP/1.0 200 OK\r\nContent-Length: 0\r\n\r\n");
				stream.Write(answer, 0, answer.Length);
			}
		});
		// Loading level 0 runs the check; awaiting the server proves a request arrived before
		// isOnline is read.
		Load(0);
		await server;
		listener.Stop();
		Assert.Equal("True", PlayerPrefs.GetString("isOnline"));
	}

	[Theory]
	[InlineData("True", GPConnectionState.STATE_CONNECTED)]
	[InlineData("False", GPConnectionState.STATE_DISCONNECTED)]
	public void GooglePlaySignsInOnlyOnline(string online, GPConnectionState state) {
		Load(1, "string isOnline=" + online);
		// LeaderBoard connects by itself, as the next test shows, so it is destroyed to leave only
		// the sign-in that depends on isOnline.
		UnityEngine.Object.Destroy(Object("LeaderBoard"));
		Run("frame");
		Assert.Equal(state, GooglePlayConnection.state);
	}

	[Fact]
	public void LeaderBoardConnectsSubmitsAndShows() {
		Load(1, "string isOnline=False", "float MaxScore=1234.2");
		Run("frame");
		Assert.Equal(GPConnectionState.STATE_CONNECTED, GooglePlayConnection.state);
		// Each press of this button flips the connection, off and then on again.
		Run("send LeaderBoard ConncetButtonPress");
		Assert.Equal(GPConnectionState.STATE_DISCONNECTED, GooglePlayConnection.state);
		Run("send LeaderBoard ConncetButtonPress", "send LeaderBoard SendScore");
		Assert.Equal(GPConnectionState.STATE_CONNECTED, GooglePlayConnection.state);
		// SendScore submits MaxScore 1234.2 as 1235.
		Assert.Equal(new long[] { 1235 }, GooglePlayManager.instance.GetLeaderBoard("YOUR_LEADERBOARD_ID").scores);
		Assert.Contains("leaderboard YOUR_LEADERBOARD_ID: 1235", Output("send LeaderBoard OpenUI"));
		Assert.Contains("achievements: YOUR_ACHIEVEMENT_ID_0, FIRST_RACE", Output("send LeaderBoard unlockAchievement FIRST_RACE", "send LeaderBoard showAchievement"));
	}

	/// <summary>
	/// Each score earns the highest tier not above it: 300000 gives 250000, and 99999 gives tier 0.
	/// </summary>
	[Theory]
	[InlineData(1000000, "1000000")]
	[InlineData(750000, "750000")]
	[InlineData(500000, "500000")]
	[InlineData(300000, "250000")]
	[InlineData(100000, "100000")]
	[InlineData(99999, "0")]
	public void AchievementTierFollowsTheScore(float score, string tier) {
		Load(1, "string isOnline=True", "float MaxScore=" + score);
		Run("frame");
		Assert.Equal(new[] { "YOUR_ACHIEVEMENT_ID_" + tier }, GooglePlayManager.instance.achievements);
	}

	[Fact]
	public void UnityAdsShowOnClickAndOnEscapeLater() {
		Load(1, "string isOnline=True");
		// On the menu a click loads a StartApp ad and shows a Unity ad that prints Finished; in
		// level 3 Escape shows one more, with exactly one Finished line.
		var menu = Output("frame", "send UnityAds OnClick");
		Assert.Contains("StartApp: ad loaded", menu);
		Assert.Contains("Unity Ads: ad shown, the game paused while it ran" + Environment.NewLine + "Finished", menu);
		var game = Output("load 3", "key Escape", "frame");
		Assert.Single(game.Split(Environment.NewLine), line => line == "Finished");
	}

	[Fact]
	public void AdMobInterstitialShowsFromLevelThree() {
		Load(1, "string isOnline=True");
		Assert.True(AndroidAdMobController.instance.IsInited);
		// With a changed unit ID nothing shows on level 2; loading level 1 sets the ID back before
		// level 3 shows the interstitial.
		AndroidAdMobController.instance.SetInterstisialsUnitID("another unit");
		Assert.DoesNotContain("shown", Output("frame", "load 2"));
		Run("load 1");
		Assert.Equal("YOUR_INTERSTITIAL_ID", AndroidAdMobController.instance.InterstisialUnitId);
		Assert.Contains("AdMob: interstitial YOUR_INTERSTITIAL_ID shown", Output("load 3"));
		Assert.Contains("shown", Output("send AdMob ShowAD"));
		Assert.False(Engine.quit);
	}

	[Fact]
	public void ClosingAdQuitsOnceItClosesUntilALevelLoads() {
		Load(1, "string isOnline=True");
		// ClosingAD asks to quit; after CancelQuit and level 3, ShowAD alone does not quit, but
		// with the controller offline, showing and closing does.
		Run("frame", "send AdMob ClosingAD");
		Assert.True(Engine.quit);
		Application.CancelQuit();
		Run("load 3", "send AdMob ShowAD");
		Assert.False(Engine.quit);
		AndroidAdMobController.instance.offline = true;
		Run("send AdMob ShowAD", "send AdMob ClosingAD");
		Assert.True(Engine.quit);
	}

	[Fact]
	public void NoAdsIsNotBoughtUnpaid() {
		Load(1, "string isOnline=True");
		// The store is inited by Load; a tap without payment prints response 1 and leaves NO_ADS
		// unset.
		Assert.True(PazarYeri.isInited);
		Assert.Contains("Purchased Responce: 1", Output("frame", "send NoAds OnMouseDown"));
		Assert.Equal("", PlayerPrefs.GetString("NO_ADS"));
	}

	[Fact]
	public void PaidNoAdsIsFoundOnConnectingAndOnPurchase() {
		Load(0);
		// Marked paid before the menu loads, no_ads sets NO_ADS on connecting, and after a reset
		// to False a tap sets it again.
		AndroidInAppPurchaseManager.MarkPaid("no_ads");
		Run("load 1");
		Assert.Equal("True", PlayerPrefs.GetString("NO_ADS"));
		PlayerPrefs.SetString("NO_ADS", "False");
		Run("frame", "send NoAds OnMouseDown");
		Assert.Equal("True", PlayerPrefs.GetString("NO_ADS"));
	}
}
