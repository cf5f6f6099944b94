using System.Windows.Input;

namespace AlneDor.Client.FrontDesk
{
    /// <summary>
    /// 发送短信、微信：界面事件转给视图模型的命令
    /// </summary>
    public partial class FrmSendMessageAndAegis
    {
        /// <summary>
        /// 双击模板：按模板生成发送内容
        /// </summary>
        private void TreeViewNodes_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            _vm.InfoTemplateTreeViewDoubleClickCommand.Execute(TreeViewNodes.SelectedItem);
        }
    }
}
