using UnityEngine;

public class DestroyTime : MonoBehaviour {

    public float time;
    public bool Go_Up;
    // Use this for initialization
    void Start () {
        Destroy(gameObject, time);
    }
	
	// Update is called once per frame
	void Update () {
        if(Go_Up)
        {
            // Drifts up half a unit per second until removal after the given time.
            transform.position += new Vector3(0,Time.deltaTime/2,0);
        }
	}
}
