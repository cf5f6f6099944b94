using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace AlneDor.Client.Treatment
{
    /// <summary>
    /// 收费信息：界面事件转给视图模型的命令
    /// </summary>
    public partial class FrmChargeInfoNew
    {
        /// <summary>
        /// 保存：先提交正在编辑的单元格（数量、折扣等小数格逐键写入会吞掉小数点；按钮的命令随后保存）
        /// </summary>
        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            dgCharegInfo.CommitEdit(DataGridEditingUnit.Row, true);
        }

        /// <summary>
        /// 界面加载后读取当前病人的收费信息（没有病人时关闭本界面）
        /// </summary>
        private void uControl_Loaded(object sender, RoutedEventArgs e)
        {
            vm.UserControlLoadedCommand.Execute(this);
        }

        /// <summary>
        /// 界面卸载后清空收费明细
        /// </summary>
        private void uControl_Unloaded(object sender, RoutedEventArgs e)
        {
            vm.UserControlUnLoadedCommand.Execute(null);
        }

        /// <summary>
        /// 双击项目：加入收费明细（组合时弹出组合选择）
        /// </summary>
        private void dgitem_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            vm.DataGridDoubleClickCommand.Execute(dgitem.SelectedItem);
        }

        /// <summary>
        /// 查询框选中项目：加入收费明细
        /// </summary>
        private void ubsItemId_KeyDownUpEvent(object sender, EventArgs e)
        {
            vm.DataGridDoubleClickCommand.Execute(ubsItemId);
        }
    }
}
