/*
 * Validates keys and values, converts values through an ObjectFormatter to and from their stored
 * form, and hands storage to a MemcachedLoop obtained from CacheFactory. Reads run Get then
 * ToObject, and writes run ToCached then Set with a capped expiry. Exists, Get<T> and the indexer
 * all route through Get or Set, so the same key checks apply everywhere.
 */
using System;
using Cache.Loop;
using Cache.Format;
using AlneDor.Framework.Services;

namespace Cache
{
    public class CachedProxy : ICache
    {
        private MemcachedLoop _Cached;
        private ObjectFormatter _Formatter;

        public CachedProxy()
        {
            this._Formatter = new ObjectFormatter();
            // Every call on this proxy shares the one loop obtained here at construction.
            this._Cached = CacheFactory.GetKadCache();
        }

        #region ICache 成员

        public bool Delete(string key)
        {
            // Null, empty or whitespace-only keys throw instead of reaching the store.
            if (!string.IsNullOrWhiteSpace(key))
            {
                return _Cached.Delete(key);
            }
            else
            {
                throw new Exception("key不能为null");
            }
        }
        /// <summary>
        /// 检测键如key的数据是否存在于cache中。是返回true,否则返回false.
        /// </summary>
        public bool Exists(string key)
        {
            // This does a full read and conversion, so a stored value that converts to null
            // reports false.
            return this.Get(key) != null;
        }
        /// <summary>
        /// 获取指定key的值(若键或值不存在，则返回null)
        /// </summary>
        /// <param name="key">键</param>
        /// <returns>值</returns>
        public object Get(string key)
        {
            if (!string.IsNullOrWhiteSpace(key))
            {
                return _Formatter.ToObject(this._Cached.Get(key));
            }
            else
            {
                throw new Exception("key不能为null");
            }
        }
        /// <summary>
        ///获取强类型值
        /// </summary>
        public T Get<T>(string key) where T:class
        {
            object value = this.Get(key);
            // The as cast returns null for a missing value or one of another type, rather than
            // throwing.
            return value as T;
        }
        /// <summary>
        /// 改变缓存
        /// </summary>
        /// <param name="key">缓存键</param>
        /// <param name="value">值</param>
        /// <param name="expiry">有效期(小时)，默认1天</param>
        public bool Set(string key, object value, int expiry = 24)
        {
            if (value != null && !string.IsNullOrWhiteSpace(key))
            {
                // An expiry above 1000 hours is clamped, so 2000 becomes 1000; zero or negative
                // values pass through unchanged.
                if(expiry>1000)
                    expiry = 1000;
            return this._Cached.Set(key, _Formatter.ToCached(value), expiry);
            }
            else
            {
                throw new Exception("key和value不能为null");
            }
            
        }
        /// <summary>
        /// 获取或设置某个键
        /// </summary>
        public object this[string key]
        {
            get
            {
                return this.Get(key);
            }
            set
            {
                // The setter always uses the default 24-hour expiry and throws when Set returns
                // false.
                bool isok = this.Set(key, value);
                if (!isok)
                {
                    throw new Exception("缓存设置不成功");
                }
            }
        }
        #endregion
    }
}
