using System.Collections.Concurrent;

namespace AlneDor.Framework.Services
{
    /// <summary>
    /// 数据过滤器：按实体名登记的查询过滤
    /// </summary>
    public class DataFilter
    {
        public DataFilter(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }
    }

    /// <summary>
    /// 数据过滤器管理
    /// </summary>
    public class DFManager
    {
        static readonly DFManager instance = new DFManager();
        readonly ConcurrentDictionary<string, DataFilter> filters = new ConcurrentDictionary<string, DataFilter>();

        public static DFManager This
        {
            get { return instance; }
        }

        public DataFilter GetDF(string name)
        {
            return filters.GetOrAdd(name, n => new DataFilter(n));
        }
    }
}
