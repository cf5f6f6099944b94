// 代替外部图表库 DynamicDataDisplay 的绘图区：保存坐标轴、曲线和数据源，不绘制。
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://research.microsoft.com/DynamicDataDisplay/1.0", "Microsoft.Research.DynamicDataDisplay")]
[assembly: XmlnsDefinition("http://research.microsoft.com/DynamicDataDisplay/1.0", "Microsoft.Research.DynamicDataDisplay.Charts.Axes")]

namespace Microsoft.Research.DynamicDataDisplay
{
    /// <summary>
    /// 二维绘图区
    /// </summary>
    [ContentProperty("Children")]
    public class ChartPlotter : Control
    {
        public ChartPlotter()
        {
            Children = new Collection<object>();
            Viewport = new Viewport2D();
        }

        /// <summary>
        /// 坐标轴、曲线等子元素
        /// </summary>
        public Collection<object> Children { get; private set; }

        public FrameworkElement HorizontalAxis { get; set; }

        public FrameworkElement VerticalAxis { get; set; }

        /// <summary>
        /// 可视区域
        /// </summary>
        public Viewport2D Viewport { get; private set; }
    }

    /// <summary>
    /// 绘图区的可视区域
    /// </summary>
    public class Viewport2D
    {
        /// <summary>
        /// 缩放到显示全部数据（本替身不绘制）
        /// </summary>
        public void FitToView()
        {
        }
    }
}
