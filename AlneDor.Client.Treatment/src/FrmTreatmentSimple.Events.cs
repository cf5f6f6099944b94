using System;
using System.Windows;
using System.Windows.Input;
using AlneDor.MvvmFrame.Auxiliary;

namespace AlneDor.Client.Treatment
{
    /// <summary>
    /// 问诊：界面事件转给视图模型的命令
    /// </summary>
    public partial class FrmTreatmentSimple
    {
        /// <summary>
        /// 界面加载后读取基础数据
        /// </summary>
        private void uControl_Loaded(object sender, RoutedEventArgs e)
        {
            vm.LoadedCommand.Execute(null);
        }

        /// <summary>
        /// 身份证号离开：由身份证号算出生日期、年龄与性别
        /// </summary>
        private void txtIdCardNo_LostFocus(object sender, RoutedEventArgs e)
        {
            vm.IdCardNoLostFocusCommand.Execute(((System.Windows.Controls.TextBox)sender).Text);
        }

        /// <summary>
        /// 病人搜索框回车或双击：选中病人并登记就诊
        /// </summary>
        private void txtCardNo_EnterOrDoubleClick(object sender, RoutedPropertyChangedEventArgs<int> e)
        {
            vm.SearchPatientCommand.Execute(new EventInformation<EventArgs> { Sender = sender, EventArgs = e });
        }

        /// <summary>
        /// 选中项目：加入处置明细
        /// </summary>
        private void ubsItemId_KeyDownUpEvent(object sender, EventArgs e)
        {
            vm.SearchAllBsItemControlSearchItemCommand.Execute(ubsItemId);
        }

        /// <summary>
        /// 选中评估
        /// </summary>
        private void saControl_KeyDownUpEvent(object sender, EventArgs e)
        {
            vm.SearchAssessmentCommand.Execute(saControl);
        }

        /// <summary>
        /// 双击处方模板：开立处方
        /// </summary>
        private void tvwToothTmp_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            vm.TreeRecipeItmeDoubleCheckCommand.Execute(tvwToothTmp.SelectedItem);
        }
    }
}
