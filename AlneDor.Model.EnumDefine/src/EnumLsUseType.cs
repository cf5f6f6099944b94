namespace AlneDor.Model.EnumDefine
{
    /// <summary>
    /// 涂敷方式
    /// </summary>
    public enum EnumLsUseType
    {
        /// <summary>
        /// Stored as codes starting at 1.
        /// </summary>
        全身=1,
        局部=2
    }
}
