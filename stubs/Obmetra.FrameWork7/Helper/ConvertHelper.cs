// 代替外部框架 Obmetra.FrameWork7 的转换扩展：值转为枚举。
using System;

namespace Obmetra.FrameWork7.Helper
{
    /// <summary>
    /// 类型转换扩展
    /// </summary>
    public static class ConvertHelper
    {
        /// <summary>
        /// 值（枚举、数字或名称）转为枚举
        /// </summary>
        public static T ToEnum<T>(this object value) where T : struct
        {
            if (value is T)
                return (T)value;
            string text = Convert.ToString(value);
            int number;
            if (int.TryParse(text, out number))
                return (T)Enum.ToObject(typeof(T), number);
            return (T)Enum.Parse(typeof(T), text, true);
        }
    }
}
