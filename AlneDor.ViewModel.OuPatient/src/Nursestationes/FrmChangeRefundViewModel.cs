/*
 * Runs the dialog for refunding or changing a charge. The current charge record arrives through an
 * event-aggregator subscription and must be in place before the load command runs, because loading
 * reads its patient id and entered amount. Loading builds the payment-method rows, reads the
 * member's balance and points, and puts the entered amount into the cash row. Each edit of the
 * amount clamps it and resets the cash row. Save checks the member limits and the category, then
 * publishes the record to the front-desk document query view model and closes the window; Back
 * publishes it with the save flag off.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AlneDor.Model;
using AlneDor.MvvmFrame.Auxiliary;
using AlneDor.Config;
using System.Windows.Input;
using AlneDor.Model.Custom;
using AlneDor.Model.Parameter;
using AlneDor.Config.Common;
using AlneDor.Config.Business;
using AlneDor.Client.Base;
using System.Windows.Controls;
using AlneDor.Toolkit;
using System.Windows;
using AlneDor.Config.Service;
using AlneDor.Framework.Services;
using MessageBox = AlneDor.Toolkit.MessageBox;


namespace AlneDor.ViewModel.OuPatient.Nursestationes
{
    public class FrmChangeRefundViewModel : ViewModelBase
    {
        #region 全局变量
        /// <summary>
        /// The aggregator is looked up under the FrmChargeInvoViewModel type. Both Save and Back
        /// publish through it, with the front-desk document query view model type as the target.
        /// </summary>
        private IEventAggregator SelfEventAggregator = AggregateMediator.Instance.GetEventAggregator(typeof(FrmChargeInvoViewModel));
        private List<OuInvoicePay> _paymentWay;
        private string _totalCount;
        /// <summary>
        /// 折扣方案
        /// </summary>
        private List<BsScaleDiscount> _lstBsScaleDiscount;
        private uspPayWayQry _uspPayWayQryInfo;
        bool IsExecuteCommand = true;
        //会员余额
        public double vipBalance = 0;
        //会员积分
        private double _vipScore;
        //积分可兑换金额
        private double _vipScoreToMoney;

        /// <summary>
        /// Starts enabled. The load command disables it only in the partial-arrears case and turns
        /// it back on for every other record.
        /// </summary>
        private bool _isControlEnabled = true;
        //积分变化短信发送
        public bool IsSendSubscribe = true;
        /// <summary>
        /// The visibility values are kept as the strings "Visible" or "Collapsed". Save reads
        /// NewArrearsVisibility to choose which category message to show.
        /// </summary>
        private string _arrearsVisibility = "Collapsed";
        private string _newArrearsVisibility = "Collapsed";
        private string _backChargeVisibility = "Collapsed";
        /// <summary>
        /// Server time is read once, when the view model is built. Save copies this value into the
        /// record.
        /// </summary>
        private DateTime _modifyTime = DBClientService.GetServerTime();
        private bool _isModifyTime;

        #endregion

        #region  构造函数
        public FrmChangeRefundViewModel()
        {
            // Commands are created before the subscription is registered, so they exist when the
            // first record arrives.
            Init();
            SubscribeInit();
        }
        #endregion

        #region 接口实现
        /// <summary>
        /// 页面加载事件
        /// </summary>
        public ICommand UserControlLoadedCommand { get; private set; }
        /// <summary>
        /// 页面卸载事件
        /// </summary>
        public ICommand UserControlUnLoadedCommand { get; private set; }
        /// <summary>
        /// 录入金额输入事件
        /// </summary>
        public ICommand TextBoxActualChargeTextChangedCommand { get; private set; }
        /// <summary>
        /// 保存按钮事件
        /// </summary>
        public ICommand ButtonSaveClickCommand { get; private set; }

        /// <summary>
        /// 返回按钮事件
        /// </summary>
        public ICommand ButtonBackClickCommand { get; private set; }

        /// <summary>
        /// 欠款分类下拉改变事件
        /// </summary>
        public ICommand ArrearsClassSelectionChangedCommand { get; set; }

        /// <summary>
        /// 页面加载事件的执行命令
        /// </summary>
        /// <param name="parameter"></param>
        private void UserControlLoadedExecute(object parameter)
        {
            // Runs first because it fills PaymentWay and reads PatId and ActualCharge. The record
            // must already be set here, even though the checks below allow for null.
            BinderComboBox();
            //增收的时候（欠一部分）
            if (UspPayWayQryInfo != null && UspPayWayQryInfo.CurrentCharge == 0 && UspPayWayQryInfo.PrevArrears > 0 && double.Parse(UspPayWayQryInfo.ActualCharge) <= UspPayWayQryInfo.PrevArrears)
            {
                // Partial-arrears case. For example, CurrentCharge 0, PrevArrears 50 and
                // ActualCharge "30" lock the controls, clear the discount scheme, set
                // DiscountCharge to 0 and show the arrears selector.
                IsControlEnabled = false;
                UspPayWayQryInfo.ScaleID = 0;
                UspPayWayQryInfo.DiscountNum = "0";
                UspPayWayQryInfo.DiscountCharge = UspPayWayQryInfo.CurrentCharge;
                ArrearsVisibility = "Visible";
            }
            else
            {
                // A previous load may have disabled the controls, so they are re-enabled here. The
                // arrears selector still appears whenever there are earlier arrears.
                if (!IsControlEnabled)
                {
                    IsControlEnabled = true;
                }
                if (UspPayWayQryInfo != null && UspPayWayQryInfo.PrevArrears > 0)
                {
                    ArrearsVisibility = "Visible";
                }
            }
            // Only the exact text "true" allows editing the operation date. Any other value,
            // including "True" or a missing setting, keeps it locked.
            string modifyTime = Utils.GetSystemSettingEx("IsModifyChargeTime");
            if (modifyTime == "true")
            {
                IsModifyTime = true;
            }
            else
            {
                IsModifyTime = false;
            }
        }

        /// <summary>
        /// 页面卸载事件的执行命令
        /// </summary>
        /// <param name="parameter"></param>
        private void UserControlUnLoadedExecute(object parameter)
        {
            // Replaces the record and the discount list with empty instances, so the controls do
            // not keep the last patient's values after the view unloads.
            UspPayWayQryInfo = new uspPayWayQry();
            LstBsScaleDiscount = new List<BsScaleDiscount>();
        }

        /// <summary>
        /// 录入金额输入事件的执行命令
        /// </summary>
        /// <param name="parameter"></param>
        private void TextBoxActualChargeTextChangedExecute(object parameter)
        {
            if (UspPayWayQryInfo != null)
            {
                // Works on the same record object and changes ActualCharge in place.
                uspPayWayQry urp = UspPayWayQryInfo;
                double enteredCharge = 0;
                if (urp.ActualCharge != null && urp.ActualCharge != string.Empty && double.TryParse(urp.ActualCharge, out enteredCharge))
                {
                    // The refund cannot be more than the discounted charge. Larger input is cut
                    // back to the discount charge before the cash amount is recalculated. Empty
                    // input and text that is not a number are skipped.
                    if (enteredCharge > urp.DiscountCharge)
                    {
                        FrmMessageRemind.Show("退费金额不能大于实收金额！");
                        urp.ActualCharge = urp.DiscountCharge.ToString();
                    }
                    // Clearing the field first makes the stored value differ from the object being
                    // assigned, so the setter treats this as a change and the view picks up the
                    // edited ActualCharge.
                    this._uspPayWayQryInfo = null;
                    UspPayWayQryInfo = urp;
                    // The amount is parsed again after any clamping. For example, with
                    // DiscountCharge 80 and input "100", the message appears, ActualCharge becomes
                    // "80" and the cash row amount becomes 80.
                    CalcVipBalance(double.Parse(UspPayWayQryInfo.ActualCharge));
                    //用于激活实收中的所有文本，重绘UI
                    PaymentWay = PaymentWay.DeepClone() as List<OuInvoicePay>;
                }
            }
        }

        /// <summary>
        /// When set, the next Save call only clears this flag and returns without checking or
        /// publishing.
        /// </summary>
        public bool IsPrompt { get; set; }

        /// <summary>
        /// 保存按钮事件的执行命令
        /// </summary>
        /// <param name="parameter"></param>
        private void ButtonSaveClickExecute(object parameter)
        {
            if (parameter != null)
            {
                if (parameter is Window)
                {
                    if (IsPrompt == true)
                    {
                        IsPrompt = false;
                    }
                    else
                    {
                        Window Win = parameter as Window;
                        //会员储值记账
                        double VipPayWay = PaymentWay.FindAll(t => t.Code == "G").Sum(t => t.Amount);
                        //会员储值现金
                        double VipPayWayXJ = PaymentWay.FindAll(t => t.Code == "F").Sum(t => t.Amount);
                        // Either limit blocks the save. For example, with a balance of 20 and 30
                        // entered on the "F" row, the message appears and nothing is published.
                        if (VipPayWayXJ > vipBalance || VipPayWay > VipScoreToMoney)
                        {
                            if (IsPrompt == false)
                            {
                                FrmMessageRemind.Show("积分金额不能大于可兑换金额！");
                            }
                            IsPrompt = false;
                        }
                        else if (UspPayWayQryInfo.ArrearsTypeId == 0 && NewArrearsVisibility == "Visible")
                        {
                            // A category is required whenever ArrearsTypeId is 0. Only the wording
                            // differs, depending on whether the new arrears selector is shown.
                            FrmMessageRemind.Show("请选择欠款分类！");
                        }
                        else if (UspPayWayQryInfo.ArrearsTypeId == 0)
                        {
                            FrmMessageRemind.Show("请选择退费分类！");
                        }
                        else
                        {
                            // IsSave true tells the receiver to apply the result. The chosen
                            // operation date is copied in first.
                            UspPayWayQryInfo.IsSave = true;
                            UspPayWayQryInfo.ModifyTime = ModifyTime;
                            //选中了，有金额，过滤出没有金额的方式
                            List<OuInvoicePay> ListIP = PaymentWay.FindAll(t => t.Amount > 0);
                            double ActualCharge = 0;
                            // If the text does not parse, ActualCharge stays 0.
                            double.TryParse(UspPayWayQryInfo.ActualCharge, out ActualCharge);
                            //计算应退(退费时的alginment转double有问题)
                            if (vipBalance > 0 && decimal.Parse(vipBalance.ToString()) < decimal.Parse((ActualCharge - Math.Round(UspPayWayQryInfo.BackCharge, 2)).ToString()))
                            {
                                //目前的计算方式只有一种，没有预付款，都由会员构成
                                //会员充值金额
                                var vipMoney = VipPayWayXJ;
                                // This runs when the balance is positive but below ActualCharge
                                // minus BackCharge rounded to two places. Both sides are compared
                                // as decimals parsed from text. For example, with balance 50,
                                // ActualCharge 100 and BackCharge 0, an "F" amount in (0, 50] asks
                                // for confirmation, and answering No cancels. Any other non-zero
                                // "F" amount stops the save, and 0 continues.
                                if (vipMoney > 0 && vipMoney <= vipBalance)
                                {
                                    if (MessageBox.Show("当前病人会员余额不足，请确认是否收取足够的现金！", "提示", MessageBoxButton.YesNo, MessageBoxImage.Question) != MessageBoxResult.Yes)
                                    {
                                        return;
                                    }
                                }
                                else if (vipMoney != 0)
                                {
                                    FrmMessageRemind.Show("会员余额不足,请收取部分现金");
                                    return;
                                }
                            }
                            // The record and the filtered rows travel as one pair. The target type
                            // is resolved from its assembly-qualified name before the window
                            // closes.
                            KeyValuePair<uspPayWayQry, List<OuInvoicePay>> kpUP = new KeyValuePair<uspPayWayQry, List<OuInvoicePay>>(UspPayWayQryInfo, ListIP);
                            SelfEventAggregator.Publish(kpUP, Type.GetType("AlneDor.ViewModel.FrontDesk.FrmDocumentQueryViewModel, AlneDor.ViewModel.FrontDesk"));
                            Win.Close();
                        }
                    }
                }
            }
        }

        /// <summary>
        ///  返回按钮事件的执行命令
        /// </summary>
        /// <param name="parameter"></param>
        private void ButtonBackClickExecute(object parameter)
        {
            if (parameter is Window)
            {
                Window Win = parameter as Window;
                // Back works even without a record by creating an empty one. The receiver always
                // gets IsSave false, BackCharge 0 and the full, unfiltered payment rows.
                if (UspPayWayQryInfo == null)
                    UspPayWayQryInfo = new uspPayWayQry();
                UspPayWayQryInfo.IsSave = false;
                UspPayWayQryInfo.BackCharge = 0;
                KeyValuePair<uspPayWayQry, List<OuInvoicePay>> kpUP = new KeyValuePair<uspPayWayQry, List<OuInvoicePay>>(UspPayWayQryInfo, PaymentWay);
                SelfEventAggregator.Publish(kpUP, Type.GetType("AlneDor.ViewModel.FrontDesk.FrmDocumentQueryViewModel, AlneDor.ViewModel.FrontDesk"));
                Win.Close();
            }
        }

        /// <summary>
        /// 欠款分类下拉改变事件的执行命令
        /// </summary>
        /// <param name="parameter"></param>
        public void ArrearsClassSelectionChangedExecute(object parameter)
        {
            if (parameter is BsInvMzItem)
            {
                // Choosing the blank entry (empty name, ID 0) sets ArrearsTypeId to 0, which Save
                // rejects with a category message.
                BsInvMzItem item = parameter as BsInvMzItem;
                uspPayWayQry Qry = UspPayWayQryInfo;
                if (string.IsNullOrWhiteSpace(item.Name) && item.ID == 0)
                {
                    Qry.ArrearsTypeId = 0;
                }
                else
                {
                    Qry.ArrearsTypeId = item.ID;
                }
                if (Qry != null)
                {
                    // Same refresh step as in the amount handler: clearing the field lets the
                    // reassignment of the same record notify the view.
                    this._uspPayWayQryInfo = null;
                }
                UspPayWayQryInfo = Qry;
            }
        }
        #endregion

        #region 属性

        /// <summary>
        /// 收费方式
        /// </summary>
        public List<OuInvoicePay> PaymentWay
        {
            get
            {
                return this._paymentWay;
            }
            set
            {
                SetProperty(ref this._paymentWay, value);
            }
        }

        /// <summary>
        /// 共(条)
        /// </summary>
        public string TotalCount
        {
            get
            {
                return this._totalCount;
            }
            set
            {
                SetProperty(ref this._totalCount, value);
            }
        }

        /// <summary>
        /// 折扣方案
        /// </summary>
        public List<BsScaleDiscount> LstBsScaleDiscount
        {
            get
            {
                return _lstBsScaleDiscount;
            }
            set
            {
                SetProperty(ref _lstBsScaleDiscount, value);
            }
        }

        /// <summary>
        /// 收费操作统一模型
        /// </summary>
        public uspPayWayQry UspPayWayQryInfo
        {
            get
            {
                return _uspPayWayQryInfo;
            }
            set
            {
                SetProperty(ref _uspPayWayQryInfo, value);
            }
        }


        /// <summary>
        /// 会员积分
        /// </summary>
        public double VipScore
        {
            get { return _vipScore; }
            set
            {
                // Setting the points also recomputes their money value from the "ScoreToMoney"
                // setting. For example, 200 points at 0.01 give 2; a setting that does not parse
                // gives 0.
                SetProperty(ref _vipScore, value);
                double ScoreToMoney = 0;
                double.TryParse(Utils.GetSystemSetting("ScoreToMoney"), out ScoreToMoney);
                VipScoreToMoney = _vipScore * ScoreToMoney;
            }
        }

        /// <summary>
        /// 积分可兑换金额
        /// </summary>
        public double VipScoreToMoney
        {
            get { return _vipScoreToMoney; }
            set
            {
                SetProperty(ref _vipScoreToMoney, value);
            }
        }

        /// <summary>
        /// 控件可用性
        /// </summary>
        public bool IsControlEnabled
        {
            get
            {
                return this._isControlEnabled;
            }
            set
            {
                SetProperty(ref this._isControlEnabled, value);
            }
        }


        /// <summary>
        /// 欠款分类显隐(原欠款分类)
        /// </summary>
        public string ArrearsVisibility
        {
            get
            {
                return _arrearsVisibility;
            }
            set
            {
                SetProperty(ref this._arrearsVisibility, value);
            }
        }

        /// <summary>
        /// 新欠款分类
        /// </summary>
        public string NewArrearsVisibility
        {
            get
            {
                return _newArrearsVisibility;
            }
            set
            {
                SetProperty(ref this._newArrearsVisibility, value);
            }
        }

        /// <summary>
        /// 退费分类
        /// </summary>
        public string BackChargeVisibility
        {
            get
            {
                return _backChargeVisibility;
            }
            set
            {
                SetProperty(ref this._backChargeVisibility, value);
            }
        }

        /// <summary>
        /// 操作日期
        /// </summary>
        public DateTime ModifyTime
        {
            get { return this._modifyTime; }
            set { SetProperty(ref this._modifyTime, value); }
        }

        /// <summary>
        /// 是否允许修改操作日期
        /// </summary>
        public bool IsModifyTime
        {
            get { return this._isModifyTime; }
            set { SetProperty(ref this._isModifyTime, value); }
        }

        #endregion

        #region  方法

        private void Init()
        {
            // Each command only forwards its parameter to the matching private execute method.
            UserControlLoadedCommand = new ViewModelCommand((parameter) =>
            {
                UserControlLoadedExecute(parameter);
            });
            UserControlUnLoadedCommand = new ViewModelCommand((parameter) =>
            {
                UserControlUnLoadedExecute(parameter);
            });
            TextBoxActualChargeTextChangedCommand = new ViewModelCommand((parameter) =>
            {
                TextBoxActualChargeTextChangedExecute(parameter);
            });
            ButtonSaveClickCommand = new ViewModelCommand((parameter) =>
            {
                ButtonSaveClickExecute(parameter);
            });
            ButtonBackClickCommand = new ViewModelCommand((parameter) =>
            {
                ButtonBackClickExecute(parameter);
            });
            ArrearsClassSelectionChangedCommand = new ViewModelCommand((parameter) =>
            {
                ArrearsClassSelectionChangedExecute(parameter);
            });
        }

        private void SubscribeInit()
        {
            //FrmDocumentQueryViewModel中传递过来的当前费用信息
            EventAggregatorInstance.Subscribe<uspPayWayQry>(this, "FrmChangeRefundViewModel-当前费用", (usp) =>
                {
                    // The incoming record replaces the current one wholesale, so any earlier edits
                    // are dropped.
                    UspPayWayQryInfo = usp;
                });
        }



        //绑定下拉框
        private void BinderComboBox()
        {
            //会员充值余额
            vipBalance = OuPatientBusiness.GetRechargeBalance(UspPayWayQryInfo.PatId);
            //查询会员积分
            VipScore = OuCharge.GetRechargeIntegral(UspPayWayQryInfo.PatId);
            List<OuInvoicePay> ListIp = new List<OuInvoicePay>();
            // Only active payment methods are listed, sorted by their OrderBy value.
            List<BsPayWay> ListPayWay = DBClientService.GetList<BsPayWay>("IsActive").OrderBy(t => t.OrderBy).ToList();      //支付方式
            //支付序号
            int serialNumber = 0;
            //给收费方式赋值
            for (int i = 0; i < ListPayWay.Count; i++)
            {
                //若会员余额为0则去掉会员储值这种支付方式
                if (vipBalance == 0 && ListPayWay[i].Code == "F")
                {
                    // The stored-value method "F" is left out only when the balance is exactly 0.
                    // The serial counter grows only for kept rows, so methods A, F and C with no
                    // balance are numbered 1 and 2.
                    continue;
                }
                serialNumber += 1;
                OuInvoicePay oip = new OuInvoicePay();
                oip.PaywayId = ListPayWay[i].ID;
                oip.OrderNO = serialNumber.ToString();
                oip.PayWayName = ListPayWay[i].Name;
                oip.Code = ListPayWay[i].Code;
                ListIp.Add(oip);
            }
            // The shown count matches the number of rows built, after any skipped method.
            TotalCount = string.Format("共{0}条", ListIp.Count);
            PaymentWay = ListIp;
            // PaymentWay must be assigned before this call, because the entered amount is written
            // into its cash row.
            CalcVipBalance(double.Parse(UspPayWayQryInfo.ActualCharge));

            //绑定折扣方案
            List<BsScaleDiscount> listBsScale = DBClientService.GetList<BsScaleDiscount>("IsActive");
            // A blank scheme with ID 0 is put at the top so the selector can show no discount.
            BsScaleDiscount usd = new BsScaleDiscount();
            usd.ID = 0;
            usd.Name = "";
            listBsScale.Insert(0, usd);
            LstBsScaleDiscount = listBsScale;
        }
        #region 计算的业务
        /// <summary>
        /// 设置现金支付金额
        /// </summary>
        private void CalcVipBalance(double actualCharge)
        {

            // Finds the first row whose display name is "现金" and overwrites its Amount with the
            // given value. Other rows are not touched. A cash method with that exact name must be
            // among the active methods.
            OuInvoicePay oip = null;
            //获取“现金”支付方式的实体类
            oip = PaymentWay.Where(t => t.PayWayName == "现金").FirstOrDefault();
            oip.Amount = actualCharge;
        }
        #endregion
        #endregion
    }
}
