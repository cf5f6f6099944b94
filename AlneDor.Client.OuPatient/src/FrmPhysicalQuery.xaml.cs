using System.Windows;
using System.Windows.Controls;
using AlneDor.ViewModel.OuPatient;

namespace AlneDor.Client.OuPatient
{
    /// <summary>
    /// 理疗工作量查询
    /// </summary>
    public partial class FrmPhysicalQuery : UserControl
    {
        private FrmPhysicalQueryViewModel _vm;

        public FrmPhysicalQuery()
        {
            InitializeComponent();
            this.DataContext = _vm = new FrmPhysicalQueryViewModel();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            _vm.UserControlLoadedCommand.Execute(null);
        }

        private void btnBack_Click(object sender, RoutedEventArgs e)
        {
            if (this.Parent is Panel)
            {
                (this.Parent as Panel).Children.Remove(this);
            }
        }
    }
}
