using System;
using System.Windows;
using System.Windows.Input;

namespace AlneDor.Client.Treatment
{
    /// <summary>
    /// 门诊就诊：界面事件转给视图模型的命令
    /// </summary>
    public partial class FrmTreatment
    {
        /// <summary>
        /// 界面加载后读取当前病人的就诊数据
        /// </summary>
        private void uControl_Loaded(object sender, RoutedEventArgs e)
        {
            _vm.LoadedCommand.Execute(null);
        }

        /// <summary>
        /// 界面卸载后释放病人
        /// </summary>
        private void uControl_Unloaded(object sender, RoutedEventArgs e)
        {
            _vm.UnLoadedCommand.Execute(null);
        }

        /// <summary>
        /// 选中项目：加入处置明细
        /// </summary>
        private void ubsItemId_KeyDownUpEvent(object sender, EventArgs e)
        {
            _vm.SearchAllBsItemControlSearchItemCommand.Execute(ubsItemId);
        }

        /// <summary>
        /// 选中评估
        /// </summary>
        private void saControl_KeyDownUpEvent(object sender, EventArgs e)
        {
            _vm.SearchAssessmentCommand.Execute(saControl);
        }

        /// <summary>
        /// 双击病历模板：套用模板
        /// </summary>
        private void tvToothTmp_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            _vm.TvwApplyTemplateCommand.Execute(tvToothTmp);
        }

        /// <summary>
        /// 双击处方模板：开立处方
        /// </summary>
        private void tvwToothTmp_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            _vm.TreeRecipeItmeDoubleCheckCommand.Execute(tvwToothTmp.SelectedItem);
        }
    }
}
