using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace AlneDor.Client.OuPatient
{
    /// <summary>
    /// 收费信息：界面事件转给视图模型的命令
    /// </summary>
    public partial class FrmChargeInfo
    {
        /// <summary>
        /// 保存：先提交正在编辑的单元格（数量、折扣等小数格逐键写入会吞掉小数点；按钮的命令随后保存）
        /// </summary>
        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            dgCharegInfo.CommitEdit(DataGridEditingUnit.Row, true);
        }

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
