/*
 * Lets the user review and change the install directory held in the shared view model. The user
 * then moves forward to FrmThirdStep, or back to a new FrmFirstStep, and this window is hidden
 * either way. Closing the window runs CancelCommand, as the other steps do.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using SetupCloud.ViewModels;
using System.Windows.Forms;
using CustomBootstrapperApplication.Model;

namespace SetupCloud.Views
{
    /// <summary>
    /// FrmSecondStep.xaml 的交互逻辑
    /// </summary>
    public partial class FrmSecondStep : System.Windows.Window
    {
        private InstallViewModel installViewModel;
        public FrmSecondStep(InstallViewModel viewModel)
        {
            InitializeComponent();
            this.DataContext = viewModel;
            this.installViewModel = viewModel;

            // Each step closes the splash screen when it loads, so whichever window appears first
            // removes it.
            this.Loaded += (sender, e) =>
            {
                Engine.CloseSplashScreen();
            };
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

        //手动取消按钮
        private void BtnBack_Click(object sender, RoutedEventArgs e)
        {
            //对话框取消
            installViewModel.CancelCommand.Execute(this);


            this.Close();

        }

        private void BtnNext_Click(object sender, RoutedEventArgs e)
        {

            // The same view model instance is passed on, which keeps InstallDirectory and KeyValue
            // for the later steps.
            FrmThirdStep frm = new FrmThirdStep(this.installViewModel);
            
            frm.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            frm.Show();
            this.Hide();
        }

        private void BtnPrev_Click(object sender, RoutedEventArgs e)
        {
            // Going back builds a new first step, so its fields are empty and its countdown starts
            // over.
            FrmFirstStep frm = new FrmFirstStep(this.installViewModel);
            frm.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            frm.Show();
            this.Hide();
        }

        private void btnSelectPath_Click(object sender, RoutedEventArgs e)
        {
            FolderBrowserDialog m_dialog = new FolderBrowserDialog();
            m_dialog.RootFolder = Environment.SpecialFolder.MyComputer;
            // The dialog opens at the path currently shown in the text box.
            m_dialog.SelectedPath = this.txtPath.Text;
            DialogResult result = m_dialog.ShowDialog();

            // If the dialog is cancelled, InstallDirectory is left unchanged.
            if(result == System.Windows.Forms.DialogResult.OK)
            {
                // A fixed subfolder name is appended to the chosen folder, so picking D:\Apps sets
                // D:\Apps followed by that subfolder. FrmFinish builds the executable and config
                // paths from this value.
                installViewModel.InstallDirectory = m_dialog.SelectedPath + @"\行心医疗云";
            }
        }

        
    }
}
