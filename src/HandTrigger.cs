/*
 * Reports a trigger contact with a Pivot-tagged collider to the PlayerControl, passing this hand's
 * name.
 */
using UnityEngine;

public class HandTrigger : MonoBehaviour {

    public PlayerControl pc;
    public string hand;

	// Use this for initialization
	void Start () {
	
	}
	
    void OnTriggerEnter2D(Collider2D col) {
        if(col.tag != "Pivot") return;

        pc.LockHand(hand,col);        
    }
}
