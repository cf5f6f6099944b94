using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using AlneDor.Model.Custom;

namespace AlneDor.Client.FrontDesk
{
    /// <summary>
    /// 收银台：界面事件转给视图模型的命令
    /// </summary>
    public partial class FrmCashier
    {
        /// <summary>
        /// 界面加载：读取基础资料、收费项目与待收费、已收费病人
        /// </summary>
        private void frmCashier_Loaded(object sender, RoutedEventArgs e)
        {
            _frmCashierViewModel.UserControlLoadedCommand.Execute(this);
        }

        /// <summary>
        /// 执行视图模型的命令（命令在基础资料加载完成后才创建，点击时取用）
        /// </summary>
        private static void Execute(ICommand command, object parameter)
        {
            if (command != null)
                command.Execute(parameter);
        }

        /// <summary>
        /// 选中病人作为当前病人，并读取其未收费的项目
        /// </summary>
        private void SelectPatient(ICommand command, object patient)
        {
            if (command == null || !(patient is uspHisOuPatientQry))
                return;
            command.Execute(patient);
            _frmCashierViewModel.GetPatientChargeInfo();
        }

        /// <summary>
        /// 顶部客人信息：打开客人全部信息
        /// </summary>
        private void PatientControl_OpenClick(object sender, RoutedEventArgs e)
        {
            Execute(_frmCashierViewModel.OpenPatientInfoCommand, null);
        }

        /// <summary>
        /// 查询框选中项目：加入当前病人的项目
        /// </summary>
        private void ubsItemId_KeyDownUpEvent(object sender, EventArgs e)
        {
            Execute(_frmCashierViewModel.DataGridDoubleClickCommand, ubsItemId);
        }

        /// <summary>
        /// 切换项目类型（Tag 为项目类别：3药品和项目，5药品，1项目）
        /// </summary>
        private void rbItemType_Checked(object sender, RoutedEventArgs e)
        {
            if (_frmCashierViewModel != null)
                _frmCashierViewModel.ItemsGenre = Convert.ToInt32((sender as FrameworkElement).Tag);
        }

        /// <summary>
        /// 双击项目：加入当前病人的项目
        /// </summary>
        private void drgItem_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (drgItem.SelectedItem != null)
                Execute(_frmCashierViewModel.DataGridDoubleClickCommand, drgItem.SelectedItem);
        }

        /// <summary>
        /// 保存修改
        /// </summary>
        private void btnSaveModify_Click(object sender, RoutedEventArgs e)
        {
            Execute(_frmCashierViewModel.ButtonSaveModifyCommand, null);
        }

        /// <summary>
        /// 结算：保存后打开收费窗口
        /// </summary>
        private void btnBalance_Click(object sender, RoutedEventArgs e)
        {
            Execute(_frmCashierViewModel.SaveChargeCommand, null);
        }

        /// <summary>
        /// 刷新待收费、已收费病人
        /// </summary>
        private void btnRefreshPatient_Click(object sender, RoutedEventArgs e)
        {
            Execute(_frmCashierViewModel.ButtonRefreshCommand, null);
        }

        /// <summary>
        /// 选中待收费病人
        /// </summary>
        private void drgNoCharge_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            SelectPatient(_frmCashierViewModel.SelectValueClickCommand, drgNoCharge.SelectedItem);
        }

        /// <summary>
        /// 选中已收费病人
        /// </summary>
        private void drgCharge_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            SelectPatient(_frmCashierViewModel.SelectCharegValueClickCommand, drgCharge.SelectedItem);
        }

        /// <summary>
        /// 审核（已收费列表选中的病人，未选时为当前病人）
        /// </summary>
        private void btnVerifyBill_Click(object sender, RoutedEventArgs e)
        {
            Execute(_frmCashierViewModel.VerifyCommand, drgCharge.SelectedItem);
        }

        /// <summary>
        /// 取消审核（同审核）
        /// </summary>
        private void btnCancelVerifyBill_Click(object sender, RoutedEventArgs e)
        {
            Execute(_frmCashierViewModel.CancelVerifyCommand, drgCharge.SelectedItem);
        }

        /// <summary>
        /// 回车：按姓名、卡号、电话查找已收费病人
        /// </summary>
        private void txtInvoiceNumber_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
                Execute(_frmCashierViewModel.SearchChargedCommand, txtInvoiceNumber);
        }
    }
}
