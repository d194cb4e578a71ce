using UnityEngine;

/// <summary>
/// One thrown object of a volley (squad.ThrowSame): it flies along vec from where it was made and removes
/// itself when it reaches target. The losses were already dealt by Take_damage_arrow, so it deals none.
/// </summary>
public class Throw : MonoBehaviour
{
    public Vector2 vec;
    public Vector2 target;
    public float speed = 40f;

    void Update()
    {
        float step = speed * Time.deltaTime;
        if (Vector2.Distance(transform.position, target) <= step)
        {
            Destroy(gameObject);
        }
        else
        {
            transform.position += (Vector3)(vec * step);
        }
    }
}
