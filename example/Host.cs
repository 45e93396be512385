// The start: a short host that does the engine's part. It builds the scene that the editor would hold,
// runs its frames at 60 a second and turns typed lines into touches and contacts. The game's rules
// are all in src/.
using System;
using System.Linq;
using UnityEngine;

public static class Host {
    /// <summary>
    /// Printed by the default case, which catches any unknown word and any guarded case whose guard
    /// fails, such as "pin 4 left" with three pins; nothing then steps or prints the screen.
    /// </summary>
    const string Commands = "commands: start, left, right, up, pin N left|right, drop, wait S, click SKIN, banner show|hide|refresh, reload";
    public static GameControl gc;
    public static PlayerControl player;
    /// <summary>
    /// Entry i is pin number i + 1, so "pin N" touches pins[N - 1].
    /// </summary>
    public static GameObject[] pins;
    public static GameObject shop;
    /// <summary>
    /// The order fixes each skin's block of sprite ids in Build and pairs each skin with the price
    /// at the same index in SkinsValues.
    /// </summary>
    static readonly string[] skins = { "default", "red", "gold" };

    public static void Main() {
        Build();
        // Reads until the input ends, when ReadLine gives null.
        for (string line; (line = Console.ReadLine()) != null; ) Run(line);
    }

    static GameObject Add(string name, GameObject parent = null, float y = 0) {
        var g = new GameObject(name);
        // A null parent leaves the object at the root; the parent is set before the local
        // position, so y is relative to it.
        g.transform.parent = parent?.transform;
        g.transform.localPosition = new Vector3(0, y, 0);
        return g;
    }

    static GameObject Sprite(string name, GameObject parent, float y) {
        var g = Add(name, parent, y);
        g.AddComponent<tk2dSprite>();
        return g;
    }

    static UILabel Label(string name, GameObject parent, string text = "") {
        var label = Add(name, parent).AddComponent<UILabel>();
        label.text = text;
        return label;
    }

    // The body and two hands, each a chain of shoulder, arm and claw, with the pivot under the claw.
    static PlayerControl Creature(string name, GameObject parent, bool isPlayer) {
        var root = Add(name, parent);
        var pc = root.AddComponent<PlayerControl>();
        pc.isPlayer = isPlayer;
        pc.currentSkin = "default";
        var body = Sprite("body", root, 0);
        body.AddComponent<Rigidbody2D>().isKinematic = true;
        pc.bc = body.AddComponent<BodyControl>();
        pc.body = body.transform;
        foreach (var hand in new[] { "left", "right" }) {
            // The nested calls build shoulder, then arm, then claw, each above the last: 0.4 + 0.3
            // + 0.3 puts the claw 1.0 above the creature's root.
            var claw = Sprite(hand + "Claw", Sprite("arm", Sprite("shoulder", root, 0.4f), 0.3f), 0.3f);
            claw.tag = "Player";
            claw.AddComponent<Rigidbody2D>();
            claw.AddComponent<Collider2D>();
            var trigger = claw.AddComponent<HandTrigger>();
            trigger.pc = pc;
            trigger.hand = hand;
            var pivot = Add("pivot", claw);
            pivot.AddComponent<HingeJoint2D>();
            // GetComponent<HingeJoint2D> on the pivot returns the first, enabled hinge, since
            // components are kept in the order added.
            pivot.AddComponent<HingeJoint2D>().enabled = false;
            // The claw is reached back through the pivot's parent, as Run does for "pin".
            if (hand == "left") pc.LeftHandPivot = pivot.transform; else pc.RightHandPivot = pivot.transform;
        }
        return pc;
    }

