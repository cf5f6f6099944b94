using System;
using System.Collections.Generic;
using System.Linq;

namespace AlneDor.Services.Common
{
    /// <summary>
    /// 列表扩展
    /// </summary>
    internal static class Extension
    {
        /// <summary>
        /// 取列表中每一项 propertyName 属性的值（字符串）
        /// </summary>
        public static IEnumerable<string> CopyTo<T>(this IEnumerable<T> list, string propertyName)
        {
            var property = typeof(T).GetProperty(propertyName);
            return list.Select(t => Convert.ToString(property.GetValue(t, null))).ToList();
        }
    }
}
