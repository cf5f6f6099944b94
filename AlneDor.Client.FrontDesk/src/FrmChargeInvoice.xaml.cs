/*
 * Splits a charge across payment ways in a grid of OuInvoicePay rows from the view model, where
 * row 0 is treated as cash. BeginningEdit records the cell's text in preValue. CellEditEnding
 * compares the new text with it, trims the amount to cents and rebalances: cash is capped at the
 * receivable amount, and a change in another row is offset against cash. A total above the
 * receivable amount is reverted and payRefused is set. After each accepted change the list is
 * deep-cloned and assigned back to the view model. The window also opens an invoice-number
 * settings dialog and can be dragged.
 */
using System.Windows;
using AlneDor.ViewModel.FrontDesk;
using System.Linq;
using AlneDor.Reports;
using Microsoft.Reporting.WinForms;
using System.Collections.Generic;
using System.Drawing.Printing;
using System.Windows.Controls;
using AlneDor.Model;
using AlneDor.Client.Base;
using AlneDor.Framework.Services;

namespace AlneDor.Client.FrontDesk
{
    public partial class FrmChargeInvoice : Window
    {
        private FrmChargeInvoiceViewModel vm;
        public FrmChargeInvoice()
        {
            InitializeComponent();
            DataContext = vm = new FrmChargeInvoiceViewModel();
        }

        #region Event

        //设置点击
        private void btnSet_Click(object sender, RoutedEventArgs e)
        {
            // Shown modally and on top, so the window waits until the settings dialog closes.
            FrontDesk.SimplifiedVersion.FrmInvoNoSetting dialog = new FrontDesk.SimplifiedVersion.FrmInvoNoSetting();
            dialog.Topmost = true;
            dialog.ShowDialog();
        }

        //窗体拖动
        private void frmChargeInvoice_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (sender is System.Windows.Window)
            {
                // DragMove throws unless the left button is down, so the press is checked first.
                if (e.LeftButton == System.Windows.Input.MouseButtonState.Pressed)
                {
                    DragMove();
                }
            }
        }

        /// <summary>
        /// Shared between the two grid handlers; BeginningEdit must fill it before CellEditEnding
        /// compares against it.
        /// </summary>
        string preValue = "";
        private void drgPaymentWay_BeginningEdit(object sender, DataGridBeginningEditEventArgs e)
        {
            // Assumes the cell shows its value in a TextBlock while not being edited.
            var dataGridCell = e.Column.GetCellContent(e.Row) as TextBlock;
            preValue = dataGridCell.Text;
        }

        OuInvoicePay selectedItem = null;
        /// <summary>
        /// 刚提交的金额因总和超出应收被拒：收费不进行（单项超出应收时单元格不提交）
        /// </summary>
        bool payRefused = false;
        private void drgPaymentWay_CellEditEnding(object sender, DataGridCellEditEndingEventArgs e)
        {
            string str = (e.EditingElement as TextBox).Text;
            if (preValue != str)
            {
                double newAmount = 0;
                double oldAmount = 0;
                // Both the new text and the previous text must parse; otherwise the box is set
                // back to the previous text and no amount changes.
                if (double.TryParse(str, out newAmount) && double.TryParse(preValue, out oldAmount))
                {
                    // A negative entry is replaced by "0.00" and the handler returns without
                    // touching any row's amount.
                    if (newAmount < 0)
                    {
                        (e.EditingElement as TextBox).Text = "0.00";
                        return;
                    }
                    if (newAmount != 0)
                        newAmount = double.Parse((newAmount - 0.005).ToString("0.00"));
                    var tempTotalReceivable = vm.ReceivableAmount;
                    // Reference comparison with the first list element, so cash is always the row
                    // at index 0.
                    if (e.Row.Item == vm.OuInvoicePayList[0])//现金
                    {
                        // Cash alone can never exceed the receivable amount: with 100 receivable,
                        // typing 120 stores 100. Other rows stay unchanged.
                        if (newAmount > vm.ReceivableAmount)
                        {
                            vm.OuInvoicePayList[0].Amount = vm.ReceivableAmount;
                        }
                        else
                            vm.OuInvoicePayList[0].Amount = newAmount;
                        // Assigns a fresh copy instead of the mutated list so the view model gets
                        // a new list object.
                        vm.OuInvoicePayList = vm.OuInvoicePayList.DeepClone() as List<OuInvoicePay>;
                    }
                    else
                    {
                        if (newAmount <= tempTotalReceivable)
                        {
                            if (e.Row.Item is Model.OuInvoicePay)
                            {
                                selectedItem = e.Row.Item as OuInvoicePay;
                                // Kept so cash can be restored if the new total is refused.
                                double cash = vm.OuInvoicePayList[0].Amount;
                                selectedItem.Amount = newAmount;
                                // The change in a non-cash row is taken off cash, with cash
                                // floored at 0.
                                vm.OuInvoicePayList[0].Amount = vm.OuInvoicePayList[0].Amount - (newAmount - oldAmount);
                                // Example with 100 receivable, cash 20 and another row at 80:
                                // raising a card row from 0 to 30 gives cash -10, floored to 0.
                                // The total is then 110, which is over 100, so card and cash
                                // revert to 0 and 20.
                                if (vm.OuInvoicePayList[0].Amount < 0)
                                {
                                    vm.OuInvoicePayList[0].Amount = 0;
                                }
                                //输入数据总和大于应收金额时提示
                                if (System.Math.Round(vm.OuInvoicePayList.Sum(t=>t.Amount), 2)>vm.ReceivableAmount)
                                {
                                    // Refusal puts back the text, the row's old amount and the
                                    // saved cash value.
                                    FrmMessageRemind.Show("输入金额总和大于应收金额！");
                                    payRefused = true;
                                    (e.EditingElement as TextBox).Text = preValue;
                                    selectedItem.Amount = oldAmount;
                                    vm.OuInvoicePayList[0].Amount = cash;
                                }
                                //复杂类型赋值，解决实体序列化后相等比较问题
                                vm.OuInvoicePayList = vm.OuInvoicePayList.DeepClone() as List<OuInvoicePay>;
                            }
                        }
                        else
                        {
                            // Cancelling keeps the cell in edit mode with the previous text
                            // restored; amounts stay as they were.
                            e.Cancel = true;
                            FrmMessageRemind.Show("输入金额不能超过应收金额！");
                            (e.EditingElement as TextBox).Text = preValue;
                        }
                    }
                }
                else
                {
                    (e.EditingElement as TextBox).Text = preValue;
                }
            }
        }

        private void AmountTextBox_TextChanged_1(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
        }
        #endregion
    }
}
