/*
 * Entry point that starts the SDK once. initSDK sets a static guard, creates Instance, then starts
 * analytics and ads, and any repeat call only logs a warning. setLogDebug records the flag and
 * forwards it to the Java logging switch.
 */
using UnityEngine;
using Zaldetro.Platform;
using Zaldetro.Analytics;

namespace Zaldetro.Api
{
    public class ZaldetroSDK
    {
        public static ZaldetroSDK Instance { get; private set; }

        private static bool initialized = false;
        private static bool isDebuggable = false;

        public static void initSDK() 
        {
            if (initialized) {
                Debug.LogWarning("[Esi Ads] The SDK has been initialized, please do not initialize the SDK repeatedly.");
                return;
            }

            initialized = true;
            Instance = new ZaldetroSDK();
            ZaldetroAnalytics.Start();
            ZaldetroAdvert.initAdvert();
        }


        public static void setLogDebug(bool value) 
        {
            isDebuggable = value;
            ZaldetroAnalytics.SetLogEnabled(value);
        }

    }
}
