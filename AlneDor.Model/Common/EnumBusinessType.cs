namespace AlneDor.Model
{
    /// <summary>
    /// 业务类型
    /// </summary>
    public enum EnumBusinessType
    {
        /// <summary>
        /// 办卡缴费
        /// </summary>
        办卡缴费 = 1,
        /// <summary>
        /// 疫苗接种
        /// </summary>
        疫苗接种 = 2,
        /// <summary>
        /// 门诊住院发药
        /// </summary>
        门诊住院发药 = 3
    }
}
