using UnityEngine;

/// <summary>
/// Google Play manager: sign-in and the leaderboard, through Unity's Social API.
/// </summary>
public class GooglePlayManager : MonoBehaviour
{
	/// <summary>
	/// The leaderboard id from the Google Play console.
	/// </summary>
	private const string LEADERBOARD_ID = "YOUR_GOOGLE_PLAY_LEADERBOARD_ID";

	public static GooglePlayManager Instance;

	public void Start()
	{
		Instance = this;
	}

	public void LogIn()
	{
		Social.localUser.Authenticate(OnAuthenticated);
	}

	public void OnAddScoreToLeaderBorad(int score)
	{
		Social.ReportScore(score, LEADERBOARD_ID, OnReportComplete);
	}

	public void OnShowLeaderBoard()
	{
		Social.ShowLeaderboardUI();
	}

	private void OnAuthenticated(bool success)
	{
	}

	private void OnReportComplete(bool success)
	{
	}
}
