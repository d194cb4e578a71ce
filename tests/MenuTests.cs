/*
 * Drives the menu scene through the same Play helpers: each test calls Begin, presses buttons and
 * waits with Do, then checks the text from Screen and Do, the active scene and values in
 * PlayerPrefs. Some tests start a battle or an arena round to check what the menu passed on or
 * saved. The purchase test first routes HttpClient requests to a local listener.
 */
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading.Tasks;
using StandIn;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using Xunit;
using static Play;

/// <summary>The menu's jobs (scene 0).</summary>
public class MenuTests
{
    [Fact]
    public void MenuPagesReturnToMainWithBackAndEscape()
    {
        Begin(nameof(MenuPagesReturnToMainWithBackAndEscape));
        // Page two of three of the rules; escape returns to the main page, as Back does from the
        // VsAI page.
        Do("press Rules", "press RulesNext");
        Assert.Contains("Rules 2/3", Screen());
        Do("key escape");
        Assert.Contains("button Battle1v1", Screen());
        Do("press Single", "press VsAI");
        Assert.Contains("button Difficulty", Screen());
        Do("press Back");
        Assert.Contains("button Battle1v1", Screen());
    }

    [Fact]
    public void ArmySetupCountsNamesAndSavedChoices()
    {
        Begin(nameof(ArmySetupCountsNamesAndSavedChoices));
        // Thirteen PlAdd0 presses leave a count of 12, PlDel1 leaves 0, and one Size press saves 1
        // as Medium map.
        Do("press Battle1v1", "press PlDel1");
        for (int i = 0; i < 13; i++) Do("press PlAdd0");
        Do("press EnAdd2", "press Size", "press RandomPosOn");
        string screen = Screen();
        Assert.Contains("PlCount0: 12", screen);
        Assert.Contains("PlCount1: 0", screen);
        Assert.Contains("EnCount2: 1", screen);
        Assert.Contains("SizeText: Medium map", screen);
        Assert.Equal(1, PlayerPrefs.GetInt("size"));
        // Three Difficulty presses show Easy and save df as 0; RandomPos is saved as 1 by the time
        // Start is pressed.
        Do("press Back", "press Single", "press VsAI", "press Difficulty", "press Difficulty", "press Difficulty");
        Assert.Contains("DifficultyText: Easy", Screen());
        Assert.Equal(0, PlayerPrefs.GetInt("df"));
        Do("press PlAdd0", "press EnAdd0", "press Start");
        Assert.Equal(1, PlayerPrefs.GetInt("RandomPos"));
    }

