/*
 * Shows, in a draggable window, a grid bound to a list from the shared registration view model.
 * The close button closes the window, and the add button shows a message box.
 */
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using AlneDor.ViewModel.OuPatient;

namespace AlneDor.Client.OuPatient
{
    public partial class FrmAddDisease : Window
    {
        private NewRegViewModel _viewmodel = null;
        public FrmAddDisease()
        {
            InitializeComponent();
            // The view model comes from the ViewModelManager singleton, so the grid shows the same
            // list instance that other screens holding that view model see.
            _viewmodel = ViewModelManager.Instance.RGViewModel;

            this.dgDiseaseInfo.ItemsSource = _viewmodel.LstBsCountry;
        }

        private void uControl_Loaded(object sender, RoutedEventArgs e)
        {
        }
        private void uControl_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // DragMove throws unless the left button is down, so both conditions are checked
            // first. The sender test skips events raised from sources other than the window.
            if (sender is Window && e.LeftButton == MouseButtonState.Pressed)
            {
                DragMove();
            }
        }

        /// <summary>
        /// 关闭界面
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void close_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
        /// <summary>
        /// 添加既往病史
        /// </summary>
        private void AddDisease_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Forms.MessageBox.Show("OK");
        }


    }

}
