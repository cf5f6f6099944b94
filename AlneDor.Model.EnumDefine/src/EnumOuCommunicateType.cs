namespace AlneDor.Model.EnumDefine
{
    /// <summary>
    /// 门诊沟通类型
    /// </summary>
    public enum EnumOuCommunicateType
    {
        /// <summary>
        /// 其它
        /// </summary>
        其它 = 1,
        /// <summary>
        /// 回访
        /// </summary>
        回访 = 2,
        /// <summary>
        /// 病人
        /// </summary>
        病人 = 3,
        /// <summary>
        /// 预约
        /// </summary>
        预约 = 4
    }
}
