/*
 * Runs an outpatient arrears screen: it lists patients who still owe money, settles a chosen
 * patient's arrears, cancels them, and prints the invoice. A search reads the bound criteria on a
 * worker thread and fills the patient list. A charge publishes an invoice-number request and the
 * payment details through event aggregators, then opens the payment dialog through the
 * OpenFrmChargeInvo delegate the view supplies. The dialog's reply comes back through the
 * subscription made in the constructor, which fills uspPayWayInfo and lstOuInvoicePay; after a
 * successful save the invoice is printed with the layout named by the "CashierReportFileName"
 * system setting.
 */
using AlneDor.Config.Service;
using AlneDor.MvvmFrame.Auxiliary;
using AlneDor.Client.Base;
using AlneDor.Client.Base.BaseForm;
using AlneDor.Config;
using Service = AlneDor.Config.Service;
using AlneDor.Framework.Services;
using AlneDor.Model;
using AlneDor.Model.Custom;
using AlneDor.Model.EnumDefine;
using AlneDor.Model.Parameter;
using AlneDor.Reports;
using AlneDor.Utilities;
using AlneDor.ViewModel.Presenter;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Windows;
using System.Windows.Input;
using DrameTix.API.Models;
using OuHosInfo = AlneDor.Model.OuHosInfo;
using AlneDor.Config.Common;
using Microsoft.Reporting.WinForms;
using System.IO;
using AlneDor.ViewModel.OuPatient.Common;
using AlneDor.IServices.GblSystem;
using AlneDor.IServices.OuSystem;

namespace AlneDor.ViewModel.OuPatient
{
    /// <summary>
    /// 门诊欠费管理VM
    /// </summary>
    public class FrmArrearageManageViewModel : ViewModelBase
    {

        #region 定义引用

        /// <summary>
        /// Aggregator keyed on this view model's type; the charge and cancel flows publish on it to
        /// reach the invoice and payment dialog view models.
        /// </summary>
        IEventAggregator SelfEventAggregator = AggregateMediator.Instance.GetEventAggregator(typeof(FrmArrearageManageViewModel));
        private List<uspHisOuPatientQry> _lstArrearagePatient;
        private PMArrearageInvoice _arrearageInvoiceInfo = new PMArrearageInvoice();
        private uspHisOuPatientQry _currArrearagePatient;
        private bool _isChecked;
        /// <summary>
        /// Payment result from the dialog, replaced by the subscription in SubscribeInit; its
        /// IsSave flag decides whether the charge is saved.
        /// </summary>
        private uspPayWayQry uspPayWayInfo;
        /// <summary>
        /// Payment lines from the same dialog reply; their sum becomes the invoice's AmountPay and
        /// is checked against the amount actually taken.
        /// </summary>
        private List<OuInvoicePay> lstOuInvoicePay;
        /// <summary>
        /// Starts collapsed; DoSearch shows it for the length of a query, and the search error path
        /// collapses it again.
        /// </summary>
        private Visibility _isLoading=Visibility.Collapsed;

        #endregion

        #region 定义属性

        /// <summary>
        /// Rows returned by GetChargeInvoiceOfArrearage; cleared when the control unloads.
        /// </summary>
        public List<uspHisOuPatientQry> LstArrearagePatient
        {
            get { return _lstArrearagePatient; }
            set { SetProperty(ref _lstArrearagePatient, value); }
        }

        /// <summary>
        /// Bound query criteria; ResetExecute replaces the whole object, while DoSearch writes
        /// LocationId into this same instance before querying.
        /// </summary>
        public PMArrearageInvoice ArrearageInvoiceInfo
        {
            get { return _arrearageInvoiceInfo; }
            set { SetProperty(ref _arrearageInvoiceInfo, value); }
        }

        /// <summary>
        /// Selected arrears row; charging and cancelling both refuse to run while it is null.
        /// </summary>
        public uspHisOuPatientQry CurrArrearagePatient
        {
            get { return _currArrearagePatient; }
            set { SetProperty(ref _currArrearagePatient, value); }
        }

        /// <summary>
        /// Chooses the date range ResetExecute writes: today only when set, otherwise from
        /// DateTime.MinValue up to now.
        /// </summary>
        public bool IsChecked
        {
            get { return _isChecked; }
            set { SetProperty(ref _isChecked, value); }
        }

        public Visibility IsLoading
        {
            get { return _isLoading; }
            set { SetProperty(ref _isLoading, value); }
        }
        #endregion

        #region 定义命令

        /// <summary>
        /// Each command is created in Init and forwards its parameter to the matching Execute
        /// method.
        /// </summary>
        public ICommand UserControlLoadedCommand { get; private set; }
        public ICommand UserControlUnLoadedCommand { get; private set; }
        public ICommand ResetCommand { get; private set; }
        public ICommand SelectValueClickCommand { get; private set; }
        public ICommand ButtonBalanceClickCommand { get; private set; }
        public ICommand DisplayArrearsInfoCommand { get; private set; }
        public ICommand ButtonBalanceCancelCommand { get; private set; }
        #endregion

        #region 构造函数
        /// <summary>
        /// Commands are created before the payment-dialog subscription is registered, so both exist
        /// before the view binds or the dialog replies.
        /// </summary>
        public FrmArrearageManageViewModel()
        {
            Init();
            SubscribeInit();
        }
        #endregion

        #region 命令事件执行

        /// <summary>
        /// Loading only resets the criteria; no search runs until the search command fires.
        /// </summary>
        private void UserControlLoadedExecute(object parameter)
        {
            this.ResetExecute(null);
        }

