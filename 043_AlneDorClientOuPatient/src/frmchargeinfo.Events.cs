using System;
using System.Windows;
using System.Windows.Input;

namespace AlneDor.Client.OuPatient
{
    /// <summary>
    /// 收费信息：界面事件转给视图模型的命令
    /// </summary>
    public partial class FrmChargeInfo
    {
        /// <summary>
        /// 界面加载：读取费别、收费项目与当前患者的收费明细（未选患者时关闭）
        /// </summary>
        private void uControl_Loaded(object sender, RoutedEventArgs e)
        {
            vm.UserControlLoadedCommand.Execute(this);
        }

        /// <summary>
        /// 界面卸载：清空收费明细
        /// </summary>
        private void uControl_Unloaded(object sender, RoutedEventArgs e)
        {
            vm.UserControlUnLoadedCommand.Execute(null);
        }

        /// <summary>
        /// 双击收费项目：加入当前患者的收费明细
        /// </summary>
        private void dgitem_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            vm.DataGridDoubleClickCommand.Execute(dgitem.SelectedItem);
        }

        /// <summary>
        /// 查询框选中项目：加入当前患者的收费明细
        /// </summary>
        private void ubsItemId_KeyDownUpEvent(object sender, EventArgs e)
        {
            vm.DataGridDoubleClickCommand.Execute(ubsItemId.SelectBsItemInfo);
        }
    }
}
