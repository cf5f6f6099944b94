using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using AlneDor.MvvmFrame.Auxiliary;

namespace AlneDor.Client.SystemMaintenance
{
    /// <summary>
    /// 组合套餐维护：界面事件转给视图模型的命令
    /// </summary>
    public partial class FrmComboMaintain
    {
        /// <summary>
        /// 界面加载后读取收费类别、套餐树，并新建一个空套餐
        /// </summary>
        private void uControl_Loaded(object sender, RoutedEventArgs e)
        {
            _viewModel.UcComboMaintainLoadedCommand.Execute(null);
        }

        /// <summary>
        /// 选中套餐节点后读取该套餐及其明细
        /// </summary>
        private void tvXdRpDtl_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            _viewModel.TvwXdRpDtlSelectedItemChangedCommand.Execute(e.NewValue);
        }

        /// <summary>
        /// 修改明细数量后重算金额
        /// </summary>
        private void ZH_user_CellEditEnding(object sender, DataGridCellEditEndingEventArgs e)
        {
            _viewModel.DrgZhUserCellEditEndingCommand.Execute(new EventInformation<EventArgs> { Sender = sender, EventArgs = e });
        }

        /// <summary>
        /// 保存：先提交正在编辑的数量，使金额与合计随之重算
        /// </summary>
        private void Save_Click(object sender, RoutedEventArgs e)
        {
            ZH_user.CommitEdit(DataGridEditingUnit.Row, true);
            _viewModel.BtnSaveClickCommand.Execute(null);
        }

        /// <summary>
        /// 按名称、拼音码或五笔码检索收费项目
        /// </summary>
        private void txtSearchItem_TextChanged(object sender, TextChangedEventArgs e)
        {
            _viewModel.SearchBsItemsCommand.Execute(txtSearchItem.Text);
        }

        /// <summary>
        /// 双击收费项目加入套餐明细
        /// </summary>
        private void dgitem_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            _viewModel.DgComboMaintainMouseDoubleClickCommand.Execute(dgitem.SelectedItem);
        }
    }
}
