/*
 * Adds this pin's number to GameControl's score the first time a Player-tagged collider enters its
 * trigger; counted stops any later entry from scoring again.
 */
using UnityEngine;

public class PinControl : MonoBehaviour {

    public int pinNumber;
    private GameControl gc;
    private bool counted;

	// Use this for initialization
	void Start () {
        gc = GameObject.Find("_GameControl").GetComponent<GameControl>();
	}

    void OnTriggerEnter2D(Collider2D col) {
        if(col.tag != "Player") return;

        if(!counted) {
            gc.AddScore(pinNumber);
        }
        counted = true;
    }
}
