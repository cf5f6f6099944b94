namespace AlneDor.Model.EnumDefine
{
    /// <summary>
    /// 库房业务类型
    /// </summary>
    public enum EnumHuActType
    {
        /// <summary>
        /// Build检查
        /// </summary>
        BuildCheck = 1,
        /// <summary>
        /// 库房退出
        /// </summary>
        HuBackOut = 2,
        /// <summary>
        /// 库房CH出
        /// </summary>
        HuCHOut = 3,
        /// <summary>
        /// 库房入
        /// </summary>
        HuIn = 4,
        /// <summary>
        /// 库房报损出
        /// </summary>
        HuLoseOut = 5,
        /// <summary>
        /// 库房出
        /// </summary>
        HuOut = 6,
        /// <summary>
        /// 库房Split
        /// </summary>
        HuSplit = 7,
        /// <summary>
        /// 入
        /// </summary>
        In = 8,
        /// <summary>
        /// 其他出
        /// </summary>
        OtherOut = 9,
        /// <summary>
        /// 出
        /// </summary>
        Out = 10,
        /// <summary>
        /// 药房App
        /// </summary>
        RmApp = 11,
        /// <summary>
        /// 药房Applback出
        /// </summary>
        RmApplbackOut = 12,
        /// <summary>
        /// 库存Backout
        /// </summary>
        StoresBackout = 13,
        /// <summary>
        /// 出库
        /// </summary>
        出库 = 14
    }
}
