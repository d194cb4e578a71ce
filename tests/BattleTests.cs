/*
 * Plays the battle scenes through the Play helpers. Each scenario calls Begin with its test's
 * name, then Battle with the name of a menu button and a list of presses, which builds the armies
 * and returns the Game. Do runs text commands such as press, wait, drag, pinch and touch, and
 * Charge and Touch act on squads. The checks read found objects, Game and squad fields, and the
 * text that Screen and Do give back. A second Begin in one test starts a fresh scenario. The
 * static Hand, PlayerPrefs and, through reflection, the private Targets list are read and set
 * directly.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static Play;

/// <summary>The battle's jobs (scenes 1 to 5).</summary>
public class BattleTests
{
    /// <summary>
    /// Counts the objects tagged Untagged that carry a Throw component; the volley test expects
    /// some just after a charge and none once they have landed.
    /// </summary>
    static int Thrown => GameObject.FindGameObjectsWithTag("Untagged").Count(o => o.GetComponent<Throw>() != null);

    [Fact]
    public void ArmiesAppearAtFixedPointsOrOnTheGridBySizeWithTheDifficulty()
    {
        Begin(nameof(ArmiesAppearAtFixedPointsOrOnTheGridBySizeWithTheDifficulty));
        // Two PlAdd0 presses and one EnAdd1 press give two red squads and one blue; without random
        // positions the reds stand at x -11 with y 3 and -3, and the blue at (11, 3).
        Battle("Battle1v1", "press PlAdd0", "press PlAdd0", "press EnAdd1");
        Assert.Equal(new[] { -11f, -11f }, Squads("Player").Select(s => s.transform.position.x));
        Assert.Equal(new[] { 3f, -3f }, Squads("Player").Select(s => s.transform.position.y));
        Assert.Equal(new Vector3(11, 3, 0), Squads("Enemy")[0].transform.position);

        Begin(nameof(ArmiesAppearAtFixedPointsOrOnTheGridBySizeWithTheDifficulty));
        // Two Difficulty presses must give AI_diff 100, and with RandomPosOn and two Size presses
        // every squad of both sides must land inside the box checked below.
        Game g = Battle("VsAI", "press Difficulty", "press Difficulty", "press Size", "press Size", "press RandomPosOn",
            "press PlAdd0", "press PlAdd1", "press EnAdd0", "press EnAdd2");
        Assert.Equal(100, g.AI_diff);
        foreach (squad s in Squads("Player").Concat(Squads("Enemy")))
        {
            Assert.InRange(s.transform.position.x, -44.6f, 41.9f);
            Assert.InRange(s.transform.position.y, -27.7f, 30.1f);
        }
    }

    [Fact]
    public void AMoveChargesClashesCostsSoldiersAndPassesTheTurn()
    {
        Begin(nameof(AMoveChargesClashesCostsSoldiersAndPassesTheTurn));
        Game g = Battle("Battle1v1", "press PlAdd0", "press EnAdd0");
        squad red = Squads("Player")[0], blue = Squads("Enemy")[0];
        // The asserts tie Point's force to the charging squad: half its speed times 1.1, with the
        // sprite seven times as wide, to three decimals; a speed of 4 would give 2.2 and a width
        // of 15.4.
        Charge(red, blue.transform.position);
        Assert.Equal(0.5f * red.speed * 1.1f, g.Point.force, 3);
        Assert.Equal(7 * g.Point.force, g.Point.sprite.size.x, 3);
        // Within 0.6 seconds a loss text with a minus sign shows; two seconds later both squads
        // are below their starting 20 and corpses sit under Dies.
        Do("wait 0.6");
        Assert.Contains("loss(Clone): -", Screen());
        Do("wait 2");
        Assert.True(red.count < 20 && blue.count < 20);
        Assert.True(GameObject.Find("Dies").transform.childCount > 0);
        Assert.False(red.active_col);
        Assert.Contains("Turn: 2/3", Screen());
        // Two more charges use up the turn's three moves and hand play to blue.
        Charge(red, blue.transform.position);
        Do("wait 3");
        Charge(red, blue.transform.position);
        Do("wait 3");
        Assert.False(g.Turn_p);
        Assert.Contains("SideBanner: banner_blue", Screen());
    }

    [Fact]
    public void DefenceRaisesShieldsOnTheSquadAndItsSpearmenNeighboursAndTheShieldTakesTheHit()
    {
        Begin(nameof(DefenceRaisesShieldsOnTheSquadAndItsSpearmenNeighboursAndTheShieldTakesTheHit));
        Game g = Battle("Battle1v1", "press PlAdd0", "press PlAdd1", "press PlAdd1", "press PlAdd1",
            "press EnAdd0", "press EnAdd0", "press EnAdd1", "press EnAdd1");
        // Sorted from the top, the type assert fixes the layout: the one type 1 squad second, with
        // type 2 squads above and below it.
        squad[] red = Squads("Player").OrderByDescending(s => s.transform.position.y).ToArray();
        Assert.Equal(new[] { 2, 1, 2, 2 }, red.Select(s => s.type));
        Do("press Defence");
        // A defence on the type 1 squad raises only its own shield, not its type 2 neighbours'.
        Touch(red[1]);
        Assert.True(red[1].shield && !red[0].shield && !red[2].shield);
        Do("wait 1.5", "press Attack");
        Assert.True(g.Can_attack && !g.Can_defecne);
        Assert.Contains("Turn: 2/3", Screen());
        Do("press Defence");
        // A defence on the lowest type 2 squad also shields its type 2 neighbour above, but not
        // the top squad.
        Touch(red[3]);
        Assert.True(red[2].shield && red[3].shield && !red[0].shield);
        Do("wait 1.5");
        Touch(red[0]);
        Do("wait 1.5");
        Assert.Contains("SideBanner: banner_blue", Screen());

        squad[] blue = Squads("Enemy").Where(s => s.type == 1).OrderByDescending(s => s.transform.position.y).ToArray();
        // A charge on a shielded squad costs it no soldiers but takes the shield away; against the
        // shielded type 2 squad the attacker loses soldiers instead.
        Charge(blue[0], red[1].transform.position);
        Do("wait 4");
        Assert.Equal(20, red[1].count);
        Assert.False(red[1].shield);
        Charge(blue[1], red[2].transform.position);
        Do("wait 4");
        Assert.Equal(20, red[2].count);
        Assert.True(blue[1].count < 20);
    }

    [Fact]
    public void DraggingTheGroundMovesTheCameraWithinLimitsAndPinchZooms()
    {
        Begin(nameof(DraggingTheGroundMovesTheCameraWithinLimitsAndPinchZooms));
        Game g = Battle("Battle1v1", "press PlAdd0", "press EnAdd0");
        // A 200 pixel drag to the left moves the camera right; twenty 400 pixel drags leave it
        // held between 12 and 15.
        Do("drag 960 100 760 100");
        Assert.True(g.Cam_Obj.localPosition.x > 1);
        for (int i = 0; i < 20; i++) Do("drag 960 100 560 100");
        Assert.InRange(g.Cam_Obj.localPosition.x, 12, 15);
        // A pinch of 100 gives size 13, one of 1000 stops at 10, and two of -300 end at 29.2.
        Do("pinch 100");
        Assert.Equal(13, g.cam.orthographicSize, 3);
        Do("pinch 1000");
        Assert.Equal(10, g.cam.orthographicSize);
        Do("pinch -300", "pinch -300");
        Assert.Equal(29.2f, g.cam.orthographicSize);
    }

    [Fact]
    public void TheComputerPlaysItsThreeMovesAndHandsTheTurnBack()
    {
        Begin(nameof(TheComputerPlaysItsThreeMovesAndHandsTheTurnBack));
        Game g = Battle("VsAI", "press PlAdd0", "press PlAdd1", "press EnAdd0", "press EnAdd1");
        Vector3[] before = Squads("Enemy").Select(s => s.transform.position).ToArray();
        // The two red squads plus the first one again make the three moves of the turn; the
        // computer then gets 30 seconds to play and hand back.
        foreach (squad s in Squads("Player").Append(Squads("Player")[0]))
        {
            Charge(s, Squads("Enemy")[0].transform.position);
            Do("wait 3");
        }
        Assert.False(g.Turn_p);
        Do("wait 30");
        Assert.True(g.Turn_p);
        Assert.Contains("Turn: 3/3", Screen());
        Assert.Contains("SideBanner: banner_red", Screen());
        Assert.True(Squads("Enemy").Any(s => s.shield) || !Squads("Enemy").Select(s => s.transform.position).SequenceEqual(before));

        // Cavalry aiming at a squad: its gathering radius must not pass its path check.
        Begin(nameof(TheComputerPlaysItsThreeMovesAndHandsTheTurnBack));
        Battle("VsAI", "press PlAdd0", "press EnAdd2");
        Do("drag 630 630 950 630", "wait 3", "drag 0 630 -180 630", "wait 3", "press Defence", "touch 330 630", "wait 30");
        Assert.Contains("Turn: 3/3", Screen());
        Assert.Contains("SideBanner: banner_red", Screen());

        // An attack checks each target in turn, and goes for one out of reach; a detour blocked all round passes the turn.
        Begin(nameof(TheComputerPlaysItsThreeMovesAndHandsTheTurnBack));
        Game g2 = Battle("VsAI", "press PlAdd0", "press PlAdd0", "press EnAdd0");
        squad far = Squads("Player")[0], near = Squads("Player")[1], blue = Squads("Enemy")[0];
        far.transform.position = new Vector3(-40, 3, 0);
        // Reflection reaches the private Targets list so the test can add targets to it directly.
        var targets = (List<GameObject>)typeof(Game).GetField("Targets", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(g2);
        targets.Add(far.gameObject);
        Vector3 from = blue.transform.position;
        // With only the far squad, moved to x -40, as a target, blue must head left by more than
        // half a unit within 1.5 seconds.
        g2.StartCoroutine(g2.AI_Attack(blue));
        Do("wait 1.5");
        Assert.True(blue.transform.position.x < from.x - 0.5f);
        Do("wait 3");
        // With the near squad added and blue put back, the attack starts a move without passing
        // the turn.
        targets.Add(near.gameObject);
        blue.transform.position = from;
        int turn = g2.turn_count;
        g2.StartCoroutine(g2.AI_Attack(blue));
        Do("wait 1");
        Assert.True(blue.active_col && g2.turn_count == turn);
        Do("wait 3");
        GameObject rock = GameObject.Find("Rock");
        // Twelve rocks, 0.5236 radians or 30 degrees apart, make a closed ring of radius 7 around
        // blue before it is sent towards the far squad.
        for (int i = 0; i < 12; i++)
            Object.Instantiate(rock, blue.transform.position + 7 * new Vector3((float)System.Math.Cos(i * 0.5236), (float)System.Math.Sin(i * 0.5236), 0), Quaternion.identity);
        turn = g2.turn_count;
        g2.StartCoroutine(g2.AI_Go(blue, far.transform.position));
        Do("wait 1");
        Assert.NotEqual(turn, g2.turn_count);

        // The last squad, already shielded on the last move with no target of its type near, attacks from its shield.
        Begin(nameof(TheComputerPlaysItsThreeMovesAndHandsTheTurnBack));
        Game g3 = Battle("VsAI", "press PlAdd2", "press EnAdd0");
        squad lone = Squads("Enemy")[0];
        // The red cavalry is put 12 units left of the lone blue squad, and the turn fields are set
        // to the computer's last move before Find and the defence coroutine run.
        Squads("Player")[0].transform.position = lone.transform.position - new Vector3(12, 0, 0);
        lone.Shield(false);
        g3.Turn_p = false;
        g3.turn_count = g3.total_turn;
        g3.Find();
        g3.StartCoroutine(g3.AI_Deffence(lone));
        Do("wait 15");
        Assert.True(g3.Turn_p);
    }

    [Fact]
    public void CardsFromTheHandAndFromCardStonesArePlayedOnSquadsAndSwapSides()
    {
        Begin(nameof(CardsFromTheHandAndFromCardStonesArePlayedOnSquadsAndSwapSides));
        Game g = Battle("Battle1v1", "press PlAdd0", "press EnAdd0");
        squad red = Squads("Player")[0], blue = Squads("Enemy")[0];
        // The hand starts with a reinforce card in slot 0; played on red it lifts 20 soldiers to
        // 23 and leaves the hand at {0, 3, 0}.
        Assert.Contains("Card0: card_reinforce", Screen());
        Do("press Cards", "press Card0");
        Assert.True(Hand.open);
        Assert.Contains("CardText/Text: Reinforce", Screen());
        Touch(red);
        Assert.Equal(23, red.count);
        Assert.Equal(new[] { 0, 3, 0 }, Hand.Cards_3_Now);

        // A spawned card stone reached by a charge is destroyed, so it compares equal to null, and
        // fills slot 0.
        GameObject.Find("grass").GetComponent<TerrainGeneration>().SpawnCardStone();
        GameObject stone = GameObject.Find("CardStone(Clone)");
        Charge(red, stone.transform.position);
        Do("wait 3");
        Assert.True(stone == null);
        Assert.NotEqual(0, Hand.Cards_3_Now[0]);
        int[] redHand = Hand.Cards_3_Now.ToArray();
        // During blue's turn the hand shows blue's cards, here none; after blue's three moves
        // red's hand is back as it was.
        for (int i = 0; i < 2; i++)
        {
            Charge(red, blue.transform.position);
            Do("wait 3");
        }
        Assert.False(g.Turn_p);
        Assert.Equal(new[] { 0, 0, 0 }, Hand.Cards_3_Now);
        for (int i = 0; i < 3; i++)
        {
            Charge(blue, red.transform.position);
            Do("wait 3");
        }
        Assert.True(g.Turn_p);
        Assert.Equal(redHand, Hand.Cards_3_Now);
    }

    [Fact]
    public void RewardedVideoOffersThreeCardsOncePerBattle()
    {
        Begin(nameof(RewardedVideoOffersThreeCardsOncePerBattle));
        Battle("Battle1v1", "press PlAdd0", "press EnAdd0");
        // 1.5 seconds after the video three offers show; Offer1 puts add_reaward_cards[1] into
        // slot 2.
        Assert.Contains("[ad] rewarded video shown", Do("press RewardCard"));
        Do("wait 1.5");
        Assert.Equal(3, Screen().Split('\n').Count(l => l.StartsWith("image Canvas/Reward/Offer")));
        int offered = Hand.add_reaward_cards[1];
        Do("press Offer1");
        Assert.Equal(offered, Hand.Cards_3_Now[2]);
        Assert.DoesNotContain("Offer", Screen());
        Hand.Cards_3_Now[2] = 0;
        // With slot 2 emptied, two more presses show no ad: the offer is spent for this battle.
        Assert.DoesNotContain("[ad]", Do("press RewardCard", "press RewardCard", "wait 1.5"));
    }

    [Fact]
    public void VolleysOfInfantryArchersAndCardFiveFlyToTheirTargetAndVanish()
    {
        Begin(nameof(VolleysOfInfantryArchersAndCardFiveFlyToTheirTargetAndVanish));
        Do("press Single", "press VsAI", "press PlAdd0", "press EnAdd0");
        // Setting index 4 of the enemy counts on the menu adds one more blue squad, read below as
        // the second enemy squad and treated as archers.
        GameObject.Find("menu").GetComponent<menu>().part_1v1_int_en[4] = 1;
        Game g = Battle("VsAI");
        squad red = Squads("Player")[0], blue = Squads("Enemy")[0], archers = Squads("Enemy")[1];
        Charge(red, blue.transform.position);
        // At 0.2 seconds the thrown objects are in flight and blue has already lost soldiers; 0.6
        // seconds later none are left.
        Do("wait 0.2");
        Assert.True(Thrown > 0);
        Assert.True(blue.count < 20);
        Do("wait 0.6");
        Assert.Equal(0, Thrown);
        // The archers shoot at the end of a move, once the battle has found its squads at the first turn's end.
        Do("wait 2.5");
        Charge(red, blue.transform.position);
        while (red.active_col) Do("wait 0.1");
        int redBefore = red.count;
        Do("wait 1");
        Assert.True(red.count < redBefore);

        // The added card lands in slot 2; with the archers 7 units above blue, card 5 played on
        // red must hurt exactly one of the two blue squads.
        Hand.AddCard(5);
        Do("wait 2", "press Cards", "press Card2");
        archers.transform.position = blue.transform.position + new Vector3(0, 7, 0);
        int[] before = { blue.count, archers.count };
        Touch(red);
        Do("wait 0.1");
        Assert.Equal(1, new[] { blue.count, archers.count }.Zip(before).Count(c => c.First < c.Second));
        Assert.False(red.thow_deff);
    }

    [Fact]
    public void ABrokenSquadFleesAndASquadThatReachesItTakesItsSoldiersIn()
    {
        Begin(nameof(ABrokenSquadFleesAndASquadThatReachesItTakesItsSoldiersIn));
        Battle("Battle1v1", "press PlAdd2", "press EnAdd1", "press EnAdd0");
        squad cavalry = Squads("Player")[0];
        GameObject spearmen = Squads("Enemy").First(s => s.type == 2).gameObject;
        squad infantry = Squads("Enemy").First(s => s.type == 1);
        Vector3 broken = spearmen.transform.position;
        // Up to three charges, stopping once the tag changes; broken keeps the position from just
        // before the last charge, so the flight is measured from there.
        for (int i = 0; i < 3 && spearmen.tag == "Enemy"; i++)
        {
            broken = spearmen.transform.position;
            Charge(cavalry, spearmen.transform.position);
            Do("wait 3");
        }
        Assert.Equal("Retreat", spearmen.tag);
        SurvSoldier remnant = spearmen.GetComponent<SurvSoldier>();
        Assert.Null(spearmen.GetComponent<squad>());
        Assert.True(Vector3.Distance(broken, spearmen.transform.position) > 3);
        int joined = infantry.count + remnant.count;
        Do("wait 3");
        // Reaching the remnant removes it and adds its soldiers up to max_count: 15 and 8 with a
        // cap of 20 give 20.
        Charge(infantry, spearmen.transform.position);
        Do("wait 3");
        Assert.True(spearmen == null);
        Assert.Equal(System.Math.Min(joined, infantry.max_count), infantry.count);
    }

    [Fact]
    public void EagernessCounterChargesAndRegrowthAddsASoldierAtTurnEnd()
    {
        Begin(nameof(EagernessCounterChargesAndRegrowthAddsASoldierAtTurnEnd));
        Battle("Battle1v1", "press PlAdd0", "press PlAdd1", "press EnAdd0");
        squad infantry = Squads("Player")[0], spearmen = Squads("Player")[1], blue = Squads("Enemy")[0];
        // Each added card lands in slot 2: card 6 goes to the infantry, which then carries the
        // special name, and card 7 to the spearmen.
        Hand.AddCard(6);
        Do("press Cards", "press Card2");
        Touch(infantry);
        Hand.AddCard(7);
        Do("press Card2");
        Touch(spearmen);
        Do("press Cards");
        Assert.Equal("Squad_p_special", infantry.gameObject.name);
        Charge(infantry, blue.transform.position);
        Do("wait 3");
        Vector3 resting = infantry.transform.position;
        // After the spearmen's defence the infantry spends its eagerness within 0.7 seconds and
        // leaves where its charge ended.
        Do("press Defence");
        Touch(spearmen);
        Do("wait 0.7");
        Assert.False(infantry.eagerness);
        Assert.NotEqual(resting, infantry.transform.position);
        Do("wait 2", "press Attack");
        Charge(infantry, blue.transform.position);
        Do("wait 3");
        // At turn end card 7's regrowth lifts the spearmen from 20 to 21.
        Assert.Equal(21, spearmen.count);

        // Eagerness counter-charges the first of two squads in reach, not both at once.
        Begin(nameof(EagernessCounterChargesAndRegrowthAddsASoldierAtTurnEnd));
        Battle("Battle1v1", "press PlAdd0", "press EnAdd0", "press EnAdd0");
        squad red = Squads("Player")[0];
        squad[] two = Squads("Enemy");
        // Red sits at the origin with blue squads 7.5 units above and below; a move of more than
        // half a unit along y shows red charged one of them.
        red.transform.position = new Vector3(0, 0, 0);
        two[0].transform.position = new Vector3(0, 7.5f, 0);
        two[1].transform.position = new Vector3(0, -7.5f, 0);
        red.CardsEff(6);
        red.EndTurnCheck();
        Do("wait 0.5");
        Assert.True(System.Math.Abs(red.transform.position.y) > 0.5f);
    }

    [Fact]
    public void TargetsFallToChargesAndTheLastOneWinsTheLevelWithProgressSaved()
    {
        Begin(nameof(TargetsFallToChargesAndTheLastOneWinsTheLevelWithProgressSaved));
        // A company value of 1 unlocks level 2 with its two Target camps; each camp gets up to
        // four charges, each after waiting up to 60 seconds for red's turn.
        PlayerPrefs.SetInt("company", 1);
        Do("press Single", "press PageNext", "press Level2", "wait 1.5");
        Game g = Point;
        GameObject[] camps = GameObject.FindGameObjectsWithTag("Target");
        Assert.Equal(2, camps.Length);
        squad infantry = Squads("Player")[0];
        foreach (GameObject camp in camps)
            for (int i = 0; i < 4 && camp != null; i++)
            {
                for (int w = 0; w < 60 && !g.Turn_p; w++) Do("wait 1");
                Charge(infantry, camp.transform.position);
                Do("wait 3");
            }
        // The last camp's fall ends the battle with red's win and raises the saved progress to 2.
        Assert.True(g.End);
        Assert.Contains("WonBanner: red_wins", Screen());
        Assert.Equal(2, PlayerPrefs.GetInt("company"));
    }

    [Fact]
    public void PauseContinueRestartWithAnInterstitialAndExit()
    {
        Begin(nameof(PauseContinueRestartWithAnInterstitialAndExit));
        Battle("Battle1v1", "press PlAdd0", "press EnAdd0");
        Do("press Pause");
        // Pause sets the time scale to 0 and shows Continue; Continue sets it back to 1.
        Assert.Equal(0, Time.timeScale);
        Assert.Contains("button Continue", Screen());
        Do("press Continue");
        Assert.Equal(1, Time.timeScale);
        Assert.DoesNotContain("button Continue", Screen());
        // Restart shows an interstitial and reloads scene 1; Exit returns to scene 0.
        Assert.Contains("[ad] interstitial shown", Do("press Pause", "press Restart", "wait 2.1"));
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        Do("wait 1", "press Pause", "press Exit", "wait 2.1");
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void CorpsesFadeTextsRiseAndVanishDecorClearsLabelsSortAndHintsAppear()
    {
        Begin(nameof(CorpsesFadeTextsRiseAndVanishDecorClearsLabelsSortAndHintsAppear));
        Game g = Battle("Battle1v1", "press PlAdd0", "press EnAdd0");
        squad red = Squads("Player")[0], blue = Squads("Enemy")[0];
        Assert.Equal(red.banner.GetComponent<SpriteRenderer>().sortingOrder, red.banner_text.GetComponent<MeshRenderer>().sortingOrder);
        GameObject decor = GameObject.FindGameObjectsWithTag("Decor")[0];
        // A card stone placed on a decor object clears it within 0.6 seconds of the charge.
        Object.Instantiate(GameObject.Find("grass").GetComponent<TerrainGeneration>().CardStone_pref, decor.transform.position, Quaternion.identity);
        Charge(red, blue.transform.position);
        Do("wait 0.6");
        Assert.True(decor == null);
        GameObject loss = GameObject.Find("loss(Clone)");
        // The loss text rises over half a second and is gone a second later; the corpses are
        // cleared within ten more.
        float y = loss.transform.position.y;
        Do("wait 0.5");
        Assert.True(loss.transform.position.y > y);
        Assert.True(GameObject.Find("Dies").transform.childCount > 0);
        Do("wait 1");
        Assert.True(loss == null);
        Do("wait 10");
        Assert.Equal(0, GameObject.Find("Dies").transform.childCount);

        // Level 1 opens with a hint; one drag plays a move, the counter reads 2/3 and the hint is
        // gone.
        Do("press Pause", "press Exit", "wait 2.5", "press Single", "press Level1", "wait 1.5");
        Assert.Contains("text Canvas/tut/Hint(Clone): Touch a red squad", Screen());
        Do("drag 540 630 220 630", "wait 4");
        Assert.Contains("Turn: 2/3", Screen());
        Assert.DoesNotContain("Hint(Clone)", Screen());
    }
}
