/*
 * Keeps the writing side of the shared-memory cache as one lazily created process-wide instance
 * built in server mode, so every map it writes stays recorded and open in its dictionary. Before a
 * write creates a map, the CheckExists override disposes any map this process already holds under
 * the same name. Remove does that disposal under the key's named mutex. Register builds loader
 * objects from a loaders.xml list of type names, and Refresh and Load pass that list to
 * RefreshService.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.IO.MemoryMappedFiles;
using System.IO;
using System.Xml.Serialization;
using AlneDor.Framework.Core;
using AlneDor.Framework.Services.SharedMemory;

namespace SharedMemoryCache
{
    /// <summary>
    /// 缓存服务端
    /// </summary>
    public class CacheServer : MappingFileBase, ICacheServer, ISharedMemoryCache
    {
        static object sync = new System.Object();

        static private CacheServer _instance = null; 

        private static List<TypeMap> _mapList;

        internal CacheServer():base(true){
            Loaders = new List<ICacheLoader>();
        }

        /// <summary>
        /// 缓存实例
        /// </summary>
        public static CacheServer Instance
        {
            get
            {
                // Checking and creating under the shared lock means concurrent first calls still
                // produce a single instance.
                lock(sync)
                {
                    if (_instance == null)
                    {
                        _instance = new CacheServer();
                    }
                }
                return _instance;

            }
        }


        /// <summary>
        /// 通过key来检查相同key的map映射是否存在,如果存在则移除
        /// </summary>
        /// <param name="map"></param>
        /// <param name="datalength"></param>
        /// <param name="mappingfile"></param>
        /// <param name="key"></param>
        protected override void CheckExists(MemoryMappedFile map, long datalength, string mappingfile, string key)
        {
            if(_caches.ContainsKey(mappingfile))
            {
                // Set calls this while it holds the key's mutex, and the nested wait in Remove
                // succeeds because a thread may wait again on a mutex it already owns. Without
                // this removal, CreateNew would throw because the name is still held open here.
                Remove(key);
            }
        }

        /// <summary>
        /// 通过key移除某一项
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public override bool Remove(string key) {
            Validate(key);
            bool createNew = false;
            string mapName = GetMappingName(key);
            Mutex mutex = new Mutex(false, GetMutexHandleName(key), out createNew);
            mutex.WaitOne();
            if(_caches.ContainsKey(mapName)) {
                // Disposing closes only this process's handle to the named map.
                _caches[mapName].Dispose();               
                _caches.Remove(mapName);
            }            
            mutex.ReleaseMutex();
            mutex.Close();
            return true;
        }

        #region ICacheServer 成员

        public List<ICacheLoader> Loaders
        {
            get;
            set;
        }

        public void Refresh()
        {
            if (Loaders == null) return;
            new RefreshService(Loaders).Refresh();
        }

        public void Load()
        {
            if (Loaders == null) return;
            new RefreshService(Loaders).Load();
        }

        public void Register()
        {
            // A loaded non-empty list blocks repeat calls, while a missing config directory
            // returns before anything is loaded.
            if(_mapList != null && _mapList.Count > 0) return;
            //读取自动加载配置文件
            if (!System.IO.Directory.Exists(Settings.ConfigFilePath)) return;
            string fileName = Path.Combine(Settings.ConfigFilePath, "loaders.xml");           
            using(FileStream reader = System.IO.File.OpenRead(fileName))
            {
                XmlSerializer xml = new XmlSerializer(typeof (List<TypeMap>));
                object data = xml.Deserialize(reader);
                _mapList = data as List<TypeMap>;
            }        
            for(int i = 0; i < _mapList.Count; i++) {
                TypeMap map = _mapList[i];
                // The true arguments make lookup throw on unknown names and ignore case.
                // CreateInstance needs a public parameterless constructor, and types that are not
                // ICacheLoader are skipped.
                Type t =Type.GetType(map.MapToType, true, true);
                if(t == null) {
                    continue;
                }
                ICacheLoader loader = Activator.CreateInstance(t) as ICacheLoader;
                if(loader == null) continue;
                Loaders.Add(loader);
            }
        }
        #endregion

    }
}
