// Scenes 1 to 5, the battles, built in code by one builder with each scene's settings (see shared/scenes.md).
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using static Build;

static class BattleScene
{
    /// <summary>
    /// Indexed by squad type, so type 1 is infantry, 2 spearmen and 3 cavalry. The empty first
    /// entry keeps the indices in step with those numbers. Parts.Squad builds names and sprite
    /// names from it, so type 2 gets sprites such as "spearmen_attack".
    /// </summary>
    static readonly string[] TypeNames = { "", "infantry", "spearmen", "cavalry" };

    /// <summary>
    /// Builds one battle from the index of its name in Scenes.Names. Every battle shares the field,
    /// the squad prefabs, the spawner and the interface; only scenes 3, 4 and 5 add squads or
    /// objects of their own at the end.
    /// </summary>
    public static void Create(int scene)
    {
        // The computer plays in every battle but scene 1. Card stones appear only in scenes 1 and
        // 2. Scenes 3 and 4 count as the campaign, and scene 5 as the arena.
        bool vsComputer = scene != 1, stones = scene <= 2, campaign = scene == 3 || scene == 4, arena = scene == 5;
        // The passing cavalry charge (layer 12) rides through squads and whatever else is on the default layer.
        Physics2D.IgnoreLayerCollision(12, 0);

        // The camera hangs under a rig at a local z of -10. The rig, not the camera, goes to Game
        // as Cam_Obj.
        GameObject rig = Obj("CamRig");
        Add<CamControl>(rig);
        Camera cam = MainCamera(rig.transform, 18);
        Transform c = Obj("Canvas").transform;

        GameObject grass = Obj("grass");
        Draw(grass, "grass");
        // Half-sizes of 28 by 16 around the grass at the origin. TerrainGeneration.FreePoint
        // therefore picks x between -28 and 28 and y between -16 and 16 when it places card stones
        // or scatters rocks.
        TerrainGeneration ground = Add<TerrainGeneration>(grass);
        ground.size = new Vector2(28, 16);
        // The card stone is built once and handed to TerrainGeneration, whose SpawnCardStone
        // copies it at a free point. Its collider is a trigger of radius 1.
        GameObject stone = Runner.Prefab(Obj("CardStone"));
        Draw(stone, "card_stone");
        Caption(stone, "card stone");
        Circle(stone, 1, true);
        Add<CardStone>(stone).Cards_add_sprite = Fading("card_gained", 1, true);
        Add<DestroyDecor>(stone).rangeSqr = 9;
        ground.CardStone_pref = stone;
        foreach (Vector2 p in new[] { new Vector2(-6, 10), new Vector2(5, -11), new Vector2(9, 4), new Vector2(-9, -5) })
        {
            GameObject decor = Obj("Decor", grass.transform, p.x, p.y);
            decor.tag = "Decor";
            Draw(decor, "bush");
        }
        // Two rocks sit near the top and bottom of the field, at y 14 and -14. The Obstacle tag
        // lets TerrainGeneration.Start move both to free points when RandomBigProps is 1.
        foreach (float y in new[] { 14f, -14f })
        {
            GameObject prop = Obj("Rock", grass.transform, 0, y);
            prop.tag = "Obstacle";
            Draw(prop, "rock");
            Caption(prop, "rock");
            Circle(prop, 2);
        }
        Obj("Dies");

        // One Parts serves the whole scene. Every squad prefab built from it shares the same
        // message and loss texts, fading effects, thrown object, sprites and clips.
        Parts parts = new Parts();
        SpawnSquad spawn = Add<SpawnSquad>(Obj("SpawnSquad"));
        spawn.control = scene <= 2;
        spawn.pl_pref = new[] { parts.Squad(true, 1), parts.Squad(true, 2), parts.Squad(true, 3) };
        // The enemy list has two more entries than the player's. Index 3 is a cavalry squad and
        // index 4 an infantry squad; the next lines flag them as special and replace the blue_
        // names that Squad gave them.
        spawn.en_pref = new[] { parts.Squad(false, 1), parts.Squad(false, 2), parts.Squad(false, 3), parts.Squad(false, 3), parts.Squad(false, 1) };
        spawn.en_pref[3].GetComponent<squad>().special_4 = true;
        spawn.en_pref[4].GetComponent<squad>().special_5 = true;
        spawn.en_pref[3].GetComponent<squad>().name = spawn.en_pref[4].GetComponent<squad>().name = "e_special";
        spawn.pl_point = new Transform[12];
        spawn.en_point = new Transform[12];
        // Twelve points a side, mirrored in x. The integer division i % 6 / 2 gives 0, 0, 1, 1, 2,
        // 2, so points 0 to 5 sit at x 11 with y 3, -3, 9, -9, 15, -15, and points 6 to 11 repeat
        // those heights at x 19. Player points take the negative x.
        for (int i = 0; i < 12; i++)
        {
            // The first points are nearest the middle of the front line.
            float y = (i % 6 / 2 + 0.5f) * 6 * (i % 2 == 0 ? 1 : -1), x = i < 6 ? 11 : 19;
            spawn.pl_point[i] = Obj("pl_point", null, -x, y).transform;
            spawn.en_point[i] = Obj("en_point", null, x, y).transform;
        }
        spawn.interval = 3.2f;
        spawn.Reinforcment_sprite = Fading("reinforcement", 2);

        GameObject point = Obj("Point");
        // Game and SpawnSquad are handed to each other, and the spawner gets the same Game that
        // receives all the settings below.
        Game g = Add<Game>(point);
        Add<GameScript>(point);
        spawn.GameController = g;
        g.SpawnSrpt = spawn;
        g.cam = cam;
        g.Cam_Obj = rig.transform;
        g.maxCamValue = new Vector2(12, 8);
        g.click_clip = Clip("click");
        g.AI = vsComputer;
        // The difficulty is fixed at 75 in every battle scene; the scene number only decides
        // whether the computer plays.
        g.AI_diff = 75;
        g.Arena = arena;
        g.Company = campaign;
        // goal picks one of the two texts in goals. Scene 4 gets 1, the camps, which matches the
        // Target objects it places; every other scene gets 0.
        g.goal = scene == 4 ? 1 : 0;
        g.goals = new[] { "defeat every enemy squad", "destroy the enemy camps" };
        g.need_enemies = 3;
        g.Spawn_Cardstone = stones;
        // Both reinforcement points are at x 26, beyond the blue back row at x 19.
        g.Reinforcment_Points = new[] { Obj("Reinforcement", null, 26, 10).transform, Obj("Reinforcement", null, 26, -10).transform };

        // The aiming ghost is a prefab whose RotObj shows the aim sprite. It has an arrow child
        // that carries a particle system.
        GameObject ghost = Runner.Prefab(Obj("ghost"));
        Add<RotObj>(ghost).sprite = Draw(ghost, "aim");
        GameObject arrowObj = Obj("arrow", ghost.transform);
        Add<arrow>(arrowObj).Particles = Add<ParticleSystem>(arrowObj);
        g.Rot_point_pref = ghost;

        // The buttons call methods of this Game instance. The pause panel, the next-turn and win
        // animations, the load screen and the goal text all start inactive.
        g.UI_turn = Label("Turn", c);
        g.Banner_R = Art("banner_red");
        g.Banner_B = Art("banner_blue");
        g.Banner = Picture("SideBanner", c, g.Banner_R);
        g.Can_attack_button = Press("Attack", c, g.Button_Attack).GetComponent<Image>();
        g.Can_defecne_button = Press("Defence", c, g.Button_Defence).GetComponent<Image>();
        Press("Pause", c, g.Button_Pause);
        g.Pause = Obj("PausePanel", c, active: false);
        Press("Continue", g.Pause.transform, g.Button_Continue);
        Press("Restart", g.Pause.transform, g.Button_Restart);
        Press("Exit", g.Pause.transform, g.Button_Exit);
        g.Score_text_pause = Label("PauseScore", g.Pause.transform);
        g.Next_anim = Obj("NextTurn", c, active: false);
        Add<Animation>(g.Next_anim);
        Add<AnimAndDestroy>(g.Next_anim);
        // The win panel holds an empty banner picture and its own restart and exit buttons. The
        // red, blue and defeat sprites are kept on Game apart from it.
        g.Won_anim = Obj("Won", c, active: false);
        Add<AnimAndDestroy>(g.Won_anim);
        g.Won_how = Picture("WonBanner", g.Won_anim.transform);
        Press("Restart", g.Won_anim.transform, g.Button_Restart);
        Press("Exit", g.Won_anim.transform, g.Button_Exit);
        g.Banner_R_how = Art("red_wins");
        g.Banner_B_how = Art("blue_wins");
        g.Banner_R_deffet = Art("defeat");
        g.End_gui = Obj("LoadScreen", c, active: false);
        Label("Loading", g.End_gui.transform, "Loading...");
        g.Goal_text = Label("Goal", c, active: false);
        g.Score_text = Label("Score", c);
        g.cards = CardsPart(c);
        Fps(c);

        // The first campaign level has two red and two blue squads facing each other at x ±14,
        // plus a hint whose text prefab carries the instruction.
        if (scene == 3)
        {
            parts.Place(true, 1, -14, 3);
            parts.Place(true, 2, -14, -3);
            parts.Place(false, 1, 14, 3);
            parts.Place(false, 2, 14, -3);
            GameObject tut = Obj("tut", c);
            TextSpawner hint = Add<TextSpawner>(tut);
            hint.canvans = tut.transform;
            hint.text_pref = Runner.Prefab(Obj("Hint"));
            Add<Text>(hint.text_pref).text = "Touch a red squad, drag back and let go to charge.";
        }
        // The second campaign level has three red squads, one of them cavalry set back at x -22,
        // against one blue spearmen squad. Two camps stand at x 22. Each camp has a solid collider
        // of radius 1.5, so Target's OnCollisionEnter2D fires when a squad tagged Player touches
        // it.
        if (scene == 4)
        {
            parts.Place(true, 1, -14, 3);
            parts.Place(true, 1, -14, -3);
            parts.Place(true, 3, -22, 0);
            parts.Place(false, 2, 14, 6);
            foreach (float y in new[] { 6f, -6f })
            {
                GameObject camp = Obj("Camp", null, 22, y);
                camp.tag = "Target";
                Draw(camp, "camp");
                Caption(camp, "camp");
                Circle(camp, 1.5f);
                Add<Target>(camp);
            }
        }
        // The arena places only red squads, one of each type in a column at x -14; no blue squad
        // is built into this scene.
        if (arena)
        {
            parts.Place(true, 1, -14, 6);
            parts.Place(true, 2, -14, 0);
            parts.Place(true, 3, -14, -6);
        }
    }

