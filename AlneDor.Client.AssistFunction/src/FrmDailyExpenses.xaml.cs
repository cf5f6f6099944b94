/*
 * Hosts a DailyExpensesViewModel, gives it the close and refocus callbacks, and steers keyboard
 * focus through the expense form. Entry runs from begin date to end date. From item name, Enter
 * and closing drop-downs lead through amount, pay type, bs user, check man and happen time to
 * memo, and closing the expense-type drop-down also jumps to check man. The amount box also limits
 * decimal-point input.
 */
using System;
using System.Windows.Controls;
using System.Windows.Input;
using AlneDor.ViewModel.AssistFunction;

namespace AlneDor.Client.AssistFunction
{
	public partial class FrmDailyExpenses : UserControl
	{
        public FrmDailyExpenses()
        {
            InitializeComponent();
            var vm = new DailyExpensesViewModel();
            vm.ReturnPrewWindow = ReturnParentWindow;
            vm.SetFocus = SetFocusOn;
            DataContext = vm;
            Loaded += (sender, e) =>
            {
                dtpBegginDate.Focus();
            };

            // The expense-type control declares this event itself; when it fires, focus moves to
            // the item name box.
            cboExpensesType.SetFocusOn += cboExpensesTypeSetFocus;
        }

        /// <summary>
        /// 返回列表页面
        /// </summary>
        private void ReturnParentWindow()
        {
            if (this.Parent is Panel)//移除自己
            {
                (this.Parent as Panel).Children.Remove(this);
            }
        }

        /// <summary>
        /// 设置焦点
        /// </summary>
        private void SetFocusOn()
        {
            dtpBegginDate.Focus();
        }

        //返回主界面
        private void Button_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // Uses the same detach logic as ReturnParentWindow, run from a button click.
            if (this.Parent is Panel)//移除自己
            {
                (this.Parent as Panel).Children.Remove(this);
            }
        }


        private void dtpBegginDate_CalendarClosed(object sender, System.Windows.RoutedEventArgs e)
        {
            dtpEndDate.Focus();
            dtpEndDate.IsDropDownOpen = true;
        }

        private void txtItemName_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                txtAmount.Focus();
                txtAmount.SelectAll();
            }
        }

        private void txtAmount_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter is handled before the point check and never matches that test, so it moves
            // focus without being swallowed.
            if (e.Key == Key.Enter)
            {
                cboPayType.Focus();
                cboPayType.IsDropDownOpen = true;
            }
            TextBox textBox = sender as TextBox;
            // A second point key, or any key while an IME is composing, is swallowed and never
            // inserted. The caret jumps just past the existing point: for "12.50" it lands at 3.
            if ((e.Key == Key.OemPeriod || e.Key == Key.Decimal) && textBox.Text.Contains(".") || e.Key == Key.ImeProcessed)//小数点必输2位，
            {
                // With no point in the text, for example an IME key on "125", IndexOf gives -1 and
                // the caret moves to 0.
                int indexpoint = textBox.Text.IndexOf('.');
                textBox.CaretIndex = indexpoint + 1;
                e.Handled = true;
            }

        }

        private void dtpHappenTime_CalendarClosed(object sender, System.Windows.RoutedEventArgs e)
        {
            txtMemo.Focus();
            txtMemo.SelectAll();
        }

        private void txtCheckMan_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                dtpHappenTime.Focus();
                dtpHappenTime.IsDropDownOpen = true;
            }
        }

        private void cboExpensesTypeSetFocus()
        {
            txtItemName.Focus();
            txtItemName.SelectAll();
        }

        private void cboExpensesType_DropDownClosed(object sender, EventArgs e)
        {
            txtCheckMan.Focus();
            txtCheckMan.SelectAll();
        }

        /// <summary>
        /// Both this drop-down and the expense-type drop-down lead to the check man box, so either
        /// path reaches the same next step.
        /// </summary>
        private void cboBsUser_DropDownClosed(object sender, EventArgs e)
        {
            txtCheckMan.Focus();
            txtCheckMan.SelectAll();
        }

        private void cboPayType_DropDownClosed(object sender, EventArgs e)
        {
            cboBsUser.Focus();
            cboBsUser.IsDropDownOpen = true;
        }

        private void Add_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // Clears any cell selection in the grid when the add button is clicked.
            datagrid.UnselectAllCells();
        }
    }
}
