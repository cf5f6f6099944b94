/*
 * Hosts the outpatient consultation panel: the constructor creates a private
 * FrmConsultationsViewModel and binds it as DataContext, and the back button detaches the control
 * from its parent when that parent is a Panel, which removes it from view.
 */
using System.Windows;
using System.Windows.Controls;
using AlneDor.ViewModel.Treatment;

namespace AlneDor.Client.Treatment
{
    /// <summary>
    /// 门诊会诊
    /// </summary>
    public partial class FrmConsultations : UserControl
    {
        FrmConsultationsViewModel vm;

        public FrmConsultations()
        {
            InitializeComponent();
            vm = new FrmConsultationsViewModel();
            this.DataContext = vm;
        }

        private void BtnBack_Click(object sender, RoutedEventArgs e)
        {
            if (this.Parent is Panel)
            {
                (this.Parent as Panel).Children.Remove(this);
            }
        }

        private void regResult_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }       
    }
}
