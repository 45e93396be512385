using UnityEngine;

/// <summary>
/// Counts the seconds in flight, from a release to the next catch; each whole second scores a point.
/// </summary>
public class BodyControl : MonoBehaviour {

    private GameControl gc;
    private bool counting;
    private float startTime;

	void Start () {
        gc = GameObject.Find("_GameControl").GetComponent<GameControl>();
	}

    public void StartCount() {
        counting = true;
        startTime = Time.time;
    }

    public void StopCount() {
        if(!counting) return;
        counting = false;

        int seconds = (int)(Time.time - startTime);
        if(seconds > 0) {
            gc.AddScore(seconds);
        }
    }
}
