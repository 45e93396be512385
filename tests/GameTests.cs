/*
 * Drives the host under xUnit and checks printed sound lines, sprite names, labels and stored
 * prefs. Output goes into one writer per test, and Run returns only the text its lines added, so
 * counts are per call. The constructor destroys any kept GameParams holder before the scene load,
 * since Load spares kept objects, then clears prefs and the ad controller before building.
 * Parallel runs are off because the host, engine and prefs are static.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test drives the host from a new scene with cleared PlayerPrefs and reads what it shows.
public class GameTests {
    readonly StringWriter output = new StringWriter();

    public GameTests() {
        Console.SetOut(output);
        // Load spares objects kept by DontDestroyOnLoad, so a holder from an earlier test must go
        // first.
        foreach (var kept in GameObject.FindGameObjectsWithTag("GameParams")) UnityEngine.Object.DestroyImmediate(kept);
        Engine.Load();
        PlayerPrefs.DeleteAll();
        // A fresh controller starts uninitialised, so the banner test sees "ad init" once.
        AndroidAdMobController.instance = new AndroidAdMobController();
        Host.Build();
    }

    string Run(params string[] lines) {
        // Output before these lines is skipped, leaving only what they printed.
        int from = output.ToString().Length;
        foreach (var line in lines) Host.Run(line);
        return output.ToString().Substring(from);
    }

    /// <summary>
    /// Trimming drops the carriage return that WriteLine adds on some platforms.
    /// </summary>
    static int Count(string text, string line) => text.Split('\n').Count(l => l.Trim() == line);
    /// <summary>
    /// A spriteId of -1 gives null.
    /// </summary>
    static string Sprite(Component part) => tk2dSprite.collection.ElementAtOrDefault(part.GetComponent<tk2dSprite>().spriteId);

    [Fact]
    public void SwingCatchesPushesLetsGoAndScoresTheFlight() {
        var player = Host.player;
        Transform leftClaw = player.LeftHandPivot.parent, rightClaw = player.RightHandPivot.parent;
        Assert.Equal(1, Count(Run("start", "pin 1 left"), "sfx Lock"));
        Assert.Equal("default/5", Sprite(leftClaw));
        Assert.Equal(Host.pins[0].transform.position.y, leftClaw.position.y, 3);
        Assert.Equal("1", Host.gc.scoreLabel.text);

        // "wait 0.2" adds 12 frames after the press.
        Assert.Equal(1, Count(Run("right", "wait 0.2"), "sfx Impulse"));
        Assert.Equal("default/2", Sprite(player.body));
        Assert.True(rightClaw.GetComponent<Rigidbody2D>().velocity.y > 0);
        Run("up");
        Assert.Equal("default/0", Sprite(player.body));

        Assert.Equal(1, Count(Run("left"), "sfx Loose"));
        Assert.Equal("default/3", Sprite(player.body));
        Assert.False(player.LeftHandPivot.gameObject.activeSelf);
        Assert.Equal(0, Count(Run("up", "left"), "sfx Loose"));
        Run("up", "wait 2", "pin 2 right");
        // 1 for pin 1, 2 for pin 2, and 2 for about 124 frames, roughly 2.07 s, of flight
        // truncated to whole seconds.
        Assert.Equal("5", Host.gc.scoreLabel.text);
    }

    [Fact]
    public void PinsScoreOnceOnlyAFreePlayerCatchesAndCatchesBankCoins() {
        var said = Run("right", "up");
        // Pushing with no claw on a pin makes no impulse sound.
        Assert.Equal(0, Count(said, "sfx Impulse"));
        Assert.Equal("default/0", Sprite(Host.player.body));

        said = Run("pin 1 left", "pin 1 left", "pin 2 right");
        Assert.Equal(1, Count(said, "sfx Lock"));
        Assert.Equal("default/4", Sprite(Host.player.RightHandPivot.parent));
        Assert.Equal("3", Host.gc.scoreLabel.text);
        Assert.Equal("0", PlayerPrefs.GetString("cc", ""));

        Assert.Equal(1, Count(Run("left", "wait 0.5"), "sfx Loose"));
        Run("up", "pin 3 left");
        // Coins are stored halved: "1.5" is 3 coins, and "3" below is 6.
        Assert.Equal("1.5", PlayerPrefs.GetString("cc", ""));
        Run("left", "up", "pin 1 right");
        Assert.Equal("3", PlayerPrefs.GetString("cc", ""));
    }

    [Fact]
    public void FallingBelowTheScreenEndsTheRun() {
        // Moves the body to y = -3.
        Assert.Equal(1, Count(Run("drop"), "sfx GameOver"));
        Assert.True(Host.gc.endLevelPanel.activeSelf);
        Assert.Null(GameObject.Find("Player"));
    }

    [Fact]
    public void HangingCreaturesBlinkAndFlickTheirFreeClaw() {
        Run("pin 1 left");
        var preview = Host.Item("default").player;
        var seen = new HashSet<string>();
        // 700 frames, about 11.7 s, of hanging; Subset allows other sprites to be seen as well.
        for (int i = 0; i < 700; i++) {
            Engine.Step(1f / 60);
            seen.Add("body " + Sprite(Host.player.body));
            seen.Add("claw " + Sprite(Host.player.RightHandPivot.parent));
            seen.Add("preview " + Sprite(preview.body));
            seen.Add("preview claw " + Sprite(preview.LeftHandPivot.parent));
        }
        Assert.Subset(seen, new HashSet<string> { "body default/1", "claw default/5", "preview default/1", "preview claw default/5" });
    }

    [Fact]
    public void ShopShowsCoinsBuysAndWearsSkins() {
        // Stored 15 shows as 30 coins; the reload rebuilds the shop so it reads the new value.
        PlayerPrefs.SetString("cc", "15");
        Run("reload");
        Assert.Contains("coins=30", Host.Screen());
        ShopListItem plain = Host.Item("default"), red = Host.Item("red"), gold = Host.Item("gold");
        Assert.True(plain.isBought);
        Assert.Equal(plain.GetComponent<TweenColor>().to, plain.GetComponent<UISprite>().color);
        Assert.Equal("default/0", Sprite(Host.player.body));

        Assert.Equal(1, Count(Run("click red"), "sfx Bought"));
        Assert.True(red.isBought && red.player.gameObject.activeSelf);
        Assert.False(red.lblValue.gameObject.activeInHierarchy);
        Assert.Equal("red/0", Sprite(red.player.body));
        // 30 coins less the price 20 leaves 10, stored halved as "5".
        Assert.Equal("5", PlayerPrefs.GetString("cc", ""));
        Assert.Equal(plain.GetComponent<TweenColor>().from, plain.GetComponent<UISprite>().color);

        // Gold costs 500, more than the 10 left, so nothing is bought.
        Assert.Equal(1, Count(Run("click gold"), "sfx Error"));
        Assert.False(gold.isBought);
        Assert.Equal("0", PlayerPrefs.GetString("sgold", "0"));

        // Clicking an item already bought selects it and wears the skin.
        Assert.Equal(1, Count(Run("click red"), "sfx Selected"));
        Assert.Equal("red", PlayerPrefs.GetString("cs", ""));
        var player = Host.player;
        Assert.Equal("red/0", Sprite(player.body));
        Assert.Equal("red/4", Sprite(player.LeftHandPivot.parent));
        // The pivot's parent is the claw and its grandparent the arm.
        Assert.Equal("red/6", Sprite(player.RightHandPivot.parent.parent));

        Host.gc.BlockSkin(true);
        // A blocked shop makes clicks silent.
        Assert.DoesNotContain("sfx", Run("click default"));
    }

    [Fact]
    public void BannerIsCreatedOncePerRunAndObeysTheButtons() {
        // The reload builds a second GameParams, yet only one active holder must remain.
        Run("reload", "banner hide", "banner show", "banner refresh");
        var said = output.ToString();
        Assert.Single(GameObject.FindGameObjectsWithTag("GameParams"));
        foreach (var line in new[] { "ad init", "banner BANNER created", "banner hidden", "banner shown", "banner refreshed" })
            Assert.Equal(1, Count(said, line));
    }

    [Fact]
    public void FpsLabelShowsTheFrameRate() {
        // 1001 steps of 1 ms each.
        for (int i = 0; i < 1001; i++) Engine.Step(0.001f);
        Assert.Contains("fps=1,000.0 FPS;", Host.Screen());
    }

    [Fact]
    public void ScoredPointsFloatUpFadeAndGo() {
        Run("pin 1 right");
        var popup = Host.gc.scoreLabel.transform.children.Single().GetComponent<UILabel>();
        Assert.Equal("+1", popup.text);
        // 72 frames, longer than the tweens' one-second length.
        Run("wait 1.2");
        Assert.Equal(27, popup.transform.localPosition.y, 3);
        Assert.Equal(0, popup.alpha, 3);
        Run("wait 0.35");
        Assert.Empty(Host.gc.scoreLabel.transform.children);
    }
}
