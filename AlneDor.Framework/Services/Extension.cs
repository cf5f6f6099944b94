using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;

namespace AlneDor.Framework.Services
{
    /// <summary>
    /// 扩展方法
    /// </summary>
    public static class Extension
    {
        /// <summary>
        /// 深拷贝（二进制序列化，对象须可序列化）
        /// </summary>
        public static object DeepClone(this object obj)
        {
            if (obj == null)
                return null;
            var formatter = new BinaryFormatter();
            using (var stream = new MemoryStream())
            {
                formatter.Serialize(stream, obj);
                stream.Position = 0;
                return formatter.Deserialize(stream);
            }
        }

        /// <summary>
        /// 深拷贝为指定类型（拷贝与目标类型不同时，用拷贝构造目标，如可通知集合转为列表）
        /// </summary>
        public static T DeepClone<T>(this object obj)
        {
            object clone = obj.DeepClone();
            if (clone == null || clone is T)
                return (T)clone;
            return (T)Activator.CreateInstance(typeof(T), clone);
        }

        /// <summary>
        /// 向可通知集合追加多项
        /// </summary>
        public static void AddRange<T>(this ObservableCollection<T> collection, IEnumerable<T> items)
        {
            foreach (T item in items)
                collection.Add(item);
        }

        /// <summary>
        /// 带序号遍历
        /// </summary>
        public static void Foreach<T>(this IEnumerable<T> list, Action<T, int> action)
        {
            int index = 0;
            foreach (T item in list)
                action(item, index++);
        }

        /// <summary>
        /// 给列表中每个对象的同名属性赋同一个值
        /// </summary>
        public static void Fill<T>(this IEnumerable<T> list, string propertyName, object value)
        {
            foreach (T item in list)
                item.SetPropertyValue(propertyName, value);
        }

        /// <summary>
        /// 按属性名取值，没有此属性时为 null
        /// </summary>
        public static object GetPropertyValue(this object obj, string propertyName)
        {
            PropertyInfo property = obj.GetType().GetProperty(propertyName);
            return property == null ? null : property.GetValue(obj, null);
        }

        /// <summary>
        /// 按属性名赋值（值按属性类型转换）
        /// </summary>
        public static void SetPropertyValue(this object obj, string propertyName, object value)
        {
            AlneDor.Framework.Common.Common.SetPropertyValue(obj, propertyName, value);
        }

        /// <summary>
        /// 取列表中每一项 propertyName 属性的值（字符串）
        /// </summary>
        public static string[] CopyTo<T>(this IEnumerable<T> list, string propertyName)
        {
            PropertyInfo property = typeof(T).GetProperty(propertyName);
            var values = new List<string>();
            foreach (T item in list)
                values.Add(Convert.ToString(property.GetValue(item, null)));
            return values.ToArray();
        }

        /// <summary>
        /// 删除 propertyName 属性的值（字符串）等于 value 的项
        /// </summary>
        public static void Remove<T>(this List<T> list, string propertyName, string value)
        {
            PropertyInfo property = typeof(T).GetProperty(propertyName);
            list.RemoveAll(t => Convert.ToString(property.GetValue(t, null)) == value);
        }

        /// <summary>
        /// 转为可通知集合
        /// </summary>
        public static ObservableCollection<T> ToObservableCollection<T>(this IEnumerable<T> list)
        {
            return new ObservableCollection<T>(list);
        }

        /// <summary>
        /// 数据表转为对象列表：列名与属性名相同（不分大小写）的列赋给属性
        /// </summary>
        public static List<T> TableToList<T>(this DataTable table) where T : new()
        {
            var list = new List<T>();
            if (table == null)
                return list;
            var properties = new List<KeyValuePair<DataColumn, PropertyInfo>>();
            foreach (DataColumn column in table.Columns)
            {
                PropertyInfo property = typeof(T).GetProperty(column.ColumnName, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
                if (property != null && property.CanWrite)
                    properties.Add(new KeyValuePair<DataColumn, PropertyInfo>(column, property));
            }
            foreach (DataRow row in table.Rows)
            {
                T item = new T();
                foreach (var pair in properties)
                {
                    object value = row[pair.Key];
                    if (value == DBNull.Value)
                        continue;
                    Type type = Nullable.GetUnderlyingType(pair.Value.PropertyType) ?? pair.Value.PropertyType;
                    pair.Value.SetValue(item, type.IsEnum ? Enum.ToObject(type, value) : Convert.ChangeType(value, type), null);
                }
                list.Add(item);
            }
            return list;
        }
    }
}
