/*
 * Hosts the other-inbound bill editor and hands most of its work to an OTViewModel that becomes
 * the DataContext. The constructor gives the view model delegates for closing the view, focusing
 * the item selector or memo box, and refreshing the selector, so view-model logic can drive these
 * controls without direct references. Grid handlers keep quantities whole and refresh totals and
 * the amount cell while editing.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using AlneDor.Model.Custom;
using AlneDor.ViewModel.HuRmSystem;
using AlneDor.Client.SystemMaintenance;

namespace AlneDor.Client.HuRmSystem
{
    /// <summary>
    /// 住房系统其他入库单
    /// </summary>
    public partial class HuOtherIn : UserControl
    {
        /// <summary>
        /// 视图模型
        /// </summary>
        OTViewModel _otViewModel;

        /// <summary>
        /// 初始化构造函数
        /// </summary>
        public HuOtherIn()
        {
            InitializeComponent();
            // Callbacks are attached before DataContext is set, so bindings see a view model that
            // can already reach back into this view.
            _otViewModel = new OTViewModel();
            //关闭当前窗体
            _otViewModel.ReturnPrewWindow = this.ReturnParentWindow;
            //当新增操作或者查询上一张下一张单据或者修改单据后光标聚焦方法
            _otViewModel.SetFocus = SetFocusOn;
            //新增时焦点
            _otViewModel.AddSetFocus = AddFocus;
            _otViewModel.BsitemControlRefresh = BsitemControlRefresh;
            // The view model receives the item selector control itself, not just its value.
            _otViewModel.InitItemControl(ubsItemId);
            this.DataContext = _otViewModel;
        }

        /// <summary>
        /// 关闭当前窗口
        /// </summary>
        private void ReturnParentWindow()
        {
            // Only a Panel parent is handled; under any other host this does nothing and the view
            // stays shown.
            if (this.Parent is System.Windows.Controls.Panel)
            {
                (this.Parent as Panel).Children.Remove(this);
            }
        }

        /// <summary>
        /// 数量列的KeyUp方法
        /// 重新计算明细汇总
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void gridDrugNum_KeyUp(object sender, KeyEventArgs e)
        {
            // Runs on every key release, so the summary is recomputed per keystroke.
            _otViewModel.GetDataGridSummary();
        }

        /// <summary>
        /// 数量只收整数：屏蔽小数点（同物品申领；逐键写入的数量会把小数点吞掉）
        /// </summary>
        private void gridDrugNum_KeyDown(object sender, KeyEventArgs e)
        {
            // ImeProcessed is blocked too, so keys routed through an input method cannot slip a
            // period past this filter.
            if (e.Key == Key.OemPeriod || e.Key == Key.Decimal || e.Key == Key.ImeProcessed)
                e.Handled = true;
        }

        /// <summary>
        /// 数量编辑结束后金额随数量重算（明细行不发属性通知）
        /// </summary>
        private void gridDetail_CellEditEnding(object sender, DataGridCellEditEndingEventArgs e)
        {
            OTBillInfoQry line = e.Row.Item as OTBillInfoQry;
            TextBlock amount = DColumn7.GetCellContent(e.Row) as TextBlock;
            // The cell text is set by hand from TotalPrice; if the row item is not an
            // OTBillInfoQry or the cell content is not a TextBlock, nothing is updated.
            if (line != null && amount != null) amount.Text = line.TotalPrice.ToString();
        }

        private void BsitemControlRefresh()
        {
            ubsItemId.Refresh();
        }

        /// <summary>
        /// 控件焦点设置
        /// </summary>
        private void SetFocusOn()
        {
            ubsItemId.TextFocus();
        }

        /// <summary>
        /// 新增时备注焦点设置
        /// </summary>
        private void AddFocus()
        {
            this.txtMemo.Focus();
            this.txtMemo.SelectAll();
        }

        /// <summary>
        /// Same removal as ReturnParentWindow, which the view model calls instead.
        /// </summary>
        private void btnBack_Click(object sender, RoutedEventArgs e)
        {
            if (this.Parent is System.Windows.Controls.Panel)
            {
                (this.Parent as Panel).Children.Remove(this);
            }
        }

        /// <summary>
        /// 按回车切换到物资选中项控件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txtMemo_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                ubsItemId.TextFocus();
            }
        }

        /// <summary>
        /// Replaces whatever LayoutRootContent holds with the dictionary maintenance view; each
        /// click builds a new instance.
        /// </summary>
        private void btnMaintain_Click(object sender, RoutedEventArgs e)
        {
            this.LayoutRootContent.Children.Clear();
            this.LayoutRootContent.Children.Add(new FrmDictionaryMaintain() { });
        }

    }
}
