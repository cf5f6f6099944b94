namespace AlneDor.Model.EnumDefine
{
    /// <summary>
    /// 审核类型
    /// </summary>
    public enum EnumAuditType
    {
        /// <summary>
        /// 库房审核
        /// </summary>
        HuAudit = 1
    }
}
