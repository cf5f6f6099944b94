using System;
using AlneDor.Framework.Exceptions;

namespace AlneDor.Framework.Common
{
    /// <summary>
    /// 错误：操作失败，提示给用户
    /// </summary>
    [Serializable]
    public class ErrorException : FrameworkException
    {
        public ErrorException(string message) : base(message)
        {
        }
    }

    /// <summary>
    /// 提示信息：操作未完成，提示给用户
    /// </summary>
    [Serializable]
    public class InformationException : FrameworkException
    {
        public InformationException(string message) : base(message)
        {
        }
    }
}
