namespace AlneDor.Model.EnumDefine
{
    /// <summary>
    /// 库房单据类型编码
    /// </summary>
    public enum EnumHuRmBillTypeCode
    {
        /// <summary>
        /// BS
        /// </summary>
        BS = 1,
        /// <summary>
        /// CGJH
        /// </summary>
        CGJH = 2,
        /// <summary>
        /// 检查
        /// </summary>
        CK = 3,
        /// <summary>
        /// FQ
        /// </summary>
        FQ = 4,
        /// <summary>
        /// QC
        /// </summary>
        QC = 5,
        /// <summary>
        /// RK
        /// </summary>
        RK = 6,
        /// <summary>
        /// TH
        /// </summary>
        TH = 7,
        /// <summary>
        /// TK
        /// </summary>
        TK = 8,
        /// <summary>
        /// 报损单
        /// </summary>
        报损单 = 9,
        /// <summary>
        /// 其他入库
        /// </summary>
        OT = 10,
        /// <summary>
        /// 盘点
        /// </summary>
        YK = 11
    }
}
