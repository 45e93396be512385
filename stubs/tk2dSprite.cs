// Stand-in for 2D Toolkit's sprite: the art is missing, so the sprite collection is only a list of
// sprite names, which the host fills.
using System.Collections.Generic;
using UnityEngine;

public class tk2dSprite : MonoBehaviour {
    public static List<string> collection = new List<string>();
    public int spriteId = -1;
    public int GetSpriteIdByName(string name) { return collection.IndexOf(name); }
}
