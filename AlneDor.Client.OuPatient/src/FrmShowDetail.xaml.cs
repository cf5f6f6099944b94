/*
 * Shows a detail window on a new FrmShowDetailViewModel; the exit button detaches it from a Panel
 * parent if there is one and closes it, and holding the left mouse button on it drags the window.
 */
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using AlneDor.ViewModel.OuPatient;

namespace AlneDor.Client.OuPatient
{
    public partial class FrmShowDetail :Window
    {
        public FrmShowDetail()
        {
            this.InitializeComponent();
            FrmShowDetailViewModel showDetailVM = new FrmShowDetailViewModel();
            this.DataContext = showDetailVM;
        }

        /// <summary>
        /// 退出
        /// </summary>
        private void Back_Click(object sender, RoutedEventArgs e)
        {
            if (this.Parent is System.Windows.Controls.Panel)
            {
                (this.Parent as System.Windows.Controls.Panel).Children.Remove(this);
            }
            this.Close();
        }

        private void uControl_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // DragMove throws unless the left button is down, so presses of other buttons are
            // ignored.
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                this.DragMove();
            }
        }
    }
}
