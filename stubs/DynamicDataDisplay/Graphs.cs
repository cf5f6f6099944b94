// 代替外部图表库 DynamicDataDisplay 的曲线：保存数据源，不绘制。
using System.Windows.Media;
using Microsoft.Research.DynamicDataDisplay.DataSources;
using Microsoft.Research.DynamicDataDisplay.PointMarkers;

namespace Microsoft.Research.DynamicDataDisplay
{
    /// <summary>
    /// 折线
    /// </summary>
    public class LineGraph
    {
        public IPointDataSource DataSource { get; set; }
    }

    /// <summary>
    /// 数据点标记
    /// </summary>
    public class MarkerPointsGraph
    {
    }

    /// <summary>
    /// 一条折线及其数据点标记
    /// </summary>
    public class LineAndMarker<T>
    {
        public LineGraph LineGraph { get; set; }

        public T MarkerGraph { get; set; }
    }

    /// <summary>
    /// 图例中的说明
    /// </summary>
    public class PenDescription
    {
        private readonly string _description;

        public PenDescription(string description)
        {
            _description = description;
        }
    }

    /// <summary>
    /// 往绘图区加曲线
    /// </summary>
    public static class Plotter2DExtensions
    {
        /// <summary>
        /// 加折线和数据点标记
        /// </summary>
        public static LineAndMarker<MarkerPointsGraph> AddLineGraph(this ChartPlotter plotter, IPointDataSource pointSource, Pen linePen, PointMarker marker, PenDescription description)
        {
            LineAndMarker<MarkerPointsGraph> result = new LineAndMarker<MarkerPointsGraph>
            {
                LineGraph = new LineGraph { DataSource = pointSource },
                MarkerGraph = new MarkerPointsGraph()
            };
            plotter.Children.Add(result.LineGraph);
            plotter.Children.Add(result.MarkerGraph);
            return result;
        }

        /// <summary>
        /// 加折线
        /// </summary>
        public static LineGraph AddLineGraph(this ChartPlotter plotter, IPointDataSource pointSource, Color color, double thickness, string description)
        {
            LineGraph graph = new LineGraph { DataSource = pointSource };
            plotter.Children.Add(graph);
            return graph;
        }
    }
}
