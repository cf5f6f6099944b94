// 代替外部库 ESPlus 的全局设置。
namespace ESPlus
{
    /// <summary>
    /// 消息引擎的全局设置
    /// </summary>
    public static class GlobalUtil
    {
        /// <summary>
        /// 用户ID的最大长度
        /// </summary>
        private static byte _maxLengthOfUserID;

        /// <summary>
        /// 消息的最大长度（字节）
        /// </summary>
        private static int _maxLengthOfMessage;

        public static void SetMaxLengthOfUserID(byte maxLength)
        {
            _maxLengthOfUserID = maxLength;
        }

        public static void SetMaxLengthOfMessage(int maxLength)
        {
            _maxLengthOfMessage = maxLength;
        }
    }
}
