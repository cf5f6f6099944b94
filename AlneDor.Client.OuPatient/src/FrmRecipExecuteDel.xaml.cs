using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using AlneDor.ViewModel.OuPatient;

namespace AlneDor.Client.OuPatient
{
    public partial class FrmRecipExecuteDel : Window
    {
        FrmNewRecipeExecuteViewModel vm;
        public FrmRecipExecuteDel()
        {
            InitializeComponent();
            vm = new FrmNewRecipeExecuteViewModel();
            this.DataContext = vm;
        }

        /// <summary>
        /// 关闭窗体
        /// </summary>
        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }


        /// <summary>
        /// The window has no title bar (WindowStyle None), so a left-button press anywhere on it drags
        /// the window.
        /// </summary>
        private void wAddAbout_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // DragMove throws unless the left mouse button is held down, so it runs only on a left press.
            if (e.ChangedButton == MouseButton.Left && e.ButtonState == MouseButtonState.Pressed)
            {
                this.DragMove();
            }
        }

    }
}
