/*
 * Install progress step that shares the view model with the other windows. It moves to FrmFinish
 * when the user presses Next or when the progress bar's value reaches exactly 100. Back returns to
 * a new FrmFirstStep, and closing the window runs CancelCommand.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using SetupCloud.ViewModels;
using System.Timers;
using CustomBootstrapperApplication.Model;

namespace SetupCloud.Views
{
    /// <summary>
    /// FrmThirdStep.xaml 的交互逻辑
    /// </summary>
    public partial class FrmThirdStep : Window
    {
        private InstallViewModel installViewModel;
        public FrmThirdStep(InstallViewModel viewModel)
        {
            InitializeComponent();
            this.DataContext = viewModel;
            this.installViewModel = viewModel;
            this.Loaded += (sender, e) =>
            {
                Engine.CloseSplashScreen();
            };
            // Only Close raises this event; the Hide calls used to move between steps do not.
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

            // Unlike the progress path, this opens the finish window at its default startup
            // location.
            FrmFinish frm = new FrmFinish(this.installViewModel);
            frm.Show();
            this.Hide();
        }

        private void ProgressBar_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // The finish window opens only when the new value equals exactly 100, and each such
            // change creates another FrmFinish.
            if (e.NewValue == 100)
            {
                FrmFinish frm = new FrmFinish(this.installViewModel);
              
               
                this.Hide();
                frm.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                frm.Show();
            }
        }

        private void BtnPrev_Click(object sender, RoutedEventArgs e)
        {
            // Back skips the second step and returns to a new first step.
            FrmFirstStep frm = new FrmFirstStep(this.installViewModel);
            this.Hide();
            frm.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            frm.Show();
        }

        




    }
}
