namespace AlneDor.Model.EnumDefine
{
    /// <summary>
    /// 治疗页签
    /// </summary>
    public enum EnumTreatmentTabIndex
    {
        /// <summary>
        /// 诊断页
        /// </summary>
        DiagnosisTab = 0,
        /// <summary>
        /// 治疗页
        /// </summary>
        TreatmentTab = 1,
        /// <summary>
        /// 病历页
        /// </summary>
        MedicalTab = 2,
        /// <summary>
        /// 其它页
        /// </summary>
        OtherTab = 3,
        /// <summary>
        /// 影像附件页
        /// </summary>
        ImageAccessoryTab = 4,
        /// <summary>
        /// 推荐治疗页
        /// </summary>
        RecommendTreatment = 5,
        /// <summary>
        /// 诊断
        /// </summary>
        Diagnosis = 0,
        /// <summary>
        /// 西药
        /// </summary>
        WesternMedicinez = 0,
        /// <summary>
        /// 中药
        /// </summary>
        ChineseMedicinez = 1,
        /// <summary>
        /// 营养药
        /// </summary>
        Nutrition = 5,
        /// <summary>
        /// 检查
        /// </summary>
        Check = 2,
        /// <summary>
        /// 治疗
        /// </summary>
        Treatment = 3,
        /// <summary>
        /// 其它项目
        /// </summary>
        OtherItem = 4,
        /// <summary>
        /// 西药处方
        /// </summary>
        西药处方 = 0,
        /// <summary>
        /// 中药处方
        /// </summary>
        中药处方 = 1,
        /// <summary>
        /// 检验检查
        /// </summary>
        检验检查 = 2,
        /// <summary>
        /// 诊疗项目
        /// </summary>
        诊疗项目 = 3
    }
}
