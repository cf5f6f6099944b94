/*
 * Drives an inventory-count screen hosted in a container panel, with a view model bound as the
 * DataContext doing the data work. The constructor hands the view model four callbacks so it can
 * leave the screen, move focus to the quantity box or the item selector, and clear the item
 * selector. The code-behind keeps the key filtering and the grid updates. When a count cell is
 * edited, the difference cells of that row are recomputed and written straight into their text
 * blocks, and the first grid row takes focus once the grid loads.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using AlneDor.ViewModel.HuRmSystem;
using AlneDor.Model;
using AlneDor.Model.Custom;
using System.Windows.Threading;
using AlneDor.Client.Base.BaseControl;

namespace AlneDor.Client.HuRmSystem
{
    /// <summary>
    /// FrmInventory.xaml 的交互逻辑
    /// </summary>
    public partial class FrmInventory : UserControl
    {
        /// <summary>
        /// Created once in the constructor and kept for the control's lifetime; it is also the
        /// DataContext, so the bindings and the callbacks share one instance.
        /// </summary>
        FrmInventoryViewModel frmInventoryViewModel = null;
        public FrmInventory()
        {
            InitializeComponent();
            frmInventoryViewModel=new FrmInventoryViewModel();
            // The view model calls back through these delegates to leave the screen, change focus
            // or reset the selector; they are assigned before the DataContext is set.
            frmInventoryViewModel.ReturnPrewWindow = ReturnParentWindow;
            frmInventoryViewModel.SetFocus = SetFocusOn;
            frmInventoryViewModel.SetFocusOnCode = SetFocusOnCode;
            frmInventoryViewModel.ResetItem = ResetItemControl;
            this.DataContext = frmInventoryViewModel;
            // Focus is set on Loaded rather than in the constructor, once the control is in the
            // visual tree.
            this.Loaded += (sender, e) =>
            {
                ubsItemId.TextFocus();
            };
            // Runs after InitializeComponent, which is what creates ubsItemId.
            InitItemControl();
        }

        public void SelectedOneIndex()
        { 
        }
      
        /// <summary>
        /// 将本窗体移除出容器面板
        /// </summary>
        void ReturnParentWindow()
        {
            // Only a Panel parent is handled; in any other host the control stays where it is.
            if (this.Parent is Panel)
            {
                (this.Parent as Panel).Children.Remove(this);
            }
        }

        void SetFocusOnCode()
        {
            ubsItemId.TextFocus();
        }

        /// <summary>
        ///清空药品名称筛选条
        /// </summary>
        void ResetItemControl()
        {
            // Setting ItemID to 0 empties the selector; the view model triggers this through
            // ResetItem.
            ubsItemId.ItemID = 0;
        }

        /// <summary>
        /// 设置金额输入项的焦点
        /// </summary>
        void SetFocusOn()
        {
            txtDrugNum.Focus();
            // Selecting all text lets the next digits replace the old quantity instead of being
            // appended to it.
            txtDrugNum.SelectAll();
        }

        /// <summary>
        /// 返回之前创建窗口的场景
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnReturn_Click(object sender, RoutedEventArgs e)
        {
                // 如果父节点是面板，则将本窗体移除出容器面板
                if (this.Parent is Panel)
                {
                    (this.Parent as Panel).Children.Remove(this);
                }
        }
      
        //盘点的时候需要调用
        private void InitItemControl()
        {
            // These four settings prepare the selector for the count screen; the type list is
            // passed on exactly as this string.
            ubsItemId.IsCode = false;
            ubsItemId.LsRpType = "1,2,3,9";
            ubsItemId.Name = "ubsItemID";
            ubsItemId.SelectBsItemInfo = null;
        }

        /// <summary>
        /// 焦点改变时更新盘点表
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DataGrid_CellEditEnding(object sender, DataGridCellEditEndingEventArgs e)
        {
            // The header text decides what to recompute, so renaming a column header in XAML
            // disables this logic.
            string str = e.Column.Header.ToString();
            if (str == "盘点数量")
            {
                // Only rows bound to uspHuInventoriesDeatilQry are handled; other items are
                // ignored.
                if (e.Row.Item is uspHuInventoriesDeatilQry)
                {

                    uspHuInventoriesDeatilQry t = e.Row.Item as uspHuInventoriesDeatilQry;
                    if (t == null) { return; }
                    // The difference is counted minus stock: with CheckNum 12 and StcokNum 10 it
                    // is 2, shown as "2.00".
                    double diffNum = t.CheckNum - t.StcokNum;
                    foreach (DataGridColumn item in gridCheck.Columns)
                    {
                        // The result goes into the cell's TextBlock directly rather than through a
                        // binding, so only the displayed text changes.
                        if (item.Header.ToString() == "盈亏数量")
                        {
                           (item.GetCellContent(e.Row) as TextBlock).Text = diffNum.ToString("f2");
                        }
                        // A positive difference gives "盘盈", zero gives "正常" and a negative one
                        // gives "盘亏"; with 2 from the example the status reads "盘盈".
                        if (item.Header.ToString() == "盈亏情况")
                        {
                            (item.GetCellContent(e.Row) as TextBlock).Text = diffNum > 0 ? "盘盈" : (diffNum == 0 ? "正常" : "盘亏");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 限制数量的输入只能是数字
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txtDrugNum_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter moves focus to txtReset only when checkByPNo is explicitly unchecked; when it
            // is checked or indeterminate, Enter falls through to the filter below and is
            // swallowed.
            if (e.Key == Key.Return && checkByPNo.IsChecked== false)
            {
                txtReset.Focus();
            }
            else if (!((e.Key >= Key.D0 && e.Key <= Key.D9) || (e.Key >= Key.NumPad0 && e.Key <= Key.NumPad9)
                || e.Key == Key.Back || e.Key == Key.Delete || e.Key == Key.Left || e.Key == Key.Right
                || e.Key == Key.Up || e.Key == Key.Down || e.Key == Key.Home || e.Key == Key.End || e.Key == Key.Tab))
            {
                // Any key other than digits, the editing and navigation keys and Tab is marked
                // handled, so it never reaches the text box.
                e.Handled = true;
            }

        }

        /// <summary>
        /// 盘点数量的输入不能是小数点
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void gridDrugNum_KeyDown(object sender, KeyEventArgs e)
        {
            // The condition is true for either period key or for IME-composed input, so neither a
            // decimal point nor IME text enters the count cell.
            if (!(e.Key != Key.OemPeriod && e.Key != Key.Decimal) || e.Key == Key.ImeProcessed)
            {
                e.Handled = true;
            }
        }
        private void dataGrid_Loaded(object sender, RoutedEventArgs e)
        {
            DataGrid datagrid = sender as DataGrid;
            // An empty grid has no first row to focus.
            if (datagrid == null || datagrid.Items.Count == 0)
                return;
                    // Focusing row 0 lets keyboard navigation start in the grid at once.
                    DataGridRow row = GetRow(datagrid, 0);
                    if (row != null)
                        row.Focus();
        }
        private DataGridRow GetRow(DataGrid dataGrid, int rowIndex)
        {
            // With row virtualization the container may not exist yet, so this lookup can return
            // null.
            DataGridRow row = (DataGridRow)dataGrid.ItemContainerGenerator.ContainerFromIndex(rowIndex);
            if (row == null)
            {
                // Forcing layout and scrolling the item into view makes the generator create the
                // row before the second lookup; the result can still be null, which the caller
                // checks.
                dataGrid.UpdateLayout();
                dataGrid.ScrollIntoView(dataGrid.Items[rowIndex]);
                row = (DataGridRow)dataGrid.ItemContainerGenerator.ContainerFromIndex(rowIndex);
            }
            return row;
        }
    }
}
