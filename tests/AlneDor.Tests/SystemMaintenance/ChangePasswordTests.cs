using System;
using AlneDor.Framework.Services;
using AlneDor.Framework.Services.Utility;
using AlneDor.Model;
using Proxy_AlneDor.IServices.GblSystem;
using Proxy_AlneDor.IServices.Login;
using Xunit;

namespace AlneDor.Tests.Maintenance
{
    /// <summary>
    /// 系统维护的修改密码：界面把新密码的 MD5 经代理与桥交给 SystemMaintenance.UpdateUserPassword
    /// </summary>
    [Collection("Bridge")]
    public class ChangePasswordTests
    {
        readonly DBServiceBase db = new DBServiceBase(AppSettings.ConfigDB_Key);

        [Fact]
        public void ChangedPasswordLogsInAndTheOldOneNoLonger()
        {
            var user = new BsUser
            {
                Code = "t" + Guid.NewGuid().ToString("N").Substring(0, 10),
                Name = "改密码",
                Password = Security.MD5_Encrypt("old"),
                IsActive = true,
                LocationId = 1
            };
            user.ID = db.Add(user);
            var colleague = new BsUser { Code = "t" + Guid.NewGuid().ToString("N").Substring(0, 10), Name = "同事", Password = Security.MD5_Encrypt("mine"), IsActive = true, LocationId = 1 };
            colleague.ID = db.Add(colleague);

            new ProxyFor_ISystemMaintenance().UpdateUserPassword(user.ID, Security.MD5_Encrypt("new"));

            var login = new ProxyFor_ILoginService();
            Assert.NotNull(login.Login(user.Code, "new", Environment.MachineName, "0"));
            Assert.Null(login.Login(user.Code, "old", Environment.MachineName, "0"));
            Assert.NotNull(login.Login(colleague.Code, "mine", Environment.MachineName, "0")); // 只改本人的密码
        }
    }
}
