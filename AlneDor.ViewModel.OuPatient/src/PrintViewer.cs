using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Forms.Integration;
using AlneDor.Reports;
using Microsoft.Reporting.WinForms;

namespace AlneDor.ViewModel.OuPatient
{
    /// <summary>
    /// 报表预览窗口：主报表数据源与参数，子报表数据取自 subData
    /// </summary>
    public class PrintViewer : Window
    {
        public PrintViewer(string reportName, List<ReportDataSource> dataSources, List<ReportParameter> parameters, IEnumerable subData)
        {
            Title = "报表预览 - " + reportName;
            WindowStartupLocation = WindowStartupLocation.CenterScreen;
            ReportViewer viewer = new ReportViewer();
            viewer.LocalReport.ReportPath = ReportHelper.GetReportFilePath(reportName);
            if (dataSources != null)
                foreach (ReportDataSource item in dataSources)
                    viewer.LocalReport.DataSources.Add(item);
            if (subData != null)
                viewer.LocalReport.SubreportProcessing += (s, e) => e.DataSources.Add(new ReportDataSource(reportName, subData));
            if (parameters != null && parameters.Count > 0)
                viewer.LocalReport.SetParameters(parameters);
            viewer.RefreshReport();
            Content = new WindowsFormsHost { Child = viewer };
        }
    }
}
