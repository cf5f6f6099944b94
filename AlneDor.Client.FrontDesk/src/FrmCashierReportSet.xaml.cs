/*
 * Previews and sets up printing for local RDLC reports. The view model receives ShowReportViewer
 * as a callback and calls it with a main data source, parameters and optional subreport sources.
 * SetPrintTemplateInfo loads the report file named after the main source and stores the subreport
 * sources for the SubreportProcessing handler. It then applies the parameters and picks the
 * printer and page size from the view model's Device. After that the viewer refreshes in print
 * layout at 100%. Printer-related failures show setup guidance; any other exception propagates.
 */
using System.Windows;
using System.Windows.Controls;
using AlneDor.Reports;
using AlneDor.ViewModel.FrontDesk;
using Microsoft.Reporting.WinForms;
using System.Collections.Generic;
using System;
using System.Linq;
using System.Drawing.Printing;
using PrintDocument = System.Drawing.Printing.PrintDocument;

namespace AlneDor.Client.FrontDesk
{
    public partial class FrmCashierReportSet : UserControl
    {
        private FrmCashierReportSetViewModel _frmCashierReportSetViewModel;

        //收据打印子报表时用的数据集临时存储
        List<ReportDataSource> subDataSource = new List<ReportDataSource>();

        public FrmCashierReportSet()
        {
            InitializeComponent();
            _frmCashierReportSetViewModel = new FrmCashierReportSetViewModel();
            // The view model drives rendering through this delegate, so it has to be set before
            // the view model first asks for a report.
            _frmCashierReportSetViewModel.ShowReportViewer = ShowReportViewer;
            this.DataContext = _frmCashierReportSetViewModel;
        }

        private void btnBack_Click(object sender, RoutedEventArgs e)
        {
            // In both cases a control held by a Panel ends up removed. When the check returns
            // false it is removed here and Parent becomes null; otherwise the second block removes
            // it.
            if (!_frmCashierReportSetViewModel.CheckBeforeReturnParentWindow())
            {
                if (this.Parent is System.Windows.Controls.Panel)
                {
                    (this.Parent as System.Windows.Controls.Panel).Children.Remove(this);
                }
            }//释放窗体资源并关闭窗体
            if (this.Parent is Panel)
            {
                (this.Parent as Panel).Children.Remove(this);
            }
        }

        /// <summary>
        /// 设置报表的打印纸张
        /// </summary>
        private void SetPageSize(DeviceInfo device)
        {
            PageSettings ps = reportViewer.GetPageSettings();
            // The device values are centimetres (DeviceInfo) and are turned into hundredths of an
            // inch, e.g. 1 cm × 39.37 = 39.37, rounded to 39.
            Margins ma = new Margins()
            {
                Top = Convert.ToInt32(device.MarginTop * 39.37m),
                Left = Convert.ToInt32(device.MarginLeft * 39.37m),
                Right = Convert.ToInt32(device.MarginRight * 39.37m),
                Bottom = Convert.ToInt32(device.MarginBottom * 39.37m)
            };
            ps.Margins = ma;
            // Example: a 21 cm page width becomes 826.77, which Convert.ToInt32 rounds to 827
            // hundredths of an inch.
            ps.PaperSize = new PaperSize()
            {
                Height = Convert.ToInt32(device.PageHeight * 39.37m),
                Width = Convert.ToInt32(device.PageWidth * 39.37m)
            };
            ps.Landscape = device.Landscape;
            reportViewer.SetPageSettings(ps);
        }

