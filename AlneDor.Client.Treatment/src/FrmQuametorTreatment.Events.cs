using System;
using System.Windows;
using System.Windows.Input;

namespace AlneDor.Client.Treatment
{
    /// <summary>
    /// 门诊诊疗（Quametor）：界面事件转给视图模型的命令
    /// </summary>
    public partial class FrmQuametorTreatment
    {
        /// <summary>
        /// 界面卸载后释放病人
        /// </summary>
        private void uControl_Unloaded(object sender, RoutedEventArgs e)
        {
            vm.UnLoadedCommand.Execute(null);
        }

        /// <summary>
        /// 选中项目：加入医嘱
        /// </summary>
        private void ubsItemId_KeyDownUpEvent(object sender, EventArgs e)
        {
            vm.BtnQuicklyFindDoubleClickCommand.Execute(ubsItemId);
        }

        /// <summary>
        /// 双击项目：加入医嘱
        /// </summary>
        private void dgitem_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            vm.BtnQuicklyFindDoubleClickCommand.Execute(dgitem.SelectedItem);
        }
    }
}
