using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Microsoft.Reporting.WinForms;

namespace AlneDor.Reports
{
    /// <summary>
    /// 报表预览与打印。报表文件为程序目录下 ReportFiles\报表名.rdlc，主数据集名与报表名相同；
    /// 子报表的数据源在子报表取数时全部提供，由子报表按数据集名取用。
    /// </summary>
    public static class ReportHelper
    {
        /// <summary>
        /// 报表文件路径：程序目录\ReportFiles\报表名.rdlc
        /// </summary>
        public static string GetReportFilePath(string reportName)
        {
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ReportFiles", reportName + ".rdlc");
        }

        /// <summary>
        /// 预览：报表名取数据源的名称
        /// </summary>
        public static void PrintPreview(ReportDataSource dataSource, List<ReportParameter> parameters)
        {
            Preview(dataSource.Name, new List<ReportDataSource> { dataSource }, null, parameters);
        }

        /// <summary>
        /// 预览：一个数据集（名称与报表名相同）
        /// </summary>
        public static void PrintPreview(string reportName, IEnumerable dataSource)
        {
            PrintPreview(reportName, dataSource, null, null);
        }

        /// <summary>
        /// 预览：一个数据集（名称与报表名相同）和参数
        /// </summary>
        public static void PrintPreview(string reportName, IEnumerable dataSource, List<ReportParameter> parameters)
        {
            PrintPreview(reportName, dataSource, null, parameters);
        }

        /// <summary>
        /// 预览：数据为 ReportDataSource 列表时即为各数据集，否则为名称与报表名相同的一个数据集；
        /// 子报表数据为 ReportDataSource 列表（可为 null）
        /// </summary>
        public static void PrintPreview(string reportName, IEnumerable dataSource, IEnumerable subDataSource, List<ReportParameter> parameters)
        {
            Preview(reportName, ToDataSources(reportName, dataSource), ToDataSources(reportName, subDataSource), parameters);
        }

        /// <summary>
        /// 预览：多个数据集和子报表数据集
        /// </summary>
        public static void PrintPreview(string reportName, List<ReportDataSource> dataSources, List<ReportDataSource> subDataSources, List<ReportParameter> parameters)
        {
            Preview(reportName, dataSources, subDataSources, parameters);
        }

        /// <summary>
        /// 不预览，按打印设置直接打印
        /// </summary>
        public static void Print(string reportName, IEnumerable dataSource)
        {
            Print(reportName, dataSource, null, null);
        }

        /// <summary>
        /// 不预览，按打印设置直接打印
        /// </summary>
        public static void Print(string reportName, IEnumerable dataSource, List<ReportParameter> parameters)
        {
            Print(reportName, dataSource, parameters, null);
        }

        /// <summary>
        /// 不预览，按 ReportSettings.xml 中该报表的打印机、纸张、边距、方向和份数直接打印（没有设置时用默认打印机和报表自身的页面）
        /// </summary>
        public static void Print(string reportName, IEnumerable dataSource, List<ReportParameter> parameters, List<ReportDataSource> subDataSources)
        {
            var report = new LocalReport();
            LoadReport(report, reportName, ToDataSources(reportName, dataSource), subDataSources, parameters);
            DeviceInfo device = GetDeviceInfo(reportName);

            var pages = new List<Metafile>();
            while (true)
            {
                string mimeType, encoding, extension;
                string[] streams;
                Warning[] warnings;
                byte[] page = report.Render("Image", GetRenderDeviceInfo(device, pages.Count + 1), out mimeType, out encoding, out extension, out streams, out warnings);
                if (page == null || page.Length == 0)
                    break;
                pages.Add(new Metafile(new MemoryStream(page)));
            }
            if (pages.Count == 0)
                return;

            using (var document = new PrintDocument())
            {
                if (device != null)
                {
                    if (!string.IsNullOrEmpty(device.PrinterName) && PrinterSettings.InstalledPrinters.Cast<string>().Contains(device.PrinterName))
                        document.PrinterSettings.PrinterName = device.PrinterName;
                    document.PrinterSettings.Copies = device.Copies > 0 ? device.Copies : (short)1;
                    document.DefaultPageSettings = ToPageSettings(device, document.PrinterSettings);
                }
                int index = 0;
                document.PrintPage += (sender, e) =>
                {
                    e.Graphics.DrawImage(pages[index], e.PageBounds);
                    index++;
                    e.HasMorePages = index < pages.Count;
                };
                document.Print();
            }
        }

        /// <summary>
        /// 在预览窗口中显示报表（模态）
        /// </summary>
        private static void Preview(string reportName, List<ReportDataSource> dataSources, List<ReportDataSource> subDataSources, List<ReportParameter> parameters)
        {
            var window = new ReportPreviewWindow(reportName);
            LoadReport(window.Viewer.LocalReport, reportName, dataSources, subDataSources, parameters);
            DeviceInfo device = GetDeviceInfo(reportName);
            if (device != null)
                window.Viewer.SetPageSettings(ToPageSettings(device, window.Viewer.PrinterSettings));
            window.Viewer.SetDisplayMode(DisplayMode.PrintLayout);
            window.Viewer.ZoomMode = ZoomMode.Percent;
            window.Viewer.ZoomPercent = 100;
            window.Viewer.RefreshReport();
            window.ShowDialog();
        }

