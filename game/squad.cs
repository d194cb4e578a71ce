/*
 * Builds a squad as a formation of soldier sprites, moves it as one physics body when it is
 * flicked, and settles clashes, arrow volleys, shields, card effects and retreat. Force launches
 * the squad; FixedUpdate watches its speed and, once it slows, restores the resting state and
 * hands the turn back to the Game component through EndTurn. Collisions go through
 * OnCollisionEnter2D into Calc_damage, which calls Delete on both squads; Delete shrinks the
 * formation and leads to Retreat or destruction. Add and Delete keep the soldier count, the units
 * list and the collider radius in step. The Player or Enemy tag decides which squads count as
 * opponents, and a squad that is Untagged or in Retreat drops out of every tag check.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class squad : MonoBehaviour
{
    /// <summary>
    /// Set at the end of Start from the object named "Point"; EndTurn starts the next-turn
    /// coroutine on it, and Delete reads its Arena flag and adds score through it.
    /// </summary>
    public Game main_srpt;
    public bool Is_Player;
    /// <summary>
    /// Unit class. Calc_damage reads values 1, 2 and 3 in its matchup table; 2 shields and braces
    /// alongside nearby type 2 allies, and 3 charges through its target on physics layer 12 and
    /// gets a larger collider.
    /// </summary>
    public int type;
    /// <summary>
    /// Number of live soldiers. Add and Delete change it one soldier at a time alongside the units
    /// list, and SpriteSet indexes units up to it, so the two must stay equal.
    /// </summary>
    public int count;
    /// <summary>
    /// Divides the linear drag in every RBset variant, so a larger speed means less drag and a
    /// longer slide; card 2 multiplies it by 1.5 until the squad next comes to rest.
    /// </summary>
    public float speed;
    public bool Costom_X;
    /// <summary>
    /// While true, arrow hits are ignored, FixedUpdate skips all movement handling, and a clash
    /// with this squad only knocks the shield down unless the squad is braced through special_2.
    /// </summary>
    public bool shield;
    public TextMesh banner_text;
    /// <summary>
    /// Marks that Force added 0.5 to buff_defence for charging out of a shield; the stop branch in
    /// FixedUpdate takes the 0.5 back off and clears this flag.
    /// </summary>
    public bool shield_attackBuff;

    [Space(10)]
    public int start_count;
    public float start_range;
    public float start_scale_radius;
    /// <summary>
    /// Upper bound for Add. Once count reaches it, Add only shows "maximum".
    /// </summary>
    public int max_count;
    /// <summary>
    /// Spiral state for Add: together with Change_Side_y it picks the current leg (up, right, down
    /// or left), Side_x and Side_y count steps taken on that leg, and Side_x_need and Side_y_need
    /// give each leg's length.
    /// </summary>
    private bool Change_Side_x;
    private bool Change_Side_y;
    /// <summary>
    /// Position of the next soldier in the spiral, kept between calls to Add; Spawn_Vec_random is
    /// the jitter range used for the next soldier, set across its direction of travel.
    /// </summary>
    public Vector2 Spawn_Vec;
    public Vector2 Spawn_Vec_random;
    /// <summary>
    /// Vertical offset used as the spiral's starting point and subtracted again in CenterUnits, so
    /// the formation sits that far below the squad's origin.
    /// </summary>
    public float y_normalaized_spawn;
    /// <summary>
    /// Card ids applied once through CardsEff at the end of Start, after the formation and the
    /// facing are set.
    /// </summary>
    public int[] constant_baffs_add;
    private int Side_x;
    private int Side_y;
    private int Add_caunt;
    private bool new_add;
    /// <summary>
    /// Strength of the current charge. Force stores it (times 1.5 for a speed-boosted type 1),
    /// OnCollisionEnter2D passes it to Calc_damage, and an ally hit in motion receives it through
    /// Force_support.
    /// </summary>
    private float force;
    /// <summary>
    /// True while the squad is moving as its side's turn action; every path that ends the move
    /// (stopping, a type 3 pass, a loss, a retreat) checks it so that EndTurn runs once and is then
    /// cleared.
    /// </summary>
    public bool turn;
    /// <summary>
    /// Set when an arrow hit reaches Delete; if the squad then retreats, Retreat uses it to make
    /// SurvSoldier skip its waiting coroutine.
    /// </summary>
    private bool Tacke_dmg_arrow;
    /// <summary>
    /// Distance from the centre to just outside the collider, used as the start of the type 1
    /// raycast so that the ray does not hit the squad's own collider; scale_radius records the
    /// radius taken at Start.
    /// </summary>
    public float scale_check;
    public float scale_radius;
    [Space(10)]
    public string name;
    public Sprite type_sprite;
    public Sprite attack_sprite;
    public Sprite shield_sprite;
    public Sprite shield_attack_sprite;
    public Sprite[] die_sprite;
    public Sprite banner_sprite_retreat;
    public Transform sprites;
    public Transform shadow;
    public Transform banner;
    public Transform buff_point;
    public TextMesh text_show;
    [Space(10)]
    public TextMesh dam_text;
    public GameObject[] dust;
    public GameObject buff_support;
    public GameObject buff_shield;
    private float dust_time;
    public GameObject Retr_pref;
    public CircleCollider2D col;
    public Rigidbody2D Rb;
    /// <summary>
    /// Movement flags: active_col means the squad is in a move and deals collision damage,
    /// active_bloc means it has actually moved (or was hit) and may be settled by FixedUpdate, and
    /// active_z means it was struck, which stops it dealing damage back on contact.
    /// </summary>
    public bool active_col;
    public bool active_bloc;
    public bool active_z;

    [Space(10)]
    public bool special_1;
    /// <summary>
    /// Base range of the type 1 ranged check in Force, scaled by twice the force; the ray only
    /// fires at targets more than 9 units away.
    /// </summary>
    public float special_dist_chek;
    public GameObject Throw_obj;
    [Space(10)]
    public bool special_2;
    [Space(10)]
    public bool special_3;
    public bool special_3_FH;
    public bool special_3_end;
    public GameObject FH;
    [Space(10)]
    public bool special_4;
    [Space(10)]
    public bool special_5;
    [Space(10)]
    public AudioClip move_clip;
    public AudioClip shield_clip;
    public AudioClip hit_clip;
    public AudioClip hit_shield_clip;
    public AudioClip throw_clip;
    public AudioClip hit_throw_clip;
    public AudioClip stay_clip;
    [Space(30)]
    public Sprite[] baffs;
    public SpriteRenderer baff_cards;
    public Sprite[] baffs_constant;
    public Transform constant_carnds_point;
    [Space(5)]
    public float old_sdeep;
    [Space(5)]
    public float old_range;
    [Space(5)]
    public GameObject buff_morale;
    [Space(5)]
    public bool thow_deff;
    public GameObject thow_area;
    public GameObject Spawned_area;
    [Space(5)]
    public bool eagerness;
    [Space(5)]
    public bool recreation;
    /// <summary>
    /// Current facing, +1 or -1, stored by Xset and used as the start facing when Costom_X is set.
    /// </summary>
    public int X = 1;
    [Space(10)]
    public float buff_defence = 1;
    public float buff_attack = 1;
    /// <summary>
    /// Retreat threshold: Delete untags the squad once count minus the loss would be at or below
    /// it, and calls Retreat once count falls there. Card 4 raises it by 1 for type 3 and by 2 for
    /// other types.
    /// </summary>
    public int start_count_retreat = 5;
    /// <summary>
    /// Divisor for the sideways jitter in the spiral: with a step of 0.2, each soldier can move up
    /// to about 0.133 across its leg.
    /// </summary>
    float Change_Side_scaler = 1.5f;
    int Side_x_need = 1;
    int Side_y_need = 1;
    /// <summary>
    /// Soldier objects, parented under sprites, in creation order; Delete removes from the end and
    /// ThrowSame fires from the first half.
    /// </summary>
    List<GameObject> units = new List<GameObject>();
    /// <summary>
    /// Constant-card sprites from card 7; its length gives each new card's name, downward offset
    /// and sorting order.
    /// </summary>
    List<SpriteRenderer> constants_list = new List<SpriteRenderer>();
    void Start()
    {
        // Sets the sprite holder's local z to the squad's world y so that depth follows vertical
        // position; FixedUpdate repeats this while the body is awake.
        sprites.transform.localPosition = new Vector3(0, 0, transform.position.y);
        // Add runs before the radius is read because it sets col.radius from the soldier count; it
        // also builds the first spiral, since new_add is still false.
        Add(start_count);
        // Overrides the value Add just set (radius plus 0.1) with radius plus 0.05, so at start
        // scale_radius minus scale_check is -0.05 in the type 1 range formula.
        scale_check = col.radius + 0.05f;
        scale_radius = col.radius;
        // Without Costom_X, enemy squads face left (-1) and player squads keep their prefab
        // facing; with it, X from the inspector is used.
        if (!Costom_X)
        {
            if (!Is_Player)
            {
                Xset(-1);
            }
        }
        else
        {
            Xset(X);
        }
        gameObject.name = "Squad_" + name;
        // Starts with the heavy resting drag and mass; Add skips this on its first call because
        // new_add was still false.
        RBsetStay();
        if (constant_baffs_add.Length >= 1)
        {
            for (int i = 0; i < constant_baffs_add.Length; i++)
            {
                CardsEff(constant_baffs_add[i]);
            }
        }

        // Until this runs, EndTurn and the Arena check in Delete cannot reach the Game component.
        main_srpt = GameObject.Find("Point").GetComponent<Game>();
    }
    /// <summary>
    /// Each physics step runs the card 5 volley check, keeps the depth in step with movement, and
    /// while moving (and not shielded) spawns dust, detects the stop and tracks a type 3
    /// pass-through.
    /// </summary>
    private void FixedUpdate()
    {
        if (thow_deff)
        {
            // Takes the first collider in range whose tag is the opposing side; the volley uses
            // this squad's count, and the card is used up by the break.
            Collider2D[] hitColliders = (Physics2D.OverlapCircleAll(transform.position, 10));
            for (int r = 0; r < hitColliders.Length; r++)
            {
                if (Is_Player)
                {
                    if (hitColliders[r].gameObject.tag == "Enemy")
                    {
                        squad enemy = hitColliders[r].gameObject.GetComponent<squad>();
                        enemy.Take_damage_arrow(count);
                        Vector3 touchPos;
                        touchPos.y = enemy.transform.position.y - transform.position.y;
                        touchPos.x = enemy.transform.position.x - transform.position.x;
                        // Получаем текущие координаты для расчета вектора движения
                        Vector3 moveVect = new Vector3(touchPos.x, touchPos.y, 0);
                        ThrowSame(moveVect.normalized, enemy.transform, Vector3.Distance(transform.position, enemy.transform.position));
                        if (Spawned_area != null)
                        {
                            Destroy(Spawned_area);
                        }
                        thow_deff = false;
                        break;
                    }
                }
                else
                {
                    if (hitColliders[r].gameObject.tag == "Player")
                    {
                        squad enemy = hitColliders[r].gameObject.GetComponent<squad>();
                        enemy.Take_damage_arrow(count);
                        Vector3 touchPos;
                        touchPos.y = enemy.transform.position.y - transform.position.y;
                        touchPos.x = enemy.transform.position.x - transform.position.x;
                        // Получаем текущие координаты для расчета вектора движения
                        Vector3 moveVect = new Vector3(touchPos.x, touchPos.y, 0);
                        ThrowSame(moveVect.normalized, enemy.transform, Vector3.Distance(transform.position, enemy.transform.position));
                        if (Spawned_area != null)
                        {
                            Destroy(Spawned_area);
                        }
                        thow_deff = false;
                        break;
                    }
                }
            }
        }

        // Depth only needs updating while the body can move; a sleeping body keeps its position.
        if (!Rb.IsSleeping())
        {
            sprites.transform.localPosition = new Vector3(0, 0, transform.position.y);
        }
        if (active_col && !shield)
        {
            // Speed at the body's own position; above 0.0001 the squad counts as moving, which
            // allows the stop branch below to run.
            float vel = Rb.GetRelativePointVelocity(transform.position).magnitude; //смотрим скорость
            if (vel >= 0.0001f)
            {
                active_bloc = true;
                if (vel >= 1)
                {
                    dust_time += Time.deltaTime;
                    // Dust interval shrinks with speed: at vel 4 a puff spawns every 0.5 s, at vel
                    // 1 every 2 s. In FixedUpdate, Time.deltaTime returns the fixed step.
                    if (dust_time >= 2 / vel)
                    {
                        Instantiate(dust[Random.Range(0, dust.Length)], transform.position, transform.rotation);
                        dust_time = 0f;
                    }
                }
            }
            // Stop branch: once a moving squad slows to 0.1 or less, it drops the
            // charge-from-shield bonus, returns to the idle sprite and heavy resting physics,
            // sleeps the body, clears the move flags and ends the turn if this was the turn move.
            if (active_bloc && vel <= 0.1f)
            {
                if (shield_attackBuff)
                {
                    BuffAdd(0, -0.5f);
                    shield_attackBuff = false;
                }
                SpriteSet(type_sprite);
                RBsetStay();
                Rb.Sleep();
                active_bloc = false;
                special_1 = false;
                active_z = false;
                active_col = false;
                PlayAudioClip(stay_clip, 0.6f);
                if (turn)
                {
                    EndTurn();
                    turn = false;
                }
                sprites.transform.localPosition = new Vector3(0, 0, transform.position.y);
                dust_time = 0;
                //speed
                if (old_sdeep != 0)
                {
                    speed = old_sdeep;
                    old_sdeep = 0;
                    baff_cards.gameObject.SetActive(false);
                }
                // A type 3 squad that stops while still overlapping its target strikes it at force
                // 0.5 and takes normal losses, since special is false, then leaves layer 12.
                if (special_3)
                {
                    if (FH != null)
                    {
                        Calc_damage(0.5f, FH, transform.position, false);
                    }
                    sprites.transform.localPosition = new Vector3(0, 0, transform.position.y);
                    special_3 = false;
                    special_3_end = false;
                    special_3_FH = false;
                    gameObject.layer = 0;
                }
            }
            // Type 3 pass-through: first catch an opposing squad overlapping the collider, then
            // wait for it to stop overlapping and strike it then.
            if (special_3)
            {
                Collider2D[] hitColliders = (Physics2D.OverlapCircleAll(transform.position, col.radius));
                if (!special_3_FH)
                {
                    for (int r = 0; r < hitColliders.Length; r++)
                    {
                        if (Is_Player)
                        {
                            if (hitColliders[r].gameObject.tag == "Enemy")
                            {
                                special_3_FH = true;
                                FH = hitColliders[r].gameObject;
                                break;
                            }
                        }
                        else
                        {
                            if (hitColliders[r].gameObject.tag == "Player")
                            {
                                special_3_FH = true;
                                FH = hitColliders[r].gameObject;
                                break;
                            }
                        }
                    }
                }
                else
                {
                    // special_3_end becomes true only if at least one collider overlaps and none
                    // is FH; the squad's own collider, if in the results, keeps the list
                    // non-empty.
                    for (int r = 0; r < hitColliders.Length; r++)
                    {
                        special_3_end = true;
                        if (hitColliders[r].gameObject == FH)
                        {
                            special_3_end = false;
                            break;
                        }
                    }
                    if (special_3_end)
                    {
                        // Passing through deals damage at force 0.5 with special set, so this
                        // squad loses no soldiers, and the move ends as a turn move here instead
                        // of waiting for the stop branch.
                        Calc_damage(0.5f, FH, transform.position, true);

                        special_3 = false;
                        special_3_end = false;
                        special_3_FH = false;
                        gameObject.layer = 0;
                        PlayAudioClip(stay_clip, 0.6f);
                        if (turn)
                        {
                            EndTurn();
                            turn = false;
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// Resting physics. 1 / count is integer division, so it adds 1 only when count is 1. Example
    /// with speed 2 and count 40: drag = 25 / 2 = 12.5 and mass = 2.5 + 40 / 85 ≈ 2.97.
    /// </summary>
    public void RBsetStay()
    {
        Rb.drag = (25 + 1 / (count)) / speed;
        Rb.mass = 2.5f + (count) / 85f;
    }
    /// <summary>
    /// Moving physics, based on start_count instead of count. With speed 2 and start_count 40: drag
    /// = 9 / 2 = 4.5 and mass = 0.3 + 40 / 85 ≈ 0.77, so a launched squad is far lighter and slides
    /// further.
    /// </summary>
    public void RBset()
    {
        Rb.drag = (9 + 1 / (start_count)) / (speed);
        Rb.mass = 0.3f + (start_count) / 85f;
    }
    /// <summary>
    /// Shielded physics: slightly more drag and mass than the resting profile (26 and 2.6 in place
    /// of 25 and 2.5).
    /// </summary>
    public void RBsetShield()
    {
        Rb.drag = (26 + 1 / (count)) / speed;
        Rb.mass = 2.6f + (count) / 85f;
    }
    /// <summary>
    /// Hands control back to the Game component by starting its next-turn coroutine; callers also
    /// clear turn so the same move cannot end the turn twice.
    /// </summary>
    public void EndTurn()
    {
        print("EndTurn");
        turn = false;
        main_srpt.StartCoroutine(main_srpt.WairNextTurn());
    }
    /// <summary>
    /// Flips the soldier sprites by the sign of x; the banner is flipped only for negative x and
    /// otherwise reset to (1, 1, 1).
    /// </summary>
    public void Xset(int x)
    {
        sprites.transform.localScale = new Vector3(x, 1, 1);
        X = x;
        if (X < 0)
        {
            banner.transform.localScale = new Vector3(x, 1, 1);
        }
        else
        {
            banner.transform.localScale = new Vector3(1, 1, 1);
        }
    }
    /// <summary>
    /// Run at turn end: card 6 (eagerness) and type 4 squads counter-charge the first opposing
    /// squad within 8.3, and type 5 squads volley at one within 20.
    /// </summary>
    public void EndTurnCheck()
    {
        if ((special_4)||(eagerness))
        {
            // Takes the first opposing squad within 8.3, braces (special_2), switches to moving
            // physics with force 0.5, and aims at where the target is heading: its offset plus
            // twice its normalized velocity. The launch waits 0.2 s and is not a turn move, so
            // stopping does not end a turn.
            Collider2D[] hitColliders = (Physics2D.OverlapCircleAll(transform.position, 8.3f));
            for (int r = 0; r < hitColliders.Length; r++)
            {
                if (Is_Player)
                {
                    if (hitColliders[r].gameObject.tag == "Enemy")
                    {
                        special_2 = true;
                        RBset();
                        force = 0.5f;
                        shield = false;
                        active_col = true;
                        active_bloc = false;
                        Rigidbody2D enemy_Rb = hitColliders[r].gameObject.GetComponent<Rigidbody2D>();
                        Vector3 enemy_Rb_vel = enemy_Rb.GetRelativePointVelocity(enemy_Rb.transform.position).normalized;
                        print(enemy_Rb_vel);
                        Vector3 touchPos;
                        touchPos.y = enemy_Rb.transform.position.y - transform.position.y;
                        touchPos.x = enemy_Rb.transform.position.x - transform.position.x;
                        Vector3 moveVect = new Vector3(touchPos.x, touchPos.y, 0) + enemy_Rb_vel * 2;
                        StartCoroutine(WaitAndForce(0.2f, moveVect.normalized, 0, false));
                        if (eagerness)
                        {
                            eagerness = false;
                            baff_cards.gameObject.SetActive(false);
                            gameObject.name = "Squad_" + name;
                        }
                        break;
                    }
                }
                else
                {
                    if (hitColliders[r].gameObject.tag == "Player")
                    {
                        special_2 = true;
                        RBset();
                        force = 0.5f;
                        shield = false;
                        active_col = true;
                        active_bloc = false;
                        Rigidbody2D enemy_Rb = hitColliders[r].gameObject.GetComponent<Rigidbody2D>();
                        Vector3 enemy_Rb_vel = enemy_Rb.GetRelativePointVelocity(enemy_Rb.transform.position).normalized;
                        print(enemy_Rb_vel);
                        Vector3 touchPos;
                        touchPos.y = enemy_Rb.transform.position.y - transform.position.y;
                        touchPos.x = enemy_Rb.transform.position.x - transform.position.x;
                        Vector3 moveVect = new Vector3(touchPos.x, touchPos.y, 0) + enemy_Rb_vel * 2;
                        StartCoroutine(WaitAndForce(0.2f, moveVect.normalized, 0, false));
                        if (eagerness)
                        {
                            eagerness = false;
                            baff_cards.gameObject.SetActive(false);
                            gameObject.name = "Squad_" + name;
                        }
                        break;
                    }
                }
            }
        }
        // Type 5 volley: damages the first opposing squad within 20 by arrow rules, fires
        // projectiles at it and turns to face it.
        if (special_5)
        {
            Collider2D[] hitColliders = (Physics2D.OverlapCircleAll(transform.position, 20));
            for (int r = 0; r < hitColliders.Length; r++)
            {
                if (Is_Player)
                {
                    if (hitColliders[r].gameObject.tag == "Enemy")
                    {
                        squad enemy = hitColliders[r].gameObject.GetComponent<squad>();
                        enemy.Take_damage_arrow(count);
                        Vector3 touchPos;
                        touchPos.y = enemy.transform.position.y - transform.position.y;
                        touchPos.x = enemy.transform.position.x - transform.position.x;
                        // Получаем текущие координаты для расчета вектора движения
                        Vector3 moveVect = new Vector3(touchPos.x, touchPos.y, 0);
                        ThrowSame(moveVect.normalized, enemy.transform, Vector3.Distance(transform.position, enemy.transform.position));
                        // Не забываем отразить спрайт
                        if (touchPos.x > 0)
                        {
                            Xset(1);
                        }
                        else
                        {
                            Xset(-1);
                        }
                        break;
                    }
                }
                else
                {
                    if (hitColliders[r].gameObject.tag == "Player")
                    {
                        squad enemy = hitColliders[r].gameObject.GetComponent<squad>();
                        enemy.Take_damage_arrow(count);
                        Vector3 touchPos;
                        touchPos.y = enemy.transform.position.y - transform.position.y;
                        touchPos.x = enemy.transform.position.x - transform.position.x;
                        // Получаем текущие координаты для расчета вектора движения
                        Vector3 moveVect = new Vector3(touchPos.x, touchPos.y, 0);
                        ThrowSame(moveVect.normalized, enemy.transform, Vector3.Distance(transform.position, enemy.transform.position));
                        // Не забываем отразить спрайт
                        if (touchPos.x > 0)
                        {
                            Xset(1);
                        }
                        else
                        {
                            Xset(-1);
                        }
                        break;
                    }
                }
            }
        }
    }
    /// <summary>
    /// Card 7 healing: adds one soldier, capped by max_count, each time this runs.
    /// </summary>
    public void EndSideTurnCheck()
    {
        if (recreation)
        {
            Add(1);
            PlayAudioClip(stay_clip, 0.5f);
        }
    }

    /// <summary>
    /// Launches the squad in direction vect with strength x, but only when it is not already
    /// moving. It sets the charge sprite, switches to moving physics, drops the shield and any
    /// unused card 5, then schedules the impulse through WaitAndForce as a turn move.
    /// </summary>
    public void Force(float x, Vector3 vect) //тык и провер
    {
        if (!active_col)
        {
            force = x;
            active_col = true;
            active_bloc = false;
            // Charging out of a shield gives +0.5 defence for this move; FixedUpdate removes it at
            // the stop.
            if (shield)
            {
                BuffAdd(0, 0.5f);
                shield_attackBuff = true;
                SpriteSet(shield_attack_sprite);
            }
            else
            {
                SpriteSet(attack_sprite);
            }
            // A type 2 squad loses its bracing when it attacks.
            if (type == 2)
            {
                special_2 = false;
            }
            RBset();
            shield = false;
            if (thow_deff)
            {
                thow_deff = false;
                baff_cards.gameObject.SetActive(false);
                if (Spawned_area != null)
                {
                    Destroy(Spawned_area);
                }
            }
            // Type 1 ranged check. Example with special_dist_chek 20, a radius gap of -0.05 and
            // force 1: checkDist = 19.95 × 2 = 39.9. A hit more than 9 away on an opposing squad
            // takes arrow damage, gets projectiles and delays the launch to 0.3 s; any other
            // result launches after 0.1 s.
            if (type == 1)
            {
                if (old_sdeep != 0)
                {
                    // The card 2 boost raises the stored force, which lengthens the ray and later
                    // collision damage; the impulse in WaitAndForce still uses x.
                    force = force * 1.5f;
                }
                float checkDist = (special_dist_chek + (scale_radius - scale_check)) * (force * 2);
                RaycastHit2D hit = Physics2D.Raycast(transform.position + vect * scale_check, vect, checkDist);
                if (hit)
                {
                    if (hit.distance > 9)
                    {
                        if (Is_Player)
                        {
                            if (hit.collider.gameObject.tag == "Enemy")
                            {
                                hit.collider.gameObject.SendMessage("Take_damage_arrow", count);
                                StartCoroutine(WaitAndForce(x, vect, 0.3f, true));
                                ThrowSame(vect, hit.collider.transform, hit.distance);
                            }
                            else
                            {
                                StartCoroutine(WaitAndForce(x, vect, 0.1f,true));
                            }
                        }
                        else
                        {
                            if (hit.collider.gameObject.tag == "Player")
                            {
                                hit.collider.gameObject.SendMessage("Take_damage_arrow", count);
                                StartCoroutine(WaitAndForce(x, vect, 0.3f, true));
                                ThrowSame(vect, hit.collider.transform, hit.distance);
                            }
                            else
                            {
                                StartCoroutine(WaitAndForce(x, vect, 0.1f,true));
                            }
                        }
                    }
                    else
                    {
                        StartCoroutine(WaitAndForce(x, vect, 0.1f,true));
                    }
                }
                else
                {
                    StartCoroutine(WaitAndForce(x, vect, 0.1f,true));
                }
            }
            else
            {
                StartCoroutine(WaitAndForce(x, vect, 0.1f,true));
            }
            // Type 3 switches to layer 12 for the charge and starts a pass-through with no target
            // yet; FixedUpdate puts it back on layer 0 when the pass ends.
            if (type == 3)
            {
                gameObject.layer = 12;
                special_3 = true;
                FH = null;
            }
        }
    }
    /// <summary>
    /// Shield is cleared again here because the launch may come after a delay; turn_move marks this as
    /// the player's turn move so stopping ends the turn.
    /// </summary>
    public IEnumerator WaitAndForce(float x, Vector3 vect, float wait,bool turn_move)
    {
        shield = false;
        yield return new WaitForSeconds(wait);
        if (turn_move)
        {
            turn = true;
        }
        // The impulse is vect × x × 10000; for example x = 0.5 pushes with 5000 along the unit
        // vector.
        Rb.AddForce(vect * x * 10000);
        PlayAudioClip(move_clip, 0.7f);
    }

    /// <summary>
    /// Called on a squad that has just been struck: active_z stops its own OnCollisionEnter2D from
    /// dealing damage back, and active_bloc lets FixedUpdate settle it once it stops.
    /// </summary>
    public void Force_Damage()
    {
        active_col = true;
        active_bloc = true;
        active_z = true;
    }

    /// <summary>
    /// Called by SendMessage when a moving ally bumps this squad; an unshielded squad becomes a
    /// moving one with moving physics and deals collision damage itself, while a shielded one stays
    /// inactive.
    /// </summary>
    public void Force_support(float x)
    {
        if (!shield)
        {
            active_col = true;
            active_bloc = true;
            SpriteSet(attack_sprite);
            RBset();
        }
        else
        {
            active_col = false;
            active_bloc = false;
        }
    }

    /// <summary>
    /// Stops treating the squad as moving and removes the "select" marker children from the shadow.
    /// </summary>
    public void Colset()
    {
        active_col = false;
        active_bloc = false;
        // Destroy takes effect at the end of the frame, so removing children while iterating the
        // transform does not change this loop.
        foreach (Transform child in shadow)
        {
            if (child.gameObject.name == "select")
            {
                Destroy(child.gameObject);
            }
        }
    }

    /// <summary>
    /// Shields the squad and switches to shielded physics. A type 2 squad also braces and shields
    /// each unshielded type 2 ally on the same tag within 9; the chain ends because shield is set
    /// before the scan. With once, the shield is the whole turn move and ends the turn at once.
    /// </summary>
    public void Shield(bool once)
    {
        shield = true;
        SpriteSet(shield_sprite);
        GameObject sh_p = Instantiate(buff_shield, buff_point.position, buff_point.rotation);
        sh_p.transform.parent = buff_point;
        RBsetShield();
        if (type == 2)
        {
            special_2 = true;
            Collider2D[] hitColliders = (Physics2D.OverlapCircleAll(transform.position, 9));
            for (int r = 0; r < hitColliders.Length; r++)
            {
                if (hitColliders[r].gameObject.tag == tag)
                {
                    squad ally = hitColliders[r].gameObject.GetComponent<squad>();
                    if (!ally.shield)
                    {
                        if (ally.type == 2)
                        {
                            ally.Shield(false);
                        }
                    }
                }
            }
        }
        PlayAudioClip(shield_clip, 1);
        if (once)
        {
            EndTurn();
            turn = false;
        }
    }
    /// <summary>
    /// Card 3: shields this squad and each unshielded same-tag ally within 9 of any type; type 2
    /// allies then chain on through their own Shield call.
    /// </summary>
    public void Shield_card3()
    {
        shield = true;
        SpriteSet(shield_sprite);
        GameObject sh_p = Instantiate(buff_shield, buff_point.position, buff_point.rotation);
        sh_p.transform.parent = buff_point;
        RBsetShield();
        Collider2D[] hitColliders = (Physics2D.OverlapCircleAll(transform.position, 9));
        for (int r = 0; r < hitColliders.Length; r++)
        {
            if (hitColliders[r].gameObject.tag == tag)
            {
                squad ally = hitColliders[r].gameObject.GetComponent<squad>();
                if (!ally.shield)
                {
                    ally.Shield(false);
                }
            }
        }
        PlayAudioClip(shield_clip, 1);
    }

    /// <summary>
    /// Clears the shield and chooses moving or resting physics from active_bloc; a type 2 squad
    /// also loses its bracing.
    /// </summary>
    public void Shield_off()
    {
        SpriteSet(type_sprite);
        shield = false;
        if (active_bloc)
        {
            RBset();
        }
        else
        {
            RBsetStay();
        }
        if (type == 2)
        {
            special_2 = false;
        }
        PlayAudioClip(hit_shield_clip, 0.6f);
    }

    public void BuffAdd(float a, float s)
    {
        buff_attack += a;
        buff_defence += s;
    }
    public void BuffSet(float a, float s)
    {
        buff_attack = a;
        buff_defence = s;
    }
    /// <summary>
    /// Fires one projectile for each soldier in the first half of units (7 soldiers give 3),
    /// starting 6 units ahead along v at z 0, with a target l further along v from that point.
    /// </summary>
    public void ThrowSame(Vector2 v, Transform t, float l)
    {
        for (int r = 0; r < units.Count / 2; r++)
        {
            GameObject obj = Instantiate(Throw_obj, ((units[r].transform.position) + (Vector3)v * 6), 
                                         transform.rotation);
            Throw script_Throw;
            script_Throw = obj.GetComponent<Throw>();
            script_Throw.vec = v;
            obj.transform.position = new Vector3(obj.transform.position.x, obj.transform.position.y, 0);
            script_Throw.target = (Vector2)obj.transform.position + v * (l);
            obj.transform.LookAt(script_Throw.target);
        }
        // A volley uses up card 5 the same way a launch does.
        if (thow_deff)
        {
            thow_deff = false;
            baff_cards.gameObject.SetActive(false);
            if (Spawned_area != null)
            {
                Destroy(Spawned_area);
            }
        }
        PlayAudioClip(throw_clip, 1);
    }
    /// <summary>
    /// Only a moving, unstruck squad acts on contact: an opposing squad is damaged at the first
    /// contact point, and a same-side squad is passed the force through Force_support.
    /// </summary>
    void OnCollisionEnter2D(Collision2D coll)
    {
        if (active_col)
        {
            if (!active_z)
            {
                if (Is_Player)
                {
                    if (coll.gameObject.tag == "Enemy")
                    {
                        Calc_damage(force, coll.gameObject, coll.contacts[0].point, false);
                    }
                    else
                    {
                        if (coll.gameObject.tag == "Player")
                        {
                            coll.gameObject.SendMessage("Force_support", force);
                        }
                    }
                }
                else
                {
                    if (coll.gameObject.tag == "Player")
                    {
                        Calc_damage(force, coll.gameObject, coll.contacts[0].point, false);
                    }
                    else
                    {
                        if (coll.gameObject.tag == "Enemy")
                        {
                            coll.gameObject.SendMessage("Force_support", force);
                        }
                    }
                }
            }
        }
    }
    public void DebAI()
    {
        Debug.Log("ходит он " + gameObject, gameObject);
    }
    /// <summary>
    /// Swaps every soldier's sprite; it indexes units up to count, so it relies on the two staying
    /// equal.
    /// </summary>
    private void SpriteSet(Sprite sprite)
    {
        for (int r = 0; r < count; r++)
        {
            units[r].GetComponent<SpriteRenderer>().sprite = sprite;
        }
    }

    /// <summary>
    /// Arrow hit, ignored while shielded. The float-to-int cast truncates: type 3 loses 0 or 1
    /// soldier, other types 1 or 2. The argument c is not used in the loss.
    /// </summary>
    public void Take_damage_arrow(float c)
    {
        print("Take_damage_arrow");
        if (!shield)
        {
            Tacke_dmg_arrow = true;
            if (type == 3)
            {
                Delete((int)Random.Range(0.4f, 1.7f));
            }
            else
            {
                Delete((int)Random.Range(1, 2.7f));
            }
            PlayAudioClip(hit_throw_clip, 0.6f);
        }
    }

    /// <summary>
    /// Resolves a clash: loss_rate scales losses to this squad, enemy_loss_rate scales losses to the
    /// target. A shield blocks unless the target is braced via special_2, in which case the hit
    /// only knocks the shield down.
    /// </summary>
    public void Calc_damage(float c, GameObject target, Vector2 point, bool special)
    {
        // Marks the target as struck before anything else, so its own collision handler does not
        // deal damage back.
        squad enemy = target.GetComponent<squad>();
        enemy.Force_Damage();
        if ((!enemy.shield) || (enemy.shield && enemy.special_2))
        {
            float loss_rate = 1;
            float enemy_loss_rate = 1;
            int losses;
            int enemy_losses;
            int enemy_type = enemy.type;
            int enemy_count = enemy.count;
            
            print("force " + c);
            // Matchup table: a mirror match loses 0.5 each way (0.3 for type 3). Type 1 beats 3
            // (1.3 to 0.05), type 2 holds against 1 (1 to 0.7), type 3 trades badly with 2 (1.3 to
            // 1) but beats 1 (0.05 to 1.3).
            if (enemy_type == type)
            {
                if(type == 3)
                {
                    loss_rate = 0.3f;
                    enemy_loss_rate = 0.3f;
                }
                else
                {
                    loss_rate = 0.5f;
                    enemy_loss_rate = 0.5f;
                }
            }
            else
            {
                if (type == 1)
                {
                    if(enemy_type == 2)
                    {
                        loss_rate = 0.7f;
                        enemy_loss_rate = 1f;
                    }
                    else
                    {
                        loss_rate = 1.3f;
                        enemy_loss_rate = 0.05f;
                    }
                    
                }
                if(type == 2)
                {
                    if(enemy_type == 1)
                    {
                        loss_rate = 1f;
                        enemy_loss_rate = 0.7f;
                    }
                    else
                    {
                        loss_rate = 1f;
                        enemy_loss_rate = 0.2f;
                    }
                }
                if(type == 3)
                {
                    if(enemy_type == 2)
                    {
                        loss_rate = 1.3f;
                        enemy_loss_rate = 1f;
                    }
                    else
                    {
                        loss_rate = 0.05f;
                        enemy_loss_rate = 1.3f;
                    }
                }
            }
            // The larger squad deals more: with 40 against 20 the target's rate grows by (1 −
            // 20/40) / 3.9 ≈ 0.128; with 20 against 40 it is this squad's own rate that grows by
            // the same amount.
            if (count > enemy_count)
            { enemy_loss_rate = enemy_loss_rate + (1f - (float)enemy_count / count) / 3.9f; }
            else if (count < enemy_count)
            {
                loss_rate = loss_rate + (1f - (float)count / enemy_count) / 3.9f;
            }
            // Normal hit: e.g. force 1, enemy_loss_rate 0.5, buff_attack 1 gives 5 target losses;
            // this squad's losses are roughly 6 to 10 times loss_rate, reduced by the target's
            // buff_defence.
            if (!enemy.special_2)
            {
                // Own losses scale by 0.9 plus a random part times buff_defence: at 1 the factor
                // is 0.6 to 1.0, at 1.5 it is 0.45 to 1.05. Target losses have no random part;
                // results are truncated toward zero.
                losses = (int)(c * 10 * loss_rate * (0.9f + (Random.Range(-0.3f, 0.1f) * buff_defence)));
                enemy_losses = (int)(c * 10 * enemy_loss_rate * buff_attack);
            }
            else
            {
                // Against a braced target, a normal attacker loses soldiers with only a small
                // random spread and deals none, while a type 3 pass-through trades nothing; the
                // target's Delete call still uses up its bracing.
                if (!special_3)
                {
                    losses = (int)(c * 10 * loss_rate * (0.9f + (Random.Range(-0.3f, 0.2f) * buff_defence * 0.3f)));
                    enemy_losses = 0;
                }
                else
                {
                    losses = 0;
                    enemy_losses = 0;
                }
            }
            // special is the pass-through strike: this squad loses no soldiers, and its own Delete
            // is skipped below.
            if (special)
            {
                losses = 0;
            }
            print("player damage " + losses);
            print("enemy damage " + enemy_losses);
            if (enemy_losses + losses > 0)
            {
                // One corpse decal per lost soldier on either side, scattered within 1.5 of the
                // contact point, with z set to y, a random flip and alpha lowered by 0.4, under
                // the object named "Dies".
                for (int i = 0; i < (enemy_losses + losses); i++)
                {
                    GameObject corpse = new GameObject("die");
                    corpse.transform.position = point +
                    new Vector2(Random.Range(-1.5f, 1.5f), Random.Range(-1.5f, 1.5f));
                    corpse.transform.position = new Vector3(corpse.transform.position.x, corpse.transform.position.y,
               corpse.transform.position.y);
                    corpse.transform.parent = GameObject.Find("Dies").transform;
                    if (Random.Range(0, 100) > 50) 
                    {
                        corpse.transform.localScale = new Vector2(1, 1);
                    }
                    else
                    {
                        corpse.transform.localScale = new Vector2(-1, 1);
                    }
                    SpriteRenderer srDie = corpse.AddComponent<SpriteRenderer>();
                    corpse.AddComponent<DestroyDecal>().source = srDie;
                    srDie.sprite = die_sprite[Random.Range(0 , die_sprite.Length)];
                    srDie.color += new Color(0, 0, 0, -0.4f);
                }
                PlayAudioClip(hit_clip, 1f);
            }
            enemy.Delete(enemy_losses);
            if (!special)
            {
                Delete(losses);
            }
            
        }
        else
        {
            enemy.Shield_off();
        }
    }
    /// <summary>
    /// Removes c soldiers from the end of the formation, then resizes the collider, banner and
    /// shadow, shows the loss, and destroys, reweights or retreats the squad. A braced squad
    /// instead ignores the whole hit and only loses its bracing and shield.
    /// </summary>
    public void Delete(int c)
    {
        if (!special_2)
        {
            if (shield)
            {
                Shield_off();
            }
            // Checked before removal: once the loss would reach the retreat threshold the squad is
            // untagged, so no squad treats it as an opponent any more. On the arena, an enemy
            // squad gives 100 score at this point.
            if (((count - c) <= (start_count_retreat)))
            {
                tag = "Untagged";
                if (main_srpt.Arena && !Is_Player)
                {
                    main_srpt.AddScore(100);
                }
            }
            // A loss that wipes out the squad also ends the turn if it was on its move, since the
            // stop branch would no longer run.
            if ((count - c) <= 0)
            {
                tag = "Untagged";
                if (turn)
                {
                    EndTurn();
                    turn = false;
                }
            }
            // Removes from the end of units and stops at zero, so a loss larger than count cannot
            // run past the list.
            for (int i = 0; i < c; i++)
            {
                GameObject soldier = units[units.Count - 1].gameObject;
                units.Remove(soldier);
                Destroy(soldier);
                count = count - 1;
                if (count <= 0)
                {
                    break;
                }
            }
            // Переносим "кружок под значком" к значку
            if (count > start_count_retreat)
            {

                if (type == 3)
                {
                    col.radius = 2.4f + (start_scale_radius * count);
                }
                else
                {
                    col.radius = 1.2f + (start_scale_radius * count);
                }
                banner.localPosition = new Vector3(0, start_scale_radius - 0.04f, 0);
                shadow.localScale = new Vector3(col.radius, col.radius, 1);
                banner.localPosition = new Vector3(0, (start_scale_radius - 0.04f) * count, 0);
                shadow.localScale = new Vector3(col.radius, col.radius, 1);
            }
            else
            {
                col.radius = 1 + (start_count_retreat * start_scale_radius);
                banner.localPosition -= new Vector3(0, start_scale_radius - 0.04f, 0);
                shadow.localScale = new Vector3(col.radius, col.radius, 1);
            }
            // Создаем объект с текстом потери
            GameObject loss_text = Instantiate(dam_text.gameObject, buff_point.transform.position 
                + new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f),0), buff_point.transform.rotation);
            // Shows the requested loss c, which can be larger than the soldiers actually removed.
            loss_text.GetComponent<TextMesh>().text = "-" + c;

            if (count <= 0)
            {
                tag = "Untagged";
                // The short delay lets this frame's loss text, sound and corpses start before the
                // squad is removed.
                Destroy(gameObject, 0.1f);
            }
            else
            {
                if (active_bloc)
                {
                    RBset();
                }
                else
                {
                    RBsetStay();
                }
                CenterUnits();
                banner_text.text = string.Empty + count;
                // Falling to the threshold hands the squad to Retreat, which removes this
                // component; above it the arrow marker is cleared.
                if (count <= (start_count_retreat))
                {
                    Retreat();
                }
                else
                {
                    Tacke_dmg_arrow = false;
                }
            }
        }
        else
        {
            special_2 = false;
            if (shield)
            {
                Shield_off();
            }
        }
    }
    /// <summary>
    /// Turns the squad into a fleeing group: tag "Retreat", layer 11, the retreat banner and idle
    /// sprites, and a SurvSoldier that takes over count and the sprite holder. After ending the
    /// turn if needed, this component removes itself, so none of its logic runs for this squad
    /// again.
    /// </summary>
    public void Retreat()
    {
        tag = "Retreat";
        gameObject.layer = 11;
        banner.GetComponent<SpriteRenderer>().sprite = banner_sprite_retreat;
        SpriteSet(type_sprite);
        SurvSoldier ss_script = gameObject.AddComponent<SurvSoldier>();
        ss_script.count = count;
        ss_script.sprites = sprites;
        if (Tacke_dmg_arrow)
        {
            ss_script.Nowait();
        }
        else
        {
            ss_script.StartCoroutine(ss_script.wait());
        }
        if (turn)
        {
            EndTurn();
            turn = false;
        }
        Destroy(gameObject.GetComponent<squad>());
    }
    /// <summary>
    /// Adds up to c soldiers, capped at max_count: with max 30, count 25 and c 10, add becomes 5.
    /// After the first call each Add destroys all soldiers and rebuilds the whole spiral with the
    /// new total.
    /// </summary>
    public void Add(int c)// добавление в отряд
    {
        int add = c;
        if (max_count > count)
        {
            if (max_count < (c + count))
            {
                add = max_count - count;
                if (add < 0)
                {
                    add = 0;
                }
            }
            // Rebuilding resets the spiral state and starting point, so the formation keeps the
            // same shape as if it had been created with the new total at once.
            if (new_add)
            {
                TextShow("+" + add);
                for (int er = 0; er < count; er++) //удалили все
                {
                    GameObject soldier = units[units.Count - 1].gameObject;
                    units.Remove(soldier);
                    Destroy(soldier);
                }
                add += count;
                count = 0;
                Side_x = 0;
                Side_y = 0;
                Side_x_need = 1;
                Side_y_need = 1;
                Spawn_Vec = new Vector2(0, y_normalaized_spawn);
                Spawn_Vec_random = Vector2.zero;
                Change_Side_y = false;
                Change_Side_x = false;
            }
            else
            {
                add += count;
            }
            // Radius is set from the new total before soldiers are created; a type 3 squad starts
            // from 2.4, others from 1.2.
            if (type == 3)
            {
                col.radius = 2.4f + (start_scale_radius * add);
            }
            else
            {
                col.radius = 1.2f + (start_scale_radius * add);
            }
            scale_check = col.radius + 0.1f;
            banner.localPosition = new Vector3(0, (start_scale_radius - 0.04f) * add, 0);
            shadow.localScale = new Vector3(col.radius, col.radius, 1);
            for (int i = 0; i < add; i++)
            {
                count++;
                GameObject soldier = new GameObject("sold");
                soldier.transform.parent = sprites.transform;
                soldier.transform.localScale = new Vector3(1, 1, 1);
                // Spacing between soldiers: with start_scale_radius 0.1, start_count 20 and
                // start_range 2, step = 0.1 × 20 / (20 / 2) = 0.2.
                float step = start_scale_radius * start_count / (start_count / start_range);
                // Меняем позицию по спирали            
                #region перестановка
                if (count == 1)
                {
                    Spawn_Vec += new Vector2(0, 0);
                }
                else
                {
                    if (!Change_Side_y)
                    {
                        if (Change_Side_x)
                        {
                            Spawn_Vec += new Vector2(step, 0);
                            Side_x++;
                            Spawn_Vec_random = new Vector2(0, (step / Change_Side_scaler));
                            if (Side_x >= Side_x_need)
                            {
                                Change_Side_x = false;
                                Change_Side_y = true;
                                Side_x_need++;
                                Side_y = 0;
                            }
                        }
                        else
                        {
                            Spawn_Vec += new Vector2(0, step);
                            Spawn_Vec_random = new Vector2((step/ Change_Side_scaler), 0);
                            Side_y++;
                            if (Side_y >= Side_y_need)
                            {
                                Change_Side_x = true;
                                Side_y_need++;
                                Side_x = 0;
                            }
                        }
                    }
                    else
                    {
                        if (Change_Side_x)
                        {
                            Spawn_Vec += new Vector2(-step, 0);
                            Side_x++;
                            Spawn_Vec_random = new Vector2(0, (step/ Change_Side_scaler));
                            if (Side_x >= Side_x_need)
                            {
                                Change_Side_x = false;
                                Change_Side_y = false;
                                Side_x_need++;
                                Side_y = 0;
                            }
                        }
                        else
                        {
                            Spawn_Vec += new Vector2(0, -step);
                            Side_y++;
                            Spawn_Vec_random = new Vector2((step/ Change_Side_scaler), 0);
                            if (Side_y >= Side_y_need)
                            {
                                Change_Side_x = true;
                                Side_y_need++;
                                Side_x = 0;
                            }
                        }
                    }
                }
                // Local z takes the spiral y, then world z is set to world y, so each soldier's
                // depth follows its height on screen.
                soldier.transform.localPosition = new Vector3(Spawn_Vec.x, Spawn_Vec.y, Spawn_Vec.y) +
                                                 new Vector3(Random.Range(-Spawn_Vec_random.x, Spawn_Vec_random.x),
                                                    Random.Range(-Spawn_Vec_random.y, Spawn_Vec_random.y), 0);
                soldier.transform.position = new Vector3(soldier.transform.position.x, soldier.transform.position.y, 
                           soldier.transform.position.y);
                #endregion
                units.Add(soldier);
                SpriteRenderer sr = soldier.AddComponent<SpriteRenderer>();
                // Добавляем солдату спрайт
                sr.sprite = type_sprite;
            }
            // The first call, from Start, only marks that later calls rebuild; Start sets the
            // resting physics itself right after it.
            if (!new_add)
            {
                new_add = true;
            }
            else
            {
                if (active_bloc)
                {
                    RBset();
                }
                else
                {
                    RBsetStay();
                }
            }
            // Reapplies the shield so that the newly created soldiers get the shield sprite.
            if (shield)
            {
                Shield(false);
            }
            CenterUnits();
            banner_text.text = string.Empty + count;
        }
        else
        {
            TextShow("maximum");
        }
    }
    /// <summary>
    /// Moves the formation so its mean position is at the origin, then lowers it by
    /// y_normalaized_spawn, shifting z by the same amount as y.
    /// </summary>
    public void CenterUnits()
    {
        float mean_x = 0;
        float mean_y = 0;
        float units_count = 0;
        foreach (GameObject o in units)
        {
            mean_x += o.transform.localPosition.x;
            mean_y += o.transform.localPosition.y;
            units_count++;
        }
        mean_x /= units_count;
        mean_y /= units_count;
        foreach (GameObject o in units)
        {
            o.transform.localPosition += new Vector3(-mean_x, -mean_y-y_normalaized_spawn, -mean_y - y_normalaized_spawn);
        }
    }
    /// <summary>
    /// Applies a card by id. 1 adds 3 soldiers, 2 gives 1.5× speed for one move, 3 shields the
    /// squad and nearby allies, 4 raises the retreat threshold, 5 arms a one-time volley, 6 arms a
    /// one-time counter-charge, and 7 gives one soldier back at each side turn end.
    /// </summary>
    public void CardsEff(int id)
    {
        print(string.Empty+id);
        if(id == 1)
        {
            Add(3);
            PlayAudioClip(stay_clip, 1);
        }else 
        if(id == 2)
        {
            old_sdeep = speed;
            speed = speed * 1.5f;
            baff_cards.sprite = baffs[0];
            baff_cards.gameObject.SetActive(true);
        }
        if(id == 3)
        {
            if(old_range == 0)
            {
                Shield_card3();
            }
        }
        if(id == 4)
        {
            if(type == 3)
            {
                start_count_retreat += 1;
            }
            else
            {
                start_count_retreat += 2;
            }
            GameObject fl_morale = Instantiate(buff_morale, buff_point.position, buff_point.rotation);
            fl_morale.transform.parent = buff_point;
        }
        if(id == 5)
        {
            thow_deff = true;
            baff_cards.sprite = baffs[1];
            baff_cards.gameObject.SetActive(true);
            GameObject fl_area = Instantiate(thow_area, transform.position, transform.rotation);
            fl_area.transform.parent = sprites;
            Spawned_area = fl_area;
        }
        if(id == 6)
        {
            if(Is_Player)
            {
                gameObject.name = "Squad_p_special";
            }
            else
            {
                gameObject.name = "Squad_e_special";
            }
            eagerness = true;
            baff_cards.sprite = baffs[2];
            baff_cards.gameObject.SetActive(true);
        }
        if(id == 7)
        {
            // Each constant card is stacked 0.9 lower than the last with a higher sorting order,
            // so later cards draw on top.
            GameObject const_first_card = new GameObject("const"+ constants_list.Count); 
            const_first_card.transform.parent = constant_carnds_point;
            const_first_card.transform.position = constant_carnds_point.position;
            const_first_card.transform.position -= new Vector3(0,0.9f* constants_list.Count,0);
            SpriteRenderer const_sr = const_first_card.AddComponent<SpriteRenderer>();
            const_sr.sprite = baffs_constant[0];
            const_sr.sortingOrder = 2+constants_list.Count;
            constants_list.Add(const_sr);
            recreation = true;
            if (Is_Player)
            {
                gameObject.name = "Squad_p_special";
            }
            else
            {
                gameObject.name = "Squad_e_special";
            }
        }
    }
    /// <summary>
    /// Floating text at the buff point, parented to the squad so it moves with it, removed after 3
    /// s.
    /// </summary>
    private void TextShow(string str)
    {
        TextMesh td = Instantiate(text_show, buff_point.transform.position, transform.rotation);
        td.transform.parent = transform;
        td.text = string.Empty + str;
        Destroy(td.gameObject,3);
    }
    /// <summary>
    /// One-shot sound on a temporary object at the squad's position with pitch varied ±5%,
    /// destroyed once the clip's length has passed.
    /// </summary>
    private void PlayAudioClip(AudioClip clip, float volume)
    {
        GameObject audioOb = new GameObject("One shot audio");
        audioOb.transform.position = transform.position;
        AudioSource asr = audioOb.AddComponent<AudioSource>();
        asr.clip = clip;
        asr.volume = volume;
        asr.pitch = Random.Range(0.95f, 1.05f);
        asr.Play();
        Destroy(audioOb, clip.length);
    }
}
