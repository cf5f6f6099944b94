using System.Collections.Generic;

namespace AlneDor.Framework.Services.SharedMemory
{
    /// <summary>
    /// 共享内存缓存的服务端：由加载器取数放入缓存，并定时刷新
    /// </summary>
    public interface ICacheServer : ISharedMemoryCache
    {
        /// <summary>
        /// 数据加载器
        /// </summary>
        List<ICacheLoader> Loaders { get; set; }

        /// <summary>
        /// 按配置目录的 loaders.xml 登记加载器
        /// </summary>
        void Register();

        /// <summary>
        /// 一次加载全部数据
        /// </summary>
        void Load();

        /// <summary>
        /// 开始定时刷新
        /// </summary>
        void Refresh();

        /// <summary>
        /// 刷新指定的 key
        /// </summary>
        void Refresh(string key);
    }
}
