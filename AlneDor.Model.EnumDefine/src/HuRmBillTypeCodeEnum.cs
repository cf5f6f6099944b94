namespace AlneDor.Model.EnumDefine
{
    /// <summary>
    /// 库房单据类型编码（界面用的中文名与服务端判断用的同类单据取同一值）
    /// </summary>
    public enum HuRmBillTypeCodeEnum
    {
        /// <summary>
        /// 进货P
        /// </summary>
        BuyP = HuStockReq,
        /// <summary>
        /// 库房调价
        /// </summary>
        HuAdjust = 2,
        /// <summary>
        /// 库房调价计划
        /// </summary>
        HuAdjustPlan = 3,
        /// <summary>
        /// 库房BS
        /// </summary>
        HuBS = 4,
        /// <summary>
        /// 库房退
        /// </summary>
        HuBack = 5,
        /// <summary>
        /// 库房CH
        /// </summary>
        HuCH = HuCheck,
        /// <summary>
        /// 库房检查
        /// </summary>
        HuCheck = 7,
        /// <summary>
        /// 库房KK
        /// </summary>
        HuKK = 8,
        /// <summary>
        /// 库房其他出
        /// </summary>
        HuOtherOut = 9,
        /// <summary>
        /// 库房出
        /// </summary>
        HuOut = 10,
        /// <summary>
        /// 库房Qt
        /// </summary>
        HuQt = 11,
        /// <summary>
        /// 库房库存
        /// </summary>
        HuStock = 12,
        /// <summary>
        /// 库房库存Req
        /// </summary>
        HuStockReq = 13,
        /// <summary>
        /// 库房WZContrary库房
        /// </summary>
        HuWZContraryHouse = 14,
        /// <summary>
        /// 库房WZ库房入
        /// </summary>
        HuWZHouseIn = 15,
        /// <summary>
        /// 库房药房Lock
        /// </summary>
        HuYFLock = 16,
        /// <summary>
        /// 库房Yue
        /// </summary>
        HuYue = 17,
        /// <summary>
        /// 药房调价
        /// </summary>
        RmAdjust = 18,
        /// <summary>
        /// 药房申请退药品
        /// </summary>
        RmApplyBackDrug = 19,
        /// <summary>
        /// 药房Appy药品
        /// </summary>
        RmAppyDrug = 20,
        /// <summary>
        /// 药房BS
        /// </summary>
        RmBS = 21,
        /// <summary>
        /// 药房Ks退
        /// </summary>
        RmKsBack = 22,
        /// <summary>
        /// 药房Ks出
        /// </summary>
        RmKsOut = 23,
        /// <summary>
        /// 药房其他入
        /// </summary>
        RmOtherIn = 24,
        /// <summary>
        /// 药房出
        /// </summary>
        RmOut = 25,
        /// <summary>
        /// 药房出Oth
        /// </summary>
        RmOutOth = 26,
        /// <summary>
        /// 药房盘亏
        /// </summary>
        RmPK = 27,
        /// <summary>
        /// 药房拼音码
        /// </summary>
        RmPy = 28,
        /// <summary>
        /// Rmback
        /// </summary>
        Rmback = 29,
        /// <summary>
        /// 入库
        /// </summary>
        入库 = HuYue,
        /// <summary>
        /// 入库超时次成本分摊
        /// </summary>
        入库超时次成本分摊 = 31,
        /// <summary>
        /// 出库
        /// </summary>
        出库 = HuKK,
        /// <summary>
        /// 出库单
        /// </summary>
        出库单 = HuOut,
        /// <summary>
        /// 报损单
        /// </summary>
        报损单 = 34,
        /// <summary>
        /// 报损报溢单
        /// </summary>
        报损报溢单 = HuBS,
        /// <summary>
        /// 指定库房入库
        /// </summary>
        指定库房入库 = HuStock,
        /// <summary>
        /// 物品入库单
        /// </summary>
        物品入库单 = 37,
        /// <summary>
        /// 物品出库单
        /// </summary>
        物品出库单 = HuOut,
        /// <summary>
        /// 物品出库申请单
        /// </summary>
        物品出库申请单 = 39,
        /// <summary>
        /// 物品申领单
        /// </summary>
        物品申领单 = 40,
        /// <summary>
        /// 申请单
        /// </summary>
        申请单 = RmAppyDrug,
        /// <summary>
        /// 盘点入库
        /// </summary>
        盘点入库 = 42,
        /// <summary>
        /// 调拨单
        /// </summary>
        调拨单 = HuWZContraryHouse,
        /// <summary>
        /// 购入入库单
        /// </summary>
        购入入库单 = HuStock,
        /// <summary>
        /// 退库单
        /// </summary>
        退库单 = HuBack,
        /// <summary>
        /// 院内退药单
        /// </summary>
        院内退药单 = RmApplyBackDrug
    }
}
