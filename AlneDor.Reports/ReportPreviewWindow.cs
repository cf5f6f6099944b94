using System.Windows;
using System.Windows.Forms.Integration;
using Microsoft.Reporting.WinForms;

namespace AlneDor.Reports
{
    /// <summary>
    /// 报表预览窗口：WindowsFormsHost 承载报表控件，最大化显示
    /// </summary>
    internal class ReportPreviewWindow : Window
    {
        public ReportPreviewWindow(string reportName)
        {
            Title = "报表预览 - " + reportName;
            WindowState = WindowState.Maximized;
            WindowStartupLocation = WindowStartupLocation.CenterScreen;
            ShowInTaskbar = false;
            Viewer = new ReportViewer();
            Content = new WindowsFormsHost { Child = Viewer };
            if (Application.Current != null && Application.Current.MainWindow != null && Application.Current.MainWindow.IsVisible)
                Owner = Application.Current.MainWindow;
        }

        /// <summary>
        /// 报表控件
        /// </summary>
        public ReportViewer Viewer { get; private set; }
    }
}
