using System.Windows.Controls;

namespace AlneDor.Client.OuPatient
{
    /// <summary>
    /// 随访记录：界面事件转给视图模型的命令
    /// </summary>
    public partial class FollowRecords
    {
        /// <summary>
        /// 选中回访病人后读取该次就诊的回访记录
        /// </summary>
        private void lbFollowPatient_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            vm.FollowPatientSelectChangedCommand.Execute(lbFollowPatient.SelectedItem);
        }

        /// <summary>
        /// 选中就诊记录后读取该次就诊的回访记录，可为其新增回访
        /// </summary>
        private void lbMedicalRecord_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            vm.SetVisitRecordSelectionChangedCommand.Execute((sender as ListBox).SelectedIndex);
        }
    }
}
