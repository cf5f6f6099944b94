namespace AlneDor.Model.EnumDefine
{
    /// <summary>
    /// Values are powers of two, so styles can be combined as bit flags.
    /// </summary>
    public enum EnumItemGridCustomStyle
    {
        /// <summary>
        ///  特检
        /// </summary>
        IsSpecial=1,
        /// <summary>
        ///  拆方
        /// </summary>
        IsDiscDiag=2,
         /// <summary>
        /// 医保
        /// </summary>
        IsGfType=4,
        /// <summary>
        /// 加价
        /// </summary>
        OptionPrice=8,
        /// <summary>
        /// 限制
        /// </summary>
        IsRpForbid=16
    }
}
