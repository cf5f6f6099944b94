using System.Windows;
using System.Windows.Controls;
using AlneDor.ViewModel.OuPatient;

namespace AlneDor.Client.OuPatient
{
    public partial class FrmMedicalHistory :Window
    {
        public FrmMedicalHistory()
        {
            this.InitializeComponent();
            FrmMedicalHistoryViewModel frmMedicalHistoryVM = new FrmMedicalHistoryViewModel();
            this.DataContext = frmMedicalHistoryVM;
        }

        /// <summary>
        /// 退出
        /// </summary>
        private void Back_Click(object sender, RoutedEventArgs e)
        {
            // Exit removes the window from a host panel if there is one, then closes it.
            if (this.Parent is Panel)
            {
                (this.Parent as Panel).Children.Remove(this);
            }          
            this.Close();
        }

        private void add_Click(object sender, RoutedEventArgs e)
        {

        }
    }
}
