/*
 * A window for working through online pre-registrations, bound to a new FrmDealWebPreRegViewModel.
 * Rows selected in dgData1 can be approved in a FrmConfirmWebPreReg opened with index 0, marked as
 * handled, or cancelled. Rows in dgData2 can be modified with index 1, or refused. Cancel and
 * refuse do not open a new window; they add a FrmCancelAppoint control to the LayoutRootContent
 * panel. Switching tabs shows the refresh button and rtRule only on tab 0.
 */
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Animation;
using AlneDor.Model;
using AlneDor.IServices.Common;
using AlneDor.ViewModel.Presenter;
using System.Windows.Controls;
using AlneDor.Client.Base;
using AlneDor.Client.Base.BaseControl;
using System.Windows.Controls.Primitives;
namespace AlneDor.MainWindow
{
    /// <summary>
    /// 处理网络预约挂号
    /// </summary>
    public partial class FrmDealWebPreReg : Window
    {
        private FrmDealWebPreRegViewModel vm;

        /// <summary>
        /// 构造函数
        /// </summary>
        public FrmDealWebPreReg()
        {

            this.InitializeComponent();
            vm = new FrmDealWebPreRegViewModel();
            this.DataContext = vm;
        }

        /// <summary>
        /// 关闭窗口
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// 鼠标落下时移动窗口
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (sender is Window)
            {
                if (e.LeftButton == MouseButtonState.Pressed)
                {
                    this.DragMove();
                }
            }

        }

        /// <summary>
        /// 通过
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnOK_Click(object sender, RoutedEventArgs e)
        {

            // The selected row is passed as is and becomes null when nothing is selected.
            // ShowDialog blocks this window until the confirmation closes.
            FrmConfirmWebPreReg frmConfirmWebPreReg = new FrmConfirmWebPreReg(dgData1.SelectedItem as OuWebPreReg,0);
            frmConfirmWebPreReg.ShowDialog();
           

        }
        /// <summary>
        /// 修改预约挂号
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnConfirm_Click(object sender, RoutedEventArgs e)
        {
            FrmConfirmWebPreReg frmConfirmWebPreReg = new FrmConfirmWebPreReg(dgData2.SelectedItem as OuWebPreReg,1);
            frmConfirmWebPreReg.ShowDialog();
        }

        /// <summary>
        /// 标记为已处理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CheckBox_Checked(object sender, RoutedEventArgs e)
        {
            OuWebPreReg item = dgData1.SelectedItem as OuWebPreReg;
            // The dialog result is compared with true, so only an explicit confirmation marks the
            // row; closing or declining counts as no.
            var isCnfirm = FrmMessageBox.ShowDialog(string.Format("是否把病人【{0}】标记为已处理", item.Name), "系统提示");
            if (isCnfirm == true)
            {
                // The selected row is the command parameter.
                this.vm.MarkWebPreRegCommand.Execute(item);
            }
            else
                (sender as CheckBox).IsChecked = false;
        }

        /// <summary>
        /// 取消预约
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnCancel_Click(object sender, RoutedEventArgs e)
        {
            OuWebPreReg item = dgData1.SelectedItem as OuWebPreReg;
            // The second argument is 0 here and 1 in BtnRefuse_Click; that value is the only
            // difference between cancelling and refusing.
            FrmCancelAppoint frmCancelAppoint = new FrmCancelAppoint(item,0);
            object obj = this.FindName("LayoutRootContent");
            // The control is only added when LayoutRootContent exists and is a Panel; otherwise
            // the click shows nothing.
            if (obj != null && obj is Panel)
            {
                ((Panel)obj).Children.Add(frmCancelAppoint);
            }
        }

        /// <summary>
        /// 拒绝预约挂号
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnRefuse_Click(object sender, RoutedEventArgs e)
        {
            OuWebPreReg item = dgData2.SelectedItem as OuWebPreReg;
            FrmCancelAppoint frmCancelAppoint = new FrmCancelAppoint(item,1);
            object obj = this.FindName("LayoutRootContent");
            if (obj != null && obj is Panel)
            {
                ((Panel)obj).Children.Add(frmCancelAppoint);
            }
        }

        private void tabSeach_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The refresh button and rtRule apply only to tab 0, so they are collapsed, not just
            // hidden, on other tabs.
            if (this.tabSeach.SelectedIndex == 0)
            {
                this.btRefresh.Visibility = System.Windows.Visibility.Visible;
                this.rtRule.Visibility = System.Windows.Visibility.Visible;
            }
            else
            {
                this.btRefresh.Visibility = System.Windows.Visibility.Collapsed;
                this.rtRule.Visibility = System.Windows.Visibility.Collapsed;
            }
        }
    }
}
