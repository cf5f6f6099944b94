// 代替外部库 OMCS 的全局设置。
namespace OMCS
{
    /// <summary>
    /// 多媒体库的全局设置
    /// </summary>
    public static class GlobalUtil
    {
        /// <summary>
        /// 用户ID的最大长度
        /// </summary>
        private static byte _maxLengthOfUserID;

        public static void SetMaxLengthOfUserID(byte maxLength)
        {
            _maxLengthOfUserID = maxLength;
        }
    }
}
