using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using AlneDor.Framework.Services;

namespace AlneDor.ViewModel.HuRmSystem
{
    /// <summary>
    /// 库房界面用的实体转换、列表查找与追加
    /// </summary>
    internal static class HuRmExtension
    {
        /// <summary>
        /// 按同名属性把实体转换为另一类型
        /// </summary>
        public static M ConvertTo<N, M>(this N entity) where N : class where M : class
        {
            return Config.Service.EmitService.ConvertTo<N, M>(entity);
        }

        /// <summary>
        /// 按同名属性把列表转换为另一类型
        /// </summary>
        public static List<M> ConvertTo<N, M>(this List<N> list) where N : class where M : class
        {
            return Config.Service.EmitService.ConvertTo<N, M>(list);
        }

        /// <summary>
        /// 取属性值（文本）等于value的项
        /// </summary>
        public static List<T> Find<T>(this List<T> list, string propertyName, string value)
        {
            return list.FindAll(t => Convert.ToString(t.GetPropertyValue(propertyName)) == value);
        }

        /// <summary>
        /// 追加多项
        /// </summary>
        public static void AddRange<T>(this ObservableCollection<T> collection, IEnumerable<T> items)
        {
            foreach (T item in items)
            {
                collection.Add(item);
            }
        }
    }
}
