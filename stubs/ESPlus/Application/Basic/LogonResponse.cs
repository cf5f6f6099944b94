// 代替外部库 ESPlus 的登录应答。
namespace ESPlus.Application.Basic
{
    /// <summary>
    /// 登录结果
    /// </summary>
    public enum LogonResult
    {
        Succeed,
        Failed,
        HadLoggedOn
    }

    /// <summary>
    /// 登录应答
    /// </summary>
    public class LogonResponse
    {
        public LogonResponse(LogonResult logonResult)
        {
            LogonResult = logonResult;
        }

        public LogonResult LogonResult { get; private set; }
    }
}
