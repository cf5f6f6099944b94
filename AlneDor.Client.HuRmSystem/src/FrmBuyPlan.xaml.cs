/*
 * Drives the buy plan editor. Each constructor creates a FrmBuyPlanViewModel and a separate
 * FrmOutStockAlarmViewModel, gives the buy plan model callbacks for focus, refresh and closing,
 * and binds it as DataContext. The import button puts an out-of-stock alarm view into
 * LayoutRootContent and sets CanExport on the local alarm model; the close paths remove the
 * control from its Panel and clear that flag. That removal raises Unloaded, which ends the buy
 * plan model's subscription to alarm events.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using AlneDor.ViewModel.HuRmSystem;
using AlneDor.Client.Base.BaseControl;

namespace AlneDor.Client.HuRmSystem
{
    /// <summary>
    /// FrmBuyPlan.xaml 的交互逻辑
    /// </summary>
    public partial class FrmBuyPlan : UserControl
    {
        //显示物品窗口视图模型
        FrmOutStockAlarmViewModel frmOutStockAlarmViewModel;

        //买入申请视图模型
        FrmBuyPlanViewModel frmBuyPlanViewModel;

        /// <summary>
        /// The view model reaches the view only through these delegates: moving focus to ubsItemId
        /// or cboCompany, refreshing ubsItemId, and closing.
        /// </summary>
        public FrmBuyPlan()
        {
            InitializeComponent();

            //实例化显示物品窗口视图模型
            frmOutStockAlarmViewModel = new FrmOutStockAlarmViewModel();
            //实例化买入申请视图模型
            frmBuyPlanViewModel = new FrmBuyPlanViewModel();
            frmBuyPlanViewModel.SetFocus = SetFocusOn;
            frmBuyPlanViewModel.AddSetFocus = AddFocus;
            frmBuyPlanViewModel.ReturnPrewWindow = ReturnParentWindow;
            frmBuyPlanViewModel.BsitemControlRefresh = BsitemControlRefresh;
            frmBuyPlanViewModel.InitItemControl(ubsItemId);
            DataContext = frmBuyPlanViewModel;

            Loaded += BuyPlan_Loaded;
            Unloaded += FrmBuyPlan_Unloaded;
            cboCompany.SetFocusOn += CboCompanySetFocus;
        }


        /// <summary>
        /// Only the argument "OpenNewBuyPlan" runs any setup. It matches the parameterless
        /// constructor except that CanExport is set to true on the buy plan model.
        /// </summary>
        public FrmBuyPlan(string str)
        {
            if (str == "OpenNewBuyPlan")
            {
                InitializeComponent();

                //实例化显示物品窗口视图模型
                frmOutStockAlarmViewModel = new FrmOutStockAlarmViewModel();
                //实例化买入申请视图模型
                frmBuyPlanViewModel = new FrmBuyPlanViewModel();
                frmBuyPlanViewModel.CanExport = true;
                frmBuyPlanViewModel.SetFocus = SetFocusOn;
                frmBuyPlanViewModel.AddSetFocus = AddFocus;
                frmBuyPlanViewModel.ReturnPrewWindow = ReturnParentWindow;
                frmBuyPlanViewModel.BsitemControlRefresh = BsitemControlRefresh;
                frmBuyPlanViewModel.InitItemControl(ubsItemId);
                DataContext = frmBuyPlanViewModel;

                Loaded += BuyPlan_Loaded;
                Unloaded += FrmBuyPlan_Unloaded;
                cboCompany.SetFocusOn += CboCompanySetFocus;
            }
        }


        /// <summary>
        /// 被宿主移走（返回或切换库存管理的界面）后不再接收库存报警的导入，同物品出库
        /// </summary>
        private void FrmBuyPlan_Unloaded(object sender, RoutedEventArgs e)
        {
            // Parent is null only once the control has been taken out of its container, as the
            // close handlers do. The subscription is held by the aggregator that is keyed by the
            // alarm view model type.
            if (Parent == null)
                AlneDor.MvvmFrame.Auxiliary.AggregateMediator.Instance.GetEventAggregator(typeof(FrmOutStockAlarmViewModel)).Unsubscribe(frmBuyPlanViewModel);
        }

        private void BuyPlan_Loaded(object sender, RoutedEventArgs e)
        {
            //买入供应商
            cboCompany.Where = "IsActive && CompType=@0";
            // @0 in Where takes the first WhereArgs element, so the company list shows only active
            // entries whose CompType equals 2.
            cboCompany.WhereArgs = new object[] { 2 };
        }


        /// <summary>
        /// 关闭界面
        /// </summary>
        private void ReturnParentWindow()
        {
            // Nothing happens if the parent is not a Panel. CanExport is cleared only on this
            // control's own alarm model instance, after the removal.
            if (this.Parent is Panel)
            {
                (this.Parent as Panel).Children.Remove(this);
                frmOutStockAlarmViewModel.CanExport = false;
            }
        }

        private void BsitemControlRefresh()
        {
            ubsItemId.Refresh();

        }

        private void SetFocusOn()
        {
            ubsItemId.TextFocus();
        }

        //设置回车以后进入新增的焦点
        private void AddFocus()
        {
            cboCompany.TextFocus();
        }

        private void BtnBack_Click(object sender, RoutedEventArgs e)
        {
            if (this.Parent is Panel)
            {
                (this.Parent as Panel).Children.Remove(this);
                frmOutStockAlarmViewModel.CanExport = false;
            }
        }

        /// <summary>
        /// 关闭窗口
        /// </summary>
        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            if (this.Parent is Panel)
            {
                (this.Parent as Panel).Children.Remove(this);
                frmOutStockAlarmViewModel.CanExport = false;
            }
        }


        private void BtnImport_Click(object sender, RoutedEventArgs e)
        {
            // Clearing first leaves the new FrmOutStockAlarm as the only child. Each click builds
            // a fresh one.
            LayoutRootContent.Children.Clear();
            LayoutRootContent.Children.Add(new FrmOutStockAlarm());
            frmOutStockAlarmViewModel.CanExport = true;
        }

        private void GridDrugNum_KeyUp(object sender, KeyEventArgs e)
        {
            // Recomputes the grid summary on every key release in the grid, not only when an edit
            // ends.
            frmBuyPlanViewModel.GetDataGridSummary();
        }

        private void TxtDrugNum_KeyDown(object sender, KeyEventArgs e)
        {
            // Marking period, numeric-keypad decimal and IME-processed keys as handled keeps
            // decimal points and IME input out of the quantity box.
            if ((Key.OemPeriod == e.Key || Key.Decimal == e.Key)
                || Key.ImeProcessed == e.Key)
            {
                e.Handled = true;
            }
        }

        //设置买入供应商按下回车以后进入查询药品基本信息下拉列表框的查询框
        private void CboCompanySetFocus()
        {
            ubsItemId.TextFocus();
        }

        /// <summary>
        /// 删除细项
        /// </summary>
        private void DelItem(object sender, RoutedEventArgs e)
        {
            // The whole grid, not the clicked row, is passed as the command parameter.
            frmBuyPlanViewModel.DelCommand.Execute(gridDetail);
        }

        private void GridDetail_CellEditEnding(object sender, DataGridCellEditEndingEventArgs e)
        {
            Model.Custom.QSBillInfoQry gridItemSelect = e.Row.Item as Model.Custom.QSBillInfoQry;
            // The amount column is found by its header text, so changing that header in XAML stops
            // the update. Only the cell's TextBlock is rewritten, not the row item; for example,
            // DrugNum 3 and StockPrice 12.5 show 37.50.
            foreach (DataGridColumn col in gridDetail.Columns)
            {
                if (col.Header.ToString() == "买入金额")
                {
                    (col.GetCellContent(e.Row) as TextBlock).Text
                        = (gridItemSelect.DrugNum * gridItemSelect.StockPrice).ToString("f2");
                }
            }
        }
    }
}
