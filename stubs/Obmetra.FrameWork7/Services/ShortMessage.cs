// 代替外部框架 Obmetra.FrameWork7 的短信发送：本机没有短信网关，发送如同网关不通一样失败。
using System;

namespace Obmetra.FrameWork7.Services
{
    /// <summary>
    /// 短信
    /// </summary>
    public static class ShortMessage
    {
        /// <summary>
        /// 发送短信
        /// </summary>
        public static void Send(string number, string message)
        {
            throw new InvalidOperationException("没有可用的短信网关");
        }
    }
}
