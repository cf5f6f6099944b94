// 代替外部图表库 DynamicDataDisplay 的整数坐标轴（在 XAML 中声明），不绘制。
using System.Windows.Controls;

namespace Microsoft.Research.DynamicDataDisplay.Charts.Axes
{
    /// <summary>
    /// 水平整数轴
    /// </summary>
    public class HorizontalIntegerAxis : Control
    {
    }

    /// <summary>
    /// 垂直整数轴
    /// </summary>
    public class VerticalIntegerAxis : Control
    {
    }
}
