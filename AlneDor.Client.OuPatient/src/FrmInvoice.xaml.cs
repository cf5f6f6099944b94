/*
 * Shows and edits the current invoice number through the view model held by the
 * OuChargeInvoiceManager singleton. Loading runs the view model's load command, and OK pushes the
 * typed number into the view model.
 */
using System.Windows;
using AlneDor.ViewModel.OuPatient;
using System.Windows.Controls;

namespace AlneDor.Client.OuPatient
{
    /// <summary>
    /// FrmInvoice.xaml 的交互逻辑
    /// </summary>
    public partial class FrmInvoice : Window
    {
        public FrmInvoice()
        {
            InitializeComponent();
            // Because the view model is a singleton, its state carries over between separate
            // openings of this window.
            this.DataContext = OuChargeInvoiceManager.Instance.FrmInvoiceViewModel;
            // 窗口加载后读取当前发票号
            Loaded += (s, e) => OuChargeInvoiceManager.Instance.FrmInvoiceViewModel.UserControlLoadedCommand.Execute(this);
        }

        private void BtnBack_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// 确定：输入的发票号只在确定时交给视图模型（返回时不改当前发票号）；Click 先于命令执行
        /// </summary>
        private void BtnOk_Click(object sender, RoutedEventArgs e)
        {
            txtCurrInvoNo.GetBindingExpression(TextBox.TextProperty).UpdateSource();
        }
  
    }
}
