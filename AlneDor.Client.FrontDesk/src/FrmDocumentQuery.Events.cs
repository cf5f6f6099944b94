using System.Windows;
using System.Windows.Controls;
using AlneDor.MvvmFrame.Auxiliary;

namespace AlneDor.Client.FrontDesk
{
    /// <summary>
    /// 收费单据查询：界面事件转给视图模型的命令
    /// </summary>
    public partial class FrmDocumentQuery
    {
        /// <summary>
        /// 界面加载：查询条件默认为登录人与所在诊所
        /// </summary>
        private void frmDocumentQueryUserControl_Loaded(object sender, RoutedEventArgs e)
        {
            frmDocumentQueryViewModel.FrmDocumentQueryUserControlLoadedCommand.Execute(null);
        }

        /// <summary>
        /// 选择诊所：按诊所过滤医生
        /// </summary>
        private void cboHospital_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            frmDocumentQueryViewModel.CboHospitalSelectionChangedFilterDoctorSourceCommand.Execute(null);
        }

        /// <summary>
        /// 选择单据：作为当前单据（作废用）
        /// </summary>
        private void drgChargeBillInfo_SelectedCellsChanged(object sender, SelectedCellsChangedEventArgs e)
        {
            frmDocumentQueryViewModel.DrgChargeBillInfoSelectedCellsChangedCommand.Execute(new EventInformation<RoutedEventArgs> { Sender = sender });
        }
    }
}
