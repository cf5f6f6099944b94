using System;

namespace AlneDor.Config.Service
{
    /// <summary>
    /// 客户端调用在服务接口（ProxyFor_*）中没有对应方法时抛出的异常
    /// </summary>
    internal static class ServiceMissing
    {
        internal static NotSupportedException Of(string call)
        {
            return new NotSupportedException("服务接口中没有对应的方法：" + call);
        }
    }
}
