// 代替外部框架 Obmetra.FrameWork7 的运行上下文基类：每个上下文有自己的标识，并记下所属的运行批次。
using System;

namespace Obmetra.FrameWork7.Services.Context
{
    /// <summary>
    /// 运行上下文
    /// </summary>
    public abstract class Context
    {
        protected Context()
        {
            ContextId = Guid.NewGuid().ToString();
        }

        /// <summary>
        /// 上下文标识
        /// </summary>
        public string ContextId { get; private set; }

        /// <summary>
        /// 所属运行批次
        /// </summary>
        public string RunId { get; set; }
    }
}
