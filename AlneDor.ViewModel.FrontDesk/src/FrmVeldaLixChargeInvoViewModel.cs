using AlneDor.Model.Custom;
using AlneDor.ViewModel.OuPatient;

namespace AlneDor.ViewModel.FrontDesk
{
    /// <summary>
    /// 收费（VeldaLix）：即门诊的收费弹窗视图模型（按支付方式分摊实收金额，保存或返回时把结果发给打开它的界面）
    /// </summary>
    public class FrmVeldaLixChargeInvoViewModel : FrmChargeInvoViewModel
    {
        /// <summary>
        /// 按传入的收费信息打开
        /// </summary>
        public FrmVeldaLixChargeInvoViewModel(uspPayWayQry info)
            : base(info)
        {
        }
    }
}
