namespace AlneDor.Model
{
    /// <summary>
    /// 患者类别
    /// </summary>
    public enum EnumPatientClass
    {
        /// <summary>
        /// 门诊
        /// </summary>
        门诊 = 1
    }
}
