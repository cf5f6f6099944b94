using System;
using System.IO.MemoryMappedFiles;
using AlneDor.Framework.Services.SharedMemory;

namespace SharedMemoryCache
{
    /// <summary>
    /// 缓存客户端
    /// </summary>
    public class CacheClient : MappingFileBase
    {
        /// <summary>
        /// 初始化类<see cref="CacheClient"/>的新实例。
        /// </summary>
        public CacheClient() : base(false) {
            CacheChanged += new EventHandler<CacheChangedEventArgs>(this.CacheClient_CacheChanged);
        }

        /// <summary>
        /// 处理缓存修改事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CacheClient_CacheChanged(object sender, CacheChangedEventArgs e) {          
        }
    }
}
