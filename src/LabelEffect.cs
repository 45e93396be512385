/*
 * Makes a label rise 27 local units through its position tween, starts its alpha tween, and
 * destroys it after 1.5 seconds.
 */
using UnityEngine;

public class LabelEffect : MonoBehaviour {

	// Use this for initialization
	void Start () {
        Vector3 selfpos = transform.localPosition;
        selfpos.y = selfpos.y+27;

        GetComponent<TweenPosition>().from = transform.localPosition;
        GetComponent<TweenPosition>().to = selfpos;
        GetComponent<TweenPosition>().enabled = true;
        GetComponent<TweenAlpha>().enabled = true;

        Destroy(this.gameObject, 1.5f);
	}
	
}