    /// <summary>
    /// The Cards object is itself a button that opens the hand. It holds three card slots, a hidden
    /// text panel and a hidden reward panel.
    /// </summary>
    static Cards CardsPart(Transform c)
    {
        GameObject obj = Obj("Cards", c);
        Cards cards = Add<Cards>(obj);
        Add<Button>(obj).onClick.AddListener(cards.Open);
        cards.click_clip = Clip("click");
        cards.cards_clip = Clip("card");
        cards.add_start_cards = new[] { 1, 3 };
        // Card ids index both this list and Cards_str, eight entries each. Id 0 is the empty card
        // with no text, so add_start_cards 1 and 3 are reinforce and shield wall.
        string[] names = { "card_empty", "card_reinforce", "card_speed", "card_shield_wall", "card_fear", "card_volley", "card_eagerness", "card_regrowth" };
        cards.Cards_sprite = System.Array.ConvertAll(names, Art);
        cards.Cards_str = new[]
        {
            "",
            "Reinforce: 3 more soldiers join the squad.",
            "Speed: the squad's next charge is half as fast again.",
            "Shield wall: the squad and its neighbours raise their shields.",
            "Fear: the squad breaks sooner.",
            "Volley: the squad throws at the first enemy that comes near.",
            "Eagerness: the squad charges an enemy that comes near at the end of a turn.",
            "Regrowth: the squad gains a soldier at the end of each turn.",
        };
        GameObject hand = Obj("Hand", obj.transform);
        cards.Cards_3_GUI = Add<Animation>(hand);
        cards.Cards_GUI = new Image[3];
        cards.Cards_Obj_str = Obj("CardText", c, active: false);
        cards.Cards_GUI_str = Label("Text", cards.Cards_Obj_str.transform);
        cards.Cards_Obj_add = Obj("Reward", c, active: false);
        cards.Cards_reaward_GUI = new Image[3];
        for (int i = 0; i < 3; i++)
        {
            // The lambdas capture a variable, and a C# for-loop variable is one variable for the
            // whole loop. Capturing i would make all three buttons use 3, its value after the
            // loop; k is a fresh copy on each pass.
            int k = i;
            cards.Cards_GUI[i] = Press("Card" + i, hand.transform, () => cards.Select(k)).GetComponent<Image>();
            cards.Cards_GUI[i].sprite = cards.Cards_sprite[0];
            cards.Cards_reaward_GUI[i] = Press("Offer" + i, cards.Cards_Obj_add.transform, () => cards.AddReavardCards(k)).GetComponent<Image>();
        }
        Press("RewardCard", c, cards.ReavardCardButton);
        // These are three-entry arrays for the reward offer and for the player's, the enemy's and
        // the current hand.
        cards.add_reaward_cards = new int[3];
        cards.Cards_3_p = new int[3];
        cards.Cards_3_e = new int[3];
        cards.Cards_3_Now = new int[3];
        cards.Player_t = true;
        return cards;
    }

