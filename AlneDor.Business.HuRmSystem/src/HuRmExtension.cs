using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace AlneDor.Business.HuRmSystem
{
    /// <summary>
    /// 单据处理用的按属性名操作对象的扩展方法
    /// </summary>
    internal static class HuRmExtension
    {
        /// <summary>
        /// 是否有此属性（不分大小写）
        /// </summary>
        public static bool HasProperty(this object obj, string propertyName)
        {
            return obj.GetType().GetProperty(propertyName, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase) != null;
        }

        /// <summary>
        /// 转为另一类型：同名属性的值（含 ID）按目标类型转换后赋给新对象
        /// </summary>
        public static T ConvertTo<T>(this object obj) where T : new()
        {
            T target = new T();
            foreach (PropertyInfo property in typeof(T).GetProperties())
            {
                PropertyInfo from = obj.GetType().GetProperty(property.Name);
                if (from == null || !from.CanRead || !property.CanWrite || property.GetIndexParameters().Length > 0)
                    continue;
                object value = from.GetValue(obj, null);
                if (value == null)
                    continue;
                Type type = Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType;
                if (type.IsInstanceOfType(value))
                    property.SetValue(target, value, null);
                else if (value is IConvertible && typeof(IConvertible).IsAssignableFrom(type))
                    property.SetValue(target, Convert.ChangeType(value, type), null);
            }
            return target;
        }

        /// <summary>
        /// 属性值（按字符串比较）等于 value 的项
        /// </summary>
        public static List<T> Find<T>(this List<T> list, string propertyName, string value)
        {
            return list.Where(t => Convert.ToString(t.GetType().GetProperty(propertyName).GetValue(t, null)) == value).ToList();
        }

        /// <summary>
        /// 属性值之和
        /// </summary>
        public static double GetSum<T>(this List<T> list, string propertyName)
        {
            return list.Sum(t => Convert.ToDouble(t.GetType().GetProperty(propertyName).GetValue(t, null)));
        }
    }
}
