/*
 * Stores and reads serialized objects in named memory-mapped files so separate processes can share
 * them by key. Set serializes the object with BinaryFormatter and writes an 8-byte length prefix
 * followed by the payload into a new mapping. Get opens that mapping by name and deserializes what
 * follows the prefix. Both build the mapping name and a named mutex from the key, and both hold
 * the mutex for the whole write or read. Only a server instance keeps its mappings in _caches, and
 * Dispose releases them through the overridable Remove.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO.MemoryMappedFiles;
using System.Threading;

namespace AlneDor.SharedMemoryCache
{
    /// <summary>
    /// 内存映射文件基类
    /// </summary>
    public class MappingFileBase : AlneDor.Framework.Services.SharedMemory.ICacheClient, AlneDor.Framework.Services.SharedMemory.ISharedMemoryCache, IDisposable
    {
        /// <summary>
        /// Raised after a successful Set, outside the mutex, with the new mapping and its name.
        /// </summary>
        public event EventHandler<CacheChangedEventArgs> CacheChanged;

        protected const string _cacheKey = "wpfmap";//cache标示
        protected int _position = 8;//用来存储数据以byte为单位的长度，long占用前8个字节
        /// <summary>
        /// Set by the constructor; it decides whether Set keeps the created mapping in _caches.
        /// </summary>
        protected bool _isServer = false;//是否是服务端

        #region 构造函数
        public MappingFileBase(bool isServer)
        {
            _isServer = isServer;
            // The dictionary is created for clients too, but Set only fills it when _isServer is
            // true.
            _caches = new Dictionary<string, MemoryMappedFile>();
        }
        #endregion

        #region ISharedMemoryCache Members

        public virtual void Set(string key, object data)
        {
            Validate(key);
            if (data == null)
            {
                // Null data is rejected before any mutex or mapping is touched.
                throw new ArgumentNullException(key + ": data is null");
            }
            MemoryStream stream = new MemoryStream();
            BinaryFormatter bf = new BinaryFormatter();
            bool createdNew = false;
            int count = 0;
            var buffer = new byte[4096];

            // The whole object is serialized first, so its length is known before the mapping is
            // sized.
            bf.Serialize(stream, data);
            stream.Seek(0, SeekOrigin.Begin);
            String mappingfile = GetMappingName(key);
            Mutex mutex = new Mutex(false, GetMutexHandleName(key), out createdNew);
            mutex.WaitOne();
            MemoryMappedFile map = null;
            try
            {
            CheckExists(map, stream.Length, mappingfile, key);
            // The size is the payload plus the 8-byte prefix. For example, a 1000-byte payload
            // gives a 1008-byte mapping, with the length in bytes 0 to 7 and the data in bytes 8
            // to 1007. CreateNew fails if a mapping with this name is still open.
            map = MemoryMappedFile.CreateNew(mappingfile,
                 stream.Length + _position);
            if (_isServer) _caches.Add(mappingfile, map);
            using (MemoryMappedViewStream mappingView = map.CreateViewStream())
            {
                // BitConverter.GetBytes of a long yields 8 bytes, which matches _position.
                var lengthBuffer = BitConverter.GetBytes(stream.Length);
                mappingView.Write(lengthBuffer, 0, lengthBuffer.Length);
                while (true)
                {
                    // Copies the payload in 4096-byte chunks until the memory stream is exhausted.
                    count = stream.Read(buffer, 0, buffer.Length);
                    if (count <= 0) break; //解决未将对象引用设置到对象的实例
                    mappingView.Write(buffer, 0, count);
                }
                stream.Close();
                mappingView.Close();
            }
            }
            finally
            {
            // Released in finally, so a failed CreateNew or write does not leave the key locked.
            mutex.ReleaseMutex();//释放互斥锁。
            mutex.Close();//释放内存资源并从系统内核对象表中将其移除。
            }
            // If CreateNew or the write threw, the exception propagates before this point and no
            // event is raised.
            if (CacheChanged != null)
            {
                CacheChanged(this, new CacheChangedEventArgs(map, mappingfile));//触发自定义的缓存改变事件。
            }
        }

        protected virtual void CheckExists(MemoryMappedFile map, long datalength, string mappingfile, string key)
        {
        }

        public T Get<T>(string key)
        {
            object obj = Get(key);

            // A missing or unreadable entry gives default(T); a stored object of another type
            // makes the cast throw.
            return obj == null ? default(T) : (T)obj;
        }

        public T GetById<T>(int ID)
        {
            string tablename = typeof(T).ToString();
            // The key is the type's name after its last dot plus the ID. For example, type
            // Shop.Order with ID 5 reads key "Order_5".
            string key = tablename.Substring(tablename.LastIndexOf('.') + 1) + "_" + ID;
            object obj = Get(key);

            return obj == null ? default(T) : (T)obj;
        }

        public object Get(string key)
        {
            Validate(key);
            BinaryFormatter bf = new BinaryFormatter();
            bool createdNew = false;
            // The first read takes only the 8-byte length prefix, so the loop below starts at the
            // payload.
            int count = 8;//读取BYTE长度，现在是long类型占用8个字节
            var buffer = new byte[9192];
            String mappingfile = GetMappingName(key);
            object result = null;
            Mutex mutex = new Mutex(false, GetMutexHandleName(key), out createdNew);
            mutex.WaitOne();
            try
            {
                using (MemoryMappedFile map = MemoryMappedFile.OpenExisting(mappingfile))
                {
                    using (MemoryMappedViewStream mappingView = map.CreateViewStream())//从映射文件中创建视图流对象。
                    {
                        int read = mappingView.Read(buffer, 0, count);
                        int len = BitConverter.ToInt32(buffer, 0);
                        MemoryStream stream = new MemoryStream();
                        while (true)
                        {
                            // Everything after the prefix, up to the end of the view, is copied
                            // 9192 bytes at a time and then deserialized as one stream.
                            count = mappingView.Read(buffer, 0, buffer.Length);
                            if (count <= 0) break; //解决未将对象引用设置到对象的实例
                            stream.Write(buffer, 0, count);
                        }
                        stream.Seek(0, SeekOrigin.Begin);
                        result = bf.Deserialize(stream);
                        stream.Close();
                        mappingView.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure, including a key with no mapping, is logged and the method returns
                // null.
                AlneDor.Framework.Services.AppLogger.Log(ex.Message);
            }
            finally
            {
                mutex.ReleaseMutex();//释放互斥锁。
                mutex.Close();//释放内存资源并从系统内核对象表中将其移除。
            }
            return result;
        }

        public virtual bool Remove(string key)
        {
            return false;
        }
        #endregion

        protected void Validate(string key)
        {
            // Set and Get reject keys that are null, empty or whitespace, and keys longer than 100
            // characters after trimming; the untrimmed key is still what names the mapping.
            if (string.IsNullOrWhiteSpace(key)) throw new ArgumentException("key is null or empty");
            if (key.Trim().Length > 100) throw new ArgumentException("key is too long");
        }

        ///缓存Map的名称规则：wpfmap_mmf_key,key是全局唯一的。
        protected string GetMappingName(string key)
        {
            //加上Global前缀的是给全计算机用，如果需要在多用户终端服务器中支持，必须在映射的名称前面加前缀“Global\\”
            return "Global\\" + (_cacheKey + "_mmf_" + key).ToLower();
        }

        //缓存互斥句柄的规则：wpfmap_mutex_key,key是全局唯一的
        protected string GetMutexHandleName(string key)
        {
            //mutext不需要加前缀了
            return (_cacheKey + "_mutex_" + key).ToLower();
        }

        #region IDisposable Members

        /// <summary>
        /// 释放对象
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            lock (this)
            {
                if (disposing)
                {
                    if (_caches.Count > 0)
                    {
                        // Keys are copied out first because Remove deletes entries from _caches
                        // during the loop.
                        string[] collections = new string[_caches.Count];
                        _caches.Keys.CopyTo(collections, 0);
                        for (int i = 0; i < collections.Length; i++)
                        {
                            // Stripping the length of the name built for an empty key (the Global
                            // prefix plus "wpfmap_mmf_") recovers the lowercased key, which Remove
                            // turns back into the same mapping name. The base Remove does nothing,
                            // so only an override such as the server's actually releases mappings.
                            Remove(collections[i].Substring(GetMappingName(string.Empty).Length));
                        }
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// 服务端存储共享内存映象文件的散列表，注意这是服务端的
        /// </summary>
        protected Dictionary<string, MemoryMappedFile> _caches = null;
    }
}
