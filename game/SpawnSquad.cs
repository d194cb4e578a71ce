/*
 * Spawns the starting enemy and player units when the battle begins, and later adds single enemy
 * reinforcements. Start reads settings from PlayerPrefs, then places units in one of two ways.
 * With random positioning off, each unit goes on a fixed spawn transform. With it on, Start builds
 * a temporary grid of marker objects, picks free cells with 2D overlap checks, and destroys the
 * grid afterwards. Each side is spawned type by type, filling one type's count before moving to
 * the next. Spawn_en uses en_pref_sel, which Start sets, to limit which enemy prefabs can appear
 * as reinforcements.
 */
using UnityEngine;

public class SpawnSquad : MonoBehaviour
{
    public Game GameController;
    public bool control;
    /// <summary>
    /// Enemy prefabs, indexed like EnemyCounts; Start sizes the count arrays from the lengths of
    /// these prefab arrays.
    /// </summary>
    public GameObject[] en_pref;
    public GameObject[] pl_pref;
    /// <summary>
    /// Exclusive upper bound for the prefab index in Spawn_en: 3 in 1vs1 mode, so only prefabs 0 to
    /// 2, otherwise every enemy prefab.
    /// </summary>
    public int en_pref_sel;
    public int pl_pref_sel;
    /// <summary>
    /// Fixed spawn transforms, chosen by loop index, one per spawned unit, when random positioning
    /// is off.
    /// </summary>
    [Space(10)]
    public Transform[] en_point;
    public Transform[] pl_point;
    [Space(10)]
    public int[] EnemyCounts;
    [Space(10)]
    public int[] PlayerCounts;
    [Space(10)]
    public bool Random_pos;
    /// <summary>
    /// Grid dimensions; SpawnPoint makes max_x - 1 columns by max_y - 1 rows.
    /// </summary>
    public int max_x;
    public int max_y;
    public float interval;
    public Vector2 StartVector;
    /// <summary>
    /// Grid marker objects collected by tag in SpawnPoint; set only when random positioning is on.
    /// </summary>
    private GameObject[] points;
    /// <summary>
    /// Cell chosen for the unit being spawned; reassigned on each iteration in random mode.
    /// </summary>
    public Transform Pos;
    [Space(20)]
    public Transform[] Reinforcment_Points;
    public GameObject Reinforcment_sprite;

