using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace AlneDor.Client.SystemMaintenance
{
    /// <summary>
    /// 体检套餐维护：界面事件转给视图模型的命令
    /// </summary>
    public partial class FrmPhysicalPackage
    {
        /// <summary>
        /// 界面加载后在后台读取套餐、项目树和字典
        /// </summary>
        private void uControl_Loaded(object sender, RoutedEventArgs e)
        {
            _viewModel.RecordSphraseLoadCommand.Execute(null);
        }

        /// <summary>
        /// 选中套餐后读取其项目
        /// </summary>
        private void dgPackage_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            _viewModel.DataGridSelectedCellsChangedCommand.Execute(dgPackage.SelectedItem);
        }

        /// <summary>
        /// 套餐编号离开时检查是否重复
        /// </summary>
        private void txtCode_LostFocus(object sender, RoutedEventArgs e)
        {
            _viewModel.TextBoxLostFocusCommand.Execute(txtCode.Text);
        }

        /// <summary>
        /// 用户选了性别（切换套餐时的改变不算）
        /// </summary>
        private void cbSex_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (cbSex.IsDropDownOpen || cbSex.IsKeyboardFocusWithin)
                _viewModel.SexSelectedChangedCommand.Execute(cbSex.SelectedItem);
        }

        /// <summary>
        /// 双击项目树节点，把项目加入套餐
        /// </summary>
        private void tvItems_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            _viewModel.TreeItemDoubleClickCommand.Execute(tvItems.SelectedItem);
        }
    }
}
