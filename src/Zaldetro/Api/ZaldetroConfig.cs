/*
 * Reads SDK identifiers from the app's bundled Java configuration. Each getter passes a fixed key
 * to getGameConfig, which calls a static Java utility to look that key up in the assets. Nothing
 * is cached, so every call crosses into Java again.
 */
using UnityEngine;

namespace Zaldetro.Api
{
    /// <summary>
    /// ZaldetroSdk 配置Key值
    /// </summary>
    public class ZaldetroConfig
    {

        public static string getIdForVideo()
        {
            return getGameConfig("mPlacementId_rewardvideo_all");
        }

        public static string getIdForInterstitial()
        {
            return getGameConfig("mPlacementId_interstitial_all");
        }

        public static string getIdForBanner()
        {
            return getGameConfig("mPlacementId_native_all");
        }

        public static string getAPPID()
        {
            return getGameConfig("mGameId_AppId");
        }


        public static string getAPPKEY()
        {
            return getGameConfig("mGameId_AppKey");
        }

        public static string getIdForAnalytic()
        {
            return getGameConfig("mGameId_analytic_key");
        }

        public static string getChannel()
        {
            return getGameConfig("mGameId_analytic_channel");
        }

        public static string getGameConfig(string key) 
        {      
            Debug.Log("Zaldetro: getGameConfig " + key);
            // The using block releases the Java class reference once the looked-up string has been
            // returned.
            using (AndroidJavaClass propertiesUtils = new AndroidJavaClass("com.zaldetro.common.PropertiesUtils"))
            {
                return propertiesUtils.CallStatic<string>("getBasicConfigValueFromAssets", key);
            }
        }
    }


}
