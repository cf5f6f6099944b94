using ESPlus.Rapid;

namespace AlneDor.Config
{
    /// <summary>
    /// 即时通讯引擎（登录后创建）
    /// </summary>
    public static class ChatEngine
    {
        /// <summary>
        /// 客户端通讯引擎
        /// </summary>
        public static IRapidPassiveEngine RapidPassiveEngine { get; set; }

        /// <summary>
        /// 通讯是否可用
        /// </summary>
        public static bool IsActive
        {
            get { return RapidPassiveEngine != null; }
        }
    }
}
