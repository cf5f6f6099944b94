/*
 * Hosts the follow-up (回访) screen and hands its work to one NewReciprocalViewModel_VeldaLix, which
 * is also the DataContext for the XAML bindings. The handlers mostly forward user actions to
 * view-model commands, passing the DataGrid or record they act on. Tab closing is gated by a
 * module permission check and a confirmation prompt before a record is deleted. The string
 * constructor builds the same control with the list column collapsed, so the content area takes
 * the full width.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using AlneDor.ViewModel.FrontDesk;
using AlneDor.ViewModel.OuPatient;
using AlneDor.Model;
using AlneDor.Client.Base;
using AlneDor.MvvmFrame.Auxiliary;
using AlneDor.Utilities;
using AlneDor.Reports;
using Microsoft.Reporting.WinForms;
namespace AlneDor.Client.FrontDesk
{
    public partial class Reciprocalmg_VeldaLix : UserControl
    {
        /// <summary>
        /// Stays null in design mode, and also when the string constructor gets any other value, so
        /// handlers assume a normally built control.
        /// </summary>
        NewReciprocalViewModel_VeldaLix _ViewModel;


        public Reciprocalmg_VeldaLix()
        {
            InitializeComponent();
            // When we are in design mode do nothing...
            if (DesignerProperties.GetIsInDesignMode(this))
                return;

            _ViewModel = new NewReciprocalViewModel_VeldaLix();

            DataContext = _ViewModel; 
        }

        /// <summary>
        /// 随访记录创建
        /// </summary>
        /// <param name="str"></param>
        public Reciprocalmg_VeldaLix(string str)
        {
            // Only the exact text "OpenNewFollow" builds the control; any other value returns
            // before the XAML is loaded.
            if (str != "OpenNewFollow") return;
            InitializeComponent();
            // When we are in design mode do nothing...
            if (DesignerProperties.GetIsInDesignMode(this))
                return;

            _ViewModel = new NewReciprocalViewModel_VeldaLix();

            DataContext = _ViewModel;

            // Zero margin, square corners, an auto-sized first column and a star second column,
            // together with the collapsed list grid, let the content fill the whole control.
            gridBackground2.Margin = new Thickness(0);
            borderContent.CornerRadius = new CornerRadius(0);
            border2.CornerRadius = new CornerRadius(0);
            gridConent.ColumnDefinitions[0].Width = GridLength.Auto;
            gridConent.ColumnDefinitions[0].MinWidth = 0;
            gridConent.ColumnDefinitions[1].Width = new GridLength(1, GridUnitType.Star);
            grdList.Visibility = Visibility.Collapsed;
        }

        private void btnBack_Click(object sender, RoutedEventArgs e)
        {
            // 保存过回访时刷新首页的今日复诊
            _ViewModel.BtnRefreshTodayReturnVisitClickCommand.Execute(null);
            // If the parent isn't a Panel, the control stays in place even though the refresh has
            // already run.
            if (Parent is Panel)
            {
                (Parent as Panel).Children.Remove(this);
            }
        }


        private void tabControl_TabItemClosing(object sender, AlneDor.Toolkit.TabItemCancelEventArgs e)
        {
            // Without delete permission the tab is kept open and nothing is deleted.
            if (!ViewModelBase.IsCanAccessThisModule("前台咨询", "回访管理", "删除/作废"))
            {
                e.Cancel = true;
                return;
            }

            if (e.TabItem.Content  is FollowPatientEx)
            {
                FollowPatientEx t = e.TabItem.Content as FollowPatientEx;
                // Only saved records (ID above 0) are deleted after confirming; an unsaved tab
                // closes with no prompt.
                if (t.FollowPatientInfo.ID > 0)
                {
                    bool? flg = FrmMessageBox.ShowDialog(string.Format("您确定要删除患者【{0}】" + Environment.NewLine +
                                                                       "【{1}】的回访记录？", t.FollowPatientInfo.PatientName,
                                                                       t.FollowPatientInfo.FollowTime.ToString(
                                                                           "yyyy-MM-dd")), "系统提示");
                    // The dialog result is nullable; false or null both cancel the close, so the
                    // tab stays while its record is kept.
                    if (flg == true)
                    {
                        _ViewModel.DeleteFollowPatientCommand.Execute(t.FollowPatientInfo);
                    } else
                        e.Cancel = true;
                }
            }
            
        }

        /// <summary>
        /// 回访列表只有结束日期：选了之后按结束日期规则带上开始日期（绑定写回之后）
        /// </summary>
        private void endTimg_SelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {
            // Queued on the dispatcher so the command runs after the current selection-change
            // handling has finished.
            Dispatcher.BeginInvoke(new Action(() => _ViewModel.DtpEndDateSelectedDateChangedCommand.Execute(null)));
        }

        private void tabPage_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // SelectionChanged bubbles up from nested selectors such as the list box, so only
            // changes raised by a TabControl are handled.
            if (e.Source is TabControl)
            {
                if (tabPage.SelectedIndex == 0)
                {
                }
                else if (tabPage.SelectedIndex == 1)
                {
                    // Clears the selection on the second tab so that no medical record is left
                    // selected from earlier.
                    if(lbMedicalRecord.HasItems)
                    lbMedicalRecord.SelectedIndex = -1;               
                }
            }
        }        


        private void VirtualizingStackPanel_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            VirtualizingStackPanel vsp = sender as VirtualizingStackPanel;
            MouseWheelEventArgs eventArg = new MouseWheelEventArgs(e.MouseDevice, e.Timestamp, e.Delta);
            eventArg.RoutedEvent = UIElement.MouseWheelEvent;
            eventArg.Source = sender;
            // The original wheel event is marked handled and a copy with the same device,
            // timestamp and delta is raised from the panel, so it bubbles from the panel's
            // position instead.
            e.Handled = true;
            vsp.RaiseEvent(eventArg);
        }

        private void btnPrint_Click(object sender, RoutedEventArgs e)
        {
            // The grid on the current tab is what gets printed; at any other tab index nothing is
            // printed.
            if (tabPage.SelectedIndex == 0)
               _ViewModel.PrintReturnVisitCommand.Execute(dgWorkSheet);
            else if(tabPage.SelectedIndex == 1)
                _ViewModel.PrintReturnVisitCommand.Execute(dgWorkSheet2);
        }
    }
}
