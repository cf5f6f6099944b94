namespace AlneDor.Model
{
    /// <summary>
    /// 日志表编号
    /// </summary>
    public enum EnumTableID
    {
        /// <summary>
        /// 会员卡
        /// </summary>
        VipCard = 1
    }
}
