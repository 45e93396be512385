// Stand-in for the virtual-controls package's on-screen button: the host sets Pressed, as a finger
// would.
using System.Collections.Generic;
using UnityEngine;

public class VCButtonBase : MonoBehaviour {
    static Dictionary<string, VCButtonBase> buttons = new Dictionary<string, VCButtonBase>();
    public bool Pressed;

    void Awake() { buttons[gameObject.name] = this; }

    public static VCButtonBase GetInstance(string name) { return buttons.TryGetValue(name, out var button) ? button : null; }
}
