/*
 * Lazily creates one shared AppsFlyerService on first read of Instance and returns that same
 * object on every later read.
 */
using UnityEngine;

public class AppsFlyerService
{
    private static AppsFlyerService _instance;
    public static AppsFlyerService Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new AppsFlyerService();
            }

            return _instance;
        }
    }

    public void InitAppsFlyer()
    {
   
    }
}