        /// <summary>
        /// Drops the rows, criteria and selection so a later load starts empty.
        /// </summary>
        private void UserControlUnLoadedExecute(object parameter)
        {
            LstArrearagePatient = null;
            ArrearageInvoiceInfo = new PMArrearageInvoice();
            CurrArrearagePatient = null;
        }

        /// <summary>
        /// A start later than the end is rejected, and the criteria are reset to the IsChecked
        /// default rather than left as entered.
        /// </summary>
        private void SearchExecute(object parameter)
        {
            if (this.ArrearageInvoiceInfo.StartTime > this.ArrearageInvoiceInfo.EndTime)
            {
                FrmMessageRemind.Show("开始日期不能大于结束日期！");
                this.ResetExecute(null);
                return;
            }
            //异步调用防止查询界面失去响应
            Action task = new Action(this.DoSearch);
            // Delegate BeginInvoke runs DoSearch on a thread-pool thread; any exception it throws
            // is rethrown by EndInvoke inside this callback.
            task.BeginInvoke(ar =>
            {
                try
                {
                    task.EndInvoke(ar);
                }
                catch (Exception ex)
                {
                    // DoSearch did not reach its own collapse step when it threw, so the indicator
                    // is hidden here.
                    IsLoading = Visibility.Collapsed;
                    // The callback runs off the UI thread, so the error window is shown through
                    // the application dispatcher.
                    Application.Current.Dispatcher.BeginInvoke(new Action(() => FrmShowError.Show(ex.Message)));
                }
            }, task);
        }

        /// <summary>
        /// Runs on a worker thread when started by SearchExecute, but on the caller's thread when
        /// the cancel flow calls it directly.
        /// </summary>
        private void DoSearch()
        {
            IsLoading = Visibility.Visible;
            PMArrearageInvoice pm = new PMArrearageInvoice();
            // The query object is now the bound criteria itself, so the location set next stays on
            // ArrearageInvoiceInfo.
            pm = this.ArrearageInvoiceInfo;
            pm.LocationId = UserProfiles.LocationID;
            // The list setter, and its change notification, run on whatever thread called
            // DoSearch.
            LstArrearagePatient = Service.OuCharge.GetChargeInvoiceOfArrearage(pm);
            IsLoading = Visibility.Collapsed;
        }

        /// <summary>
        /// Only replaces the criteria; it never starts a search. Example: IsChecked true gives
        /// StartTime and EndTime both equal to the current moment, false gives DateTime.MinValue to
        /// now, covering all past records.
        /// </summary>
        private void ResetExecute(object parameter)
        {
            PMArrearageInvoice pm = new PMArrearageInvoice();
            pm.PatientName = "";
            if (this.IsChecked)
            {
                pm.StartTime = DateTime.Now;
                pm.EndTime = DateTime.Now;
            }
            else
            {
                pm.StartTime = DateTime.MinValue;
                pm.EndTime = DateTime.Now;
            }
            this.ArrearageInvoiceInfo = pm;

        }

        /// <summary>
        /// Acts only when a row is selected and the parameter is a FrameworkElement; it then runs
        /// the charge flow with a null parameter.
        /// </summary>
        private void SelectValueClickExecute(object parameter)
        {
            //选中欠费病人信息
            if (this.CurrArrearagePatient != null)
            {
                if (parameter is FrameworkElement)
                {
                    this.ButtonBalanceClickExecute(null);
                }
            }
        }

