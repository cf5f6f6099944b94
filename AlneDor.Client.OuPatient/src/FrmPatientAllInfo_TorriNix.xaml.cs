/*
 * Opens a window with a patient's complete information, sized to the main window and owned by it.
 * It creates its own FrmPatientAllInfoViewModel_TorriNix for the given patient and uses it as the
 * data context. The back button calls the view model's Cleanup, drops the view model and closes
 * the window. Report preview and sub-report processing both draw on one shared sub-report data
 * source, and wheel events from the inner panel are passed on to its ancestors.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using AlneDor.ViewModel.OuPatient;
using AlneDor.Model.Custom;
using AlneDor.Client.Base;
using AlneDor.Model;
using AlneDor.Reports;
using Microsoft.Reporting.WinForms;

namespace AlneDor.Client.OuPatient
{
    /// <summary>
    /// FrmPatientAllInfo_TorriNix.xaml 的交互逻辑
    /// </summary>
    public partial class FrmPatientAllInfo_TorriNix : Window
    {
        private uspHisOuPatientQry _currentPatient;
        public uspHisOuPatientQry CurrentPatient
        {
            get { return _currentPatient; }
        }
        FrmPatientAllInfoViewModel_TorriNix vm;
        /// <summary>
        /// Holds the case history and report parameters for the preview; in the default pair both
        /// are null.
        /// </summary>
        KeyValuePair<ToothCaseHistory, List<ReportParameter>> kv = default(KeyValuePair<ToothCaseHistory, List<ReportParameter>>);
        //子报表数据源
        ReportDataSource subDataSource = new ReportDataSource();
        public FrmPatientAllInfo_TorriNix(uspHisOuPatientQry currentPatient)
        {
            InitializeComponent();
            // The width is the main window's width less 180 (1280 gives 1100), and the height
            // below keeps 130 back (900 gives 770). If the main window is no wider or taller than
            // the margin, 1024 by 768 is used instead.
            if (Application.Current.MainWindow.ActualWidth - 180 > 0) this.Width = Application.Current.MainWindow.ActualWidth - 180; else this.Width = 1024;
            if (Application.Current.MainWindow.ActualHeight - 130 > 0) this.Height = Application.Current.MainWindow.ActualHeight - 130; else this.Height = 768;
            this.Owner = Application.Current.MainWindow;
            this._currentPatient = currentPatient;
            vm = new FrmPatientAllInfoViewModel_TorriNix();
            vm.IsWindow = true;
            vm.CurrentPatient = CurrentPatient;
            this.DataContext = vm;
            this.Loaded += new RoutedEventHandler(FrmPatientAllInfo_Loaded);
            // The view model receives a callback into this window through action.
            vm.action = new Action(btnModify_Click);
        }

        private void FrmPatientAllInfo_Loaded(object sender, RoutedEventArgs e)
        {
        }

        private void FrmPatientAllInfo_Unloaded(object sender, RoutedEventArgs e)
        {
           
        }

        private void btnBack_Click(object sender, RoutedEventArgs e)
        {
            // Cleanup must run before the reference is set to null, because nothing can reach the
            // view model afterwards.
            vm.Cleanup();
            vm = null;
            this.Close();
        }


        #region ShowReportViewer

        private void ShowReportViewer(List<ToothCaseHistory> lstHistory, List<ReportParameter> reportParameters, ReportDataSource subDataSource)
        {

        }

        private void LocalReport_SubreportProcessing(object sender, SubreportProcessingEventArgs e)
        {
            e.DataSources.Add(subDataSource);
        }

        private void btnReportViewer_Click(object sender, RoutedEventArgs e)
        {
            // The preview runs only when both a case history and its parameters are present, and
            // the single history is placed in a one-item list.
            if (kv.Key != null && kv.Value != null)
            {
                List<ToothCaseHistory> lstHistory = new List<ToothCaseHistory>();
                lstHistory.Add(kv.Key);
                List<ReportDataSource> reportDataSource = new List<ReportDataSource>();
                reportDataSource.Add(subDataSource);
                ReportHelper.PrintPreview("ElereCord", lstHistory, reportDataSource, kv.Value);
            }
        }
        #endregion



        private void FrmPatientAllInfo_2_OnMouseDown(object sender, MouseButtonEventArgs e)
        {
            // The sender check restricts dragging to left-button presses that reach the window
            // itself, as DragMove requires.
            if (sender is Window && e.LeftButton == MouseButtonState.Pressed)
            {
                DragMove();
            }
        }

        void btnModify_Click(){
        }

        private void VirtualizingStackPanel_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            VirtualizingStackPanel virtualizingStackPanel = sender as VirtualizingStackPanel;
            MouseWheelEventArgs eventArg = new MouseWheelEventArgs(e.MouseDevice, e.Timestamp, e.Delta);
            eventArg.RoutedEvent = UIElement.MouseWheelEvent;
            eventArg.Source = sender;
            // Marking the preview event as handled keeps the panel's own children from taking the
            // wheel, while the re-raised bubbling event carries it to the panel's parents.
            e.Handled = true;
            virtualizingStackPanel.RaiseEvent(eventArg);
        }
    }
}
