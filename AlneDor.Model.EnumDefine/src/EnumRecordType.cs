namespace AlneDor.Model.EnumDefine
{
    /// <summary>
    /// 病历记录类型
    /// </summary>
    public enum EnumRecordType
    {
        /// <summary>
        /// 医嘱Notice
        /// </summary>
        AdviceNotice = 1,
        /// <summary>
        /// 检查
        /// </summary>
        Check = 2,
        /// <summary>
        /// Coures
        /// </summary>
        Coures = 3,
        /// <summary>
        /// 诊断
        /// </summary>
        Diagnose = 4,
        /// <summary>
        /// XRay
        /// </summary>
        XRay = 5
    }
}
