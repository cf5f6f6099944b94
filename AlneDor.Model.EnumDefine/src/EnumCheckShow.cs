namespace AlneDor.Model.EnumDefine
{
    /// <summary>
    /// 显示方式
    /// </summary>
    public enum EnumCheckShow
    {
        /// <summary>
        /// Collapsed
        /// </summary>
        Collapsed = 1,
        /// <summary>
        /// 显示
        /// </summary>
        Show = 2
    }
}