        /// <summary>
        ///  收费按钮点击命令
        /// </summary>
        /// <param name="parameter"></param>
        private void ButtonBalanceClickExecute(object parameter)
        {
            // Every later step reads the selected patient, so charging stops here without one.
            if (CurrArrearagePatient == null)
            {
                FrmMessageRemind.Show("请先选择病人信息");
                return;
            }

            /*调用弹出多个流水界面*/
            BsInvMzItem mzItem = new BsInvMzItem();
            // Looks up the active invoice item whose ID equals the patient's ArrearsTypeId; the
            // first match, or null, names the single item group saved with the charge.
            List<BsInvMzItem> mzItems = Service.DBClientService.GetList<BsInvMzItem>("IsActive && ID= @0", CurrArrearagePatient.ArrearsTypeId);
            mzItem = mzItems.FirstOrDefault();
            // The dialog path runs only when the view has assigned OpenFrmChargeInvo.
            if (OpenFrmChargeInvo != null)
            {
                uspPayWayQry info = new uspPayWayQry();
                // The amount now owed becomes the previous arrears of this payment.
                info.PrevArrears = CurrArrearagePatient.CurrentArrears;////上次欠费金额=当次欠费金额
                // Only the shared invoice view model answers, so it is created first (as 收费 does);
                // so is the shared payment dialog view model, which takes the payment info below.
                FrmInvoiceViewModel invoiceViewModel = OuChargeInvoiceManager.Instance.FrmInvoiceViewModel;
                FrmChargeInvoViewModel chargeInvoViewModel = OuChargeInvoiceManager.Instance.FrmChargeInvoViewModel;
                // Requests a new serial invoice number from the invoice view model; the reply
                // callback writes it into info.InvoNo.
                SelfEventAggregator.Publish<EnumGblInvType, string>(EnumGblInvType.AddLs, typeof(FrmInvoiceViewModel), (s) => { info.InvoNo = s; });
                info.DiscountCharge = 0;//优惠金额
                // Adds the arrears to CurrentCharge as the new object leaves it; if that is 0 and
                // the patient owes 120.5, TotalCharge is 120.5 and ActualCharge becomes "120.50".
                info.TotalCharge = info.CurrentCharge + info.PrevArrears;
                info.ActualCharge = info.TotalCharge.ToString("f2");
                info.ChargeDoctorId = CurrArrearagePatient.DoctorId;
                info.PatId = CurrArrearagePatient.PatId;
                info.ArrearsTypeId = CurrArrearagePatient.ArrearsTypeId;
                // Sends the prepared payment info to the payment dialog view model before the
                // dialog is shown.
                SelfEventAggregator.Publish<uspPayWayQry>(info);
                // 弹窗只在确定、返回时发回结果：用关闭按钮关掉时没有收费，不沿用上一次的结果
                uspPayWayInfo = new uspPayWayQry();
                // The IsSave check that follows reads uspPayWayInfo as soon as this call returns,
                // so the dialog's reply must have arrived through the subscription by then.
                OpenFrmChargeInvo();
            }
            /*收费*/
            if (uspPayWayInfo.IsSave == true)
            {
                OuInvoice ouInvoice = new OuInvoice();
                // Server time is used for both invoice time and operation time, so the two are
                // identical.
                DateTime datetime = Service.DBClientService.GetServerTime();                
                ouInvoice.InvoNo = uspPayWayInfo.InvoNo;                          //发票号                
                ouInvoice.MzRegId = CurrArrearagePatient.ID;                      //门诊挂号记录ID
                ouInvoice.PatId = CurrArrearagePatient.PatId;                     //病人ID
                ouInvoice.InvoTime = datetime;                                    //发票日期
                ouInvoice.Beprice = uspPayWayInfo.TotalCharge;                    //总金额
                ouInvoice.Insurance = 0;                                          //医保统筹支付部分
                ouInvoice.PaySelf = 0;                                            //医保个人支付                
                double each = 0;                                                  //实交金额
                // An ActualCharge that does not parse leaves the amount taken at 0.
                double.TryParse(uspPayWayInfo.ActualCharge, out each);
                ouInvoice.FactGet = each;
                ouInvoice.AmountPay = lstOuInvoicePay.Sum(t => t.Amount);         //应交金额                
                ouInvoice.AddFee = 0;                                             //附加费
                ouInvoice.TallyNo = " ";                                          //结算票据号，暂时提供但是为“”
                ouInvoice.OperTime = datetime;                                    //操作时间
                ouInvoice.OperId = UserProfiles.UserID;                           //操作人ID
                ouInvoice.IsCancel = false;                                       //发票退费标识
                ouInvoice.HospitalId = UserProfiles.HospitalID;                   //医院ID
                ouInvoice.LocationId = CurrArrearagePatient.RegDept;               //科室ID
                ouInvoice.DoctorId = CurrArrearagePatient.DoctorId; ;               //医生ID
                ouInvoice.HOSTName = Dns.GetHostName();                           //计算机名称
                ouInvoice.PatTypeId = CurrArrearagePatient.PatTypeId;                //收费时病人类型                
                ouInvoice.ScaleID = uspPayWayInfo.ScaleID;                        //存储医保返回流水号的ID
                ouInvoice.ArrearsTypeId = uspPayWayInfo.ArrearsTypeId;            //挂欠费类型ID
                ouInvoice.CurrentPay = uspPayWayInfo.CurrentCharge;               //本次还款
                ouInvoice.PreviousArrears = uspPayWayInfo.PrevArrears;            //上次欠费金额
                double result;
                // A discount that does not parse is stored as 0.
                if (double.TryParse(uspPayWayInfo.DiscountNum, out result))
                    ouInvoice.DiscountNum = result;                //折扣
                else
                    ouInvoice.DiscountNum = 0D;
                ouInvoice.CurrentArrears = uspPayWayInfo.CurrentArrears;          //本次欠费金额
                // Each payment line is rounded to two decimals through "0.00" formatting before
                // summing, so the check below compares cent amounts.
                double totalTempPay = lstOuInvoicePay.Sum(t => double.Parse(t.Amount.ToString("0.00")));
                // Payments must equal the amount taken minus the change rounded to cents. Example:
                // ActualCharge "200.00", BackCharge 79.5 and payment lines summing to 120.5 pass;
                // any other sum shows an error, clears the change and returns without saving.
                if (decimal.Parse(totalTempPay.ToString()) != decimal.Parse((each - Math.Round(uspPayWayInfo.BackCharge, 2)).ToString()))
                {
                    FrmMessageRemind.Show("输入金额有误！");
                    uspPayWayInfo.BackCharge = 0;
                    return;
                }
                //生成DtlList
                List<OuInvoiceDtl> lstOuInvoiceDtl = new List<OuInvoiceDtl>();
                List<uspOuInvoiceInvItemGoupSumQry> itemGoupSumQryList = new List<uspOuInvoiceInvItemGoupSumQry>();
                // A single group row carries the whole arrears amount under the item found above;
                // without that item its ID and name keep their defaults.
                uspOuInvoiceInvItemGoupSumQry itemSum = new uspOuInvoiceInvItemGoupSumQry();

                if (mzItem != null)
                {
                    itemSum.InvItemId = mzItem.ID;
                    itemSum.Name = mzItem.Name;
                }
                itemSum.AmountPay = CurrArrearagePatient.CurrentArrears;
                itemGoupSumQryList.Add(itemSum);
                //保存收费的信息
                PMSaveBalanceInfo pmInfo = new PMSaveBalanceInfo();
                pmInfo.ouinvoice = ouInvoice;                             //发票信息
                pmInfo.lstOuInvoiceDtl = lstOuInvoiceDtl;                 //明细列表信息
                pmInfo.currentPatient = CurrArrearagePatient;              //病人信息
                pmInfo.lstOuInvoicePay = lstOuInvoicePay;                 //发票支付信息
                // Only groups with a positive amount are sent, so a patient whose CurrentArrears
                // is 0 or less sends an empty group list.
                pmInfo.lstAssortmentSum = itemGoupSumQryList.FindAll(t => t.AmountPay > 0);//收费类型
                // Payment lines with code "G" are summed separately and passed as the
                // points-to-money amount.
                pmInfo.VipScoreToMoney = lstOuInvoicePay.FindAll(t => t.Code == "G").Sum(t => t.Amount); //积分转金额
                pmInfo.LocationId = UserProfiles.LocationID;
                // An ErrorCode of 0 means the save succeeded; any other value shows the returned
                // ErrorMsg.
                ReturnValue retVal = Service.OuCharge.SaveOuBalance(pmInfo);
                if (retVal.ErrorCode == 0)
                {
                    FrmMessageRemind.Show("收费成功");
                    //打印发票
                    ButtonPrintExecute(ouInvoice.InvoNo, CurrArrearagePatient);
                    lstOuInvoicePay = new List<OuInvoicePay>();
                    uspPayWayInfo = new uspPayWayQry();
                    SearchExecute(null);
                }
                else
                {
                    FrmMessageRemind.Show("收费失败" + retVal.ErrorMsg);
                }
            }

        }

