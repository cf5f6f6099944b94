/*
 * Fills the cache from a list of ICacheLoader instances. Load runs each loader once and writes
 * every returned key and value through a new CacheServer. Refresh starts one background thread
 * that loops every 60 seconds while started is true.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Xml.Serialization;
using AlneDor.Framework.Services.SharedMemory;
using AlneDor.Framework.Core;

namespace SharedMemoryCache
{
    /// <summary>
    /// 加载数据服务
    /// </summary>
    public class RefreshService
    {
        /// <summary>
        /// 数据加载程序
        /// </summary>
        public List<ICacheLoader> Loaders
        {
            get;
            set;
        }

        /// <summary>
        /// 线程是否开始
        /// </summary>
        private bool started = false;

        /// <summary>
        /// 初始化<see cref=" RefreshService "/>实例
        /// </summary>
        /// <param name="loaders"></param>
        public RefreshService(List<ICacheLoader> loaders) {
            Loaders = loaders;
        }

        /// <summary>
        /// 定时加载增量数据
        /// </summary>
        public void Refresh() {
            // The started flag is set before the thread starts, so a repeat call returns at once
            // and only one refresh thread exists.
            if (started) return;
            if (Loaders == null) {
                return;
            }
            Thread t = new Thread(this.DoRefresh);
            // As a background thread, it does not keep the process alive at exit.
            t.IsBackground = true;
            started = true;
            t.Start(Loaders);
        }

        /// <summary>
        /// 一次性加载数据
        /// </summary>
        public void Load()
        {
            if (Loaders == null)
                return;
            foreach (ICacheLoader loader in Loaders)
            {
                Dictionary<string,object> key = loader.Load();
                // A null result is skipped. An empty dictionary still creates a CacheServer but
                // sets no keys.
                if(key != null)
                {
                    CacheServer cacheS = new CacheServer();                        
                    foreach (var k in key.Keys)
                    {
                        cacheS.Set(k, key[k]);
                    }
                }
                // Waits 50 ms after each loader, so three loaders take at least 150 ms in total.
                Thread.Sleep(50);
            }
        }

        /// <summary>
        /// 刷新数据
        /// </summary>
        /// <param name="param"></param>
        private void DoRefresh(object param)
        {
            // Any exception ends the loop and the thread. Because started stays true, Refresh will
            // not start a new thread.
            try
            {
                while (started)
                {
                    CacheServer server = new CacheServer();
                    foreach (ICacheLoader loader in Loaders)
                    {
                    }
                    // 间隔60秒自动刷新一次缓存的值
                    Thread.Sleep(60 * 1000);
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
