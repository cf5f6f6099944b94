namespace AlneDor.Model.EnumDefine
{
    /// <summary>
    /// 欠费查询类型
    /// </summary>
    public enum EnumGetArrearsType
    {
        /// <summary>
        /// 账户余额Amounts
        /// </summary>
        AccountBalanceAmounts = 1
    }
}
