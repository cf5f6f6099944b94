using System.Collections.Generic;

namespace AlneDor.Framework.Services.SharedMemory
{
    /// <summary>
    /// 缓存数据加载器
    /// </summary>
    public interface ICacheLoader
    {
        /// <summary>
        /// 加载全部缓存数据（缓存 key 对数据）
        /// </summary>
        Dictionary<string, object> Load();

        /// <summary>
        /// 取需要刷新的缓存数据；没有刷新任务时为 null
        /// </summary>
        Dictionary<string, object> Refresh();

        /// <summary>
        /// 此加载器是否提供这个缓存
        /// </summary>
        bool Has(string key);

        /// <summary>
        /// 重新取一个缓存的数据
        /// </summary>
        object RefreshOne(string key);
    }
}
