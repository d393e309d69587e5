/*
 * Lazily created singleton that gives its callers a banner call that does nothing and a banner
 * height that is always zero.
 */
using UnityEngine;

public class AdMobService {

    public static AdMobService Instance
    {
        get
        {
            if (_instance == null) _instance = new AdMobService();

            return _instance;
        }
    }

    private static AdMobService _instance;

    //------------
    // Show
    //------------
    public void ShowBanner() {
    }

    public float GetBannerHeight() {
        return 0f;
    }
}
