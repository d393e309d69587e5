/*
 * Android bridge for ads. getInstance builds one shared instance, fetches the Java bridge
 * singleton and registers a proxy that implements the Java listener interface. Java ad results
 * then come back through onCallbackAdToUnity to whatever action setAdListener stored. Load, show
 * and readiness methods act only when the runtime platform is Android, and off Android they do
 * nothing or return false. Placement ids for loading are read from ZaldetroConfig on each call.
 */
using UnityEngine;
using System;
using Zaldetro.Api;


namespace Zaldetro.Platform
{
    public class ZaldetroForAndroid
    {
        private static ZaldetroForAndroid Instance;
        private ListenerAdapter listenerAdapter;
        private AndroidJavaObject javaObject;

        public static ZaldetroForAndroid getInstance()
        {
            if (Instance == null)
            {
                Instance = new ZaldetroForAndroid();
                // The adapter is created and handed to Java before getInstance returns. The
                // listener is therefore registered once, on first access, even though its action
                // is set later.
                Instance.listenerAdapter = new ListenerAdapter();
                Instance.javaObject.Call("setAndroidListener", Instance.listenerAdapter);
            }

            return Instance;
        }

        private ZaldetroForAndroid()
        {
            AndroidJavaClass bridgeClass = new AndroidJavaClass("com.zaldetro.common.BrabevoGamingSDKBridge");
            javaObject = bridgeClass.CallStatic<AndroidJavaObject>("getInstance", new object[] { });
        }

        public void initAdVert()
        {
            // Java initSDK receives the Unity current activity together with the app id and app
            // key read through ZaldetroConfig.
            using (AndroidJavaClass jcUnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                AndroidJavaObject currentActivity = jcUnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");

                if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.Android)
                {
                    Debug.Log("unity: initSDK " + currentActivity);
                    javaObject.Call("initSDK", currentActivity, ZaldetroConfig.getAPPID(), ZaldetroConfig.getAPPKEY());
                }
                else
                {
                       Debug.Log("yoloosdk: is not android platform");
                }
            }
        }


        public void LoadVideoAd()
        {
            if(UnityEngine.Application.platform == UnityEngine.RuntimePlatform.Android) {
                   Debug.Log("unity: loadVideoAd");
              javaObject.Call("loadVideoAd", ZaldetroConfig.getIdForVideo());
            }
        
        }

        public void showVideoAd(string placementKey) 
        {
            if(UnityEngine.Application.platform == UnityEngine.RuntimePlatform.Android) {
                  javaObject.Call("showVideo", placementKey);
            }
        }

        public bool videoAdIsLoaded() 
        {
            // The && short-circuits, so off Android the Java method is never called and the result
            // is false.
            return UnityEngine.Application.platform == UnityEngine.RuntimePlatform.Android && javaObject.Call<bool>("videoIsReady");
        }

        public void loadInterstitialAd() 
        {
            if(UnityEngine.Application.platform == UnityEngine.RuntimePlatform.Android) {
                javaObject.Call("loadInterstitialAd", ZaldetroConfig.getIdForInterstitial());
            }
        }

        public void showInterstitialAd(string placementKey) 
        {
            if(UnityEngine.Application.platform == UnityEngine.RuntimePlatform.Android) {
                javaObject.Call("showInterstitialAd", placementKey);
            }
        }

        public bool interstitialIsReady() 
        {
            return UnityEngine.Application.platform == UnityEngine.RuntimePlatform.Android && javaObject.Call<bool>("interstitialIsReady");
        }

        public bool canShowInterstitial(string key)
        {
            // The key goes to Java as given. ZaldetroAdvert passes null.
            return UnityEngine.Application.platform == UnityEngine.RuntimePlatform.Android && javaObject.Call<bool>("canShowInterstitial", key);
        }

        public void setAdListener(Action<int, int, string> action) 
        {
            listenerAdapter.receiveAdAction = action;
        }

        /// <summary>
        /// Java calls onCallbackAdToUnity on this proxy by matching the interface method name, and
        /// each call is passed straight to receiveAdAction.
        /// </summary>
        private class ListenerAdapter : AndroidJavaProxy
        {
            public Action<int,int,string> receiveAdAction;

            public ListenerAdapter() : base("com.zaldetro.common.AndroidListener")
            {
     
            }

            void onCallbackAdToUnity(int flag, int code, string errorMsg) {

                // receiveAdAction stays null until setAdListener runs, so results must not arrive
                // before initAdvert has installed it.
                receiveAdAction(flag, code, errorMsg);
            }
        }
    }
}
