using System;
using System.Reflection;

namespace AlneDor.Framework.Common
{
    /// <summary>
    /// 通用方法
    /// </summary>
    public static class Common
    {
        /// <summary>
        /// 按属性名给对象赋值（值按属性类型转换）
        /// </summary>
        public static void SetPropertyValue(object obj, string propertyName, object value)
        {
            PropertyInfo property = obj.GetType().GetProperty(propertyName);
            Type type = Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType;
            object converted = value == null || type.IsInstanceOfType(value) ? value : Convert.ChangeType(value, type);
            property.SetValue(obj, converted, null);
        }

        /// <summary>
        /// 数字补零到指定位数，如 (3, 2) 得 "03"
        /// </summary>
        public static string NumberFormatToString(int number, int length)
        {
            return number.ToString().PadLeft(length, '0');
        }

        /// <summary>
        /// 由新 Guid 得到一个长整数 ID
        /// </summary>
        public static long GuidToLongID()
        {
            return BitConverter.ToInt64(Guid.NewGuid().ToByteArray(), 0);
        }
    }
}
