namespace AlneDor.Model.EnumDefine
{
    /// <summary>
    /// 患者类型
    /// </summary>
    public enum EnumPatType
    {
        /// <summary>
        /// GENERAL
        /// </summary>
        GENERAL = 1
    }
}
