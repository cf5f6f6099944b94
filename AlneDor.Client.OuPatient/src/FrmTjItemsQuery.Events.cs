using System;
using System.Windows;

namespace AlneDor.Client.OuPatient
{
    /// <summary>
    /// 体检项目查询：界面事件转给视图模型的命令
    /// </summary>
    public partial class FrmTjItemsQuery
    {
        /// <summary>
        /// 界面加载后读取套餐与项目
        /// </summary>
        private void uControl_Loaded(object sender, RoutedEventArgs e)
        {
            vm.UserControlLoadedCommand.Execute(this);
        }

        /// <summary>
        /// 选中套餐：按套餐查询并列出套餐的项目
        /// </summary>
        private void ubsGroupItem_KeyDownUpEvent(object sender, EventArgs e)
        {
            vm.DataGridDoubleClickCommand.Execute(ubsGroupItem);
        }

        /// <summary>
        /// 选中项目：按项目查询
        /// </summary>
        private void ubsItem_KeyDownUpEvent(object sender, EventArgs e)
        {
            vm.DataGridDoubleClickCommand1.Execute(ubsItem);
        }
    }
}
