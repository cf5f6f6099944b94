using System.ComponentModel;

namespace AlneDor.Model.EnumDefine
{
    /// <summary>
    /// 二级模块权限
    /// </summary>
    public enum EnumCanAccesTwoModul
    {
        /// <summary>
        /// Accept
        /// </summary>
        [Description("治疗方案")]
        Accept = 1,
        /// <summary>
        /// Basic
        /// </summary>
        [Description("门诊就诊")]
        Basic = 2,
        /// <summary>
        /// ModulEdit
        /// </summary>
        [Description("门诊就诊")]
        ModulEdit = 3,
        /// <summary>
        /// 病历
        /// </summary>
        [Description("门诊就诊")]
        病历 = 4,
        /// <summary>
        /// 科室分检
        /// </summary>
        科室分检 = 5
    }
}
