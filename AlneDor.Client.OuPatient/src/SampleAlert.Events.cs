using System.Windows.Controls;

namespace AlneDor.Client.OuPatient
{
    /// <summary>
    /// 标本提醒：界面事件转给视图模型的命令
    /// </summary>
    public partial class SampleAlert
    {
        /// <summary>
        /// 选中提醒卡片后打印
        /// </summary>
        private void list_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            vm.ListBoxSelectionChangedCommand.Execute(sender);
        }
    }
}
