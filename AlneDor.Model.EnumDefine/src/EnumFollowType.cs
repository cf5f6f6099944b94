namespace AlneDor.Model.EnumDefine
{
    /// <summary>
    /// 随访类型
    /// </summary>
    public enum EnumFollowType
    {
        /// <summary>
        /// 其他
        /// </summary>
        Other = 1,
        /// <summary>
        /// 所有回访
        /// </summary>
        所有回访 = 2
    }
}
