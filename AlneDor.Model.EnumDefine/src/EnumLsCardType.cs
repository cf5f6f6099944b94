namespace AlneDor.Model.EnumDefine
{
    /// <summary>
    /// 报卡类型
    /// </summary>
    public enum EnumLsCardType
    {
        /// <summary>
        /// Numbering starts at 2; there is no member for 1.
        /// </summary>
        初次报告=2,
        订正报告=3

    }
}
