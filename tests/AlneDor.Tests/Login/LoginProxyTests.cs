using System;
using System.Collections.Generic;
using System.Linq;
using AlneDor.Framework.Services;
using AlneDor.Framework.Services.Utility;
using AlneDor.Model;
using AlneDor.Model.Custom;
using Proxy_AlneDor.IServices.Login;
using Xunit;

namespace AlneDor.Tests.Login
{
    /// <summary>
    /// 登录、改密码与角色模块：经代理与桥调用登录服务（LoginService）与本机 MariaDB
    /// </summary>
    [Collection("Bridge")]
    public class LoginProxyTests
    {
        readonly DBServiceBase db = new DBServiceBase(AppSettings.ConfigDB_Key);
        readonly ProxyFor_ILoginService proxy = new ProxyFor_ILoginService();

        BsUser NewUser(string password, bool isActive, int roleId)
        {
            var user = new BsUser
            {
                Code = "t" + Guid.NewGuid().ToString("N").Substring(0, 10),
                Name = "测试员",
                Password = Security.MD5_Encrypt(password),
                IsActive = isActive,
                LocationId = 1,
                RoleId = roleId
            };
            user.ID = db.Add(user);
            return user;
        }

        int NewRole()
        {
            return db.Add(new GblRole { Code = "t", Name = "测试角色", IsActive = true });
        }

        [Fact]
        public void LoginWithTheRightPasswordHandsBackUserLocationAndRole()
        {
            NewUser("secret", true, 2); // 先建的同密码同事：登录按编码取本人，不取同密码的别人
            BsUser user = NewUser("secret", true, 1);

            BsUser login = proxy.Login(user.Code, "secret", Environment.MachineName, "0");

            Assert.NotNull(login);
            Assert.Equal(user.ID, login.ID);
            Assert.Equal(1, login.LocationId);
            Assert.Equal(1, login.RoleId);
            // 密码不对（大小写也算）不能登录
            Assert.Null(proxy.Login(user.Code, "Secret", Environment.MachineName, "0"));
        }

        [Fact]
        public void AnInactiveUserCannotLogIn()
        {
            BsUser user = NewUser("secret", false, 1);

            Assert.Null(proxy.Login(user.Code, "secret", Environment.MachineName, "0"));
            // 登录窗口按编码取用户时也取不到（没有可选的科室）
            Assert.Equal(0, proxy.GetUserInfo(user.Code).ID);
        }

        [Fact]
        public void LoginViewListsTheUsersActiveLocations()
        {
            BsUser user = NewUser("secret", true, 1);
            db.Add(new BsUserLocation { OperId = user.ID, LocationId = 1 });
            db.Add(new BsUserLocation { OperId = user.ID, LocationId = db.Add(new BsLocation { Code = "t", Name = "停用诊所", IsActive = false }) });

            List<ViewName> views = proxy.GetLocHouseRoomName(user.ID);

            Assert.Equal(new[] { 1 }, views.Select(v => v.ID).ToArray());
            // 登录窗口列出科室名称，按编码取到的用户（编号、所属科室）决定列表与默认选中的科室
            BsUser info = proxy.GetUserInfo(user.Code);
            Assert.Equal(new object[] { db.GetModelByID<BsLocation>(1).Name, user.ID, 1 }, new object[] { views[0].Name, info.ID, info.LocationId });
        }

        [Fact]
        public void RoomUsersLeaveOutTheDepartedOnes()
        {
            int roomId = db.Add(new BsRoom { Name = "测试诊室", IsActive = true });
            BsUser stays = NewUser("secret", true, 1), departed = NewUser("secret", false, 1);
            db.Add(new BsUserRoom { OperId = stays.ID, RoomId = roomId });
            db.Add(new BsUserRoom { OperId = departed.ID, RoomId = roomId });

            Assert.Equal(new[] { stays.ID }, proxy.GetRoomUser(roomId).Select(u => u.ID).ToArray());
        }

        [Fact]
        public void RoleModulesListEveryModuleAndMarkTheRolesOwn()
        {
            int roleId = NewRole();
            db.Add(new GblRoleModule { RoleId = roleId, ModuleId = 100 });

            List<uspRoleModuleQry> all = proxy.GetRoleModule(roleId);
            List<uspRoleModuleQry> own = proxy.GetRoleChildModule(roleId);

            Assert.Contains(all, m => m.Code == "A2" && m.ParentId == 0 && !m.IsChecked);
            Assert.Contains(all, m => m.ID == 100 && m.Code == "B10" && m.IsChecked);
            Assert.Equal(new[] { 100 }, own.Select(m => m.ID).ToArray());
        }

        [Fact]
        public void ExpiryWarningListsStockRunningOutOfDateOnly()
        {
            int houseId = db.Add(new BsHouse { Code = "t", Name = "测试药房", IsActive = true });
            string name = "测试药" + Guid.NewGuid().ToString("N").Substring(0, 8); // 名称各次不同：列的是批次所属物品的名称
            int itemId = db.Add(new BsItem { Code = "t", Name = name, IsActive = true });
            db.Add(new HuStores { HouseId = houseId, ItemId = itemId, InBatchNo = "soon", LimitDate = DateTime.Today.AddDays(10), StockNum = 5 });
            db.Add(new HuStores { HouseId = houseId, ItemId = itemId, InBatchNo = "late", LimitDate = DateTime.Today.AddDays(200), StockNum = 5 });
            db.Add(new HuStores { HouseId = houseId, ItemId = itemId, InBatchNo = "next month", LimitDate = DateTime.Today.AddDays(40), StockNum = 5 }); // 30 天后到期的不报警
            db.Add(new HuStores { HouseId = houseId, ItemId = itemId, InBatchNo = "empty", LimitDate = DateTime.Today.AddDays(10), StockNum = 0 });
            db.Add(new HuStores { HouseId = houseId, ItemId = itemId, InBatchNo = "settled", LimitDate = DateTime.Today.AddDays(10), StockNum = 5, IsBalance = true });
            db.Add(new HuStores { HouseId = houseId, ItemId = itemId, InBatchNo = "undated", LimitDate = new DateTime(1900, 1, 1), StockNum = 5 }); // 没有有效期的批次不报警
            // 已过期尚有库存的批次同样报警；别的库房的批次不列
            db.Add(new HuStores { HouseId = houseId, ItemId = itemId, InBatchNo = "expired", LimitDate = DateTime.Today.AddDays(-3), StockNum = 5 });
            db.Add(new HuStores { HouseId = db.Add(new BsHouse { Code = "t", Name = "别的药房", IsActive = true }), ItemId = itemId, InBatchNo = "other", LimitDate = DateTime.Today.AddDays(5), StockNum = 5 });

            List<uspHuStoreExpireDateWarningQry> warnings = proxy.GetHuStoreExpireDateWarning(houseId);

            Assert.Equal(new[] { "expired", "soon" }, warnings.Select(w => w.InBatchNo).ToArray());
            Assert.Equal(new[] { name, name }, warnings.Select(w => w.Name).ToArray());
        }
    }
}
