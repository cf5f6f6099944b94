/*
 * Shows a payment window, owned by and sized to the main window, where the amount due is split
 * across payment-way rows. The constructor used picks the view model: the shared one from
 * OuChargeInvoiceManager, or a new one built from a uspPayWayQry. A grid edit runs BeginningEdit,
 * which stores the old text, then CellEditEnding, which checks limits and moves the difference
 * onto other rows through FindChangeAmountItem and ChangeAmount; these share the edited row in
 * selectedItem. KeyDown and TextChanged keep the actual-charge box to numbers with at most two
 * decimals.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media.Animation;
using AlneDor.ViewModel.FrontDesk;
using AlneDor.ViewModel.OuPatient;
using AlneDor.Model.Custom;
using AlneDor.Model;
using System.Collections.Generic;
using System;
using AlneDor.Client.Base;

namespace AlneDor.Client.FrontDesk
{
    /// <summary>
    /// VeldaLix门诊医生站 - 收费页面
    /// P18770 - 门诊医生站收费：修改收费页面为弹窗类型页面
    /// </summary>
    public partial class FrmVeldaLixChargeInvo : Window
    {
        /// <summary>
        /// 收费
        /// </summary>
        private FrmChargeInvoViewModel vm;

        public FrmVeldaLixChargeInvo()
        {
            InitializeComponent();

            //界面布局初始化
            this.Owner = Application.Current.MainWindow;
            this.Width = Application.Current.MainWindow.ActualWidth;
            this.Height = Application.Current.MainWindow.ActualHeight;

            //数据上下文初始化
            // 欠款管理的结算：共用的收费弹窗视图模型已收到结算发布的收费信息
            this.DataContext = vm = OuChargeInvoiceManager.Instance.FrmChargeInvoViewModel;
            // The shared view model gets IsSendSubscribe false, while the injected-info
            // constructor sets it true.
            vm.IsSendSubscribe = false;
            this.cbxarrtype.IsEnabled = false;
            // The arrears type is shown from the shared query info but cannot be changed here.
            this.cbxarrtype.SelectedValue = vm.UspPayWayQryInfo.ArrearsTypeId;
        }

        /// <summary>
        /// 注入初始化方案
        /// </summary>
        /// <param name="info"></param>
        public FrmVeldaLixChargeInvo(uspPayWayQry info)
        {
            InitializeComponent();

            //界面布局初始化
            this.Owner = Application.Current.MainWindow;
            this.Width = Application.Current.MainWindow.ActualWidth;
            this.Height = Application.Current.MainWindow.ActualHeight;

            //数据上下文初始化
            this.DataContext = vm = new FrmVeldaLixChargeInvoViewModel(info);
            // With CurrentCharge zero the arrears type is locked to the value in info; otherwise
            // the user may choose it.
            if (info.CurrentCharge == 0)
            {
                this.cbxarrtype.IsEnabled = false;
                this.cbxarrtype.SelectedValue = info.ArrearsTypeId;
            }
            vm.IsSendSubscribe = true;
        }

        /// <summary>
        /// 加载完成初始化操作
        /// </summary>
        private void uControl_Loaded(object sender, RoutedEventArgs e)
        {
            txtActualCharge.Focus();
        }

        /// <summary>
        /// 返回
        /// </summary>
        private void BtnBack_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// 文本改变
        /// </summary>
        private void txtDiscountNum_TextChanged(object sender, TextChangedEventArgs e)
        {
        }

        /// <summary>
        /// Cell text before editing, set by dgPaymentWay_BeginningEdit and compared with the new
        /// text when the edit ends.
        /// </summary>
        private string preValue = "";
        /// <summary>
        /// Row being edited; FindChangeAmountItem and ChangeAmount read it so the difference is not
        /// taken from that row.
        /// </summary>
        private OuInvoicePay selectedItem = null;
        private void dgPaymentWay_CellEditEnding(object sender, DataGridCellEditEndingEventArgs e)
        {
            string nValue = (e.EditingElement as TextBox).Text;
            if (preValue != nValue)
            {
                double newAmount = 0, oldAmount = 0;
                // Both old and new text must parse; if either fails, the editor text goes back to
                // preValue and no amount changes.
                if (double.TryParse(nValue, out newAmount)&&double.TryParse(preValue, out oldAmount))
                {
                    // A negative entry sets the editor text to 0.00 and returns before any row or
                    // list update.
                    if (newAmount < 0)
                    {
                        (e.EditingElement as TextBox).Text = "0.00";
                        return;
                    }
                    newAmount = Math.Round(newAmount, 2);
                    // The amount is rounded to cents before the difference is taken. Example: old
                    // 20, entered 35.456, new 35.46, difference 15.46 to take from other rows.
                    double apartAmount = newAmount - oldAmount;
                    double ActualCharge = double.Parse(vm.UspPayWayQryInfo.ActualCharge);
                    // ActualCharge is a string parsed here; the cap is the actual charge less
                    // BackCharge, so with 100 and 10 an entry above 90 is refused.
                    if (newAmount <= ActualCharge - vm.UspPayWayQryInfo.BackCharge)
                    {
                        if(e.Row.Item is OuInvoicePay)
                        {
                            selectedItem = e.Row.Item as OuInvoicePay;
                            selectedItem.Amount = newAmount;
                            // Rows with code G are capped by vm.VipScoreToMoney; over the cap the
                            // edit is cancelled, the old amount restored and the list replaced,
                            // with IsPrompt off during that work.
                            if(selectedItem.Code == "G")
                            {
                                if (newAmount > vm.VipScoreToMoney)
                                {
                                    vm.IsPrompt = false;
                                    e.Cancel = true;
                                    FrmMessageRemind.Show("积分金额不能大于可兑换金额");
                                    selectedItem.Amount = oldAmount;
                                    vm.PaymentWay = AlneDor.Framework.Services.Extension.DeepClone(vm.PaymentWay) as List<OuInvoicePay>;
                                    vm.IsPrompt = true;
                                    return;
                                }
                                OuInvoicePay changeItem = FindChangeAmountItem();
                                ChangeAmount(changeItem, apartAmount);
                            }
                            else if(selectedItem.Code == "F")
                            {
                                // Rows with code F follow the same pattern, capped by
                                // vm.vipBalance.
                                if (newAmount > vm.vipBalance)
                                {
                                    vm.IsPrompt = false;
                                    e.Cancel = true;
                                    FrmMessageRemind.Show("会员收费金额不能大于会员余额");
                                    selectedItem.Amount = oldAmount;
                                    vm.PaymentWay = AlneDor.Framework.Services.Extension.DeepClone(vm.PaymentWay) as List<OuInvoicePay>;
                                    vm.IsPrompt = true;
                                    return;
                                }
                                OuInvoicePay changeItem = FindChangeAmountItem();
                                ChangeAmount(changeItem, apartAmount);
                            }
                            else if(selectedItem.OrderNO == "1")
                            {
                                // Editing the row with OrderNO "1" clears every row. That row
                                // keeps its value and row "2" gets the rest. Example: charge 100,
                                // entry 30, so row "2" gets 70. If there is no row "2", no row
                                // is changed.
                                var orderNo2Item = vm.PaymentWay.Find(t => t.OrderNO == "2");
                                if(orderNo2Item!=null)
                                {
                                    vm.PaymentWay.ForEach(t => t.Amount = 0);
                                    orderNo2Item.Amount = ActualCharge - newAmount;
                                    selectedItem.Amount = newAmount;
                                }
                            }
                            else
                            {
                                // Any other row passes its difference to FindChangeAmountItem and
                                // ChangeAmount, as G and F rows do within their caps.
                                OuInvoicePay changeItem = FindChangeAmountItem();
                                ChangeAmount(changeItem, apartAmount);
                            }
                        }
                    }
                    else
                    {
                        e.Cancel = true;
                        FrmMessageRemind.Show("输入金额不能超过实收金额！");
                        vm.IsPrompt = true;
                    }
                    // A deep copy replaces PaymentWay after each parsed, non-negative edit,
                    // including one refused by the cap, so the property receives a new list
                    // instance holding the changed amounts.
                    vm.PaymentWay = AlneDor.Framework.Services.Extension.DeepClone(vm.PaymentWay) as List<OuInvoicePay>;
                }else
                    (e.EditingElement as TextBox).Text = preValue;
            }
        }

        private void dgPaymentWay_BeginningEdit(object sender, DataGridBeginningEditEventArgs e)
        {
            // The displayed TextBlock text is read before the editor replaces it.
            preValue = (e.Column.GetCellContent(e.Row) as TextBlock).Text;
        }

        /// <summary>
        /// Picks the row to absorb a change: the first with a positive amount that is neither the
        /// edited row nor a G or F row. If none qualifies it falls back to the first row whatever
        /// its code; an empty list gives null, and ChangeAmount then does nothing.
        /// </summary>
        private OuInvoicePay FindChangeAmountItem()
        {
            if (vm.PaymentWay.Count > 0)
            {
                foreach (var item in vm.PaymentWay)
                {
                    if (item.Amount > 0 && item != selectedItem && item.Code != "G" && item.Code != "F")
                        return item;
                }
                return vm.PaymentWay[0];
            }
            return null;
        }

        private void ChangeAmount(OuInvoicePay changeItem, double apartAmount)
        {
            if (changeItem != null)
            {
                // A positive difference is taken out of changeItem; a zero or negative one is
                // added back to another row.
                if (apartAmount > 0)
                {
                    if (changeItem.Amount >= apartAmount)
                    {
                        changeItem.Amount = changeItem.Amount - apartAmount;
                    }
                    else if (changeItem.Amount > 0)
                    {
                        // When changeItem holds less than needed it is emptied and the rest comes
                        // from the next row found, which now skips it because its amount is zero.
                        // Example: difference 50, cash 30, card 40: cash becomes 0 and card ends
                        // at 20. A found row already at zero takes nothing and the recursion
                        // stops.
                        var remainder = apartAmount - changeItem.Amount;
                        changeItem.Amount = 0;
                        ChangeAmount(FindChangeAmountItem(), remainder);
                    }
                }
                else
                {
                    // A decrease is added back to the row named "现金", or to another plain row when
                    // that row is the one edited; this assumes such a row exists.
                    var preferItem = vm.PaymentWay.Find(t => t.PayWayName == "现金");
                    if (preferItem == selectedItem)
                        preferItem = vm.PaymentWay.Find(t => t != selectedItem && t.Code != "G" && t.Code != "F") ?? preferItem;
                    // apartAmount is negative here, so subtracting it adds; lowering a row from 50
                    // to 30 raises the preferred row by 20.
                    preferItem.Amount = preferItem.Amount - apartAmount;
                }
            }
        }

        private void txtActualCharge_TextChanged(object sender, TextChangedEventArgs e)
        {
            TextChange[] change = new TextChange[e.Changes.Count];
            e.Changes.CopyTo(change, 0);
            // Only the first recorded change is checked, and only when it added text; deletions
            // pass unchecked.
            int offset = change[0].Offset;
            if (change[0].AddedLength > 0)
            {
                double num = 0;
                if (!double.TryParse(this.txtActualCharge.Text, out num))
                {
                    // Text that no longer parses as a number has the added characters removed and
                    // the caret put back where they began.
                    this.txtActualCharge.Text = this.txtActualCharge.Text.Remove(offset, change[0].AddedLength);
                    this.txtActualCharge.Select(offset, 0);
                    e.Handled = true;
                }
                // More than two digits after the point are also rolled back; typing 5 after 12.34
                // gives 12.345, which reverts to 12.34.
                if (this.txtActualCharge.Text.Contains(".") && (this.txtActualCharge.Text.Length - this.txtActualCharge.Text.IndexOf('.') - 1) > 2)
                {
                    this.txtActualCharge.Text = this.txtActualCharge.Text.Remove(offset, change[0].AddedLength);
                    this.txtActualCharge.Select(offset, 0);
                    e.Handled = true;
                }
            }
        }

        private void txtActualCharge_KeyDown(object sender, KeyEventArgs e)
        {
            // Numpad digits, the numpad decimal point and Tab pass; a second decimal point is
            // blocked.
            if (e.Key >= Key.NumPad0 && e.Key <= Key.NumPad9 || e.Key == Key.Decimal || e.Key.ToString() == "Tab")
            {
                if (this.txtActualCharge.Text.Contains(".") && e.Key == Key.Decimal)
                {
                    e.Handled = true;
                }
                else
                    e.Handled = false;
            }
            else if ((e.Key >= Key.D0 && e.Key <= Key.D9 || e.Key == Key.OemPeriod) && e.KeyboardDevice.Modifiers != ModifierKeys.Shift)
            {
                // This branch takes top-row digits and the period when the modifier state is not
                // exactly Shift; a second period is blocked as in the numpad branch.
                if (this.txtActualCharge.Text.Contains(".") && e.Key == Key.OemPeriod)
                {
                    e.Handled = true;
                }
                else
                    e.Handled = false;
            }
            else
            {
                // Every other key is marked handled.
                e.Handled = true;
            }
        }

        private void txtDiscountCharge_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter in the discount box moves focus to the actual-charge box and selects its text
            // so typing replaces it.
            if (e.Key == Key.Return)
            {
                this.txtActualCharge.Focus();
                this.txtActualCharge.SelectAll();
            }
        }
    }
}
