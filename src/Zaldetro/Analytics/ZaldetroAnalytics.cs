/*
 * Static facade the game calls for analytics and remote configuration, where each method hands its
 * arguments unchanged to the shared Android analytics bridge. That bridge is created on first use
 * and calls into the Java singleton. Start does nothing, so the bridge is built lazily by
 * whichever call comes first.
 */
using System.Collections.Generic;
using UnityEngine;
using Zaldetro.Platform;
using Zaldetro.Api;

namespace Zaldetro.Analytics
{
    /**
     * The ZaldetroAnalytics class provides analytics for events for your application.
     */
    public class ZaldetroAnalytics
    {
        public static void Start() 
        {
        }

        public static void SetLogEnabled(bool value) 
        {
          ZaldetroAnalyticsForAndroid.getInstance().SetLogEnabled(value);
        }


        /// <summary>
        /// Returns whatever Java reports for key. defaultValue is passed through to Java, and this
        /// method applies no fallback of its own.
        /// </summary>
        public static string ConfigValueForKey(string key, string defaultValue) 
        {
          return ZaldetroAnalyticsForAndroid.getInstance().GetCloudConfig(key, defaultValue);
        }


        public static void OnEnterGame()
        {
             ZaldetroAnalyticsForAndroid.getInstance().onEnterGame();
        }

        public static void OnEnterLaunchLoading()
        {
            ZaldetroAnalyticsForAndroid.getInstance().onEnterLaunchLoading();
        }


        public static void SetUserGuideByStep(string step)
        {
             ZaldetroAnalyticsForAndroid.getInstance().onUserGuideStep(step);
        }


        public static void SetUserLevel(int level) 
        {
             ZaldetroAnalyticsForAndroid.getInstance().SetUserLevel(level);
        }

        public static void StartLevel(string level) 
        {
             ZaldetroAnalyticsForAndroid.getInstance().StartLevel(level);
        }

        public static void FinishLevel(string level) 
        {
             ZaldetroAnalyticsForAndroid.getInstance().FinishLevel(level);
        }

        public static void FailLevel(string level) 
        {
             ZaldetroAnalyticsForAndroid.getInstance().FailLevel(level);
        }

        /// <summary>
        /// The bridge routes the ids yl_enter_game and yl_enter_launch_loading to the dedicated
        /// enter-game and launch-loading Java calls instead of the generic event call.
        /// </summary>
        public static void Event(string eventId)
        {
            ZaldetroAnalyticsForAndroid.getInstance().Event(eventId);
        }


        public static void Event(string eventId, Dictionary<string,string> attributes) 
        {
             ZaldetroAnalyticsForAndroid.getInstance().Event(eventId, attributes);
        }
    }

}
