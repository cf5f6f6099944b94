using System.Windows.Controls;

namespace AlneDor.Client.FrontDesk
{
    /// <summary>
    /// 回访管理：界面事件转给视图模型的命令
    /// </summary>
    public partial class Reciprocalmg_TorriNix
    {
        /// <summary>
        /// 选择回访病人：加载该病人本次就诊的回访记录
        /// </summary>
        private void lstFollowPatient_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            _ViewModel.FollowPatientSelectChangedCommand.Execute((sender as ListBox).SelectedItem);
        }
    }
}
