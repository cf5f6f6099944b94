namespace AlneDor.Model.EnumDefine
{
    /// <summary>
    /// 单据审核类型
    /// </summary>
    public enum AuditTypeEnum
    {
        /// <summary>
        /// 库房审核
        /// </summary>
        HuAudit = 1
    }
}
