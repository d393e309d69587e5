/*
 * Gathers, as compile-time string constants, the app, ad placement, analytics and attribution
 * identifiers under the same names as the configuration keys. The shown configuration getters read
 * from the Java assets instead, so editing these constants does not change what those getters
 * return.
 */
namespace Zaldetro.Api
{
    /// <summary>
    /// These constant names match the keys ZaldetroConfig asks PropertiesUtils for, for example
    /// mGameId_AppId.
    /// </summary>
    public class ZaldetroKey
    {
        public const string mGameId_AppId = "YOUR_APP_ID";
        public const string mGameId_AppKey = "YOUR_APP_KEY";
        public const string mPlacementId_interstitial_all = "YOUR_INTERSTITIAL_PLACEMENT_ID";
        public const string mPlacementId_rewardvideo_all = "YOUR_REWARDVIDEO_PLACEMENT_ID";
        public const string mAdmobAppId = "YOUR_ADMOB_APP_ID";
        public const string mGameId_analytic_key = "YOUR_ANALYTIC_KEY";
        public const string mGameId_analytic_channel = "App Store";
        public const string mYLAppKey = "YOUR_YL_APP_KEY";
        public const string mActionSetId = "xxx";
        public const string mSecretKey = "xxx";
        public const string ADJUST_AppToken = "xxx";
        public const string ADJUST_PhoneToken = "xxx";
        public const string ADJUST_PadToken = "xxx";
    }
}
