namespace AlneDor.Model.EnumDefine
{
    /// <summary>
    /// 序号类型
    /// </summary>
    public enum EnumSequenceNumType
    {
        /// <summary>
        /// 条形编码检验
        /// </summary>
        BarCodeLis = 1,
        /// <summary>
        /// BsXdRp编码
        /// </summary>
        BsXdRp_Code = 2,
        /// <summary>
        /// 卡号
        /// </summary>
        CardNo = 3,
        /// <summary>
        /// Clinics号（门诊号，与 MzRegNo 同一序列）
        /// </summary>
        ClinicsNo = 9,
        /// <summary>
        /// Combo
        /// </summary>
        Combo = 5,
        /// <summary>
        /// 会诊编号
        /// </summary>
        ConsultationID = 6,
        /// <summary>
        /// 检验
        /// </summary>
        LIS = 7,
        /// <summary>
        /// 门诊处方号（与 OuRecipe 同一序列：一次就诊的处方按处方号区分）
        /// </summary>
        MZRecipeNum = 10,
        /// <summary>
        /// 门诊挂号号
        /// </summary>
        MzRegNo = 9,
        /// <summary>
        /// 门诊处方
        /// </summary>
        OuRecipe = 10,
        /// <summary>
        /// 单价Specime号
        /// </summary>
        PriceSpecimeNum = 11,
        /// <summary>
        /// 处方号（网络接口开的处方，与 OuRecipe 同一序列）
        /// </summary>
        RecipeNO = 10,
        /// <summary>
        /// 门诊挂号
        /// </summary>
        门诊挂号 = 13
    }
}
