/*
 * A dialog that takes a location list, lets the user tick locations, and returns the ticked ones
 * in Tag. Closing through the back button leaves DialogResult unset, so the caller sees false.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using AlneDor.ViewModel.DataAnalysis;

namespace AlneDor.Client.DataAnalysis
{
    /// <summary>
    /// FrmSelectLocation.xaml 的交互逻辑
    /// </summary>
    public partial class FrmSelectLocation : Window
    {
        FrmSelectLocationViewModel vm;
        public FrmSelectLocation(Object lst)
        {
            InitializeComponent();
            this.DataContext = vm = new FrmSelectLocationViewModel(lst);
        }

        private void BtnBack_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void FrmAssist_OnMouseDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove works only while the left mouse button is down, hence the button check.
            if (e.ChangedButton == MouseButton.Left)
                DragMove();
        }

        private void Btnok_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult to true closes the window and makes ShowDialog return true.
            this.Tag = vm._allBsLocation.FindAll(t => t.IsSelect);
            this.DialogResult = true;
        }
    }
}
