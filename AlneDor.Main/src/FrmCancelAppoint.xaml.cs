using System.Windows;
using System.Windows.Controls;
using AlneDor.Model;
using AlneDor.ViewModel.Presenter;

namespace AlneDor.MainWindow
{
    /// <summary>
    /// 取消（mode 为 0，待处理的）或拒绝（mode 为 1，已确认的）网络预约挂号，填写原因
    /// </summary>
    public partial class FrmCancelAppoint : UserControl
    {
        private readonly OuWebPreReg _item;
        private readonly int _mode;

        /// <summary>
        /// 构造函数
        /// </summary>
        public FrmCancelAppoint(OuWebPreReg item, int mode)
        {
            InitializeComponent();
            _item = item;
            _mode = mode;
            tbTitleText.Text = mode == 0 ? "取消预约" : "拒绝预约";
            tbName.Text = item == null ? string.Empty : item.Name;
        }

        /// <summary>
        /// 确定：交给处理网络预约挂号窗口的视图模型，然后移除自身
        /// </summary>
        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            Window window = Window.GetWindow(this);
            FrmDealWebPreRegViewModel vm = window == null ? null : window.DataContext as FrmDealWebPreRegViewModel;
            if (vm != null)
                vm.CancelWebPreReg(_item, _mode, txtReason.Text.Trim());
            btnBack_Click(sender, e);
        }

        /// <summary>
        /// 返回：移除自身
        /// </summary>
        private void btnBack_Click(object sender, RoutedEventArgs e)
        {
            if (this.Parent is Panel)
            {
                (this.Parent as Panel).Children.Remove(this);
            }
        }
    }
}
