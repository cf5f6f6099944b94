namespace AlneDor.Model.EnumDefine
{
    /// <summary>
    /// 随访方式
    /// </summary>
    public enum EnumFollowWay
    {
        /// <summary>
        /// 电话
        /// </summary>
        Phone = 1,
        /// <summary>
        /// 所有回访
        /// </summary>
        所有回访 = 2
    }
}
