/*
 * Holds one interstitial delegate and one reward-video delegate and routes ad results to them.
 * Callback picks the delegate by the flag value and converts the numeric result code to an AdEvent
 * through getAdEvent. It drops results silently when the flag matches neither constant or the
 * delegate is unset. Setting a delegate replaces the previous one, and OnDestroy clears both.
 */
namespace Zaldetro.Api
{
    public class ZaldetroAdvertDelegate
    {
        public const int ZaldetroSDK_ResulType_Interstitial = 1002;
        public const int ZaldetroSDK_ResulType_Video = 1003;
        private static ZaldetroAdvertDelegate.InterstitialAdDelegate _interstitialAdDelegate;
        private static ZaldetroAdvertDelegate.RewardVideoDelegate _rewardVideoDelegate;

        /// <summary>
        /// 设置插页广告回调delegate
        /// </summary>
        /// <param name="action">Action.</param>
        public static void setInterstitialAdDelegate(ZaldetroAdvertDelegate.InterstitialAdDelegate action)
        {
            // Passing null unregisters, so later interstitial results are ignored.
            _interstitialAdDelegate = action;
        }

        /// <summary>
        /// Sets the reward video delegate.
        /// </summary>
        /// <param name="action">回调方法</param>
        public static void setRewardVideoDelegate(ZaldetroAdvertDelegate.RewardVideoDelegate action)
        {
            _rewardVideoDelegate = action;
        }

        /// <summary>
        /// 静态时销毁回调
        /// </summary>
        public static void OnDestroy()
        {
            _interstitialAdDelegate = null;
            _rewardVideoDelegate = null;
        }



        /// <summary>
        /// 广告回调事件
        /// </summary>
        /// <param name="flag">类型 参#ZaldetroSDK_ResulType_Interstitial #ZaldetroSDK_ResulType_Video</param>
        /// <param name="resultCode">回调码</param>
        public static void Callback(int flag, int resultCode)
        {
            switch (flag)
            {
                case ZaldetroSDK_ResulType_Interstitial:
                    if (_interstitialAdDelegate != null)
                    {
                        _interstitialAdDelegate.Invoke(getAdEvent(resultCode));
                    }

                    break;
                case ZaldetroSDK_ResulType_Video:
                    if (_rewardVideoDelegate != null)
                    {
                        // rewarded is true only when resultCode equals RUSULT_CODE_SUCCESS (1).
                        // For example, code 1 yields (AdEventClose, true) and code 0 yields
                        // (AdEventClose, false), so this flag is the only way to tell those two
                        // closes apart.
                        _rewardVideoDelegate.Invoke(getAdEvent(resultCode), resultCode == ZaldetroConstants.RUSULT_CODE_SUCCESS);
                    }

                    break;
            }
        }

        /// <summary>
        /// 信息事件转adevent
        /// </summary>
        /// <returns>The ad event.</returns>
        /// <param name="value">Value.</param>
        public static ZaldetroConstants.AdEvent getAdEvent(int value)
        {
            // Codes 0 and 1 both become AdEventClose, so the enum value alone does not reveal
            // which of them arrived. Code -1 and any unlisted code, such as 7, fall back to
            // AdEventLoadFail. AdEventPurchase is never produced here.
            switch (value)
            {
                case 0:
                    return ZaldetroConstants.AdEvent.AdEventClose;
                case 1:
                    return ZaldetroConstants.AdEvent.AdEventClose;
                case 2:
                    return ZaldetroConstants.AdEvent.AdEventClick;
                case 3:
                    return ZaldetroConstants.AdEvent.AdEventLoaded;
                case 4:
                    return ZaldetroConstants.AdEvent.AdEventShowSuccess;
                case 5:
                    return ZaldetroConstants.AdEvent.AdEventShowFail;
                case -1:
                    return ZaldetroConstants.AdEvent.AdEventLoadFail;
                default:
                    return ZaldetroConstants.AdEvent.AdEventLoadFail;
            }
        }


        /// <summary>
        /// 插屏广告委托
        /// </summary>
        public delegate void InterstitialAdDelegate(ZaldetroConstants.AdEvent adEvent);

        /// <summary>
        /// 激励视频广告委托
        /// </summary>
        /// <param name="adEvent">广告事件</param>
        /// <param name="rewarded">奖励变量</param>
        public delegate void RewardVideoDelegate(ZaldetroConstants.AdEvent adEvent, bool rewarded);
       

    }

}
