namespace AlneDor.Model.EnumDefine
{
    /// <summary>
    /// 全局状态类型
    /// </summary>
    public static class EnumGblType
    {
        /// <summary>
        /// 作废标志
        /// </summary>
        public enum IsCancel
        {
            /// <summary>
            /// 未作废
            /// </summary>
            No = 0
        }
    }
}
