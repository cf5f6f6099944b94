namespace AlneDor.Model.EnumDefine
{
    /// <summary>
    /// 检验类型
    /// </summary>
    public enum EnumLASType
    {
        /// <summary>
        /// CHEMICAL药品
        /// </summary>
        CHEMICAL_MEDICINE = 1,
        /// <summary>
        /// 药品
        /// </summary>
        DRUG = 2
    }
}
