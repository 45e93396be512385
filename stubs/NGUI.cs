// Stand-in for the NGUI user-interface package: widgets that hold a colour and text, and tweens
// that set their value over time. It draws nothing.
using UnityEngine;

public class UIRect : MonoBehaviour {
    // The nearest UIRect above this one.
    public UIRect parent {
        get {
            for (var t = transform.parent; t != null; t = t.parent)
                if (t.GetComponent<UIRect>() != null) return t.GetComponent<UIRect>();
            return null;
        }
    }
}

public class UIWidget : UIRect {
    public Color color = new Color(1, 1, 1);
    public float alpha { get => color.a; set => color.a = value; }
}

public class UILabel : UIWidget { public string text = ""; }
public class UISprite : UIWidget { }
public class UITable : MonoBehaviour { }
public class UIDraggableCamera : MonoBehaviour { }
public class UIDragCamera : MonoBehaviour { public UIDraggableCamera draggableCamera; }

// Plays from the start each time it is enabled, one frame at a time, then disables itself.
public abstract class UITweener : MonoBehaviour {
    const float duration = 1;
    float elapsed;

    public void Play() { elapsed = 0; enabled = true; }
    protected abstract void Set(float factor);

    protected void Update() {
        elapsed += Time.deltaTime;
        Set(System.Math.Min(elapsed / duration, 1));
        if (elapsed >= duration) { elapsed = 0; enabled = false; }
    }
}

public class TweenPosition : UITweener {
    public Vector3 from, to;
    protected override void Set(float factor) { transform.localPosition = from + (to - from) * factor; }
}

public class TweenAlpha : UITweener {
    public float from = 1, to;
    protected override void Set(float factor) { GetComponent<UIWidget>().alpha = from + (to - from) * factor; }
}

public class TweenColor : UITweener {
    public Color from, to;
    protected override void Set(float factor) { GetComponent<UIWidget>().color = Color.Lerp(from, to, factor); }
}

public class UIPlayTween : MonoBehaviour {
    public GameObject tweenTarget;
    public void Play(bool forward) { foreach (var tween in tweenTarget.GetComponents<UITweener>()) tween.Play(); }
}

public static class NGUITools {
    public static GameObject AddChild(GameObject parent, GameObject prefab) {
        var child = (GameObject)Object.Instantiate(prefab);
        child.transform.parent = parent.transform;
        return child;
    }
}
