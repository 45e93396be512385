// Stand-in for the ad plug-in's AdMob controller and banners: there is no ad service here; a banner
// loads at once and each call prints one line.
using System;
using UnityEngine;

public enum GADBannerSize { BANNER, SMART_BANNER }

public class AndroidAdMobController {
    public static AndroidAdMobController instance = new AndroidAdMobController();
    public bool IsInited;

    public void Init(string adUnitId) { IsInited = true; Console.WriteLine("ad init"); }

    public GoogleMobileAdBanner CreateAdBanner(TextAnchor anchor, GADBannerSize size) {
        Console.WriteLine("banner " + size + " created");
        return new GoogleMobileAdBanner();
    }
}

public class GoogleMobileAdBanner {
    public bool IsLoaded = true, IsOnScreen = true;
    public void Show() { IsOnScreen = true; Console.WriteLine("banner shown"); }
    public void Hide() { IsOnScreen = false; Console.WriteLine("banner hidden"); }
    public void Refresh() { Console.WriteLine("banner refreshed"); }
}

public class iAdBanner { }
