/*
 * Code-behind for a WPF user control that searches patients across several tabs, each with its own
 * set of filter controls. The view model comes from ViewModelManager.Instance and is bound as
 * DataContext, so the data bindings and these handlers work on the same object. Switching tabs
 * shows or hides filters and then calls the matching "by time" checkbox handler directly, so the
 * date-range fields and the view model's SearchSendTime and SearchEndSendTime are set the same way
 * as a user click would set them. Export hands the current tab's grid to vm.ExportCommand. Whether
 * the recycle buttons show depends on the IsDisplayRecycle system setting.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using AlneDor.ViewModel.OuPatient;
using AlneDor.Client.Base;

using System.Net.Mail;
using AlneDor.Toolkit;
using Microsoft.Reporting.WinForms;
using System.Windows.Forms.Integration;
using AlneDor.Client.Base.BaseControl;
using AlneDor.Model.Custom;

using AlneDor.WebInterface;

namespace AlneDor.Client.OuPatient
{
    /// <summary>
    /// 患者基本信息界面
    /// </summary>
    public partial class FrmPatientQuery : UserControl
    {
        /// <summary>
        /// The view model is taken from ViewModelManager.Instance, not created here; the handlers
        /// below write the search dates straight into it and read SubTabIndex from it.
        /// </summary>
        FrmPatientQueryViewModel vm;
        public FrmPatientQuery()
        {
            InitializeComponent();
            vm = ViewModelManager.Instance.FrmPatientQueryViewModel;
            this.DataContext = vm;

            // String != is an exact, case-sensitive comparison, so only the value "true" keeps the
            // buttons; "True", an empty value or anything else hides both.
            if (AlneDor.Config.Common.Utils.GetSystemSettingEx("IsDisplayRecycle") != "true")
            {
                btnDelect.Visibility = Visibility.Collapsed;
                btn_Delect.Visibility = Visibility.Collapsed;
            }
            
        }
        /// <summary>
        /// Detaches this control only when its parent is a Panel; with any other parent the click
        /// does nothing.
        /// </summary>
        private void BorderBack_Click(object sender, RoutedEventArgs e)
        {
            if (this.Parent is Panel)
            {
                (this.Parent as Panel).Children.Remove(this);
            }
        }
        private void btnFrmBeforeHistory_Click_1(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Sets IsOpen to false on every Loaded event, so sptbxSearchName starts closed each time
        /// the control is loaded.
        /// </summary>
        private void uControl_Loaded(object sender, RoutedEventArgs e)
        {
            sptbxSearchName.IsOpen = false;
        }
        private void btnPatientAllInfo_Click(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// The sender must be a DataGridRow for anything to happen; the row must be selected and
        /// dgQuery2 must have a selection before LayoutRootContent is cleared and a new Newarchives
        /// is put in its place.
        /// </summary>
        private void dgQuery2_PreviewMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            DataGridRow row = sender as DataGridRow;
            if (row != null && row.IsSelected)
            {
                if (dgQuery2.SelectedItem == null) return;
                LayoutRootContent.Children.Clear();
                LayoutRootContent.Children.Add(new Newarchives());
            }
        }

        private void TabControl_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // SelectionChanged is a bubbling routed event, so selection changes inside ComboBoxes
            // or DataGrids would also reach here; this check skips those so the filter layout is
            // not rebuilt.
            if (e.Source is TabControl)
            {
                TabControl tab = sender as TabControl;
                // These shared settings are reset on every tab switch; the tab 2 branch may
                // disable btnPatientAllInfo and the last branch hides the card and phone fields,
                // so both are undone here first.
                btnPatientAllInfo.IsEnabled = true;
                tbkCardNo.Visibility = Visibility.Visible;
                tbxCardNo.Visibility = Visibility.Visible;
                tbkTel.Visibility = Visibility.Visible;
                tbxTel.Visibility = Visibility.Visible;


                
                // Tab 0: with recycle display on, btnDelect shows and btn_Delect stays hidden; tab
                // 1 does the reverse.
                if (tab.SelectedIndex == 0)
                {
                    spFnBt.Visibility = Visibility.Visible;
                    if (AlneDor.Config.Common.Utils.GetSystemSettingEx("IsDisplayRecycle") != "true")
                    {
                        btnDelect.Visibility = Visibility.Collapsed;
                        btn_Delect.Visibility = Visibility.Collapsed;
                    }
                    else
                    {
                        btnDelect.Visibility = Visibility.Visible;
                        btn_Delect.Visibility = Visibility.Collapsed;
                    }
                    ckByTime1.Visibility = Visibility.Collapsed;
                    ckByTime.Visibility = Visibility.Visible;
                    ckByTime2.Visibility = Visibility.Collapsed;
                    tbkDoctor.Visibility = Visibility.Visible;
                    cbcDoctor.Visibility = Visibility.Visible;
                    tbkVisitType.Visibility = Visibility.Visible;
                    lstTbkVisitType.Visibility = Visibility.Visible;
                    btnExportcopy.Visibility = Visibility.Collapsed;
                    RecExportcopy.Visibility = Visibility.Collapsed;
                    // The handler ignores its arguments and reads ckByTime.IsChecked, so passing
                    // null is enough; the check state is left as it was, which restores the
                    // filters the user last chose.
                    ckByTime_Click(null, null);
                }
                else if (tab.SelectedIndex == 1)
                {
                    btnExportcopy.Visibility = Visibility.Collapsed;
                    RecExportcopy.Visibility = Visibility.Collapsed;
                    spFnBt.Visibility = Visibility.Visible;
                    if (AlneDor.Config.Common.Utils.GetSystemSettingEx("IsDisplayRecycle") != "true")
                    {
                        btnDelect.Visibility = Visibility.Collapsed;
                        btn_Delect.Visibility = Visibility.Collapsed;
                    }
                    else
                    {
                        btnDelect.Visibility = Visibility.Collapsed;
                        btn_Delect.Visibility = Visibility.Visible;
                    }
                    ckByTime1.Visibility = Visibility.Visible;
                    ckByTime.Visibility = Visibility.Collapsed;
                    ckByTime2.Visibility = Visibility.Collapsed;
                    tbkDoctor.Visibility = Visibility.Collapsed;
                    cbcDoctor.Visibility = Visibility.Collapsed;
                    tbkVisitType.Visibility = Visibility.Collapsed;
                    lstTbkVisitType.Visibility = Visibility.Collapsed;
                    tbkVisitStatus.Visibility = Visibility.Collapsed;
                    cbxVisitStatus.Visibility = Visibility.Collapsed;
                    // Unlike tab 0, tab 1 forces its checkbox on first, so it always opens with
                    // the date range, sex and age filters visible and the end date set to server
                    // time.
                    ckByTime1.IsChecked = true;
                    ckByTime1_Click(null, null);
                }
                else if (tab.SelectedIndex == 2)
                {
                    btnExportcopy.Visibility = Visibility.Collapsed;
                    RecExportcopy.Visibility = Visibility.Collapsed;

                    // SubTabIndex 1 shows the function buttons but disables btnPatientAllInfo; any
                    // other value hides the whole button panel.
                    if (vm.SubTabIndex == 1)
                    {
                        spFnBt.Visibility = Visibility.Visible;
                        btnPatientAllInfo.IsEnabled = false;
                    }
                    else
                        spFnBt.Visibility = Visibility.Collapsed;

                    tbkDoctor.Visibility = Visibility.Collapsed;
                    cbcDoctor.Visibility = Visibility.Collapsed;
                    tbkVisitType.Visibility = Visibility.Collapsed;
                    lstTbkVisitType.Visibility = Visibility.Collapsed;
                    ckByTime1.Visibility = Visibility.Collapsed;
                    ckByTime.Visibility = Visibility.Collapsed;
                    // Only the date checkbox ckByTime2 is offered here; sex, age and visit-status
                    // filters are hidden.
                    ckByTime2.Visibility = Visibility.Visible;
                    tbkSex.Visibility = Visibility.Collapsed;
                    cbxSex.Visibility = Visibility.Collapsed;
                    tbkAgeGroup.Visibility = Visibility.Collapsed;
                    spAgeGroup.Visibility = Visibility.Collapsed;
                    tbkVisitStatus.Visibility = Visibility.Collapsed;
                    cbxVisitStatus.Visibility = Visibility.Collapsed;
                    // ckByTime2 is not forced on, so the date fields follow its current state.
                    ckByTime2_Click(null, null);
                }
                else if (tab.SelectedIndex == 3)
                {
                    btnExportcopy.Visibility = Visibility.Collapsed;
                    RecExportcopy.Visibility = Visibility.Collapsed;
                    spFnBt.Visibility = Visibility.Collapsed;
                    tbkDoctor.Visibility = Visibility.Visible;
                    cbcDoctor.Visibility = Visibility.Visible;
                    tbkVisitType.Visibility = Visibility.Collapsed;
                    lstTbkVisitType.Visibility = Visibility.Collapsed;
                    ckByTime1.Visibility = Visibility.Collapsed;
                    ckByTime2.Visibility = Visibility.Collapsed;
                    ckByTime.Visibility = Visibility.Visible;
                    // Tab 3 reuses ckByTime but forces it on, so the date range, visit status,
                    // sex, visit type and age filters all show, including visit type, which was
                    // just hidden above.
                    ckByTime.IsChecked = true;
                    ckByTime_Click(null, null);
                }
                else
                {
                    // This branch covers tab 4 and any other index: the date range shows with no
                    // checkbox, and every other filter is hidden.
                    spFnBt.Visibility = Visibility.Collapsed;
                    btnExportcopy.Visibility = Visibility.Visible;
                    RecExportcopy.Visibility = Visibility.Visible;
                    tbkSendTime.Visibility = Visibility.Visible;
                    dpSendTime.Visibility = Visibility.Visible;
                    tbkEndSendTime.Visibility = Visibility.Visible;
                    dpEndSendTime.Visibility = Visibility.Visible;
                    ckByTime1.Visibility = Visibility.Collapsed;
                    ckByTime2.Visibility = Visibility.Collapsed;
                    ckByTime.Visibility = Visibility.Collapsed;
                    tbkDoctor.Visibility = Visibility.Collapsed;
                    cbcDoctor.Visibility = Visibility.Collapsed;
                    tbkVisitType.Visibility = Visibility.Collapsed;
                    lstTbkVisitType.Visibility = Visibility.Collapsed;
                    tbkVisitStatus.Visibility = Visibility.Collapsed;
                    cbxVisitStatus.Visibility = Visibility.Collapsed;
                    tbkSex.Visibility = Visibility.Collapsed;
                    cbxSex.Visibility = Visibility.Collapsed;
                    tbkAgeGroup.Visibility = Visibility.Collapsed;
                    spAgeGroup.Visibility = Visibility.Collapsed;
                    tbkVisitType.Visibility = Visibility.Collapsed;
                    lstTbkVisitType.Visibility = Visibility.Collapsed;
                    tbkCardNo.Visibility = Visibility.Collapsed;
                    tbxCardNo.Visibility = Visibility.Collapsed;
                    tbkTel.Visibility = Visibility.Collapsed;
                    tbxTel.Visibility = Visibility.Collapsed;
                    // Age bounds are reset to "0" and sex to index 0, so filters hidden on this
                    // tab do not keep values from an earlier tab.
                    tbxStartAge.Text = "0";
                    tbxEndAge.Text = "0";
                    cbxSex.SelectedIndex = 0;//初始化性别下拉框为--全部--
                    // The end date comes from the server's clock through DBClientService, not the
                    // local machine; a start date already set is kept, and only a missing start
                    // (null or MinValue) is filled with the same server time.
                    vm.SearchEndSendTime = AlneDor.Config.Service.DBClientService.GetServerTime();
                    if (vm.SearchSendTime == null || vm.SearchSendTime == DateTime.MinValue) vm.SearchSendTime = AlneDor.Config.Service.DBClientService.GetServerTime();
                }
            }
        }

        private void SubTabControl_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

        }

        /// <summary>
        /// When checked, the date range and the extra filters show. The end date is set to server
        /// time, and the start date is also set to server time only if it is unset, so a first use
        /// gives a range from now to now. When unchecked, the filters hide, age and sex go back to
        /// defaults and the start becomes DateTime.MinValue, which the checked branch treats as
        /// unset.
        /// </summary>
        private void ckByTime_Click(object sender, RoutedEventArgs e)
        {
            if (ckByTime.IsChecked == true)
            {
                tbkSendTime.Visibility = Visibility.Visible;
                dpSendTime.Visibility = Visibility.Visible;
                tbkEndSendTime.Visibility = Visibility.Visible;
                dpEndSendTime.Visibility = Visibility.Visible;
                tbkVisitStatus.Visibility = Visibility.Visible;
                cbxVisitStatus.Visibility = Visibility.Visible;
                tbkSex.Visibility = Visibility.Visible;
                cbxSex.Visibility = Visibility.Visible;
                tbkVisitType.Visibility = Visibility.Visible;
                lstTbkVisitType.Visibility = Visibility.Visible;
                tbkAgeGroup.Visibility = Visibility.Visible;
                spAgeGroup.Visibility = Visibility.Visible;

                vm.SearchEndSendTime = AlneDor.Config.Service.DBClientService.GetServerTime();
                if (vm.SearchSendTime == null || vm.SearchSendTime == DateTime.MinValue) vm.SearchSendTime = AlneDor.Config.Service.DBClientService.GetServerTime();
            }
            else if (ckByTime.IsChecked == false)
            {
                tbkSendTime.Visibility = Visibility.Collapsed;
                dpSendTime.Visibility = Visibility.Collapsed;
                tbkEndSendTime.Visibility = Visibility.Collapsed;
                dpEndSendTime.Visibility = Visibility.Collapsed;
                tbkVisitStatus.Visibility = Visibility.Collapsed;
                cbxVisitStatus.Visibility = Visibility.Collapsed;
                tbkSex.Visibility = Visibility.Collapsed;
                cbxSex.Visibility = Visibility.Collapsed;
                tbkAgeGroup.Visibility = Visibility.Collapsed;
                spAgeGroup.Visibility = Visibility.Collapsed;
                tbkVisitType.Visibility = Visibility.Collapsed;
                lstTbkVisitType.Visibility = Visibility.Collapsed;
                tbxStartAge.Text = "0";
                tbxEndAge.Text = "0";
                cbxSex.SelectedIndex = 0;//初始化性别下拉框为--全部--

                vm.SearchEndSendTime = AlneDor.Config.Service.DBClientService.GetServerTime();
                vm.SearchSendTime = DateTime.MinValue;
            }

        }

        /// <summary>
        /// Same pattern as ckByTime_Click for tab 1, but visit status and visit type are not
        /// touched because tab 1 hides them.
        /// </summary>
        private void ckByTime1_Click(object sender, RoutedEventArgs e)
        {
            if (ckByTime1.IsChecked == true)
            {
                tbkSendTime.Visibility = Visibility.Visible;
                dpSendTime.Visibility = Visibility.Visible;
                tbkEndSendTime.Visibility = Visibility.Visible;
                dpEndSendTime.Visibility = Visibility.Visible;
                tbkSex.Visibility = Visibility.Visible;
                cbxSex.Visibility = Visibility.Visible;
                tbkAgeGroup.Visibility = Visibility.Visible;
                spAgeGroup.Visibility = Visibility.Visible;
                vm.SearchEndSendTime = AlneDor.Config.Service.DBClientService.GetServerTime();
                if (vm.SearchSendTime == null || vm.SearchSendTime == DateTime.MinValue) vm.SearchSendTime = AlneDor.Config.Service.DBClientService.GetServerTime();
            }
            else if (ckByTime1.IsChecked == false)
            {
                tbkSendTime.Visibility = Visibility.Collapsed;
                dpSendTime.Visibility = Visibility.Collapsed;
                tbkEndSendTime.Visibility = Visibility.Collapsed;
                dpEndSendTime.Visibility = Visibility.Collapsed;
                tbkSex.Visibility = Visibility.Collapsed;
                cbxSex.Visibility = Visibility.Collapsed;
                tbkAgeGroup.Visibility = Visibility.Collapsed;
                spAgeGroup.Visibility = Visibility.Collapsed;
                tbxStartAge.Text = "0";
                tbxEndAge.Text = "0";
                cbxSex.SelectedIndex = 0;//初始化性别下拉框为--全部--
                vm.SearchEndSendTime = AlneDor.Config.Service.DBClientService.GetServerTime();
                vm.SearchSendTime = DateTime.MinValue;
            }

        }

        /// <summary>
        /// Tab 0 exports dgQuery, tab 1 dgQuery2, tab 2 dgQuery3 only when SubTabIndex is 1, and
        /// tab 4 dgQuery1; tab 3, tab 2 with another sub-tab, and any other index export nothing.
        /// The grid is passed as the command parameter.
        /// </summary>
        private void btnExport_Click(object sender, RoutedEventArgs e)
        {
            if (tabSearch.SelectedIndex == 0)
            {
                vm.ExportCommand.Execute(dgQuery);
            }
            else if (tabSearch.SelectedIndex == 1)
            {
                vm.ExportCommand.Execute(dgQuery2);
            }
            else if (tabSearch.SelectedIndex == 2 && vm.SubTabIndex == 1)
            {
                vm.ExportCommand.Execute(dgQuery3);
            }
            else if (tabSearch.SelectedIndex == 4)
            {
                vm.ExportCommand.Execute(dgQuery1);
            }
        }

        /// <summary>
        /// Date-only version for tab 2: it shows or hides the two date pickers and sets the start
        /// and end dates with the same rules as ckByTime_Click, leaving the other filters alone.
        /// </summary>
        private void ckByTime2_Click(object sender, RoutedEventArgs e)
        {
            if (ckByTime2.IsChecked == true)
            {
                tbkSendTime.Visibility = Visibility.Visible;
                dpSendTime.Visibility = Visibility.Visible;
                tbkEndSendTime.Visibility = Visibility.Visible;
                dpEndSendTime.Visibility = Visibility.Visible;
                vm.SearchEndSendTime = AlneDor.Config.Service.DBClientService.GetServerTime();
                if (vm.SearchSendTime == null || vm.SearchSendTime == DateTime.MinValue) vm.SearchSendTime = AlneDor.Config.Service.DBClientService.GetServerTime();
            }
            else
            {
                if (ckByTime2.IsChecked == false)
                {
                    tbkSendTime.Visibility = Visibility.Collapsed;
                    dpSendTime.Visibility = Visibility.Collapsed;
                    tbkEndSendTime.Visibility = Visibility.Collapsed;
                    dpEndSendTime.Visibility = Visibility.Collapsed;
                    vm.SearchEndSendTime = AlneDor.Config.Service.DBClientService.GetServerTime();
                    vm.SearchSendTime = DateTime.MinValue;
                }
            }
        }

        #region 兼容子项呈现的鼠标滚轮

        /// <summary>
        /// The sender is cast without a check, so this handler must only be attached to a
        /// VirtualizingStackPanel; with any other sender the cast gives null and RaiseEvent throws.
        /// </summary>
        private void VirtualizingStackPanel_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            VirtualizingStackPanel scrollViewer = sender as VirtualizingStackPanel;
            // Device, timestamp and Delta are copied, so the copy scrolls by the same amount; one
            // standard wheel notch of 120 stays 120.
            MouseWheelEventArgs arg = new MouseWheelEventArgs(e.MouseDevice, e.Timestamp, e.Delta);
            // The copy is raised as a bubbling MouseWheel event from the panel itself, so it
            // reaches the panel's ancestors as if the wheel had been turned over it.
            arg.RoutedEvent = MouseWheelEvent;
            arg.Source = sender;
            scrollViewer.RaiseEvent(arg);
            // Marking the preview event handled stops the original wheel event from going on, so
            // only the copy is processed.
            e.Handled = true;
        }
        #endregion
    }
}
