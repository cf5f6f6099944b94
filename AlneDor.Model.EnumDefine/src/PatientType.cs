namespace AlneDor.Model.EnumDefine
{
    /// <summary>
    /// 患者类型
    /// </summary>
    public enum PatientType
    {
        /// <summary>
        /// 患者
        /// </summary>
        Pat = 1
    }
}
