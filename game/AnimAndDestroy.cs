using UnityEngine;

/// <summary>
/// Has no behaviour of its own; it only marks objects it is attached to.
/// </summary>
public class AnimAndDestroy : MonoBehaviour {


	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
