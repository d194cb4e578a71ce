/*
 * Exercises the game's combat, turn, ending, hand, setup and spawn rules by driving real scenes
 * through the Play helpers, mostly one small battle per case. Most tests build a fresh start with
 * Begin, set up sides with setup-page presses, then call squad, Game or Cards members directly and
 * read back the resulting state or the printed screen. Begin reuses the prefs file name per test,
 * so repeated Pair or Begin calls within one test start from cleared prefs each time.
 */
using System.Linq;
using System.Net;
using System.Net.Http;
using UnityEngine;
using Xunit;
using static Play;

/// <summary>The rules and branches the jobs rest on.</summary>
public class RuleTests
{
    /// <summary>
    /// Builds a one-against-one battle with a single squad of each given type and returns the first
    /// squad found on each side.
    /// </summary>
    static (squad red, squad blue) Pair(string test, int red, int blue, string page = "Battle1v1")
    {
        Begin(test);
        // Button suffixes are zero-based, so type 1 presses PlAdd0 and type 3 presses PlAdd2.
        Battle(page, "press PlAdd" + (red - 1), "press EnAdd" + (blue - 1));
        return (Squads("Player")[0], Squads("Enemy")[0]);
    }

    [Theory]
    [InlineData(1, 1, 5)]   // same types trade at half strength
    [InlineData(3, 3, 3)]   // cavalry against cavalry at 0.3
    [InlineData(1, 2, 10)]  // infantry beats spearmen
    [InlineData(2, 1, 7)]
    [InlineData(2, 3, 3)]   // 0.2, and the larger squad's bonus of (1 - 10 / 20) / 3.9
    [InlineData(3, 2, 10)]  // cavalry beats spearmen
    [InlineData(1, 3, 1)]   // 0.05, and the same bonus
    [InlineData(3, 1, 13)]
    public void ClashLossesFollowTheTypeMatchups(int attacker, int target, int losses)
    {
        // Each case measures the target's drop in count from exactly one Calc_damage call by the
        // attacker.
        var (red, blue) = Pair(nameof(ClashLossesFollowTheTypeMatchups), attacker, target);
        int before = blue.count;
        red.Calc_damage(1, blue.gameObject, blue.transform.position, false);
        Assert.Equal(losses, before - blue.count);
    }

    [Fact]
    public void AShieldBlocksTheHitAndBracedSpearmenHurtOnlyTheAttacker()
    {
        var (red, blue) = Pair(nameof(AShieldBlocksTheHitAndBracedSpearmenHurtOnlyTheAttacker), 1, 1);
        // On infantry the shield only blocks, so one hit leaves both squads at their starting 20
        // and uses it up.
        blue.Shield(false);
        red.Calc_damage(1, blue.gameObject, blue.transform.position, false);
        Assert.Equal(20, blue.count);
        Assert.Equal(20, red.count);
        Assert.False(blue.shield);

        (red, blue) = Pair(nameof(AShieldBlocksTheHitAndBracedSpearmenHurtOnlyTheAttacker), 1, 2);
        // On spearmen the same call also sets special_2, so the blocked hit costs the attacker men
        // instead.
        blue.Shield(false);
        Assert.True(blue.special_2);
        red.Calc_damage(1, blue.gameObject, blue.transform.position, false);
        Assert.Equal(20, blue.count);
        Assert.True(red.count < 20);
        Assert.False(blue.shield || blue.special_2);
        // With both flags cleared, the next hit does the plain infantry-on-spearmen loss of 10.
        red.Calc_damage(1, blue.gameObject, blue.transform.position, false);
        Assert.Equal(10, blue.count);
    }

    [Fact]
    public void ASquadBreaksAtItsRetreatThresholdAndIsGoneAtZero()
    {
        var (red, blue) = Pair(nameof(ASquadBreaksAtItsRetreatThresholdAndIsGoneAtZero), 1, 1);
        // From 20 men, losing 14 leaves 6 and the squad holds; one more leaves 5 and it retreats.
        blue.Delete(14);
        Assert.Equal("Enemy", blue.tag);
        blue.Delete(1);
        Assert.Equal("Retreat", blue.tag);
        Assert.NotNull(blue.GetComponent<SurvSoldier>());
        // Deleting more than the squad holds stops the count at zero.
        red.Delete(25);
        Assert.Equal(0, red.count);
        Do("wait 0.2");
        // Unity's overloaded equality reports a destroyed component as null, so this shows the
        // squad was removed once time passed.
        Assert.True(red == null);
    }