    // Start is called before the first frame update
    void Start()
    {
        // The count arrays are reallocated here, so values set in the inspector are discarded;
        // unless control is set they stay all zero.
        EnemyCounts = new int[en_pref.Length];
        PlayerCounts = new int[pl_pref.Length];
        if (PlayerPrefs.GetInt("1vs1") == 1)
        {
            en_pref_sel = 3;
            pl_pref_sel = 3;
        }
        else
        {
            en_pref_sel = en_pref.Length;
            pl_pref_sel = pl_pref.Length;
        }
        // Size values other than 0, 1 or 2 keep the grid settings from the inspector.
        if (PlayerPrefs.GetInt("RandomPos") == 1)
        {
            Random_pos = true;
            if (PlayerPrefs.GetInt("size") == 0)
            {
                max_x = 20;
                max_y = 16;
                StartVector = new Vector2(-30.37f, 25.96f);
            }
            else if (PlayerPrefs.GetInt("size") == 1)
            {
                max_x = 24;
                max_y = 17;
                StartVector = new Vector2(-38f, 25.96f);
            }
            else if (PlayerPrefs.GetInt("size") == 2)
            {
                max_x = 29;
                max_y = 20;
                StartVector = new Vector2(-44.5f, 30f);
            }
        }
        else
        {
            Random_pos = false;
        }

        if (control)
        {
            for (int i = 0; i < EnemyCounts.Length; i++)
            {
               EnemyCounts[i] = PlayerPrefs.GetInt("en" + i);
            }
            for (int i = 0; i < PlayerCounts.Length; i++)
            {
                PlayerCounts[i] = PlayerPrefs.GetInt("pl" + i);
            }
            // Each difficulty step adds 25, e.g. df 2 gives 50 + 50 = 100.
            GameController.AI_diff = 50 + 25 * PlayerPrefs.GetInt("df");
        }
        // The grid must exist before the placement loops below sample cells from points.
        if (Random_pos)
        {
            SpawnPoint();
        }
        int pref1 = 0;
        int pref2 = 0;
        int pref3 = 0;
        int pref4 = 0;
        int pref5 = 0;
        int summa = 0;
        for (int i = 0; i < EnemyCounts.Length; i++)
        {
            summa += EnemyCounts[i];
        }
        // One iteration per enemy in total, summed over all enemy types.
        for (int i = 0; i < summa; i++)
        {
            if (Random_pos)
            {
                // Tries random cells until one has no collider within 2.5 units; after more than
                // points.Length failed tries it takes any random cell, so the loop always ends
                // even when the map is crowded.
                int j = 0;
                while (true)
                {
                    Transform point = points[Random.Range(0, points.Length)].transform;
                    Collider2D[] objs_t = Physics2D.OverlapCircleAll(point.transform.position, 2.5f);
                    if (objs_t.Length == 0)
                    {
                        Pos = point;
                        break;
                    }
                    else
                    {
                        if (j > points.Length)
                        {
                            Pos = points[Random.Range(0, points.Length)].transform;
                            break;
                        }
                    }
                    j++;
                }
            }
            // Types are filled in order: with counts {2, 1, 0, 0, 0}, iterations 0 and 1 spawn
            // prefab 0 and iteration 2 spawns prefab 1.
            if (pref1 < EnemyCounts[0])
            {
                if (Random_pos)
                {
                    // Adds a random offset of up to 0.1 on x and y to the chosen cell.
                    Instantiate(en_pref[0], Pos.position + new Vector3(Random.Range(-0.1f, 0.1f), Random.Range(-0.1f, 0.1f), 0f), transform.rotation);
                }
                else
                {
                    // In fixed mode the iteration index selects the spawn transform, so en_point
                    // needs an entry for each enemy spawned.
                    Instantiate(en_pref[0], en_point[i].position, transform.rotation);
                }
                pref1++;
            }
            else if (pref2 < EnemyCounts[1])
            {
                if (Random_pos)
                {
                    Instantiate(en_pref[1], Pos.position + new Vector3(Random.Range(-0.1f, 0.1f), Random.Range(-0.1f, 0.1f), 0f), transform.rotation);
                }
                else
                {
                    Instantiate(en_pref[1], en_point[i].position, transform.rotation);
                }
                pref2++;
            }
            else if (pref3 < EnemyCounts[2])
            {
                if (Random_pos)
                {
                    Instantiate(en_pref[2], Pos.position + new Vector3(Random.Range(-0.1f, 0.1f), Random.Range(-0.1f, 0.1f), 0f), transform.rotation);
                }
                else
                {
                    Instantiate(en_pref[2], en_point[i].position, transform.rotation);
                }
                pref3++;
            }
            else if (pref4 < EnemyCounts[3])
            {
                if (Random_pos)
                {
                    Instantiate(en_pref[3], Pos.position + new Vector3(Random.Range(-0.1f, 0.1f), Random.Range(-0.1f, 0.1f), 0f), transform.rotation);
                }
                else
                {
                    Instantiate(en_pref[3], en_point[i].position, transform.rotation);
                }
                pref4++;
            }
            else if (pref5 < EnemyCounts[4])
            {
                if (Random_pos)
                {
                    Instantiate(en_pref[4], Pos.position + new Vector3(Random.Range(-0.1f, 0.1f), Random.Range(-0.1f, 0.1f), 0f), transform.rotation);
                }
                else
                {
                    Instantiate(en_pref[4], en_point[i].position, transform.rotation);
                }
                pref5++;
            }
        }
        int pref1_ = 0;
        int pref2_ = 0;
        int pref3_ = 0;
        for (int i = 0; i < PlayerCounts.Length; i++)
        {
            summa += PlayerCounts[i];
        }
        // Player placement repeats the enemy steps, using the three player types and pl_point.
        for (int i = 0; i < summa; i++)
        {
            if (Random_pos)
            {
                int j = 0;
                while (true)
                {
                    Transform point = points[Random.Range(0, points.Length)].transform;
                    Collider2D[] objs_t = Physics2D.OverlapCircleAll(point.transform.position, 2.5f);
                    if (objs_t.Length == 0)
                    {
                        Pos = point;
                        break;
                    }
                    else
                    {
                        if (j > points.Length)
                        {
                            Pos = points[Random.Range(0, points.Length)].transform;
                            break;
                        }
                    }
                    j++;
                }
            }
            if (pref1_ < PlayerCounts[0])
            {
                if (Random_pos)
                {
                    Instantiate(pl_pref[0], Pos.position + new Vector3(Random.Range(-0.1f, 0.1f), Random.Range(-0.1f, 0.1f), 0f), transform.rotation);
                }
                else
                {
                    Instantiate(pl_pref[0], pl_point[i].position, transform.rotation);
                }
                pref1_++;
            }
            else if (pref2_ < PlayerCounts[1])
            {
                if (Random_pos)
                {
                    Instantiate(pl_pref[1], Pos.position + new Vector3(Random.Range(-0.1f, 0.1f), Random.Range(-0.1f, 0.1f), 0f), transform.rotation);
                }
                else
                {
                    Instantiate(pl_pref[1], pl_point[i].position, transform.rotation);
                }
                pref2_++;
            }
            else if (pref3_ < PlayerCounts[2])
            {
                if (Random_pos)
                {
                    Instantiate(pl_pref[2], Pos.position + new Vector3(Random.Range(-0.1f, 0.1f), Random.Range(-0.1f, 0.1f), 0f), transform.rotation);
                }
                else
                {
                    Instantiate(pl_pref[2], pl_point[i].position, transform.rotation);
                }
                pref3_++;
            }
        }
        // Markers are removed only after placement, since both loops above sample from them.
        if (Random_pos)
        {
            PoinDestroy();
        }
    }

