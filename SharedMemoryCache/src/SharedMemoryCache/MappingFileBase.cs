/*
 * Stores serializable objects in named memory-mapped files so other processes can read them by
 * key, with each key giving a map name and a mutex name built from the same lowercase prefix. Set
 * serializes with BinaryFormatter, writes an 8-byte length header and then the payload, and raises
 * CacheChanged after releasing the mutex. Get opens the named map, skips the header and
 * deserializes the rest. Subclasses decide through CheckExists and Remove how an existing map is
 * dropped, and only server-mode instances keep created maps in the dictionary that Dispose walks.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO.MemoryMappedFiles;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Threading;
using AlneDor.Framework.Services;
using AlneDor.Framework.Services.SharedMemory;

namespace SharedMemoryCache
{
    /// <summary>
    /// 文件映射缓存基类
    /// </summary>
    public class MappingFileBase : ICacheClient, ISharedMemoryCache, IDisposable
    {
        /// <summary>
        /// 所有的映射文件标识的前缀
        /// </summary>
        protected const string _cacheKey = "map";

        /// <summary>
        /// 缓存数据变化通知事件
        /// </summary>
        public event EventHandler<CacheChangedEventArgs> CacheChanged;

        /// <summary>
        /// 从8个字节处开始分配内存,前8个字节(long)用于存储映射文件的大小
        /// </summary>
        protected int _position = 8;

        /// <summary>
        /// 指示当前缓存是服务端还是客户端, 主要解决了在调用caches的remove方法时, server端已经移除映射文件,而client端没有移除,
        /// 这样在client端必然会报错,所以,client端不会进行Remove操作,所以采用了此方案
        /// </summary>
        protected bool _isServer = false;

        /// <summary>
        /// 缓存映射文件字典
        /// </summary>
        protected Dictionary<string, MemoryMappedFile> _caches = null;

        /// <summary>
        /// 初始化类<see cref="MappingFileBase"/>的新实例。
        /// </summary>
        /// <param name="isServer">if set to <c>true</c> [is server].</param>
        public MappingFileBase(bool isServer) {
            // Set records created maps in _caches only when this is true, so a client's dictionary
            // stays empty and its Dispose removes nothing.
            _isServer = isServer;
            _caches = new Dictionary<string, MemoryMappedFile>();
        }

        /// <summary>
        ///  设置MAP映射
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="key"></param>
        /// <param name="data"></param>
        public virtual void Set<T>(string key, T data)
        {
            Validate(key);
            // 如果传入的数据为null，则直接抛异常
            if (data == null)
            {
                throw new ArgumentNullException("data is null");
            }
            MemoryStream stream = new MemoryStream();
            BinaryFormatter serializer = new BinaryFormatter();

            bool createNew = false;
            int readLength = 0;
            byte[] buffer = new byte[1024 * 4];
            //serializer序列化
            serializer.Serialize(stream, data);  
            // Rewinds so the copy loop below starts from the first serialized byte.
            stream.Seek(0, SeekOrigin.Begin);

            string mapName = GetMappingName(key);
            // Every process using the same key opens the same named mutex, so reads and writes of
            // one key are serialized across processes; createNew is not consulted.
            Mutex mutex = new Mutex(false, GetMutexHandleName(key), out createNew);
            mutex.WaitOne();
            //CheckExists方法，用于在map容器中已存在相同key的项时进行移除
            MemoryMappedFile map = null;
            try {
            // This runs inside the mutex, so removing an old map and creating the new one happen
            // as one step for other users of the key; map is still null when passed.
            CheckExists(map, stream.Length, mapName, key);
            // Capacity is the payload plus the header, so a 1000-byte serialized object gives a
            // 1008-byte map.
            map = MemoryMappedFile.CreateNew(mapName, stream.Length + _position);// 开辟一块内存

            // Storing the map keeps its handle open, so readers can still open the name after Set
            // returns.
            if(_isServer)  _caches.Add(mapName, map);

            using (var buffViewStream = map.CreateViewStream()) {
                //_position表示前几个字节用于描述MemoryMappedFile的大小，以方便做判断
                byte[] bLength = BitConverter.GetBytes(stream.Length);
                // The header holds the payload length as the 8 bytes of a long in machine byte
                // order.
                buffViewStream.Write(bLength, 0, bLength.Length);
                //将缓冲数组中的序列写到stream中
                while ((readLength = stream.Read(buffer, 0, buffer.Length)) > 0) {
                    buffViewStream.Write(buffer, 0, readLength);
                }
                stream.Close();
                buffViewStream.Close();
            }

            } finally {
            mutex.ReleaseMutex();
            mutex.Close();
            }
            // The event is raised outside the mutex, so handlers do not hold up other processes
            // waiting on the key.
            if(CacheChanged != null) {
                CacheChanged(this, new CacheChangedEventArgs(map, mapName));
            }
        }

        /// <summary>
        /// 通过key来检查相同key的map映射是否存在,如果存在则移除
        /// </summary>
        /// <param name="map"></param>
        /// <param name="datalength"></param>
        /// <param name="mappingfile"></param>
        /// <param name="key"></param>
        protected virtual void CheckExists (MemoryMappedFile map, long datalength, string mappingfile, string key)
        {

        }

        /// <summary>
        /// 通过key获取值
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="key"></param>
        /// <returns></returns>
        public T Get<T>(string key) {
            Validate(key);
            BinaryFormatter serializer = new BinaryFormatter();

            bool createNew = false;
            int bufferLength = 8;
            byte[] buffer = new byte[9192];
            string mapName = GetMappingName(key);
            object retVal = null;
            Mutex mutex = new Mutex(false, GetMutexHandleName(key), out createNew);
            mutex.WaitOne();
            try {
                using (var map = MemoryMappedFile.OpenExisting(mapName)) {
                    using (var buffViewStream = map.CreateViewStream()) {
                        buffViewStream.Read(buffer, 0, bufferLength);
                        // The stored length is read here but does not bound the copy below.
                        Int32 length = BitConverter.ToInt32(buffer, 0);
                        MemoryStream stream = new MemoryStream();
                        int readLength = 0;
                        // Copies every byte after the header until the view is exhausted, so the
                        // copy is not limited to the stored length.
                        while ((readLength = buffViewStream.Read(buffer, 0, buffer.Length)) > 0) {
                            //将缓冲数组中的序列写到stream中
                            stream.Write(buffer, 0, readLength);
                        }
                        stream.Seek(0, SeekOrigin.Begin);
                        retVal = serializer.Deserialize(stream);
                        stream.Close();
                        buffViewStream.Close();
                    }
                }
            } catch (Exception) {
            } finally {
                mutex.ReleaseMutex();
                mutex.Close();
            }
            // A missing entry yields default(T), but a stored object of another type throws
            // InvalidCastException here, outside the try.
            return retVal == null ? default(T) : (T)retVal;
                 
        }

        /// <summary>
        /// 通过key移除某一项
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public virtual bool Remove(string key)
        {
            // The base does nothing and reports false, and CacheServer overrides it.
            return false;
        }   

        /// <summary>
        /// key值验证
        /// </summary>
        /// <param name="key"></param>
        protected void Validate(string key) {
            // The length check uses the trimmed key, so 101 non-space characters fail, but the
            // untrimmed key is what goes into the names.
            if (string.IsNullOrWhiteSpace(key)){
                throw new ArgumentException("key is null or empty"); 
            }
            if(key.Trim().Length > 100) {
                throw new ArgumentException("key is too long"); 
            }
        }

        /// <summary>
        ///获取映射的名字
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        protected string GetMappingName(string key) {
            // Lowercasing makes keys that differ only in case share a map, so "Users" becomes
            // "map_mmf_users".
            return (_cacheKey + "_mmf_" + key).ToLower();
        }

        /// <summary>
        /// 获取句柄的名字
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        protected string GetMutexHandleName(string key) {
            return (_cacheKey + "_mutex_" + key).ToLower();
        }
        #region IDisposable 成员

        /// <summary>
        /// 执行与释放或重置非托管资源相关的应用程序定义的任务。
        /// </summary>
        public void Dispose() {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Dispose(bool disposing) 执行除了释放托管对象之外的所有资源释放
        /// </summary>
        /// <param name="disposing"></param>
        private void Dispose(bool disposing) {
            lock(this) {
                if(disposing) {
                    //释放所有对象
                    if(_caches.Count > 0) {
                        // Keys are copied first because Remove deletes entries from _caches while
                        // the loop runs.
                        string[] keys = new string[_caches.Count];
                        _caches.Keys.CopyTo(keys, 0);
                        for(int i = 0; i < keys.Length; i ++) {
                            // Strips the "map_mmf_" prefix to recover the key, and Remove rebuilds
                            // the same map name from it because the key is already lowercase.
                            Remove(keys[i].Substring((_cacheKey + "_mmf_").Length));//通过key移除某一项
                        }
                    }
                }
            }
        }
        #endregion
    }
}
