namespace AlneDor.Model.EnumDefine
{
    /// <summary>
    /// 日志类型
    /// </summary>
    public enum EnumLogType
    {
        /// <summary>
        /// 删除
        /// </summary>
        Delete = 1,
        /// <summary>
        /// 库房日志
        /// </summary>
        HuLog = 2,
        /// <summary>
        /// 操作日志
        /// </summary>
        OperationLog = 3
    }
}