        /// <summary>
        /// 打印发票
        /// </summary>
        /// <param name="invoceNo"></param>
        /// <param name="currentPatient"></param>
        private void ButtonPrintExecute(string invoceNo, uspHisOuPatientQry currentPatient)
        {
            // Both charging and reprinting come through here; a null or empty invoice number only
            // shows a prompt to choose an invoice.
            if (invoceNo != null && invoceNo != string.Empty)
            {
                if (currentPatient == null)
                {
                    FrmMessageRemind.Show("请选择病人，再打印！");
                    return;
                }
                //生成两项
                uspOuInvoiceInvItemGoupSumQryTwoPoints tdata1 = new uspOuInvoiceInvItemGoupSumQryTwoPoints();
                List<uspOuInvoiceInvItemGoupSumQryTwoPoints> tdata1list = new List<uspOuInvoiceInvItemGoupSumQryTwoPoints>();
                tdata1list.Clear();
                List<uspOuInvoiceInvItemGoupSumQry> itemGoups = new List<uspOuInvoiceInvItemGoupSumQry>();
                // Item group sums are read from the server by invoice number; a null list ends
                // printing without a message.
                PMFindInvoiceByInvoNo info = Service.OuCharge.FindInvoiceByInvoNo(invoceNo);
                itemGoups = info.LstInvItemGoupSum;
                if (itemGoups == null) return;
                // Every layout branch below reads the first invoice row with this number.
                List<OuInvoice> listInvoice = Service.DBClientService.GetList<OuInvoice>("InvoNo=@0", invoceNo);
                // The setting value names the report layout and decides which of the branches
                // below builds the data.
                string recipet = AlneDor.Config.Common.Utils.GetSystemSetting("CashierReportFileName");
                // Registration record of the selected row, used for RegTime by layouts 1 to 3.
                OuHosInfo hosInfo = Service.DBClientService.GetModelByID<OuHosInfo>(currentPatient.ID);
                //医生
                if (currentPatient.DoctorId > 0 && ((string.IsNullOrWhiteSpace(currentPatient.DoctorCode) || string.IsNullOrWhiteSpace(currentPatient.DoctorName))))
                {
                    BsUser bsDoct = Service.DBClientService.GetModelByID<BsUser>(currentPatient.DoctorId);
                    currentPatient.DoctorCode = bsDoct.Code;
                    currentPatient.DoctorName = bsDoct.Name;
                }
                // Layout 1: the helper builds item data from the groups and the amount in words
                // from FactGet; the total shown is the invoice's CurrentPay.
                if (recipet == "TaoDaDataSource1")//票据样式1使用的数据
                {
                    uspOuCashierTaoDa1 tdata1s = CashierHelper.ProduceTaodaData1(itemGoups);
                    tdata1s = CashierHelper.ProduceCapitalAmount1(tdata1s, listInvoice[0].FactGet);
                    tdata1s.Doctor = currentPatient.DoctorCode;
                    tdata1s.InvoceNo = invoceNo;
                    tdata1s.MzRegNo = currentPatient.CardNo;
                    tdata1s.OperMan = UserProfiles.UserCode;
                    tdata1s.PatientName = currentPatient.PatientName;
                    tdata1s.Payment = CashierHelper.GetCurrentPayWay(invoceNo);
                    tdata1s.RegTime = hosInfo.RegTime;
                    tdata1s.ZongJi = listInvoice[0].CurrentPay;
                    List<uspOuCashierTaoDa1> tda1data = new List<uspOuCashierTaoDa1>();
                    tda1data.Add(tdata1s);
                    ReportHelper.PrintPreview("TaoDaDataSource1", tda1data);
                }
                else if (recipet == "TaoDaDataSource2" || recipet == "TaoDaDataSource3")//和票据样式2使用的数据
                {
                    uspOuCashierTaoDa2 tdata1s = CashierHelper.ProduceTaodaData2(itemGoups);
                    tdata1s = CashierHelper.ProduceCapitalAmount2(tdata1s, listInvoice[0].FactGet);
                    tdata1s.Doctor = currentPatient.DoctorCode;
                    // A nurse on the registration supplies the nurse code and stores the nurse's
                    // name on the patient; otherwise the operator's code is printed.
                    if (currentPatient.NurseId > 0)
                    {
                        BsUser nurse = Service.DBClientService.GetModelByID<BsUser>(currentPatient.NurseId);
                        tdata1s.Nurse = nurse.Code;
                        currentPatient.NurseName = nurse.Name;
                    }
                    else
                    {
                        tdata1s.Nurse = UserProfiles.UserCode;
                    }
                    tdata1s.MzRegNo = currentPatient.CardNo;
                    tdata1s.PatientName = currentPatient.PatientName;
                    tdata1s.Payment = CashierHelper.GetCurrentPayWay(invoceNo);
                    tdata1s.RegTime = hosInfo.RegTime;
                    tdata1s.ZongJi = listInvoice[0].CurrentPay;
                    List<uspOuCashierTaoDa2> tda1data = new List<uspOuCashierTaoDa2>();
                    tda1data.Add(tdata1s);
                    ReportHelper.PrintPreview(recipet, tda1data);
                }
                else if (recipet == "TaoDaDataSource4")//专属票据4
                {
                    uspOuCashierTaoDa4 tdata1s = CashierHelper.ProduceTaodaData4(itemGoups);
                    tdata1s = CashierHelper.ProduceCapitalAmount4(tdata1s, listInvoice[0].FactGet);
                    tdata1s.Doctor = currentPatient.DoctorName;
                    tdata1s.Nurse = currentPatient.NurseName;//护士
                    tdata1s.BiillNo = invoceNo;
                    // Sex codes map as F to 女 and M to 男; O and 未填 print blank, and any other
                    // value prints unchanged.
                    if (currentPatient.Sex == "F")
                        tdata1s.Sex = "女";
                    else if (currentPatient.Sex == "M")
                        tdata1s.Sex = "男";
                    else if (currentPatient.Sex == "O" || currentPatient.Sex == "未填")
                        tdata1s.Sex = "";
                    else
                        tdata1s.Sex = currentPatient.Sex;
                    tdata1s.Age = currentPatient.Age;
                    tdata1s.Oper = UserProfiles.UserName;
                    tdata1s.PatName = currentPatient.PatientName;
                    tdata1s.PayWay = CashierHelper.GetCurrentPayWay(invoceNo);
                    tdata1s.InvoTime = listInvoice[0].InvoTime;//创建票据时间
                    // Printed amount is the invoice total less what is still owed; for example 300
                    // billed with 100 left owing prints 200.
                    tdata1s.Amount = listInvoice[0].Beprice - listInvoice[0].CurrentArrears;
                    tdata1s.ClinicName = UserProfiles.LocationName;
                    tdata1s.Phone = UserProfiles.HospitalTelephone;
                    List<uspOuCashierTaoDa4> tda1data = new List<uspOuCashierTaoDa4>();
                    tda1data.Add(tdata1s);
                    ReportHelper.PrintPreview("TaoDaDataSource4", tda1data);
                }
                else
                {
                    //下面是新的财务要求的数据
                    decimal sumAmount = Convert.ToDecimal(listInvoice[0].CurrentPay);
                    decimal amountTally = Convert.ToDecimal(listInvoice[0].CurrentArrears);
                    decimal amountPay = Convert.ToDecimal(listInvoice[0].FactGet);
                    decimal preAmount = Convert.ToDecimal(listInvoice[0].PreviousArrears);
                    // All active invoice items ordered by their OrderBy value; the 120x93 layout
                    // prints every one of them in this order.
                    List<BsInvMzItem> bsInvMzItem = Service.DBClientService.GetList<BsInvMzItem>("IsActive").OrderBy(t => t.OrderBy).ToList();
                    // Doctor name comes from the invoice's DoctorId, not from the patient row.
                    string doc = Service.DBClientService.GetModelByID<BsUser>(listInvoice[0].DoctorId).Name;
                    // Every active item gets a slot, with its amount taken from the group of the
                    // same name, or 0 when none matches. Even positions fill the first slot and
                    // odd positions the second, and a row is added after each odd slot or at the
                    // last item. Example: items A, B, C with only B charged 50 give rows (A 0, B
                    // 50) and (C 0).
                    if (recipet == "CashierNewAll120x93")
                    {
                        #region
                        for (int j = 0; j < bsInvMzItem.Count; j++)
                        {
                            bool isnextgo = false;
                            for (int i = 0; i < itemGoups.Count; i++)
                            {
                                if (bsInvMzItem[j].Name == itemGoups[i].Name)
                                {
                                    // Only the first item writes the header fields: patient,
                                    // invoice, totals, doctor, cashier, nurse, arrears and change
                                    // all sit on the first row.
                                    if (j == 0)
                                    {
                                        tdata1.FirstName = itemGoups[i].Name;
                                        tdata1.FirstAmount = itemGoups[i].AmountPay;
                                        tdata1.PatientName = currentPatient.PatientName;
                                        tdata1.MedicalRecordNo = currentPatient.CardNo;
                                        tdata1.InvoNo = invoceNo;
                                        tdata1.SumAmount = Convert.ToDouble(sumAmount);
                                        tdata1.AmountTally = Convert.ToDouble(amountTally);
                                        tdata1.AmountPay = Convert.ToDouble(amountPay);
                                        tdata1.Doctor = doc;
                                        tdata1.CapitalAmout = Utilities.Common.ConvertToCn(amountPay);
                                        tdata1.Beneficiary = UtilsLocCache.GetCacheByID<BsUser>(listInvoice[0].OperId).Name;
                                        tdata1.Nurse = currentPatient.NurseId > 0 ? UtilsLocCache.GetCacheByID<BsUser>(currentPatient.NurseId).Name : "";
                                        tdata1.PreviousArrears = listInvoice[0].PreviousArrears;//上次欠费
                                        tdata1.DiscountNum = listInvoice[0].DiscountNum/100;//本次折扣
                                        // Change is the amount taken less the charge and the
                                        // previous arrears, floored at 0.
                                        var backamount = tdata1.AmountPay - tdata1.SumAmount - tdata1.PreviousArrears;
                                        tdata1.BackAmout = backamount > 0 ? backamount : 0;
                                        if (j == bsInvMzItem.Count - 1)
                                        {
                                            tdata1list.Add(tdata1);
                                            isnextgo = true;
                                        }
                                    }
                                    else
                                    {
                                        if (j % 2 == 0)
                                        {
                                            tdata1.FirstName = bsInvMzItem[j].Name;
                                            tdata1.FirstAmount = itemGoups[i].AmountPay;
                                            if (j == bsInvMzItem.Count - 1)
                                            {
                                                tdata1list.Add(tdata1);
                                                isnextgo = true;
                                            }
                                        }
                                        if (j % 2 == 1)
                                        {
                                            tdata1.SecondName = itemGoups[i].Name;
                                            tdata1.SecondAmount = itemGoups[i].AmountPay;
                                            tdata1list.Add(tdata1);
                                            tdata1 = new uspOuInvoiceInvItemGoupSumQryTwoPoints();
                                            isnextgo = true;
                                        }
                                    }
                                }
                            }
                            // Reached when no group matched this item and no row was closed in
                            // this pass; the item is printed with a zero amount in the slot its
                            // position selects.
                            if (tdata1.FirstName != bsInvMzItem[j].Name && tdata1.SecondName != bsInvMzItem[j].Name && !isnextgo)
                            {
                                if (j == 0)
                                {
                                    tdata1.FirstName = bsInvMzItem[j].Name;
                                    tdata1.FirstAmount = 0;
                                    tdata1.PatientName = currentPatient.PatientName;
                                    tdata1.MedicalRecordNo = currentPatient.CardNo;
                                    tdata1.InvoNo = invoceNo;
                                    tdata1.SumAmount = Convert.ToDouble(sumAmount);
                                    tdata1.AmountTally = Convert.ToDouble(amountTally);
                                    tdata1.AmountPay = Convert.ToDouble(amountPay);
                                    tdata1.Doctor = doc;
                                    tdata1.CapitalAmout = Utilities.Common.ConvertToCn(amountPay);
                                    tdata1.Beneficiary = UtilsLocCache.GetCacheByID<BsUser>(listInvoice[0].OperId).Name;
                                    tdata1.Nurse = currentPatient.NurseId > 0 ? UtilsLocCache.GetCacheByID<BsUser>(currentPatient.NurseId).Name : "";
                                    tdata1.PreviousArrears = listInvoice[0].PreviousArrears;//上次欠费
                                    tdata1.DiscountNum = listInvoice[0].DiscountNum / 100;//本次折扣
                                    var backamount = tdata1.AmountPay - tdata1.SumAmount - tdata1.PreviousArrears;
                                    tdata1.BackAmout = backamount > 0 ? backamount : 0;
                                    if (j == bsInvMzItem.Count - 1)
                                    {
                                        tdata1list.Add(tdata1);
                                    }
                                }
                                else
                                {
                                    if (j % 2 == 0)
                                    {
                                        tdata1.FirstName = bsInvMzItem[j].Name;
                                        tdata1.FirstAmount = 0;
                                        if (j == bsInvMzItem.Count - 1)
                                        {
                                            tdata1list.Add(tdata1);
                                        }
                                    }
                                    if (j % 2 == 1)
                                    {
                                        tdata1.SecondName = bsInvMzItem[j].Name;
                                        tdata1.SecondAmount = 0;
                                        tdata1list.Add(tdata1);
                                        tdata1 = new uspOuInvoiceInvItemGoupSumQryTwoPoints();
                                    }
                                }
                            }
                        }
                        #endregion
                    }
                    else
                    {
                        // Only groups actually charged are printed, two per row: three groups give
                        // rows (g0, g1) and (g2). Each row begun at an even index repeats the
                        // header fields.
                        for (int i = 0; i < itemGoups.Count; i++)
                        {
                            if (i % 2 == 0)
                            {
                                tdata1.FirstName = itemGoups[i].Name;
                                tdata1.FirstAmount = itemGoups[i].AmountPay;
                                tdata1.PatientName = currentPatient.PatientName;
                                tdata1.MedicalRecordNo = currentPatient.CardNo;
                                tdata1.InvoNo = invoceNo;
                                tdata1.SumAmount = Convert.ToDouble(sumAmount);
                                tdata1.AmountTally = Convert.ToDouble(amountTally);
                                tdata1.AmountPay = Convert.ToDouble(amountPay);
                                tdata1.Doctor = doc;
                                tdata1.CapitalAmout = Utilities.Common.ConvertToCn(amountPay);
                                tdata1.Beneficiary = UtilsLocCache.GetCacheByID<BsUser>(listInvoice[0].OperId).Name;
                                tdata1.Nurse = currentPatient.NurseId > 0 ? UtilsLocCache.GetCacheByID<BsUser>(currentPatient.NurseId).Name : "";
                                tdata1.PreviousArrears = listInvoice[0].PreviousArrears;//上次欠费
                                tdata1.DiscountNum = listInvoice[0].DiscountNum / 100;//本次折扣
                                var backamount = tdata1.AmountPay - tdata1.SumAmount - tdata1.PreviousArrears;
                                tdata1.BackAmout = backamount > 0 ? backamount : 0;
                                if (i == itemGoups.Count - 1)
                                {
                                    tdata1list.Add(tdata1);
                                }
                            }
                            if (i % 2 == 1)
                            {
                                tdata1.SecondName = itemGoups[i].Name;
                                tdata1.SecondAmount = itemGoups[i].AmountPay;
                                tdata1list.Add(tdata1);
                                tdata1 = new uspOuInvoiceInvItemGoupSumQryTwoPoints();
                            }
                        }
                        // With no item groups, a single row labelled 欠费 shows the previous arrears
                        // as its amount.
                        if (itemGoups.Count == 0)
                        {
                            tdata1.FirstName = "欠费";
                            tdata1.FirstAmount = listInvoice[0].PreviousArrears;
                            tdata1.PatientName = currentPatient.PatientName;
                            tdata1.InvoNo = invoceNo;
                            tdata1.SumAmount = Convert.ToDouble(sumAmount);
                            tdata1.AmountTally = Convert.ToDouble(amountTally);
                            tdata1.AmountPay = Convert.ToDouble(amountPay);
                            tdata1.CapitalAmout = Utilities.Common.ConvertToCn(amountPay);
                            tdata1.Beneficiary = UtilsLocCache.GetCacheByID<BsUser>(listInvoice[0].OperId).Name;
                            tdata1.PreviousArrears = listInvoice[0].PreviousArrears;//上次欠费
                            // Example: FactGet 200, CurrentPay 100 and previous arrears 80 give 20
                            // change; a negative result prints 0.
                            var backamount = tdata1.AmountPay - tdata1.SumAmount - tdata1.PreviousArrears;
                            tdata1.BackAmout = backamount > 0 ? backamount : 0;
                            tdata1list.Add(tdata1);
                        }
                    }

                    List<ReportParameter> parameters = new List<ReportParameter>();
                    // The 130x100 layout takes patient-based parameters; every other layout takes
                    // the clinic parameters.
                    if (recipet == "CashierNew130x100")
                    {
                        parameters = GetReportParameter1(listInvoice[0], currentPatient);
                    }
                    else
                    {
                        parameters = GetReportParameter(listInvoice[0], recipet);
                    }
                    //添加的报表动态设置专用的产品化数据
                    string emprecipet = "CashierNewEMP" + recipet.Substring(10, recipet.Length - 10);
                    string sPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ReportFiles\\" + emprecipet + ".rdlc");
                    // When that companion report file exists under ReportFiles, an empty data
                    // source under its name is passed along with the main rows.
                    if (File.Exists(sPath))
                    {
                        var tdata2list = new List<ReportDataSource>();
                        tdata2list.Add(new ReportDataSource(emprecipet, new List<uspOuInvoiceDtlQry>()));
                        ReportHelper.PrintPreview(recipet, tdata1list, tdata2list, parameters);
                    }
                    else
                    {
                        ReportHelper.PrintPreview(recipet, tdata1list, parameters);
                    }
                }
            }
            else
            {
                FrmMessageRemind.Show("请选择一张发票！");
            }
        }

