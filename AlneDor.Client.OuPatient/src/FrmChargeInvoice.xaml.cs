/*
 * Runs a draggable charge window whose view model holds the receivable, member consumption,
 * accounting and actual amounts. It checks each amount typed into the payment-way grid before that
 * amount reaches those totals. BeginningEdit saves the cell's displayed text in preValue, and
 * CellEditEnding compares the typed text with it, so the two handlers must fire in that order for
 * each edit. An accepted amount is written to the row and may update the member or accounting
 * total. The three totals are rolled back when all rows together exceed the receivable plus member
 * amount. The settings button opens a modal invoice-number dialog.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using AlneDor.ViewModel.OuPatient;
using AlneDor.Client.Base;
using AlneDor.Client.OuPatient.SimplifiedVersion;
using AlneDor.Model;
using AlneDor.Framework.Services;

namespace AlneDor.Client.OuPatient
{
    /// <summary>
    /// 收费界面
    /// </summary>
    public partial class FrmChargeInvoice : Window
    {
        /// <summary>
        /// The same instance is the DataContext and is read directly by the grid handler, so
        /// bindings and code behind work on one set of totals.
        /// </summary>
        FrmChargeInvoiceViewModel vm;
        public FrmChargeInvoice()
        {
            InitializeComponent();
            this.DataContext = vm = new FrmChargeInvoiceViewModel();
        }


        private void btnBack_Click(object sender, RoutedEventArgs e)
        {
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// 收费设置
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnSet_Click(object sender, RoutedEventArgs e)
        {
            new FrmInvoNoSetting(){Topmost=true}.ShowDialog();
        }

        private void uControl_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Dragging starts only when the window itself raised the event and the left button is
            // down, which DragMove requires.
            if (sender is Window && e.LeftButton == MouseButtonState.Pressed)
            {
                this.DragMove();
            }
        }

        private void AmountTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Forwards the actual-amount box's text to the view model's command, whichever text
            // box raised the event.
            vm.TextChangedCommand.Execute(((TextBox)actualAmount).Text);
        }
        private string preValue = "";
        #region
        /// <summary>
        /// 用户编辑收费数据
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dgPaymentWay_CellEditEnding(object sender, DataGridCellEditEndingEventArgs e)
        {
            var TextboxValue = (e.EditingElement as TextBox).Text;
            if (preValue != TextboxValue)
            {
                double newValue, preValue2;
                // Both the typed text and the saved text must parse as numbers; otherwise the cell
                // is put back to the saved text, so an empty saved value blocks the edit.
                if (double.TryParse(TextboxValue, out newValue)&&double.TryParse(preValue, out preValue2))
                {
                    if (newValue < 0)
                    {
                        (e.EditingElement as TextBox).Text = "0.00";
                        return;
                    }
                    if (newValue != 0)
                        newValue = Double.Parse((newValue - 0.005).ToString("0.00"));
                    var apartAmount = newValue - preValue2;
                    // The ceiling for any single row is receivable plus member consumption; for
                    // example, 80 receivable and 20 member gives 100.
                    double totalValue = vm.ReceivableAmount + vm.VipConsumptionAmount;
                    if (newValue <= totalValue)
                    {
                        if (e.Row.Item is OuInvoicePay)
                        {
                            // Snapshot of the three totals, so they can be restored if the row-sum
                            // check below fails.
                            var preVipAmount = vm.VipConsumptionAmount;
                            var preAccountAmount = vm.AccountAmount;
                            var preActualAmount = vm.ActualAmount;
                            selectedItem = e.Row.Item as OuInvoicePay;
                            selectedItem.Amount = newValue;
                            if (selectedItem.Code == "G")//积分兑换
                            {
                                if (newValue > vm.TotalMoney)
                                {
                                    e.Cancel = true;
                                    FrmMessageRemind.Show("积分金额不能大于可兑换金额");
                                    (e.EditingElement as TextBox).Text = preValue;
                                    e.Cancel = false;
                                }
                            }
                            if (selectedItem.Code == "F")//会员
                            {
                                if (newValue > vm.VIPBalance)
                                {
                                    e.Cancel = true;
                                    FrmMessageRemind.Show("会员金额不能大于会员实际余额");
                                    (e.EditingElement as TextBox).Text = preValue;
                                    e.Cancel = false;
                                }
                                else
                                {
                                    // Only an amount within the member balance becomes the member
                                    // consumption total.
                                    vm.VipConsumptionAmount = newValue;
                                }
                            }

                            if (selectedItem.PayWayName == "记账")
                            {
                                if (newValue > vm.ReceivableAmount+vm.VipConsumptionAmount)
                                {
                                    e.Cancel = true;
                                    FrmMessageRemind.Show("记账金额不能大于应收金额");
                                    (e.EditingElement as TextBox).Text = preValue;
                                    e.Cancel = false;
                                }
                                else
                                {
                                    vm.AccountAmount = newValue;
                                    // The actual amount is what remains after accounting, rounded
                                    // to cents: a receivable of 100 with accounting of 30.5 leaves
                                    // 69.50.
                                    vm.ActualAmount = Double.Parse((vm.ReceivableAmount - vm.AccountAmount).ToString("0.00"));
                                }
                            }

                            // Sums every row, including the one just changed, against the same
                            // ceiling; on overflow the cell text and the three snapshotted totals
                            // revert.
                            if (vm.LstOuInvoicePay.Sum(t => t.Amount) > vm.ReceivableAmount + vm.VipConsumptionAmount)
                            {
                                FrmMessageRemind.Show("输入金额总和大于应收金额！");
                                (e.EditingElement as TextBox).Text = preValue;
                                vm.VipConsumptionAmount = preVipAmount;
                                vm.AccountAmount = preAccountAmount;
                                vm.ActualAmount = preActualAmount;
                            }
                        }

                    }
                    else
                    {
                        e.Cancel = true;
                        FrmMessageRemind.Show("输入金额不能超过应收金额！");
                        (e.EditingElement as TextBox).Text = preValue;
                    }
                }
                else
                {
                    (e.EditingElement as TextBox).Text = preValue;
                }
            }
        }
        private OuInvoicePay selectedItem = null;

        #endregion

        private void dgPaymentWay_BeginningEdit(object sender, DataGridBeginningEditEventArgs e)
        {
            // Records the cell's displayed text before editing starts; CellEditEnding treats
            // identical text as no edit and uses this value to revert.
            preValue = (e.Column.GetCellContent(e.Row) as TextBlock).Text;
        }
    }
}
