using System.Windows;
using System.Windows.Controls;

namespace AlneDor.Client.SystemMaintenance
{
    /// <summary>
    /// 疾病健康建议：界面事件转给视图模型的命令
    /// </summary>
    public partial class FrmDiagnoseAdvise_GalveTra
    {
        /// <summary>
        /// 界面加载后读取疾病健康建议
        /// </summary>
        private void uControl_Loaded(object sender, RoutedEventArgs e)
        {
            _viewModel.UserControlLoadedCommand.Execute(null);
        }

        /// <summary>
        /// 类别改变后按类别和启用状态重新筛选
        /// </summary>
        private void cbtype_SelectionChanged(object sender, SelectionChangedEventArgs e)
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
        /// 选中的疾病健康建议作为当前编辑项
        /// </summary>
        private void dgSuggestion_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            _viewModel.TjSuggestionSelectedCellsChangedCommand.Execute((sender as DataGrid).SelectedItem);
        }

        /// <summary>
        /// 疾病编码离开时检查是否重复
        /// </summary>
        private void txtCode_LostFocus(object sender, RoutedEventArgs e)
        {
            _viewModel.TextBoxLostFocusCommand.Execute(txtCode.Text);
        }
    }
}
