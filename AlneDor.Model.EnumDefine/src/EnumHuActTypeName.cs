namespace AlneDor.Model.EnumDefine
{
    /// <summary>
    /// 库房业务单名称
    /// </summary>
    public enum EnumHuActTypeName
    {
        /// <summary>
        /// 入库审核单
        /// </summary>
        入库审核单 = 1,
        /// <summary>
        /// 出库审核单
        /// </summary>
        出库审核单 = 2
    }
}
