/*
 * Spawns the text prefab at this object's position on start and parents it under the given canvas
 * transform.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextSpawner : MonoBehaviour
{
    public Transform canvans;
    public GameObject text_pref;

    void Start () {

        GameObject HUD_clone = Instantiate(text_pref, transform.position, transform.rotation);
        HUD_clone.transform.parent = canvans;       
    }
	
	// Update is called once per frame
	void Update () {
		
	}
}
