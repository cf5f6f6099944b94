using System.IO;
using System.Xml.Serialization;

namespace AlneDor.Framework.Services.Utility
{
    /// <summary>
    /// 对象与字符串的序列化（XML）
    /// </summary>
    public static class StringSerializeHelper
    {
        public static string Serialize<T>(T obj)
        {
            var serializer = new XmlSerializer(typeof(T));
            using (var writer = new StringWriter())
            {
                serializer.Serialize(writer, obj);
                return writer.ToString();
            }
        }
    }
}
