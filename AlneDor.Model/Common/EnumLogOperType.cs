namespace AlneDor.Model
{
    /// <summary>
    /// 日志操作类型
    /// </summary>
    public enum EnumLogOperType
    {
        /// <summary>
        /// 修改
        /// </summary>
        修改 = 1
    }
}
