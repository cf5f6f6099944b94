using AlneDor.Config.Common;
using Xunit;

namespace AlneDor.Tests.Main
{
    /// <summary>
    /// 登录窗口打开主窗口（LoginWindow.OpenMainWindow）：启用会话时连接通讯服务器所读的系统参数，经客户端的 Utils 与桥（本机 MariaDB）
    /// </summary>
    [Collection("Bridge")]
    public class LoginWindowTests
    {
        [Fact]
        public void TheConversationSettingsReadAsTheLoginWindowReadsThemParse()
        {
            // 同 OpenMainWindow：用户 ID 最大长度为 byte，服务器为本机，端口为 int
            Assert.InRange(byte.Parse(Utils.GetSystemSetting("MaxLengthOfUserID").Trim()), 11, 255);
            Assert.Equal("127.0.0.1", Utils.GetSystemSetting("ESFServerIP").Trim());
            int.Parse(Utils.GetSystemSetting("ESFPort").Trim());
        }
    }
}
