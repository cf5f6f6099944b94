using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Reflection;

namespace AlneDor.Framework.Services
{
    /// <summary>
    /// 服务获取：按接口找到程序目录中实现它的类并创建实例。
    /// 带 key 时调用实现类的 (string key) 构造函数，例如按数据库连接键取 IDataPersist；带其他参数时调用接受它的构造函数。
    /// </summary>
    public static class ServiceTaker
    {
        static readonly ConcurrentDictionary<Type, Type> implementations = new ConcurrentDictionary<Type, Type>();

        public static T GetService<T>()
        {
            return (T)Activator.CreateInstance(FindImplementation(typeof(T)));
        }

        public static T GetService<T>(string key)
        {
            Type type = FindImplementation(typeof(T));
            ConstructorInfo keyed = type.GetConstructor(new[] { typeof(string) });
            return keyed != null ? (T)keyed.Invoke(new object[] { key }) : (T)Activator.CreateInstance(type);
        }

        /// <summary>
        /// 以一个参数创建服务：调用实现类中参数类型可接受 arg 的单参数构造函数，例如按连接信息取 IDataPersist
        /// </summary>
        public static T GetService<T>(object arg)
        {
            Type type = FindImplementation(typeof(T));
            ConstructorInfo constructor = type.GetConstructors().First(c => c.GetParameters().Length == 1 && c.GetParameters()[0].ParameterType.IsInstanceOfType(arg));
            return (T)constructor.Invoke(new[] { arg });
        }

        static Type FindImplementation(Type contract)
        {
            return implementations.GetOrAdd(contract, c =>
                Search(c, AppDomain.CurrentDomain.GetAssemblies()) ?? Search(c, LoadProgramAssemblies()) ?? Search(c, AppDomain.CurrentDomain.GetAssemblies())
                ?? throw new InvalidOperationException("没有找到实现 " + c.FullName + " 的服务"));
        }

        static Type Search(Type contract, Assembly[] assemblies)
        {
            foreach (Assembly asm in assemblies.Where(a => !a.IsDynamic))
            {
                Type[] types;
                try { types = asm.GetTypes(); }
                catch (ReflectionTypeLoadException ex) { types = ex.Types.Where(t => t != null).ToArray(); }
                // 字段类型在本机载入不了的类（如 Mono 下引用 WPF 的类）不是候选
                Type found = types.FirstOrDefault(t => { try { return contract.IsAssignableFrom(t) && t.IsClass && !t.IsAbstract && !t.IsGenericTypeDefinition; } catch (TypeLoadException) { return false; } });
                if (found != null)
                    return found;
            }
            return null;
        }

        static Assembly[] LoadProgramAssemblies()
        {
            var loaded = AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic).Select(a => a.GetName().Name).ToList();
            return Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory, "*.dll")
                .Where(f => !loaded.Contains(Path.GetFileNameWithoutExtension(f)))
                .Select(f => { try { return Assembly.LoadFrom(f); } catch { return null; } })
                .Where(a => a != null).ToArray();
        }
    }
}
