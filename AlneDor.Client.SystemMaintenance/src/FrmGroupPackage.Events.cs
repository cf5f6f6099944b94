using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace AlneDor.Client.SystemMaintenance
{
    /// <summary>
    /// 体检项目包维护：界面事件转给视图模型的命令
    /// </summary>
    public partial class FrmGroupPackage
    {
        /// <summary>
        /// 界面加载后读取收费类别、收费项目和套餐树
        /// </summary>
        private void uControl_Loaded(object sender, RoutedEventArgs e)
        {
            _viewModel.UserControlLoadedCommand.Execute(null);
        }

        /// <summary>
        /// 选中套餐节点后读取该套餐
        /// </summary>
        private void tvGroup_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            _viewModel.TreeItmeDoubleCheckCommand.Execute(e.NewValue);
        }

        /// <summary>
        /// 按分组或名称检索套餐树
        /// </summary>
        private void txtSearch_TextChanged(object sender, TextChangedEventArgs e)
        {
            _viewModel.TreeSearchCommand.Execute(txtSearch.Text);
        }

        /// <summary>
        /// 一级分组改变后列出其二级分组
        /// </summary>
        private void cboGroupMain_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            string groupMain = (sender as ComboBox).SelectedItem as string;
            if (groupMain == null)
                return;
            _viewModel.SelectedGroupMain = groupMain;
            _viewModel.GroupMainChangedCommand.Execute(null);
        }

        /// <summary>
        /// 修改数量后重算合计
        /// </summary>
        private void ZH_user_CellEditEnding(object sender, DataGridCellEditEndingEventArgs e)
        {
            _viewModel.DataGridCellEditEndingCommand.Execute(null);
        }

        /// <summary>
        /// 保存：先提交正在编辑的数量，使合计随之重算
        /// </summary>
        private void Save_Click(object sender, RoutedEventArgs e)
        {
            ZH_user.CommitEdit(DataGridEditingUnit.Row, true);
            _viewModel.SaveClickCommand.Execute(null);
        }

        /// <summary>
        /// 按名称、拼音码或五笔码检索收费项目
        /// </summary>
        private void txtSearchItem_TextChanged(object sender, TextChangedEventArgs e)
        {
            _viewModel.ItemSearchCommand.Execute(txtSearchItem.Text);
        }

        /// <summary>
        /// 双击收费项目加入套餐
        /// </summary>
        private void dgitem_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            _viewModel.DataGridDoubleClickCommand.Execute(dgitem.SelectedItem);
        }
    }
}
