using System.Collections.Generic;
using System.Linq;
using AlneDor.Config.Business;
using AlneDor.Config.Common;
using AlneDor.Config.Service;
using AlneDor.Model;
using AlneDor.Model.Custom;
using AlneDor.MvvmFrame.Auxiliary;

namespace AlneDor.ViewModel.FrontDesk
{
    /// <summary>
    /// 收费（VeldaLix）：按支付方式分摊实收金额
    /// </summary>
    public class FrmVeldaLixChargeInvoViewModel : ViewModelBase
    {
        private List<OuInvoicePay> _paymentWay = new List<OuInvoicePay>();
        private uspPayWayQry _uspPayWayQryInfo;
        private double _vipScoreToMoney;
        private bool _isPrompt = true;

        /// <summary>
        /// 会员余额
        /// </summary>
        public double vipBalance = 0;

        /// <summary>
        /// 是否向订阅者发送收费结果
        /// </summary>
        public bool IsSendSubscribe = true;

        public FrmVeldaLixChargeInvoViewModel()
            : this(new uspPayWayQry())
        {
        }

        /// <summary>
        /// 按传入的收费信息初始化：取客人的会员余额、积分，列出启用的支付方式
        /// </summary>
        public FrmVeldaLixChargeInvoViewModel(uspPayWayQry info)
        {
            UspPayWayQryInfo = info;
            if (info.PatId > 0)
            {
                vipBalance = OuPatientBusiness.GetRechargeBalance(info.PatId);
                double scoreToMoney = 0;
                double.TryParse(Utils.GetSystemSetting("ScoreToMoney"), out scoreToMoney);
                VipScoreToMoney = OuCharge.GetRechargeIntegral(info.PatId) * scoreToMoney;
            }

            List<OuInvoicePay> paymentWay = new List<OuInvoicePay>();
            int orderNo = 0;
            foreach (BsPayWay payWay in DBClientService.GetList<BsPayWay>("IsActive", new object[0]).OrderBy(t => t.OrderBy))
            {
                //无会员余额时不显示储值卡
                if (vipBalance == 0 && payWay.Code == "F")
                    continue;
                orderNo++;
                paymentWay.Add(new OuInvoicePay
                {
                    PaywayId = payWay.ID,
                    OrderNO = orderNo.ToString(),
                    PayWayName = payWay.Name,
                    Code = payWay.Code
                });
            }
            PaymentWay = paymentWay;
        }

        /// <summary>
        /// 支付方式及金额
        /// </summary>
        public List<OuInvoicePay> PaymentWay
        {
            get { return _paymentWay; }
            set { SetProperty(ref _paymentWay, value); }
        }

        /// <summary>
        /// 收费信息
        /// </summary>
        public uspPayWayQry UspPayWayQryInfo
        {
            get { return _uspPayWayQryInfo; }
            set { SetProperty(ref _uspPayWayQryInfo, value); }
        }

        /// <summary>
        /// 可用积分兑换的金额
        /// </summary>
        public double VipScoreToMoney
        {
            get { return _vipScoreToMoney; }
            set { SetProperty(ref _vipScoreToMoney, value); }
        }

        /// <summary>
        /// 是否提示
        /// </summary>
        public bool IsPrompt
        {
            get { return _isPrompt; }
            set { SetProperty(ref _isPrompt, value); }
        }
    }
}
