namespace AlneDor.Model.EnumDefine
{
    /// <summary>
    /// 体检科室
    /// </summary>
    public enum EnumTjLocationId
    {
        /// <summary>
        /// 组体检
        /// </summary>
        GroupTj = 1,
        /// <summary>
        /// 体检
        /// </summary>
        Tj = 2
    }
}
