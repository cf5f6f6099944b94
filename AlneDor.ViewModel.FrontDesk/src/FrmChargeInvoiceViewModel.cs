using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using AlneDor.Client.Base;
using AlneDor.Config;
using AlneDor.Config.Service;
using AlneDor.Model;
using AlneDor.Model.Custom;
using AlneDor.Model.EnumDefine;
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
        private PMSaveBalanceInfo _balanceInfo;

        /// <summary>
        /// 列出启用的支付方式；诊疗界面打开收费窗口前发布的收费明细（"FrmChargeInvoiceViewModel-收费"）计入应收金额
        /// </summary>
        public FrmChargeInvoiceViewModel()
        {
            OuInvoicePayList = DBClientService.GetList<BsPayWay>("IsActive", new object[0])
                .OrderBy(t => t.OrderBy)
                .Select(t => new OuInvoicePay { PaywayId = t.ID, PayWayName = t.Name, Code = t.Code })
                .ToList();
            ChargeCommand = new ViewModelCommand(parameter => ChargeExecute());
            EventAggregatorInstance.Subscribe<PMSaveBalanceInfo>(this, "FrmChargeInvoiceViewModel-收费", info =>
            {
                _balanceInfo = info;
                List<OuInvoiceDtl> dtlList = info.OuInvoiceDtlList ?? info.lstOuInvoiceDtl ?? new List<OuInvoiceDtl>();
                // 四舍五入到分，同金额的显示（默认的银行家舍入把 0.125 舍成 0.12）
                ReceivableAmount = (double)Math.Round((decimal)dtlList.Sum(t => t.AmountPay), 2, MidpointRounding.AwayFromZero);
                //应收金额默认全部为现金（第一行）
                if (OuInvoicePayList.Count > 0)
                {
                    OuInvoicePayList[0].Amount = ReceivableAmount;
                }
            });
        }

        /// <summary>
        /// 收费命令
        /// </summary>
        public ICommand ChargeCommand { get; private set; }

        /// <summary>
        /// 是否已收费（收费成功后窗口以确定关闭）
        /// </summary>
        public bool IsCharged { get; private set; }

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

        /// <summary>
        /// 收费：按收银台取发票号，写发票与各支付方式的金额；成功后通知一键诊疗收费完成
        /// </summary>
        private void ChargeExecute()
        {
            if (_balanceInfo == null)
                return;
            _balanceInfo.lstOuInvoiceDtl = _balanceInfo.lstOuInvoiceDtl ?? _balanceInfo.OuInvoiceDtlList ?? new List<OuInvoiceDtl>();
            // 没有未收费的明细（整次就诊已收完）时不开空发票：空发票会把就诊记成未收费
            if (_balanceInfo.lstOuInvoiceDtl.Count == 0)
            {
                FrmMessageRemind.Show("没有需要收费的项目！");
                return;
            }
            uspHisOuPatientQry patient = _balanceInfo.currentPatient ?? _balanceInfo.CurrentPatient;
            List<OuInvoicePay> payList = OuInvoicePayList.Where(t => t.Amount > 0).ToList();
            // 记账的金额记为收费单的记账金额，结账前收费单在记账管理中列为未结账
            double accountAmount = payList.Where(t => t.PayWayName == "记账").Sum(t => t.Amount);
            double paid = payList.Sum(t => t.Amount);
            string invoNo = null;
            // 发票号由门诊收费的发票号视图模型按收银台的请求给出（手动发票号或系统序号）
            OuPatient.FrmInvoiceViewModel invoiceViewModel = OuPatient.OuChargeInvoiceManager.Instance.FrmInvoiceViewModel;
            AggregateMediator.Instance.GetEventAggregator(typeof(FrmCashierViewModel))
                .Publish<EnumGblInvType, string>(EnumGblInvType.chargeOutPatient, invoiceViewModel.GetType(), no => invoNo = no);
            DateTime now = DBClientService.GetServerTime();
            // 本窗口只收本次的费用，病人在该诊所原有的欠费随新收费单带下去
            OuInvoice last = OuCharge.GetOuInvoiceMax(patient.PatId, patient.RegDept);
            double arrears = last == null ? 0 : last.CurrentArrears;
            _balanceInfo.ouinvoice = new OuInvoice
            {
                InvoNo = invoNo,
                MzRegId = patient.ID,
                PatId = patient.PatId,
                InvoTime = now,
                OperTime = now,
                OperId = UserProfiles.UserID,
                HospitalId = UserProfiles.HospitalID,
                LocationId = patient.RegDept,
                DoctorId = patient.DoctorId,
                PatTypeId = patient.PatTypeId,
                Beprice = ReceivableAmount,
                PaySelf = ReceivableAmount,
                CurrentPay = ReceivableAmount,
                AmountPay = paid,
                FactGet = paid,
                AccountAmount = accountAmount,
                IsTally = accountAmount > 0,
                PreviousArrears = arrears,
                // 少收的部分记为本次欠费（同门诊收费的收费窗口：上次欠费 + 应收 - 实收），欠款管理中列出并可结算
                CurrentArrears = arrears + Math.Round(ReceivableAmount - paid, 2)
            };
            _balanceInfo.currentPatient = patient;
            _balanceInfo.lstAssortmentSum = _balanceInfo.lstAssortmentSum ?? _balanceInfo.AssortmentSumList ?? new List<uspOuInvoiceInvItemGoupSumQry>();
            // 各计价大类的金额为本次收费明细中该大类之和
            _balanceInfo.lstAssortmentSum.ForEach(s => { List<OuInvoiceDtl> lines = _balanceInfo.lstOuInvoiceDtl.FindAll(d => d.InvItemId == s.InvItemId); s.Amount = lines.Sum(d => d.Amount); s.AmountPay = lines.Sum(d => d.AmountPay); });
            _balanceInfo.lstOuInvoicePay = payList;
            _balanceInfo.LocationId = UserProfiles.LocationID;
            ReturnValue result = OuCharge.SaveCharge(_balanceInfo);
            if (result.ErrorCode != 0)
            {
                FrmMessageRemind.Show(result.ErrorMsg);
                return;
            }
            IsCharged = true;
            FrmMessageRemind.Show("收费成功");
            EventAggregatorInstance.Publish<bool>(true, "一键诊疗-收费完成");
        }
    }
}
