using System;
using System.IO;
using System.Linq;
using AlneDor.Config.Service;
using AlneDor.Framework.Services.Utility;
using AlneDor.Model;
using AlneDor.Tests.Interfaces;
using AlneDor.Tests.OuClinic;
using AlneDor.WebInterface;
using DrameTix.WebApi;
using Newtonsoft.Json;
using Proxy_AlneDor.IServices.Login;
using Xunit;

namespace AlneDor.Tests.Main
{
    /// <summary>
    /// 登录窗口的修改密码（FrmEditPassWord）：按手机号找用户、经网站平台发验证码、以 MD5 存入新密码，按界面的调用方式（代理与桥、网站平台替代服务）
    /// </summary>
    [Collection("Bridge")]
    public class PasswordTests : IClassFixture<WebApiFixture>
    {
        readonly WebApiFixture api;

        public PasswordTests(WebApiFixture api)
        {
            this.api = api;
        }

        [Fact]
        public void APasswordIsSetAgainWithTheCodeSentToTheUsersMobile()
        {
            string mobile = "139" + new Random().Next(10000000, 99999999);
            BsUser user = OuClinicScene.Add(new BsUser { Code = OuClinicScene.Tag("t"), Name = "改密码", Password = Security.MD5_Encrypt("old"), IsActive = true, LocationId = 1, Mobile = mobile });

            // 发送验证码页：按手机号取用户，经网站平台发短信
            BsUser found = DBClientService.Get<BsUser>("Mobile=@0", mobile);
            Assert.Equal(user.ID, found.ID);
            Assert.True(new UserInterface().SendSms(mobile, "验证码：【246810】"));
            Assert.Contains("验证码：【246810】", File.ReadAllText(api.DataFile));
            Assert.Equal(mobile, JsonConvert.DeserializeObject<WebApiData>(File.ReadAllText(api.DataFile)).Notices.Last().To);

            // 设置密码页：验证码通过后存入新密码
            found.Password = Security.MD5_Encrypt("new");
            Assert.True(DBClientService.Update(found));

            var login = new ProxyFor_ILoginService();
            Assert.NotNull(login.Login(user.Code, "new", Environment.MachineName, "0"));
            Assert.Null(login.Login(user.Code, "old", Environment.MachineName, "0"));
        }
    }
}