    [Fact]
    public void StartsBattlesWithTheChosenArmiesButNotWithAnEmptySide()
    {
        Begin(nameof(StartsBattlesWithTheChosenArmiesButNotWithAnEmptySide));
        // Start with no blue squads stays in scene 0; one blue squad loads scene 1 with no
        // computer player.
        Do("press Battle1v1", "press PlAdd0", "press PlAdd2", "press Start");
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
        Do("press EnAdd1", "press Start", "wait 0.5");
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        Assert.Equal(2, Squads("Player").Length);
        Assert.Single(Squads("Enemy"));
        Assert.False(Point.AI);
        Begin(nameof(StartsBattlesWithTheChosenArmiesButNotWithAnEmptySide));
        Battle("VsAI", "press PlAdd0", "press EnAdd0");
        Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);
        Assert.True(Point.AI);
    }

    [Fact]
    public void RandomBattleHasRandomArmiesPositionsAndProps()
    {
        Begin(nameof(RandomBattleHasRandomArmiesPositionsAndProps));
        Do("press Battle1v1");
        // The twelve cavalry chosen on the 1v1 page don't carry over: the random battle gives 5 to
        // 8 red and 5 to 10 blue squads, with no rock at (0, 14) or (0, -14).
        for (int i = 0; i < 12; i++) Do("press PlAdd2");
        Do("press Back", "press Single", "press RandomBattle", "wait 1");
        Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);
        Assert.InRange(Squads("Player").Length, 5, 8);
        Assert.InRange(Squads("Enemy").Length, 5, 10);
        GameObject[] rocks = GameObject.FindGameObjectsWithTag("Obstacle");
        Assert.DoesNotContain(rocks, r => r.transform.position.x == 0 && System.Math.Abs(r.transform.position.y) == 14);
    }

    [Fact]
    public void CampaignLevelsUnlockByProgressOverPages()
    {
        Begin(nameof(CampaignLevelsUnlockByProgressOverPages));
        Do("press Single", "press PageNext");
        // Level 2 shows locked and pressing it stays in the menu until company is 1.
        Assert.Contains("button Level2 (can't be pressed)", Screen());
        Do("press Level2", "wait 1");
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
        PlayerPrefs.SetInt("company", 1);
        Do("press Back", "press Single", "press PageNext", "press Level2", "wait 1");
        Assert.Equal("lvl2", SceneManager.GetActiveScene().name);
        Assert.Contains("Goal: destroy the enemy camps", Screen());
    }

    [Fact]
    public void ArenaLoadsAndItsBestScoreShowsOnTheMenu()
    {
        Begin(nameof(ArenaLoadsAndItsBestScoreShowsOnTheMenu));
        Do("press Single", "press Arena", "wait 1");
        Assert.Equal("arena", SceneManager.GetActiveScene().name);
        Assert.Single(Squads("Enemy"));
        // A round: the player's three moves, then the computer's, earn the round's 50.
        foreach (squad s in Squads("Player"))
        {
            Charge(s, Squads("Enemy")[0].transform.position);
            Do("wait 3");
        }
        // Thirty seconds cover the computer's reply, which completes the round worth 50.
        Do("wait 30");
        Assert.True(Point.Turn_p);
        Assert.True(Point.Score >= 50);
        Do("press Pause", "press Exit", "wait 2.5");
        // Back on the menu the best score shown matches the saved best, at least 50.
        Assert.Contains("Best: " + PlayerPrefs.GetInt("best"), Screen());
        Assert.True(PlayerPrefs.GetInt("best") >= 50);
    }

    [Fact]
    public void SoundButtonFollowsTheGlobalVolume()
    {
        Begin(nameof(SoundButtonFollowsTheGlobalVolume));
        // Each press flips the global volume between 0 and 1, and the button's sprite with it.
        Do("press Sound");
        Assert.Equal(0, AudioListener.volume);
        Assert.Contains("Sound: sound_off", Screen());
        Do("press Sound");
        Assert.Equal(1, AudioListener.volume);
        Assert.Contains("Sound: sound_on", Screen());
    }

    [Fact]
    public void LeaderboardReportsTheBestScoreAndShowsTheBoard()
    {
        Begin(nameof(LeaderboardReportsTheBestScoreAndShowsTheBoard));
        PlayerPrefs.SetInt("best", 350);
        // The press reports the saved best, 350, under the leaderboard id.
        Assert.Contains("[leaderboard] YOUR_LEADERBOARD_ID: 350", Do("press Leaderboard"));
    }

    [Fact]
    public void FullGamePurchaseIsReadFromTheStoreAndStopsBannersAndInterstitials()
    {
        // The internet check goes to a proxy on this machine that answers every request.
        var proxy = new TcpListener(IPAddress.Loopback, 0);
        proxy.Start();
        Task.Run(async () =>
        {
            // Each connection gets one read of up to 4096 bytes and the same 200 reply with body
            // ok, then is closed; the loop ends when Stop makes the accept throw.
            while (true)
            {
                using TcpClient c = await proxy.AcceptTcpClientAsync();
                NetworkStream s = c.GetStream();
                int read = await s.ReadAsync(new byte[4096]);
                await s.WriteAsync(System.Text.Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Length: 2\r\nConnection: close\r\n\r\nok"));
            }
        });
        // The listener took port 0, so the system chose a free port, read back here to make the
        // default proxy for every HttpClient.
        HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + ((IPEndPoint)proxy.LocalEndpoint).Port);
        try
        {
            Begin(nameof(FullGamePurchaseIsReadFromTheStoreAndStopsBannersAndInterstitials));
            PlayerPrefs.SetInt("fullgame", 1);
            // After 1.5 seconds the saved flag is back at 0 with no purchase made, and a battle
            // then shows a banner ad.
            Do("wait 1.5");
            Assert.Equal(0, PlayerPrefs.GetInt("fullgame"));
            Assert.Contains("[ad] banner", Do("press Battle1v1", "press PlAdd0", "press EnAdd0", "press Start", "wait 1"));

            // Completing the purchase saves the flag at once; it survives a restart and a return
            // to the menu, with no banner or interstitial.
            UnityPurchasing.CompletePurchase("fullgame");
            Assert.Equal(1, PlayerPrefs.GetInt("fullgame"));
            string ads = Do("press Pause", "press Restart", "wait 3", "press Pause", "press Exit", "wait 3.5",
                "press Battle1v1", "press PlAdd0", "press EnAdd0", "press Start", "wait 1");
            Assert.Equal(1, PlayerPrefs.GetInt("fullgame"));
            Assert.DoesNotContain("[ad] banner", ads);
            Assert.DoesNotContain("[ad] interstitial", ads);
        }
        finally
        {
            // A WebProxy with no address sends later requests direct, away from the stopped
            // listener.
            HttpClient.DefaultProxy = new WebProxy();
            proxy.Stop();
        }
    }

    [Fact]
    public void FpsReadoutShowsTheFrameTime()
    {
        Begin(nameof(FpsReadoutShowsTheFrameTime));
        Do("wait 2");
        // At 60 frames a second a frame takes 1000 / 60 = 16.67 ms, shown as 16.7.
        Assert.Contains("FpsText: 16.7 ms (60 fps)", Screen());
    }
}
