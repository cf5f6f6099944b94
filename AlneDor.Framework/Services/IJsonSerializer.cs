using System;

namespace AlneDor.Framework.Services
{
    /// <summary>
    /// JSON 序列化服务
    /// </summary>
    public interface IJsonSerializer
    {
        string Serialize(object data);

        T Deserialize<T>(string json);

        object Deserialize(string json, Type targetType);
    }
}
