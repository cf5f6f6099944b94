/*
 * Runs a charge-payment dialog around one shared uspPayWayQry record, which arrives through the
 * constructor or from either of two subscribed event aggregators. On load it fetches the patient's
 * member balance and points, the active pay ways and the discount scales. It then splits the
 * actual charge across payment rows with CalcVipBalance. Edits to the discount rate, the
 * discounted amount or the actual charge recompute the discount, total, change due and new
 * arrears, then redistribute the payment rows. Double-clicking a row moves the amount to that row.
 * Save checks the amounts, then publishes the record with the rows holding money and closes the
 * window; Back publishes with IsSave false.
 */
using System;
using System.Collections.Generic;
using AlneDor.MvvmFrame.Auxiliary;
using System.Windows.Input;
using System.Windows;
using System.Windows.Controls;
using AlneDor.Model;
using AlneDor.Config.Service;
using AlneDor.Client.Base;
using AlneDor.Config.Common;
using AlneDor.Framework.Services;
using System.Linq;
using AlneDor.Model.Custom;
using AlneDor.Config.Business;

namespace AlneDor.ViewModel.OuPatient
{
    /// <summary>
    /// View model of the charge dialog; every handler below reads and rewrites the same
    /// UspPayWayQryInfo record and PaymentWay list, so a handler's result depends on what earlier
    /// handlers left there.
    /// </summary>
    public class FrmChargeInvoViewModel : ViewModelBase
    {
        /// <summary>
        /// Wires the commands and subscriptions only; UspPayWayQryInfo stays null until a
        /// subscribed aggregator delivers a record, and the load handler needs that record.
        /// </summary>
        internal FrmChargeInvoViewModel()
        {
            this.Init();
            this.SubscribeInit();
        }

        /// <summary>
        /// Commands and subscriptions are set up before the record is assigned, so the assignment
        /// goes through the notifying property like any later update.
        /// </summary>
        public FrmChargeInvoViewModel(uspPayWayQry info)
        {
            this.Init();
            this.SubscribeInit();
            this.UspPayWayQryInfo = info;
        }

        #region ViewModelCommand

        #region 属性
        public ICommand UserControlLoadedCommand
        {
            get;
            private set;
        }

        public ICommand UserControlUnLoadedCommand
        {
            get;
            private set;
        }

        public ICommand ComboBoxSelectionChangedCommand
        {
            get;
            private set;
        }

        public ICommand TextBoxDiscountNumTextChangedCommand
        {
            get;
            private set;
        }

        public ICommand TextBoxActualChargeTextChangedCommand
        {
            get;
            private set;
        }

        public RelayCommand<EventInformation<RoutedEventArgs>> DataGridMouseDoubleClickCommand
        {
            get;
            private set;
        }

        public ICommand ButtonSaveClickCommand
        {
            get;
            private set;
        }

        public ICommand ButtonBackClickCommand
        {
            get;
            private set;
        }

        public ICommand DataGridCellEditEndingCommand
        {
            get;
            private set;
        }

        public ICommand TextBoxDiscountChargeTextChangedCommand
        {
            get;
            private set;
        }
        public ICommand ArrearsClassSelectionChangedCommand
        {
            get;
            set;
        }
        #endregion

        #region 命令方法
        /// <summary>
        /// Load handler. BinderComboBox runs first and reads PatId and ActualCharge, so the record
        /// must already be set. The arrears-only case locks the discount controls: with
        /// CurrentCharge 0, PrevArrears 50 and ActualCharge "30", controls are disabled, the scale
        /// is reset and the rate is "0". With ActualCharge "60" the controls stay enabled and the
        /// old-arrears row is still shown.
        /// </summary>
        private new void UserControlLoadedExecute(object parameter)
        {
            this.BinderComboBox();

            // double.Parse throws on text that is not a number, so ActualCharge must hold a
            // numeric string here; the null check on the record only guards this condition, not
            // BinderComboBox above.
            if (this.UspPayWayQryInfo != null &&
                this.UspPayWayQryInfo.CurrentCharge == 0 &&
                UspPayWayQryInfo.PrevArrears > 0 &&
                double.Parse(this.UspPayWayQryInfo.ActualCharge) <= this.UspPayWayQryInfo.PrevArrears)
            {
                this.IsControlEnabled = false;
                this.UspPayWayQryInfo.ScaleID = 0;
                this.UspPayWayQryInfo.DiscountNum = "0";
                // CurrentCharge is 0 in this branch, so the discounted amount becomes 0 as well.
                this.UspPayWayQryInfo.DiscountCharge = this.UspPayWayQryInfo.CurrentCharge;
                this.ArrearsVisibility = "Visible";
            }
            else
            {
                if (!this.IsControlEnabled)
                {
                    this.IsControlEnabled = true;
                }

                if (this.UspPayWayQryInfo != null && this.UspPayWayQryInfo.PrevArrears > 0)
                {
                    this.ArrearsVisibility = "Visible";
                }
            }

            //判断修改收费时间
            string modifyTime = Utils.GetSystemSettingEx("IsModifyChargeTime");
            // Only the exact text "true" enables editing of the charge time; any other setting
            // value disables it.
            if (modifyTime == "true")
            {
                this.IsModifyTime = true;
            }
            else
            {
                this.IsModifyTime = false;
            }

        }

        /// <summary>
        /// Replaces the record and the discount list with fresh empty objects, so nothing from this
        /// dialog remains bound after unload.
        /// </summary>
        private new void UserControlUnLoadedExecute(object parameter)
        {
            this.UspPayWayQryInfo = new uspPayWayQry();
            this.LstBsScaleDiscount = new List<BsScaleDiscount>();
        }