    [Fact]
    public void AnEnemyBrokenInTheArenaScoresAHundredAndACard()
    {
        Begin(nameof(AnEnemyBrokenInTheArenaScoresAHundredAndACard));
        Do("press Single", "press Arena", "wait 1");
        squad blue = Squads("Enemy")[0];
        // Removes exactly enough men to bring the count down to start_count_retreat, the point at
        // which the squad breaks.
        blue.Delete(blue.count - blue.start_count_retreat);
        Assert.Equal(100, Point.Score);
        Assert.NotEqual(0, Hand.Cards_3_Now[2]);
    }

    [Fact]
    public void AddingSoldiersStopsAtTheSquadsMaximum()
    {
        var (red, _) = Pair(nameof(AddingSoldiersStopsAtTheSquadsMaximum), 1, 1);
        red.Add(15);
        Assert.Equal(red.max_count, red.count);
        red.Add(1);
        Assert.Equal(red.max_count, red.count);
        Assert.Contains("message(Clone): maximum", Screen());
    }

    [Fact]
    public void TheTurnPassesAfterThreeMovesAndTheSidesSwitch()
    {
        Pair(nameof(TheTurnPassesAfterThreeMovesAndTheSidesSwitch), 1, 1);
        Game g = Point;
        // The count starts at 1 and two moves bring it to 3 without passing the turn; the third
        // resets it to 1 and hands the turn to blue.
        g.NextTurn();
        g.NextTurn();
        Assert.True(g.Turn_p);
        Assert.Equal(3, g.turn_count);
        g.NextTurn();
        Assert.False(g.Turn_p);
        Assert.Equal(1, g.turn_count);
        Assert.Equal("banner_blue", g.Banner.sprite.name);
        for (int i = 0; i < 3; i++) g.NextTurn();
        Assert.True(g.Turn_p);
        Assert.Equal("banner_red", g.Banner.sprite.name);
    }

    static void Rout(string tag)
    {
        // Untagging hides a side from tag searches, which Find then treats as that side being
        // gone.
        foreach (GameObject o in GameObject.FindGameObjectsWithTag(tag)) o.tag = "Untagged";
    }

    [Fact]
    public void TheBattleEndsByModeWhenASideIsGone()
    {
        Pair(nameof(TheBattleEndsByModeWhenASideIsGone), 1, 1);
        Rout("Player");
        Point.Find();
        Assert.True(Point.End);
        Assert.Equal("blue_wins", Point.Won_how.sprite.name);

        Pair(nameof(TheBattleEndsByModeWhenASideIsGone), 1, 1);
        Rout("Enemy");
        Point.Find();
        Assert.Equal("red_wins", Point.Won_how.sprite.name);

        Begin(nameof(TheBattleEndsByModeWhenASideIsGone));
        // A campaign level ends with red_wins and records progress in "company" instead of the
        // versus banner.
        Do("press Single", "press Level1", "wait 1.5");
        Rout("Enemy");
        Point.Find();
        Assert.Equal("red_wins", Point.Won_how.sprite.name);
        Assert.Equal(1, PlayerPrefs.GetInt("company"));

        Do("press Exit", "wait 2.5", "press Single", "press Level1", "wait 1.5");
        Rout("Player");
        Point.Find();
        Assert.Equal("defeat", Point.Won_how.sprite.name);
    }

    [Fact]
    public void ReinforcementsComeInTheTargetsLevelAndTheArenaInsteadOfAWin()
    {
        Begin(nameof(ReinforcementsComeInTheTargetsLevelAndTheArenaInsteadOfAWin));
        // Sets the progress a Level1 win stores, so that Level2 can be reached from the next page.
        PlayerPrefs.SetInt("company", 1);
        Do("press Single", "press PageNext", "press Level2", "wait 1.5");
        Rout("Enemy");
        Point.Find();
        Assert.False(Point.End);
        Assert.Single(Squads("Enemy"));

        Do("press Pause", "press Exit", "wait 2.5", "press Single", "press Arena", "wait 1");
        // In the arena, clearing the enemies brings in one fresh enemy rather than ending, and
        // only the player's loss ends it, saving the score as "best".
        Point.Score = 250;
        Rout("Enemy");
        Point.Find();
        Assert.False(Point.End);
        Assert.Single(Squads("Enemy"));
        Rout("Player");
        Point.Find();
        Assert.True(Point.End);
        Assert.Equal("defeat", Point.Won_how.sprite.name);
        Assert.Equal(250, PlayerPrefs.GetInt("best"));
    }

