using UnityEngine;

public class arrow : MonoBehaviour {

    public ParticleSystem Particles;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        ParticleSystem.MainModule pmain = Particles.main;
        // Keeps the arrow behind its particles at 8.4 units per second of start lifetime, e.g. 2 s
        // gives z = -16.8.
        transform.localPosition = new Vector3(0, 0, -pmain.startLifetime.constant * 8.4f);
	}
}
