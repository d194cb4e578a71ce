using UnityEngine;

public class GameScript : MonoBehaviour
{
    public static bool isGameOver;
    void Start () {
        // Set once on start; this class only ever sets it to true here, it never clears it.
        isGameOver = true;
    }
	
	// Update is called once per frame
	void Update () {
		
	}
}
