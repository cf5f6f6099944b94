/*
 * Purchase-plan view over the QSViewModel held by ViewModelManager. Each constructor passes the
 * view model callbacks for focusing, closing and refreshing the item selector, binds it, and hooks
 * the company combo's filter and focus events. Keyboard handlers move focus from memo to company
 * to item selector, block decimal input in quantity cells and recompute the grid total on key
 * release. The import and maintenance buttons swap the content of LayoutRootContent for another
 * view, and closing this view clears the stock-alarm export flag that import sets.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using AlneDor.Model.Custom;
using AlneDor.ViewModel.HuRmSystem;

namespace AlneDor.Client.HuRmSystem
{
    public partial class BuyPlan : UserControl
    {

        /// <summary>
        /// Taken from ViewModelManager rather than created here, unlike the record and search
        /// views.
        /// </summary>
        private QSViewModel _qsViewModel;

        /// <summary>
        /// Ordered focus chain walked by GoodsLoss_KeyUp; the list starts empty.
        /// </summary>
        private List<FrameworkElement> lstFElement = new List<FrameworkElement>();

        public BuyPlan()
        {
            InitializeComponent();
            _qsViewModel = ViewModelManager.Instance.QSViewModel;
            _qsViewModel.SetFocus = SetFocusOn;
            _qsViewModel.AddSetFocus = AddFocus;
            _qsViewModel.ReturnPrewWindow = ReturnParentWindow;
            _qsViewModel.BsitemControlRefresh = BsitemControlRefresh;
            _qsViewModel.InitItemControl(ubsItemId);
            this.DataContext = _qsViewModel;
            this.Loaded += new RoutedEventHandler(BuyPlan_Loaded);
            cboCompany.SetFocusOn += cboCompanySetFocus;
        }

        /// <summary>
        /// Does its setup only for the argument "OpenNewBuyPlan", and in that case also sets
        /// CanExport to true on the view model before taking it.
        /// </summary>
        public BuyPlan(string str)
        {
            if (str == "OpenNewBuyPlan")
            {
                InitializeComponent();
                ViewModelManager.Instance.QSViewModel.CanExport = true;
                _qsViewModel = ViewModelManager.Instance.QSViewModel;
                _qsViewModel.SetFocus = SetFocusOn;
                _qsViewModel.AddSetFocus = AddFocus;
                _qsViewModel.ReturnPrewWindow = ReturnParentWindow;
                _qsViewModel.BsitemControlRefresh = BsitemControlRefresh;
                _qsViewModel.InitItemControl(ubsItemId);
                this.DataContext = _qsViewModel;
                this.Loaded += new RoutedEventHandler(BuyPlan_Loaded);
                cboCompany.SetFocusOn += cboCompanySetFocus;
            }
        }


        private void BuyPlan_Loaded(object sender, RoutedEventArgs e)
        {
            // The filter keeps active companies whose CompType equals the first WhereArgs entry,
            // here 2, bound through the @0 placeholder.
            cboCompany.Where = "IsActive && CompType=@0";
            cboCompany.WhereArgs = new object[] { 2 };
        }

        private void ReturnParentWindow()
        {
            if (this.Parent is Panel)
            {
                (this.Parent as Panel).Children.Remove(this);
                // The stock-alarm export flag is cleared only when the view was detached from a
                // Panel; btnBack_Click and Button_Click_1 do the same.
                ViewModelManager.Instance.StockAlarmViewModel.CanExport = false;
            }
        }

        private void BsitemControlRefresh()
        {
            this.ubsItemId.Refresh();
        }

        private void SetFocusOn()
        {
            ubsItemId.TextFocus();
        }
        private void AddFocus()
        {
            cboCompany.TextFocus();
        }

        private void txtMemo_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                cboCompany.TextFocus();
            }
        }

        private void btnBack_Click(object sender, RoutedEventArgs e)
        {
            if (this.Parent is Panel)
            {
                (this.Parent as Panel).Children.Remove(this);
                ViewModelManager.Instance.StockAlarmViewModel.CanExport = false;
            }
        }
        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            if (this.Parent is Panel)
            {
                (this.Parent as Panel).Children.Remove(this);
                ViewModelManager.Instance.StockAlarmViewModel.CanExport = false;
            }
        }
        /// <summary>
        /// 引入库存预警的药品信息入口
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnImport_Click(object sender, RoutedEventArgs e)
        {
            // Clearing first leaves the new StockAlarm as the only child; the export flag set
            // after it is reset to false by any of the close paths.
            this.LayoutRootContent.Children.Clear();
            this.LayoutRootContent.Children.Add(new StockAlarm());
            ViewModelManager.Instance.StockAlarmViewModel.CanExport = true;

        }

        /// <summary>
        /// 采购计划查询就新数量改变时合计金额改变
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void gridDrugNum_KeyUp(object sender, KeyEventArgs e)
        {
            // The total is recomputed on every key release, not only when the edit is committed.
            _qsViewModel.GetDataGridSummary();
        }

        private void txtDrugNum_KeyDown(object sender, KeyEventArgs e)
        {
            // Blocking the period, keypad decimal and IME keys keeps typed quantities whole:
            // typing 2.5 enters 25.
            if (e.Key == Key.OemPeriod || e.Key == Key.Decimal || e.Key == Key.ImeProcessed)
            {
                e.Handled = true;
            }
        }
        private void btnMaintain_Click(object sender, RoutedEventArgs e)
        {
            this.LayoutRootContent.Children.Clear();
            this.LayoutRootContent.Children.Add(new SystemMaintenance.FrmDictionaryMaintain());
        }

        private void cboCompanySetFocus()
        {
            this.ubsItemId.TextFocus();
        }

        private void cboCompany_DropDownClosed(object sender, EventArgs e)
        {
            // Closing the list without a selection leaves focus on the combo.
            if (this.cboCompany.SelectedValue != null)
            {
                this.ubsItemId.TextFocus();
            }
        }
        /// <summary>
        /// 切换焦点
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void GoodsLoss_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                if (lstFElement == null || lstFElement.Count == 0)
                {
                    return;
                }
                else
                {
                    // FocusManager gives the focused element of this view's focus scope; if it has
                    // none, keyboard focus is used instead.
                    IInputElement focusedElement = FocusManager.GetFocusedElement(this);
                    if (focusedElement == null)
                    {
                        focusedElement = Keyboard.FocusedElement;
                    }
                    // A match is either the focused element itself or the control whose template
                    // contains it, so a TextBox inside a templated control maps to that control.
                    FrameworkElement focusedFlowElement = lstFElement.FirstOrDefault(f => f == focusedElement || (focusedElement is FrameworkElement && f == (focusedElement as FrameworkElement).TemplatedParent));
                    if (focusedFlowElement != null)
                    {
                        int currentIndex = lstFElement.IndexOf(focusedFlowElement);
                        // The next index wraps around: with three entries, Enter on index 2
                        // selects index 0.
                        if (currentIndex < lstFElement.Count - 1)
                        {
                            focusedFlowElement = lstFElement[currentIndex + 1];
                        }
                        else
                        {
                            focusedFlowElement = lstFElement[0];
                        }
                    }
                    else
                    {
                        // When the focused element is not in the chain, focus moves to the first
                        // entry.
                        focusedFlowElement = lstFElement.FirstOrDefault();
                        focusedFlowElement.Focus();
                    }
                }
            }
        }

        //删除方法
        private void del(object sender, RoutedEventArgs e)
        {
            // The grid itself, not a selected row, is passed as the command parameter.
            ViewModelManager.Instance.QSViewModel.DelCommand.Execute(this.gridDetail);
        }

        private void gridDetail_CellEditEnding(object sender, DataGridCellEditEndingEventArgs e)
        {
            // Buy amount is DrugNum × StockPrice to two decimals, so 3 × 12.5 shows "37.50". The
            // value is written straight into the cell's TextBlock. The grid writes an edited cell
            // to the item only after this event, so a committed edit is written first.
            QSBillInfoQry item = e.Row.Item as QSBillInfoQry;
            if (e.EditAction == DataGridEditAction.Commit && e.EditingElement is TextBox)
                (e.EditingElement as TextBox).GetBindingExpression(TextBox.TextProperty).UpdateSource();
            foreach (DataGridColumn col in gridDetail.Columns)
            {
                // The column is found by its header text, so renaming that header in XAML stops
                // the amount from updating.
                if (col.Header.ToString() == "买入金额")
                {
                    (col.GetCellContent(e.Row) as TextBlock).Text = (item.DrugNum * item.StockPrice).ToString("f2");
                }
            }
        }
    }
}
