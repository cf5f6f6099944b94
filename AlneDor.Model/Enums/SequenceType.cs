namespace AlneDor.Model
{
    /// <summary>
    /// 序号类型
    /// </summary>
    public enum SequenceType
    {
        /// <summary>
        /// 病人卡号
        /// </summary>
        PatientCardNumber = 11
    }
}
