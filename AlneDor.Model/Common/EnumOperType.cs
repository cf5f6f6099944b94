namespace AlneDor.Model
{
    /// <summary>
    /// 操作类型
    /// </summary>
    public enum EnumOperType
    {
        /// <summary>
        /// 调拨兑换出
        /// </summary>
        调拨兑换出 = 1
    }
}
