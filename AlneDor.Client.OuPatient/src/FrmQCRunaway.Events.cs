using System.Windows;
using AlneDor.ViewModel.OuPatient;

namespace AlneDor.Client.OuPatient
{
    /// <summary>
    /// 失控处理：界面事件转给视图模型的命令
    /// </summary>
    public partial class FrmQCRunaway
    {
        /// <summary>
        /// 离开界面：清除失控记录
        /// </summary>
        private void uControl_Unloaded(object sender, RoutedEventArgs e)
        {
            (DataContext as FrmQualityControlViewModel).UserControlUnLoadedCommandtwo.Execute(null);
        }
    }
}
