namespace AlneDor.Model
{
    /// <summary>
    /// 会员积分状态
    /// </summary>
    public enum VipIntegralStatus
    {
        /// <summary>
        /// 推荐赠送
        /// </summary>
        RecommendGiving
    }
}