    [Fact]
    public void TheHandFillsItsFirstFreeSlotAndDropsACardWhenFull()
    {
        Pair(nameof(TheHandFillsItsFirstFreeSlotAndDropsACardWhenFull), 1, 1);
        Hand.Cards_3_Now[0] = 0;
        // Card 7 goes into the emptied first slot; 5 then fills the last free one, and once the
        // hand is full, 6 and the random card are dropped.
        Hand.AddCard(7);
        Assert.Equal(new[] { 7, 3, 0 }, Hand.Cards_3_Now);
        Hand.AddCard(5);
        Hand.AddCard(6);
        Hand.AddCardRandom();
        Assert.Equal(new[] { 7, 3, 5 }, Hand.Cards_3_Now);
        // Pressing the same card twice leaves nothing selected.
        Do("press Cards", "press Card1", "press Card1");
        Assert.False(Hand.Sel);
        Do("press Card2");
        Assert.Equal(2, Hand.Cards_sel);
        Assert.Contains("Volley", Screen());
    }

    [Fact]
    public void EachSideHasAtMostTwelveSquadsInAll()
    {
        Begin(nameof(EachSideHasAtMostTwelveSquadsInAll));
        Do("press Battle1v1");
        // Seven rounds take each player type to 6, where the player's total of 12 stops further
        // adds, while the enemy's single type reaches 7.
        for (int i = 0; i < 7; i++) Do("press PlAdd0", "press PlAdd2", "press EnAdd1");
        string screen = Screen();
        Assert.Contains("PlCount0: 6", screen);
        Assert.Contains("PlCount2: 6", screen);
        Assert.Contains("EnCount1: 7", screen);
        // Six more enemy presses give only 5, bringing the enemy to 12 too.
        for (int i = 0; i < 6; i++) Do("press EnAdd0");
        Assert.Contains("EnCount0: 5", Screen());
    }

    [Theory]
    [InlineData(0, 20, 16)]
    [InlineData(1, 24, 17)]
    public void RandomPositionsLieOnTheGridOfTheMapSize(int sizePresses, int maxX, int maxY)
    {
        Begin(nameof(RandomPositionsLieOnTheGridOfTheMapSize));
        string[] setup = { "press RandomPosOn", "press PlAdd0", "press PlAdd1", "press EnAdd0", "press EnAdd2" };
        Battle("Battle1v1", setup.Concat(Enumerable.Repeat("press Size", sizePresses)).ToArray());
        SpawnSquad spawn = Point.SpawnSrpt;
        Assert.Equal((maxX, maxY), (spawn.max_x, spawn.max_y));
        foreach (squad s in Squads("Player").Concat(Squads("Enemy")))
        {
            // Squads fill a grid from StartVector rightwards and downwards over max minus 2 steps
            // of interval, with 0.2 of slack for placement.
            Assert.InRange(s.transform.position.x, spawn.StartVector.x - 0.2f, spawn.StartVector.x + (maxX - 2) * spawn.interval + 0.2f);
            Assert.InRange(s.transform.position.y, spawn.StartVector.y - (maxY - 2) * spawn.interval - 0.2f, spawn.StartVector.y + 0.2f);
        }
    }

    [Fact]
    public void WithoutInternetThePurchaseStateIsNotRead()
    {
        // Sends HttpClient traffic to a proxy at a local address so that online requests cannot
        // get through.
        HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:9");
        try
        {
            Begin(nameof(WithoutInternetThePurchaseStateIsNotRead));
            PlayerPrefs.SetInt("fullgame", 1);
            Do("wait 1.5");
            // The stored flag must survive the startup wait unchanged when the online check cannot
            // run.
            Assert.Equal(1, PlayerPrefs.GetInt("fullgame"));
        }
        finally { HttpClient.DefaultProxy = new WebProxy(); }
    }
}
