using System.Windows;
using System.Windows.Controls;

namespace AlneDor.Client.SystemMaintenance
{
    /// <summary>
    /// 权限设置：界面事件转给视图模型的命令
    /// </summary>
    public partial class FrmJurisdictionSet
    {
        /// <summary>
        /// 界面加载后读取角色列表
        /// </summary>
        private void uControl_Loaded(object sender, RoutedEventArgs e)
        {
            _viewModel.UserControlLoadedCommand.Execute(null);
        }

        /// <summary>
        /// 选中的角色改变后读取该角色的模块树
        /// </summary>
        private void lbxRole_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            _viewModel.RoleModuleSelectionChangedCommand.Execute(null);
        }
    }
}
