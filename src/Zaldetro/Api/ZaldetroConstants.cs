namespace Zaldetro.Api
{
    /// <summary>
    /// Result codes and AdEvent values. The enum numbers equal the codes getAdEvent receives,
    /// except code 1, which also becomes AdEventClose.
    /// </summary>
    public class ZaldetroConstants
    {
        /// <summary>
        /// Zaldetro SDK Constants
        /// </summary>
        public const string LIB_NAME = "__Internal";

        /// <summary>
        /// 操作成功(包括广告 支付等)
        /// </summary>
        public const int RUSULT_CODE_SUCCESS = 1;

        /// <summary>
        /// 操作失败(包括广告 支付等)
        /// </summary>
        public const int RUSULT_CODE_FAILED = 0;

        /// <summary>
        /// 操作取消(包括广告 支付等)
        /// </summary>
        public const int RUSULT_CODE_CANCEL = 2;

        /// <summary>
        /// 操作忽略(例如广告)
        /// </summary>
        public const int RUSULT_CODE_OMISSIVE = 4;

        /// <summary>
        /// Zaldetro回调广告事件类型
        /// </summary>
        public enum AdEvent
        {
            /// <summary>
            /// 关闭(播放前点击关闭 观看完成点击关闭)
            /// </summary>
            AdEventClose=0,

            /// <summary>
            /// 点击
            /// </summary>
            AdEventClick=2,

            /// <summary>
            /// 视频加载成功
            /// </summary>
            AdEventLoaded=3,

            /// <summary>
            /// 视频展示成功
            /// </summary>
            AdEventShowSuccess=4,

	    	/// <summary>
            /// 视频展示没有广告
            /// </summary>
            AdEventShowFail=5,

            /// <summary>
            /// 加载失败
            /// </summary>
            AdEventLoadFail=-1,

            /// <summary>
            /// getAdEvent never produces this value, so delegates only get it if it is cast in
            /// elsewhere.
            /// </summary>
            AdEventPurchase=6,
        }
    }
}
