/*
 * Shows the consultations screen: the constructor creates a new FrmConsultationsViewModel, keeps
 * it in vm and binds it as DataContext, and the back button takes the control off its parent
 * Panel.
 */
using System.Windows.Controls;
using AlneDor.Client.Base;
using AlneDor.ViewModel.OuPatient;
using System.Windows;

namespace AlneDor.Client.OuPatient
{
    public partial class FrmConsultations : UserControl
    {
        public FrmConsultations()
        {
            this.InitializeComponent();
            vm = new FrmConsultationsViewModel();
            this.DataContext = vm;
        }

        FrmConsultationsViewModel vm;

        #region 返回事件
        /// <summary>
        /// 返回
        /// </summary>
        private void BtnBack_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // Only a Panel host is handled; under any other parent the back button does nothing.
            if (this.Parent is Panel)
            {
                (this.Parent as Panel).Children.Remove(this);
            }
        }
        #endregion

        private void regResult_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

        }
    }
}
