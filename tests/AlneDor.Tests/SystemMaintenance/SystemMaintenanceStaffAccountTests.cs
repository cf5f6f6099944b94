using System;
using System.Linq;
using AlneDor.Config.Service;
using AlneDor.Framework.Services.Utility;
using AlneDor.Model;
using AlneDor.Model.EnumDefine;
using AlneDor.Model.Parameter;
using Proxy_AlneDor.IBusiness.OuSystem;
using Proxy_AlneDor.IServices.Login;
using Xunit;

namespace AlneDor.Tests.Maintenance
{
    /// <summary>
    /// 账号管理的保存员工与重置密码：按 FrmStaffMaintainViewModel 的传参经 OuPatientBusiness 的代理与桥调用（本机 MariaDB）
    /// </summary>
    [Collection("Bridge")]
    public class SystemMaintenanceStaffAccountTests
    {
        readonly ProxyFor_IOuPatientBusiness business = new ProxyFor_IOuPatientBusiness();
        readonly string code = "s" + Guid.NewGuid().ToString("N").Substring(0, 10);

        /// <summary>
        /// 界面新增员工时填好的用户（GetSelectedUser）
        /// </summary>
        BsUser NewStaff()
        {
            DateTime dt = DBClientService.GetServerTime();
            return new BsUser
            {
                Code = code, Name = "员工" + code, Mobile = "138" + code.Substring(1, 8), IsActive = true, BirthDate = dt.Date,
                LocationId = 1, LocationIDs = "1", DepartmentID = 1, RoleId = 2, Sex = EnumSex.Other.ToString(), LsStatus = 1,
                Password = Security.MD5_Encrypt("1"), OperTime = dt, ModiTime = dt,
                IsUserInputCode = true, IsUserInputName = true, IsUserInputPY = true
            };
        }

        [Fact]
        public void NewStaffIsSavedWithItsClinicsAndTheDefaultPassword()
        {
            ReturnValue result = business.SaveUser(NewStaff(), 1);

            Assert.Equal(0, result.ErrorCode);
            BsUser saved = DBClientService.Get<BsUser>("Code=@0", code);
            Assert.Equal(new[] { 1 }, DBClientService.GetList<BsUserLocation>("OperId=@0", saved.ID).Select(t => t.LocationId));
            Assert.Equal(Security.MD5_Encrypt("1"), saved.Password);
            Assert.Equal(1, saved.ModiOperId);
        }

        [Fact]
        public void TheLoginListsTheClinicsChosenForTheStaff()
        {
            int clinic = DBClientService.Add(new BsLocation { Name = "诊所" + code, IsActive = true });
            BsUser user = NewStaff();
            user.ID = Convert.ToInt32(business.SaveUser(user, 1).Returns);
            user.LocationIDs = "1|" + clinic;

            Assert.Equal(0, business.SaveUser(user, 1).ErrorCode);
            Assert.Equal(new[] { 1, clinic }, new ProxyFor_ILoginService().GetLocHouseRoomName(user.ID).Select(v => v.ID).OrderBy(v => v));
        }

        [Fact]
        public void ResetPasswordSetsTheDefaultPasswordAndALaterSaveOfTheStaffKeepsIt()
        {
            BsUser user = NewStaff();
            user.Password = Security.MD5_Encrypt("old");
            user.ID = DBClientService.Add(user);

            Assert.Equal(0, business.ResetPassWord(Security.MD5_Encrypt("1"), user.ID).ErrorCode);
            Assert.Equal(Security.MD5_Encrypt("1"), DBClientService.GetModelByID<BsUser>(user.ID).Password);

            // 账号管理仍持有打开时读到的员工，再保存不把旧密码写回
            Assert.Equal(0, business.SaveUser(user, 1).ErrorCode);
            Assert.Equal(Security.MD5_Encrypt("1"), DBClientService.GetModelByID<BsUser>(user.ID).Password);
        }
    }
}
