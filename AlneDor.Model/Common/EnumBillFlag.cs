namespace AlneDor.Model
{
    /// <summary>
    /// 单据标志
    /// </summary>
    public enum EnumBillFlag
    {
        /// <summary>
        /// 门住药房发药随机实时扣减
        /// </summary>
        门住药房发药随机实时扣减 = 1
    }
}
