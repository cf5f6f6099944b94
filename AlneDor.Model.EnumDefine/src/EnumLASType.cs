namespace AlneDor.Model.EnumDefine
{
    /// <summary>
    /// 收费时生成发药记录的处方类型（OuRecipe.LsRepType）
    /// </summary>
    public enum EnumLASType
    {
        /// <summary>
        /// 中药处方
        /// </summary>
        CHEMICAL_MEDICINE = 4,
        /// <summary>
        /// 西药处方
        /// </summary>
        DRUG = 5
    }
}
