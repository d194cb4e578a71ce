/*
 * Manages a three-slot card hand and its UI. The slot arrays hold card ids, and 0 means an empty
 * slot. In two-player mode NextCardTurn swaps which array is live, Cards_3_p or Cards_3_e. Cards
 * are added from start settings, pickups or an ad reward. Select raises a card's image by 15 units
 * and shows its text. Update then applies the selected card to the tapped "Player" or "Enemy"
 * unit, clears the slot and redraws. The reward path runs ReavardCardButton, then the ad's reward
 * callback, WaitAndReward, AddReavardCard and finally AddReavardCards.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Cards : MonoBehaviour {

    Game game_srpt;
    public int[] add_start_cards;
   
    [Space(10)]
    public Sprite[] Cards_sprite;
    public Image[] Cards_GUI;
    public Animation Cards_3_GUI;
    public string[] Cards_str;
    public Text Cards_GUI_str;
    public GameObject Cards_Obj_str;
    public GameObject Cards_Obj_add;
    /// <summary>
    /// Holds the three card ids offered as an ad reward; AddReavardCards copies the chosen one into
    /// the hand.
    /// </summary>
    public int[] add_reaward_cards;
    public Image[] Cards_reaward_GUI;// награда за рекламу
   
    /// <summary>
    /// Cards_3_Now refers to one of the per-player arrays, so writes through it change that
    /// player's hand until NextCardTurn reassigns it.
    /// </summary>
    public int[] Cards_3_p, Cards_3_e, Cards_3_Now;
    


    public bool Player_t;
    public bool Two_player;
    /// <summary>
    /// Cards_sel is the selected slot index (0–2); Sel tells whether a selection exists, because 0
    /// alone cannot mean "none".
    /// </summary>
    public int Cards_sel;
    public bool open, Sel;

    /// <summary>
    /// Stays true until one reward offer has been shown, so each scene gets one ad reward.
    /// </summary>
    public bool AwardCards;

    [Space(10)]
    public AudioClip click_clip;
    public AudioClip cards_clip;
    
    /// <summary>
    /// The reward ad is only offered while some slot is empty; with a full hand the button just
    /// replays the "Show" animation.
    /// </summary>
    public void ReavardCardButton()
    {
        if(AwardCards)
        {
            if (Cards_3_Now[0] == 0 || Cards_3_Now[1] == 0 || Cards_3_Now[2] == 0)
            {
                Ad Ad_srpt = GameObject.Find("ad").GetComponent<Ad>();
                
                Ad_srpt.ShowRewardAd();
                 
            }
            else
            {
                Show(); 
            }
        }
        PlayAudioClip(click_clip, 1f);
    }
    public void AddReavardCard() 
        //  отображение карты для выбора
    {
        Cards_Obj_add.SetActive(true);
        
        // Random.Range with int bounds excludes the maximum, so offers run from 1 to
        // Cards_sprite.Length-1, never the empty id 0.
        add_reaward_cards[0] = UnityEngine.Random.Range(1, Cards_sprite.Length);
      
        add_reaward_cards[1] = UnityEngine.Random.Range(1, Cards_sprite.Length);
     
         add_reaward_cards[2] = UnityEngine.Random.Range(1, Cards_sprite.Length);


        // Open toggles: if the hand panel is already open, this call closes it instead.
        Open();
        
        Cards_reaward_GUI[0].sprite = Cards_sprite[add_reaward_cards[0]];
        Cards_reaward_GUI[0].SetNativeSize();

        Cards_reaward_GUI[1].sprite = Cards_sprite[add_reaward_cards[1]];
        Cards_reaward_GUI[1].SetNativeSize();

        Cards_reaward_GUI[2].sprite = Cards_sprite[add_reaward_cards[2]];
        Cards_reaward_GUI[2].SetNativeSize();
        AwardCards = false;
        
    }

    /// <summary>
    /// c is the offer index 0–2 picked by the player. AddCard fills the first empty slot, and the
    /// offer is discarded if none is free.
    /// </summary>
    public void AddReavardCards(int c)
    // отображение карты для выбора
    {       
        AddCard(add_reaward_cards[c]); 
        PlayAudioClip(click_clip, 1f);
        Cards_Obj_add.SetActive(false);

    }

    

    void Start () {
        game_srpt = GameObject.Find("Point").GetComponent<Game>();
        StartCoroutine(WaitandAdd());
        // Two-player mode is on whenever the Game script on "Point" has AI off.
        Two_player = !game_srpt.AI;
        AwardCards = true;
    }

    /// <summary>
    /// The half-second delay lets other objects start before the configured start cards are added;
    /// zero entries are skipped.
    /// </summary>
    public IEnumerator WaitandAdd()
    {
        yield return new WaitForSeconds(0.5f);
        for(int i =0; i< add_start_cards.Length; i++)
        {
            if (add_start_cards[i] != 0)
            {
                AddCard(add_start_cards[i]);
            }
        }
    }
    public IEnumerator WaitAndReward()
    {
        yield return new WaitForSeconds(1f);
        AddReavardCard(); 
    }
    /// <summary>
    /// Saves the live hand back to the current side's array and switches to the other side's.
    /// Player_t true means the player's hand was live.
    /// </summary>
    public void  NextCardTurn () {
        if(Player_t)
        {
            Cards_3_p = Cards_3_Now;
            Cards_3_Now = Cards_3_e;
            Player_t = false;
        }
        else
        {
            Cards_3_e = Cards_3_Now;
            Cards_3_Now = Cards_3_p;
            Player_t = true;
        }
        UpdateCards();
    }
    /// <summary>
    /// Resetting Cards_sel without clearing Sel assumes nothing is selected while the panel is
    /// closed.
    /// </summary>
    public void Open()
    {
        if(!open)
        {
        Cards_Obj_str.SetActive(false);
        
            Cards_sel = 0;
            Cards_3_GUI.Play("Open");
            open = true;
        }
        else
        {
            Close();
        }
        PlayAudioClip(click_clip, 1f);
    }
    public void Close()
    {
        Cards_3_GUI.Play("Close");
        open = false;
        Cards_Obj_str.SetActive(false);
        
        // Lowers the raised card by the same 15 units Select added, so the image returns to its
        // resting spot.
        if (Sel) {

            RectTransform Sel_transform = Cards_GUI[Cards_sel].rectTransform;
            Sel_transform.position = Sel_transform.position - new Vector3(0, 15, 0); }

        Cards_sel = 0;
        Sel = false;
        
    }
    public void Show()
    {
        Cards_Obj_str.SetActive(false);
        Cards_3_GUI.Play("Show");
        if (Sel) {
            RectTransform Sel_transform = Cards_GUI[Cards_sel].rectTransform;
            Sel_transform.position = Sel_transform.position - new Vector3(0, 15, 0); }
        Cards_sel = 0;
        Sel = false;
    }
    /// <summary>
    /// Ignores empty slots. A first tap raises card c. Tapping the same card again lowers it and
    /// clears the selection. Tapping another card raises c and lowers the old one, so at most one
    /// card is raised at a time.
    /// </summary>
    public void Select(int c )
    {
        if(Cards_3_Now[c] != 0)
        {
        if (!Sel)
        {
            Cards_sel = c;
            Sel = true;

            RectTransform Sel_transform = Cards_GUI[c].rectTransform;
            Sel_transform.position = Sel_transform.position + new Vector3(0, 15, 0);
                Cards_GUI_str.text = string.Empty + Cards_str[Cards_3_Now[c]];
                Cards_Obj_str.SetActive(true);
        }
        else
        {
            if(Cards_sel == c)
            {
                Cards_sel = 0;
                Sel = false;
                RectTransform Sel_transform = Cards_GUI[c].rectTransform;
                Sel_transform.position = Sel_transform.position - new Vector3(0, 15, 0);
                    Cards_Obj_str.SetActive(false);
                }
                else
                {
                    if(Sel)
                    {
                        RectTransform Sel_transform = Cards_GUI[c].rectTransform;
                        Sel_transform.position = Sel_transform.position + new Vector3(0, 15, 0);

                        RectTransform Sel_transform_old = Cards_GUI[Cards_sel].rectTransform;
                        Sel_transform_old.position = Sel_transform_old.position - new Vector3(0, 15, 0);
                        Cards_sel = c;
                        Cards_GUI_str.text = string.Empty + Cards_str[Cards_3_Now[c]];
                        Cards_Obj_str.SetActive(true);
                    }
            }
        }
        }
        PlayAudioClip(click_clip, 1f);

    }
    void Update()
    {
        // Runs only with a selected non-empty card and exactly one new touch. The touch is raycast
        // in 2D from the main camera.
        if (Cards_3_Now[Cards_sel] != 0)
        {
            if (Sel)
            {
                if (Input.touchCount == 1)
                {
                    if (Input.GetTouch(0).phase == TouchPhase.Began)
                    {
                        Touch touch = Input.touches[0];                       
                        Ray ray = Camera.main.ScreenPointToRay(touch.position);
                        RaycastHit2D hit = Physics2D.Raycast(ray.origin, ray.direction, Mathf.Infinity);
                        if (hit)
                        {
                            if (hit.collider.gameObject.tag == "Player" || hit.collider.gameObject.tag == "Enemy")
                            {
                                // In single-player a card can be played only on the player's turn;
                                // in two-player mode it can be played at any time.
                                if (!Two_player && game_srpt.Turn_p || Two_player)
                                {
                            // The hit object must carry a squad component, which applies the card
                            // id as an effect.
                            hit.collider.gameObject.GetComponent<squad>().CardsEff(Cards_3_Now[Cards_sel]);

                            RectTransform Sel_transform = Cards_GUI[Cards_sel].rectTransform;
                            Sel_transform.position = Sel_transform.position - new Vector3(0, 15, 0);

                            Cards_3_Now[Cards_sel] = 0;
                            Cards_sel = 0;
                            Sel = false;
                            
                            Cards_Obj_str.SetActive(false);
                            UpdateCards();
                            PlayAudioClip(cards_clip, 1f);
                                }
                            }
                        }
                    }
                }
                
            }
            
        }
        
    }
    /// <summary>
    /// Fills the first empty slot from left to right. With all three full the new card is dropped,
    /// but the UI still refreshes and plays "Show".
    /// </summary>
    public void AddCardRandom () {
        int Add_Rand = UnityEngine.Random.Range(1, Cards_sprite.Length);
        if (Cards_3_Now[0] == 0)
        {
            Cards_3_Now[0] = Add_Rand;
        }
        else if (Cards_3_Now[1] == 0)
        {
            Cards_3_Now[1] = Add_Rand;
        }
        else if (Cards_3_Now[2] == 0)
        {
            Cards_3_Now[2] = Add_Rand;
        }
        else
        {
            
        }
        UpdateCards();
        Show();
    }
    public void AddCard(int id)
    {
        if (Cards_3_Now[0] == 0)
        {
            Cards_3_Now[0] = id;
        }
        else if (Cards_3_Now[1] == 0)
        {
            Cards_3_Now[1] = id;
        }
        else if (Cards_3_Now[2] == 0)
        {
            Cards_3_Now[2] = id;
        }
        else
        {

        }
        UpdateCards();
        Show();
    }
    /// <summary>
    /// Slot 0 ids draw Cards_sprite[0], the empty-slot image. Cards_GUI needs at least as many
    /// entries as Cards_3_Now. An open panel closes itself once all three slots are empty.
    /// </summary>
    void UpdateCards () {
        for (int i = 0; i < Cards_3_Now.Length; i++)
        {
            Cards_GUI[i].sprite = Cards_sprite[Cards_3_Now[i]];
            Cards_GUI[i].SetNativeSize();
        }
        if (open && Cards_3_Now[0] == 0 && Cards_3_Now[1] == 0 && Cards_3_Now[2] == 0) 
        {
            Close();
        }
    }
    /// <summary>
    /// Plays a clip on a temporary object that destroys itself after clip.length seconds, so
    /// overlapping clicks do not cut each other off.
    /// </summary>
    void PlayAudioClip(AudioClip clip, float volume)
    {
        GameObject audio_game = new GameObject("One shot audio");
        audio_game.transform.position = this.transform.position;
        AudioSource audioSource = (AudioSource)audio_game.AddComponent(typeof(AudioSource));
        audioSource.clip = clip;
        audioSource.volume = volume;
        audioSource.Play();
        Destroy(audio_game, clip.length);
    }
}
