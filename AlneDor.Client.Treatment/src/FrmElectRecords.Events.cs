using System.Collections.Generic;
using System.Windows;
using AlneDor.Model.Custom;
using AlneDor.MvvmFrame.Auxiliary;
using AlneDor.ViewModel.Treatment;

namespace AlneDor.Client.Treatment
{
    /// <summary>
    /// 电子病历：界面事件转给视图模型
    /// </summary>
    public partial class FrmElectRecords
    {
        /// <summary>
        /// 界面加载后载入病历模板树
        /// </summary>
        private void uControl_Loaded(object sender, RoutedEventArgs e)
        {
            frmElectRecordsViewModel.GetPropertyNodeItems();
        }

        /// <summary>
        /// 打开历史病历页面，再在本视图模型类型的聚合器上送出本次就诊编号与医生（历史病历按此载入）
        /// </summary>
        private void btnHistory_Click(object sender, RoutedEventArgs e)
        {
            OpenFrmHistoryMedicalRecord();
            uspHisOuPatientQry patient = frmElectRecordsViewModel.CurrentPatient;
            if (patient != null)
                AggregateMediator.Instance.GetEventAggregator(typeof(FrmElectRecordsViewModel)).Publish(new KeyValuePair<int, string>(patient.ID, patient.DoctorName));
        }
    }
}
