/*
 * Constants; MaxKeepMinute bounds each item's expiry in SingleServer.SetItem.
 */
using System;

namespace Cache
{
    internal class CacheSettings
    {
        //压缩阈值
        public const Int32 CompressThresh = 20000;
        //最长保存时间
        public const Int32 MaxKeepMinute = 1000;
    }
}
