using UnityEngine;

/// <summary>
/// Holds no camera logic yet; both Unity callbacks are empty.
/// </summary>
public class CamControl : MonoBehaviour
{
    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
