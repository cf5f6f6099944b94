using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;

namespace AlneDor.Config.Common
{
    /// <summary>
    /// 界面元素查找：取某元素之下（不含自身）指定类型（含其派生类型）的全部后代元素
    /// </summary>
    public static partial class ControlHelper
    {
        /// <summary>
        /// 取 parent 之下类型为 type（或其派生类型）的全部后代，按界面树的先后顺序
        /// </summary>
        public static List<Visual> GetDescendantByType(Visual parent, Type type)
        {
            List<Visual> result = new List<Visual>();
            if (parent == null || type == null) return result;
            Collect(parent, type, result);
            return result;
        }

        /// <summary>
        /// 同 GetDescendantByType，结果为 Visual 列表
        /// </summary>
        public static List<Visual> GetChildObjects(DependencyObject parent, Type type)
        {
            List<Visual> result = new List<Visual>();
            if (parent == null || type == null) return result;
            Collect(parent, type, result);
            return result;
        }

        /// <summary>
        /// 同 GetDescendantByType，结果转为 T 的列表
        /// </summary>
        public static List<T> GetChildObjects<T>(DependencyObject parent, Type type) where T : DependencyObject
        {
            return GetChildObjects(parent, type).OfType<T>().ToList();
        }

        /// <summary>
        /// 先走可视树；元素尚未呈现（没有可视子元素）时改走逻辑树，使未加载的面板中的控件也能找到
        /// </summary>
        private static void Collect(DependencyObject parent, Type type, List<Visual> result)
        {
            List<DependencyObject> children = new List<DependencyObject>();
            if (parent is Visual || parent is System.Windows.Media.Media3D.Visual3D)
            {
                int count = VisualTreeHelper.GetChildrenCount(parent);
                for (int i = 0; i < count; i++)
                    children.Add(VisualTreeHelper.GetChild(parent, i));
            }
            if (children.Count == 0)
                children.AddRange(LogicalTreeHelper.GetChildren(parent).OfType<DependencyObject>());

            foreach (DependencyObject child in children)
            {
                if (child is Visual && type.IsInstanceOfType(child))
                    result.Add((Visual)child);
                Collect(child, type, result);
            }
        }
    }
}
