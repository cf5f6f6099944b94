using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace YBInterface
{
    /// <summary>
    /// 医保上传用的按属性名操作列表与对象的扩展方法
    /// </summary>
    internal static class YbExtension
    {
        static string Text(object item, string propertyName)
        {
            return Convert.ToString(item.GetType().GetProperty(propertyName).GetValue(item, null));
        }

        /// <summary>
        /// 属性值（按字符串比较）等于 value 的项
        /// </summary>
        public static List<T> Find<T>(this List<T> list, string propertyName, string value)
        {
            return list.Where(t => Text(t, propertyName) == value).ToList();
        }

        /// <summary>
        /// 属性值（按字符串比较）不等于 value 的项
        /// </summary>
        public static List<T> Filter<T>(this List<T> list, string propertyName, string value)
        {
            return list.Where(t => Text(t, propertyName) != value).ToList();
        }

        /// <summary>
        /// 属性值之和
        /// </summary>
        public static double GetSum<T>(this List<T> list, string propertyName)
        {
            return list.Sum(t => Convert.ToDouble(t.GetType().GetProperty(propertyName).GetValue(t, null)));
        }

        /// <summary>
        /// 按属性值升序排列
        /// </summary>
        public static void Sort<T>(this List<T> list, string propertyName)
        {
            PropertyInfo property = typeof(T).GetProperty(propertyName);
            List<T> sorted = list.OrderBy(t => property.GetValue(t, null)).ToList();
            list.Clear();
            list.AddRange(sorted);
        }

        /// <summary>
        /// 转为另一类型：同名属性的值赋给新对象
        /// </summary>
        public static T ConvertTo<T>(this object obj) where T : new()
        {
            T target = new T();
            foreach (PropertyInfo property in typeof(T).GetProperties())
            {
                PropertyInfo from = obj.GetType().GetProperty(property.Name);
                if (from != null && from.CanRead && property.CanWrite && property.GetIndexParameters().Length == 0)
                    property.SetValue(target, from.GetValue(obj, null), null);
            }
            return target;
        }
    }
}
