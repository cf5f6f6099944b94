namespace AlneDor.Model.EnumDefine
{
    /// <summary>
    /// 库房业务类型（管理性支出、调拨入库与服务端退回时查找的类型取同一值）
    /// </summary>
    public enum HuActTypeEnum
    {
        /// <summary>
        /// 库房业务类型RETURNogInto
        /// </summary>
        HuActTypeRETURNogInto = 1,
        /// <summary>
        /// 库房业务类型WzTo药房
        /// </summary>
        HuActTypeWzToRm = 2,
        /// <summary>
        /// 入库单
        /// </summary>
        入库单 = 3,
        /// <summary>
        /// 出库单
        /// </summary>
        出库单 = 4,
        /// <summary>
        /// 报损报溢
        /// </summary>
        报损报溢 = 5,
        /// <summary>
        /// 收入单据
        /// </summary>
        收入单据 = 6,
        /// <summary>
        /// 申领单
        /// </summary>
        申领单 = 7,
        /// <summary>
        /// 管理性支出
        /// </summary>
        管理性支出 = HuActTypeWzToRm,
        /// <summary>
        /// 调拨入库
        /// </summary>
        调拨入库 = HuActTypeRETURNogInto,
        /// <summary>
        /// 调拨出库
        /// </summary>
        调拨出库 = 10,
        /// <summary>
        /// 退库单
        /// </summary>
        退库单 = 11,
        /// <summary>
        /// 院内退药单
        /// </summary>
        院内退药单 = 12
    }
}
