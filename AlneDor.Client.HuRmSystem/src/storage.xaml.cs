/*
 * A stock-in (入库) screen bound to the shared RKViewModel from ViewModelManager. The constructor
 * hands that view model callbacks, so the view model can close this control, move focus and
 * refresh the item input. Edits in the detail grid recompute the amount cells shown for a row from
 * its quantity and prices. The back button commits pending grid edits and asks the view model for
 * permission before it removes the control from its parent Panel. The import buttons open the same
 * dialog by name through RoleModuleTreeHelper, with a different argument.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Collections.Generic;

using AlneDor.Client.Base.BaseControl;

using AlneDor.Client.SystemMaintenance;
using AlneDor.Client.Base;
using AlneDor.ViewModel.HuRmSystem;
using AlneDor.Config;
using AlneDor.Model.Custom;

namespace AlneDor.Client.HuRmSystem
{
    /// <summary>
    /// 入库
    /// </summary>
    public partial class Storage : UserControl
    {
        /// <summary>
        /// The view model from ViewModelManager, not a new one, so its state is not owned by this
        /// control; it is also the DataContext.
        /// </summary>
        RKViewModel _rkViewModel;
        public Storage()
        {
            InitializeComponent();

            _rkViewModel = ViewModelManager.Instance.RKViewModel;
            // Wires the view model's callbacks to this instance's methods.
            _rkViewModel.ReturnPrewWindow = ReturnParentWindow;
            _rkViewModel.SetFocus = SetFocusOn;
            _rkViewModel.AddSetFocus = AddFocus;
            _rkViewModel.BsitemControlRefresh = BsitemControlRefresh;
            _rkViewModel.SetCompanyFocus = CompanyFocus;

            this.DataContext = _rkViewModel;
            this.Loaded += Storage_Loaded;
        }

        void Storage_Loaded(object sender, RoutedEventArgs e)
        {
            // Limits cboCompany to active companies whose CompType equals the first WhereArgs
            // entry; @0 refers to WhereArgs[0].
            this.cboCompany.Where = "IsActive && CompType=@0";
            this.cboCompany.WhereArgs = new object[] { 2 };
        }

        /// <summary>
        /// Called by the view model. Unlike btnBack_Click it neither commits edits nor runs
        /// CheckBeforeReturnParentWindow, and it does nothing if the parent is not a Panel.
        /// </summary>
        private void ReturnParentWindow()
        {
            if (this.Parent is Panel)
            {
                (this.Parent as Panel).Children.Remove(this);
                ViewModelManager.Instance.QSViewModel.CanExport = false;
            }
        }
        private void SetFocusOn()
        {
            ubsItemId.TextFocus();
        }
        /// <summary>
        /// Does the same as SetFocusOn.
        /// </summary>
        private void AddFocus()
        {
            ubsItemId.TextFocus();
        }
        private void BsitemControlRefresh()
        {
            ubsItemId.Refresh();
        }
        private void btnBack_Click(object sender, RoutedEventArgs e)
        {
            // Commits in-progress edits first, so the bound items hold the typed values before the
            // view model checks them.
            CommitTables(gridDetail);
            if (!_rkViewModel.CheckBeforeReturnParentWindow())
            {
                return;
            }

            if (this.Parent is Panel)
            {
                (this.Parent as Panel).Children.Remove(this);
                ViewModelManager.Instance.QSViewModel.CanExport = false;
            }
        }

        private void btnImport_Click(object sender, RoutedEventArgs e)
        {
            // ShowDialog blocks until the dialog closes.
            Window addOpenWindow = RoleModuleTreeHelper.SelectWindow("FrmElereCord_1", new object[] { "OpenNewBuyPlan" });           
            addOpenWindow.ShowDialog(); 
        }

        /// <summary>
        /// 原来的出库单导入代码
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnImportOutBound_Click(object sender, RoutedEventArgs e)
        {
            Window addOpenWindow = RoleModuleTreeHelper.SelectWindow("FrmElereCord_1", new object[] { "OpenNewOutBound" });
            addOpenWindow.ShowDialog(); 
        }

        private void txtDrugNum_KeyDown(object sender, KeyEventArgs e)
        {
            // Blocks the main and keypad decimal-point keys and IME input, so the quantity box
            // cannot receive a decimal point.
            if (e.Key == Key.OemPeriod || e.Key == Key.Decimal || e.Key == Key.ImeProcessed)
            {
                e.Handled = true;
            }
        }

        private void CompanyFocus()
        {
            this.cboCompany.TextFocus();
        }

        private void btnMaintain_Click(object sender, RoutedEventArgs e)
        {
            // Replaces whatever LayoutRootContent holds with the dictionary maintenance form.
            LayoutRootContent.Children.Clear();
            LayoutRootContent.Children.Add(new FrmDictionaryMaintain());
        }
        //新增删除按钮
        private void Del(object sender, RoutedEventArgs e)
        {
            // Passes the grid itself as the command parameter.
            ViewModelManager.Instance.RKViewModel.DelCommand.Execute(gridDetail);

        }
        //明细数据修改后直接修改价格和金额
        private void DataGrid_CellEdit(object sender, DataGridCellEditEndingEventArgs e)
        {
            // The column's header text decides which amount cells are rewritten.
            var header = e.Column.Header.ToString();
            // Batch number and invoice number edits change no amounts.
            if (header == "批号" || header == "发票号")
            {

            }
            else
            {
                var detail = e.Row.Item as RKBillInfoQry;

                // Purchase price edited: purchase amount = quantity × purchase price, e.g. 3 × 2.5
                // shows "7.50".
                if (header == "买入价")
                {
                    foreach (DataGridColumn d in gridDetail.Columns)
                    {
                        if (d.Header.ToString() == "买入金额")
                        {
                            (d.GetCellContent(e.Row) as TextBlock).Text = (detail.DrugNum * detail.StockPrice).ToString("f2");
                            // Stops at the first column with this header.
                            break;
                        }
                    }
                }
                else if (header == "零售价")
                {
                    foreach (DataGridColumn d in gridDetail.Columns)
                    {
                        if (d.Header.ToString() == "零售金额")
                        {
                            (d.GetCellContent(e.Row) as TextBlock).Text = (detail.DrugNum * detail.RetailPrice).ToString("f2");
                            break;
                        }
                    }
                }
                else if (header == "数量")
                {
                    // Quantity edited: both the purchase and retail amounts are recomputed; there
                    // is no break, so every column is visited.
                    foreach (DataGridColumn d in gridDetail.Columns)
                    {
                        if (d.Header.ToString() == "买入金额")
                        {
                            (d.GetCellContent(e.Row) as TextBlock).Text = (detail.DrugNum * detail.StockPrice).ToString("f2");
                        }
                        else if (d.Header.ToString() == "零售金额")
                        {
                            (d.GetCellContent(e.Row) as TextBlock).Text = (detail.DrugNum * detail.RetailPrice).ToString("f2");
                        }
                        else
                        {

                        }
                    }
                }
                else if (header == "买入金额")
                {
                    // Purchase amount edited: the price is derived back as TotalPrice / DrugNum,
                    // e.g. 10 / 4 shows "2.50"; a quantity of zero or less skips the division.
                    if (detail.DrugNum > 0)
                    {
                        foreach (DataGridColumn d in gridDetail.Columns)
                        {
                            if (d.Header.ToString() == "买入价")
                            {
                                (d.GetCellContent(e.Row) as TextBlock).Text = (detail.TotalPrice / detail.DrugNum).ToString("f2");
                                break;
                            }
                        }
                    }
                }
            }

        }
        //提交数据
        private void CommitTables(DependencyObject control)
        {
            // Walks the visual tree depth first and commits the current row edit of every DataGrid
            // found, leaving editing mode; it does not descend into a DataGrid's own children.
            if (control is DataGrid)
            {
                DataGrid dataGrid = control as DataGrid;
                dataGrid.CommitEdit(DataGridEditingUnit.Row, true);
            }
            else
            {
                int count = VisualTreeHelper.GetChildrenCount(control);
                for (int i = 0; i < count; i++)
                    CommitTables(VisualTreeHelper.GetChild(control, i));
            }
        }
        private void MouseClick(object sender, MouseButtonEventArgs e)
        {
            // Only a double click (ClickCount 2 or more) runs the command, on the tree's currently
            // selected item.
            if (e.ClickCount >= 2)
            {

                _rkViewModel.TreeViewNodeDoubleClickCommand.Execute(treeview1.SelectedItem);
            }
        }       
    }
}
