namespace AlneDor.Model.EnumDefine
{
    /// <summary>
    /// 是否是最大的值
    /// </summary>
    public enum EnumIsMax
    {
        /// <summary>
        /// Here 是 is 1 and 否 is 0, the reverse of EnumIsForCharge.
        /// </summary>
        是=1,
        否=0
    }
}