        /// <summary>
        /// Discount-scale selection. The blank entry that BinderComboBox inserts at index 0 (ID 0)
        /// clears the rate. Any other scale writes its ScaleType as the percentage text; ScaleType
        /// 90 gives DiscountNum "90", which the rate handler reads as a factor of 0.9.
        /// </summary>
        private void ComboBoxSelectionChangedExecute(object parameter)
        {
            if (parameter != null && parameter is BsScaleDiscount)
            {
                BsScaleDiscount bsScaleDiscount = parameter as BsScaleDiscount;
                uspPayWayQry uspPayWayQry = this.UspPayWayQryInfo;

                if (bsScaleDiscount.ScaleType == 0 && bsScaleDiscount.ID == 0)
                {
                    uspPayWayQry.DiscountNum = "";
                }
                else
                {
                    uspPayWayQry.DiscountNum = bsScaleDiscount.ScaleType.ToString();
                }

                uspPayWayQry.ScaleID = bsScaleDiscount.ID;

                if (uspPayWayQry != null)
                {
                    // Clearing the backing field before reassigning the same record makes the
                    // assignment a change from null, which forces the binding to refresh, as the
                    // comments on the text handlers note.
                    this._uspPayWayQryInfo = null;
                }

                this.UspPayWayQryInfo = uspPayWayQry;
            }
        }

        /// <summary>
        /// Rate handler. DiscountNum is a percentage from 0 to 100; unparsable or out-of-range text
        /// is cleared. Empty text means no discount (factor 1), a positive value p means p/100, and
        /// exactly 0 means factor 0. When IsExecuteCommand is false, as when the discount-amount
        /// handler calls in, the factor is not applied and only ActualCharge and the payment rows
        /// are rebuilt from the existing DiscountCharge.
        /// </summary>
        private void TextBoxDiscountNumTextChangedExecute(object parameter)
        {
            if (this.UspPayWayQryInfo != null)
            {
                double discountNum = 1;//折扣比例

                if (this.IsExecuteCommand)
                {
                    double num;
                    if (!double.TryParse(this.UspPayWayQryInfo.DiscountNum, out num))
                        this.UspPayWayQryInfo.DiscountNum = "";
                    else
                    {
                        if (num < 0 || num > 100)
                            this.UspPayWayQryInfo.DiscountNum = "";
                    }

                    if (this.UspPayWayQryInfo.DiscountNum != ""
                        && double.Parse(this.UspPayWayQryInfo.DiscountNum) > 0)
                    {
                        discountNum = double.Parse(this.UspPayWayQryInfo.DiscountNum) / 100;
                    }
                    else
                    {
                        // Reached with "" (no discount) or with a value of exactly 0, which makes
                        // the discounted amount zero.
                        if (this.UspPayWayQryInfo.DiscountNum == "")
                            discountNum = 1;
                        else
                            discountNum = 0;
                    }
                }

                uspPayWayQry uspPayWay = this.UspPayWayQryInfo;

                if (this.IsExecuteCommand)
                {
                    // Example: CurrentCharge 200, rate "85" and PrevArrears 30 give DiscountCharge
                    // 170 and TotalCharge 200.
                    uspPayWay.DiscountCharge = uspPayWay.CurrentCharge * discountNum;
                    uspPayWay.TotalCharge = uspPayWay.CurrentCharge * discountNum + uspPayWay.PrevArrears;
                }

                // The amount to collect is the old arrears plus the discounted charge; the text is
                // rounded to two decimals, but the unrounded value goes to CalcVipBalance.
                double value = uspPayWay.PrevArrears + uspPayWay.DiscountCharge;

                uspPayWay.ActualCharge = value.ToString("f2");

                this._uspPayWayQryInfo = null;   //强制刷新界面数据绑定

                // While the refreshed values reach the view, both discount text commands report
                // CanExecute false, so the text-changed events this causes do not re-enter the
                // handlers.
                this.IsExecuteCommand = false;
                this.UspPayWayQryInfo = uspPayWay;
                this.IsExecuteCommand = true;

                // Redistributes the payment rows for the new total; reassigning a deep clone of
                // the list gives the grid a new list instance so it shows the new amounts.
                this.CalcVipBalance(value);
                this.PaymentWay = this.PaymentWay.DeepClone() as List<OuInvoicePay>;
            }
        }

        /// <summary>
        /// Actual-charge handler. Empty or unparsable text counts as 0. It re-evaluates the
        /// arrears-only lock as the load handler does, then splits the difference between what is
        /// due and what is paid into new arrears or change.
        /// </summary>
        private void TextBoxActualChargeTextChangedExecute(object parameter)
        {
            if (this.UspPayWayQryInfo != null)
            {
                double actualCharge = 0;

                if (this.UspPayWayQryInfo.ActualCharge != null
                    && this.UspPayWayQryInfo.ActualCharge != string.Empty)
                {
                    double.TryParse(this.UspPayWayQryInfo.ActualCharge, out actualCharge);
                }

                if (this.UspPayWayQryInfo.CurrentCharge == 0 &&
                      UspPayWayQryInfo.PrevArrears > 0 &&
                      actualCharge <= this.UspPayWayQryInfo.PrevArrears)
                {
                    this.IsControlEnabled = false;
                    this.UspPayWayQryInfo.ScaleID = 0;
                    this.UspPayWayQryInfo.DiscountNum = "0";
                    this.UspPayWayQryInfo.DiscountCharge = this.UspPayWayQryInfo.CurrentCharge;
                }
                else
                {
                    if (!this.IsControlEnabled)
                    {
                        this.IsControlEnabled = true;
                    }
                }

                uspPayWayQry payWay = this.UspPayWayQryInfo;

                if (payWay.CurrentCharge > 0)
                {
                    // Example: DiscountCharge 170 and PrevArrears 30 make 200 due. Paying 150
                    // leaves CurrentArrears 50 and BackCharge 0; paying 250 gives BackCharge 50
                    // and CurrentArrears 0.
                    if ((payWay.DiscountCharge + payWay.PrevArrears) > actualCharge)
                    {
                        payWay.CurrentArrears =
                                    payWay.PrevArrears + payWay.DiscountCharge - actualCharge;
                        payWay.BackCharge = 0;
                    }
                    else
                    {
                        payWay.BackCharge =
                                    actualCharge - payWay.DiscountCharge - payWay.PrevArrears;
                        payWay.CurrentArrears = 0;
                    }
                }
                else
                {
                    // With no current charge only the old arrears are due, so PrevArrears 50 and a
                    // payment of 30 leave 20 of new arrears.
                    if (payWay.PrevArrears > actualCharge)
                    {
                        payWay.CurrentArrears = payWay.PrevArrears - actualCharge;
                        payWay.BackCharge = 0;
                    }
                    else
                    {
                        payWay.BackCharge = actualCharge - payWay.PrevArrears;
                        payWay.CurrentArrears = 0;
                    }
                }

                // The 0.01 threshold keeps floating-point residue from showing the change and
                // new-arrears rows.
                if (payWay.BackCharge > 0.01)
                {
                    this.BackChargeVisibility = "Visible";
                }
                else
                {
                    this.BackChargeVisibility = "Collapsed";
                }

                if (payWay.CurrentArrears > 0.01)
                {
                    this.NewArrearsVisibility = "Visible";
                }
                else
                {
                    this.NewArrearsVisibility = "Collapsed";
                }

                this._uspPayWayQryInfo = null;   //强制刷新界面数据绑定
                this.UspPayWayQryInfo = payWay;

                // Only the amount kept (paid minus change) is spread over the payment rows; 250
                // paid with 50 change allocates 200.
                this.CalcVipBalance(actualCharge - payWay.BackCharge);
                this.PaymentWay = this.PaymentWay.DeepClone() as List<OuInvoicePay>;
            }
        }

