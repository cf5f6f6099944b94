namespace AlneDor.Model.EnumDefine
{
    /// <summary>
    /// 库存动作类型（对应库存日志的动作类型值）
    /// </summary>
    public enum ActionTypeEnum
    {
        /// <summary>
        /// 采购入库
        /// </summary>
        BuyIn = 1,
        /// <summary>
        /// 其他入库
        /// </summary>
        OtherIn = 2,
        /// <summary>
        /// 退回入库
        /// </summary>
        BackIn = 3,
        /// <summary>
        /// 科室领用出库
        /// </summary>
        DeptOut = 4,
        /// <summary>
        /// 销售出库
        /// </summary>
        SaleOut = 5,
        /// <summary>
        /// 退货出库
        /// </summary>
        BackOut = 6,
        /// <summary>
        /// 报损出库
        /// </summary>
        LoseOut = 7
    }
}
