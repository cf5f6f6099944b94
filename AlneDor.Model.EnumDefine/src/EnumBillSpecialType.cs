namespace AlneDor.Model.EnumDefine
{
    /// <summary>
    /// 单据翻页方式
    /// </summary>
    public enum EnumBillSpecialType
    {
        /// <summary>
        /// GetMax单据
        /// </summary>
        GetMaxBill = 1,
        /// <summary>
        /// GetMin单据
        /// </summary>
        GetMinBill = 2,
        /// <summary>
        /// GetNext单据
        /// </summary>
        GetNextBill = 3,
        /// <summary>
        /// Get上次单据
        /// </summary>
        GetPreviousBill = 4
    }
}
