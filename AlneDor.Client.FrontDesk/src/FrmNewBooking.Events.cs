using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using AlneDor.MvvmFrame.Auxiliary;
using AlneDor.Toolkit.Telerik.Windows.Controls;
using AlneDor.ViewModel.OuPatient;

namespace AlneDor.Client.FrontDesk
{
    /// <summary>
    /// 预约登记：界面事件转给视图模型的命令
    /// </summary>
    public partial class FrmNewBooking
    {
        /// <summary>
        /// 预约表加载：按所选日期与医生读取号源和已预约的病人
        /// </summary>
        private void scheduler_Loaded(object sender, RoutedEventArgs e)
        {
            FrmNewBookingViewModel viewModel = this.DataContext as FrmNewBookingViewModel;
            if (viewModel != null) viewModel.OnLoadCommand.Execute(sender);
        }

        /// <summary>
        /// 选择预约表的时段：预约记在该时段，并按该时段重新读取出诊医生（重新读取号源时选择清空，不理会）
        /// </summary>
        private void scheduler_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            FrmNewBookingViewModel viewModel = this.DataContext as FrmNewBookingViewModel;
            ClinicAppointment a = scheduler.SelectedAppointment as ClinicAppointment;
            if (viewModel != null && a != null) viewModel.SelectedFullDate = a.FullDate;
        }

        /// <summary>
        /// 卡号检索框回车或双击：调出老病人
        /// </summary>
        private void txtCardNo_EnterOrDoubleClick(object sender, RoutedPropertyChangedEventArgs<int> e)
        {
            FrmNewBookingViewModel viewModel = this.DataContext as FrmNewBookingViewModel;
            if (viewModel != null) viewModel.SearchPatientCommand.Execute(new EventInformation<EventArgs> { Sender = sender, EventArgs = e });
        }

        /// <summary>
        /// 上次读取号源时的医生（换时段重新读取医生列表而医生未变时不再读取）
        /// </summary>
        private int _scheduleDoctorId = -1;

        /// <summary>
        /// 选择医生：重新读取该医生的号源
        /// </summary>
        private void cboDoctor_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            FrmNewBookingViewModel viewModel = this.DataContext as FrmNewBookingViewModel;
            if (viewModel == null || viewModel.SelectDoctorId == _scheduleDoctorId) return;
            _scheduleDoctorId = viewModel.SelectDoctorId;
            viewModel.BsDoctorSelectionChangedCommand.Execute(null);
        }

        /// <summary>
        /// 身份证号离开：由身份证号算出生日期、年龄与性别
        /// </summary>
        private void txtPhonex_LostFocus(object sender, RoutedEventArgs e)
        {
            FrmNewBookingViewModel viewModel = this.DataContext as FrmNewBookingViewModel;
            if (viewModel != null) viewModel.IdCardNoLostFocusCommand.Execute(txtPhonex.Text);
        }

        /// <summary>
        /// 年、月、天录入后（值已写入视图模型）：由年龄算出生日期
        /// </summary>
        private void Age_SourceUpdated(object sender, DataTransferEventArgs e)
        {
            FrmNewBookingViewModel viewModel = this.DataContext as FrmNewBookingViewModel;
            if (viewModel != null) viewModel.AgeChangedCommand.Execute(null);
        }

        /// <summary>
        /// 选择日期：预约表翻到该日，重新读取该日的号源（视图模型自己改日期时已自行读取，此时两者相同，不再读取）
        /// </summary>
        private void dpStartTime_SelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {
            FrmNewBookingViewModel viewModel = this.DataContext as FrmNewBookingViewModel;
            if (viewModel == null || !dpStartTime.SelectedDate.HasValue || dpStartTime.SelectedDate.Value.Date == viewModel.SelectRegTime.Date) return;
            scheduler.View.StartDate = dpStartTime.SelectedDate.Value.Date;
            viewModel.SchedulerOnSelectedViewStartDateChangedCommand.Execute(scheduler);
        }
    }
}
