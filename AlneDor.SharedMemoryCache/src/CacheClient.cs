/*
 * Derives a cache client from MappingFileBase, passing false to the base constructor, and
 * subscribes a handler to the base class's CacheChanged event when constructed.
 */
using System;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO.MemoryMappedFiles;

namespace AlneDor.SharedMemoryCache
{
    public class CacheClient : MappingFileBase
    {
        public CacheClient() : base(false)
        {
            //订阅父类的缓存改变事件，响应本地共享内存的改变。
            this.CacheChanged += new EventHandler<CacheChangedEventArgs>(CacheClient_CacheChanged);
        }

        /// <summary>
        /// 父类的cache改变事件的响应程序
        /// </summary>
        private void CacheClient_CacheChanged(object sender, CacheChangedEventArgs e)
        {
        }
    }
}
