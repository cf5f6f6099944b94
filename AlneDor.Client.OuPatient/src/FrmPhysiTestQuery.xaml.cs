using System.Windows;
using System.Windows.Controls;
using AlneDor.ViewModel.OuPatient;

namespace AlneDor.Client.OuPatient
{
    /// <summary>
    /// 体检工作量查询
    /// </summary>
    public partial class FrmPhysiTestQuery : UserControl
    {
        private FrmPhysicalQueryViewModel _vm;

        public FrmPhysiTestQuery()
        {
            InitializeComponent();
            this.DataContext = _vm = new FrmPhysicalQueryViewModel("FrmPhysiTestQuery");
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
