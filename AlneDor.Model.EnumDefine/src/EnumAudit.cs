using System.ComponentModel;

namespace AlneDor.Model.EnumDefine
{
    /// <summary>
    /// 审核权限
    /// </summary>
    public enum EnumAudit
    {
        /// <summary>
        /// 医生修改
        /// </summary>
        [Description("编辑")]
        DocModify = 1,
        /// <summary>
        /// 医生
        /// </summary>
        [Description("编辑")]
        Doctor = 2,
        /// <summary>
        /// 治疗
        /// </summary>
        [Description("编辑")]
        Treatment = 3,
        /// <summary>
        /// 批准维护
        /// </summary>
        批准维护 = 4,
        /// <summary>
        /// 未签发
        /// </summary>
        [Description("编辑")]
        未签发 = 5
    }
}
