using UnityEngine;

public class SpriteText : MonoBehaviour
{
	// Start is called before the first frame update
	void Start()
	{
		Transform par = transform.parent;
		Renderer par_rend = par.GetComponent<Renderer>();
		Renderer rend = GetComponent<Renderer>();

		// The label takes the parent's sorting layer and order, so the parent must have a
		// Renderer.
		rend.sortingLayerID = par_rend.sortingLayerID;
		rend.sortingOrder = par_rend.sortingOrder;
	}
}
