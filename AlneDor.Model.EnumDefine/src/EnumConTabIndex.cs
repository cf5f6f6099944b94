namespace AlneDor.Model.EnumDefine
{
    /// <summary>
    /// 诊疗内容页签
    /// </summary>
    public enum EnumConTabIndex
    {
        /// <summary>
        /// 诊所
        /// </summary>
        Clinic = 1,
        /// <summary>
        /// DiagTypewritng
        /// </summary>
        DiagTypewritng = 0,
        /// <summary>
        /// 诊断
        /// </summary>
        Diagnosis = 2,
        /// <summary>
        /// Historical记录
        /// </summary>
        HistoricalRecord = 3,
        /// <summary>
        /// 历史
        /// </summary>
        History = 2,
        /// <summary>
        /// JALBEREX病例DCT
        /// </summary>
        JALBEREXCaseDCT = 6,
        /// <summary>
        /// 病历历史
        /// </summary>
        MedicalHistory = 0,
        /// <summary>
        /// 病历历史Records
        /// </summary>
        MedicalHistoryRecords = 3,
        /// <summary>
        /// 病历记录
        /// </summary>
        MedicalRecord = 8,
        /// <summary>
        /// 原记录
        /// </summary>
        OldRecord = 1,
        /// <summary>
        /// 治疗
        /// </summary>
        Treatment = 10,
        /// <summary>
        /// 治疗页签
        /// </summary>
        TreatmentTab = 1,
        /// <summary>
        /// 西药AndHerbs页签
        /// </summary>
        WesternAndHerbsTab = 1
    }
}
