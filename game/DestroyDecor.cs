using UnityEngine;

public class DestroyDecor : MonoBehaviour {

    public float rangeSqr;
    // Use this for initialization
    void Start () {
        GameObject[] decors = GameObject.FindGameObjectsWithTag("Decor");
        foreach (GameObject d in decors)
        {
            // Compares squared distances to avoid a square root; rangeSqr is the radius squared,
            // e.g. 4 for radius 2.
            float dist = (transform.position - d.transform.position).sqrMagnitude;
            if (dist < rangeSqr)
            {
                Destroy(d.gameObject);
            }
        }
    }
	
	// Update is called once per frame
	void Update () {
		
	}
}
