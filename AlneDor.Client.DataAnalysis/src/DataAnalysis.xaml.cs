/*
 * Shows reports in a single report viewer that the view model drives: the constructor hands three
 * ShowReportViewer overloads to the view model as delegates, so the view model decides when a
 * report appears and with what data. Each overload resets the viewer, picks the report file from
 * the first data source's name, loads data sources and parameters, and stores any subreport data
 * in _subDataSource for the SubreportProcessing handler before refreshing. The button handlers
 * export the loaded report to an Excel file, print it, and let the user pick locations through
 * FrmSelectLocation, writing the choice back to the view model.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using AlneDor.ViewModel.DataAnalysis;
using Microsoft.Reporting.WinForms;
using AlneDor.Reports;
using Microsoft.Win32;
using AlneDor.Client.Base;
using AlneDor.Model;
using AlneDor.Client.Base.BaseControl;

namespace AlneDor.Client.DataAnalysis
{
    /// <summary>
    /// DataAnalysis.xaml 的交互逻辑--
    /// </summary>
    public partial class DataAnalysis : UserControl
    {

        /// <summary>
        /// 视图模型
        /// </summary>
        DataAnalysisViewModel _viewModel;
        /// <summary>
        /// 子报表数据集
        /// </summary>
        List<ReportDataSource> _subDataSource = new List<ReportDataSource>();
        /// <summary>
        /// 通用报表构造函数
        /// </summary>
        public DataAnalysis()
        {
            InitializeComponent();
            _viewModel = new DataAnalysisViewModel();
            // Each delegate type matches exactly one ShowReportViewer overload, so the compiler
            // binds each view model hook to a different overload: one data source, a list of data
            // sources, or an index plus a list.
            _viewModel.ReportShow = new Action<ReportDataSource, List<ReportParameter>, IEnumerable>(ShowReportViewer);
            _viewModel.ReportShow1 = new Action<List<ReportDataSource>, List<ReportParameter>, IEnumerable>(ShowReportViewer);
            _viewModel.ReportShow3 = new Action<int, List<ReportDataSource>, List<ReportParameter>, IEnumerable>(ShowReportViewer);
            // The view model is built and wired before it becomes the DataContext, so bindings see
            // a view model whose report hooks are already set.
            this.DataContext = _viewModel;
        }
        /// <summary>
        /// 从配置文件中指定的ReportName属性初始化报表数据
        /// 提供相应数据集
        /// </summary>
        /// <param name="dataSourses">动态添加的数据集</param>
        /// <param name="reportParameters">动态添加的参数</param>
        /// <param name="detailDataSource">订阅该报表的事件的数据集</param>
        void ShowReportViewer(ReportDataSource dataSourse, List<ReportParameter> reportParameters, IEnumerable detailDataSource)
        {
            // SelectReportViewer resets by default, so the new report starts from the viewer's
            // default state rather than on top of the previous report's path and data.
            ReportViewer reportViewer = SelectReportViewer(_viewModel.MenuSelextIndex);
            if (reportViewer == null) return;
            if (dataSourse == null) return;
            // The report file is resolved by ReportHelper from the data source's name, so that
            // name has to match a report file.
            reportViewer.LocalReport.ReportPath = ReportHelper.GetReportFilePath(dataSourse.Name);
            reportViewer.LocalReport.DataSources.Clear();
            reportViewer.LocalReport.DataSources.Add(dataSourse);
            if (reportParameters != null)
            {
                // Parameters that the report does not accept raise an error that propagates to
                // the caller.
                reportViewer.LocalReport.SetParameters(reportParameters);
            }
            if (detailDataSource != null)
            {
                // The subreport handler reads this field when the report asks for subreport data,
                // so it must be set before RefreshReport below.
                _subDataSource = detailDataSource as List<ReportDataSource>;
                reportViewer.LocalReport.SubreportProcessing += LocalReport_SubreportProcessing;
            }
            ///显示模式及其参数
            reportViewer.SetDisplayMode(DisplayMode.PrintLayout);
            reportViewer.ZoomMode = ZoomMode.Percent;
            reportViewer.ZoomPercent = 100;
            reportViewer.RefreshReport();
        }

        /// <summary>
        /// 从配置文件中指定的ReportName属性初始化报表数据
        /// 提供相应数据集
        /// </summary>
        /// <param name="dataSourses">动态添加的数据集</param>
        /// <param name="reportParameters">动态添加的参数</param>
        /// <param name="detailDataSource">订阅该报表的事件的数据集</param>
        void ShowReportViewer(int index, List<ReportDataSource> dataSourse, List<ReportParameter> reportParameters, IEnumerable detailDataSource)
        {
            ReportViewer reportViewer = SelectReportViewer(index);
            if (reportViewer == null) return;
            // The list must hold at least one item, because the report file is chosen from the
            // first item's name.
            if (dataSourse != null)
            {
                // Only the first data source names the report file; every item, the first
                // included, is then added as a data source.
                reportViewer.LocalReport.ReportPath = ReportHelper.GetReportFilePath(dataSourse[0].Name);
                reportViewer.LocalReport.DataSources.Clear();
                foreach (ReportDataSource item in dataSourse)
                {
                    reportViewer.LocalReport.DataSources.Add(item);
                }
            }
            else
            {
                // With no list, a fixed report file is loaded with no data sources.
                reportViewer.LocalReport.ReportPath = ReportHelper.GetReportFilePath("ChargeFeezyAmountMain");
                reportViewer.LocalReport.DataSources.Clear();
            }
            if (reportParameters != null)
            {
                reportViewer.LocalReport.SetParameters(reportParameters);
            }
            if (detailDataSource != null)
            {
                // The same handler is used by all three overloads; it hands out whatever list was
                // stored most recently.
                _subDataSource = detailDataSource as List<ReportDataSource>;
                reportViewer.LocalReport.SubreportProcessing += LocalReport_SubreportProcessing;
            }
            /////显示模式及其参数
            reportViewer.SetDisplayMode(DisplayMode.PrintLayout);
            reportViewer.ZoomMode = ZoomMode.Percent;
            reportViewer.ZoomPercent = 100;
            reportViewer.RefreshReport();
        }

        /// <summary>
        /// 从配置文件中指定的ReportName属性初始化报表数据
        /// 重置之前的数据集
        /// 提供相应数据集
        /// </summary>
        /// <param name="dataSourses">动态添加的数据集</param>
        /// <param name="reportParameters">动态添加的参数</param>
        /// <param name="detailDataSource">订阅该报表的事件的数据集</param>
        void ShowReportViewer(List<ReportDataSource> dataSourse, List<ReportParameter> reportParameters, IEnumerable detailDataSource)
        {
            ReportViewer reportViewer = SelectReportViewer(_viewModel.MenuSelextIndex);
            if (reportViewer == null) return;
            if (dataSourse == null) return;
            // As in the index overload, the first item chooses the report file, so an empty list
            // fails here.
            reportViewer.LocalReport.ReportPath = ReportHelper.GetReportFilePath(dataSourse[0].Name);
            reportViewer.LocalReport.DataSources.Clear();
            foreach (ReportDataSource item in dataSourse)
            {
                reportViewer.LocalReport.DataSources.Add(item);
            }
            if (reportParameters != null)
            {
                try
                {
                    reportViewer.LocalReport.SetParameters(reportParameters);
                }
                catch (Exception ex)
                {
                    // As in the other overloads, a parameter error propagates to the caller here
                    // instead of being swallowed.
                    throw ex;
                }
            }
            if (detailDataSource != null)
            {
                _subDataSource = detailDataSource as List<ReportDataSource>;
                reportViewer.LocalReport.SubreportProcessing += LocalReport_SubreportProcessing;
            }
            ///显示模式及其参数
            reportViewer.SetDisplayMode(DisplayMode.PrintLayout);
            reportViewer.ZoomMode = ZoomMode.Percent;
            reportViewer.ZoomPercent = 100;
            reportViewer.RefreshReport();
        }
        /// <summary>
        /// 获取报表控件，可选择是否重置
        /// </summary>
        /// <param name="index"></param>
        /// <param name="isReset"></param>
        /// <returns></returns>
        ReportViewer SelectReportViewer(int index, bool isReset = true)
        {
            // The index argument plays no part in the choice; the method always returns the one
            // viewer named reportViewer in the XAML.
            if (isReset) reportViewer.Reset();
            return reportViewer;
        }

        /// <summary>
        /// 为打印报表中的子报表提供数据集头联入
        /// 将所有子报表的数据集添加到主报表的加载报表的加载数据事件参数(e.DataSources)中
        /// 添加前先执行_viewer.Reset()
        /// </summary>
        /// <param name="sender">响应对象（报表）</param>
        /// <param name="e">子报表参数</param>
        void LocalReport_SubreportProcessing(object sender, SubreportProcessingEventArgs e)
        {
            // Every stored data source is offered to each subreport, whichever subreport raised
            // the event.
            foreach (ReportDataSource item in _subDataSource)
            {
                e.DataSources.Add(item);
            }
        }

        /// <summary>
        /// 回车键查询诊疗卡或病历号
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txtCardNo_KeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            SearchPatientTextBox txt = sender as SearchPatientTextBox;
            if (txt.IsTextEmpty() && (e.Key == Key.Back || e.Key == Key.Delete))
            {
            }
        }
        /// <summary>
        /// 导出EXCEL
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnExport_Click(object sender, RoutedEventArgs e)
        {
            string[] streamids;
            string mimeType;
            string encoding;
            string filenameExtension;
            Warning[] warnings;
            // Passing false skips the reset, so the export reads the report that is currently
            // loaded instead of clearing it.
            var reportViewer = SelectReportViewer(_viewModel.MenuSelextIndex, false);
            // Nothing is exported when no report has been loaded yet.
            if (reportViewer == null || reportViewer.LocalReport.DataSources == null
              || reportViewer.LocalReport.DataSources.Count == 0)
                return;
            string timeStamp = GetTimeStamp();
            //导出XLS数据明细表
            SaveFileDialog dlg = new Microsoft.Win32.SaveFileDialog();
            dlg.Filter = "Excel|*.xls";
            dlg.RestoreDirectory = true;
            dlg.AddExtension = true;
            dlg.OverwritePrompt = true;
            dlg.CheckPathExists = true;
            // The file name defaults to the current time, so repeated exports get distinct
            // suggested names.
            dlg.FileName = timeStamp;
            var dataSource = reportViewer.LocalReport.DataSources[0].Value;
            // Rendering to the Excel format happens before the dialog opens, so the bytes reflect
            // the report as it was when the button was clicked.
            byte[] bytes = reportViewer.LocalReport.Render(
                "Excel", null, out mimeType, out encoding, out filenameExtension,
                out streamids, out warnings);

            // ShowDialog returns a nullable bool; a cancelled dialog gives false and nothing is
            // written.
            if (dlg.ShowDialog().Value)
            {
                string path1 = dlg.FileName;
                reportViewer.LocalReport.ListRenderingExtensions();
                // FileMode.Create replaces an existing file; the dialog's OverwritePrompt has
                // already asked the user to confirm that.
                using (System.IO.FileStream fs = new System.IO.FileStream(path1, System.IO.FileMode.Create))
                    fs.Write(bytes, 0, bytes.Length);

                if (FrmMessageBox.ShowDialog("成功导出Excel文件！\r\n" + path1 + "\r\n要现在打开文件吗？", "系统提示") == true)
                {
                    // Starting a process on a file path opens the file with the program associated
                    // with its extension.
                    System.Diagnostics.Process.Start(path1);
                }
            }
        }
        /// <summary>
        /// 得到文件名
        /// </summary>
        /// <returns></returns>
        private string GetTimeStamp()
        {
            string str = string.Empty;
            DateTime dt = System.DateTime.Now;
            // The stamp has the form yyyyMMddHHmmss: every part after the year is padded to two
            // digits, so month 3 becomes 03 and second 7 becomes 07.
            str += dt.Year.ToString() + dt.Month.ToString("00") + dt.Day.ToString("00")
                + dt.Hour.ToString("00") + dt.Minute.ToString("00") + dt.Second.ToString("00");
            return str;
        }

        /// <summary>
        /// 打印
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Print_Click(object sender, RoutedEventArgs e)
        {
            // This prints whatever the viewer currently shows, without reloading or resetting it.
            this.reportViewer.PrintDialog();
        }
        /// <summary>
        /// 切换选项卡
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TabControl_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // SelectionChanged bubbles up from inner selectors such as combo boxes and lists
            // inside the tabs; marking those handled here keeps them from reaching outer handlers
            // as if the tab had changed.
            if (!(e.Source is TabControl))
            {
                e.Handled = true;
            }
        }


        private void Select_Click(object sender, RoutedEventArgs e)
        {
            // The dialog gets the view model's current location list, so it can show what is
            // already selected.
            FrmSelectLocation frmselect = new FrmSelectLocation(_viewModel.MedicalSearch.LstLocation);
            // The list is replaced only when the dialog was confirmed and its Tag holds a location
            // list; cancelling leaves the view model unchanged.
            if (frmselect.ShowDialog() == true)
            {
                if (frmselect.Tag is List<BsLocation>)
                {
                    _viewModel.MedicalSearch.LstLocation = frmselect.Tag as List<BsLocation>;
                }
            }

        }

        private void ExportButton_Click(object sender, RoutedEventArgs e)
        {
        }

        private void itemControl_KeyUp(object sender, KeyEventArgs e)
        {

        }

        private void btnBack_Click(object sender, RoutedEventArgs e)
        {
        }
    }
}
