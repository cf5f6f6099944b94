using System.Windows.Controls;
using System.Windows.Input;

namespace AlneDor.Client.HomeHealth
{
    /// <summary>
    /// 生活服务：界面事件转给视图模型的命令
    /// </summary>
    public partial class FrmLifeService
    {
        /// <summary>
        /// 双击照护项目：未选择的移入已选择，已选择的移出
        /// </summary>
        private void ItemDataGrid_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            vm.UnCheckBsItemListMouseDoubleClickCommand.Execute((sender as DataGrid).SelectedItem);
        }
    }
}
