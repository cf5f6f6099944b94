using System.Windows;
using System.Windows.Controls;

namespace AlneDor.Client.HomeHealth
{
    /// <summary>
    /// 转诊：界面事件转给视图模型的命令
    /// </summary>
    public partial class FrmTransferTreatment
    {
        /// <summary>
        /// 界面加载后读取当前病人的转诊历史
        /// </summary>
        private void wNewEditBook_Loaded(object sender, RoutedEventArgs e)
        {
            _vm.LoadCommand.Execute(null);
        }

        /// <summary>
        /// 选择转诊医院：列出该医院的科室
        /// </summary>
        private void HospitalUnion_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            _vm.BsDeptSelectionChangedCommand.Execute(HospitalUnion.SelectedItem);
        }

        /// <summary>
        /// 选择转诊科室：列出该科室的医生
        /// </summary>
        private void BsDepartmentCombox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            _vm.BsDepartmentSelectionChangedCommand.Execute(BsDepartmentCombox.SelectedItem);
        }
    }
}
