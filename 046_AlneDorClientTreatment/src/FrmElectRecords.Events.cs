using System.Windows;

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
        /// 打开历史病历页面
        /// </summary>
        private void btnHistory_Click(object sender, RoutedEventArgs e)
        {
            OpenFrmHistoryMedicalRecord();
        }
    }
}