        /// <summary>
        /// Parameters for the 130x100 layout: the cash share of the invoice is queried from the
        /// server by the pay-way name 现金, alongside hospital contact details and patient sex and
        /// registration time.
        /// </summary>
        private List<ReportParameter> GetReportParameter1(OuInvoice invoice, uspHisOuPatientQry currentPatient)
        {
            List<ReportParameter> parameters = new List<ReportParameter>();
            double amount = Service.OuCharge.GetAmountByInvoIDPayWayName(invoice.ID, "现金");
            parameters.Add(new ReportParameter("Cash", amount.ToString()));//现金
            parameters.Add(new ReportParameter("Memo", invoice.Remark));//备注
            parameters.Add(new ReportParameter("RegTime", invoice.InvoTime.ToString()));//创建时间           
            parameters.Add(new ReportParameter("Address", UserProfiles.HospitalAddress));//医院地址
            parameters.Add(new ReportParameter("Telephone", UserProfiles.HospitalTelephone));//医院联系电话
            parameters.Add(new ReportParameter("Sex", currentPatient.Sex));//性别
            parameters.Add(new ReportParameter("OuHosTime", currentPatient.RegTime.ToString()));//就诊时间
            return parameters;
        }

        /// <summary>
        /// Parameters for the other CashierNew layouts; unlike the 130x100 set, address and
        /// telephone come from the current location rather than the hospital.
        /// </summary>
        private List<ReportParameter> GetReportParameter(OuInvoice invoice, string reportFileName)
        {
            List<ReportParameter> parameters = new List<ReportParameter>();
            parameters.Add(new ReportParameter("ClinicName", UserProfiles.LocationName));
            // The logo is sent as Base64 text, and only for CashierNewA4 or names containing
            // CashierNew241x, and only when a logo is set.
            if (UserProfiles.HospitalLogo != null && (reportFileName == "CashierNewA4" || reportFileName.Contains("CashierNew241x")))
            {
                parameters.Add(new ReportParameter("Logo", Convert.ToBase64String(UserProfiles.HospitalLogo)));//医院LOGO
            }
            if (reportFileName == "CashierNew241x120" || reportFileName == "CashierNew241x139")
            {
                // The QR code is built from the patient of the invoice passed in.
                TwoDimensionCodeHelper two = new TwoDimensionCodeHelper(invoice.PatId);//二维码
                parameters.Add(new ReportParameter("PhotoQRcode", two.GetCodeString()));
                // Whether the code should print is passed to the report as text.
                parameters.Add(new ReportParameter("IsPut", two.GetIsPrintCode().ToString()));
            }
            parameters.Add(new ReportParameter("Memo", invoice.Remark));//备注
            parameters.Add(new ReportParameter("RegTime", invoice.InvoTime.ToString()));//创建时间
            parameters.Add(new ReportParameter("Address", UserProfiles.LocationAddress));//地址
            parameters.Add(new ReportParameter("Telephone", UserProfiles.LocationTelephone));//联系电话
            return parameters;
        }

