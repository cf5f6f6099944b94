namespace AlneDor.Model.EnumDefine
{
    /// <summary>
    /// 一级模块权限
    /// </summary>
    public enum EnumCanAccessFirstModul
    {
        /// <summary>
        /// 病例
        /// </summary>
        Case = 1,
        /// <summary>
        /// Modul门诊诊所
        /// </summary>
        Modul_OuClinic = 2,
        /// <summary>
        /// 治疗
        /// </summary>
        Treatment = 3,
        /// <summary>
        /// 门急诊
        /// </summary>
        门急诊 = 4,
        /// <summary>
        /// 门诊就诊
        /// </summary>
        门诊就诊 = 5
    }
}
