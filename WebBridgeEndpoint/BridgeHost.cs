using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Threading;
using AlneDor.Framework.Services;

namespace WebBridgeEndpoint
{
    /// <summary>
    /// 桥的服务端：载入程序目录中的服务，接收 TheReQuseter 发来的调用，找到实现该接口的服务，按顺序传参调用方法，返回结果
    /// </summary>
    public class BridgeHost : IDisposable
    {
        readonly HttpListener listener = new HttpListener();

        public BridgeHost(string prefix)
        {
            listener.Prefixes.Add(prefix.EndsWith("/") ? prefix : prefix + "/");
        }

        public void Start()
        {
            ServiceTaker.LoadProgramAssemblies();
            listener.Start();
            new Thread(Listen) { IsBackground = true, Name = "WebBridgeHost" }.Start();
        }

        public void Dispose()
        {
            listener.Close();
        }

        void Listen()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try { context = listener.GetContext(); }
                catch (HttpListenerException) { return; }
                catch (ObjectDisposedException) { return; }
                ThreadPool.QueueUserWorkItem(_ => Reply(context));
            }
        }

        void Reply(HttpListenerContext context)
        {
            var response = new BridgeResponse();
            try
            {
                BridgeRequest request = BridgeFormatter.Read<BridgeRequest>(context.Request.InputStream);
                response.Result = Invoke(request);
                response.Args = request.Args;
            }
            catch (Exception ex)
            {
                Exception inner = ex is TargetInvocationException && ex.InnerException != null ? ex.InnerException : ex;
                response.Error = inner.GetType().Name + ": " + inner.Message;
                Console.Error.WriteLine("WebBridge " + inner);
            }
            try
            {
                context.Response.ContentType = "application/octet-stream";
                BridgeFormatter.Write(context.Response.OutputStream, response);
                context.Response.Close();
            }
            catch (Exception ex)
            {
                // 调用方已断开（或应答写到一半出错）：放弃这一应答，别的调用照常
                Console.Error.WriteLine("WebBridge reply " + ex);
                try { context.Response.Abort(); } catch { }
            }
        }

        /// <summary>
        /// 执行一次调用
        /// </summary>
        public static object Invoke(BridgeRequest request)
        {
            Type contract = FindType(request.InterfaceName) ?? throw new InvalidOperationException("未知接口 " + request.InterfaceName);
            object service = typeof(ServiceTaker).GetMethod("GetService", Type.EmptyTypes).MakeGenericMethod(contract).Invoke(null, null);

            string name = request.MethodName;
            int generic = name.IndexOf('<');
            if (generic >= 0)
                name = name.Substring(0, generic);
            int genericCount = request.GenericArgs == null ? 0 : request.GenericArgs.Count;
            Type[] genericTypes = genericCount == 0 ? Type.EmptyTypes : request.GenericArgs.Select(t => Type.GetType(t, true)).ToArray();
            MethodInfo method = new[] { contract }.Concat(contract.GetInterfaces())
                .SelectMany(i => i.GetMethods())
                .Where(m => m.Name == name && m.GetParameters().Length == request.Args.Count
                    && (m.IsGenericMethodDefinition ? m.GetGenericArguments().Length : 0) == genericCount)
                .Select(m => Close(m, genericTypes))
                .FirstOrDefault(m => m != null && Fits(m, request.Args))
                ?? throw new MissingMethodException(request.InterfaceName, request.MethodName);
            return method.Invoke(service, request.Args.ToArray());
        }

        static MethodInfo Close(MethodInfo method, Type[] genericTypes)
        {
            if (genericTypes.Length == 0)
                return method;
            try { return method.MakeGenericMethod(genericTypes); }
            catch (ArgumentException) { return null; }
        }

        /// <summary>
        /// 同名同参数个数的重载按实参的类型选择
        /// </summary>
        static bool Fits(MethodInfo method, IList<object> args)
        {
            ParameterInfo[] parameters = method.GetParameters();
            for (int i = 0; i < parameters.Length; i++)
            {
                Type type = parameters[i].ParameterType;
                if (args[i] == null ? type.IsValueType && Nullable.GetUnderlyingType(type) == null : !type.IsInstanceOfType(args[i]))
                    return false;
            }
            return true;
        }

        static Type FindType(string fullName)
        {
            return AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic)
                .Select(a => a.GetType(fullName, false)).FirstOrDefault(t => t != null);
        }
    }
}
