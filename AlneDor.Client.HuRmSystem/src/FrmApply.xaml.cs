/*
 * Hosts an editable detail grid for a request form and carries out focus, refresh and close
 * requests from FrmApplyViewModel on its controls. Each constructor builds a view model, hands it
 * five callbacks into this control and the item search box, then makes it the DataContext. Closing
 * the room drop-down opens the user list, and closing the other wired drop-down focuses the item
 * search box. Grid edits rewrite the retail amount cell, quantity keystrokes refresh the totals,
 * and closing removes the control from its parent Panel.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using AlneDor.Client.Base;
using AlneDor.ViewModel.HuRmSystem;
using AlneDor.Client.Base.BaseControl;
using AlneDor.Model.Custom;

namespace AlneDor.Client.HuRmSystem
{
    /// <summary>
    /// 供药部请领
    /// </summary>
    public partial class FrmApply : UserControl
    {
        /// <summary>
        /// Each FrmApply builds its own view model and wires its callbacks to this control.
        /// </summary>
        private FrmApplyViewModel frmApplyViewModel;

        public FrmApply()
        {
            this.InitializeComponent();

            this.frmApplyViewModel = new FrmApplyViewModel();
            // The view model calls these delegates to move focus, refresh the search box or close
            // this view, so it keeps references back into this instance.
            this.frmApplyViewModel.ReturnPrewWindow = this.ReturnParentWindow;
            this.frmApplyViewModel.AddSetFocus = this.AddFocus;
            this.frmApplyViewModel.BsitemControlRefresh = this.BsitemControlRefresh;
            this.frmApplyViewModel.SetFocus = this.SetFocusOn;
            this.frmApplyViewModel.SetUserFocus = this.SetUserOn;

            // The search control is linked before the view model becomes the DataContext.
            this.frmApplyViewModel.InitItemControl(this.ubsItemId);

            this.DataContext = this.frmApplyViewModel;

        }

        public FrmApply(bool canExport)
        {
            this.InitializeComponent();

            this.frmApplyViewModel = new FrmApplyViewModel();
            this.frmApplyViewModel.ReturnPrewWindow = this.ReturnParentWindow;
            this.frmApplyViewModel.AddSetFocus = this.AddFocus;
            this.frmApplyViewModel.BsitemControlRefresh = this.BsitemControlRefresh;
            this.frmApplyViewModel.SetFocus = this.SetFocusOn;
            this.frmApplyViewModel.SetUserFocus = this.SetUserOn;

            this.frmApplyViewModel.InitItemControl(this.ubsItemId);
            // This constructor differs from the parameterless one only by setting CanExport on the
            // view model.
            this.frmApplyViewModel.CanExport = true;
            this.DataContext = this.frmApplyViewModel;
        }

        private void ReturnParentWindow()
        {
            // Only a Panel parent is handled; under any other parent nothing happens.
            if (this.Parent is Panel)
            {
                (this.Parent as Panel).Children.Remove(this);
            }
        }

        private void SetFocusOn()
        {
            this.ubsItemId.TextFocus();
        }

        /// <summary>
        /// 刷新搜索框
        /// </summary>
        private void BsitemControlRefresh()
        {
            this.ubsItemId.Refresh();
        }

        /// <summary>
        /// Focuses the user combo and opens its list.
        /// </summary>
        private void SetUserOn()
        {
            this.cboUser.Focus();
            this.cboUser.IsDropDownOpen = true;
        }

        private void AddFocus()
        {
            this.cboRoom.Focus();
        }

        private void btnEsc_Click(object sender, RoutedEventArgs e)
        {
            // 结束items的编辑状态, 解决数据绑定问题
            this.CommitTables(gridDetail);

            // After the commit, the view leaves its parent Panel the same way ReturnParentWindow
            // does.
            if (this.Parent is Panel)
            {
                (this.Parent as Panel).Children.Remove(this);
            }
        }

        /// <summary>
        /// Unlike btnEsc_Click, this closes without committing pending grid edits.
        /// </summary>
        private void btnOut_Click(object sender, RoutedEventArgs e)
        {
            if (this.Parent is Panel)
            {
                (this.Parent as Panel).Children.Remove(this);
            }
        }

        /// <summary>
        /// 刷新合计
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void gridDrugNum_KeyUp(object sender, KeyEventArgs e)
        {
            // Runs on every key release in the quantity cell, so the totals follow typing.
            this.frmApplyViewModel.GetDataGridSummary();
        }

        private void cboRoom_DropDownClosed(object sender, EventArgs e)
        {
            this.cboUser.Focus();
            this.cboUser.IsDropDownOpen = true;
        }

        private void ComboBox_DropDownClosed(object sender, EventArgs e)
        {
            // After this drop-down closes, typing goes to the item search box.
            this.ubsItemId.TextFocus();
            
        }

        /// <summary>
        /// 不允许输入小数点
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void gridDrugNum_KeyDown(object sender, KeyEventArgs e)
        {
            // Blocks the main-keyboard period, the keypad decimal and keys taken by an input
            // method, so a quantity is typed as digits only.
            if (e.Key == Key.OemPeriod || e.Key == Key.Decimal || e.Key == Key.ImeProcessed)
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void del(object sender, RoutedEventArgs e)
        {
            // The grid itself is passed as the command parameter.
            this.frmApplyViewModel.DelCommand.Execute(gridDetail);
        }

        /// <summary>
        /// 计算零售金额
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void gridDetail_CellEditEnding(object sender, DataGridCellEditEndingEventArgs e)
        {
            FQBillInfoQry item = e.Row.Item as FQBillInfoQry;

            foreach (var column in gridDetail.Columns)
            {
                // The column is found by its header text, so renaming that header stops this
                // update; the cell gets DrugNum times RetailPrice with two decimals, e.g. 3 × 2.5
                // gives "7.50".
                if (column.Header.ToString() == "零售金额")
                {
                    (column.GetCellContent(e.Row) as TextBlock).Text = (item.DrugNum * item.RetailPrice).ToString("f2");
                }
            }
        }


        /// <summary>
        /// Walks the visual tree depth first from control and commits the current row of each
        /// DataGrid it reaches, without descending into that DataGrid.
        /// </summary>
        private void CommitTables(System.Windows.DependencyObject control)
        {
            if (control is System.Windows.Controls.DataGrid)
            {
                System.Windows.Controls.DataGrid dg = control as System.Windows.Controls.DataGrid;

                // Commits the whole row and leaves edit mode, so pending cell values reach the
                // bound item.
                dg.CommitEdit(System.Windows.Controls.DataGridEditingUnit.Row, true);

            }
            else
            {
                int n = System.Windows.Media.VisualTreeHelper.GetChildrenCount(control);

                for (int i = 0; i < n; i++)
                {
                    this.CommitTables(System.Windows.Media.VisualTreeHelper.GetChild(control, i));
                }
            }
        }
    }
}
