namespace AlneDor.Model.EnumDefine
{
    /// <summary>
    /// 煎药方式
    /// </summary>
    public enum EnumLsCookSelf
    {
        /// <summary>
        /// 代煎 is 1 and 自煎 is 2, the same order as EnumCookSelf.
        /// </summary>
        代煎=1,
        自煎=2
    }
}
