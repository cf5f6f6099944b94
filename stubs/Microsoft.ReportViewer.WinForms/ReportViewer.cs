// 代替外部报表控件 Microsoft.Reporting.WinForms.ReportViewer：保存代码设置的报表、数据源、参数和打印设置，
// 不排版、不显示、不打印。
using System.Drawing.Printing;
using System.Windows.Forms;

namespace Microsoft.Reporting.WinForms
{
    /// <summary>
    /// 报表查看控件（WinForms，在 WPF 中经 WindowsFormsHost 承载）
    /// </summary>
    public class ReportViewer : UserControl
    {
        private PageSettings _pageSettings = new PageSettings();

        public ReportViewer()
        {
            LocalReport = new LocalReport();
            PrinterSettings = new PrinterSettings();
            ZoomMode = ZoomMode.Percent;
            ZoomPercent = 100;
        }

        /// <summary>
        /// 本地报表
        /// </summary>
        public LocalReport LocalReport { get; private set; }

        /// <summary>
        /// 打印机设置
        /// </summary>
        public PrinterSettings PrinterSettings { get; private set; }

        public ZoomMode ZoomMode { get; set; }

        public int ZoomPercent { get; set; }

        /// <summary>
        /// 当前显示模式
        /// </summary>
        private DisplayMode _displayMode;

        public void SetDisplayMode(DisplayMode mode)
        {
            _displayMode = mode;
        }

        /// <summary>
        /// 丢弃当前报表，换一个新的本地报表
        /// </summary>
        public void Reset()
        {
            LocalReport = new LocalReport();
        }

        /// <summary>
        /// 刷新报表（本替身不排版）
        /// </summary>
        public void RefreshReport()
        {
        }

        public PageSettings GetPageSettings()
        {
            return _pageSettings;
        }

        public void SetPageSettings(PageSettings pageSettings)
        {
            _pageSettings = pageSettings;
        }

        public void ResetPageSettings()
        {
            _pageSettings = new PageSettings();
        }

        /// <summary>
        /// 打印对话框：本替身不打印，返回 Cancel
        /// </summary>
        public DialogResult PrintDialog()
        {
            return DialogResult.Cancel;
        }
    }

    public enum DisplayMode
    {
        Normal,
        PrintLayout
    }

    public enum ZoomMode
    {
        FullPage,
        PageWidth,
        Percent
    }
}
