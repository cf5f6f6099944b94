/*
 * Shows a transfer-treatment view bound to a new FrmTransferTreatmentViewModel. The back button
 * removes the control from its parent panel, and the purpose button opens a modal FrmBasicList
 * picker.
 */
using System.Windows.Controls;
using System.Windows;
using System.Windows.Input;

using AlneDor.ViewModel.HomeHealth.Base;
using AlneDor.Client.Base.BaseForm;

namespace AlneDor.Client.HomeHealth
{
    public partial class FrmTransferTreatment : System.Windows.Controls.UserControl
    {
        FrmTransferTreatmentViewModel _vm;
        public FrmTransferTreatment()
        {
            InitializeComponent();

            _vm = new FrmTransferTreatmentViewModel();
            this.DataContext = _vm;
        }

        /// <summary>
        /// 鼠标事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
            }
        }
        private void BtnBack_Click(object sender, RoutedEventArgs e)
        {
            // Removal happens only when the parent is a Panel; any other parent leaves the control
            // in place.
            if (this.Parent is Panel)
            {
                (this.Parent as Panel).Children.Remove(this);
            }
        }

        /// <summary>
        /// 选择就诊目的
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnPurpose_Click(object sender, RoutedEventArgs e)
        {
            // FrmBasicList gets these four arguments as given, with null passed for the third.
            FrmBasicList frm = new FrmBasicList(
               "BsObjective",
               "IsActive",
               null,
               "就诊目的"
               );

            // ShowDialog blocks until the picker closes and returns true only when its
            // DialogResult was set to true.
            frm.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            if (frm.ShowDialog() == true)
            {
            }
        }
    }
}
