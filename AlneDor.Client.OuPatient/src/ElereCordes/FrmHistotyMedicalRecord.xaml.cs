/*
 * Shows one case-history report in an embedded ReportViewer and prints it on request. The shared
 * view model drives the control through two callbacks set in the constructor: ShowReportViewer
 * renders rows with parameters and a subreport source, and action detaches the control. Each
 * render keeps the first row, the parameters and the subreport source in fields, and the print
 * button reuses them, so printing does nothing until a render with at least one row has run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media.Animation;
using AlneDor.ViewModel.OuPatient;
using AlneDor.Reports;
using Microsoft.Reporting.WinForms;
using AlneDor.Client.Base;
using AlneDor.Model;
using AlneDor.Config;
using AlneDor.Config.Service;

namespace AlneDor.Client.OuPatient.ElereCordes
{
    public partial class FrmHistotyMedicalRecord : UserControl
    {
        private FrmHistotyMedicalRecordViewModel _HMRViewModel;

        /// <summary>
        /// Its default has a null key and a null value, which is what keeps printing off before the
        /// first render.
        /// </summary>
        private KeyValuePair<ToothCaseHistory, List<ReportParameter>> kv = new KeyValuePair<ToothCaseHistory, List<ReportParameter>>();
        /// <summary>
        /// subreportview的子报表datasource
        /// </summary>
        private ReportDataSource subDataSource = new ReportDataSource();

        public FrmHistotyMedicalRecord()
        {
            InitializeComponent();
            // The view model comes from the shared manager, so the callbacks assigned below point
            // at the newest instance of this control.
            _HMRViewModel = ViewModelManager.Instance.FrmHistotyMedicalRecordViewModel;
            _HMRViewModel.ShowReportViewer = ShowReportViewer;
            this.DataContext = _HMRViewModel;
            _HMRViewModel.action = Modify;
        }

        /* Action*/
        private void Modify()
        {
            if (this.Parent is Panel)
            {
                (this.Parent as Panel).Children.Remove(this);
            }
        }
        /// <summary>
        /// 返回按钮
        /// </summary>
        private void btnBack_Click(object sender, RoutedEventArgs e)
        {
            if (this.Parent is Panel)
            {
                (this.Parent as Panel).Children.Remove(this);
            }
        }

        private void ShowReportViewer(List<ToothCaseHistory> lstHistory, List<ReportParameter> reportParameters, ReportDataSource subDataSource)
        {

            // Only the first row is kept for printing, although the preview binds the whole list;
            // an empty list leaves a null key and printing stays off.
            kv = new KeyValuePair<ToothCaseHistory, List<ReportParameter>>(lstHistory.FirstOrDefault(), reportParameters);
            this.subDataSource = subDataSource;
            string strFile = "ElereCord";


            // The same name is both the data source name and the report file key, so it has to
            // match the dataset name inside that report definition.
            ReportDataSource dataSource = new ReportDataSource(strFile, lstHistory);
            reportViewer.ZoomMode = ZoomMode.FullPage;
            reportViewer.LocalReport.ReportPath = ReportHelper.GetReportFilePath(strFile);
            // The handler is detached before it is added, so repeated previews keep a single
            // attachment and each subreport run adds the data source once.
            reportViewer.LocalReport.SubreportProcessing -= LocalReport_SubreportProcessing;
            reportViewer.LocalReport.SubreportProcessing += LocalReport_SubreportProcessing;

            reportViewer.LocalReport.SetParameters(kv.Value);
            // Clearing first keeps the data source from an earlier preview from sitting beside the
            // new one.
            reportViewer.LocalReport.DataSources.Clear();
            reportViewer.LocalReport.DataSources.Add(dataSource);
            reportViewer.RefreshReport();
        }

        private void LocalReport_SubreportProcessing(object sender, SubreportProcessingEventArgs e)
        {
            // Every subreport instance gets the source stored by the latest render.
            e.DataSources.Add(subDataSource);
        }

        /// <summary>
        /// 打印按钮
        /// </summary>
        private void btnReportViewer_Click(object sender, RoutedEventArgs e)
        {
            if (kv.Key != null && kv.Value != null)
            {
                List<ToothCaseHistory> historys = new List<ToothCaseHistory>();
                historys.Add(kv.Key);
                List<ReportDataSource> subDataSources = new List<ReportDataSource>();
                subDataSources.Add(this.subDataSource);
                // Rebuilds one-element lists from the stored state to fit the helper's list
                // parameters.
                ReportHelper.PrintPreview("ElereCord", historys, subDataSources, kv.Value);
            }
        }

    }
}
