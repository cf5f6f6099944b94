using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using AlneDor.Client.Base;
using AlneDor.Config.Service;
using AlneDor.Model;
using AlneDor.Model.Custom;
using AlneDor.ViewModel.Treatment;
using FrmShowDetailViewModel = AlneDor.ViewModel.OuPatient.FrmShowDetailViewModel;

namespace AlneDor.Client.Treatment
{
    /// <summary>
    /// FrmShowDetail.xaml 的交互逻辑
    /// </summary>
    public partial class FrmShowDetail : Window
    {
        /// <summary>
        /// A new view model is made for each window.
        /// </summary>
        public FrmShowDetail()
        {
            InitializeComponent();

            FrmShowDetailViewModel viewmodel = new FrmShowDetailViewModel();
            this.DataContext = viewmodel; 
        }

        private void Back_Click(object sender, RoutedEventArgs e)
        {
            // Takes the window out of a hosting Panel if there is one, then closes it in either
            // case.
            if (this.Parent is Panel) (this.Parent as Panel).Children.Remove(this);
            this.Close();
        }

        private void uControl_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // With WindowStyle None there is no title bar, so a left-button press anywhere drags the
            // window; DragMove throws if the left button is not the one held down.
            if (e.ChangedButton == MouseButton.Left && e.LeftButton == MouseButtonState.Pressed)
                this.DragMove();
        }
         
    }
}