    /// <summary>The squad prefabs of a scene and the prefabs, sprites and clips they share.</summary>
    class Parts
    {
        /// <summary>
        /// Field initializers run before the constructor body, so these objects already exist when
        /// it adds their components.
        /// </summary>
        readonly GameObject showText = Runner.Prefab(Obj("message")), lossText = Runner.Prefab(Obj("loss"));
        readonly GameObject[] dust = { Fading("dust", 1) };
        readonly GameObject shield = Fading("shield", 1), morale = Fading("morale", 1.5f), area = Runner.Prefab(Obj("volley_area"));
        readonly GameObject thrown = Runner.Prefab(Obj("javelin"));
        readonly Sprite[] corpses = { Art("corpse_1"), Art("corpse_2") };
        readonly Sprite[] buffs = { Art("card_speed"), Art("card_volley"), Art("card_eagerness") };
        readonly AudioClip move = Clip("move"), raise = Clip("shield"), hit = Clip("hit"), hitShield = Clip("hit_shield"),
            throwing = Clip("throw"), hitThrow = Clip("hit_throw"), stay = Clip("stay");

        /// <summary>
        /// The loss text rises and removes itself after 1.5 s, like a Fading prefab but without a
        /// sprite.
        /// </summary>
        public Parts()
        {
            Add<TextMesh>(showText);
            Add<TextMesh>(lossText);
            DestroyTime rise = Add<DestroyTime>(lossText);
            rise.time = 1.5f;
            rise.Go_Up = true;
            Draw(area, "volley_area");
            Draw(thrown, "javelin");
            Add<Throw>(thrown);
        }

