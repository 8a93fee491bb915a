/*
 * Counts game launches in PlayerPrefs and keeps Items.bestScore at the highest posted score.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms.GameCenter;

public class GameServicesController : MonoBehaviour
{
	private bool isIOSAuthenticated;
	private string leaderBoardNameIOS = "com.lanbenex.insatiaio.highscore";

	private int openCount;

	void Start()
	{
		// Defaults to 0 on the first run, so each Start stores one more launch.
		openCount = PlayerPrefs.GetInt("gameOpenCount", 0);

		openCount += 1;
		PlayerPrefs.SetInt("gameOpenCount", openCount);
	}

	void ProcessIOSAuthentication(bool a_success)
	{
		if (a_success)
		{
			isIOSAuthenticated = true;
		}
		else
		{
			isIOSAuthenticated = false;
		}
	}

	public void ShowLeaderboards()
	{
		
	}


	// raw static methods:
	public static void PostScoreToLeaderboard(int score)
	{
		// Equal or lower scores leave the best unchanged: with a best of 50, a score of 40 keeps
		// 50.
		if (score > Items.bestScore)
		{
			Items.bestScore = score;
		}
	}
}
