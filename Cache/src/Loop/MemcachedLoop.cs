/*
 * Maps each key to one memcached server. The constructor fills a table of ServiceContent slots
 * with SingleServer instances. Every operation then hashes the key to a slot and forwards the call
 * to that slot's server. Each key therefore lives on one server, and the mapping stays the same
 * while the configuration does.
 */
using System;
using System.Linq;
using Cache.Single;
using Cache.Format;

namespace Cache.Loop
{
    /// <summary>
    /// 缓存环
    /// </summary>
    /// <remarks>
    /// 
    /// 缓存环应该只能生成一个
    /// 
    /// 缓存环内部依据配置，生成缓存单机服务器，由其负责具体对单缓存服务器进行相关操作
    /// 
    /// 
    /// 缓存环对象相应的键的相关操作
    /// </remarks>
    internal class MemcachedLoop
    {
        CacheConfig _LoopSet;
        System.Collections.Hashtable _ServiceHt;
        public MemcachedLoop(CacheConfig LoopSet)
        {
            _LoopSet = new CacheConfig();
            _ServiceHt = new System.Collections.Hashtable();

            //判断服务集合
            if (LoopSet.ServiceContent < 1 || LoopSet.SingleClientList == null || LoopSet.SingleClientList.Count < 1)
                throw new Exception("重置参数错误，服务器列表为空或集群容量为零。");
            if (LoopSet.SingleClientList.Where(ww => ww.ServerID > LoopSet.ServiceContent).Count() > 0)
            {
                throw new Exception("重置参数错误，服务器列表中存在服务器ID大于集群容量者。");
            }

            _LoopSet.ServiceContent = LoopSet.ServiceContent;
            _LoopSet.SingleClientList =
                LoopSet.SingleClientList.OrderBy(oo => oo.ServerID).ToList();

            //处理缺省n号服务器
            //4 5 7 9 _LoopSet.ServiceContent=11  对应是：4 5 7 9
            var DeFirst = _LoopSet.SingleClientList[0];
            var DeServer = BuildServerBySet(DeFirst);

            // Slot i takes the server with the smallest ID greater than i; slots past the largest
            // ID wrap to the lowest-ID server. With IDs 4, 5, 7, 9 and 11 slots: 0-3 go to 4, 4 to
            // 5, 5-6 to 7, 7-8 to 9, and 9-10 to 4.
            for (int i = 0; i < _LoopSet.ServiceContent; i++)
            {
                var sv =
                    _LoopSet.SingleClientList
                    .Where(ww => ww.ServerID > i)
                    .OrderBy(oo => oo.ServerID)
                    .FirstOrDefault();
                if (sv != null)
                {
                    // Each slot gets its own SingleServer object, but connections are pooled per
                    // endpoint, so slots sharing an endpoint share sockets.
                    var Server = BuildServerBySet(sv);
                    _ServiceHt.Add(i, Server);
                }
                else
                {
                    _ServiceHt.Add(i, DeServer);
                }
            }
        }

        SingleServer BuildServerBySet(ServerSetting TheSet)
        {
            return new SingleServer(TheSet.EndPoint) { ServerID = TheSet.ServerID };
        }

        SingleServer getSingleClient(string key)
        {
            // E.g. key "a": the hash is 23*31+97 = 810, and 810 % 11 = 7, so with the layout above
            // the key goes to server 9.
            int ServierIno = StableHash(key) % _LoopSet.ServiceContent;
            return _ServiceHt[ServierIno] as SingleServer;
        }

        /// <summary>
        /// Deterministic multiply-by-31 hash that wraps on overflow and clears the sign bit, so
        /// every process maps a key to the same slot, which string.GetHashCode does not promise.
        /// </summary>
        private static int StableHash(string key)
        {
            unchecked
            {
                int h = 23;
                foreach (char c in key)
                    h = h * 31 + c;
                return h & 0x7FFFFFFF;
            }
        }

        #region 细节功能
        /// <summary>
        /// 删除指定key
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public bool Delete(string key)
        {
            //发生请求的集群中，每个值在一个服务器存在
            SingleServer client = getSingleClient(key);
            return client.Delete(key);
        }


        /// <summary>
        /// 是否存在，发起请求的机子应该都有一份。 存在任何一个，即表示存在
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public bool Exists(string key)
        {
            // Fetches and deserializes the whole item; any failure inside Get also reads as
            // absent.
            return Get(key) != null;
        }


        /// <summary>
        /// 根据key从HASH表中取得对象
        /// </summary>
        public CachedContent Get(string key)
        {
            return getSingleClient(key).Get(key);
        }

        /// <summary>
        /// 插入对象
        /// 这里是绝对过期时间
        /// </summary>
        /// <param name="key"></param>
        /// <param name="value"></param>
        /// <param name="expiry">保存时间 单位 分钟</param>
        /// <returns></returns>
        public bool Set(string key, CachedContent value, int expiry = 24)
        {
            // Expiry in minutes is passed through unchanged; SingleServer.SetItem replaces values
            // below 1 or above 1000 with 1000.
            return getSingleClient(key).Set(key, value, expiry);
        }

        #endregion
    }
}
