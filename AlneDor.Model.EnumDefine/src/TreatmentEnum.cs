namespace AlneDor.Model.EnumDefine
{
    /// <summary>
    /// 治疗页签
    /// </summary>
    public static class TreatmentEnum
    {
        /// <summary>
        /// 精简版诊间：接诊时加载病历页（0）
        /// </summary>
        public const int FrmTreatmentSimpleWesternPatIndex = 0;
    }
}
