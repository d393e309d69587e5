/*
 * Wraps the Java bridge object for analytics, with getInstance creating one shared instance
 * lazily. Level, guide and event calls pass their arguments to the matching Java methods. Events
 * with attributes are serialized to JSON first, and two reserved event ids are sent to dedicated
 * Java calls. Logging is switched through a static Java method instead of the cached object.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using Zaldetro.Api;



namespace Zaldetro.Platform
{
    /// <summary>
    /// Analytics side of the Java bridge. Every method forwards to the Java singleton fetched once
    /// in the constructor, and the Java method names must match those on BrabevoGamingSDKBridge.
    /// </summary>
    public class ZaldetroAnalyticsForAndroid
    {
        private static ZaldetroAnalyticsForAndroid Instance;
        private AndroidJavaObject javaObject;

        public static ZaldetroAnalyticsForAndroid getInstance()
        {
            if (Instance == null)
            {
                Instance = new ZaldetroAnalyticsForAndroid();
            }
            return Instance;
        }

        private ZaldetroAnalyticsForAndroid()
        {
            AndroidJavaClass bridgeClass = new AndroidJavaClass("com.zaldetro.common.BrabevoGamingSDKBridge");
            javaObject = bridgeClass.CallStatic<AndroidJavaObject>("getInstance", new object[] { });
        }







        private static string enterGameName = "yl_enter_game";
        private static string enterLaunchLoading = "yl_enter_launch_loading";

        public void onEnterGame()
        {
            javaObject.Call("onEnterGame");
        }


        public void onEnterLaunchLoading()
        {
            javaObject.Call("onEnterLaunchLoading");
        }


        public void onUserGuideStep(string step)
        { 
            javaObject.Call("onUserGuideStep", step);
        }

        public void SetUserLevel(int level)
        {
            javaObject.Call("setUserLevel", level);
        }

        public void StartLevel(string level)
        {
            javaObject.Call("startLevel", level);
        }


        public void FinishLevel(string level)
        {
            javaObject.Call("finishLevel", level);
        }

        public void FailLevel(string level)
        {
            javaObject.Call("failLevel", level);
        }

        public void Event(string eventId)
        {
            // Equals is called on eventId, so the id must not be null. For example,
            // "yl_enter_game" goes to onEnterGame and never reaches the generic event method.
            if (eventId.Equals(enterGameName))
            {
                onEnterGame();
                return;
            }

            if (eventId.Equals(enterLaunchLoading))
            {
                onEnterLaunchLoading();
                return;
            }
    
            javaObject.Call("event", eventId);
        }

        public void Event(string eventId, Dictionary<string, string> dict)
        {
            // The attributes travel as one JSON string, so the Java side receives text, not a map.
            string dictJson = JSONObject.Serialize(dict);
            javaObject.Call("eventMap", eventId, dictJson);
        }

        public void SetLogEnabled(bool value)
        {
            // Uses a fresh class reference and a static call, so this switch does not go through
            // javaObject.
            AndroidJavaClass bridgeClass = new AndroidJavaClass("com.zaldetro.common.BrabevoGamingSDKBridge");
            bridgeClass.CallStatic("setLogEnabled", value);
        }


        public string GetCloudConfig(string key, string def)
        {
           return javaObject.Call<string>("getCloudConfig", key, def);
        }

    }
}
