using System.Windows;
using AlneDor.ViewModel.OuPatient;

namespace AlneDor.Client.OuPatient
{
    /// <summary>
    /// 回访提醒：界面事件转给视图模型的命令
    /// </summary>
    public partial class FrmFollowPrompt
    {
        /// <summary>
        /// 界面加载：使用共用的回访视图模型，并查询回访日期在所选范围（默认今天）内的回访
        /// </summary>
        private void uControl_Loaded(object sender, RoutedEventArgs e)
        {
            FollowPatientBaseViewModel vm = ViewModelManager.Instance.FollowPatientBaseViewModel;
            this.DataContext = vm;
            vm.BtnSearchFollowPatientClickCommand.Execute(null);
        }
    }
}
