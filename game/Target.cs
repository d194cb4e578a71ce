using UnityEngine;

/// <summary>
/// A campaign target (tag "Target"): a player squad that runs into it destroys it, and Game.Find wins goal 1
/// once none is left.
/// </summary>
public class Target : MonoBehaviour
{
    void OnCollisionEnter2D(Collision2D coll)
    {
        if (coll.gameObject.tag == "Player")
        {
            Destroy(gameObject);
        }
    }
}
