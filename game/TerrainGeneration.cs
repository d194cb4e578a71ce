using UnityEngine;

/// <summary>
/// The battle field ("grass"): puts card stones at free random points of the field, and in a random battle
/// (PlayerPrefs "RandomBigProps") scatters the big props, tagged "Obstacle", at start.
/// </summary>
public class TerrainGeneration : MonoBehaviour
{
    public GameObject CardStone_pref;
    public Vector2 size;//половина ширины и высоты поля
    public float free_range = 3f;

    void Start()
    {
        if (PlayerPrefs.GetInt("RandomBigProps") == 1)
        {
            foreach (GameObject prop in GameObject.FindGameObjectsWithTag("Obstacle"))
            {
                prop.transform.position = FreePoint();
            }
        }
    }

    public void SpawnCardStone()
    {
        Instantiate(CardStone_pref, FreePoint(), transform.rotation);
    }

    /// <summary>
    /// A random point of the field with no collider within free_range; after 50 misses the last one tried.
    /// </summary>
    Vector2 FreePoint()
    {
        Vector2 point = transform.position;
        for (int i = 0; i < 50; i++)
        {
            point = (Vector2)transform.position + new Vector2(Random.Range(-size.x, size.x), Random.Range(-size.y, size.y));
            if (Physics2D.OverlapCircleAll(point, free_range).Length == 0)
            {
                break;
            }
        }
        return point;
    }
}
