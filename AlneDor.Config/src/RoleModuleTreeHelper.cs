using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using AlneDor.Model.Custom;

namespace AlneDor.Config
{
    /// <summary>
    /// 角色模块：取模块列表，按类名（全名或简名）创建模块的窗口或界面
    /// </summary>
    public static class RoleModuleTreeHelper
    {
        /// <summary>
        /// 模块树一层的模块
        /// </summary>
        public static List<DisplayModule> GetListDisplayModule(List<TreeClass<DisplayModule>> treeList)
        {
            if (treeList == null)
                return new List<DisplayModule>();
            return treeList.Select(t => t.Key).ToList();
        }

        /// <summary>
        /// 创建窗口，args为构造参数；找不到类时为null
        /// </summary>
        public static Window SelectWindow(string windowName, params object[] args)
        {
            return CreateInstance(windowName, typeof(Window), args) as Window;
        }

        /// <summary>
        /// 创建界面元素，args为构造参数；找不到类时为null
        /// </summary>
        public static FrameworkElement SelectFrameworkElement(string elementName, params object[] args)
        {
            return CreateInstance(elementName, typeof(FrameworkElement), args) as FrameworkElement;
        }

        private static object CreateInstance(string name, Type baseType, object[] args)
        {
            Type type = FindType(name, baseType);
            // 全名没找到（只有同简名的别的类）时也先加载全部程序集再找，免得打开另一部分的同名界面
            if (type == null || (name.Contains(".") && type.FullName != name))
            {
                // 界面程序集尚未加载时，加载程序目录下的本系统程序集再找
                foreach (string file in Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory, "AlneDor.*.dll"))
                {
                    try
                    {
                        Assembly.LoadFrom(file);
                    }
                    catch (BadImageFormatException)
                    {
                    }
                }
                type = FindType(name, baseType);
            }
            if (type == null)
                return null;
            return Activator.CreateInstance(type, args ?? new object[0]);
        }

        private static Type FindType(string name, Type baseType)
        {
            IEnumerable<Type> types = AppDomain.CurrentDomain.GetAssemblies()
                .Where(a => !a.IsDynamic)
                .SelectMany(a =>
                {
                    try
                    {
                        return a.GetTypes();
                    }
                    catch (ReflectionTypeLoadException ex)
                    {
                        return ex.Types.Where(t => t != null).ToArray();
                    }
                })
                .Where(t => !t.IsAbstract && baseType.IsAssignableFrom(t));
            // 两部分都有的界面只编译一份：全名找不到时按类名找
            string shortName = name.Substring(name.LastIndexOf('.') + 1);
            return types.FirstOrDefault(t => t.FullName == name) ?? types.FirstOrDefault(t => t.Name == shortName);
        }
    }
}
