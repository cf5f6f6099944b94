/*
 * Code-behind for the consultation template window: it binds a new ConsultationTempViewModel, puts
 * focus in the template name box on load, closes from the back border, and passes the search box
 * text to the view model's lost-focus command.
 */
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
            // Each window instance builds its own view model, so no template state carries over
            // between openings.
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

        /// <summary>
        /// 离开检索框：按模板名称重新筛选（视图模型只在检索文字改了时筛选）
        /// </summary>
        private void txtSearch_LostFocus(object sender, RoutedEventArgs e)
        {
            (DataContext as ConsultationTempViewModel).TextBoxLostFocusCommand.Execute(txtSearch.Text);
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {

        }
    }
}
