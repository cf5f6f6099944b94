// 代替外部报表库 Microsoft.Reporting.WinForms 的本地报表：保存报表路径、数据源和参数，不生成输出。
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Microsoft.Reporting.WinForms
{
    /// <summary>
    /// 本地报表定义及其数据
    /// </summary>
    public class LocalReport
    {
        private readonly List<ReportParameter> _parameters = new List<ReportParameter>();

        public LocalReport()
        {
            DataSources = new ReportDataSourceCollection();
        }

        /// <summary>
        /// 报表文件（.rdlc）路径
        /// </summary>
        public string ReportPath { get; set; }

        public ReportDataSourceCollection DataSources { get; private set; }

        /// <summary>
        /// 子报表取数时触发（本替身不排版，不会触发）
        /// </summary>
        public event SubreportProcessingEventHandler SubreportProcessing;

        /// <summary>
        /// 设置参数：同名参数被替换
        /// </summary>
        public void SetParameters(IEnumerable<ReportParameter> parameters)
        {
            foreach (ReportParameter p in parameters)
            {
                _parameters.RemoveAll(t => t.Name == p.Name);
                _parameters.Add(p);
            }
        }

        /// <summary>
        /// 按格式输出报表：本替身没有渲染器，返回空内容
        /// </summary>
        public byte[] Render(string format, string deviceInfo, out string mimeType, out string encoding, out string fileNameExtension, out string[] streams, out Warning[] warnings)
        {
            mimeType = string.Empty;
            encoding = string.Empty;
            fileNameExtension = string.Empty;
            streams = new string[0];
            warnings = new Warning[0];
            return new byte[0];
        }

        /// <summary>
        /// 可用的输出格式：本替身没有
        /// </summary>
        public RenderingExtension[] ListRenderingExtensions()
        {
            return new RenderingExtension[0];
        }
    }

    /// <summary>
    /// 报表数据源集合
    /// </summary>
    public class ReportDataSourceCollection : Collection<ReportDataSource>
    {
    }

    /// <summary>
    /// 报表数据源：数据集名称和数据
    /// </summary>
    public class ReportDataSource
    {
        public ReportDataSource()
        {
        }

        public ReportDataSource(string name, object dataSourceValue)
        {
            Name = name;
            Value = dataSourceValue;
        }

        public string Name { get; set; }

        public object Value { get; set; }
    }

    /// <summary>
    /// 报表参数
    /// </summary>
    public class ReportParameter
    {
        public ReportParameter(string name, string value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; private set; }

        public string Value { get; private set; }
    }

    public delegate void SubreportProcessingEventHandler(object sender, SubreportProcessingEventArgs e);

    /// <summary>
    /// 子报表取数事件参数
    /// </summary>
    public class SubreportProcessingEventArgs : EventArgs
    {
        public SubreportProcessingEventArgs(string reportPath)
        {
            ReportPath = reportPath;
            DataSources = new ReportDataSourceCollection();
        }

        public string ReportPath { get; private set; }

        public ReportDataSourceCollection DataSources { get; private set; }
    }

    /// <summary>
    /// 输出时的警告
    /// </summary>
    public class Warning
    {
    }

    /// <summary>
    /// 输出格式
    /// </summary>
    public class RenderingExtension
    {
    }
}
