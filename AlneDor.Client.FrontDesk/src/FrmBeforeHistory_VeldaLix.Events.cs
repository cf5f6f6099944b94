using System.Windows;
using AlneDor.ViewModel.FrontDesk;

namespace AlneDor.Client.FrontDesk
{
    /// <summary>
    /// 既往病历：界面事件转给视图模型的命令
    /// </summary>
    public partial class FrmBeforeHistory_VeldaLix
    {
        /// <summary>
        /// 界面加载：读取所选客人的既往病历，未选客人时关闭界面
        /// </summary>
        private void uControl_Loaded(object sender, RoutedEventArgs e)
        {
            (this.DataContext as FrmBeforeHistoryViewModel_VeldaLix).UserControlLoadedCommand.Execute(this);
        }
    }
}
