namespace AlneDor.Framework.Services
{
    /// <summary>
    /// 缓存服务
    /// </summary>
    public interface ICache
    {
        bool Delete(string key);

        bool Exists(string key);

        object Get(string key);

        T Get<T>(string key) where T : class;

        /// <summary>
        /// expiry: 保存时间（小时）
        /// </summary>
        bool Set(string key, object value, int expiry = 24);

        object this[string key] { get; set; }
    }
}
