/*
 * Runs the outbound form around a CKViewModel, with the code-behind limited to focus flow, grid
 * tweaks and swapping panels. The parameterless constructor binds the instance held by
 * FQToCKManager, and the string constructor binds the one held by ViewModelManager, so this form
 * shares state with anything else holding those instances. Focus moves from application number to
 * room dropdown, memo, user dropdown, then item picker. Closing the view resets CanExport on
 * another shared view model, and the import and maintenance buttons replace the contents of
 * LayoutRootContent with other screens.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using AlneDor.Client.Base;
using AlneDor.Model;
using AlneDor.ViewModel;
using AlneDor.ViewModel.HuRmSystem;
using AlneDor.Client.Base.BaseControl;
using AlneDor.MvvmFrame.Auxiliary;
using AlneDor.Model.Custom;
using AlneDor.Client.SystemMaintenance;


namespace AlneDor.Client.HuRmSystem
{
    public partial class OutBound : UserControl
    {
        #region 构造函数

        /// <summary>
        /// Set by whichever constructor runs; the handlers below all go through it.
        /// </summary>
        CKViewModel _ckViewModel;

        public OutBound()
        {
            InitializeComponent();
            _ckViewModel = FQToCKManager.Instance.CKViewModel;
            _ckViewModel.ReturnPrewWindow = new Action(ReturnParentWindow);
            _ckViewModel.SetFocus = new Action(SetFocusOn);
            _ckViewModel.AddSetFocus = new Action(AddFocus);
            _ckViewModel.SetLocationFocus = new Action(LocatonFocus);
            _ckViewModel.InitItemControl(ubsItemId);//初始化物品控件
            this.DataContext = _ckViewModel;
        }

        /// <summary>
        /// Only the value "OpenNewOutBound" does any setup. It also turns CanExport on and wires
        /// BsitemControlRefresh instead of SetLocationFocus. Any other value leaves the control
        /// without its components or view model.
        /// </summary>
        public OutBound(string str)
        {
            switch (str)
            {
                case "OpenNewOutBound":
                    InitializeComponent();
                    ViewModelManager.Instance.CKViewModel.CanExport = true;
                    _ckViewModel = ViewModelManager.Instance.CKViewModel;
                    _ckViewModel.SetFocus = new Action(SetFocusOn);
                    _ckViewModel.AddSetFocus = new Action(AddFocus);
                    _ckViewModel.ReturnPrewWindow = new Action(ReturnParentWindow);
                    _ckViewModel.BsitemControlRefresh = new Action(BsitemControlRefresh);
                    _ckViewModel.InitItemControl(ubsItemId);//初始化物品控件
                    this.DataContext = _ckViewModel;
                    break;
            }
        }

        /// <summary>
        /// Besides removing itself from a Panel parent, this clears FQViewModel.CanExport, which
        /// btnImport_Click turns on.
        /// </summary>
        private void ReturnParentWindow()
        {
            if (this.Parent is Panel)
            {
                (this.Parent as Panel).Children.Remove(this);
                FQToCKManager.Instance.FQViewModel.CanExport = false;
            }

        }

        void SetFocusOn()
        {
            ubsItemId.TextFocus();
        }

        private void BsitemControlRefresh()
        {
            ubsItemId.Refresh();
        }
        void AddFocus()
        {
            ubsItemId.TextFocus();
        }
        void LocatonFocus()
        {
            cboRoom.Focus();
            cboRoom.IsDropDownOpen = true;
        }

        private void btnBack_Click(object sender, RoutedEventArgs e)
        {
            if (this.Parent is Panel)
            {
                (this.Parent as Panel).Children.Remove(this);
                FQToCKManager.Instance.FQViewModel.CanExport = false;
            }
        }

        private void txtApplyNo_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                cboRoom.Focus();
                cboRoom.IsDropDownOpen = true;
            }
        }
        private void txtMemo_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                cboBsUser.Focus();
                cboBsUser.IsDropDownOpen = true;
            }
        }
        #endregion


        private void gridDrugNum_KeyDown(object sender, KeyEventArgs e)
        {
            // Blocks the decimal point on both the main keyboard and the keypad, as well as
            // IME-processed keys, so no decimal point can be typed into grid quantities.
            if (e.Key == Key.OemPeriod || e.Key == Key.Decimal || e.Key == Key.ImeProcessed)
            {
                e.Handled = true;
            }
        }


        /// <summary>
        /// Recomputes the totals after every key release, so the summary follows each edit as it is
        /// typed.
        /// </summary>
        private void gridDrugNum_KeyUp(object sender, KeyEventArgs e)
        {
            _ckViewModel.GetDataGridSummary();
        }
        #region 下拉框选定
        private void cboRoom_DropDownClosed(object sender, EventArgs e)
        {
            if (cboRoom.SelectedValue != null)
            {
                txtMemo.Focus();
                txtMemo.SelectAll();
            }
        }


        private void cboBsUser_DropDownClosed(object sender, EventArgs e)
        {
            if (cboBsUser.SelectedValue != null)
            {
                ubsItemId.TextFocus();
            }
        }
        #endregion

        /// <summary>
        /// Replaces the whole content area with GoodsClaims and turns FQViewModel.CanExport on;
        /// ReturnParentWindow and btnBack_Click turn it back off.
        /// </summary>
        private void btnImport_Click(object sender, RoutedEventArgs e)
        {
            LayoutRootContent.Children.Clear();
            LayoutRootContent.Children.Add(new GoodsClaims());
            FQToCKManager.Instance.FQViewModel.CanExport = true;
        }

        private void btnMaintain_Click(object sender, RoutedEventArgs e)
        {
            LayoutRootContent.Children.Clear();
            LayoutRootContent.Children.Add(new AlneDor.Client.SystemMaintenance.FrmDictionaryMaintain());
        }

        /// <summary>
        /// Passes the whole DataGrid as the command parameter, not a single row.
        /// </summary>
        private void Del(object sender, RoutedEventArgs e)
        {
            _ckViewModel.DelCommand.Execute(gridDetail);
        }

        /// <summary>
        /// Updates the cell of the column headed 零售金额 (retail amount) in the edited row to DrugNum
        /// times RetailPrice with two decimals; for example, 3 × 12.5 shows as 37.50. The column is
        /// found by its header text, so renaming the header stops this update.
        /// </summary>
        private void gridDetail_CellEditEnding(object sender, DataGridCellEditEndingEventArgs e)
        {
            CKBillInfoQry info = e.Row.Item as CKBillInfoQry;
            foreach (DataGridColumn item in gridDetail.Columns)
            {
                if (item.Header.ToString() == "零售金额")
                {

                    (item.GetCellContent(e.Row) as TextBlock).Text = (info.DrugNum * info.RetailPrice).ToString("f2");
                }
            }
        }

        private void stackpanel1_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // A ClickCount of 2 or more marks a double-click, which runs the view model's command
            // on the tree's selected node.
            if (e.ClickCount >= 2)//双击事件
            {
                _ckViewModel.TreeViewNodeDoubleClickCommand.Execute(treeview1.SelectedItem);
            }
        }

        /// <summary>
        /// Unlike btnBack_Click, this resets StockAlarmViewModel.CanExport rather than
        /// FQViewModel.CanExport.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            if (this.Parent is Panel)
            {
                (this.Parent as Panel).Children.Remove(this);
                ViewModelManager.Instance.StockAlarmViewModel.CanExport = false;
            }
        }


    }
}
