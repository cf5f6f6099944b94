/*
 * Hosts an ApparatusRepairViewModel and walks keyboard focus through the form's inputs. The view
 * model gets two callbacks: one detaches this control from a parent Panel, and the other puts
 * focus back on the begin-date picker. Closing a date or combo drop-down, or pressing Enter in a
 * text box, moves focus to the next input and then opens its drop-down or selects its text. Entry
 * runs from begin date to end date, and from title through importance, repair state, description,
 * authorize time, repair time and charge man to repair result.
 */
using System;
using System.Windows.Controls;
using System.Windows.Input;
using AlneDor.ViewModel.AssistFunction;

namespace AlneDor.Client.AssistFunction
{
	/// <summary>
	/// 器械维修记录
	/// </summary>
	public partial class FrmApparatusRepair : UserControl
	{
        public FrmApparatusRepair()
        {
            InitializeComponent();
            var vm = new ApparatusRepairViewModel();
            vm.ReturnPrewWindow = ReturnParentWindow;
            vm.SetFocus = SetFocusOn;
            DataContext = vm;
            // Initial focus waits for Loaded, because a control that is not yet in the visual tree
            // cannot take keyboard focus.
            Loaded += (sender, e) =>
            {
                dtpBegginDate.Focus();
            };
        }

        /// <summary>
        /// 返回列表页面
        /// </summary>
        private void ReturnParentWindow()
        {
            // Closing works only when the parent is a Panel; under any other parent nothing
            // happens and the control stays on screen.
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
        private void BorderBack_Click(object sender, System.Windows.RoutedEventArgs e)
        {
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

        private void txtTitle_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                cboImportance.Focus();
                // The drop-down is opened right after the combo takes focus, so the user can pick
                // a value with the keyboard and no mouse click.
                cboImportance.IsDropDownOpen = true;
            }
        }

        private void txtDescription_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                dtpAuthorizeTime.Focus();
                dtpAuthorizeTime.IsDropDownOpen = true;
            }
        }

        private void dtpAuthorizeTime_CalendarClosed(object sender, System.Windows.RoutedEventArgs e)
        {
            dtpRepairTime.Focus();
            dtpRepairTime.IsDropDownOpen = true;
        }

        private void dtpRepairTime_CalendarClosed(object sender, System.Windows.RoutedEventArgs e)
        {
            txtChargeMan.Focus();
            txtChargeMan.SelectAll();
        }

        private void txtChargeMan_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                txtRepairResult.Focus();
                txtRepairResult.SelectAll();
            }
        }

        private void cboImportance_DropDownClosed(object sender, EventArgs e)
        {
            cboRepairState.Focus();
            cboRepairState.IsDropDownOpen = true;
        }

        private void cboRepairState_DropDownClosed(object sender, EventArgs e)
        {
            txtDescription.Focus();
            txtDescription.SelectAll();
        }

        private void Add_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // Clears any cell selection in the grid when the add button is clicked.
            datagrid.UnselectAllCells();
        }
    }
}
