/*
 * Fades a sprite out and then destroys its object. The alpha drops by 0.1 once a second, so a
 * fully opaque sprite takes about ten seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DestroyDecal : MonoBehaviour {
    public SpriteRenderer source;
    public IEnumerator Del()
    {
        for(int i = 0; ; i++)
        {
            yield return new WaitForSeconds(1);
            source.color = source.color + new Color(0, 0, 0, -0.1f);
            // Uses <= 0 rather than == 0, since repeated float subtraction may not land exactly on
            // zero.
            if(source.color.a <= 0)
                break;
        }
        Destroy(this.gameObject);
    }
	void Start () {
        StartCoroutine(Del());
    }

}
