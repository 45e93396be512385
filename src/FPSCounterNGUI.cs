/*
 * Shows frames per second on this object's label, refreshed once a second.
 */
using UnityEngine;

public class FPSCounterNGUI : MonoBehaviour
{

    private UILabel label;
    private float fps;

    void Start()
    {
        label = GetComponent<UILabel>();
        InvokeRepeating("Counter", 0, 1);
    }

    void Update()
    {
        // Only the latest frame counts, with no averaging.
        fps = 1f / Time.deltaTime;
    }

    void Counter()
    {
        label.text = fps.ToString("#,##0.0 FPS");
    }
}
