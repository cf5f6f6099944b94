using System;
using System.Collections.Generic;

namespace AlneDor.MvvmFrame.Auxiliary
{
    /// <summary>
    /// 按名称（通常是视图模型类型全名）分配的事件聚合器
    /// </summary>
    public class AggregateMediator
    {
        private static readonly AggregateMediator _instance = new AggregateMediator();
        private readonly Dictionary<string, IEventAggregator> _aggregators = new Dictionary<string, IEventAggregator>();

        private AggregateMediator()
        {
        }

        /// <summary>
        /// 唯一实例
        /// </summary>
        public static AggregateMediator Instance
        {
            get { return _instance; }
        }

        /// <summary>
        /// 取类型对应的事件聚合器（键为类型全名）
        /// </summary>
        public IEventAggregator GetEventAggregator(Type type)
        {
            return GetEventAggregator(type.FullName);
        }

        /// <summary>
        /// 取名称对应的事件聚合器，没有则新建
        /// </summary>
        public IEventAggregator GetEventAggregator(string name)
        {
            lock (_aggregators)
            {
                IEventAggregator aggregator;
                if (!_aggregators.TryGetValue(name, out aggregator))
                {
                    aggregator = new EventAggregator();
                    _aggregators.Add(name, aggregator);
                }
                return aggregator;
            }
        }
    }
}
