using AlneDor.MvvmFrame.Auxiliary;
using AlneDor.ViewModel.Treatment;

namespace AlneDor.Client.OuPatient
{
    /// <summary>
    /// 简易版收费信息：在单独窗口（FrmElereCord_1）中打开的收费信息界面
    /// </summary>
    public class FrmSimplifiedChargeInfo : FrmChargeInfo
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="sender">打开方式（"OpenNewCharge"）</param>
        public FrmSimplifiedChargeInfo(string sender)
        {
            // 客人详情在建好本界面后送来病人ID（只收一次）
            EventAggregator.Default.Subscribe<int>(this, "FrmSimplifiedChargeViewModel-OpenNewCharge-PatID", patID =>
            {
                EventAggregator.Default.Unsubscribe(this);
                ((FrmChargeinfoViewModel)DataContext).LoadPatientByPatID(patID);
            });
            Unloaded += (s, e) => EventAggregator.Default.Unsubscribe(this);
        }
    }
}
