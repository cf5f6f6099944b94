using Newtonsoft.Json.Converters;

namespace JsonSerializerProxy
{
    /// <summary>
    /// 日期按本地时间 "yyyy-MM-dd HH:mm:ss" 读写
    /// </summary>
    public class DateTimeConverter : IsoDateTimeConverter
    {
        public DateTimeConverter()
        {
            DateTimeFormat = "yyyy-MM-dd HH:mm:ss";
        }
    }
}
