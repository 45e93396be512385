/*
 * Keeps one persistent object that owns an AdMob banner across scene loads. Awake removes a
 * duplicate tagged GameParams and marks the survivor DontDestroyOnLoad. Start initializes the
 * AdMob controller once and creates a top-centred banner. ShowBanner, HideBanner and RefreshBanner
 * then act on that banner.
 */
using UnityEngine;

public class GameParams : MonoBehaviour {

    private GoogleMobileAdBanner Android_banner1;
    private iAdBanner IOS_banner1;
    private const string MY_BANNERS_AD_UNIT_ID = "YOUR_BANNER_AD_UNIT_ID";
    private const string MY_INTERSTISIALS_AD_UNIT_ID = "YOUR_INTERSTITIAL_AD_UNIT_ID";
    public bool autoPlay = false;

    void Start () {

         if(!AndroidAdMobController.instance.IsInited) {
             AndroidAdMobController.instance.Init(MY_BANNERS_AD_UNIT_ID);


             if(Android_banner1 == null) {
                 Android_banner1 = AndroidAdMobController.instance.CreateAdBanner(TextAnchor.UpperCenter, GADBannerSize.BANNER);

             }
         }
    }
	
    void Awake() {
        // When the tag search finds another holder (the one kept from an earlier scene), this one
        // is destroyed before DontDestroyOnLoad runs, so the kept banner survives.
        ClearInstances();
        
        DontDestroyOnLoad(this);
    }

    void ClearInstances() {
        GameObject[] obj = GameObject.FindGameObjectsWithTag("GameParams");
        
        // The search includes this object, so a count above one means another holder already
        // exists.
        if(obj.Length > 1) {
            DestroyImmediate(gameObject);
        }
    }

    public void ShowBanner() {
        if(Android_banner1 != null) {
            Android_banner1.Show();
        } else {
            // This branch only creates a smart-size banner at the top centre; it does not call
            // Show.
            Android_banner1 = AndroidAdMobController.instance.CreateAdBanner(TextAnchor.UpperCenter, GADBannerSize.SMART_BANNER);
        }
    }

    public void HideBanner() {
        // Hide and Refresh are skipped until the banner reports it is loaded, and hiding also
        // requires it to be on screen.
        if(Android_banner1 != null && Android_banner1.IsLoaded && Android_banner1.IsOnScreen) {
            Android_banner1.Hide();
        }
    }

    public void RefreshBanner() {
        if(Android_banner1 != null && Android_banner1.IsLoaded) {
            Android_banner1.Refresh();
        }
    }
}
