/*
 * Bridges the game to Google Play games services for one fixed leaderboard. It connects on start
 * if needed, opens the achievements and leaderboard screens, reports achievements by id and
 * submits the stored best score.
 */
using UnityEngine;

public class LeaderBoardController : MonoBehaviour {

	
	
	const string LEADERBOARD_ID = "YOUR_LEADERBOARD_ID";

	
	GPLeaderBoard loadedLeaderBoard = null;
	
	// Use this for initialization
	void Start () {
		
		if(GooglePlayConnection.state != GPConnectionState.STATE_CONNECTED) {
			SA_Singleton<GooglePlayConnection>.instance.connect ();
		}
	}
	public void showAchievement()
	{
		SA_Singleton<GooglePlayManager>.instance.showAchievementsUI ();
	}
	public void unlockAchievement(string achivmentid)
	{
		SA_Singleton<GooglePlayManager>.instance.reportAchievementById(achivmentid);
	}
	
	public void OpenUI() {
		SA_Singleton<GooglePlayManager>.instance.showLeaderBoardById (LEADERBOARD_ID);
	}
	
	private void ConncetButtonPress() {
		
		// Toggles the connection: disconnects when connected, connects otherwise.
		if(GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED) {
			SA_Singleton<GooglePlayConnection>.instance.disconnect ();
		} else {
			SA_Singleton<GooglePlayConnection>.instance.connect ();
		}
		
	}
	
	public void SendScore() {
		// The stored best score is a float, so it is rounded up to a whole number for the
		// leaderboard; for example, 1234.2 becomes 1235.
		SubmitScore(Mathf.CeilToInt(PlayerPrefs.GetFloat("MaxScore")));
	}
	
	private void OnScoreListLoaded()
	{
		loadedLeaderBoard = SA_Singleton<GooglePlayManager>.instance.GetLeaderBoard(LEADERBOARD_ID);
		
	}
	
	private void SubmitScore(long score) {
		SA_Singleton<GooglePlayManager>.instance.submitScoreById(LEADERBOARD_ID, score);
	}
}
