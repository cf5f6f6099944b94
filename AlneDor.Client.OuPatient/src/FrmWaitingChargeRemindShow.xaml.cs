/*
 * A small topmost reminder window owned by the main window and bound to the view model from
 * FrmWaitingChargeRemindViewModel.GetInstance. It is placed near the bottom-right corner. The view
 * model can close it through CloseThisWindowAction. The close button also clears the static IsOpen
 * flag, and the window can be dragged with the left button.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using AlneDor.ViewModel.OuPatient;

namespace AlneDor.Client.OuPatient
{
    /// <summary>
    /// FrmWaitingChargeRemindShow.xaml 的交互逻辑
    /// 【不弹出登记页面，弹出待收费窗口】病人显示窗体
    /// </summary>
    public partial class FrmWaitingChargeRemindShow : Window
    {
        #region 属性
        private FrmWaitingChargeRemindViewModel _vm;
        /// <summary>
        /// The flag is static, so every instance shares it. In this class it is only ever set to
        /// false, by the close button.
        /// </summary>
        private static bool isOpen = false; //获取当前窗体是否已经被打开
        public static bool IsOpen { get { return isOpen;} set { isOpen = value;} }//赋值后的IsOpen值
        #endregion

        private void Window_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (sender is Window && e.LeftButton == MouseButtonState.Pressed)
            {
                DragMove();
            }                        
        }

        public FrmWaitingChargeRemindShow()
        {
            InitializeComponent();
            _vm = FrmWaitingChargeRemindViewModel.GetInstance();
            this.DataContext = _vm;

            //定位窗体在右下角
            this.Owner = Application.Current.MainWindow;
            this.Topmost = true;

            // This plain assignment replaces any action set earlier on the same view model object.
            _vm.CloseThisWindowAction = () => this.Close();
            var window = Application.Current.MainWindow;
 

            // When the main window is maximized or minimized, the window is placed in the work
            // area's corner. For example, with a 1920×1040 work area and a 300×200 window, Left is
            // 1615 and Top is 835.
            if (window.WindowState == WindowState.Maximized ||
                window.WindowState == WindowState.Minimized
                )
            {
                Left = SystemParameters.WorkArea.Width - this.Width - 5;
                Top = SystemParameters.WorkArea.Height - this.Height - 5;
            }
            else if (window.WindowState == WindowState.Normal)
            {
                // When the main window is in its normal state, the window is placed 5 pixels
                // inside the main window's bottom-right corner.
                Left = window.Left + window.ActualWidth - this.Width - 5;
                Top = window.Top + window.ActualHeight - this.Height - 5;
            }
        }
        private void btnClose_Click(object sender, EventArgs e)
        {
            IsOpen = false;
            this.Close();//关闭窗体
        }

        private void TodPat_MouseEnter(object sender, MouseEventArgs e)
        {
             
        }

    }
}
