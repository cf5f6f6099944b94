/*
 * Reads configuration records from a persistence service and returns them deserialized by a JSON
 * serializer, keeping a static list of cached records that all instances share. Get by key returns
 * cached entries under three minutes old directly, returns entries three to ten minutes old while
 * a new thread reloads them, and otherwise reads the store synchronously. GetMulti queries the
 * store on every call by owner and type name, and refreshes the cache for each record found.
 * GetFirst looks in the cache by config name before it queries. All access to the shared list goes
 * through one static lock, and every write first removes any entry with the same key.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Linq;
using System.Linq.Expressions;
using AlneDor.Framework.Services;
using System.Threading;

namespace Config
{
    /// <summary>
    /// 配置读取类
    /// </summary>
    public class Configer : IConfiger
    {
        /// <summary>
        /// 持续化服务
        /// </summary>
        IDataPersist Persist = ServiceTaker.GetService<IDataPersist>(AppSettings.ConfigDB_Key);

        /// <summary>
        /// 序列化服务
        /// </summary>
        static IJsonSerializer Serializer;

        /// <summary>
        /// 配置缓存
        /// </summary>
        static List<CacheObject<ConfigEntity>> configItemList;

        /// <summary>
        /// 锁协调
        /// </summary>
        static readonly object locker;


        /// <summary>
        /// 静态构造
        /// </summary>
        static Configer()
        {
            // The static constructor runs once, before any instance or static member is used, so
            // the lock and list exist before the first read.
            locker = new object();
            
            // 初始化JSON序列化服务
             Serializer = ServiceTaker.GetService<IJsonSerializer>();

             // 初始化配置实体缓存
            configItemList = new List<CacheObject<ConfigEntity>>();

        }

        /// <summary>
        /// 指定 Key 读取配置Config
        /// </summary>
        /// <param name="key">Key</param>
        /// <returns></returns>
        private string Get(string key)
        {
            // The act closure below captures this variable, so the synchronous path returns
            // whatever act assigned to it.
            ConfigEntity ConfigBody = null;

            // Readers take the same lock as the writers, as a reload thread may change the shared
            // list at once.
            CacheObject<ConfigEntity> cached;
            // Null when no entry has this key; the found entry is then read outside the lock.
            lock (locker) cached = configItemList.Where(ww => ww.CasheKey == key).FirstOrDefault();

            // 判断缓存是否存在
            if (cached != null && cached.DeclineTime > DateTime.Now)
            {
                // The entry was created less than three minutes ago.
                ConfigBody = cached.CacheData;
                // 使用缓存
            }
            else
            {
                // 缓存不存在

                Action act = () =>
                {
                    // 从数据库读取
                    ConfigBody = Persist.GetQueryable<ConfigEntity>().FirstOrDefault(ww => ww.ConfigKey == key);

                    // 添加缓存
                    if (ConfigBody != null)
                    {
                        lock (locker)
                        {
                            // The CacheObject constructor sets both deadlines from now, so each
                            // reload restarts the three- and ten-minute windows.
                            var configItem = new CacheObject<ConfigEntity>();
                            configItem.CasheKey = key;
                            configItem.CacheData= ConfigBody;
                            // Removing before adding leaves one entry for this key after the
                            // write.
                            configItemList.RemoveAll(ww => ww.CasheKey == key);
                            configItemList.Add(configItem);
                           
                        }
                    }
                    
                };

                // Reached only when the entry is missing or at least three minutes old: an entry
                // cached at minute 0 and read at minute 5 is reloaded in the background, but read
                // at minute 11 it is loaded synchronously.
                if (cached != null ? cached.DisabledTime > DateTime.Now : false)
                {
                   ConfigEntity stale = cached.CacheData;

                    ThreadStart threadStart1 = () => { act(); }; 
                    // Each stale read starts its own thread, so concurrent stale reads of one key
                    // each run a reload.
                    Thread threadOne = new Thread(threadStart1);
                    threadOne.Start();
                    // 重新读取的线程也写 ConfigBody：返回的是启动前取得的缓存
                    return stale.ConfigData;
                }
                else
                {
                    // 从数据库直接读取
                    act();
                }
               
            }

            // Null when the store has no record for the key.
            return ConfigBody?.ConfigData;

        }

        /// <summary>
        /// 指定 Key 读取配置Config
        /// </summary>
        /// <typeparam name="T">Type</typeparam>
        /// <param name="key">Key</param>
        /// <returns></returns>
        public T Get<T>(string key) where T:class ,new()
        {
           
            // 从数据库或缓存中读取数据
            string data = Get(key);

            // The raw string goes to the serializer unchanged, including null when no record was
            // found.
            T entity = Serializer.Deserialize<T>(data);

            return entity;
           
        }


        /// <summary>
        /// 指定类型和owner读取配置列表
        /// </summary>
        /// <typeparam name="T">领域完整名称</typeparam>
        /// <param name="owner">归属者</param>
        /// <returns>序列化配置项</returns>
        public List<T> GetMulti<T>(string owner) where T : class, new()
        {
            List<T> entityList = new List<T>();

            List<ConfigEntity> configList = new List<ConfigEntity>();

            // Records match only if TypeName equals the namespace-qualified name of T.
            configList = Persist.GetQueryable<ConfigEntity>().Where(ww => ww.Owner == owner && ww.TypeName == typeof(T).FullName).ToList();

            foreach (var configItem in configList)
            {
                var configItemTemp = configItem;

                // Each new entry gets fresh three- and ten-minute deadlines.
                var config = new CacheObject<ConfigEntity>();

                config.CasheKey = configItemTemp.ConfigKey;
                config.CacheData = configItemTemp;
                // Same lock as the reload in Get, which may write the shared list at once.
                lock (locker)
                {
                    configItemList.RemoveAll(ww => ww.CasheKey == config.CasheKey);
                    configItemList.Add(config);
                }
                
            }

            // Returns one deserialized item per matched record, in the order the store returned
            // them.
            foreach (var configItem in configList)
            {
                var configItemTemp=configItem;
                // 反序列化
                T entity = Serializer.Deserialize<T>(configItemTemp.ConfigData);
                entityList.Add(entity);
            }

            return entityList;
        }


        /// <summary>
        /// 指定类型和configName读取配置列表
        /// </summary>
        /// <typeparam name="T">领域完整名称</typeparam>
        /// <param name="configName">configName</param>
        /// <returns>序列化配置项</returns>
        public T GetFirst<T>(string configName) where T : class, new()
        {
            var configCache = new CacheObject<ConfigEntity>();
            // The cache is searched on ConfigName alone, whatever the entry's age; only the store
            // query below also requires TypeName to equal T's full name.
            lock (locker) configCache = configItemList.Where(ww => ww.CacheData.ConfigName == configName).FirstOrDefault();

            ConfigEntity configBody = null;
            if (configCache != null)
            {
                configBody = configCache.CacheData;
            }
            else
            {
                // A record read here is returned without being added to the cache.
                configBody = Persist.GetQueryable<ConfigEntity>()
                                    .Where(ww => ww.ConfigName == configName && ww.TypeName == typeof(T).FullName)
                                    .FirstOrDefault();
            }

               // 反序列化
                T entity = Serializer.Deserialize<T>(configBody?.ConfigData);

                return entity;
        }



        /// <summary>
        /// Calls through IConfiger get the raw data string with the same caching as the private
        /// Get.
        /// </summary>
        string IConfiger.Get(string key)
        {
            return Get(key);
        }
    }
}
