/*
 * Final wizard window: it shares the InstallViewModel passed through the earlier steps, can launch
 * the installed main executable from InstallDirectory, and then writes the view model's KeyValue
 * into that executable's config file before closing. Closing the window runs the view model's
 * CancelCommand.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using SetupCloud.ViewModels;
using System.Configuration;
using System.Diagnostics;
using CustomBootstrapperApplication.Model;

namespace SetupCloud.Views
{
    /// <summary>
    /// FrmFinish.xaml 的交互逻辑
    /// </summary>
    public partial class FrmFinish : System.Windows.Window
    {
        /// <summary>
        /// This is the same view model instance the earlier steps filled in, and InstallDirectory
        /// and KeyValue are read from it here.
        /// </summary>
        private InstallViewModel installViewModel;
        public FrmFinish(InstallViewModel viewModel)
        {
            InitializeComponent();
            this.DataContext = viewModel;
            this.installViewModel = viewModel;
            // The splash screen is closed once this window has loaded, so it stays up until a
            // wizard window is visible.
            this.Loaded += (sender, e) =>
            {
                Engine.CloseSplashScreen();
            };
            // Closed fires on Close but not on Hide, so only ending the wizard from this window
            // reaches CancelCommand.
            this.Closed += (sender, e) =>
                {
                    viewModel.CancelCommand.Execute(this);
                };
            
        }
        private void Window_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (e.LeftButton == System.Windows.Input.MouseButtonState.Pressed)
            {
                this.DragMove();
            }
        }

        private void BtnFinish_Click(object sender, RoutedEventArgs e)
        {
            string exePath;
            // IsChecked is a nullable bool, so this comparison treats an indeterminate checkbox as
            // unchecked.
            if (ckOpen.IsChecked == true)
            {
                exePath = installViewModel.InstallDirectory + "\\AlneDor.Main.exe";
                // If the executable is not found in the install directory, the launch is skipped
                // without any message.
                if (System.IO.File.Exists(exePath))
                {
                    System.Diagnostics.Process.Start(exePath);
                }
            }
            // The config write happens whether or not the program was launched, and it runs before
            // Close, which triggers CancelCommand.
            SetIndexConfigValue(installViewModel.KeyValue);
            this.Close();
        }

        /// <summary>
        /// 写入已安装程序配置文件中的 FRAMEWORK_LINK_KEY
        /// </summary>
        public bool SetIndexConfigValue(string value)
        {
            // The path is built by plain concatenation, so InstallDirectory is expected to have no
            // trailing backslash.
            string configPath = installViewModel.InstallDirectory+ "\\AlneDor.Main.exe.config";
            ExeConfigurationFileMap configFile = new ExeConfigurationFileMap();
            configFile.ExeConfigFilename = configPath;
            Configuration config = ConfigurationManager.OpenMappedExeConfiguration(configFile, ConfigurationUserLevel.None);
            // The file must already contain a FRAMEWORK_LINK_KEY entry, because the indexer yields
            // null for a missing key and setting Value then throws.
            config.AppSettings.Settings["FRAMEWORK_LINK_KEY"].Value = value;
            config.Save();
            // The method returns only after Save succeeds, so any result it returns is true.
            return true;
        }

        private void BtnBack_Click(object sender, RoutedEventArgs e)
        {
            //对话框取消
            installViewModel.CancelCommand.Execute(this);


            this.Close();
        }
    }
}