        /// <summary>
        /// Double-click reallocation. It acts only when the clicked cell is not in the Amount
        /// column, so clicking into an amount to edit it does not reset the rows. totalCharge is
        /// the numeric ActualCharge, and "due" below means DiscountCharge + PrevArrears.
        /// </summary>
        private void DataGridMouseDoubleClickExecute(EventInformation<RoutedEventArgs> eventInfo)
        {
            if (eventInfo != null)
            {
                if (eventInfo.CommandArgument != null &&
                    eventInfo.CommandArgument is IList<DataGridCellInfo>)
                {
                    double totalCharge = 0;

                    double.TryParse(this.UspPayWayQryInfo.ActualCharge, out totalCharge);

                    IList<DataGridCellInfo> cellInfoList = eventInfo.CommandArgument as IList<DataGridCellInfo>;

                    if (cellInfoList.Count > 0 && cellInfoList[0].Column.SortMemberPath != "Amount")
                    {
                        // These totals are read before the rows are zeroed, so they keep the
                        // previous "G" and "F" allocations for the branches below to restore.
                        double vipScoreTotal =
                            PaymentWay.FindAll(t => t.Code == "G").Sum(t => t.Amount);
                        double vipCardTotal =
                            PaymentWay.FindAll(t => t.Code == "F").Sum(t => t.Amount);

                        OuInvoicePay ouInoicePay = cellInfoList[0].Item as OuInvoicePay;

                        // "G" rows are limited by VipScoreToMoney and "F" rows by vipBalance, as
                        // the save check also requires.
                        if (ouInoicePay.Code == "G")
                        {
                            PaymentWay.ForEach(t => { t.Amount = 0; });

                            // Points cover the payment: the clicked row takes the smaller of the
                            // actual charge and the amount due. For example, actual 80, due 100
                            // and points worth 120 give the "G" row 80.
                            if (this.VipScoreToMoney >= totalCharge)
                            {
                                // The copied list holds the same row objects, so setting the
                                // clicked item's Amount also changes the row in this list before
                                // it is cloned into PaymentWay.
                                List<OuInvoicePay> paymentWay = new List<OuInvoicePay>(this.PaymentWay);

                                OuInvoicePay ouInvoicePay = cellInfoList[0].Item as OuInvoicePay;

                                if (totalCharge < this.UspPayWayQryInfo.DiscountCharge + this.UspPayWayQryInfo.PrevArrears)
                                {
                                    ouInvoicePay.Amount = totalCharge;
                                }
                                else
                                {
                                    ouInvoicePay.Amount = this.UspPayWayQryInfo.DiscountCharge + this.UspPayWayQryInfo.PrevArrears;
                                }

                                this.PaymentWay = paymentWay.DeepClone() as List<OuInvoicePay>;
                            }
                            else
                            {
                                List<OuInvoicePay> paymentWay = new List<OuInvoicePay>(this.PaymentWay);

                                OuInvoicePay ouInvoicePay = cellInfoList[0].Item as OuInvoicePay;

                                // The points value is rounded down to whole money; points worth
                                // 45.6 pay 45.
                                double vipScoreToMoneyOut = Math.Floor(this.VipScoreToMoney);
                                ouInvoicePay.Amount = vipScoreToMoneyOut;

                                // Paying less than is due: the cash row gets the actual charge
                                // minus points and the earlier "F" total, or row 0 gets it when
                                // there is no cash row. The "F" row gets its earlier total back.
                                // For example, actual 100, due 120, points 45 and earlier F 30
                                // give cash 25 and F 30.
                                if (totalCharge < this.UspPayWayQryInfo.DiscountCharge + this.UspPayWayQryInfo.PrevArrears)
                                {
                                    var tempCashPayWay = paymentWay.Where(t => t.PayWayName == "现金").FirstOrDefault();

                                    if (tempCashPayWay != null)
                                    {
                                        if (vipCardTotal < totalCharge)
                                        {

                                            tempCashPayWay.Amount = totalCharge - vipScoreToMoneyOut - vipCardTotal;
                                        }
                                    }
                                    else
                                    {
                                        paymentWay[0].Amount = totalCharge - vipScoreToMoneyOut - vipCardTotal;
                                    }

                                    var VipCard = paymentWay.Where(t => t.Code == "F").FirstOrDefault();

                                    if (VipCard != null)
                                    {
                                        if (vipCardTotal >= totalCharge)
                                        {
                                            VipCard.Amount = totalCharge - vipScoreToMoneyOut;
                                        }
                                        else
                                        {
                                            VipCard.Amount = vipCardTotal;
                                        }
                                    }
                                }
                                else
                                {
                                    // Paying at least what is due: what remains after the floored
                                    // points goes to "F" up to vipBalance, and the rest goes to
                                    // cash. For example, due 100, points 45 and a balance of 20
                                    // leave 55 owed, so F is 20 and cash is 35.
                                    var amountOwed = this.UspPayWayQryInfo.DiscountCharge + this.UspPayWayQryInfo.PrevArrears - vipScoreToMoneyOut;

                                    if (this.vipBalance < amountOwed)
                                    {
                                        var VipCard = paymentWay.Where(t => t.Code == "F").FirstOrDefault();
                                        if (VipCard != null)
                                            VipCard.Amount = this.vipBalance;

                                        var tempCashPayWay = paymentWay.Where(t => t.PayWayName == "现金").FirstOrDefault();

                                        if (tempCashPayWay != null)
                                        {
                                            ///计算差额
                                            var cashDue = amountOwed - (VipCard != null ? VipCard.Amount : 0);
                                            // The cash share is not allowed below zero.
                                            if (cashDue >= 0)
                                                tempCashPayWay.Amount = cashDue;
                                            else
                                                tempCashPayWay.Amount = 0;
                                        }
                                        else
                                            paymentWay[0].Amount = this.UspPayWayQryInfo.DiscountCharge + this.UspPayWayQryInfo.PrevArrears - vipScoreToMoneyOut - (VipCard != null ? VipCard.Amount : 0);
                                    }
                                    else
                                    {
                                        var VipCard = paymentWay.Where(t => t.Code == "F").FirstOrDefault();

                                        if (VipCard != null)
                                            VipCard.Amount = amountOwed;
                                    }
                                }

                                this.PaymentWay = paymentWay.DeepClone() as List<OuInvoicePay>;
                            }
                        }
                        else if (ouInoicePay.Code == "F")
                        {
                            PaymentWay.ForEach(t => { t.Amount = 0; });

                            if (this.vipBalance >= totalCharge)
                            {
                                List<OuInvoicePay> paymentWay = new List<OuInvoicePay>(this.PaymentWay);

                                OuInvoicePay ouInvoicePay = cellInfoList[0].Item as OuInvoicePay;

                                if (totalCharge < this.UspPayWayQryInfo.DiscountCharge + this.UspPayWayQryInfo.PrevArrears)
                                {
                                    ouInvoicePay.Amount = totalCharge;
                                }
                                else
                                {
                                    ouInvoicePay.Amount = this.UspPayWayQryInfo.DiscountCharge + this.UspPayWayQryInfo.PrevArrears;
                                }

                                this.PaymentWay = paymentWay.DeepClone() as List<OuInvoicePay>;
                            }
                            else
                            {
                                List<OuInvoicePay> paymentWay = new List<OuInvoicePay>(this.PaymentWay);

                                OuInvoicePay ouInvoicePay = cellInfoList[0].Item as OuInvoicePay;

                                // The balance is rounded down to whole money; a balance of 60.7
                                // pays 60.
                                var vipBalanceOut = Math.Floor(this.vipBalance);
                                ouInvoicePay.Amount = vipBalanceOut;

                                // The remainder row is the cash row or, failing that, the first
                                // row that is neither "F" nor "G".
                                var tempCashPayWay = paymentWay.Where(t => t.PayWayName == "现金").FirstOrDefault()
                                    ?? paymentWay.FirstOrDefault(t => t.Code != "F" && t.Code != "G");

                                // The remainder is the actual charge or the amount due, minus the
                                // floored balance and the earlier "G" total, and the "G" row gets
                                // its earlier total back. For example, due 100, actual 100,
                                // balance 60.7 and earlier G 10 give F 60, cash 30 and G 10.
                                if (totalCharge < this.UspPayWayQryInfo.DiscountCharge + this.UspPayWayQryInfo.PrevArrears)
                                {
                                    if (tempCashPayWay != null)
                                        tempCashPayWay.Amount = totalCharge - vipBalanceOut - vipScoreTotal;

                                    var ParkCard = paymentWay.Where(t => t.Code == "G").FirstOrDefault();

                                    if (ParkCard != null)
                                        ParkCard.Amount = vipScoreTotal;
                                }
                                else
                                {
                                    if (tempCashPayWay != null)
                                        tempCashPayWay.Amount = this.UspPayWayQryInfo.DiscountCharge + this.UspPayWayQryInfo.PrevArrears - vipBalanceOut - vipScoreTotal;
                                    var ParkCard = paymentWay.Where(t => t.Code == "G").FirstOrDefault();

                                    if (ParkCard != null)
                                        ParkCard.Amount = vipScoreTotal;
                                }


                                this.PaymentWay = paymentWay.DeepClone() as List<OuInvoicePay>;


                            }
                        }
                        else
                        {
                            // Any other row takes what is left after the earlier "G" and "F"
                            // totals, which are put back afterwards. For example, actual 90, due
                            // 100, earlier G 10 and F 20 give the clicked row 60.
                            PaymentWay.ForEach(t => { t.Amount = 0; });
                            foreach (DataGridCellInfo cellInfo in cellInfoList)
                            {
                                OuInvoicePay ouInvoicePay = cellInfoList[0].Item as OuInvoicePay;


                                if (totalCharge < this.UspPayWayQryInfo.DiscountCharge + this.UspPayWayQryInfo.PrevArrears)
                                {
                                    ouInvoicePay.Amount = totalCharge - vipScoreTotal - vipCardTotal;

                                    var ParkCard = PaymentWay.Where(t => t.Code == "G").FirstOrDefault();

                                    var VipCard = PaymentWay.Where(t => t.Code == "F").FirstOrDefault();
                                    if (ParkCard != null)
                                        ParkCard.Amount = vipScoreTotal;

                                    if (VipCard != null)
                                        VipCard.Amount = vipCardTotal;
                                }
                                else
                                {
                                    ouInvoicePay.Amount = this.UspPayWayQryInfo.DiscountCharge +
                                                          this.UspPayWayQryInfo.PrevArrears - vipScoreTotal - vipCardTotal;

                                    var ParkCard = PaymentWay.Where(t => t.Code == "G").FirstOrDefault();

                                    var VipCard = PaymentWay.Where(t => t.Code == "F").FirstOrDefault();
                                    if (ParkCard != null)
                                        ParkCard.Amount = vipScoreTotal;

                                    if (VipCard != null)
                                        VipCard.Amount = vipCardTotal;
                                }
                            }

                            this.PaymentWay = PaymentWay.DeepClone() as List<OuInvoicePay>;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Save. When IsPrompt is set, a click only clears it. Otherwise it checks that the "F"
        /// total is within vipBalance and the "G" total within VipScoreToMoney, and that an arrears
        /// class is chosen whenever new arrears are shown. Any failure shows a message and leaves
        /// the window open.
        /// </summary>
        private void ButtonSaveClickExecute(object parameter)
        {
            if (parameter != null && parameter is Window)
            {
                if (this.IsPrompt)
                {
                    this.IsPrompt = false;
                }
                else
                {
                    Window window = parameter as Window;

                    //两种卡支付的总和
                    double vipScoreTotal =
                        PaymentWay.FindAll(t => t.Code == "G").Sum(t => t.Amount);
                    double vipCardTotal =
                        PaymentWay.FindAll(t => t.Code == "F").Sum(t => t.Amount);

                    //储值卡与积分兑换总额不得大于会员卡本身余额
                    if (vipCardTotal > this.vipBalance || vipScoreTotal > this.VipScoreToMoney)
                    {
                        if (!this.IsPrompt)
                        {
                            Client.Base.FrmMessageRemind.Show("积分金额不能大于可兑换金额！");
                        }
                        this.IsPrompt = false;
                    }
                    else if (UspPayWayQryInfo.ArrearsTypeId == 0 && this.NewArrearsVisibility == "Visible")
                    {
                        FrmMessageRemind.Show("请选择欠款分类！");
                    }
                    else
                    {
                        // Marks the record as saved and copies the possibly edited charge time
                        // into it before publishing.
                        this.UspPayWayQryInfo.IsSave = true;
                        this.UspPayWayQryInfo.ModifyTime = this.ModifyTime;
                        //货币支付方式集合
                        List<OuInvoicePay> paymentDic = this.PaymentWay.FindAll(t => t.Amount > 0);

                        double actualCharge = 0;

                        double.TryParse(this.UspPayWayQryInfo.ActualCharge, out actualCharge);

                        //如果储值卡的余额<需付转到现金的金额
                        if (this.vipBalance > 0 &&
                            decimal.Parse(this.vipBalance.ToString()) < decimal.Parse((actualCharge - Math.Round(this.UspPayWayQryInfo.BackCharge, 2)).ToString()))
                        {
                            var VipCardCount = PaymentWay.FindAll(t => t.Code == "F").Sum(t => t.Amount);

                            if (VipCardCount > 0 && VipCardCount <= this.vipBalance)
                            {
                                if (AlneDor.Toolkit.MessageBox.Show("当前病人会员余额不足，请确认是否收取足够的现金！", "提示", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                                {
                                }
                                else
                                {
                                    return;
                                }
                            }
                            else
                            {
                                if (VipCardCount != 0)
                                {
                                    Client.Base.FrmMessageRemind.Show("会员余额不足,请收取部分现金");
                                    return;
                                }
                            }
                        }

                        // The payload pairs the record with the chosen rows.
                        KeyValuePair<uspPayWayQry, List<OuInvoicePay>> sendData
                              = new KeyValuePair<uspPayWayQry, List<OuInvoicePay>>(this.UspPayWayQryInfo, paymentDic);

                        // IsSendSubscribe picks the recipient: the front-desk simplified-charge
                        // view model, resolved by assembly-qualified name, or
                        // FrmArrearageManageViewModel.
                        if (this.IsSendSubscribe)
                            //发送收费信息到订阅者
                            this.SelfEventAggregator.Publish(sendData, Type.GetType("AlneDor.ViewModel.FrontDesk.FrmSimplifiedChargeViewModel, AlneDor.ViewModel.FrontDesk"));
                        else
                            this.SelfEventAggregator.Publish(sendData, typeof(FrmArrearageManageViewModel));
                        // The window closes only after publishing, so the subscriber has the
                        // result when the dialog ends.
                        window.Close();
                    }
                }

               
            }
        }

        /// <summary>
        /// Back. It publishes to the same recipient as Save, but with IsSave false, zero change and
        /// the whole unfiltered row list, so the subscriber can tell a cancel from a save. A
        /// missing record is replaced by an empty one first.
        /// </summary>
        private void ButtonBackClickExecute(object parameter)
        {
            if (parameter != null && parameter is Window)
            {
                Window window = parameter as Window;

                if (this.UspPayWayQryInfo == null)
                    this.UspPayWayQryInfo = new uspPayWayQry();

                this.UspPayWayQryInfo.IsSave = false;
                this.UspPayWayQryInfo.BackCharge = 0;

                KeyValuePair<uspPayWayQry, List<OuInvoicePay>> sendData
                    = new KeyValuePair<uspPayWayQry, List<OuInvoicePay>>(this.UspPayWayQryInfo, this.PaymentWay);

                if (this.IsSendSubscribe)
                    //发送收费信息到订阅者
                    this.SelfEventAggregator.Publish(sendData, Type.GetType("AlneDor.ViewModel.FrontDesk.FrmSimplifiedChargeViewModel, AlneDor.ViewModel.FrontDesk"));
                else
                    this.SelfEventAggregator.Publish(sendData, typeof(FrmArrearageManageViewModel));
                window.Close();
            }
        }

        public void DataGridCellEditEndingExecute(object parameter)
        {

        }

        /// <summary>
        /// Discounted-amount handler, run when the user types the amount after discount. It derives
        /// the rate as a percentage with two decimals (170 of 200 gives "85.00"), caps the amount
        /// at CurrentCharge with a warning, and then rebuilds the totals.
        /// </summary>
        public void TextBoxDiscountChargeTextChangedExecute(object parameter)
        {
            if (this.UspPayWayQryInfo != null && this.UspPayWayQryInfo.DiscountCharge >= 0)
            {
                string discountNum = "";

                if (this.UspPayWayQryInfo.DiscountCharge <= this.UspPayWayQryInfo.CurrentCharge)
                {
                    // With no current charge (arrears only) the rate stays "0", as set on opening.
                    discountNum = this.UspPayWayQryInfo.CurrentCharge > 0
                        ? ((this.UspPayWayQryInfo.DiscountCharge / this.UspPayWayQryInfo.CurrentCharge)*100).ToString("f2")
                        : "0";
                }
                else
                {
                    if (this.UspPayWayQryInfo.DiscountCharge > this.UspPayWayQryInfo.CurrentCharge)
                    {
                        // The amount after discount may not exceed the undiscounted charge, so it
                        // is set back to CurrentCharge.
                        this.UspPayWayQryInfo.DiscountCharge = this.UspPayWayQryInfo.CurrentCharge;
                        FrmMessageRemind.Show("优惠后金额不能超过实收金额！");
                    }
                    else
                    {
                        return;
                    }
                }

                // Turning the guard off stops the rate written below from re-applying the rate to
                // DiscountCharge, both through the bound command and in the direct call at the
                // end.
                this.IsExecuteCommand = false;

                this.UspPayWayQryInfo.DiscountNum = discountNum;

                // Example: DiscountCharge 170 and PrevArrears 30 give TotalCharge 200. The else
                // branch then sets BackCharge to -30, which stays below the 0.01 display
                // threshold; with PrevArrears 0 both values become 0.
                this.UspPayWayQryInfo.TotalCharge = this.UspPayWayQryInfo.DiscountCharge +
                                                    this.UspPayWayQryInfo.PrevArrears;

                if (this.UspPayWayQryInfo.DiscountCharge >= this.UspPayWayQryInfo.TotalCharge)
                {
                    this.UspPayWayQryInfo.CurrentArrears = this.UspPayWayQryInfo.DiscountCharge -
                                                            this.UspPayWayQryInfo.TotalCharge;
                    this.UspPayWayQryInfo.BackCharge = 0;
                }
                else
                {
                    this.UspPayWayQryInfo.BackCharge = this.UspPayWayQryInfo.DiscountCharge -
                                                            this.UspPayWayQryInfo.TotalCharge;
                    this.UspPayWayQryInfo.CurrentArrears = 0;
                }

                // Replaces the record with a deep copy so the binding sees a new instance; later
                // writes in this method go to that copy.
                this.UspPayWayQryInfo = this.UspPayWayQryInfo.DeepClone() as uspPayWayQry;

                // With the guard off, this only rebuilds ActualCharge from the new DiscountCharge
                // and redistributes the payment rows.
                this.TextBoxDiscountNumTextChangedExecute(null);

                this.IsExecuteCommand = true;

                if (this.UspPayWayQryInfo.BackCharge > 0.01)
                {
                    this.BackChargeVisibility = "Visible";
                }
                else
                {
                    this.BackChargeVisibility = "Collapsed";
                }

                if (this.UspPayWayQryInfo.CurrentArrears > 0.01)
                {
                    this.NewArrearsVisibility = "Visible";
                }
                else
                {
                    this.NewArrearsVisibility = "Collapsed";
                }
            }
        }
        /// <summary>
        /// Arrears-class selection. The blank item (empty name and ID 0) leaves ArrearsTypeId at 0,
        /// which Save treats as no class chosen when new arrears are shown.
        /// </summary>
        public void ArrearsClassSelectionChangedExecute(object parameter)
        {
            if (parameter != null && parameter is AlneDor.Model.BsInvMzItem)
            {
                AlneDor.Model.BsInvMzItem item = parameter as AlneDor.Model.BsInvMzItem;
                uspPayWayQry uspPayWayQry = this.UspPayWayQryInfo;

                if (string.IsNullOrWhiteSpace(item.Name) && item.ID == 0)
                {
                    uspPayWayQry.ArrearsTypeId = 0;
                }
                else
                {
                    uspPayWayQry.ArrearsTypeId = item.ID;
                }

                if (uspPayWayQry != null)
                {
                    this._uspPayWayQryInfo = null;
                }

                this.UspPayWayQryInfo = uspPayWayQry;
            }
        }
        #endregion

        #region AddHandle
        private void Init()
        {
            // Each command forwards to its handler; only the two discount text commands get a
            // CanExecute, tied to IsExecuteCommand.
            this.UserControlLoadedCommand = new ViewModelCommand(parameter =>
                    {
                        this.UserControlLoadedExecute(parameter);
                    });

            this.UserControlUnLoadedCommand = new ViewModelCommand(parameter =>
                    {
                        this.UserControlUnLoadedExecute(parameter);
                    });

            this.ComboBoxSelectionChangedCommand = new ViewModelCommand(parameter =>
                    {
                        this.ComboBoxSelectionChangedExecute(parameter);
                    });

            this.TextBoxDiscountNumTextChangedCommand = new ViewModelCommand(parameter =>
                    {
                        this.TextBoxDiscountNumTextChangedExecute(parameter);
                    }, parameter => this.IsExecuteCommand);

            this.TextBoxActualChargeTextChangedCommand = new ViewModelCommand(parameter =>
                    {
                        this.TextBoxActualChargeTextChangedExecute(parameter);
                    });

            // Typed as RelayCommand so the handler receives the event's CommandArgument, the list
            // of selected grid cells.
            this.DataGridMouseDoubleClickCommand = new RelayCommand<EventInformation<RoutedEventArgs>>(eventInfo =>
            {
                this.DataGridMouseDoubleClickExecute(eventInfo);
            });

            this.ButtonSaveClickCommand = new ViewModelCommand(parameter =>
                    {
                        this.ButtonSaveClickExecute(parameter);
                    });

            this.ButtonBackClickCommand = new ViewModelCommand(parameter =>
                    {
                        this.ButtonBackClickExecute(parameter);
                    });

            this.DataGridCellEditEndingCommand = new ViewModelCommand(parameter =>
                    {
                        this.DataGridCellEditEndingExecute(parameter);
                    });

            this.TextBoxDiscountChargeTextChangedCommand = new ViewModelCommand(parameter =>
                    {
                        this.TextBoxDiscountChargeTextChangedExecute(parameter);
                    }, parameter => this.IsExecuteCommand);

            this.ArrearsClassSelectionChangedCommand = new ViewModelCommand(parameter =>
            {
                this.ArrearsClassSelectionChangedExecute(parameter);
            });
        }
        #endregion

        #endregion

        #region 成员变量

        /// <summary>
        /// Payment rows bound to the grid; handlers replace this list with deep clones rather than
        /// editing it in place, so the grid refreshes.
        /// </summary>
        private List<OuInvoicePay> _paymentWay;

        private string _totalCount;

        /// <summary>
        /// Discount scales for the combo box, with the blank no-discount entry first.
        /// </summary>
        private List<BsScaleDiscount> _lstBsScaleDiscount;

        private uspPayWayQry _uspPayWayQryInfo;
        #endregion

        #region 订阅者初始化
        /// <summary>
        /// Either the cashier screen or the arrears screen can push a new record at any time, and
        /// it replaces the current one wholesale. The cashier's aggregator is looked up by its type
        /// name as a string.
        /// </summary>
        private void SubscribeInit()
        {
            //收费界面设置此界面数据
            IEventAggregator eventAggregator = AggregateMediator.Instance.GetEventAggregator("AlneDor.ViewModel.FrontDesk.FrmCashierViewModel");
            eventAggregator.Subscribe<uspPayWayQry>(this, usp => { this.UspPayWayQryInfo = usp; });

            //挂号欠款界面设置此界面数据
            IEventAggregator eventArrears = AggregateMediator.Instance.GetEventAggregator(typeof(FrmArrearageManageViewModel));
            eventArrears.Subscribe<uspPayWayQry>(this, usp => { this.UspPayWayQryInfo = usp; });
        }
        #endregion

        #region 数据绑定
        /// <summary>
        /// 加载支付方式与折扣
        /// </summary>
        private void BinderComboBox()
        {
            // Balance and points are fetched for the record's patient; the VipScore setter also
            // derives VipScoreToMoney, which the points allocation needs.
            this.vipBalance = OuPatientBusiness.GetRechargeBalance(this.UspPayWayQryInfo.PatId);
            this.VipScore = OuCharge.GetRechargeIntegral(this.UspPayWayQryInfo.PatId);

            List<OuInvoicePay> paymentWay = new List<OuInvoicePay>();
            // Active pay ways in their configured order.
            List<BsPayWay> lstPayWay = DBClientService.GetList<BsPayWay>("IsActive", new object[0]).OrderBy(t => t.OrderBy).ToList();

            int orderNo = 0;
            for (int i = 0; i < lstPayWay.Count; i++)
            {
                //无会员余额时不显示储值卡
                if (this.vipBalance == 0 && lstPayWay[i].Code == "F")
                    continue;

                orderNo++;
                OuInvoicePay invoicePay = new OuInvoicePay();
                invoicePay.PaywayId = lstPayWay[i].ID;
                invoicePay.OrderNO = orderNo.ToString();
                invoicePay.PayWayName = lstPayWay[i].Name;
                invoicePay.Code = lstPayWay[i].Code;
                paymentWay.Add(invoicePay);
            }

            // Shows the row count in the "共N条" format.
            this.TotalCount = string.Format("共{0}条", paymentWay.Count);
            this.PaymentWay = paymentWay;

            // Must run after PaymentWay is set because CalcVipBalance reads and indexes it;
            // double.Parse throws if ActualCharge is not numeric.
            this.CalcVipBalance(double.Parse(this.UspPayWayQryInfo.ActualCharge));

            // A blank scale with ID 0 is put first so the combo box can mean no discount.
            List<BsScaleDiscount> lstScaleDiscount = DBClientService.GetList<BsScaleDiscount>("IsActive", new object[0]);
            BsScaleDiscount emptyScale = new BsScaleDiscount();
            emptyScale.ID = 0;
            emptyScale.Name = "";
            lstScaleDiscount.Insert(0, emptyScale);
            this.LstBsScaleDiscount = lstScaleDiscount;
        }

        /// <summary>
        /// 按会员余额分配支付金额
        /// </summary>
        private void CalcVipBalance(double actualCharge)
        {
            OuInvoicePay invoicePay = null;

            if (this.vipBalance > 0)
            {
                if (this.vipBalance > actualCharge)
                {
                    invoicePay = this.PaymentWay.FirstOrDefault(t => t.Code == "F");
                    this.PaymentWay.ForEach(t => { t.Amount = 0; });

                    if (invoicePay == null)
                        this.PaymentWay[0].Amount = actualCharge;
                    else
                        invoicePay.Amount = actualCharge;
                }
                else
                {
                    invoicePay = this.PaymentWay.FirstOrDefault(t => t.Code == "F");
                    this.PaymentWay.ForEach(t => { t.Amount = 0; });

                    if (invoicePay == null)
                        this.PaymentWay[0].Amount = this.vipBalance;
                    else
                        invoicePay.Amount = this.vipBalance;

                    invoicePay = this.PaymentWay.FirstOrDefault(t => t.Code != "F");

                    if (invoicePay == null)
                        this.PaymentWay[1].Amount = actualCharge - this.vipBalance;
                    else
                        invoicePay.Amount = actualCharge - this.vipBalance;
                }
            }
            else
            {
                // With no balance, the row that held money before is found before zeroing, so the
                // payer's earlier choice of row is kept.
                invoicePay = this.PaymentWay.FirstOrDefault(t => t.Amount > 0);
                this.PaymentWay.ForEach(t => { t.Amount = 0; });

                if (invoicePay == null)
                {
                    this.PaymentWay[0].Amount = actualCharge;
                }
                else
                {
                    if (invoicePay.Code == "G")
                    {
                        // For a "G" row the points value caps the amount and row 0 takes the rest:
                        // points worth 20 against 50 give G 20 and row 0 30.
                        if (this.VipScoreToMoney >= actualCharge)
                        {
                            invoicePay.Amount = actualCharge;
                        }
                        else
                        {
                            invoicePay.Amount = this.VipScoreToMoney;
                            this.PaymentWay[0].Amount = actualCharge - this.VipScoreToMoney;
                        }
                    }
                    else
                        invoicePay.Amount = actualCharge;
                }
            }
        }
        #endregion

        #region 变量

        /// <summary>
        /// 接收者自身的消息聚合器
        /// </summary>
        private IEventAggregator SelfEventAggregator = AggregateMediator.Instance.GetEventAggregator(typeof(FrmChargeInvoViewModel));

        /// <summary>
        /// 是否执行ComboBox
        /// </summary>
        private bool IsExecuteCommand = true;

        /// <summary>
        /// 控件是否可用
        /// </summary>
        private bool _isControlEnabled = true;

        /// <summary>
        /// 会员卡金额
        /// </summary>
        public double vipBalance = 0;

        private double _vipScore;//积分

        private double _vipScoreToMoney;//积分兑换

        #endregion

        #region 属性
        /// <summary>
        /// 是否发送订阅标识
        /// </summary>
        public bool IsSendSubscribe = true;

        /// <summary>
        /// 支付方式结合
        /// </summary>
        public List<OuInvoicePay> PaymentWay
        {
            get { return _paymentWay; }
            set
            {
                this.SetProperty<List<OuInvoicePay>>(ref this._paymentWay, value);
            }
        }

        /// <summary>
        /// 提示
        /// </summary>
        public bool IsPrompt
        {
            get;
            set;
        }

        /// <summary>
        /// 账户总数
        /// </summary>
        public string TotalCount
        {
            get
            {
                return this._totalCount;
            }
            set
            {
                this.SetProperty<string>(ref this._totalCount, value);
            }
        }

        /// <summary>
        /// 折扣集合
        /// </summary>
        public List<BsScaleDiscount> LstBsScaleDiscount
        {
            get
            {
                return this._lstBsScaleDiscount;
            }
            set
            {
                this.SetProperty<List<BsScaleDiscount>>(ref this._lstBsScaleDiscount, value);
            }
        }

        /// <summary>
        /// 收费查询对象,显示总费用折扣后费用等等
        /// </summary>
        public uspPayWayQry UspPayWayQryInfo
        {
            get { return this._uspPayWayQryInfo; }
            set
            {
                this.SetProperty<uspPayWayQry>(ref this._uspPayWayQryInfo, value);
            }
        }
        /// <summary>
        /// 可用积分
        /// </summary>
        public double VipScore
        {
            get { return _vipScore; }
            set
            {
                this.SetProperty<double>(ref this._vipScore, value);
                double scoreToMoney = 0;
                double.TryParse(AlneDor.Config.Common.Utils.GetSystemSetting("ScoreToMoney"), out scoreToMoney);
                this.VipScoreToMoney = this._vipScore * scoreToMoney;
            }
        }

        /// <summary>
        /// 可用积分兑换
        /// </summary>
        public double VipScoreToMoney
        {
            get { return _vipScoreToMoney; }
            set
            {
                this.SetProperty<double>(ref this._vipScoreToMoney, value);
            }
        }

        /// <summary>
        /// 控件是否可用
        /// </summary>
        public bool IsControlEnabled
        {
            get { return this._isControlEnabled; }
            set
            {
                this.SetProperty<bool>(ref this._isControlEnabled, value);
            }
        }

        /// <summary>
        /// 是否显示旧欠款
        /// </summary>
        private string _arrearsVisibility = "Collapsed";
        /// <summary>
        /// Bound visibility as text, "Visible" or "Collapsed"; shown when old arrears exist.
        /// </summary>
        public string ArrearsVisibility
        {
            get { return this._arrearsVisibility; }
            set
            {
                this.SetProperty<string>(ref this._arrearsVisibility, value);
            }
        }

        /// <summary>
        /// 新欠款
        /// </summary>
        private string _newArrearsVisibility = "Collapsed";
        /// <summary>
        /// Shown when new arrears exceed 0.01; Save also reads it to require an arrears class.
        /// </summary>
        public string NewArrearsVisibility
        {
            get { return this._newArrearsVisibility; }
            set
            {
                this.SetProperty<string>(ref this._newArrearsVisibility, value);
            }
        }

        /// <summary>
        /// 退款
        /// </summary>
        private string _backChargeVisibility = "Collapsed";
        /// <summary>
        /// Shown when the change due exceeds 0.01.
        /// </summary>
        public string BackChargeVisibility
        {
            get { return this._backChargeVisibility; }
            set
            {
                this.SetProperty<string>(ref this._backChargeVisibility, value);
            }
        }
        /// <summary>
        /// 修改收费时间
        /// </summary>
        private DateTime _modifyTime = DBClientService.GetServerTime();
        /// <summary>
        /// Starts at the server time from construction and is copied into the record on Save.
        /// </summary>
        public DateTime ModifyTime
        {
            get { return _modifyTime; }
            set { this.SetProperty<DateTime>(ref this._modifyTime, value); }
        }

        private bool _isModifyTime;
        /// <summary>
        /// Set on load from the IsModifyChargeTime setting; true allows the charge time to be
        /// edited.
        /// </summary>
        public bool IsModifyTime
        {
            get { return _isModifyTime; }
            set { this.SetProperty<bool>(ref _isModifyTime, value); }
        }

        #endregion
    }
}
