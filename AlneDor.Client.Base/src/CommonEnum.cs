namespace AlneDor.Client.Base
{
    /// <summary>
    /// 客户端公用枚举
    /// </summary>
    public class CommonEnum
    {
        /// <summary>
        /// 会员积分操作状态（VipIntegral.OperStatus；0为推荐赠送，见VipIntegralStatus）
        /// </summary>
        public enum VipIntegralOpeStatus
        {
            /// <summary>
            /// 使用（扣除）
            /// </summary>
            Use = 1,
            /// <summary>
            /// 手动调整
            /// </summary>
            ManualAdjustment = 2
        }

        /// <summary>
        /// 充值操作类型（OuRecharge.OperType：0充值、1退款、2赠送、3缴费）
        /// </summary>
        public enum Recharge
        {
            /// <summary>
            /// 增加（充值）
            /// </summary>
            zengjia = 0
        }
    }
}
