using System;
using System.Windows;
using AlneDor.ViewModel.OuPatient;

namespace AlneDor.Client.OuPatient
{
    /// <summary>
    /// 诊室：界面事件转给视图模型的命令
    /// </summary>
    public partial class FrmClinic
    {
        /// <summary>
        /// 界面加载：病史选项，并加载视图模型的基础资料与项目树
        /// </summary>
        private void UserControl_LoadedJoin(object sender, RoutedEventArgs e)
        {
            UserControl_Loaded(sender, e);
            (DataContext as FrmTreatmentViewModelNew).UserControlLoadedCommand.Execute(this);
        }

        /// <summary>
        /// 界面卸载：被宿主移走（返回或切换模块）时视图模型退订消息并解锁病人，如门诊治疗的返回；主窗口切换一级模块时界面仍在宿主中，不卸载
        /// </summary>
        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            if (Parent == null)
                (DataContext as FrmTreatmentViewModelNew).UserControlUnLoadedExecute();
        }

        /// <summary>
        /// 保存（视图模型的命令在基础资料加载完成后才创建，未选病人时没有，点击时取用）
        /// </summary>
        private void BtnSave_Click(object sender, RoutedEventArgs e)
        {
            FrmTreatmentViewModelNew vm = DataContext as FrmTreatmentViewModelNew;
            if (vm.ButtonSaveModifyCommand != null)
                vm.ButtonSaveModifyCommand.Execute(null);
        }

        /// <summary>
        /// 删除治疗、删除检查：按钮的 Tag 为该表格选中的项目（命令同保存，点击时取用）
        /// </summary>
        private void BtnDelete_Click(object sender, RoutedEventArgs e)
        {
            FrmTreatmentViewModelNew vm = DataContext as FrmTreatmentViewModelNew;
            if (vm.ButtonDeleteClickCommand != null)
                vm.ButtonDeleteClickCommand.Execute((sender as FrameworkElement).Tag);
        }

        /// <summary>
        /// 选中项目后加入处方
        /// </summary>
        private void ubsItemId_KeyDownUpEvent(object sender, EventArgs e)
        {
            FrmTreatmentViewModelNew vm = DataContext as FrmTreatmentViewModelNew;
            if (vm.DataGridDoubleClickCommand != null)
                vm.DataGridDoubleClickCommand.Execute(ubsItemId);
        }
    }
}
