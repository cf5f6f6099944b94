/*
 * Fills a cache server from a list of loaders and keeps it refreshed. Load copies every loader's
 * data once. Refresh() starts a background thread that repeats each loader's Refresh every 30
 * seconds. Refresh(key) reloads a single key. Each refreshed key gets a timestamp entry in a
 * shared list stored under SYS_REFRESH. Server must be set before use, because the constructor
 * assigns only Loaders.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace AlneDor.SharedMemoryCache
{
    public class RefreshService
    {
        /// <summary>
        /// Static, so it is shared by all instances, and each constructor call replaces it with an
        /// empty list.
        /// </summary>
        private static List<Framework.Services.RefreshEntity> _refreshes;

        /// <summary>
        /// 服务端
        /// </summary>
        public Framework.Services.SharedMemory.ICacheServer Server { get; set; }
        /// <summary>
        /// 加载器列表
        /// </summary>
        public List<Framework.Services.SharedMemory.ICacheLoader> Loaders { get; set; }

        public RefreshService(List<Framework.Services.SharedMemory.ICacheLoader> loaders)
        {
            this.Loaders = loaders;
            _refreshes = new List<Framework.Services.RefreshEntity>();
        }
        /// <summary>
        /// Static: once any instance starts the thread, Refresh() returns at once on every
        /// instance.
        /// </summary>
        private static bool started = false;
        /// <summary>
        /// 刷新指定实体或全部实体
        /// </summary>
        public void Refresh()
        {
            if (started) return;
            if (Loaders == null) return;
            // Setting the flag before starting the thread also keeps the DoRefresh loop running.
            started = true;
            Thread thread = new Thread(new ParameterizedThreadStart(DoRefresh)) { IsBackground = true };
            thread.Start(this.Loaders);
        }
        public void Load()
        {
            if (Loaders == null) return;
            foreach (Framework.Services.SharedMemory.ICacheLoader loader in Loaders)
            {
                //每次线程访问数据库时休眠50ms防止HIS表因为连接过多死掉
                Dictionary<string, object> datas = loader.Load();
                if (datas != null)
                {
                    foreach (var key in datas.Keys)
                    {
                        Server.Set(key, datas[key]);
                    }
                }
                Thread.Sleep(50);
            }
        }

        /// <summary>
        /// 线程方法：定时刷新
        /// </summary>
        /// <param name="param"></param>
        private void DoRefresh(object param)
        {
            while (started)
            {
                // An exception in a pass is swallowed. This skips the remaining loaders of that
                // pass but keeps the loop alive for the next one, 30 seconds later.
                try
                {
                    foreach (Framework.Services.SharedMemory.ICacheLoader loader in Loaders)
                    {
                        Dictionary<string, object> datas = loader.Refresh();
                        if (datas != null)
                        {
                            foreach (var key in datas.Keys)
                            {
                                Server.Set(key, datas[key]);
                                // A new key gets an entry and an existing one only has its time
                                // updated, so each key appears once.
                                var refresh = _refreshes.Where(m => m.Key == key).FirstOrDefault();
                                if(refresh == null)
                                {
                                    refresh = new Framework.Services.RefreshEntity() { Key = key, LastTime = DateTime.Now };
                                    _refreshes.Add(refresh);
                                }
                                else refresh.LastTime = DateTime.Now;
                            }
                            // The whole list is stored again after each loader that returned data.
                            Server.Set("SYS_REFRESH", _refreshes);
                        }
                        Thread.Sleep(50);
                    }
                }
                catch { }
                Thread.Sleep(30 * 1000);
            }
        }

        public void Refresh(string key)
        {
            if (Loaders == null) return;
            foreach (Framework.Services.SharedMemory.ICacheLoader loader in Loaders)
            {
                // Every loader that has the key refreshes it, so with two such loaders the later
                // one's value stays in the server.
                if (!loader.Has(key)) continue;
                object data = loader.RefreshOne(key);
                Server.Set(key, data);
                var refresh = _refreshes.Where(m => m.Key == key).FirstOrDefault();
                if (refresh == null)
                {
                    refresh = new Framework.Services.RefreshEntity() { Key = key, LastTime = DateTime.Now };
                    _refreshes.Add(refresh);
                }
                else refresh.LastTime = DateTime.Now;
                Server.Set("SYS_REFRESH", _refreshes);
            }
        }
    }
}
