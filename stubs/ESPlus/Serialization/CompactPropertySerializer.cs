// 代替外部库 ESPlus 的属性序列化器（交给 XmlSerializer，按公共属性序列化）。
using System.IO;
using System.Xml.Serialization;

namespace ESPlus.Serialization
{
    /// <summary>
    /// 按对象的公共属性序列化
    /// </summary>
    public class CompactPropertySerializer
    {
        public static readonly CompactPropertySerializer Default = new CompactPropertySerializer();

        public byte[] Serialize<T>(T obj)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                new XmlSerializer(typeof(T)).Serialize(ms, obj);
                return ms.ToArray();
            }
        }

        public T Deserialize<T>(byte[] buff, int offset)
        {
            using (MemoryStream ms = new MemoryStream(buff, offset, buff.Length - offset))
            {
                return (T)new XmlSerializer(typeof(T)).Deserialize(ms);
            }
        }
    }
}
