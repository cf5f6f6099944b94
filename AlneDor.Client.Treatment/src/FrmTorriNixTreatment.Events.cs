using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace AlneDor.Client.Treatment
{
    /// <summary>
    /// 门诊诊疗（TorriNix）：界面事件转给视图模型的命令
    /// </summary>
    public partial class FrmTorriNixTreatment
    {
        /// <summary>
        /// 界面卸载后释放病人
        /// </summary>
        private void uControl_Unloaded(object sender, RoutedEventArgs e)
        {
            vm.UnLoadedCommand.Execute(null);
        }

        /// <summary>
        /// 选择项目分类：按分类筛选项目
        /// </summary>
        private void cbType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            vm.CmbSelectionTypeChangedCommand.Execute(cbType.SelectedItem);
        }

        /// <summary>
        /// 选中项目：加入医嘱
        /// </summary>
        private void ubsItemId_KeyDownUpEvent(object sender, EventArgs e)
        {
            vm.DrgDoubleClickBsItemCommand.Execute(ubsItemId);
        }

        /// <summary>
        /// 双击项目：加入医嘱
        /// </summary>
        private void dgitem_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            vm.DrgDoubleClickBsItemCommand.Execute(dgitem.SelectedItem);
        }
    }
}
