/*
 * Shows print previews of local reports in a user control whose view model decides what to print.
 * The constructor gives the view model the ShowReportViewer delegate. Through that delegate the
 * view model supplies a main data source, report parameters and optional subreport sources.
 * ShowReportViewer loads the report definition, applies the configured printer and page layout,
 * binds the data and refreshes the viewer. The subreport list is kept in a field that the
 * SubreportProcessing handler reads each time a subreport renders.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using AlneDor.ViewModel.OuPatient;
using Microsoft.Reporting.WinForms;
using AlneDor.Toolkit;
using System.Printing;
using MessageBox = AlneDor.Toolkit.MessageBox;

namespace AlneDor.Client.OuPatient
{
    /// <summary>
    /// 病区报表打印
    /// </summary>
    public partial class FrmCashierReportSet : UserControl
    {
        private FrmCashierReportSetViewModel _viewModel;

        /// <summary>
        /// Replaced on every ShowReportViewer call and read by LocalReport_SubreportProcessing, so
        /// subreports get the sources from the latest request.
        /// </summary>
        List<ReportDataSource> subDataSource = new List<ReportDataSource>();

        public FrmCashierReportSet()
        {
            InitializeComponent();
            this._viewModel = new FrmCashierReportSetViewModel();
            this._viewModel.ShowReportViewer = ShowReportViewer;
            this.DataContext = this._viewModel;
        }

        private void BtnBack_Click(object sender, RoutedEventArgs e)
        {
            // Whatever CheckBeforeReturnParentWindow returns, the control is removed if its parent
            // is a Panel; under any other parent nothing is removed.
            if (!this._viewModel.CheckBeforeReturnParentWindow())
            {
                if (this.Parent is Panel)
                {
                    (this.Parent as Panel).Children.Remove(this);
                }
            }
            if (this.Parent is Panel)
            {
                (this.Parent as Panel).Children.Remove(this);
            }
        }

        private void treeview1_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // The selected tree node, which may be null, is passed as the command parameter.
            this._viewModel.TreeViewNodeDoubleClickCommand.Execute(treeview1.SelectedItem);
        }

        /// <summary>
        /// 根据DeviceInfo配置即将打印的纸张大小
        /// </summary>
        /// <param name="device"></param>
        private void SetPage(Reports.DeviceInfo device)
        {
            //设置页面大小
            System.Drawing.Printing.PageSettings pag = reportViewer.GetPageSettings();
            System.Drawing.Printing.Margins mins = new System.Drawing.Printing.Margins();
            // DeviceInfo holds centimetres, and the viewer takes hundredths of an inch: a 2 cm
            // margin gives 78.74, which Convert.ToInt32 rounds to 79.
            mins.Top = Convert.ToInt32(device.MarginTop * 39.37m); // cm转换为1/100英寸为单位
            mins.Left = Convert.ToInt32(device.MarginLeft * 39.37m);
            mins.Right = Convert.ToInt32(device.MarginRight * 39.37m);
            mins.Bottom = Convert.ToInt32(device.MarginBottom * 39.37m);
            pag.Margins = mins;

            // For example, a 21 cm by 29.7 cm page becomes 827 by 1169 hundredths of an inch.
            pag.PaperSize = new System.Drawing.Printing.PaperSize { Height = Convert.ToInt32(device.PageHeight * 39.37m), Width = Convert.ToInt32(device.PageWidth * 39.37m) };//纸张大小
            pag.Landscape = device.Landscape;
            reportViewer.SetPageSettings(pag);
        }

        /// <summary>
        /// 显示打印视图
        /// </summary>
        /// <param name="rds"></param>
        /// <param name="reportParameters"></param>
        /// <param name="subDataSource">子报表数据源</param>
        private void ShowReportViewer(ReportDataSource rds, List<ReportParameter> reportParameters, List<ReportDataSource> subDataSource)
        {
            try
            {
                this.subDataSource = subDataSource;
                // The report file is located from the main data source's name, so that name must
                // also match the dataset the report definition expects.
                reportViewer.LocalReport.ReportPath = Reports.ReportHelper.GetReportFilePath(rds.Name);
                //存在子报表则添加子表事件
                if (subDataSource != null)
                {
                    // Removing the handler before adding it keeps one handler attached across
                    // repeated previews, so subreport sources are not added twice.
                    reportViewer.LocalReport.SubreportProcessing -= new SubreportProcessingEventHandler(LocalReport_SubreportProcessing);
                    reportViewer.LocalReport.SubreportProcessing += new SubreportProcessingEventHandler(LocalReport_SubreportProcessing);
                }

                reportViewer.LocalReport.SetParameters(reportParameters);

                //验证配置文件与本地连接的打印机是否匹配，如果匹配则下拉框选择匹配的打印机
                var device = this._viewModel.Device;
                // Printer and page settings are applied only when the device names a printer. If
                // that name is not installed locally, the first listed printer is used and also
                // written back into the device.
                if (!string.IsNullOrWhiteSpace(device.PrinterName))
                {
                    if (this._viewModel.LstPrinter == null || this._viewModel.LstPrinter.Count == 0)
                    {
                        MessageBox.Show("配置文件设置的纸张样式需要选定打印机才能实现，未找到打印机，预览将可能不按您想要的样式显示！", "系统提示");
                    }
                    else
                    {
                        if (this._viewModel.LstPrinter.Contains(device.PrinterName))
                        {
                            reportViewer.PrinterSettings.PrinterName = device.PrinterName;//设置打印机
                            this.SetPage(device);
                        }
                        else
                        {
                            reportViewer.PrinterSettings.PrinterName = this._viewModel.LstPrinter.FirstOrDefault();//设置打印机
                            device.PrinterName = this._viewModel.LstPrinter.FirstOrDefault();
                            this.SetPage(device);
                        }
                    }

                }


                // Clearing first stops a data source from an earlier preview staying next to the
                // new one.
                reportViewer.LocalReport.DataSources.Clear();
                //添加数据源
                reportViewer.LocalReport.DataSources.Add(rds);

                //如果没有设置权限则还原页边距设置
                if (!this._viewModel.CanSet)
                {
                    // Without the CanSet permission, any page settings applied above are discarded
                    // for the viewer's defaults.
                    reportViewer.ResetPageSettings();
                }


                reportViewer.SetDisplayMode(DisplayMode.PrintLayout);
                reportViewer.ZoomMode = ZoomMode.Percent;//打印外观缩放模式为:自定义比率  

                reportViewer.ZoomPercent = 100;//设置缩放为100%

                //刷新报表
                this.reportViewer.RefreshReport();
            }
            catch (Exception err)
            {
                // Printer failures are recognised by English or Chinese message text and answered
                // with setup instructions; any other error is rethrown.
                if (err.Message.Contains("No printers are installed") || err.Message.Contains("未安装打印机") || err.Message.Contains("Microsoft XPS Document Writer")) //查看是否安装了打印机  没安装的话就 会弹窗显示 提示信息
                {
                    MessageBox.Show("如果安装了打印机，请将默认打印机设为您安装的打印机；否则按如下步骤启动虚拟打印机：控制面板->所有控制面板项->程序和功能->打开或关闭Windows功能->重启“XPS服务”：取消勾选“XPS服务”按“确定”再重新勾选按“确定”;控制面板(所有控制面板项)->管理工具->服务->启用Print Spooler服务。如果有任何疑问请与客服联系。", "系统提示");
                }
                else if (err.Message.Contains("RPC"))
                {
                    MessageBox.Show("请确认启动了Print Spooler和RPC服务：控制面板->管理工具->服务->找到Print Spooler服务和remote procedure call (rpc)->对这两个服务进行操作：双击打开，在启动类型里选择自动后，点击确定->重新启动电脑。如果有任何疑问请与客服联系。", "系统提示");
                }
                else
                {
                    throw err;
                }

            }





        }

        /// <summary>
        /// 子报表数据源处理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void LocalReport_SubreportProcessing(object sender, SubreportProcessingEventArgs e)
        {
            // Each subreport receives every stored source, whichever subreport is rendering; a
            // null list adds none.
            if (subDataSource != null)
            {
                foreach (var item in subDataSource)
                {
                    //添加子报表数据源
                    e.DataSources.Add(item);
                }
            }
        }
    }
}
