/*
 * WPF user control bound to the quality-control view model from ViewModelManager.Instance, which
 * takes itself off its host when its button is clicked.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using AlneDor.ViewModel.OuPatient;

namespace AlneDor.Client.OuPatient
{
    /// <summary>
    /// FrmQCRunaway.xaml 的交互逻辑
    /// </summary>
    public partial class FrmQCRunaway : System.Windows.Controls.UserControl
    {
        public FrmQCRunaway()
        {
            InitializeComponent();
            this.DataContext = ViewModelManager.Instance.FrmQualityControlViewModel;
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {

            // Removal happens only when the parent is a Panel; under any other parent the click
            // does nothing.
            if (this.Parent is System.Windows.Controls.Panel) (this.Parent as System.Windows.Controls.Panel).Children.Remove(this);

        }
    }
}
