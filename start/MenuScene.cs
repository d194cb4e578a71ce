// Scene 0, the main menu, built in code with the game's own components (see shared/scenes.md).
using UnityEngine;
using static Build;

static class MenuScene
{
    public static void Create()
    {
        // The store object carries in_app and PurchaseManager together. PurchaseManager's Awake
        // registers the fullgame product and starts the purchasing service.
        Add<Ad>(Obj("ad"));
        GameObject store = Obj("in_app");
        Add<in_app>(store);
        Add<PurchaseManager>(store);
        // The menu camera has no rig but uses the same orthographic size, 18, as the battles.
        MainCamera(null, 18);

        GameObject canvas = Obj("Canvas");
        Transform c = canvas.transform;
        menu m = Add<menu>(Obj("menu"));
        m.gui = canvas;
        m.click_clip = Clip("click");

        m.GUI_menu = Obj("Menu", c);
        // The assignment inside the parentheses stores the object in menu_part_main and takes its
        // transform in one step. The setup, single player and rules parts below follow the same
        // pattern.
        Transform main = (m.menu_part_main = Obj("Main", m.GUI_menu.transform)).transform;
        // These buttons use the ChangeGUI screens as follows: 0 the main part, 1 the rules, 2 the
        // 1v1 setup, 3 the single player part and 4 the setup against the computer.
        Press("Rules", main, () => m.ChangeGUI(1));
        Press("Battle1v1", main, () => m.ChangeGUI(2));
        Press("Single", main, () => m.ChangeGUI(3));
        Label("BestLabel", main, "Best arena score");
        m.Score_text_Best = Label("Best", main);
        // The sound and leaderboard buttons are made with no action, since their handler
        // components can only be added once the button object exists. Each handler is subscribed
        // right after its component is added.
        sound s = Add<sound>(Press("Sound", main, null).gameObject);
        s.button = s.GetComponent<UnityEngine.UI.Image>();
        s.col_on = Art("sound_on");
        s.col_false = Art("sound_off");
        s.GetComponent<UnityEngine.UI.Button>().onClick.AddListener(s.Sound);
        leaderboard board = Add<leaderboard>(Press("Leaderboard", main, null).gameObject);
        board.GetComponent<UnityEngine.UI.Button>().onClick.AddListener(board.BestScore);

        // The setup of a 1v1 battle, which the battle against the computer shares with its difficulty part.
        Transform setup = (m.menu_part_1v1 = Obj("Setup", m.GUI_menu.transform, active: false)).transform;
        m.part_1v1_int_pl = new int[3];
        m.part_1v1_int_en = new int[5];
        m.part_1v1_text_pl = new UnityEngine.UI.Text[3];
        m.part_1v1_text_en = new UnityEngine.UI.Text[3];
        string[] types = { "Infantry", "Spearmen", "Cavalry" };
        for (int i = 0; i < 3; i++)
        {
            // k is a fresh copy on each pass, so each button changes its own type's count rather
            // than all using the value i has after the loop.
            int k = i;
            Label("Player" + types[i], setup, "Red " + types[i]);
            m.part_1v1_text_pl[i] = Label("PlCount" + i, setup, "0");
            Press("PlAdd" + i, setup, () => m.AddCauntPl(k));
            Press("PlDel" + i, setup, () => m.DelCauntPl(k));
            Label("Enemy" + types[i], setup, "Blue " + types[i]);
            m.part_1v1_text_en[i] = Label("EnCount" + i, setup, "0");
            Press("EnAdd" + i, setup, () => m.AddCauntEn(k));
            Press("EnDel" + i, setup, () => m.DelCauntEn(k));
        }
        Press("RandomPosOn", setup, () => m.RandomPosButton(true));
        Press("RandomPosOff", setup, () => m.RandomPosButton(false));
        // The size and difficulty labels start on the first name in their lists, Small map and
        // Easy.
        m.size_name = new[] { "Small map", "Medium map", "Large map" };
        Press("Size", setup, m.ChangeSize);
        m.GUI_size_text = Label("SizeText", setup, m.size_name[0]);
        m.menu_part_diff = Obj("DifficultyPart", setup, active: false);
        m.diff_mame = new[] { "Easy", "Normal", "Hard" };
        Press("Difficulty", m.menu_part_diff.transform, m.ChangeDiff);
        m.GUI_diff_text = Label("DifficultyText", m.menu_part_diff.transform, m.diff_mame[0]);
        Press("Start", setup, m.StartBattle1VS1);
        Press("Back", setup, () => m.ChangeGUI(0));

        // The single player part: against the computer, the random battle, the campaign pages and the arena.
        Transform single = (m.menu_part_single = Obj("SinglePart", m.GUI_menu.transform, active: false)).transform;
        Press("VsAI", single, () => m.ChangeGUI(4));
        Press("RandomBattle", single, m.StartBattleRandom);
        Press("Arena", single, m.LoadArena);
        CompanyChange pages = Add<CompanyChange>(Obj("Campaign", single));
        // Level 1's button is on the first page and level 2's on the second, which starts hidden.
        pages.parts = new[] { Obj("Page1", pages.transform), Obj("Page2", pages.transform, active: false) };
        pages.max = 1;
        m.Company_b = new[]
        {
            Press("Level1", pages.parts[0].transform, () => m.Loadlvl(1)),
            Press("Level2", pages.parts[1].transform, () => m.Loadlvl(2)),
        };
        Press("PagePrev", single, pages.Previous);
        Press("PageNext", single, pages.Next);
        Press("Back", single, () => m.ChangeGUI(0));

        // The rules pages.
        Transform rules = (m.GUI_tutor = Obj("RulesPart", c, active: false)).transform;
        // Titles, rule pages and texts line up by index, three of each. Every rule page starts
        // hidden; ChangePart(0) steps back and ChangePart(1) steps forward.
        m.tutor_parts_mame = new[] { "Moves", "Squads", "Cards" };
        string[] pagesText =
        {
            "Touch one of your squads, drag back and let go: it charges the other way. Each side has 3 moves a turn.",
            "Infantry throw a volley as they charge, spearmen shield their neighbours, cavalry ride through a squad.",
            "Open the hand, select a card and touch a squad to play it. Card stones on the field give cards.",
        };
        m.GUI_tutor_parts = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            m.GUI_tutor_parts[i] = Obj("Rules" + (i + 1), rules, active: false);
            Label("Text", m.GUI_tutor_parts[i].transform, pagesText[i]);
        }
        m.GUI_parts_text = Label("RulesTitle", rules);
        m.GUI_count_text = Label("RulesCount", rules);
        Press("RulesPrev", rules, () => m.ChangePart(0));
        Press("RulesNext", rules, () => m.ChangePart(1));
        Press("Back", rules, () => m.ChangeGUI(0));

        // The load screen starts hidden and carries an Animation.
        m.menu_part_loadscreen = Obj("LoadScreen", c, active: false);
        m.loadsreen_anim = Add<Animation>(m.menu_part_loadscreen);
        Label("Loading", m.menu_part_loadscreen.transform, "Loading...");
        Fps(c);
    }
}
