/*
 * Keeps one SocketUtilPool per endpoint string, creating it on first request under a lock on the
 * pool list. Returned connections are routed back to the pool whose endpoint matches their own.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Cache.Single.SocketFolder
{
    /// <summary>
    /// SocketUtil 对象管理
    /// </summary>
    internal class SocketUtilManage
    {
        static List<SocketUtilPool> _SocketUtilPools = new List<SocketUtilPool>();

        public static SocketUtil GetSocketUtil(string endPoint)
        {
            SocketUtilPool pool;
            lock (_SocketUtilPools)
            {
                pool =
                    _SocketUtilPools.Where(ww => ww._EndPoint == endPoint).FirstOrDefault();
                if (pool == null)
                {
                    try
                    {
                        // If creating the pool throws, null is returned and callers get no
                        // connection.
                        pool = new SocketUtilPool(endPoint);
                        _SocketUtilPools.Add(pool);
                    }
                    catch (Exception) { return null; }
                }
            }
            // Borrowed outside the list lock; the pool may throw when it has reached its maximum.
            return pool.GetSocketUtil();
        }

        public static void ReclaimSocketUtil(SocketUtil socketUtil)
        {
            if (socketUtil == null)
                return;
            SocketUtilPool pool;
            lock (_SocketUtilPools)
                pool = _SocketUtilPools.Where(ww => ww._EndPoint == socketUtil._EndPoint).FirstOrDefault();
            if (pool != null)
            {
                pool.ReclaimSocketUtil(socketUtil);
            }
        }
    }
}
