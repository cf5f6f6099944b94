/*
 * Hosts the patient full-information view. It binds to a view model taken from ViewModelManager
 * and gives that view model three delegates, so its commands can show the archive editor, open the
 * case-record window, or open that window for a new booking. Printing keeps state between calls:
 * ShowReportViewer stores the first case history, its report parameters and a subreport source,
 * and the print button and subreport event read them later.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Reporting.WinForms;
using AlneDor.Client.Base;
using AlneDor.Model;
using AlneDor.Reports;
using AlneDor.ViewModel.OuPatient;
using AlneDor.Client.FrontDesk;
using AlneDor.Model.Parameter;

namespace AlneDor.Client.OuPatient
{
    /// <summary>
    /// 患者全息视图
    /// </summary>
    public partial class FrmPatientAllInfo : UserControl
    {
        public FrmPatientAllInfo()
        {
            InitializeComponent();
            this.vm = ViewModelManager.Instance.FrmPatientAllInfoViewModel;
            this.DataContext = vm;
            this.Loaded += new RoutedEventHandler(FrmPatientAllInfo_Loaded);
            // The view model calls back into this control through these delegates: action shows
            // the archive editor, action_1 opens a case record, and OpenNewBookingAction opens a
            // booking window.
            vm.action = new Action(Modify);
            vm.action_1 = new Action<IdToothCaseHistory>(Modify_1);
            vm.OpenNewBookingAction = new Action<Action>(OpenNewBooking);
        }
        FrmPatientAllInfoViewModel vm = null;

        void FrmPatientAllInfo_Loaded(object sender, RoutedEventArgs e)
        {
           
        }
        void FrmPatientAllInfo_Unloaded(object sender, RoutedEventArgs e)
        {
            
        }

        #region 后退按钮
        private void btnBack_Click(object sender, RoutedEventArgs e)
        {
            // If the parent is not a Panel, the button does nothing, because only a Panel offers a
            // Children collection to remove this control from.
            if (this.Parent is Panel)
            {
                (this.Parent as Panel).Children.Remove(this);
            }
        }
        #endregion

       

        #region 牙齿病例历史记录子报表打印
        /// <summary>
        /// 子报表打印
        /// </summary>
        /// <param name="lstHistory">子报表集</param>
        /// <param name="reportParameters">子报表参数集</param>
        /// <param name="subDataSource"></param>
        private void ShowReportViewer(List<ToothCaseHistory> lstHistory,
            List<ReportParameter> reportParameters, ReportDataSource subDataSource)
        {
            // Only the first history is kept. An empty list leaves Key null, which makes the print
            // button do nothing.
            kv = new KeyValuePair<ToothCaseHistory, List<ReportParameter>>(lstHistory.FirstOrDefault(), reportParameters);
            this.subDataSource = subDataSource;
            //添加数据源
            string reportDataSourceName = "ElereCord";
            var subToothCaseRecord = new ReportDataSource(reportDataSourceName, lstHistory);

        }

        private void LocalReport_SubreportProcessing(object sender, SubreportProcessingEventArgs e)
        {
            // Every subreport gets the same stored source, whichever subreport raised the event.
            e.DataSources.Add(subDataSource);
        }

        /// <summary>
        /// The default value has a null Key and Value, so printing is skipped until
        /// ShowReportViewer has run.
        /// </summary>
        KeyValuePair<ToothCaseHistory, List<ReportParameter>> kv;
        ReportDataSource subDataSource = new ReportDataSource();
        /// <summary>
        /// 按钮打印
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnReportViewer_Click(object sender, RoutedEventArgs e)
        {
            if (kv.Key != null && kv.Value != null)
            {
                List<ToothCaseHistory> lstHistory = new List<ToothCaseHistory>();
                lstHistory.Add(kv.Key);
                List<ReportDataSource> subDataSources = new List<ReportDataSource>();
                subDataSources.Add(subDataSource);
                // The preview gets a one-item list with the stored case, the saved subreport
                // source and the saved parameters.
                ReportHelper.PrintPreview("ElereCord", lstHistory, subDataSources, kv.Value);
            }
        }
      
        #endregion

        #region
        void Modify()
        {
            if (LayoutRootContent.Children.Count == 0)
            {
                Newarchives archivesList = new Newarchives();
                LayoutRootContent.Children.Add(archivesList);
            }
            else
            {
                // Only the first child is checked. If it is already a Newarchives, the view is
                // left as it is; otherwise all children are replaced.
                foreach (var item in LayoutRootContent.Children)
                {
                    if (item is Newarchives)
                        return;
                    else
                    {
                        LayoutRootContent.Children.Clear();
                        Newarchives archivesList = new Newarchives();
                        LayoutRootContent.Children.Add(archivesList);
                        // The break right after Clear is needed, because continuing the foreach
                        // over the changed collection would throw.
                        break;
                    }
                }
            }
        }
        void Modify_1(IdToothCaseHistory currCase)
        {
            FrmElereCord_1 w = new FrmElereCord_1(vm.IsSimple);
            // ShowDialog blocks, so the case is passed back to the view model only after the
            // record window closes.
            w.ShowDialog();
            vm.ToothCaseHistotyMouseDoubleClickExecute(currCase);
        }
        #endregion

        private void OpenNewBooking(Action action = null)
        {
            FrmElereCord_1 w = new FrmElereCord_1("OpenNewBooking");
            // The callback runs after the window is built but before it is shown modally.
            if (action != null)
            {
                action();
            }
            w.ShowDialog();
        }
    }
}