        private void ShowReportViewer(ReportDataSource reportDataSource, List<ReportParameter> reportParameterList, List<ReportDataSource> reportDataSourceList)
        {
            try
            {
                SetPrintTemplateInfo(reportDataSource, reportParameterList, reportDataSourceList);

                // Only the current main source stays bound; subreport data reaches the report
                // through LocalReport_SubreportProcessing instead.
                reportViewer.LocalReport.DataSources.Clear();
                reportViewer.LocalReport.DataSources.Add(reportDataSource);
                //查询后，重新生成呈示信息
                if (!_frmCashierReportSetViewModel.IsCanChangeReportSet)
                {
                    // When the view model forbids changing the report set, this reset discards any
                    // page settings applied from Device in SetPrintTemplateInfo.
                    reportViewer.ResetPageSettings(); //强制重置
                }
                reportViewer.SetDisplayMode(DisplayMode.PrintLayout);
                reportViewer.ZoomMode = ZoomMode.Percent;
                reportViewer.ZoomPercent = 100;
                reportViewer.RefreshReport();
            }
            catch (Exception ex)
            {
                // Printer failures are recognised only by their message text, in either English or
                // Chinese. The RPC case is checked second, so a message that matches both gets the
                // first prompt.
                if ((ex.Message.Contains("No printers are installed") || ex.Message.Contains("未安装打印机")) || ex.Message.Contains("Microsoft XPS Document Writer"))
                {
                    Toolkit.MessageBox.Show("如果安装了打印机，请将默认打印机设为您安装的打印机；否则按如下步骤启动虚拟打印机：控制面板->所有控制面板项->程序和功能->打开或关闭Windows功能->重启“XPS服务”：取消勾选“XPS服务”按“确定”再重新勾选按“确定”;控制面板(所有控制面板项)->管理工具->服务->启用Print Spooler服务。如果有任何疑问请与客服联系。", "系统提示");
                }
                else if (ex.Message.Contains("RPC"))
                {
                    Toolkit.MessageBox.Show("请确认启动了Print Spooler和RPC服务：控制面板->管理工具->服务->找到Print Spooler服务和remote procedure call (rpc)->对这两个服务进行操作：双击打开，在启动类型里选择自动后，点击确定->重新启动电脑。如果有任何疑问请与客服联系。", "系统提示");
                }
                else
                {
                    throw ex;
                }
            }
        }

        private void SetPrintTemplateInfo(ReportDataSource reportDataSource, List<ReportParameter> reportParameterList, List<ReportDataSource> reportDataSourceList)
        {
            // Replaced on every call and may be null; the subreport handler checks for null before
            // using it.
            subDataSource = reportDataSourceList;
            //查询后，重新生成呈示信息
            reportViewer.LocalReport.ReportPath = ReportHelper.GetReportFilePath(reportDataSource.Name);
            if (reportDataSourceList != null)
            {
                // The handler is detached before attaching, so only one handler is ever registered.
                reportViewer.LocalReport.SubreportProcessing -= new SubreportProcessingEventHandler(LocalReport_SubreportProcessing);
                reportViewer.LocalReport.SubreportProcessing += new SubreportProcessingEventHandler(LocalReport_SubreportProcessing);
            }
            reportViewer.LocalReport.SetParameters(reportParameterList);
            //报表打印设置
            DeviceInfo device = _frmCashierReportSetViewModel.Device;
            // A blank PrinterName leaves the printer and page settings untouched. With no printers
            // listed, only a warning is shown. A listed name is used as is; an unlisted one is
            // replaced by the first printer in the list, which is also written to
            // device.PrinterName.
            if (!string.IsNullOrWhiteSpace(device.PrinterName))
            {
                if (_frmCashierReportSetViewModel.PrinterList == null || _frmCashierReportSetViewModel.PrinterList.Count == 0)
                {
                    Toolkit.MessageBox.Show("配置文件设置的纸张样式需要选定打印机才能实现，未找到打印机，预览将可能不按您想要的样式显示！", "系统提示");
                }
                else if (_frmCashierReportSetViewModel.PrinterList.Contains(device.PrinterName))
                {
                    reportViewer.PrinterSettings.PrinterName = device.PrinterName;
                    SetPageSize(device);
                }
                else
                {
                    reportViewer.PrinterSettings.PrinterName = _frmCashierReportSetViewModel.PrinterList.FirstOrDefault();
                    device.PrinterName = _frmCashierReportSetViewModel.PrinterList.FirstOrDefault();
                    SetPageSize(device);
                }
            }
        }

        /// <summary>
        /// Each subreport request gets every stored source whichever subreport asks. With two
        /// subreports, both receive the full list.
        /// </summary>
        void LocalReport_SubreportProcessing(object sender, SubreportProcessingEventArgs e)
        {
            if (subDataSource != null)
            {
                foreach (ReportDataSource item in subDataSource)
                {
                    e.DataSources.Add(item);
                }
            }
        }
    }
}
