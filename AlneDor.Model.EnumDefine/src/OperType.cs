namespace AlneDor.Model.EnumDefine
{
    /// <summary>
    /// 操作类型
    /// </summary>
    public enum OperType
    {
        /// <summary>
        /// 新增
        /// </summary>
        新增 = 1,
        /// <summary>
        /// 修改
        /// </summary>
        修改 = 2,
        /// <summary>
        /// 删除
        /// </summary>
        删除 = 3
    }
}
