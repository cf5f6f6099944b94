using System;
using AlneDor.Framework.Services;
using AlneDor.Framework.Services.Utility;
using AlneDor.IServices.Login;
using AlneDor.Model;
using AlneDor.Services.Login;
using Xunit;

namespace AlneDor.Tests.Framework
{
    /// <summary>
    /// 登录服务在本机 MariaDB 上的登录：经服务接口调用，密码对与错
    /// </summary>
    public class LoginServiceTests
    {
        readonly string code = "t" + Guid.NewGuid().ToString("N").Substring(0, 10);

        public LoginServiceTests()
        {
            new DBServiceBase(AppSettings.ConfigDB_Key).Add(new BsUser
            {
                Code = code,
                Name = "测试员",
                Password = Security.MD5_Encrypt("secret"),
                IsActive = true
            });
        }

        [Fact]
        public void RightPasswordReturnsTheUser()
        {
            ILoginService service = new LoginService();

            BsUser user = service.Login(code, "secret", Environment.MachineName, "0");

            Assert.NotNull(user);
            Assert.Equal("测试员", user.Name);
            Assert.True(user.ID > 0);
        }

        [Fact]
        public void WrongPasswordReturnsNull()
        {
            ILoginService service = new LoginService();

            Assert.Null(service.Login(code, "wrong", Environment.MachineName, "0"));
        }
    }
}
