/*
 * Pools connections to one endpoint. Idle SocketUtil objects wait in a FIFO queue, GetSocketUtil
 * creates new ones up to six, and ReclaimSocketUtil queues them again. A background keeper thread
 * for each pool runs every 100 seconds and closes idle connections unused for more than 600
 * seconds, while more than one connection is counted.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Cache.Single.SocketFolder
{
    /// <summary>
    /// 连接对象池
    /// </summary>
    internal class SocketUtilPool
    {
        /// <summary>
        /// Static, so all pools share one lock.
        /// </summary>
        static readonly object locker = new object();
        public int _MinPoolSize;
        public int _MaxPoolSize;
        public string _EndPoint;
        public int _ChillTimeSecond;

        /// <summary>
        /// Incremented for each created connection and decremented only when the keeper destroys
        /// one.
        /// </summary>
        private int ItemCount;//现有连接数
        Queue<SocketUtil> _ReadyUtils;
        private System.Threading.Thread keeper;

        public SocketUtilPool(string EndPoint)
        {
            _EndPoint = EndPoint;
            _ReadyUtils = new Queue<SocketUtil>();
            //启动池时，即先建立一个连接
            var sockutil = new SocketUtil(EndPoint);
            _ReadyUtils.Enqueue(sockutil);
            _ChillTimeSecond = 600;
            _MinPoolSize = 1;
            _MaxPoolSize = 6;
            ItemCount = 1;
            keeper = new System.Threading.Thread(() =>
            {
                while (true)
                {
                    DestroyRedundantSocketUtil();
                    System.Threading.Thread.Sleep(1000 * 100);
                }
            });
            keeper.IsBackground = true;
            keeper.Start();
        }

        public SocketUtil GetSocketUtil()
        {
            lock (locker)
            {
                if (_ReadyUtils.Count() > 0)
                {
                    return _ReadyUtils.Dequeue();
                }
                else
                {
                    // With no idle connection and six already counted, the request fails instead
                    // of waiting.
                    if (this.ItemCount >= _MaxPoolSize)
                    {
                        throw new Exception("对缓存服务器" + _EndPoint + "的连接池超出设置的最大值");
                    }
                    ItemCount++;
                    return new SocketUtil(_EndPoint);
                }
            }
        }

        public void ReclaimSocketUtil(SocketUtil socketUtil)
        {
            if (socketUtil != null)
            {
                // Idle age is measured from the moment the connection is returned.
                socketUtil._lastUse = DateTime.Now;
                lock (locker)
                {
                    _ReadyUtils.Enqueue(socketUtil);
                }
            }
        }

        public void DestroyRedundantSocketUtil()
        {
            if (ItemCount <= _MinPoolSize)
                return;
            SocketUtil sockutil;
            lock (locker)
            {
                // Only the head of the queue is checked on each run, and a fresh connection goes
                // back to the tail; so with three stale idle connections and ItemCount 3, two are
                // closed over the next two runs.
                if (_ReadyUtils.Count() > 0)
                {
                    sockutil = _ReadyUtils.Dequeue();
                    if ((DateTime.Now - sockutil._lastUse).TotalSeconds > _ChillTimeSecond)
                    {//销毁多余连接
                        sockutil.Close();
                        sockutil = null;
                        ItemCount--;
                    }
                    else
                    {
                        _ReadyUtils.Enqueue(sockutil);
                    }
                }
            }
        }
    }
}
