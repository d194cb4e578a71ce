using System.Collections;
using UnityEngine;

/// <summary>
/// The routed remnant of a squad (squad.Retreat): it flees from the nearest opposing squad, and a squad of
/// its own side that reaches it takes its count soldiers in.
/// </summary>
public class SurvSoldier : MonoBehaviour
{
    public int count;
    public Transform sprites;
    public float flee_speed = 50f;
    bool Is_Player;

    void Awake()
    {
        // Added while the squad component is still there, so the side is read from it.
        Is_Player = GetComponent<squad>().Is_Player;
    }

    public void Nowait()
    {
        Vector2 dir = new Vector2(Is_Player ? -1 : 1, 0);
        float nearest = Mathf.Infinity;
        foreach (GameObject o in GameObject.FindGameObjectsWithTag(Is_Player ? "Enemy" : "Player"))
        {
            Vector2 away = transform.position - o.transform.position;
            if (away.magnitude < nearest)
            {
                nearest = away.magnitude;
                dir = away.normalized;
            }
        }
        sprites.localScale = new Vector3(dir.x > 0 ? 1 : -1, 1, 1);
        Rigidbody2D rb = GetComponent<Rigidbody2D>();
        rb.drag = 5f;
        rb.velocity = dir * flee_speed;
    }

    public IEnumerator wait()
    {
        yield return new WaitForSeconds(1f);
        Nowait();
    }

    void OnCollisionEnter2D(Collision2D coll)
    {
        squad sq = coll.gameObject.GetComponent<squad>();
        if (sq != null && sq.Is_Player == Is_Player)
        {
            sq.Add(count);
            Destroy(gameObject);
        }
    }
}
