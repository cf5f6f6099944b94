/*
 * Runs a stock-in screen whose bill lines sit in gridDetail, with a view model as DataContext that
 * calls back into the view to change focus and to refresh the item selector. Each time the control
 * loads, the company combo box is given its filter. Finished cell edits recompute the related
 * amount cells on the same row from quantity and prices, and write the results straight into their
 * text blocks. Leaving the screen first commits any pending grid edit, then lets the view model
 * veto the return before the control removes itself from its parent panel.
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
    /// FrmStorage.xaml 的交互逻辑
    /// </summary>
    public partial class FrmStorage : UserControl
    {
        /// <summary>
        /// 药品出入库业务逻辑对象
        /// </summary>
        FrmStorageViewModel frmStorageViewModel = null;
        public FrmStorage()
        {
            InitializeComponent();
            frmStorageViewModel = new FrmStorageViewModel();
            frmStorageViewModel.SetFocus = SetFocusOn;
            frmStorageViewModel.AddSetFocus = AddFocus;
            frmStorageViewModel.BsitemControlRefresh = BsitemControlRefresh;
            // All four callbacks are wired before the DataContext is set; SetFocus and AddSetFocus
            // both end up focusing the item selector.
            frmStorageViewModel.SetCompanyFocus = CompanyFocus;

            this.DataContext = frmStorageViewModel;
            // The filter is applied in a Loaded handler, which WPF runs again each time the
            // control is added back into the tree.
            this.Loaded += Storage_Loaded;
        }      

        void Storage_Loaded(object sender, RoutedEventArgs e)
        {
            //这里先每次都去查询
            cboCompany.Where = "IsActive && CompType=@0";
            // The value 2 fills the @0 placeholder in the Where expression, so only active
            // companies whose CompType equals 2 are offered.
            cboCompany.WhereArgs = new object[] { 2 };
        }

        void SetFocusOn()
        {
            ubsItemId.TextFocus();
        }

        void AddFocus()
        {
            ubsItemId.TextFocus();
        }

        void BsitemControlRefresh()
        {
            // Reloads the selector when the view model asks through BsitemControlRefresh.
            ubsItemId.Refresh();
        }

        /// <summary>
        /// 返回按钮所触发的事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnBack_Click(object sender, RoutedEventArgs e)
        {
            // Pending cell edits are committed first, so the view model's check sees the values
            // the user typed.
            CommitTables(gridDetail);
            // A false result keeps the screen open.
            if (!frmStorageViewModel.CheckBeforeReturnParentWindow())//程序自定义的函数
            {
                return;
            }
            // 如果父节点是面板，则此窗体关闭，并从容器面板中移除
            if (this.Parent is Panel)
            {
                (this.Parent as Panel).Children.Remove(this);
            }

        }


        /// <summary>
        /// 限制药品数量的输入不能是小数点
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txtDrugNum_KeyDown(object sender, KeyEventArgs e)
        {
            // The condition is true for either period key or for IME input, so neither a decimal
            // point nor IME-composed text reaches the quantity box.
            if (!(e.Key != Key.OemPeriod && e.Key != Key.Decimal) || e.Key == Key.ImeProcessed)
            {
                e.Handled = true;
            }
        }
        void CompanyFocus()
        {
            cboCompany.TextFocus();
        }
        /// <summary>
        /// 表格数据输入后的计算
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DataGrid_CellEdit(object sender, DataGridCellEditEndingEventArgs e)
        {
            // The header decides the recalculation; the batch number and invoice number columns
            // have nothing derived from them and return at once.
            string str = e.Column.Header.ToString();
            if (str == "批号" || str == "发票号")
                return;
            RKBillInfoQry t = e.Row.Item as RKBillInfoQry;
            // A change to the buy price updates only the buy amount: a quantity of 5 at 3.2 gives
            // "16.00".
            if (str == "买入价")
            {
                foreach (DataGridColumn item in gridDetail.Columns)
                {
                    if (item.Header.ToString() == "买入金额")
                    {
                        // The cell is written only while its content is a TextBlock; otherwise its
                        // text is left alone.
                        if (item.GetCellContent(e.Row) is TextBlock)
                        {
                            (item.GetCellContent(e.Row) as TextBlock).Text = (t.DrugNum * t.StockPrice).ToString("f2");
                        }
                        // The scan stops at the first column with this header.
                        break;
                    }
                }
            }
            else if (str == "零售价")
            {
                // The retail amount cell is written here, as the row does not notify.
                foreach (DataGridColumn item in gridDetail.Columns)
                {
                    // This follows the buy-amount pattern but uses RetailPrice: a quantity of 5 at
                    // 4.5 gives "22.50".
                    if (item.Header.ToString() == "零售金额")
                    {
                        if (item.GetCellContent(e.Row) is TextBlock)
                        {
                            (item.GetCellContent(e.Row) as TextBlock).Text = (t.DrugNum * t.RetailPrice).ToString("f2");
                        }
                        break;
                    }
                }
            }
            else if (str == "数量")
            {
                // A quantity change affects both amounts, so this loop has no break and visits
                // every column.
                foreach (DataGridColumn item in gridDetail.Columns)
                {
                    if (item.Header.ToString() == "买入金额")
                    {
                        if (item.GetCellContent(e.Row) is TextBlock)
                        {
                            (item.GetCellContent(e.Row) as TextBlock).Text = (t.DrugNum * t.StockPrice).ToString("f2");
                        }
                    }
                    else if (item.Header.ToString() == "零售金额")
                    {
                        if (item.GetCellContent(e.Row) is TextBlock)
                        {
                            (item.GetCellContent(e.Row) as TextBlock).Text = (t.DrugNum * t.RetailPrice).ToString("f2");
                        }
                    }
                }
            }
            else if (str == "买入金额")
            {
                // Editing the buy amount back-computes the unit buy price; the DrugNum check
                // prevents division by zero, and a TotalPrice of 20 over a DrugNum of 8 shows
                // "2.50".
                if (t.DrugNum > 0)
                {
                    foreach (DataGridColumn item in gridDetail.Columns)
                    {
                        if (item.Header.ToString() == "买入价")
                        {
                            if (item.GetCellContent(e.Row) is TextBlock)
                            {
                                (item.GetCellContent(e.Row) as TextBlock).Text = (t.TotalPrice / t.DrugNum).ToString("f2");
                            }
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        ///     提交修改
        /// </summary>
        /// <param name="control"></param>
        private void CommitTables(DependencyObject control)
        {
            // A DataGrid ends the search: its current row edit is committed and its children are
            // not visited.
            if (control is DataGrid)
            {
                DataGrid dg = control as DataGrid;
                // The true argument also leaves edit mode after the row is committed.
                dg.CommitEdit(DataGridEditingUnit.Row, true);

            }
            else
            {
                // Any other element is walked through its visual children recursively, so a grid
                // nested at any depth gets committed.
                int count = System.Windows.Media.VisualTreeHelper.GetChildrenCount(control);
                for (int i = 0; i < count; i++)
                {
                    CommitTables(System.Windows.Media.VisualTreeHelper.GetChild(control, i));
                }
            }
        }

    }
}
