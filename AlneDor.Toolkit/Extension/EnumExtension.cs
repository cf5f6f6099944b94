using System;

namespace AlneDor.Toolkit.Extension
{
    /// <summary>
    /// 枚举的扩展方法
    /// </summary>
    public static class EnumExtension
    {
        /// <summary>
        /// 枚举项的名称
        /// </summary>
        public static string GetEnumName(this Enum value)
        {
            return Enum.GetName(value.GetType(), value);
        }
    }
}