        /// <summary>
        /// 给本地报表设置报表文件、数据集、子报表数据集和参数
        /// </summary>
        private static void LoadReport(LocalReport report, string reportName, List<ReportDataSource> dataSources, List<ReportDataSource> subDataSources, List<ReportParameter> parameters)
        {
            report.ReportPath = GetReportFilePath(reportName);
            report.DataSources.Clear();
            if (dataSources != null)
            {
                foreach (ReportDataSource item in dataSources)
                    report.DataSources.Add(item);
            }
            if (subDataSources != null && subDataSources.Count > 0)
            {
                report.SubreportProcessing += (sender, e) =>
                {
                    foreach (ReportDataSource item in subDataSources)
                        e.DataSources.Add(item);
                };
            }
            if (parameters != null && parameters.Count > 0)
                report.SetParameters(parameters);
        }

        /// <summary>
        /// 数据为 ReportDataSource 的集合时原样取出，为 null 时为 null，否则作为一个名为报表名的数据集
        /// </summary>
        private static List<ReportDataSource> ToDataSources(string reportName, IEnumerable data)
        {
            if (data == null)
                return null;
            var sources = data as IEnumerable<ReportDataSource>;
            if (sources != null)
                return sources.ToList();
            return new List<ReportDataSource> { new ReportDataSource(reportName, data) };
        }

        /// <summary>
        /// ReportSettings.xml（配置文件目录下，与 AppSettings.ConfigFilesPath 同）中该报表的打印设置，没有时为 null
        /// </summary>
        private static DeviceInfo GetDeviceInfo(string reportName)
        {
            string configPath = ConfigurationManager.AppSettings["ConfigFilesPath"]
                ?? ConfigurationManager.AppSettings["ConfigPath"]
                ?? Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Config");
            string file = Path.Combine(configPath, "ReportSettings.xml");
            if (!File.Exists(file))
                return null;
            XElement root = XDocument.Load(file).Element("ReportSettings");
            XElement item = root == null ? null : root.Elements().FirstOrDefault(t => t.Name.LocalName == reportName);
            if (item == null)
                return null;
            return new DeviceInfo
            {
                ReportName = reportName,
                PrinterName = (string)item.Element("PrinterName"),
                PaperName = (string)item.Element("PaperName"),
                PageWidth = ToDecimal(item.Element("PageWidth")),
                PageHeight = ToDecimal(item.Element("PageHeight")),
                MarginTop = ToDecimal(item.Element("MarginTop")),
                MarginBottom = ToDecimal(item.Element("MarginBottom")),
                MarginLeft = ToDecimal(item.Element("MarginLeft")),
                MarginRight = ToDecimal(item.Element("MarginRight")),
                Landscape = (string)item.Element("Orientation") == "Z",
                Copies = item.Element("Copies") == null ? (short)1 : short.Parse(item.Element("Copies").Value, CultureInfo.InvariantCulture)
            };
        }

        private static decimal ToDecimal(XElement element)
        {
            return element == null || string.IsNullOrWhiteSpace(element.Value) ? 0 : decimal.Parse(element.Value, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// 打印设置转为页面设置（厘米转为百分之一英寸）
        /// </summary>
        private static PageSettings ToPageSettings(DeviceInfo device, PrinterSettings printerSettings)
        {
            var pageSettings = new PageSettings(printerSettings);
            if (device.PageWidth > 0 && device.PageHeight > 0)
                pageSettings.PaperSize = new PaperSize(device.PaperName ?? "Custom", ToHundredthInch(device.PageWidth), ToHundredthInch(device.PageHeight));
            pageSettings.Margins = new Margins(ToHundredthInch(device.MarginLeft), ToHundredthInch(device.MarginRight), ToHundredthInch(device.MarginTop), ToHundredthInch(device.MarginBottom));
            pageSettings.Landscape = device.Landscape;
            return pageSettings;
        }

        private static int ToHundredthInch(decimal centimeter)
        {
            return (int)Math.Round(centimeter / 2.54m * 100);
        }

        /// <summary>
        /// 输出一页 EMF 的设备信息：有打印设置时带页面大小和边距
        /// </summary>
        private static string GetRenderDeviceInfo(DeviceInfo device, int page)
        {
            string info = "<DeviceInfo><OutputFormat>EMF</OutputFormat><StartPage>" + page + "</StartPage><EndPage>" + page + "</EndPage>";
            if (device != null && device.PageWidth > 0 && device.PageHeight > 0)
            {
                decimal width = device.Landscape ? device.PageHeight : device.PageWidth;
                decimal height = device.Landscape ? device.PageWidth : device.PageHeight;
                info += string.Format(CultureInfo.InvariantCulture,
                    "<PageWidth>{0}cm</PageWidth><PageHeight>{1}cm</PageHeight><MarginTop>{2}cm</MarginTop><MarginBottom>{3}cm</MarginBottom><MarginLeft>{4}cm</MarginLeft><MarginRight>{5}cm</MarginRight>",
                    width, height, device.MarginTop, device.MarginBottom, device.MarginLeft, device.MarginRight);
            }
            return info + "</DeviceInfo>";
        }
    }
}
