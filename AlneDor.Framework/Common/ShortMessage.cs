// 短信网关的替身：本机没有短信网关，发送总不成功，余额为 0。
namespace AlneDor.Framework.Common
{
    /// <summary>
    /// 短信发送
    /// </summary>
    public static class ShortMessage
    {
        public static bool SendMessage(string phone, string content)
        {
            return false;
        }

        public static int GetBalance()
        {
            return 0;
        }
    }
}
