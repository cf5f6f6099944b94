namespace AlneDor.Framework.Services.SharedMemory
{
    /// <summary>
    /// 共享内存缓存：按 key 存取对象（对象以二进制序列化存入命名的内存映射）
    /// </summary>
    public interface ISharedMemoryCache
    {
        void Set(string key, object data);

        T Get<T>(string key);

        /// <summary>
        /// 按 "类型名_ID" 的 key 取对象
        /// </summary>
        T GetById<T>(int ID);

        /// <summary>
        /// 没有此 key 时为 null
        /// </summary>
        object Get(string key);

        bool Remove(string key);
    }
}
