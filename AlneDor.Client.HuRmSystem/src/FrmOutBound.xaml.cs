/*
 * Code-behind for the outbound entry screen, which fills an outbound bill and its detail grid
 * through FrmOutBoundViewModel. Each constructor hands the view model delegates for focusing the
 * item selector and returning to the host. The default constructor also adds room-list focus; the
 * string one enables export and adds an item refresh callback. Key and drop-down handlers chain
 * focus across the form: bill number, room, memo, operator, then item. Grid edits recompute the
 * summary and the row's retail amount, and leaving the host unsubscribes the view model from
 * apply-screen imports.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using AlneDor.MvvmFrame.Auxiliary;
using System.ComponentModel;
using Microsoft.Win32;
using AlneDor.Model;
using AlneDor.Client.Base;
using AlneDor.ViewModel.HuRmSystem;
using System.Windows.Controls.Primitives;
using AlneDor.Client.SystemMaintenance;
using AlneDor.Model.Custom;

namespace AlneDor.Client.HuRmSystem
{
    /// <summary>
    /// 出库录入主页面
    /// </summary>
    public partial class FrmOutBound : UserControl
    {
        FrmOutBoundViewModel frmOutBoundViewModel;
        BackgroundWorker bgw = new BackgroundWorker();
        /// <summary>
        /// 构造函数
        /// </summary>
        public FrmOutBound()
        {
            this.InitializeComponent();
            frmOutBoundViewModel = new AlneDor.ViewModel.HuRmSystem.FrmOutBoundViewModel();
            frmOutBoundViewModel.ReturnPrewWindow = ReturnParentWindow;
            frmOutBoundViewModel.SetFocus = SetFocusOn;
            frmOutBoundViewModel.AddSetFocus = AddFocus;
            frmOutBoundViewModel.SetLocationFocus = LocatonFocus;
            frmOutBoundViewModel.InitItemControl(ubsItemId);
            this.DataContext = frmOutBoundViewModel;
            Unloaded += FrmOutBound_Unloaded;
        }

        /// <summary>
        /// Only the argument "OpenNewOutBound" builds the control; with any other value it returns
        /// before InitializeComponent and leaves the view model null.
        /// </summary>
        public FrmOutBound(string str)
        {
            if (str != "OpenNewOutBound")
                return;
            this.InitializeComponent();
            frmOutBoundViewModel = new AlneDor.ViewModel.HuRmSystem.FrmOutBoundViewModel();
            // Unlike the default constructor, this path turns export on, supplies a refresh
            // callback for the item selector and sets no room-focus delegate.
            frmOutBoundViewModel.CanExport = true;
            frmOutBoundViewModel.SetFocus = SetFocusOn;
            frmOutBoundViewModel.AddSetFocus = AddFocus;
            frmOutBoundViewModel.ReturnPrewWindow = ReturnParentWindow;
            frmOutBoundViewModel.BsitemControlRefresh = new Action(BsitemControlRefresh);
            frmOutBoundViewModel.InitItemControl(ubsItemId);
            this.DataContext = frmOutBoundViewModel;
            Unloaded += FrmOutBound_Unloaded;
        }

        /// <summary>
        /// 返回父窗体
        /// </summary>
        private void ReturnParentWindow()
        {
            if (this.Parent is Panel)
            {
                (this.Parent as Panel).Children.Remove(this);
                // This clears CanExport on the shared FQToCKManager view model, not on this
                // control's own view model.
                FQToCKManager.Instance.FQViewModel.CanExport = false;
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

        private void AddFocus()
        {
            ubsItemId.TextFocus();
        }
        private void LocatonFocus()
        {
            this.cboRoom.Focus();
            // Focus plus an open drop-down lets the user choose a room straight from the keyboard.
            this.cboRoom.IsDropDownOpen = true;

        }

        /// <summary>
        /// 被宿主移走（返回或切换库存管理的界面）后不再接收物品申领的导入
        /// </summary>
        private void FrmOutBound_Unloaded(object sender, RoutedEventArgs e)
        {
            // Unloaded also fires when the control leaves the visual tree while still parented.
            // Only a control with no parent, meaning it was removed from its host, stops receiving
            // imports from the apply screen's event aggregator.
            if (Parent == null)
                AggregateMediator.Instance.GetEventAggregator(typeof(FrmApplyViewModel)).Unsubscribe(frmOutBoundViewModel);
        }

        /// <summary>
        /// 返回按钮事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnBack_Click(object sender, RoutedEventArgs e)
        {
            if (this.Parent is Panel)
            {
                (this.Parent as Panel).Children.Remove(this);
                FQToCKManager.Instance.FQViewModel.CanExport = false;
            }
        }

        /// <summary>
        /// 单号敲击回车事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TxtApplyNo_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                cboRoom.Focus();
                cboRoom.IsDropDownOpen = true;
            }
        }

        /// <summary>
        /// 备注框回车事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TxtMemo_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                cboBsUser.Focus();
                cboBsUser.IsDropDownOpen = true;
            }
        }
        /// <summary>
        /// 数量列敲击事件，屏蔽小数点和输入法输入
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void GridDrugNum_KeyDown(object sender, KeyEventArgs e)
        {
            // Swallows both the main and the numeric-keypad period keys and any IME-processed key,
            // so no decimal point or composed text reaches the quantity cell; all other keys pass
            // through.
            if (!(e.Key != Key.OemPeriod && e.Key != Key.Decimal) || e.Key == Key.ImeProcessed)
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// 打开字典维护页面
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnMaintain_Click(object sender, RoutedEventArgs e)
        {
            // The maintenance page replaces whatever the embedded content panel holds, while the
            // outbound form itself stays in place.
            this.LayoutRootContent.Children.Clear();
            this.LayoutRootContent.Children.Add(new FrmDictionaryMaintain1("OpenNewDictionaryMaintain1"));
        }

        /// <summary>
        /// 手动修改数量列
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void GridDrugNum_KeyUp(object sender, KeyEventArgs e)
        {
            // Runs on every key release in the quantity column, so the summary is recomputed after
            // each keystroke.
            frmOutBoundViewModel.GetDataGridSummary();
        }

        /// <summary>
        /// 库房下拉框结束事件，结束后自动定位到备注框
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CboRoom_DropDownClosed(object sender, EventArgs e)
        {
            // When the drop-down closes with no room chosen, focus stays on the room box instead
            // of moving to the memo.
            if (this.cboRoom.SelectedValue != null)
            {
                txtMemo.Focus();
                txtMemo.SelectAll();
            }
        }

        /// <summary>
        /// 操作员下拉框结束后，定位到物品
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CboBsUser_DropDownClosed(object sender, EventArgs e)
        {

            // With no operator chosen, focus stays on the operator box.
            if (this.cboBsUser.SelectedValue != null)
            {
                this.ubsItemId.TextFocus();

            }

        }

        /// <summary>
        /// 导入事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnImport_Click(object sender, RoutedEventArgs e)
        {
            this.LayoutRootContent.Children.Clear();
            // The apply screen opens inside the embedded panel; its imports reach this view model
            // through the aggregator subscription that FrmOutBound_Unloaded ends.
            this.LayoutRootContent.Children.Add(new FrmApply(true));
        }

        /// <summary>
        /// 删除行按钮事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnDel_Click(object sender, RoutedEventArgs e)
        {
            // Deletion is delegated to the view model, which receives the grid itself rather than
            // a selected row.
            frmOutBoundViewModel.SelectDelCKBillInfoQry(gridDetail);
        }

        /// <summary>
        /// DataGrid编辑后事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void GridDetail_CellEditEnding(object sender, DataGridCellEditEndingEventArgs e)
        {
            CKBillInfoQry ckbill;

            ckbill = e.Row.Item as CKBillInfoQry;
            foreach (DataGridColumn item in gridDetail.Columns)
            {
                // The target column is found by its header text, so renaming that header in XAML
                // stops this update. The cell text is set directly to quantity times retail price
                // with two decimals; for example, 3 × 2.5 gives "7.50".
                if (item.Header.ToString() == "零售金额")
                {
                    (item.GetCellContent(e.Row) as TextBlock).Text = (ckbill.DrugNum * ckbill.RetailPrice).ToString("f2");
                }
            }

        }

        /// <summary>
        /// 树形菜单鼠标双击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void StackpanelInfoList_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // A ClickCount of 2 or more counts as a double click; the tree's current SelectedItem,
            // not the clicked element, is passed to the command.
            if (e.ClickCount >= 2)
            {
                frmOutBoundViewModel.TreeViewNodeDoubleClickCommand.Execute(this.treeview1.SelectedItem);
            }
        }

        /// <summary>
        /// 退出当前页面，关闭选项卡
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            if (this.Parent is Panel)
            {
                (this.Parent as Panel).Children.Remove(this);
                // Unlike BtnBack_Click and ReturnParentWindow, this clears CanExport on this
                // control's own view model.
                frmOutBoundViewModel.CanExport = false;
            }
        }
    }
}
