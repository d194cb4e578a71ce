using UnityEngine;

public class RotObj : MonoBehaviour
{
    public float force;
    public SpriteRenderer sprite;
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Width grows 7 units per unit of force at fixed height; force 0.5 gives 3.5.
        sprite.size = new Vector2(force * 7, 0.67f);
    }
}
