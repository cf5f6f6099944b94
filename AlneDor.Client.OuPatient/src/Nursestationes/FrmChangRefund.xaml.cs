/*
 * Shows a refund window sized to the main window and bound to a view model taken from
 * OuChargeInvoiceManager.Instance, and keeps its payment-way rows balanced as the user edits them.
 * BeginningEdit stores the displayed cell text. CellEditEnding then checks the new amount against
 * the actual charge minus BackCharge and against the points or member limits, and moves the
 * difference onto another row through FindChangeAmountItem and ChangeAmount. After each parsed
 * edit the payment list is replaced by a deep clone, giving bindings a new list instance. The
 * actual-charge box accepts only digit and decimal-point keys and at most two decimal places.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using AlneDor.Client.Base;
using AlneDor.ViewModel.OuPatient.Nursestationes;
using AlneDor.ViewModel.OuPatient;
using AlneDor.Model;
using AlneDor.Framework.Services;
using AlneDor.Toolkit;

namespace AlneDor.Client.OuPatient.Nursestationes
{
    /// <summary>
    /// 退费界面
    /// </summary>
    public partial class FrmChangRefund : Window
    {
        private FrmChangeRefundViewModel vm;
        public FrmChangRefund()
        {
            InitializeComponent();
            // Owner is set and the size is copied from the main window's current actual size, so
            // the refund window covers it.
            this.Owner = Application.Current.MainWindow;
            Width = Application.Current.MainWindow.ActualWidth;
            Height = Application.Current.MainWindow.ActualHeight;
            // The view model comes from the shared manager rather than a new instance, so values
            // set there before opening are what this window shows and edits.
            this.DataContext = vm = OuChargeInvoiceManager.Instance.FrmChangeRefundViewModel;
            // Preselects the arrears type from the view model's current query info.
            cbxarrtype.SelectedValue = vm.UspPayWayQryInfo.ArrearsTypeId;
        }


        private void uControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Focus goes to the actual-charge box on load, so typing starts there.
            txtActualCharge.Focus();
        }

        /// <summary>
        ///  返回
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnBack_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
       

        private void txtDiscountNum_TextChanged(object sender, TextChangedEventArgs e)
        {


        }

        /// <summary>
        /// Holds the displayed text of the cell being edited; BeginningEdit sets it and
        /// CellEditEnding reads it.
        /// </summary>
        private string preValue = "";

        #region

        /// <summary>
        /// 用户编辑退费数据
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dgPaymentWay_CellEditEnding(object sender, DataGridCellEditEndingEventArgs e)
        {
            var TextboxValue = (e.EditingElement as TextBox).Text;
            if (preValue != TextboxValue)
            {
                double newValue, preValue2;
                // If either the typed or the saved text is not a number, the cell reverts to the
                // saved text.
                if (double.TryParse(TextboxValue, out newValue) && double.TryParse(preValue, out preValue2))
                {
                    if (newValue < 0)
                    {
                        (e.EditingElement as TextBox).Text = "0.00";
                        return;
                    }
                    // Math.Round uses the default to-even midpoint rule; for example, 12.3456
                    // becomes 12.35.
                    newValue = Math.Round(newValue, 2);
                    // A positive difference means this row grew and another row must shrink by
                    // that much; a negative one is given back to cash (another row when cash is edited).
                    var apartAmount = newValue - preValue2;
                    // The ceiling is recomputed from the actual charge text on each edit: with
                    // ActualCharge "100" and BackCharge 20, no row may exceed 80.
                    double totalValue = double.Parse(vm.UspPayWayQryInfo.ActualCharge);
                    if (newValue <= totalValue - vm.UspPayWayQryInfo.BackCharge)
                    {
                        if (e.Row.Item is OuInvoicePay)
                        {
                            selectedItem = e.Row.Item as OuInvoicePay;
                            selectedItem.Amount = newValue;
                            if (selectedItem.Code == "G")//积分兑换
                            {
                                if (newValue > vm.VipScoreToMoney)
                                {
                                    // IsPrompt is switched off while the row amount is restored
                                    // and the list reassigned, then switched back on; the early
                                    // return skips the balancing step.
                                    vm.IsPrompt = false;
                                    e.Cancel = true;
                                    FrmMessageRemind.Show("积分金额不能大于可兑换金额");
                                    selectedItem.Amount = preValue2;
                                    vm.PaymentWay = vm.PaymentWay.DeepClone() as List<OuInvoicePay>;
                                    vm.IsPrompt = true;
                                    return;
                                }
                                else
                                {
                                    var changeItem = FindChangeAmountItem();
                                    ChangeAmount(changeItem, apartAmount);
                                }
                            }
                            else if (selectedItem.Code == "F")//会员
                            {
                                // vipBalance caps the member row the same way VipScoreToMoney caps
                                // the points row.
                                if (newValue > vm.vipBalance)
                                {
                                    vm.IsPrompt = false;
                                    e.Cancel = true;
                                    FrmMessageRemind.Show("会员收费金额不能大于会员余额");
                                    selectedItem.Amount = preValue2;
                                    vm.PaymentWay = vm.PaymentWay.DeepClone() as List<OuInvoicePay>;
                                    vm.IsPrompt = true;
                                    return;
                                }
                                else
                                {
                                    var changeItem = FindChangeAmountItem();
                                    ChangeAmount(changeItem, apartAmount);
                                }
                            }
                            else if (selectedItem.OrderNO == "1")//记账
                            {

                                // Accounting works differently. Every row is cleared, the row with
                                // OrderNO "2" takes the rest of the actual charge and the
                                // accounting row keeps the new amount: a charge of 100 with
                                // accounting of 30 leaves 70 on row 2. Without such a row only the
                                // accounting row's own amount changes.
                                OuInvoicePay amount = vm.PaymentWay.Find(t => t.OrderNO == "2");
                                if (amount != null)
                                {
                                    vm.PaymentWay.ForEach(t => t.Amount = 0);
                                    amount.Amount = totalValue - newValue;
                                    selectedItem.Amount = newValue;
                                }
                            }
                            else
                            {
                                // Any other row passes its difference to ChangeAmount, which acts
                                // on the sign of apartAmount.
                                var changeItem = FindChangeAmountItem();
                                ChangeAmount(changeItem, apartAmount);
                            }
                        }
                    }
                    else
                    {
                        // An over-ceiling value is cancelled; the row amount is untouched because
                        // it is only assigned inside the accepted branch.
                        e.Cancel = true;
                        FrmMessageRemind.Show("输入金额不能超过实收金额！");
                        vm.IsPrompt = true;
                    }
                    // Reassigning a deep clone hands the grid a new list after row amounts were
                    // changed in place.
                    vm.PaymentWay = vm.PaymentWay.DeepClone() as List<OuInvoicePay>;
                }
                else
                {
                    (e.EditingElement as TextBox).Text = preValue;
                }
            }

        }
        /// <summary>
        /// The row being edited; FindChangeAmountItem and ChangeAmount read it to avoid moving
        /// money back onto the same row.
        /// </summary>
        private OuInvoicePay selectedItem = null;
        /// <summary>
        /// 查找要改变的值
        /// </summary>
        /// <returns></returns>
        private OuInvoicePay FindChangeAmountItem()
        {
            // Returns the first row other than the edited one that still holds money. If no such
            // row exists it returns the first row, which may be the edited row or an empty one. It
            // returns null for an empty list.
            if (vm.PaymentWay.Count > 0)
            {
                foreach (var item in vm.PaymentWay)
                {
                    if (item.Amount > 0 && selectedItem != item)
                        return item;
                }
                return vm.PaymentWay[0];
            }
            else
                return null;
        }
        /// <summary>
        /// 平衡金额
        /// </summary>
        /// <param name="changeItem"></param>
        /// <param name="apartAmount"></param>
        private void ChangeAmount(OuInvoicePay changeItem, double apartAmount)
        {
            if (changeItem != null)
            {
                // A positive difference is taken from the found row and the rest spills onto later
                // rows: with 50 to take, cash 30 and card 40, cash drops to 0 and card to 20.
                if (apartAmount > 0)
                {
                    if (changeItem.Amount >= apartAmount)
                    {
                        changeItem.Amount = changeItem.Amount - apartAmount;
                    }
                    else
                    {
                        var s = apartAmount - changeItem.Amount;
                        // Recursion continues only when this row had money to give; a zero row
                        // means FindChangeAmountItem found no other funded row, so the remainder
                        // is dropped instead of looping.
                        bool moved = changeItem.Amount > 0;
                        changeItem.Amount = 0;
                        if (moved)
                            ChangeAmount(FindChangeAmountItem(), s);
                    }
                }
                else
                {
                    // A negative difference is added back to the cash row. When cash itself was
                    // edited, it goes to the first other row that is neither points nor member,
                    // falling back to cash. Reducing card from 50 to 30 adds 20 to cash.
                    OuInvoicePay item = vm.PaymentWay.Find(t => t.PayWayName == "现金");
                    if (item == selectedItem)
                        item = vm.PaymentWay.Find(t => t != selectedItem && t.Code != "G" && t.Code != "F") ?? item;
                    item.Amount = item.Amount - apartAmount;
                }
            }
        }
        #endregion


        private void dgPaymentWay_BeginningEdit(object sender, DataGridBeginningEditEventArgs e)
        {
            preValue = (e.Column.GetCellContent(e.Row) as TextBlock).Text;
        }

        private void txtActualCharge_TextChanged(object sender, TextChangedEventArgs e)
        {
            TextChange[] changes = new TextChange[e.Changes.Count];
            e.Changes.CopyTo(changes, 0);

            // Only the first change is inspected. When it added text, an unparseable result or
            // more than two decimals removes exactly the inserted characters and puts the caret
            // back at the insertion point: typing 5 after "12.34" gives "12.345", which is undone
            // to "12.34".
            int offset = changes[0].Offset;
            if (changes[0].AddedLength > 0)
            {
                double num = 0;
                if (!Double.TryParse(txtActualCharge.Text, out num))
                {
                    txtActualCharge.Text = txtActualCharge.Text.Remove(offset, changes[0].AddedLength);
                    txtActualCharge.Select(offset, 0);
                    e.Handled = true;
                }
                if (txtActualCharge.Text.Contains(".") && txtActualCharge.Text.Length - txtActualCharge.Text.IndexOf('.') - 1 > 2)
                {
                    txtActualCharge.Text = txtActualCharge.Text.Remove(offset, changes[0].AddedLength);
                    txtActualCharge.Select(offset, 0);
                    e.Handled = true;
                }
            }
        }

        private void txtActualCharge_KeyDown(object sender, KeyEventArgs e)
        {
            //小键盘上数字为NumPad0-NumPad9,74-83
            //小键盘上小数点为Decimal
            //字母键盘上数字为:D0-D9,34-43
            //字母键盘上小数点为:OemPeriod
            if ((e.Key >= Key.NumPad0 && e.Key <= Key.NumPad9) || e.Key == Key.Decimal || e.Key.ToString() == "Tab")
            {//小键盘上的为数字
                // Numpad digits, the numpad decimal point and Tab pass through, except a second
                // decimal point when the text already has one.
                if (txtActualCharge.Text.Contains(".") && e.Key == Key.Decimal)
                {
                    e.Handled = true;
                }
                else
                    e.Handled = false;
            }
            else if ((e.Key >= Key.D0 && e.Key <= Key.D9 || e.Key == Key.OemPeriod) && e.KeyboardDevice.Modifiers != ModifierKeys.Shift)
            {//字母键盘上的
                // Top-row digits and period are accepted only when Shift alone is not held, since
                // Shift turns them into symbols; again only one decimal point is allowed.
                if (txtActualCharge.Text.Contains(".") && e.Key == Key.OemPeriod)
                {
                    e.Handled = true;
                }
                else
                    e.Handled = false;
            }
            else
            {
                // Any other key is marked handled, so the box ignores it.
                e.Handled = true;
            }
        }

        private void txtDiscountCharge_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter in the discount box moves to the actual-charge box and selects its text, so
            // the next digits replace the old amount.
            if (e.Key == Key.Return)
            {
                txtActualCharge.Focus();
                txtActualCharge.SelectAll();
            }
        }

    }
}
