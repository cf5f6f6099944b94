using System.Windows;
using System.Windows.Controls;

using AlneDor.ViewModel.OuPatient;

namespace AlneDor.Client.FrontDesk
{
    /// <summary>
    /// 药房发药：待发药与已发药的单据，选中待发药单据看明细后发药
    /// </summary>
    public partial class DistributeMedicine : UserControl
    {
        private readonly DistributeMedicineViewModel _vm;

        public DistributeMedicine()
        {
            InitializeComponent();
            this.DataContext = _vm = new DistributeMedicineViewModel();
        }

        /// <summary>
        /// 界面加载：查询时段内的发药单据
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            _vm.SearchCommand.Execute(null);
        }

        /// <summary>
        /// 开始时间变化：校正结束时间（绑定写回之后）
        /// </summary>
        private void dpStartDate_SelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {
            Dispatcher.BeginInvoke(new System.Action(() => _vm.SelectedStartDateChangedCommand.Execute(null)));
        }

        /// <summary>
        /// 结束时间变化：校正开始时间（绑定写回之后）
        /// </summary>
        private void dpEndDate_SelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {
            Dispatcher.BeginInvoke(new System.Action(() => _vm.SelectedEndDateChangedCommand.Execute(null)));
        }

        /// <summary>
        /// 选择待发药单据：选中该单据并加载病人与处方明细
        /// </summary>
        private void dgNoDistribute_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            _vm.GetDetailsCommand.Execute(dgNoDistribute.SelectedItem);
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
