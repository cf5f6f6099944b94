using System;

namespace AlneDor.Reports
{
    /// <summary>
    /// 报表的打印设置（ReportSettings.xml 中一个报表的一项），长度单位为厘米
    /// </summary>
    [Serializable]
    public class DeviceInfo
    {
        /// <summary>
        /// 报表文件名
        /// </summary>
        public string ReportName { get; set; }

        /// <summary>
        /// 打印机
        /// </summary>
        public string PrinterName { get; set; }

        /// <summary>
        /// 纸张名称
        /// </summary>
        public string PaperName { get; set; }

        /// <summary>
        /// 页宽
        /// </summary>
        public decimal PageWidth { get; set; }

        /// <summary>
        /// 页高
        /// </summary>
        public decimal PageHeight { get; set; }

        /// <summary>
        /// 上边距
        /// </summary>
        public decimal MarginTop { get; set; }

        /// <summary>
        /// 下边距
        /// </summary>
        public decimal MarginBottom { get; set; }

        /// <summary>
        /// 左边距
        /// </summary>
        public decimal MarginLeft { get; set; }

        /// <summary>
        /// 右边距
        /// </summary>
        public decimal MarginRight { get; set; }

        /// <summary>
        /// 横向打印
        /// </summary>
        public bool Landscape { get; set; }

        /// <summary>
        /// 份数
        /// </summary>
        public short Copies { get; set; }
    }
}
