using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using AlneDor.Client.Base;
using AlneDor.ViewModel.OuPatient;

namespace AlneDor.Client.OuPatient
{
    public partial class FrmConsultationTemplate : Window
    {
        public FrmConsultationTemplate()
        {
            InitializeComponent();
            this.DataContext = new AlneDor.ViewModel.OuPatient.ConsultationTempViewModel();
        }

        private void BorderBack_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            txtTmpName.Focus();
        }

        private string searched = "";

        /// <summary>
        /// 离开检索框：检索文字改了才按模板名称重新筛选（筛选会重新载入并选中第一个模板）
        /// </summary>
        private void txtSearch_LostFocus(object sender, RoutedEventArgs e)
        {
            if (txtSearch.Text == searched)
                return;
            searched = txtSearch.Text;
            (DataContext as ConsultationTempViewModel).TextBoxLostFocusCommand.Execute(txtSearch.Text);
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {

        }
    }
}
