namespace AlneDor.Framework.Services.SharedMemory
{
    /// <summary>
    /// 共享内存缓存的客户端：读取服务端放入的数据
    /// </summary>
    public interface ICacheClient
    {
        T Get<T>(string key);

        T GetById<T>(int ID);

        object Get(string key);
    }
}