        /// <summary>
        /// 显示发票信息（点击可显示）
        /// </summary>
        /// <param name="parameter"></param>
        private void DisplayArrearsInfoExecute(object parameter)
        {
            // Reprints the invoice of the clicked row; the is test already rejects null.
            if (parameter != null && parameter is uspHisOuPatientQry)
            {
                uspHisOuPatientQry curAp = parameter as uspHisOuPatientQry;
                ButtonPrintExecute(curAp.InvoceNo, curAp);
            }
        }


        /// <summary>
        /// Cancelling writes an invoice that carries no payment, only the arrears being dropped and
        /// the remark 取消欠费; the user is asked to confirm first, and any exception is shown as an
        /// error.
        /// </summary>
        private void ButtonBalanceCancelExecute(object parameter)
        {

            try
            {
                if (CurrArrearagePatient != null)
                {
                    if (FrmMessageBox.ShowDialog(string.Format("你确定对【{0}】取消欠费？", CurrArrearagePatient.PatientName), "系统提示") == true)
                    {
                        DateTime datetime = Service.DBClientService.GetServerTime();//从服务器获取时间
                        OuInvoice ouInvoice = new OuInvoice();
                        // Only the shared invoice view model answers, so it is created first (as 收费 does).
                        FrmInvoiceViewModel invoiceViewModel = OuChargeInvoiceManager.Instance.FrmInvoiceViewModel;
                        // The invoice number is requested just as in the charge flow, with the
                        // reply written straight into the new invoice.
                        SelfEventAggregator.Publish<EnumGblInvType, string>(EnumGblInvType.AddLs, typeof(FrmInvoiceViewModel), (no) => { ouInvoice.InvoNo = no; });//发票号
                        ouInvoice.MzRegId = this.CurrArrearagePatient.ID;//门诊挂号记录
                        ouInvoice.PatId = CurrArrearagePatient.PatId;
                        ouInvoice.InvoTime = datetime;//发票日期
                        ouInvoice.OperTime = datetime;//操作时间
                        ouInvoice.OperId = UserProfiles.UserID;//操作人ID
                        ouInvoice.IsCancel = false;//发票退费标识
                        ouInvoice.Remark = "取消欠费";
                        ouInvoice.PatTypeId = CurrArrearagePatient.PatTypeId; //收费时病人类型
                        ouInvoice.HospitalId = UserProfiles.HospitalID;//医院id
                        // Location and doctor come from the logged-in user here, while the charge
                        // flow takes them from the patient row.
                        ouInvoice.LocationId = UserProfiles.LocationID;          //科室id
                        ouInvoice.DoctorId = UserProfiles.DoctorID;               //医生id
                        ouInvoice.HOSTName = Dns.GetHostName();                      //计算机名称
                        ouInvoice.PreviousArrears = CurrArrearagePatient.CurrentArrears;
                        ouInvoice.ArrearsTypeId = CurrArrearagePatient.ArrearsTypeId;  //挂欠费类型ID
                        // The record is added directly rather than through the charge service; a
                        // positive row count counts as success.
                        int row = Service.DBClientService.Add<OuInvoice>(ouInvoice);
                        if (row > 0)
                        {
                            FrmMessageRemind.Show("取消欠费成功！");
                            // The refresh runs on the current thread, unlike the background search
                            // started after a charge.
                            DoSearch();
                        }
                    }
                }
                else
                    FrmMessageRemind.Show("请先选择病人！");
            }
            catch (Exception ex)
            {
                FrmShowError.Show(ex.Message);
            }
        }
        #endregion
        #region 私有方法

