/*
 * Converts a local time into whole seconds since the Unix epoch.
 */
using System;
using System.Xml.Serialization;
namespace DrameTix.Tool
{
    public class DateTimeTool
    {

        /// <summary>
        /// 获取时间戳
        /// </summary>
        /// <returns></returns>
        public static int GetTimeStamp()
        {
            return GetTimeStamp(DateTime.Now);
        }
        /// <summary>
        /// 获取时间戳
        /// </summary>
        /// <param name="time"></param>
        /// <returns></returns>
        public static int GetTimeStamp(DateTime time)
        {
            // The epoch has unspecified kind, so it is treated as UTC and shifted to local time;
            // subtracting it from a local time such as DateTime.Now yields Unix seconds, and the
            // cast drops fractions.
            DateTime startTime = TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1));
            return (int)(time - startTime).TotalSeconds;
        }
    }
}