        /// <summary>
        /// Builds a new squad prefab on each call; Place also calls it, once per placed squad.
        /// Cavalry starts with 10 soldiers, has a max of 20 and a retreat count of 3. Infantry and
        /// spearmen start with 20, have a max of 30 and a retreat count of 5. Speed is 1.1 for
        /// infantry, 1.06 for spearmen and 1.15 for cavalry.
        /// </summary>
        public GameObject Squad(bool player, int type)
        {
            string kind = TypeNames[type];
            GameObject go = Runner.Prefab(Obj("Squad"));
            // The tag is what tag lookups see, such as SurvSoldier's search for the nearest
            // opposing squad and Target's test for a player squad.
            go.tag = player ? "Player" : "Enemy";
            squad s = Add<squad>(go);
            s.col = Circle(go, 1);
            s.Rb = Add<Rigidbody2D>(go);
            s.Is_Player = player;
            s.type = type;
            s.name = (player ? "red_" : "blue_") + kind;
            s.start_count = type == 3 ? 10 : 20;
            s.max_count = s.start_count + 10;
            s.start_count_retreat = type == 3 ? 3 : 5;
            s.speed = type == 1 ? 1.1f : type == 2 ? 1.06f : 1.15f;
            s.start_range = 5;
            s.start_scale_radius = 0.06f;
            s.special_dist_chek = 20;
            s.type_sprite = Art(kind);
            s.attack_sprite = Art(kind + "_attack");
            s.shield_sprite = Art(kind + "_shield");
            s.shield_attack_sprite = Art(kind + "_shield_attack");
            s.die_sprite = corpses;
            s.banner_sprite_retreat = Art("banner_retreat");
            s.sprites = Obj("sprites", go.transform).transform;
            s.shadow = Obj("shadow", go.transform).transform;
            Draw(s.shadow.gameObject, "shadow");
            s.banner = Obj("banner", go.transform).transform;
            Draw(s.banner.gameObject, player ? "banner_red" : "banner_blue");
            GameObject count = Obj("count", s.banner);
            s.banner_text = Add<TextMesh>(count);
            Add<MeshRenderer>(count);
            Add<SpriteText>(count);
            s.buff_point = Obj("buff_point", go.transform, 0, 2).transform;
            // The card marker starts hidden at (1.5, 2). The constant card point mirrors it at
            // (-1.5, 2), with buff_point between them at (0, 2).
            s.baff_cards = Draw(Obj("card", go.transform, 1.5f, 2, active: false), "card_marker");
            s.constant_carnds_point = Obj("constant_cards", go.transform, -1.5f, 2).transform;
            // These are the TextMesh components of the shared prefabs, not of this squad.
            s.text_show = showText.GetComponent<TextMesh>();
            s.dam_text = lossText.GetComponent<TextMesh>();
            s.dust = dust;
            s.buff_shield = shield;
            s.buff_morale = morale;
            s.thow_area = area;
            s.Throw_obj = thrown;
            // baffs is one array shared by every squad of this Parts, while baffs_constant is a
            // new array on each call.
            s.baffs = buffs;
            s.baffs_constant = new[] { Art("card_regrowth") };
            s.move_clip = move;
            s.shield_clip = raise;
            s.hit_clip = hit;
            s.hit_shield_clip = hitShield;
            s.throw_clip = throwing;
            s.hit_throw_clip = hitThrow;
            s.stay_clip = stay;
            return go;
        }

        /// <summary>A squad the scene itself holds, as the campaign levels and the arena do.</summary>
        public void Place(bool player, int type, float x, float y) =>
            Object.Instantiate(Squad(player, type), new Vector3(x, y, 0), Quaternion.identity);
    }
}
