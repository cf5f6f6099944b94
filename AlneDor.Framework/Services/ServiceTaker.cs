using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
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

        static readonly ConcurrentDictionary<Type, Type> remoteProxies = new ConcurrentDictionary<Type, Type>();

        /// <summary>
        /// 远程服务：接口 T 的桥代理（ProxyFor_*）。settingName 为服务地址的配置项名，空时用代理默认的配置项（WebBridgeUrl）
        /// </summary>
        public static T GetRemoteService<T>(string settingName)
        {
            Type type;
            if (!remoteProxies.TryGetValue(typeof(T), out type))
                lock (implementations)
                    type = remoteProxies.GetOrAdd(typeof(T), c =>
                        SearchProxy(c, AppDomain.CurrentDomain.GetAssemblies()) ?? SearchProxy(c, LoadProgramAssemblies())
                        ?? throw new InvalidOperationException("没有找到 " + c.FullName + " 的代理"));
            object proxy = Activator.CreateInstance(type);
            if (!string.IsNullOrEmpty(settingName))
            {
                // 代理的 ApiTypeMap.MapConfigKey 是服务地址的配置项名
                object map = type.GetProperty("ApiTypeMap").GetValue(proxy, null);
                map.GetType().GetProperty("MapConfigKey").SetValue(map, settingName, null);
            }
            return (T)proxy;
        }

        static Type SearchProxy(Type contract, Assembly[] assemblies)
        {
            foreach (Assembly asm in assemblies.Where(a => !a.IsDynamic))
            {
                Type[] types;
                try { types = asm.GetTypes(); }
                catch (ReflectionTypeLoadException ex) { types = ex.Types.Where(t => t != null).ToArray(); }
                Type found = types.FirstOrDefault(t => { try { return contract.IsAssignableFrom(t) && t.IsClass && !t.IsAbstract && IsProxy(t); } catch (TypeLoadException) { return false; } });
                if (found != null)
                    return found;
            }
            return null;
        }

        /// <summary>
        /// 查找与载入程序集一次只由一个线程做（Mono 下并发的 Assembly.LoadFrom 会出错）
        /// </summary>
        static Type FindImplementation(Type contract)
        {
            Type found;
            if (implementations.TryGetValue(contract, out found))
                return found;
            lock (implementations)
                return implementations.GetOrAdd(contract, c =>
                    Search(c, AppDomain.CurrentDomain.GetAssemblies()) ?? Search(c, LoadProgramAssemblies()) ?? Search(c, AppDomain.CurrentDomain.GetAssemblies())
                    ?? throw new InvalidOperationException("没有找到实现 " + c.FullName + " 的服务"));
        }

        /// <summary>
        /// 优先取自己声明实现该接口的类（而非经基类继承实现的派生类），例如 IDBClientBase 取 DBServiceBase
        /// </summary>
        static Type Search(Type contract, Assembly[] assemblies)
        {
            var candidates = new List<Type>();
            foreach (Assembly asm in assemblies.Where(a => !a.IsDynamic))
            {
                Type[] types;
                try { types = asm.GetTypes(); }
                catch (ReflectionTypeLoadException ex) { types = ex.Types.Where(t => t != null).ToArray(); }
                // 字段类型在本机载入不了的类（如 Mono 下引用 WPF 的类）不是候选
                candidates.AddRange(types.Where(t => { try { return contract.IsAssignableFrom(t) && t.IsClass && !t.IsAbstract && !t.IsGenericTypeDefinition && !IsProxy(t); } catch (TypeLoadException) { return false; } }));
            }
            return candidates.FirstOrDefault(t => t.BaseType == null || !contract.IsAssignableFrom(t.BaseType)) ?? candidates.FirstOrDefault();
        }

        /// <summary>
        /// 桥的客户端代理（派生自 WebBridgeEndpoint.ProxyBase）不是本地服务
        /// </summary>
        static bool IsProxy(Type type)
        {
            for (Type t = type.BaseType; t != null; t = t.BaseType)
                if (t.FullName == "WebBridgeEndpoint.ProxyBase")
                    return true;
            return false;
        }

        /// <summary>
        /// 载入程序目录中尚未载入的程序集（与服务查找共用一把锁），返回新载入的
        /// </summary>
        public static Assembly[] LoadProgramAssemblies()
        {
            lock (implementations)
            {
                var loaded = AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic).Select(a => a.GetName().Name).ToList();
                return Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory, "*.dll")
                    .Where(f => !loaded.Contains(Path.GetFileNameWithoutExtension(f)))
                    .Select(f => { try { return Assembly.LoadFrom(f); } catch { return null; } })
                    .Where(a => a != null).ToArray();
            }
        }
    }
}
