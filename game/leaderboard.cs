/*
 * Signs the player in through Google Play Games, reports the stored "best" score and opens the
 * leaderboard UI.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames;

public class leaderboard : MonoBehaviour {
    static System.Action<bool> pl;
    static System.Action<bool> pm;
    void Start() {

    }

    public void BestScore() {
       
        PlayGamesPlatform.Activate();
        // The callback ignores the sign-in result and reports the score and shows the UI either
        // way.
        Social.localUser.Authenticate((bool success1) => {
            Social.ReportScore(PlayerPrefs.GetInt("best"), "YOUR_LEADERBOARD_ID", (bool success) => { });
            Social.ShowLeaderboardUI();
        });
    }
}