    /// <summary>
    /// Lays out a grid with StartVector as the top-left corner, stepping right in x and down in y
    /// by interval. For example, size 0 (20 by 16) creates 19 × 15 = 285 markers; with interval 3,
    /// cell i = 1, j = 2 sits at (-27.37, 19.96).
    /// </summary>
    private void SpawnPoint()
    {
        Vector2 start = StartVector;
        for (int i = 0; i < max_x - 1; i++)
        {
            start.x = StartVector.x + i * interval;
            for (int j = 0; j < max_y - 1; j++)
            {
                start.y = StartVector.y - j * interval;
                GameObject point = new GameObject("point");
                point.transform.position = start;
                point.tag = "point";
            }
        }
        // Collects every object tagged "point" in the scene, including the markers just created.
        points = GameObject.FindGameObjectsWithTag("point");
    }

    /// <summary>
    /// Destroys every object that SpawnPoint collected into points.
    /// </summary>
    private void PoinDestroy()
    {
        for (int i = 0; i < points.Length; i++)
        {
            Destroy(points[i]);
        }
    }

    /// <summary>
    /// Spawns one random enemy from the first en_pref_sel prefabs at a random reinforcement point,
    /// then places the reinforcement sprite at the same position.
    /// </summary>
    public void Spawn_en()
    {
         GameObject en = Instantiate(en_pref[Random.Range(0, en_pref_sel)], Reinforcment_Points[Random.Range(0, Reinforcment_Points.Length)].position, transform.rotation);
         Instantiate(Reinforcment_sprite, en.transform.position, transform.rotation);
    }
}
