/*
 * Holds the process-wide MemcachedLoop and rebuilds it from an XML configuration file. The first
 * GetKadCache call builds the loop synchronously. Once the last rebuild is more than 120 seconds
 * old, a later call starts a background thread that re-reads the file about every 100 seconds and
 * swaps in a new loop. buildCache replaces only the reference, so callers still holding the old
 * loop keep using it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Xml.Serialization;
using Cache.Single;

namespace Cache.Loop
{
    /// <summary>
    /// 缓存环 工厂
    /// </summary>
    /// <remarks>
    /// 
    /// 缓存仓库 —— 缓存环的工厂
    /// 
    /// 传入配置文件
    ///    包括：
    ///       各缓存服务器IP、端口、集群号 
    ///       集群容量
    /// 
    /// 通过工厂，得到一个缓存仓库，其内部持有一个缓存环
    /// 
    /// 有更新后，把以前的单例废弃
    /// 重新建立新的缓存环单例
    /// 
    /// </remarks>
    internal class CacheFactory
    {
        private static MemcachedLoop CacheLoop;
        static readonly object Cachelocker = new object();
        static Thread MaintainTD;
        static DateTime LastMaintain = DateTime.MinValue;
        static readonly object MaintainLocker = new object();
        static DateTime MaintainStarted = DateTime.MinValue;

        /// <summary>
        /// Returns the current loop; an error while reading the configuration or building the first
        /// loop reaches the caller.
        /// </summary>
        public static MemcachedLoop GetKadCache()
        {
            if (CacheLoop == null)
            {
                buildCache();
                LastMaintain = DateTime.Now;
            }

            if ((DateTime.Now - LastMaintain).TotalSeconds > 120)
            {
                lock (MaintainLocker)
                {
                    // Rechecked under the lock so that concurrent callers start only one thread; a
                    // maintenance thread that is still alive is replaced only after it has run for
                    // more than 120 seconds.
                    if ((DateTime.Now - LastMaintain).TotalSeconds > 120 && (MaintainTD == null || !MaintainTD.IsAlive || (DateTime.Now - MaintainStarted).TotalSeconds > 120))
                    {
                        if (MaintainTD != null)
                        {
                            try
                            {
                                // Any exception from Abort is ignored so that a new thread still
                                // starts.
                                MaintainTD.Abort();
                            }
                            catch { }
                        }
                        MaintainTD = new Thread(() =>
                        {
                            maintainCache();
                        });
                        MaintainTD.IsBackground = true;
                        MaintainStarted = DateTime.Now;
                        MaintainTD.Start();
                    }
                }
            }
            return CacheLoop;
        }

        static void maintainCache()
        {
            // Runs as a background thread until the process ends, checking every 10 seconds and
            // rebuilding once more than 100 seconds have passed, so a rebuild happens roughly
            // every 100 to 110 seconds. A failed rebuild leaves the previous loop and LastMaintain
            // unchanged, so it is retried on the next check.
            while (true)
            {
                if ((DateTime.Now - LastMaintain).TotalSeconds > 100)
                {
                    try
                    {
                        buildCache();
                        LastMaintain = DateTime.Now;
                    }
                    catch (Exception) { }
                }
                Thread.Sleep(1000 * 10);
            }
        }

        /// <summary>
        /// The new loop is built outside the lock so the old one keeps serving during construction;
        /// the lock guards only the swap.
        /// </summary>
        static MemcachedLoop buildCache()
        {
            CacheConfig config = GetConfiger();
            MemcachedLoop loop = new MemcachedLoop(config);
            lock (Cachelocker)
            {
                CacheLoop = loop;
            }
            return CacheLoop;
        }

        static CacheConfig GetConfiger()
        {
            // Looks under bin\config first, then config, beneath the application base directory;
            // if neither file exists, File.OpenRead throws.
            string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"bin\config\Config.Cache.xml");
            if (!File.Exists(path))
            {
                path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"config\Config.Cache.xml");
            }

            CacheConfig conf = null;
            using (FileStream tmpfs = File.OpenRead(path))
            {
                XmlSerializer mySerializer = new XmlSerializer(typeof(CacheConfig));
                var content = mySerializer.Deserialize(tmpfs);
                conf = content as CacheConfig;
            }
            return conf;
        }
    }

    /// <summary>
    /// 定义了启动缓存服务器的配置条目
    /// </summary>
    [Serializable()]
    public class CacheConfig
    {
        #region 定义了启动缓存服务器的配置条目
        /// <summary>
        /// 服务内容（Mod）
        /// </summary>
        int _ServiceContent;
        /// <summary>
        /// Number of slots on the ring; MemcachedLoop requires at least 1, and no ServerID may
        /// exceed it.
        /// </summary>
        public int ServiceContent
        {
            get { return _ServiceContent; }
            set { _ServiceContent = value; }
        }
        /// <summary>
        /// 单个服务的缓存服务器列表
        /// </summary>
        List<ServerSetting> _SingleClientList;
        public List<ServerSetting> SingleClientList
        {
            get { return _SingleClientList; }
            set { _SingleClientList = value; }
        }

        public CacheConfig()
        {
            ServiceContent = 0;
            SingleClientList = new List<ServerSetting>();
        }
        #endregion
    }


    /// <summary>
    /// 缓存配置
    /// </summary>
    [Serializable()]
    public class ServerSetting
    {
        /// <summary>
        /// 缓存段（在缓存环上的位置）
        /// </summary>
        string _EndPoint;
        /// <summary>
        /// Parsed by SocketUtil as an IPv4 address and a port separated by a colon.
        /// </summary>
        public string EndPoint
        {
            get { return _EndPoint; }
            set { _EndPoint = value; }
        }

        /// <summary>
        /// 缓存服务器ID（在缓存环上播放的优先位置）
        /// </summary>
        int _ServerID;
        /// <summary>
        /// Servers are ordered by this value; slot i goes to the lowest ID above i.
        /// </summary>
        public int ServerID
        {
            get { return _ServerID; }
            set { _ServerID = value; }
        }
    }

}
