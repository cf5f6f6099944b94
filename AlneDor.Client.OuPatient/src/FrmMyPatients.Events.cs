using System.Windows;
using AlneDor.ViewModel.OuPatient;

namespace AlneDor.Client.OuPatient
{
    /// <summary>
    /// 我的病人：界面事件转给视图模型的命令
    /// </summary>
    public partial class FrmMyPatients
    {
        /// <summary>
        /// 界面加载后读取病人列表
        /// </summary>
        private void uControl_Loaded(object sender, RoutedEventArgs e)
        {
            (DataContext as FrmMyPatientsViewModel).UserControlLoadedCommand.Execute(this);
        }
    }
}
