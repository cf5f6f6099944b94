using System.Windows;
using System.Windows.Controls;
using AlneDor.MvvmFrame.Auxiliary;
using AlneDor.ViewModel.AssistFunction;

namespace AlneDor.Client.AssistFunction
{
    /// <summary>
    /// 器械维修：界面事件转给视图模型的命令
    /// </summary>
    public partial class FrmApparatusRepair
    {
        /// <summary>
        /// 选中列表中的一行：作为当前编辑的记录
        /// </summary>
        private void datagrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            (DataContext as ApparatusRepairViewModel).GridRowChangedCommand.Execute(new EventInformation<RoutedEventArgs> { Sender = sender, EventArgs = e });
        }
    }
}
