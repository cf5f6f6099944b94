/*
 * Runs a stock-count screen. The constructor gives each control its own YKViewModel and hands it
 * callbacks that detach the control, move focus and clear the item picker; the view model then
 * drives those UI steps. InitItemControl configures the picker before it first receives focus on
 * Loaded. Editing a count cell writes that row's difference from stock, and its gain or loss
 * label, straight into the displayed cells. The key handlers keep quantities as whole numbers.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Collections.Generic;

using AlneDor.Client.Base.BaseControl;

using AlneDor.Client.SystemMaintenance;
using AlneDor.Client.Base;
using AlneDor.ViewModel.HuRmSystem;
using AlneDor.Model;
using AlneDor.Model.Custom;

namespace AlneDor.Client.HuRmSystem
{
    /// <summary>
    /// 库存盘点
    /// </summary>
    public partial class WarehouseStock : UserControl
    {
        YKViewModel _ykViewModel;
        public WarehouseStock()
        {
            InitializeComponent();

            // Unlike Storage, each WarehouseStock owns a new YKViewModel and wires its callbacks
            // to this control.
            _ykViewModel = new YKViewModel()
            {
                ReturnPrewWindow = this.ReturnParentWindow,
                SetFocus = this.SetFocusOn,
                SetFocusOnCode = this.SetFocusOnCode,
                ResetItem = this.ResetItemControl,
            };
            this.DataContext = _ykViewModel;
            // Focus goes to the item picker once the control is loaded.
            this.Loaded += (sender, args) => { ubsItemId.TextFocus(); };
            // The picker is configured here in the constructor, so its settings are in place
            // before the Loaded handler focuses it.
            InitItemControl();
        }

        private void ReturnParentWindow()
        {
            // A parent that is not a Panel leaves the control where it is, and the call does
            // nothing.
            if (this.Parent is Panel)
            {
                (this.Parent as Panel).Children.Remove(this);
            }
        }

        private void SetFocusOnCode()
        {
            ubsItemId.TextFocus();
        }

        private void ResetItemControl()
        {
            // ResetItem clears the picker by putting ItemID back to 0.
            ubsItemId.ItemID = 0;
        }

        private void SetFocusOn()
        {
            txtDrugNum.Focus();
            // Selecting the existing text lets the next keystrokes replace the old quantity
            // instead of appending to it.
            txtDrugNum.SelectAll();
        }

        //关闭按钮
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            if (this.Parent is Panel)
            {
                (this.Parent as Panel).Children.Remove(this);
            }
        }
        #region 基础数据

        private void InitItemControl()
        {
            ubsItemId.IsCode = false;
            // LsRpType takes a comma-separated list of four codes, passed to the picker as it
            // stands.
            ubsItemId.LsRpType = "1,2,3,9";
            ubsItemId.Name = "ubsItemID";
            ubsItemId.SelectBsItemInfo = null;
        }

        private void DataGrid_CellEditEnding(object sender, DataGridCellEditEndingEventArgs e)
        {
            // The column is matched by its header text, so renaming it in the XAML silently stops
            // the recalculation.
            if (e.Column.Header.ToString() == "盘点数量")
            {
                if (e.Row.Item is uspHuInventoriesDeatilQry)
                {
                    uspHuInventoriesDeatilQry row = e.Row.Item as uspHuInventoriesDeatilQry;
                    if (row == null)
                    {
                        return;
                    }
                    //1.计算盈亏
                    double result = row.CheckNum - row.StcokNum;
                    // The loop has no break, so both the difference column and the label column in
                    // the edited row are rewritten. Only the displayed cells change here.
                    foreach (DataGridColumn d in gridCheck.Columns)
                    {
                        if (d.Header.ToString() == "盈亏数量")
                        {
                            (d.GetCellContent(e.Row) as TextBlock).Text = result.ToString("f2");
                        }
                        if (d.Header.ToString() == "盈亏情况")
                        {
                            (d.GetCellContent(e.Row) as TextBlock).Text = result > 0 ? "盘盈" : result == 0 ? "正常" : "盘亏";
                        }
                    }
                }
            }
        }
        //数量框的事件
        private void txtDrugNum_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter moves to the reset button only while checkByPNo is unchecked; digits pass, and
            // every other key, including Backspace and Tab, is swallowed.
            if ((e.Key == Key.Return && checkByPNo.IsChecked == false))
            {
                txtReset.Focus();
            }
            else if ((e.Key >= Key.D0 && e.Key <= Key.D9) || (e.Key >= Key.NumPad0 && e.Key <= Key.NumPad9))
            {

            }
            else
            {
                // Marking the key handled keeps it out of the text box.
                e.Handled = true;
            }

        }
        //数量的非法输入
        private void gridDrugNum_KeyDown(object sender, KeyEventArgs e)
        {
            // Same rule as the bill quantity: the count is whole numbers only.
            if (e.Key == Key.OemPeriod || e.Key == Key.Decimal || e.Key == Key.ImeProcessed)
            {
                e.Handled = true;
            }
        }
        #endregion
    }


}
