/*
 * Hosts the installer's opening window and shares one InstallViewModel as its data context and
 * with the next step window. Loading the window closes the bootstrapper engine's splash screen,
 * and closing it runs the view model's cancel command.
 */
using System;
using System.Windows;
using System.Windows.Input;
using SetupCloud.ViewModels;

namespace SetupCloud.Views
{
    /// <summary>
    /// FrmMainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class FrmMainWindow
    {
        /// <summary>
        /// Kept so the click handlers can pass the same view model on and cancel through it.
        /// </summary>
        private readonly InstallViewModel installViewModel;

        public FrmMainWindow(InstallViewModel viewModel)
        {
            InitializeComponent();
            DataContext = viewModel;
            installViewModel = viewModel;

            //窗口加载完成后关闭启动界面
            Loaded += delegate { CustomBootstrapperApplication.Model.Engine.CloseSplashScreen(); };
            //窗口退出时取消安装
            Closed += delegate { viewModel.CancelCommand.Execute(this); };
        }

        private void BtnSetup_Click(object sender, RoutedEventArgs e)
        {
            new FrmFirstStep(installViewModel) { WindowStartupLocation = WindowStartupLocation.CenterScreen }.Show();
            // The window is hidden rather than closed, because closing would raise Closed and run
            // the cancel command.
            Hide();
        }

        private void BtnBack_Click(object sender, RoutedEventArgs e)
        {
            installViewModel.CancelCommand.Execute(this);
            Close();
        }

        private void Window_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove needs the left button to be held down, so only a left-button press starts a
            // drag.
            if (e.LeftButton == MouseButtonState.Pressed)
                DragMove();
        }

        private void LayoutContent_LayoutUpdated(object sender, EventArgs e)
        {
        }
    }
}