        private void Init()
        {
            this.UserControlLoadedCommand = new ViewModelCommand(parameter => { UserControlLoadedExecute(parameter); });
            this.UserControlUnLoadedCommand = new ViewModelCommand(parameter => { UserControlUnLoadedExecute(parameter); });
            this.SearchCommand = new ViewModelCommand(parameter => { SearchExecute(parameter); });
            this.ResetCommand = new ViewModelCommand(parameter => { ResetExecute(parameter); });
            this.SelectValueClickCommand = new ViewModelCommand(parameter => { SelectValueClickExecute(parameter); });
            this.ButtonBalanceClickCommand = new ViewModelCommand(parameter => { ButtonBalanceClickExecute(parameter); });
            this.DisplayArrearsInfoCommand = new ViewModelCommand(parameter => { DisplayArrearsInfoExecute(parameter); });
            this.ButtonBalanceCancelCommand = new ViewModelCommand(parameter => { ButtonBalanceCancelExecute(parameter); });
        }

        /// <summary>
        /// Listens on the payment dialog view model's aggregator; each reply pairs the payment
        /// summary with its payment lines.
        /// </summary>
        private void SubscribeInit()
        {
            IEventAggregator eventAggregator = AggregateMediator.Instance.GetEventAggregator(typeof(FrmChargeInvoViewModel));
            eventAggregator.Subscribe<KeyValuePair<uspPayWayQry, List<OuInvoicePay>>>(this, usp =>
            {
                //选择字典项
                this.uspPayWayInfo = usp.Key.DeepClone() as uspPayWayQry;
                this.lstOuInvoicePay = usp.Value.DeepClone() as List<OuInvoicePay>;
            });
        }

        public int IsSimple = 1;//是否简单收费 1简单收费 2详细收费
        #endregion
     
        /// <summary>
        /// Set by the view to open the payment dialog; the getter is private, so only this class
        /// can invoke it.
        /// </summary>
        public Action OpenFrmChargeInvo { private get; set; }
    }
}
