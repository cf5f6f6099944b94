/*
 * Drives a goods-claim form through one shared view model taken from FQToCKManager.Instance, not a
 * fresh one per control. The constructor hands that view model Action callbacks for closing,
 * focusing and refreshing, and then makes it the DataContext. Confirm first commits any open grid
 * edit found in the visual tree and then detaches the control from its parent Panel; Cancel only
 * detaches it. Focus runs in a chain: closing the room list opens the user list, and closing the
 * user list moves focus to the item control.
 */
using System;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows;
using AlneDor.ViewModel.HuRmSystem;
using System.Windows.Media;
using AlneDor.Model.Custom;
using AlneDor.Client.Base;
using AlneDor.Model;
using System.Collections.Generic;

namespace AlneDor.Client.HuRmSystem
{
    /// <summary>
    /// 物品领用
    /// </summary>
    public partial class GoodsClaims : UserControl
    {
        private FQViewModel _fqViewModel = null;

        public GoodsClaims()
        {
            InitializeComponent();

            // The instance is shared, and each callback below is set with =, so a later
            // GoodsClaims replaces these delegates and only the newest control receives them.
            this._fqViewModel = FQToCKManager.Instance.FQViewModel;
            this._fqViewModel.ReturnPrewWindow = new Action(this.ReturnParentWindow);
            this._fqViewModel.AddSetFocus = new Action(this.AddFocus);
            this._fqViewModel.BsitemControlRefresh = new Action(this.BsitemControlRefresh);
            this._fqViewModel.SetFocus = new Action(this.SetFocusOn);
            this._fqViewModel.SetUserFocus = new Action(this.SetUserOn);
            this._fqViewModel.InitItemControl(this.ubsItemId);

            this.DataContext = this._fqViewModel;
        }

        private void ReturnParentWindow()
        {
            // The control closes by removing itself from a Panel parent; under any other kind of
            // parent nothing happens.
            if (this.Parent is Panel)
            {
                (this.Parent as Panel).Children.Remove(this);
            }
        }

        private void SetFocusOn()
        {
            ubsItemId.TextFocus();
        }

        private void BsitemControlRefresh()
        {
            ubsItemId.Refresh();
        }

        private void SetUserOn()
        {
            cboUser.Focus();
            cboUser.IsDropDownOpen = true;
        }

        private void AddFocus()
        {
            cboRoom.Focus();
        }


        //确认
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // Committing comes first so that a cell still in edit mode writes its value to the
            // bound item before the control leaves the tree.
            CommitTables(gridDetail);
            if (this.Parent is Panel)
            {
                (this.Parent as Panel).Children.Remove(this);
            }
        }

        //取消
        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            if (this.Parent is Panel)
            {
                (this.Parent as Panel).Children.Remove(this);
            }
        }

        private void gridDrugNum_KeyUp(object sender, KeyEventArgs e)
        {
            // The summary is recalculated on every key release in the quantity cell, not only when
            // an edit is committed.
            this._fqViewModel.GetDataGridSummary();
        }

        private void cboRoom_DropDownClosed(object sender, EventArgs e)
        {
            cboUser.Focus();
            cboUser.IsDropDownOpen = true;
        }

        //人员下拉列表关闭时触发
        private void ComboBox_DropDownClosed(object sender, System.EventArgs e)
        {
            ubsItemId.TextFocus();
        }

        //过滤键盘输入
        private void gridDrugNum_KeyDown(object sender, KeyEventArgs e)
        {
            //屏蔽小数点
            if (e.Key == Key.OemPeriod || e.Key == Key.Decimal || e.Key == Key.ImeProcessed)
            {
                // Only the two period keys and keys consumed by an input method are blocked; every
                // other key passes through.
                e.Handled = true;
            }
        }

        //物品维护
        private void btnMaintain_Click(object sender, RoutedEventArgs e)
        {
            // Anything currently inside LayoutRootContent is discarded before a new maintenance
            // form is shown.
            LayoutRootContent.Children.Clear();
            LayoutRootContent.Children.Add(new AlneDor.Client.SystemMaintenance.FrmDictionaryMaintain());
        }

        //单据行 删除按钮绑定的事件
        private void del(object sender, RoutedEventArgs e)
        {
            // The whole grid is passed as the command parameter.
            FQToCKManager.Instance.FQViewModel.DelCommand.Execute(this.gridDetail);
        }

        //单据line edit事件
        private void gridDetail_CellEditEnding(object sender, DataGridCellEditEndingEventArgs e)
        {
            FQBillInfoQry currentQry = e.Row.Item as FQBillInfoQry;
            foreach (var item in this.gridDetail.Columns)
            {
                if (item.Header.ToString() == "零售金额")
                {
                    TextBlock txtBlock = item.GetCellContent(e.Row) as TextBlock;
                    // Finds the amount cell by its header text and writes quantity × retail price
                    // to two decimals, e.g. 3 × 12.5 gives "37.50".
                    txtBlock.Text = (currentQry.DrugNum * currentQry.RetailPrice).ToString("f2");
                }
            }
        }

        /// <summary>
        /// Walks the visual tree depth-first below control and commits the current row of each
        /// DataGrid it reaches, leaving edit mode; it does not descend into a DataGrid's own
        /// children.
        /// </summary>
        private void CommitTables(DependencyObject control)
        {
            if (control is DataGrid)
            {
                DataGrid dataGrid = control as DataGrid;
                dataGrid.CommitEdit(DataGridEditingUnit.Row, true);
            }
            else
            {
                for (int i = 0; i < VisualTreeHelper.GetChildrenCount(control); i++)
                {
                    CommitTables(VisualTreeHelper.GetChild(control, i));
                }
            }
        }
    }
}
