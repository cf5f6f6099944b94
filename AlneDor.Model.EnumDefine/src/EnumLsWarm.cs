namespace AlneDor.Model.EnumDefine
{
    /// <summary>
    /// 取暖类型
    /// </summary>
    public enum EnumLsWarm
    {
        /// <summary>
        /// Stored as codes starting at 1.
        /// </summary>
        电炉=1,
        空调=2
    }
}
