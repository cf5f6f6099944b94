using System.Windows;
using System.Windows.Controls;
using AlneDor.Client.Base;
using System.Collections.Generic;
using AlneDor.MvvmFrame.Auxiliary;
using AlneDor.ViewModel.Treatment;

namespace AlneDor.Client.Treatment
{
    /// <summary>
    /// FrmMedicalHistory.xaml 的交互逻辑
    /// </summary>
    public partial class FrmMedicalHistory : Window
    {
        public FrmMedicalHistory()
        {
            InitializeComponent();
            FrmMedicalHistoryViewModel viewmodel = new FrmMedicalHistoryViewModel();
            this.DataContext = viewmodel;
        }


        /// <summary>
        /// Takes the window out of a hosting Panel if there is one, then closes it, as
        /// FrmShowDetail does.
        /// </summary>
        private void Back_Click(object sender, RoutedEventArgs e)
        {
            if (this.Parent is Panel) (this.Parent as Panel).Children.Remove(this);
            this.Close();
        }

        private void add_Click(object sender, RoutedEventArgs e)
        {

        }
    }
}
