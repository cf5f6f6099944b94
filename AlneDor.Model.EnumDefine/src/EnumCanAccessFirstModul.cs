using System.ComponentModel;

namespace AlneDor.Model.EnumDefine
{
    /// <summary>
    /// 一级模块权限（判断时取模块标题：有 Description 的取其 Description，否则取项名）
    /// </summary>
    public enum EnumCanAccessFirstModul
    {
        /// <summary>
        /// 病例
        /// </summary>
        [Description("门诊就诊")]
        Case = 1,
        /// <summary>
        /// Modul门诊诊所
        /// </summary>
        [Description("门诊就诊")]
        Modul_OuClinic = 2,
        /// <summary>
        /// 治疗
        /// </summary>
        [Description("门诊就诊")]
        Treatment = 3,
        /// <summary>
        /// 门急诊
        /// </summary>
        [Description("门诊就诊")]
        门急诊 = 4,
        /// <summary>
        /// 门诊就诊
        /// </summary>
        门诊就诊 = 5
    }
}
