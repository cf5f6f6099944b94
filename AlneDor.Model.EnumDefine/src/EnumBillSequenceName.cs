namespace AlneDor.Model.EnumDefine
{
    /// <summary>
    /// 单据序号名称
    /// </summary>
    public enum EnumBillSequenceName
    {
        /// <summary>
        /// ZY_INVOICENO
        /// </summary>
        ZY_INVOICENO = 14
    }
}
