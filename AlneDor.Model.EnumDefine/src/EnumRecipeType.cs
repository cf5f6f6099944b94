namespace AlneDor.Model.EnumDefine
{
    /// <summary>
    /// 处方类型
    /// </summary>
    public enum EnumRecipeType
    {
        /// <summary>
        /// 全部（诊疗界面的治疗项目以此为类型，同治疗）
        /// </summary>
        All = 1,
        /// <summary>
        /// 治疗
        /// </summary>
        Treatment = 1,
        /// <summary>
        /// 治疗
        /// </summary>
        治疗 = 1,
        /// <summary>
        /// 理疗
        /// </summary>
        Physiotherapy = 2,
        /// <summary>
        /// 检查
        /// </summary>
        Check = 3,
        /// <summary>
        /// 检查
        /// </summary>
        检查 = 3,
        /// <summary>
        /// 中药
        /// </summary>
        ChineseMedicine = 4,
        /// <summary>
        /// 中药
        /// </summary>
        ChineseHerb = 4,
        /// <summary>
        /// 中药
        /// </summary>
        ChinaMedicine = 4,
        /// <summary>
        /// 中药（西药处方打印所用的类型，与草药分开）
        /// </summary>
        中药 = 5,
        /// <summary>
        /// 草药
        /// </summary>
        草药 = 4,
        /// <summary>
        /// 西药
        /// </summary>
        WesternMedicine = 5,
        /// <summary>
        /// 西药
        /// </summary>
        WesternHerb = 5,
        /// <summary>
        /// 西药
        /// </summary>
        Medicine = 5,
        /// <summary>
        /// 其它项目
        /// </summary>
        Chil = 7,
        /// <summary>
        /// 其它
        /// </summary>
        Other = 7,
        /// <summary>
        /// 其它
        /// </summary>
        OtherItem = 7,
        /// <summary>
        /// 营养药
        /// </summary>
        Nutrition = 8,
        /// <summary>
        /// 营养药
        /// </summary>
        Nurient = 8,
        /// <summary>
        /// 营养药
        /// </summary>
        营养药 = 8,
        /// <summary>
        /// 附加治疗
        /// </summary>
        FuJiaTreatment = 6,
        /// <summary>
        /// 针灸处方
        /// </summary>
        AcupunctureRecipe = 2,
        /// <summary>
        /// 输液治疗
        /// </summary>
        InfusionTreatment = 7,
        /// <summary>
        /// 心理治疗
        /// </summary>
        PsychologicalTreatment = 8,
        /// <summary>
        /// 普通门诊处方
        /// </summary>
        OrdinaryClinicRecipe = 1,
        /// <summary>
        /// 草药单
        /// </summary>
        HerbalVoucher = 4,
        /// <summary>
        /// 检查单
        /// </summary>
        InspectionVoucher = 3,
        /// <summary>
        /// 其它单
        /// </summary>
        OtherVoucher = 5
    }
}
