using System.Windows.Controls;

namespace AlneDor.Client.FrontDesk
{
    /// <summary>
    /// 回访管理：界面事件转给视图模型的命令
    /// </summary>
    public partial class Reciprocalmg_VeldaLix
    {
        /// <summary>
        /// 选择回访病人：加载该病人本次就诊的回访记录
        /// </summary>
        private void lbFollowPatient_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            _ViewModel.FollowPatientSelectChangedCommand.Execute((sender as ListBox).SelectedItem);
        }

        /// <summary>
        /// 选择就诊记录：加载该次就诊的回访记录
        /// </summary>
        private void lbMedicalRecord_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            _ViewModel.SetVisitRecordSelectionChangedCommand.Execute((sender as ListBox).SelectedIndex);
        }
    }
}
