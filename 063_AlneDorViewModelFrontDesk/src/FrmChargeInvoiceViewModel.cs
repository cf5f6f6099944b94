using System.Collections.Generic;
using System.Linq;
using AlneDor.Config.Service;
using AlneDor.Model;
using AlneDor.Model.Parameter;
using AlneDor.MvvmFrame.Auxiliary;

namespace AlneDor.ViewModel.FrontDesk
{
    /// <summary>
    /// 收费：应收金额按支付方式分摊，第一行为现金
    /// </summary>
    public class FrmChargeInvoiceViewModel : ViewModelBase
    {
        private List<OuInvoicePay> _ouInvoicePayList = new List<OuInvoicePay>();
        private double _receivableAmount;

        /// <summary>
        /// 列出启用的支付方式；诊疗界面打开收费窗口前发布的收费明细（"FrmChargeInvoiceViewModel-收费"）计入应收金额
        /// </summary>
        public FrmChargeInvoiceViewModel()
        {
            OuInvoicePayList = DBClientService.GetList<BsPayWay>("IsActive", new object[0])
                .OrderBy(t => t.OrderBy)
                .Select(t => new OuInvoicePay { PaywayId = t.ID, PayWayName = t.Name, Code = t.Code })
                .ToList();
            EventAggregatorInstance.Subscribe<PMSaveBalanceInfo>(this, "FrmChargeInvoiceViewModel-收费", info =>
            {
                List<OuInvoiceDtl> dtlList = info.OuInvoiceDtlList ?? info.lstOuInvoiceDtl ?? new List<OuInvoiceDtl>();
                ReceivableAmount = dtlList.Sum(t => t.AmountPay);
                //应收金额默认全部为现金（第一行）
                if (OuInvoicePayList.Count > 0)
                {
                    OuInvoicePayList[0].Amount = ReceivableAmount;
                }
            });
        }

        /// <summary>
        /// 各支付方式的金额
        /// </summary>
        public List<OuInvoicePay> OuInvoicePayList
        {
            get { return _ouInvoicePayList; }
            set { SetProperty(ref _ouInvoicePayList, value); }
        }

        /// <summary>
        /// 应收金额
        /// </summary>
        public double ReceivableAmount
        {
            get { return _receivableAmount; }
            set { SetProperty(ref _receivableAmount, value); }
        }
    }
}
