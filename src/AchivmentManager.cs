/*
 * Reports one achievement, picked by score band, through the leaderboard controller when the scene
 * starts, using the best score kept in player preferences.
 */
using UnityEngine;

public class AchivmentManager : MonoBehaviour {
	public LeaderBoardController leaderBoard;
	float maxScore;
	string achivmentID;
	// Use this for initialization
	void Start () {
		maxScore = PlayerPrefs.GetFloat ("MaxScore");
		// Bands are tested highest first, so a best score of 600000 reports only the 500000
		// achievement, and scores under 100000 fall to the last branch.
		if (maxScore>=1000000) {
			achivmentID="YOUR_ACHIEVEMENT_ID_1000000";
			leaderBoard.unlockAchievement (achivmentID);
		}
		else if(maxScore>=750000 && maxScore<=1000000)
		{
			achivmentID="YOUR_ACHIEVEMENT_ID_750000";
			leaderBoard.unlockAchievement (achivmentID);
		}
		else if(maxScore>=500000 && maxScore<=750000)
		{
			achivmentID="YOUR_ACHIEVEMENT_ID_500000";
			leaderBoard.unlockAchievement (achivmentID);
		}
		else if(maxScore>=250000 && maxScore<=500000)
		{
			achivmentID="YOUR_ACHIEVEMENT_ID_250000";
			leaderBoard.unlockAchievement (achivmentID);
		}
		else if(maxScore>=100000 && maxScore<=250000)
		{
			achivmentID="YOUR_ACHIEVEMENT_ID_100000";
			leaderBoard.unlockAchievement (achivmentID);
		}
		else
		{
			achivmentID="YOUR_ACHIEVEMENT_ID_0";
			leaderBoard.unlockAchievement (achivmentID);
		}
	}
}