    // The scene that the editor would hold, and its first frame.
    public static void Build() {
        // Fills 3 × 7 = 21 names, "default/0" to "gold/6", so a sprite's id is skin index × 7 +
        // frame; "red/4" is 11.
        tk2dSprite.collection = skins.SelectMany(s => Enumerable.Range(0, 7).Select(i => s + "/" + i)).ToList();
        var prefabs = Add("prefabs");
        // Children of this inactive root never run their behaviours; they serve only as templates
        // that are copied.
        prefabs.SetActive(false);

        var control = Add("_GameControl");
        gc = control.AddComponent<GameControl>();
        gc.scoreLabel = Label("score", control, "0");
        gc.endLevelPanel = Label("end", control, "Game over").gameObject;
        gc.endLevelPanel.SetActive(false);
        // The popup template; AddScore copies it under the score label for each scored point
        // batch.
        gc.scoreEffect = Label("popup", prefabs).gameObject;
        gc.scoreEffect.AddComponent<TweenPosition>().enabled = false;
        gc.scoreEffect.AddComponent<TweenAlpha>().enabled = false;
        gc.scoreEffect.AddComponent<LabelEffect>();

        Label("fps", null).gameObject.AddComponent<FPSCounterNGUI>();
        // These names must match the GetInstance lookups in Run; buttons register in Awake, so
        // they exist only after the first Step.
        Add("LeftControl").AddComponent<VCButtonBase>();
        Add("RightControl").AddComponent<VCButtonBase>();

        // Host and GameControl share one PlayerControl.
        player = gc.player = Creature("Player", null, true);
        player.gc = gc;
        pins = new GameObject[3];
        for (int i = 0; i < pins.Length; i++) {
            // Pins stand at heights 1.5, 3.0 and 4.5.
            pins[i] = Add("pin" + (i + 1), null, 1.5f * (i + 1));
            pins[i].tag = "Pivot";
            pins[i].AddComponent<Collider2D>();
            pins[i].AddComponent<PinControl>().pinNumber = i + 1;
        }

        var menu = Add("Menu").AddComponent<MenuControl>();
        menu.draggableCamera = menu.gameObject.AddComponent<UIDraggableCamera>();
        menu.skinsMenuCoinsCount = Label("coins", menu.gameObject);
        shop = menu.skinsMenuPanel = Add("panel", menu.gameObject);
        shop.AddComponent<UITable>().enabled = false;
        menu.avaliableSkins = skins;
        // Prices line up with skins by index: default 0, red 20, gold 500.
        menu.SkinsValues = new[] { 0, 20, 500 };

        var item = menu.skinsMenuItem = Add("item", prefabs);
        item.AddComponent<UISprite>();
        item.AddComponent<UIDragCamera>();
        var color = item.AddComponent<TweenColor>();
        color.from = new Color(1, 1, 1);
        color.to = new Color(0, 1, 0);
        color.enabled = false;
        var sli = item.AddComponent<ShopListItem>();
        var box = Add("priceBox", item);
        box.AddComponent<UISprite>();
        sli.lblValue = Label("price", box);
        // The shop preview is a full creature marked as not the player, hidden in the template.
        sli.player = Creature("preview", item, false);
        sli.player.gameObject.SetActive(false);
        item.AddComponent<UIPlayTween>().tweenTarget = item;
        item.AddComponent<UIPlayTween>().tweenTarget = box;

        var gameParams = Add("GameParams");
        gameParams.tag = "GameParams";
        gameParams.AddComponent<GameParams>();
        // One frame so that Awake, OnEnable and Start run before the first command.
        Engine.Step(1f / 60);
    }

    public static ShopListItem Item(string skin) {
        // Every child of the shop panel is expected to carry a ShopListItem; an unknown skin gives
        // null.
        return shop.transform.children.Select(t => t.GetComponent<ShopListItem>()).FirstOrDefault(s => s.SkinName == skin);
    }

    static GameParams Params() {
        // Takes the newest active holder and needs at least one.
        return GameObject.FindGameObjectsWithTag("GameParams")[0].GetComponent<GameParams>();
    }

    // Runs one typed command and its frame, then prints the screen.
    public static void Run(string line) {
        // Three empty strings pad the words, so words[1] and words[2] exist for short lines; "pin
        // 2" gives words[2] == "" and falls to the default.
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries).Concat(new[] { "", "", "" }).ToArray();
        var left = VCButtonBase.GetInstance("LeftControl");
        var right = VCButtonBase.GetInstance("RightControl");
        // Each command other than wait and reload advances exactly one frame.
        int frames = 1;
        switch (words[0]) {
            case "start": player.StartJump(); break;
            case "left": left.Pressed = true; break;
            case "right": right.Pressed = true; break;
            case "up": left.Pressed = right.Pressed = false; break;
            case "pin" when int.TryParse(words[1], out int n) && n > 0 && n <= pins.Length && (words[2] == "left" || words[2] == "right"):
                // The claw is told first of the pin's collider, then the pin of the claw's, as if
                // both sides had entered a contact.
                var claw = (words[2] == "left" ? player.LeftHandPivot : player.RightHandPivot).parent.gameObject;
                claw.SendMessage("OnTriggerEnter2D", pins[n - 1].GetComponent<Collider2D>());
                pins[n - 1].SendMessage("OnTriggerEnter2D", claw.GetComponent<Collider2D>());
                break;
            // Sets world position, so the body lands at y = -3 whatever its parent's position.
            case "drop": player.body.position = new Vector3(0, -3, 0); break;
            // Seconds become frames at 60 a second: "wait 0.2" is 12, "wait 1.2" is 72.
            case "wait" when float.TryParse(words[1], out float seconds): frames = (int)Math.Round(seconds * 60); break;
            case "click" when Item(words[1]) != null: Item(words[1]).OnClick(); break;
            case "banner" when words[1] == "show": Params().ShowBanner(); break;
            case "banner" when words[1] == "hide": Params().HideBanner(); break;
            case "banner" when words[1] == "refresh": Params().RefreshBanner(); break;
            // Build already steps one frame, so no further frame follows; PlayerPrefs survive the
            // reload.
            case "reload": Engine.Load(); Build(); frames = 0; break;
            default: Console.WriteLine(Commands); return;
        }
        for (int i = 0; i < frames; i++) Engine.Step(1f / 60);
        Console.WriteLine(Screen());
    }

    // Each active label's name and text, and the player's body sprite.
    public static string Screen() {
        // Labels appear in creation order; inactive templates under prefabs are left out.
        var shown = Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<UILabel>()).Select(l => l.gameObject.name + "=" + l.text);
        // A spriteId of -1 or past the collection gives null and so prints "body=".
        if (player.gameObject.activeInHierarchy) shown = shown.Append("body=" + tk2dSprite.collection.ElementAtOrDefault(player.body.GetComponent<tk2dSprite>().spriteId));
        return string.Join("; ", shown);
    }
}
