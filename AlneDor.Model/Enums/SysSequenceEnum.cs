namespace AlneDor.Model
{
    /// <summary>
    /// 序号类型
    /// </summary>
    public enum SysSequenceEnum
    {
        /// <summary>
        /// 发票号
        /// </summary>
        InvoiceId = 14
    }
}
