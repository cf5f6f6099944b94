namespace AlneDor.Model.EnumDefine
{
    /// <summary>
    /// 发票类型
    /// </summary>
    public enum EnumGblInvType
    {
        /// <summary>
        /// 添加
        /// </summary>
        AddLs = 1,
        /// <summary>
        /// 收费出患者
        /// </summary>
        chargeOutPatient = 2,
        /// <summary>
        /// comm
        /// </summary>
        comm = 3,
        /// <summary>
        /// 病历
        /// </summary>
        emr = 4,
        /// <summary>
        /// inp
        /// </summary>
        inp = 5,
        /// <summary>
        /// outp
        /// </summary>
        outp = 6,
        /// <summary>
        /// 挂号
        /// </summary>
        reg = 7,
        /// <summary>
        /// seez出患者
        /// </summary>
        seezOutPatient = 8
    }
}
