/*
 * Serializable envelope holding a value's serialized bytes, its runtime type and a gzip flag.
 */
using System;

namespace Cache.Format
{
    /// <summary>
    /// 被缓存的对象
    /// </summary>
    [Serializable()]
    public class CachedContent
    {
        //用于在反序列化时得到对象的的类型
        public Type RunTimeType;
        //序列化的对象
        public byte[] value;

        public bool isCompress;
    }
}
