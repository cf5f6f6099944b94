/*
 * Acts as the process-wide owner of shared-memory cache entries. The single instance writes
 * entries through the base Set and keeps each created mapping open in _caches, so the named
 * mapping outlives the call. Register reads loader types from loaders.xml into Loaders. Load and
 * Refresh hand that list to a RefreshService that is pointed back at this server. Remove and the
 * CheckExists hook release the server's handle to an entry while holding the key's named mutex.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO.MemoryMappedFiles;
using System.Threading;

namespace AlneDor.SharedMemoryCache
{
    public class CacheServer : MappingFileBase, AlneDor.Framework.Services.SharedMemory.ICacheServer, AlneDor.Framework.Services.SharedMemory.ISharedMemoryCache
    {
        /// <summary>
        /// Lock object for Instance; it is static so every caller contends on the same monitor.
        /// </summary>
        private static object sync = new object();

        private static CacheServer _instance = null;

        /// <summary>
        /// Static, and once it holds any entries Register returns at once, so the XML is not read
        /// again.
        /// </summary>
        private static List<Framework.Services.TypeMap> _mapList;

        /// <summary>
        /// Created by the first Load or Refresh and reused after that.
        /// </summary>
        private RefreshService _refresher;

        /// <summary>
        ///构造函数
        /// </summary>
        internal CacheServer()
            : base(true)
        {
            //初始化数据加载器
            Loaders = new List<Framework.Services.SharedMemory.ICacheLoader>();
        }
        /// <summary>
        /// 单例模式
        /// </summary>
        public static CacheServer Instance
        {
            get
            {
                // The null check sits inside the lock, so threads racing here still create only
                // one server.
                lock (sync)
                {
                    if (_instance == null)
                    {
                        // The constructor passes true to the base, which makes Set keep each new
                        // mapping in _caches.
                        _instance = new CacheServer();
                    }
                }
                return _instance;
            }
        }
        /// <summary>
        /// 只能被父类中的 set方法调用
        /// </summary>
        protected override void CheckExists(MemoryMappedFile map, long datalength, string mappingfile, string key)
        {
            // Called by Set while it holds the key's mutex. If the server already tracks a mapping
            // under this name, that mapping is disposed and dropped before Set calls CreateNew for
            // the same name. Remove waits on the same named mutex again, and this succeeds because
            // a Windows mutex can be re-acquired by the thread that already owns it.
            if (_caches.ContainsKey(mappingfile))
            {
                Remove(key);
            }
        }

        public override bool Remove(string key)
        {
            Validate(key);
            bool isLocked = false;
            String mapping = GetMappingName(key);
            // The mutex name comes from the key in the same way as in Get and Set, so this removal
            // is serialized against reads and writes of the same key.
            Mutex mutex = new Mutex(false, GetMutexHandleName(key), out isLocked);
            mutex.WaitOne();
            if (_caches.ContainsKey(mapping))
            {
                // Disposing closes only the server's handle; the named mapping remains while any
                // other process still has it open.
                _caches[mapping].Dispose();
                _caches.Remove(mapping);
            }
            mutex.ReleaseMutex();//释放互斥锁。
            mutex.Close();//释放内存资源并从系统内核对象表中将其移除。
            // Returns true whether or not the key was tracked.
            return true;
        }

        /// <summary>
        /// 数据加载钩子
        /// </summary>
        public List<Framework.Services.SharedMemory.ICacheLoader> Loaders { get; set; }

        /// <summary>
        /// 刷新指定的key
        /// </summary>
        /// <param name="key"></param>
        public void Refresh(string key)
        {
            // Without a loader list there is nothing to run, so the call does nothing.
            if (Loaders == null) return;
            // The refresher is built once from the Loaders list current at the first Load or
            // Refresh; later calls reuse it and only re-point Server at this instance.
            if (_refresher == null) _refresher = new RefreshService(Loaders);
            _refresher.Server = this;
            _refresher.Refresh(key);
        }
        /// <summary>
        /// 全部刷新
        /// </summary>
        public void Refresh()
        {
            if (Loaders == null) return;
            if (_refresher == null) _refresher = new RefreshService(Loaders);
            _refresher.Server = this;
            _refresher.Refresh();
        }
        /// <summary>
        /// 加载
        /// </summary>
        public void Load()
        {
            if (Loaders == null) return;
            if (_refresher == null) _refresher = new RefreshService(Loaders);
            _refresher.Server = this;
            _refresher.Load();
        }

        /// <summary>
        /// 注册加载器列表
        /// </summary>
        public void Register()
        {
            if (_mapList != null && _mapList.Count > 0) return;

            // A missing config directory leaves Loaders unchanged.
            if (!Directory.Exists(Framework.Services.AppSettings.ConfigPath)) return;

            string maplist = Path.Combine(Framework.Services.AppSettings.ConfigPath, "loaders.xml");

            using (FileStream fileStream = File.OpenRead(maplist))
            using (System.Xml.XmlReader reader = System.Xml.XmlReader.Create(fileStream, new System.Xml.XmlReaderSettings { DtdProcessing = System.Xml.DtdProcessing.Prohibit, XmlResolver = null }))
            {
                System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(typeof(List<Framework.Services.TypeMap>));
                object mapList = serializer.Deserialize(reader);
                _mapList = mapList as List<Framework.Services.TypeMap>;
            }
            for (int i = 0; i < _mapList.Count; i++)
            {
                var map = _mapList[i];
                // MapToType is resolved case-insensitively, and a type name that cannot be found
                // throws here.
                Type loaderType = Type.GetType(map.MapToType, true, true);
                if (loaderType == null) continue;
                // Each type is created through its parameterless constructor; a type that does not
                // implement ICacheLoader yields null and is skipped.
                var loader = Activator.CreateInstance(loaderType) as Framework.Services.SharedMemory.ICacheLoader;
                if (loader == null)
                {
                    continue;
                }
                Loaders.Add(loader);
            }
        }
    }
}
