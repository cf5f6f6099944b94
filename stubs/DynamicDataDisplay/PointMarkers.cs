// 代替外部图表库 DynamicDataDisplay 的数据点标记。
using System.Windows.Media;

namespace Microsoft.Research.DynamicDataDisplay.PointMarkers
{
    /// <summary>
    /// 数据点标记
    /// </summary>
    public abstract class PointMarker
    {
    }

    /// <summary>
    /// 圆形标记
    /// </summary>
    public class CirclePointMarker : PointMarker
    {
        public double Size { get; set; }

        public Brush Fill { get; set; }
    }
}
