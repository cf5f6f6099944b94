using AlneDor.ViewModel.OuPatient.HealthCounselor;
using System.Windows;
using System.Windows.Controls;

namespace AlneDor.Client.OuPatient
{
    public partial class FrmHmDeng
    {
        private readonly FrmHmDengViewModel _vm;

        public FrmHmDeng()
        {
            InitializeComponent();
            // Each panel instance owns its own view model and binds it as the DataContext.
            _vm = new FrmHmDengViewModel();
            this.DataContext = _vm;
        }

        /// <summary>
        /// 关闭窗体
        /// </summary>
        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            if (!_vm.CanCloes())
            {
            }
            // The bindings are detached from the view model before the panel removes itself from
            // its host panel.
            this.DataContext = null;
            (this.Parent as Panel).Children.Remove(this);
        }
    }
}
