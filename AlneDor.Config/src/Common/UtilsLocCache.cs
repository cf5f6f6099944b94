using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using AlneDor.Config.Service;
using AlneDor.Framework.Services;
using AlneDor.Model;
using AlneDor.Model.Custom;

namespace AlneDor.Config.Common
{
    /// <summary>
    /// 客户端本地缓存：基础表整表读入后按类型保存，增删改后由调用处更新
    /// </summary>
    public static class UtilsLocCache
    {
        static readonly Dictionary<Type, IList> caches = new Dictionary<Type, IList>();

        /// <summary>
        /// 整表数据；fromCache为false时重新读取
        /// </summary>
        public static List<T> GetCacheAll<T>(bool fromCache = true) where T : BaseModel, new()
        {
            lock (caches)
            {
                IList list;
                if (!fromCache || !caches.TryGetValue(typeof(T), out list))
                {
                    // 病人与挂号的缓存不是表，由服务读出（病人三个月、挂号当日，与查询框的首次读取相同）
                    list = typeof(T) == typeof(BsPatientCache) ? (IList)CommonServices.GetAllPatientListCache(0, DateTime.Today.AddMonths(-3), DateTime.Today, UserProfiles.LocationID)
                        : typeof(T) == typeof(OuHosInfoCache) ? (IList)CommonServices.SearchOuHosInfoByDate(DateTime.Today, DateTime.Today)
                        : DBClientService.GetAllList<T>();
                    caches[typeof(T)] = list;
                }
                return ((List<T>)list).ToList();
            }
        }

        /// <summary>
        /// 整表数据（key为缓存名，即类型名）
        /// </summary>
        public static List<T> GetCacheAll<T>(string key, bool fromCache) where T : BaseModel, new()
        {
            return GetCacheAll<T>(fromCache);
        }

        /// <summary>
        /// 符合条件的数据
        /// </summary>
        public static List<T> GetCache<T>(Func<T, bool> predicate, bool fromCache = true) where T : BaseModel, new()
        {
            return GetCacheAll<T>(fromCache).Where(predicate).ToList();
        }

        /// <summary>
        /// 第一条符合条件的数据，没有时为null
        /// </summary>
        public static T GetCacheEntity<T>(Func<T, bool> predicate) where T : BaseModel, new()
        {
            return GetCacheAll<T>().FirstOrDefault(predicate);
        }

        /// <summary>
        /// 按ID取，没有时为null
        /// </summary>
        public static T GetCacheByID<T>(int id) where T : BaseModel, new()
        {
            return GetCacheAll<T>().FirstOrDefault(t => t.ID == id);
        }

        /// <summary>
        /// 以新读取的数据替换缓存
        /// </summary>
        public static void RefreshCache<T>(List<T> list) where T : BaseModel, new()
        {
            lock (caches)
                caches[typeof(T)] = list.ToList();
        }

        /// <summary>
        /// 新增或替换缓存中同ID的一条（存副本：调用方的对象仍在界面上编辑）
        /// </summary>
        public static void RenewCacheEntity<T>(T entity) where T : BaseModel, new()
        {
            lock (caches)
            {
                IList list;
                if (!caches.TryGetValue(typeof(T), out list))
                    return;
                List<T> items = (List<T>)list;
                items.RemoveAll(t => t.ID == entity.ID);
                items.Add(entity.DeepClone<T>());
            }
        }

        /// <summary>
        /// 从缓存中移除一条
        /// </summary>
        public static void RemoveCacheEntityByID<T>(int id) where T : BaseModel, new()
        {
            lock (caches)
            {
                IList list;
                if (caches.TryGetValue(typeof(T), out list))
                    ((List<T>)list).RemoveAll(t => t.ID == id);
            }
        }
    }
}
