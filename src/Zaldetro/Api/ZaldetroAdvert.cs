/*
 * Static ad API for the game. initAdvert starts the Java ad SDK and installs the forwarding
 * action, and ZaldetroAdvertDelegate then dispatches each result to the delegates the game
 * registered. Load, show and readiness calls go straight to the Android bridge. Delegates can be
 * set before or after initAdvert, because Callback reads them at the moment each result arrives.
 */
using UnityEngine;
using Zaldetro.Platform;

namespace Zaldetro.Api
{
    public class ZaldetroAdvert
    {
        public static void initAdvert() 
        {
            // Every Java ad result reaches ZaldetroAdvertDelegate.Callback through this action.
            // errorMsg is only logged and never reaches game delegates.
            ZaldetroForAndroid.getInstance().initAdVert();
            // getInstance already registered the adapter with Java on its first use, so this call
            // only replaces the C# action that the adapter invokes.
            ZaldetroForAndroid.getInstance().setAdListener(
                delegate(int flag, int code, string errorMsg){
                    ZaldetroAdvertDelegate.Callback(flag,code);
                    Debug.Log("unity: flag: "+flag);
                    Debug.Log("unity: resultCode: "+code);
                    if(errorMsg != null && errorMsg.Length>0) 
                    {
                        Debug.Log("unity: errorMsg: "+errorMsg);
                    }

                    return ;
                    }
                );
        }

        public static void SetRewardVideoDelegate(ZaldetroAdvertDelegate.RewardVideoDelegate action)
        {
            ZaldetroAdvertDelegate.setRewardVideoDelegate(action);
        }


        public static void SetInterstitialDelegate(ZaldetroAdvertDelegate.InterstitialAdDelegate action)
        {
            ZaldetroAdvertDelegate.setInterstitialAdDelegate(action);
        }

        public static void LoadRewardVideo() 
        {
            ZaldetroForAndroid.getInstance().LoadVideoAd();
        }

        public static void ShowRewardVideo(string placementKey = "")
        {
            ZaldetroForAndroid.getInstance().showVideoAd(placementKey);
        }

        public static bool VideoIsReady() 
        {
         return ZaldetroForAndroid.getInstance().videoAdIsLoaded();
        }

        public static void LoadInterstitialAd() 
        {
            ZaldetroForAndroid.getInstance().loadInterstitialAd();
        }

        /// <summary>
        /// With mustShow true, the Java frequency check is skipped. Otherwise a refusal is reported
        /// to the interstitial delegate as result code 5, which getAdEvent maps to AdEventShowFail,
        /// so callers see the same event as for a failed show.
        /// </summary>
        public static void ShowInterstitialAd(bool mustShow = false) 
        {
            if (CanShowInterstitial(mustShow)) {
                ZaldetroForAndroid.getInstance().showInterstitialAd("");
            } else {
                ZaldetroAdvertDelegate.Callback(ZaldetroAdvertDelegate.ZaldetroSDK_ResulType_Interstitial, 5);
            }
        }

        public static bool InterstitialIsReady() 
        {
           return ZaldetroForAndroid.getInstance().interstitialIsReady();
        }

        /// <summary>
        /// mustShow returns true without asking Java. Otherwise Java decides, and the result is
        /// false off Android.
        /// </summary>
        public static bool CanShowInterstitial(bool mustShow = false) 
        {
            bool result = false;
            if (mustShow) {
                result = true;
               } else {
                   result = ZaldetroForAndroid.getInstance().canShowInterstitial(null);
               }

            return result;
        }


    }
}
