namespace AlneDor.Model.EnumDefine
{
    /// <summary>
    /// 性别
    /// </summary>
    public enum EnumSex
    {
        /// <summary>
        /// F
        /// </summary>
        F = 1,
        /// <summary>
        /// Female
        /// </summary>
        Female = 2,
        /// <summary>
        /// M
        /// </summary>
        M = 3,
        /// <summary>
        /// Male
        /// </summary>
        Male = 4,
        /// <summary>
        /// O
        /// </summary>
        O = 5,
        /// <summary>
        /// 其他
        /// </summary>
        Other = 6,
        /// <summary>
        /// 女
        /// </summary>
        女 = 7,
        /// <summary>
        /// 男
        /// </summary>
        男 = 8
    }
}
