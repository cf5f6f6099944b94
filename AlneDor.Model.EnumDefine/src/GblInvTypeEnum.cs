namespace AlneDor.Model.EnumDefine
{
    /// <summary>
    /// 发票类型（以数值字符串存入发票登记的InvType）
    /// </summary>
    public enum GblInvTypeEnum
    {
        /// <summary>
        /// 未知
        /// </summary>
        UnKnown = 0,
        /// <summary>
        /// 收费发票
        /// </summary>
        Fee = 1,
        /// <summary>
        /// 挂号发票
        /// </summary>
        RegFee = 2
    }
}
