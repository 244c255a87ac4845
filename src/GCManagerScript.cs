using UnityEngine;
using UnityEngine.SocialPlatforms.GameCenter;

public class GCManagerScript : MonoBehaviour {

    public int totalBestScore;
    public int totalScore;

    // Use this for initialization
	void Start () {
	
	}

    /// <summary>
    /// Each time this object is enabled, the saved best score is reported. Authentication comes
    /// first.
    /// </summary>
    void OnEnable()
    {
        reportScoreToBoard();
    }
	
	void DoLeaderboard ()
    {
        Social.localUser.Authenticate(ProcessAuthentication);
	}
	
	private void ProcessAuthentication(bool success)
    {
		// The leaderboard UI is shown only when sign-in succeeds.
		if (success)
        {
            Social.CreateLeaderboard();
            Social.CreateLeaderboard().id = "NinjaFootball.Leaderboard";
            Social.ShowLeaderboardUI();
		}
        else
        {
		    DoNothing();
		}
	}

    public void reportScoreToBoard()
    {
        // Reporting happens only inside the authentication callback, so nothing is sent if sign-in
        // fails.
        Social.localUser.Authenticate(ReportScore);
    }
	
	void ReportScore(bool success)
    {
		if (success) {

            // This reports the value saved under the "Best" key, not totalBestScore or totalScore.
            // A missing key reports 0.
            Social.CreateLeaderboard();
            // Give our request to the leaderboard that it will handle our request accordingly b reporting the score to the given leaderboard
            Social.CreateLeaderboard().id = "NinjaFootball.Leaderboard";
            // Report our score to the leaderboards
            Social.ReportScore(PlayerPrefs.GetInt("Best"), "NinjaFootball.Leaderboard", (bool result) => 
           {
			    // If it was a successful report
                if (result)
                {
				    DoNothing();
			    }
                else
                {
				    DoNothing();
			    }
            });
		}
        else
        {
		    DoNothing ();
		}
	}

    /// <summary>
    /// Reporting 100 percent progress marks the achievement as complete.
    /// </summary>
    public void ReportAchievement(string AchievementID)
    {
        // The GameCenterPlatform displays banner notifications when an achievement has been earned so we just need to tell them that we've earned an achievement.
        Social.ReportProgress(AchievementID, 100.0f, (bool result) => 
        {
            if (result)
                Debug.Log("Reported achievement Stars");
            else
                Debug.Log("Failed to report achievement");
        });
    }

    // A helper function so we can have the menu show the popup banner and report an achievement by calling one function.
    public void ReportAchievementAndShowBanner(string AchievementID)
    {
        // Tell the GameCenter plugin to show that an achievement has been earned. Parameter = show/hide banner
        GameCenterPlatform.ShowDefaultAchievementCompletionBanner(true);
        // Report our achievement
        ReportAchievement(AchievementID);

        Debug.Log(AchievementID);
    }

    // A helper function to prevent us from having to type this out all the time :P
    void DoNothing ()
    {
		// Do nothing
	}
}
