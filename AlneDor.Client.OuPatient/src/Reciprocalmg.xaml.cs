/*
 * Hosts the outpatient follow-up management screen and routes its clicks to a
 * NewReciprocalViewModel that it creates and sets as the data context. A second constructor builds
 * the same control with a stripped-down, full-width layout for entering a new follow-up. Closing a
 * follow-up tab is gated by a permission check and a confirmation before the record is deleted.
 * The visit-service button swaps a FrmVisitServiceTable into the LayoutRootContent area.
 * Mouse-wheel input on the inner panels is re-raised as a bubbling event.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.ComponentModel;
using AlneDor.ViewModel.OuPatient;

namespace AlneDor.Client.OuPatient
{
    /// <summary>
    /// 门诊回访管理界面
    /// </summary>
    public partial class Reciprocalmg : UserControl
    {
        /// <summary>
        /// Shared by every handler below; it stays null when the control is built in design mode.
        /// </summary>
        private NewReciprocalViewModel _ViewModel;

        public Reciprocalmg()
        {
            InitializeComponent();

            // Returning here skips creating the view model, so the designer renders the layout
            // with no data context.
            if (DesignerProperties.GetIsInDesignMode(this)) return;  // 判断是否处于设计界面

            _ViewModel = new NewReciprocalViewModel();
            this.DataContext = _ViewModel;
        }

        #region 构造函数打开新增患者回访界面
        public Reciprocalmg(string str)
        {
            // Only this exact string does anything; any other value returns without loading the
            // XAML or creating a view model.
            if (str == "OpenNewFollow")
            {
                InitializeComponent();

                if (DesignerProperties.GetIsInDesignMode(this)) return;  // 判断是否处于设计界面

                _ViewModel = new NewReciprocalViewModel();
                this.DataContext = _ViewModel;
                // Removes the outer margin and rounded corners, collapses the list grid, lets
                // column 0 shrink to its content with no minimum and gives column 1 all remaining
                // width.
                gridBackground2.Margin = new Thickness(0);
                borderContent.CornerRadius = new CornerRadius(0);
                border2.CornerRadius = new CornerRadius(0);
                gridConent.ColumnDefinitions[0].Width = GridLength.Auto;
                gridConent.ColumnDefinitions[0].MinWidth = 0;
                gridConent.ColumnDefinitions[1].Width = new GridLength(1, GridUnitType.Star);
                grdList.Visibility = Visibility.Collapsed;
            }
        }
        #endregion

        #region 事件
        private void btnBack_Click(object sender, RoutedEventArgs e)
        {
            // The control removes itself only when its direct parent is a Panel; otherwise the
            // click does nothing.
            if (this.Parent is Panel)
            {
                (this.Parent as Panel).Children.Remove(this);
            }
        }

        /// <summary>
        /// 关闭子项回访记录
        /// </summary>
        private void tabControl_TabItemClosing(object sender, Toolkit.TabItemCancelEventArgs e)
        {
            // The permission check runs before anything else, and cancelling keeps the tab open.
            if (!_ViewModel.IsCanAccessThisModule("前台咨询", "回访管理", "删除/作废"))
            {
                Toolkit.MessageBox.Show("你没有相关的权限,请与系统管理员联系！", "系统提示");
                e.Cancel = true;
                return;
            }
            if (e.TabItem.Content is FollowPatientEx)
            {
                FollowPatientEx followPatiententEx = e.TabItem.Content as FollowPatientEx;
                // Only saved records (ID above 0) ask for confirmation and are deleted; other tabs
                // close without either step.
                if (followPatiententEx.FollowPatientInfo.ID > 0)
                {
                    if (Client.Base.FrmMessageBox.ShowDialog(string.Format("您确定要删除病人【{0}】" + Environment.NewLine +
                                                                "【{1}】的回访记录？", followPatiententEx.FollowPatientInfo.PatientName, followPatiententEx.FollowPatientInfo.FollowTime.ToString("yyyy-MM-dd")),
                                                                 "系统提示") == true)
                    {
                        // e.Cancel stays false, so the tab closes after the delete command runs.
                        _ViewModel.DeleteFollowPatientCommand.Execute(followPatiententEx.FollowPatientInfo);
                    }
                    else
                    {
                        // The user declined, so the tab and its record stay.
                        e.Cancel = true;
                    }
                }
            }
        }

        private void tabPage_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Selection changes from the inner list boxes bubble up to here too; handling only a
            // TabControl source keeps the resets below from re-entering this branch.
            if (e.Source is TabControl)
            {
                // Entering tab 0 clears the follow-up list selection and entering tab 1 clears the
                // medical-record list selection, but only when that list has items.
                if (tabPage.SelectedIndex == 0)
                {
                    if (lbFollowPatient.HasItems)
                        lbFollowPatient.SelectedIndex = -1;
                }
                else if (tabPage.SelectedIndex == 1)
                {
                    if (lbMedicalRecord.HasItems)
                        lbMedicalRecord.SelectedIndex = -1;
                }
            }
        }
        #endregion

        private void BtnVisitService_Click(object sender, RoutedEventArgs e)
        {
            // The visit table needs a patient ID, so nothing opens without a current patient.
            if (_ViewModel.CurrentPatient == null)
            {
                Client.Base.FrmMessageRemind.Show("请先选择病人！");
                return;
            }
            // Clearing first leaves a single visit-service table in the content area.
            LayoutRootContent.Children.Clear();
            FrmVisitServiceTable frmVT = new FrmVisitServiceTable(_ViewModel.CurrentPatient.ID);
            LayoutRootContent.Children.Add(frmVT);
        }

        /// <summary>
        /// 取得在该界面中的鼠标滚动事件流
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void VirtualizingStackPanel_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            VirtualizingStackPanel stackPanel = sender as VirtualizingStackPanel;
            // The copy keeps the original device, timestamp and delta but is typed as the bubbling
            // MouseWheelEvent.
            MouseWheelEventArgs newEv = new MouseWheelEventArgs(e.MouseDevice, e.Timestamp, e.Delta);
            newEv.RoutedEvent = MouseWheelEvent;
            newEv.Source = sender;
            // Marking the preview handled stops the panel's own wheel handling; raising the copy
            // from the panel lets ancestors receive the scroll instead.
            e.Handled = true;
            stackPanel.RaiseEvent(newEv);
        }
    }
}
