namespace AlneDor.Model.EnumDefine
{
    /// <summary>
    /// 单据配置信息类型
    /// </summary>
    public enum BillNameTypeEnum
    {
        /// <summary>
        /// 单据说明
        /// </summary>
        Description,
        /// <summary>
        /// 主表业务名称
        /// </summary>
        MainBLLName,
        /// <summary>
        /// 主表实体名称
        /// </summary>
        MainModelName,
        /// <summary>
        /// 明细业务名称
        /// </summary>
        DetailBLLName,
        /// <summary>
        /// 明细实体名称
        /// </summary>
        DetailModelName,
        /// <summary>
        /// 库房字段名称
        /// </summary>
        HouseRoomName
    }
}
