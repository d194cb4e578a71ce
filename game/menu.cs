/*
 * Drives the main menu: switching panels, setting unit counts for both sides, picking difficulty
 * and size, paging through tutorial rules and launching battle scenes. Settings reach the loaded
 * scene only through PlayerPrefs keys such as "en"+i, "pl"+i, "1vs1", "RandomPos",
 * "RandomBigProps", "size" and "df", which Start clears. Every launch path destroys ads, requests
 * a banner, plays the click, shows the load screen through LoadYourScene and then calls
 * SceneManager.LoadScene. Start needs a scene object named "ad" carrying an Ad component.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class menu : MonoBehaviour {
    public GameObject GUI_menu;
    public GameObject GUI_tutor;
    /// <summary>
    /// Tutorial pages, index-matched with the titles in tutor_parts_mame.
    /// </summary>
    public GameObject[] GUI_tutor_parts;
    public string[] tutor_parts_mame;
    public Text GUI_parts_text;
    public Text GUI_count_text;
    public int Parts_now;
    public AudioClip click_clip;
    [Space(10)]
    public GameObject gui;
    public GameObject menu_part_main;
    public GameObject menu_part_1v1;
    public GameObject menu_part_diff;
    public GameObject menu_part_single;
    public GameObject menu_part_loadscreen;
    public Animation loadsreen_anim;

    /// <summary>
    /// Enemy count per unit type, saved as "en0", "en1" and so on; StartBattleRandom writes indexes
    /// 0 to 4, so at least five entries are needed.
    /// </summary>
    public int[] part_1v1_int_en;
    /// <summary>
    /// Player count per unit type, saved as "pl0", "pl1" and so on; StartBattleRandom writes
    /// indexes 0 to 2.
    /// </summary>
    public int[] part_1v1_int_pl;
    public Text[] part_1v1_text_en;
    public Text[] part_1v1_text_pl;
    /// <summary>
    /// Chooses the launch scene in StartBattle1VS1: build index 2 when true, 1 when false.
    /// </summary>
    public bool single;
    public bool Random_pos;

    public string[] diff_mame;
    public Text GUI_diff_text;
    /// <summary>
    /// Index 0 to 2 into diff_mame, cycled by ChangeDiff.
    /// </summary>
    public int Diff_now;

    public string[] size_name;
    public Text GUI_size_text;
    /// <summary>
    /// Index 0 to 2 into size_name, cycled by ChangeSize.
    /// </summary>
    public int Size_now;

    [Space(10)]
    public Button[] Company_b;
    [Space(10)]
    public Text Score_text_Best;
    public Ad ad;

    public GameObject full;
    public GameObject full_but;

    // Use this for initialization
    void Start() {
        // Clears the previous battle's setup so none of it carries into the next scene.
        PlayerPrefs.DeleteKey("RandomBigProps");
        PlayerPrefs.DeleteKey("RandomPos");
        PlayerPrefs.DeleteKey("1vs1");
        PlayerPrefs.DeleteKey("size");
        for (int i = 0; i < part_1v1_int_en.Length; i++) {
			PlayerPrefs.DeleteKey("en" + i);
        }
        for (int i = 0; i < part_1v1_int_pl.Length; i++) {
			 PlayerPrefs.DeleteKey("pl" + i);
        }
        
		// If no object named "ad" exists, Find returns null and this line throws.
		ad = GameObject.Find("ad").GetComponent<Ad>();
        ad.DestroyAds();
        UpdateCompButton();
        // Shows 0 when no best score has been saved.
        Score_text_Best.text = string.Empty + PlayerPrefs.GetInt("best");
    }

    /// <summary>
    /// Builds the scene name from the number, so a = 3 loads "lvl3".
    /// </summary>
    public void Loadlvl(int a) {
		ad.DestroyAds ();
        ad.RequestBanner();
        PlayAudioClip(click_clip, 1f);
        LoadYourScene();
        SceneManager.LoadScene("lvl" + a);
    }
   
    public void LoadArena() {
		ad.DestroyAds ();
        ad.RequestBanner();
        PlayAudioClip(click_clip, 1f);
        LoadYourScene();
        SceneManager.LoadScene("arena");

    }

    void LoadYourScene() {
        menu_part_loadscreen.SetActive(true);
        loadsreen_anim.Play("loadscreen");
        GUI_menu.SetActive(false);
        DestroyTime d = gui.AddComponent<DestroyTime>();
        d.time = 1f;
        // Marks the gui object to persist through the scene load that each caller starts right
        // after.
        DontDestroyOnLoad(gui.gameObject);
        
    }

    /// <summary>
    /// Draws a squad total of 5 to 8, since the integer Range excludes its upper bound, and splits
    /// it at random across unit types for both sides.
    /// </summary>
    public void StartBattleRandom() {
        int max_squads = 8;
        int count_en = UnityEngine.Random.Range(5, max_squads + 1);
        int count_pl = count_en;
        // A total of 5 gives size 0, 6 or 7 give 1, and 8 gives 2.
        if (count_en <= 5) {
            PlayerPrefs.SetInt("size", 0);
        }
        else if (count_en > 5 && count_en <= 7) {
            PlayerPrefs.SetInt("size", 1);
        }
        else if (count_en > 7 && count_en < 10) {
            PlayerPrefs.SetInt("size", 2);
        }

        // Each of the first three enemy types takes a random share of what is left. For a total of
        // 6, en0 = 2 leaves 4, en1 = 4 leaves 0, and en2 must be 0.
        part_1v1_int_en[0] = UnityEngine.Random.Range(0, count_en + 1);
        count_en -= part_1v1_int_en[0];

        part_1v1_int_en[1] = UnityEngine.Random.Range(0, count_en + 1);
        count_en -= part_1v1_int_en[1];

        part_1v1_int_en[2] = UnityEngine.Random.Range(0, count_en + 1);
        count_en -= part_1v1_int_en[2];

        // Any leftover goes to en3, with en4 set to 0 or 1. With nothing left, en3 is 0 or 1, and
        // en4 is drawn from 0 to 2 only when en3 is 0. These last two values are not subtracted
        // from the drawn total.
        if (count_en > 0) {
            part_1v1_int_en[3] = count_en;
            part_1v1_int_en[4] = UnityEngine.Random.Range(0, 2);
        } else {
            part_1v1_int_en[3] = UnityEngine.Random.Range(0, 2);
            if (part_1v1_int_en[3] == 0) {
                part_1v1_int_en[4] = UnityEngine.Random.Range(0, 3);
            }
        }
        // A zero en4 gets one more draw of 0 or 1.
        if (part_1v1_int_en[4] == 0) {
            part_1v1_int_en[4] = UnityEngine.Random.Range(0, 2);
        }

        part_1v1_int_pl[0] = UnityEngine.Random.Range(0, count_pl + 1);
        count_pl -= part_1v1_int_pl[0];

        part_1v1_int_pl[1] = UnityEngine.Random.Range(0, count_pl + 1);
        count_pl -= part_1v1_int_pl[1];

        // The last player type takes the remainder, so the player total always equals the drawn
        // count.
        part_1v1_int_pl[2] = count_pl;

        PlayerPrefs.SetInt("RandomBigProps", 1);
        PlayerPrefs.SetInt("RandomPos", 1);

        for (int i = 0; i < part_1v1_int_en.Length; i++) {
            PlayerPrefs.SetInt("en" + i, part_1v1_int_en[i]);
        }
        for (int i = 0; i < part_1v1_int_pl.Length; i++) {
            PlayerPrefs.SetInt("pl" + i, part_1v1_int_pl[i]);
        }
        
            ad.DestroyAds();
            ad.RequestBanner();
            PlayAudioClip(click_clip, 1f);
            LoadYourScene();
            SceneManager.LoadScene(2);
    }

    /// <summary>
    /// Launches only when each side has at least one unit. Otherwise nothing is saved or loaded and
    /// no click plays.
    /// </summary>
    public void StartBattle1VS1() {
        if (Random_pos) {
            PlayerPrefs.SetInt("RandomPos",1);
        } else {
            PlayerPrefs.SetInt("RandomPos", 0);
        }
        PlayerPrefs.SetInt("1vs1", 1);
        int count_pl = 0;
        for (int i = 0; i < part_1v1_int_pl.Length; i++) {
            count_pl += part_1v1_int_pl[i];
        }
        int count_en = 0;
        for (int i = 0; i < part_1v1_int_en.Length; i++) {
            
            count_en +=part_1v1_int_en[i];
        }
        if (count_pl > 0 && count_en > 0) {
			for (int i = 0; i < part_1v1_int_en.Length; i++)
            {
				PlayerPrefs.SetInt("en" + i, part_1v1_int_en[i]);
            }
            for (int i = 0; i < part_1v1_int_pl.Length; i++)
            {
				PlayerPrefs.SetInt("pl" + i, part_1v1_int_pl[i]);
            }
            ad.DestroyAds();
            ad.RequestBanner();
            PlayAudioClip(click_clip, 1f);
            
            if (single) {
                LoadYourScene();
                SceneManager.LoadScene(2);
            } else {
                LoadYourScene();
                SceneManager.LoadScene(1);
            }
        }
    }

    public void RandomPosButton(bool i) {
        Random_pos = i;
    }

    /// <summary>
    /// Adds one unit of type i to the player side unless the side already holds 12 in total.
    /// UpdateCaunt still runs and clicks when the cap is reached.
    /// </summary>
    public void AddCauntPl(int i) {
        int count = 0;
        for (int j = 0; j < part_1v1_int_pl.Length; j++)
        {
            count += part_1v1_int_pl[j];
        }
        
            if (count < 12)
            {
                part_1v1_int_pl[i]++;
            }


            UpdateCaunt();
        
        
    }
    /// <summary>
    /// Never lowers a count below zero.
    /// </summary>
    public void DelCauntPl(int i) {
        if (part_1v1_int_pl[i] > 0) {
            part_1v1_int_pl[i]--;
        }
        UpdateCaunt();
    }

    /// <summary>
    /// Same 12-unit cap as AddCauntPl, applied to the enemy side.
    /// </summary>
    public void AddCauntEn(int i) {
        int count = 0;
        for (int j = 0; j < part_1v1_int_en.Length; j++)
        {
            count += part_1v1_int_en[j];
        }

        if (count < 12)
        {
            part_1v1_int_en[i]++;
        }


        UpdateCaunt();
    }
    public void DelCauntEn(int i) {
        if (part_1v1_int_en[i] > 0) {
            part_1v1_int_en[i]--;
        }
        UpdateCaunt();
    }

    /// <summary>
    /// Refreshes the count labels and plays the click, which is the only sound for the count
    /// buttons. Only the first three enemy labels are updated, while the player side gets one label
    /// per entry, so part_1v1_text_pl must be at least as long as part_1v1_int_pl.
    /// </summary>
    public void UpdateCaunt() {

        for (int j = 0; j < 3; j++)
        {
            part_1v1_text_en[j].text = string.Empty + part_1v1_int_en[j];
        }
        for (int j = 0; j < part_1v1_int_pl.Length; j++)
        {
            part_1v1_text_pl[j].text = string.Empty + part_1v1_int_pl[j];
        }

        PlayAudioClip(click_clip, 1f);
    }
    /// <summary>
    /// Enables campaign buttons up to and including the saved "company" index. With the key unset
    /// (0) only the first button is usable, and with 2 buttons 0 to 2 are.
    /// </summary>
    public void UpdateCompButton() {
        int num = PlayerPrefs.GetInt("company");
        print(num);
        for (int i = 0; i < Company_b.Length; i++) {
            if (i > num) {
                Company_b[i].interactable = false;
            }
            else {
                Company_b[i].interactable = true;
            }
        }
    }
    /// <summary>
    /// Cycles 0, 1, 2, 0 and saves the value as "df", so diff_mame needs at least three names.
    /// </summary>
    public void ChangeDiff() {
        if (Diff_now < 2) {
            Diff_now++;
        }
        else {
            Diff_now = 0;
        }
        GUI_diff_text.text = string.Empty + diff_mame[Diff_now];
        PlayerPrefs.SetInt("df", Diff_now);
    }
    /// <summary>
    /// Cycles 0, 1, 2 like ChangeDiff and saves the value as "size" for the battle scene.
    /// </summary>
    public void ChangeSize() {
        if (Size_now < 2) {
            Size_now++;
        } else {
            Size_now = 0;
        }
        GUI_size_text.text = string.Empty + size_name[Size_now];
        PlayerPrefs.SetInt("size", Size_now);
    }
    /// <summary>
    /// Panel numbers are 0 for the main menu, 1 for the tutorial from page one, 2 for two-player
    /// setup, 3 for the campaign list and 4 for single-player setup. Any other number only plays
    /// the click.
    /// </summary>
    public void ChangeGUI(int num) {
        switch (num) {
            case 0: {
                    GUI_menu.SetActive(true);
                    GUI_tutor.SetActive(false);
                    menu_part_main.SetActive(true);
                    menu_part_1v1.SetActive(false);
                    menu_part_single.SetActive(false);
                    for (int i = 0; i < GUI_tutor_parts.Length; i++) {
                        GUI_tutor_parts[i].SetActive(false);
                    }
                } break;
            case 1: {
                    GUI_menu.SetActive(false);
                    GUI_tutor.SetActive(true);
                    Parts_now = 0;
                    Part(Parts_now);
                } break;
            case 2: {
                    menu_part_main.SetActive(false);
                    menu_part_1v1.SetActive(true);
                    menu_part_diff.SetActive(false);
                    menu_part_single.SetActive(false);
                    single = false;

                    // Entering setup zeroes both sides and deletes their saved keys, so counts
                    // from an earlier setup are gone.
                    for (int i = 0; i < part_1v1_int_en.Length; i++) {
                        part_1v1_int_en[i] = 0;
						PlayerPrefs.DeleteKey("en"+i);
                    }
                    for (int i = 0; i < part_1v1_int_pl.Length; i++) {
                        part_1v1_int_pl[i] = 0;
						PlayerPrefs.DeleteKey("pl"+i);
                    }
                    UpdateCaunt();
                } break;
            case 3: {
                    menu_part_main.SetActive(false);
                    menu_part_1v1.SetActive(false);
                    menu_part_single.SetActive(true);
                    UpdateCompButton();
                } break;
            case 4: {
                    menu_part_1v1.SetActive(true);
                    menu_part_single.SetActive(false);
                    menu_part_diff.SetActive(true);
                    // Makes StartBattle1VS1 load scene 2, reusing the 1v1 panel with the
                    // difficulty panel shown.
                    single = true;

                    for (int i = 0; i < part_1v1_int_en.Length; i++) {
                        part_1v1_int_en[i] = 0;
						PlayerPrefs.DeleteKey("en"+i);
                    }
                    for (int i = 0; i < part_1v1_int_pl.Length; i++) {
                        part_1v1_int_pl[i] = 0;
						PlayerPrefs.DeleteKey("pl"+i);
                    }
                    UpdateCaunt();
                    // Restores the last saved difficulty, which is 0 when "df" was never set.
                    Diff_now = PlayerPrefs.GetInt("df");
                    GUI_diff_text.text = string.Empty + diff_mame[Diff_now];

                } break;
            default: {

                } break;
        }
        PlayAudioClip(click_clip, 1f);
    }
    /// <summary>
    /// Steps forward for 1 and back for 0, staying within the page range. At either end the page
    /// stays put but the click still plays.
    /// </summary>
    public void ChangePart(int i) {
        if (i == 1) {
            if (GUI_tutor_parts.Length > Parts_now + 1) {
                Parts_now++;
                Part(Parts_now);
            }
        } else if (i == 0) {
            if (0 <= Parts_now - 1) {
                Parts_now--;
                Part(Parts_now);
            }
        }
        PlayAudioClip(click_clip, 1f);
    }
    /// <summary>
    /// The counter text reads Parts_now, not num, so callers must set Parts_now first. With
    /// Parts_now at 0 and four pages it shows "Rules 1/4".
    /// </summary>
    public void Part(int num) {
        for (int i = 0; i < GUI_tutor_parts.Length; i++) {
            GUI_tutor_parts[i].SetActive(false);
        }
        GUI_tutor_parts[num].SetActive(true);
        GUI_parts_text.text = string.Empty + tutor_parts_mame[num];
        GUI_count_text.text = "Rules " + (Parts_now + 1) +"/"+ GUI_tutor_parts.Length ;
    }

    /// <summary>
    /// Plays the clip on a temporary object at this menu's position and destroys that object once
    /// the clip's length has passed.
    /// </summary>
    void PlayAudioClip(AudioClip clip, float volume) {
        GameObject audio = new GameObject("One shot audio");
        audio.transform.position = transform.position;
        AudioSource source = audio.AddComponent<AudioSource>();
        source.clip = clip;
        source.volume = volume;
        source.Play();
        Destroy(audio, clip.length);
    }

    void Update() {
        // The Escape (Android back) key always returns to the main menu panel.
        if(Input.GetKeyDown(KeyCode.Escape)) {
            ChangeGUI(0);
        }
    }
}
