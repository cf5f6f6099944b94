using System;

namespace AlneDor.Framework.Exceptions
{
    /// <summary>
    /// 业务异常的基类
    /// </summary>
    [Serializable]
    public class FrameworkException : Exception
    {
        public FrameworkException(string message) : base(message)
        {
        }
    }
}
