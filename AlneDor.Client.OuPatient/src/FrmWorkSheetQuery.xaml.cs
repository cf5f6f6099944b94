/*
 * Code-behind for the work sheet query panel, which, unlike the entry form, creates its own view
 * model for each instance. On load, it restricts the company combo box to active companies of type
 * 1, runs the view model's load command and sets both send date pickers to today. The other
 * handlers close the panel, swap in the history view, fill empty dates with the current time and
 * forward mouse wheel scrolling.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using AlneDor.ViewModel.OuPatient;
using AlneDor.Config;
using AlneDor.Client.Base;
using AlneDor.Model.Custom;
using AlneDor;



namespace AlneDor.Client.OuPatient
{
    /// <summary>
    /// 加工单查询界面
    /// </summary>
    public partial class FrmWorkSheetQuery : UserControl
    {
        #region 定义对象

        FrmWorkSheetQueryViewModel vm;
        #endregion

        public FrmWorkSheetQuery()
        {
            InitializeComponent();
            this.DataContext = vm = new FrmWorkSheetQueryViewModel();
            this.Loaded += new RoutedEventHandler(WorkSheetQuery_Loaded);
        }





        /// <summary>
        /// 初始化加载数据
        /// </summary>
        private void WorkSheetQuery_Loaded(object sender, RoutedEventArgs e)
        {
            // The @0 placeholder is filled from WhereArgs[0], so the filter keeps active companies
            // whose CompType is 1.
            cboCompany.Where = "IsActive && CompType=@0";
            cboCompany.WhereArgs = new object[] { 1 };//1代表供应商
        }

        /// <summary>
        /// 界面关闭
        /// </summary>
        private void BorderBack_Click(object sender, RoutedEventArgs e)
        {
            if (this.Parent is Panel)
            {
                (this.Parent as Panel).Children.Remove(this);
            }
        }
        /// <summary>
        /// 历史记录按钮事件
        /// </summary>
        private void btnFrmBeforeHistory_Click(object sender, RoutedEventArgs e)
        {
            // Clearing first leaves the history view as the host's only child.
            LayoutRootContent.Children.Clear();
            LayoutRootContent.Children.Add(new FrmBeforeHistory());
        }

        /// <summary>
        /// 发送时间获得焦点时默认取当前时间
        /// </summary>
        private void dpSendTime_GotFocus(object sender, RoutedEventArgs e)
        {
            // DateTime.MinValue marks an unset date; only then is it replaced, so a date already
            // chosen survives refocusing.
            if (vm.SearchSendTime == DateTime.MinValue) vm.SearchSendTime = DateTime.Now;
        }

        private void dpEndSendTime_GotFocus(object sender, RoutedEventArgs e)
        {
            if (vm.SearchEndSendTime == DateTime.MinValue) vm.SearchEndSendTime = DateTime.Now;
        }

        private void uControl_Loaded(object sender, RoutedEventArgs e)
        {
            vm.UserControlLoadedCommand.Execute(null);
            // These are set after the load command runs, so the pickers show today whatever the
            // command did.
            dpSendTime.SelectedDate = DateTime.Now;
            dpEndSendTime.SelectedDate = DateTime.Now;
        }

        /// <summary>
        /// 实现鼠标滚轮事件
        /// </summary>
        private void MedicalRecordItems_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            // The sender is expected to be a VirtualizingStackPanel. The preview event is marked
            // handled, and a copy is raised on the panel as the bubbling MouseWheel event, so the
            // wheel travels up to the panel's ancestors.
            VirtualizingStackPanel panel = sender as VirtualizingStackPanel;

            MouseWheelEventArgs wheel = new MouseWheelEventArgs(e.MouseDevice, e.Timestamp, e.Delta);
            wheel.RoutedEvent = MouseWheelEvent;
            wheel.Source = sender;
            e.Handled = true;
            panel.RaiseEvent(wheel);
        }
    }
}
