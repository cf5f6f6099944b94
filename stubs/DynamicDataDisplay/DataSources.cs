// 代替外部图表库 DynamicDataDisplay 的数据源：保存数据和坐标映射。
using System;
using System.Collections;

namespace Microsoft.Research.DynamicDataDisplay.DataSources
{
    /// <summary>
    /// 点数据源
    /// </summary>
    public interface IPointDataSource
    {
    }

    /// <summary>
    /// 由一组数据和 X/Y 映射得到的数据源
    /// </summary>
    public class EnumerableDataSource<T> : IPointDataSource
    {
        private readonly IEnumerable _data;
        private Func<T, double> _xMapping;
        private Func<T, double> _yMapping;

        public EnumerableDataSource(IEnumerable data)
        {
            _data = data;
        }

        public void SetXMapping(Func<T, double> mapping)
        {
            _xMapping = mapping;
        }

        public void SetYMapping(Func<T, double> mapping)
        {
            _yMapping = mapping;
        }
    }

    /// <summary>
    /// 由几个数据源组合（X 取自一个，Y 取自另一个）
    /// </summary>
    public class CompositeDataSource : IPointDataSource
    {
        private readonly IPointDataSource[] _dataParts;

        public CompositeDataSource(params IPointDataSource[] dataParts)
        {
            _dataParts = dataParts;
        }
    }

    /// <summary>
    /// 可追加数据的数据源（空）
    /// </summary>
    public class ObservableDataSource<T> : IPointDataSource
    {
    }
}
