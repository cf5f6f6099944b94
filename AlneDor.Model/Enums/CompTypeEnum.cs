namespace AlneDor.Model
{
    /// <summary>
    /// 往来单位类型（BsCompany.CompType）
    /// </summary>
    public enum CompTypeEnum
    {
        /// <summary>
        /// 供应商
        /// </summary>
        Provider = 2
    }
}
