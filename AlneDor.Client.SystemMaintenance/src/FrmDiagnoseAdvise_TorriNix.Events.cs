using System.Windows;
using System.Windows.Controls;

namespace AlneDor.Client.SystemMaintenance
{
    /// <summary>
    /// 诊断建议维护：界面事件转给视图模型的命令
    /// </summary>
    public partial class FrmDiagnoseAdvise_TorriNix
    {
        /// <summary>
        /// 界面加载后读取诊断建议
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            _viewModel.UserControlLoadedCommand.Execute(null);
        }

        /// <summary>
        /// 类别改变后按类别和启用状态重新筛选
        /// </summary>
        private void cbtype2_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            _viewModel.ItemSourceFilterCommand.Execute(null);
        }

        /// <summary>
        /// 按名称、编码或拼音码检索
        /// </summary>
        private void textSearch_TextChanged(object sender, TextChangedEventArgs e)
        {
            _viewModel.TextBoxSearchNameTextChangedCommand.Execute(textSearch.Text);
        }

        /// <summary>
        /// 选中的诊断建议作为当前编辑项
        /// </summary>
        private void dgSuggestion_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            _viewModel.TjSuggestionSelectedCellsChangedCommand.Execute((sender as DataGrid).SelectedItem);
        }

        /// <summary>
        /// 疾病编码离开时检查是否重复
        /// </summary>
        private void txtCod3_LostFocus(object sender, RoutedEventArgs e)
        {
            _viewModel.TextBoxLostFocusCommand.Execute(txtCod3.Text);
        }
    }
}
