/*
 * Converts objects to and from CachedContent. ToCached binary-serializes a value, gzips the bytes
 * when they exceed 20000, and rejects results over 1000000 bytes. ToObject reverses the steps,
 * inflating first when isCompress is set. Both methods must agree on that flag, because ToObject
 * relies on it alone to choose the decoding path.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

namespace Cache.Format
{
    /// <summary>
    /// 缓存数据格式化
    /// </summary>
    internal class ObjectFormatter
    {
        /// <summary>
        /// 反序列化
        /// </summary>
        /// <param name="pContent"></param>
        /// <returns></returns>
        public object ToObject(CachedContent pContent)
        {
            // A null envelope or payload yields null rather than an exception.
            if (pContent == null || pContent.value == null)
                return null;

            MemoryStream ms = new MemoryStream();
            object rt = null;
            if (pContent.isCompress)
            {
                MemoryStream msc = new MemoryStream(pContent.value);
                System.IO.Compression.GZipStream gz = new System.IO.Compression.GZipStream(msc, System.IO.Compression.CompressionMode.Decompress, true);
                gz.CopyTo(ms);
                gz.Close();
            }
            else
            {
                ms = new MemoryStream(pContent.value);
            }
            // CopyTo leaves the stream at its end, so it is rewound before deserializing.
            ms.Position = 0;
            rt = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter().Deserialize(ms);
            return rt;
        }

        //可缓存的对象须为可序列化对象
        public CachedContent ToCached(object value)
        {
            CachedContent content = new CachedContent();
            MemoryStream ms = new MemoryStream();

            //将对象的类型一起存入缓存，以便反序列化时使用
            content.RunTimeType = value != null ? value.GetType() : null;
            if (value != null)
            {
                System.Runtime.Serialization.Formatters.Binary.BinaryFormatter b = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
                b.Serialize(ms, value);
            }
            // A null value serializes to nothing, giving a zero-length, uncompressed payload; e.g.
            // 30000 serialized bytes take the gzip path, while 15000 are stored as they are.
            if (ms.Length > 20000)
            {
                content.isCompress = true;
                MemoryStream msc = new MemoryStream();
                System.IO.Compression.GZipStream gz = new System.IO.Compression.GZipStream(msc, System.IO.Compression.CompressionMode.Compress, true);
                byte[] bt = ms.ToArray();
                gz.Write(bt, 0, bt.Length);
                // Close flushes the final gzip block; leaveOpen keeps msc usable for ToArray.
                gz.Close();
                content.value = msc.ToArray();
            }
            else
            {
                content.isCompress = false;
                content.value = ms.ToArray();
            }
            // The limit is checked after compression, so a large but compressible object can still
            // pass.
            if (content.value.Length > 1000000)
            {
                throw new Exception("数据超过1兆，不能存入缓存");
            }
            return content;
        }
    }
}
