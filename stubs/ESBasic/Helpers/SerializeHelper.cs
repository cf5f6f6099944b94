// 代替外部库 ESBasic 的二进制序列化帮助类（交给 BinaryFormatter）。
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace ESBasic.Helpers
{
    /// <summary>
    /// 对象与字节数组互转
    /// </summary>
    public static class SerializeHelper
    {
        public static byte[] SerializeObject(object obj)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                new BinaryFormatter().Serialize(ms, obj);
                return ms.ToArray();
            }
        }

        public static object DeserializeBytes(byte[] buff, int offset, int count)
        {
            using (MemoryStream ms = new MemoryStream(buff, offset, count))
            {
                return new BinaryFormatter().Deserialize(ms);
            }
        }
    }
}
