using System.Windows;
using System.Windows.Controls;
using AlneDor.ViewModel.SystemMaintenance;

namespace AlneDor.Client.SystemMaintenance
{
    /// <summary>
    /// 发票管理：界面事件转给视图模型的命令
    /// </summary>
    public partial class FrmInvoiceManage
    {
        /// <summary>
        /// 界面加载后读取发票登记
        /// </summary>
        private void uControl_Loaded(object sender, RoutedEventArgs e)
        {
            ViewModelManager.Instance.FrmInvoiceManageViewModel.UserControlLoadedCommand.Execute(null);
        }

        /// <summary>
        /// 单元格修改后把该行记入待保存
        /// </summary>
        private void dg1_CellEditEnding(object sender, DataGridCellEditEndingEventArgs e)
        {
            ViewModelManager.Instance.FrmInvoiceManageViewModel.CellEditCommand.Execute(null);
        }

        /// <summary>
        /// 保存：先提交正在编辑的单元格，使其行记入待保存
        /// </summary>
        private void Save_Click(object sender, RoutedEventArgs e)
        {
            dg1.CommitEdit(DataGridEditingUnit.Row, true);
            ViewModelManager.Instance.FrmInvoiceManageViewModel.SaveItemClickCommand.Execute(null);
        }
    }
}
