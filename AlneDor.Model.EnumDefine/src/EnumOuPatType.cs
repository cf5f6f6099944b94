namespace AlneDor.Model.EnumDefine
{
    /// <summary>
    /// 门诊处方类别
    /// </summary>
    public enum EnumOuPatType
    {
        /// <summary>
        /// 诊疗费
        /// </summary>
        MedicalFee = 1,
        /// <summary>
        /// 理疗
        /// </summary>
        BCTreatment = 2,
        /// <summary>
        /// 体检
        /// </summary>
        TeJin = 3,
        /// <summary>
        /// 中药
        /// </summary>
        ChineseMedicine = 4,
        /// <summary>
        /// 西药
        /// </summary>
        WesternMedicine = 5,
        /// <summary>
        /// 中成药
        /// </summary>
        ChinesePatentMedicine = 8
    }
}
