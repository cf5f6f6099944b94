/*
 * Shows one outpatient's full information in an owned window sized from the main window, with a
 * view model as its data context. The view model calls back into the window through two delegates:
 * one puts an archive-editing control into the content area, and the other opens a modal record
 * window and then passes the chosen case history back to the view model. The window can be dragged
 * by its body. It previews a report from a stored record and parameter pair, and it hands one
 * shared data source to each sub-report.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using Microsoft.Reporting.WinForms;
using AlneDor.IServices.Common;
using AlneDor.Model;
using AlneDor.Model.Custom;
using AlneDor.Reports;
using AlneDor.Toolkit;
using AlneDor.ViewModel.OuPatient;
using AlneDor.Client.FrontDesk;
using AlneDor.Model.Parameter;


namespace AlneDor.Client.OuPatient
{
    /// <summary>
    /// 病人信息窗体2
    /// </summary>
    public partial class FrmPatientAllInfo_2 : Window
    {
        #region 字段



        private AlneDor.Model.Custom.uspHisOuPatientQry _currentPatient;

        /// <summary>
        /// Holds the record and its report parameters for preview. The default pair has a null key
        /// and value, so preview does nothing until both are set.
        /// </summary>
        private KeyValuePair<ToothCaseHistory, List<ReportParameter>> kv = new KeyValuePair<ToothCaseHistory, List<ReportParameter>>();
        /// <summary>
        /// One shared instance, passed both to preview and to every sub-report processing request.
        /// </summary>
        private ReportDataSource subDataSource = new ReportDataSource();
        FrmPatientAllInfoViewModel vm;
        #endregion

        #region 属性



        public uspHisOuPatientQry CurrentPatient
        {
            get { return _currentPatient; }
        }

        #endregion

        #region 构造函数

        public FrmPatientAllInfo_2(uspHisOuPatientQry currentPatient)
        {
            InitializeComponent();
            // Width is the main window's width minus 180 when that is positive, so 1200 gives
            // 1020; otherwise it falls back to 1024. Height follows the same rule with 130 and
            // 768.
            if (Application.Current.MainWindow.ActualWidth - 180 > 0)
                this.Width = Application.Current.MainWindow.ActualWidth - 180;
            else this.Width = 1024;

            if (Application.Current.MainWindow.ActualHeight - 130 > 0)
                this.Height = Application.Current.MainWindow.ActualHeight - 130;
            else this.Height = 768;

            // Setting the main window as owner keeps this window in front of it and closes it
            // along with the main window.
            this.Owner = Application.Current.MainWindow;
            _currentPatient = currentPatient;
            vm = new FrmPatientAllInfoViewModel();
            vm.IsWindow = true;
            vm.CurrentPatient = CurrentPatient;
            this.DataContext = vm;
            this.Loaded += new RoutedEventHandler(FrmPatientAllInfo_Loaded);
            // These delegates let the view model trigger window actions without holding the
            // window, so they must be set before the view model invokes them.
            vm.action = new Action(btnModify_Click);
            vm.action_1 = new Action<IdToothCaseHistory>(Modify_1);

        }

        private void FrmPatientAllInfo_Loaded(object sender, RoutedEventArgs e)
        {
        }



        private void FrmPatientAllInfo_Unloaded(object sender, RoutedEventArgs e)
        {

        }
        #endregion

        private void btnBack_Click(object sender, RoutedEventArgs e)
        {
            // The vm field is cleared before Close, so no code may use it after this point.
            vm.Cleanup();
            vm = null;
            this.Close();
        }

        private void ShowReportViewer(List<ToothCaseHistory> lstHistory, List<ReportParameter> reportParameters, ReportDataSource subDataSource)
        {
        }

        private void LocalReport_SubreportProcessing(object sender, SubreportProcessingEventArgs e)
        {

            // Every sub-report gets the same data source, whichever sub-report is requested.
            e.DataSources.Add(subDataSource);
        }

        private void btnReportViewer_Click(object sender, RoutedEventArgs e)
        {
            // Preview needs both the record and its parameters; if either is null the click does
            // nothing.
            if (kv.Key != null && kv.Value != null)
                ReportHelper.PrintPreview("ElereCord", new List<ToothCaseHistory> { kv.Key }, new List<ReportDataSource>{subDataSource}, kv.Value);
        }

        private void FrmPatientAllInfo_2_OnMouseDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove requires the left button to be down, so presses with other buttons are
            // ignored.
            if (sender is Window && e.LeftButton == MouseButtonState.Pressed)
            {
                this.DragMove();
            }
        }

        private void btnModify_Click()
        {
            // Only one content child is kept. An empty area gets a new control; otherwise only the
            // first child is checked, and if it is not already that control the area is cleared
            // and refilled, so repeated calls never stack copies.
            if (LayoutRootContent.Children.Count == 0)
            {
                LayoutRootContent.Children.Add(new Newarchives(false));
            }
            else
            {
                foreach (var item in LayoutRootContent.Children)
                {
                    if (item is Newarchives) return;
                    LayoutRootContent.Children.Clear();
                    LayoutRootContent.Children.Add(new Newarchives(false));
                    break;
                }


            }
        }

        private void Modify_1(IdToothCaseHistory currCase)
        {
            FrmElereCord_1 frmElereCord_1 = new FrmElereCord_1(vm.IsSimple); ;
            // Unlike the constructor, there is no fallback here; the size is the main window's
            // size minus 180 by 130, taken as it stands.
            frmElereCord_1.Width = Application.Current.MainWindow.ActualWidth - 180;
            frmElereCord_1.Height = Application.Current.MainWindow.ActualHeight - 130;
            // ShowDialog blocks until the record window closes, so the view model handles the case
            // only afterwards.
            frmElereCord_1.ShowDialog();
            vm.ToothCaseHistotyMouseDoubleClickExecute(currCase);
        }


        private void OpenNewBooking(Action action = null)
        {
            FrmElereCord_1 frmElereCord_1 = new FrmElereCord_1("OpenNewBooking"); ;
            // The optional action runs after the dialog is created but before it is shown.
            if (action != null)
            {
                action();
            }
            frmElereCord_1.ShowDialog();


        }

        private void VirtualizingStackPanel_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            VirtualizingStackPanel vsp = sender as VirtualizingStackPanel;
            // Raising a fresh MouseWheel event from the panel lets it bubble to the panel's
            // ancestors. The original event is marked handled, so the list scrolls once a notch.
            MouseWheelEventArgs newe = new MouseWheelEventArgs(e.MouseDevice, e.Timestamp, e.Delta);
            newe.RoutedEvent = MouseWheelEvent;
            newe.Source = sender;
            e.Handled = true;
            vsp.RaiseEvent(newe);
        }
    }
}
