using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using AlneDor.Framework.Services;
using AlneDor.Model;
using AlneDor.Model.EnumDefine;
using AlneDor.Model.Parameter;
using AlneDor.Services.WebServerInterface;
using Xunit;

namespace AlneDor.Tests.WebService
{
    /// <summary>
    /// 诊所入驻申请（ClinicService，网络服务 GarriVikWebService 直接创建并调用它）：本机 MariaDB
    /// 放在 Bridge 集合中与其它服务测试依次运行：Mono 上几个线程同时首次经 ServiceTaker 载入程序集会出错
    /// </summary>
    [Collection("Bridge")]
    public class ClinicServiceTests
    {
        static readonly DBServiceBase Db = new DBServiceBase(AppSettings.ConfigDB_Key);
        readonly ClinicService clinic = new ClinicService();

        static string Tag(string head)
        {
            return head + Guid.NewGuid().ToString("N").Substring(0, 8);
        }

        /// <summary>
        /// 未用过的手机号
        /// </summary>
        public static string NewPhone()
        {
            return "19" + (Math.Abs(Guid.NewGuid().GetHashCode()) % 1000000000).ToString("D9");
        }

        ReturnValue Request(string name, string phone)
        {
            byte[] paper = Encoding.Unicode.GetBytes("证");
            return clinic.AddClinicRequest(paper, "clinic@example.com", paper, "张医生", phone, name, 1, 2, 3, "中山路1号");
        }

        [Fact]
        public void ClinicRequestCreatesTheClinicItsAdminAndWarehouse()
        {
            string name = Tag("诊所");
            string phone = NewPhone();

            ReturnValue result = Request(name, phone);

            Assert.Equal(0, result.ErrorCode);
            Assert.Equal("已发送诊所申请", result.ErrorMsg);
            int locationId = (int)result.Returns;
            BsLocation location = Db.GetModelByID<BsLocation>(locationId);
            Assert.Equal(name, location.Name);
            Assert.Equal("clinic@example.com", location.EMail);
            Assert.Equal(new object[] { phone, 1, 2, 3 }, new object[] { location.Phone, location.ProvinceId, location.RegionId, location.AreaId });
            BsUser admin = Db.Get<BsUser>(t => t.Mobile == phone);
            Assert.Equal(phone, admin.Code);
            Assert.Equal(locationId, admin.LocationId);
            Assert.Equal(locationId.ToString(), admin.LocationIDs);
            Assert.Equal((int)EnumRole.ClinicAdmin, admin.RoleId);
            Assert.Equal("张医生", admin.Name);
            Assert.Equal(clinic.GetDoctorLevelId(), admin.DocLevId);
            // 管理员账号有效：登录窗口按手机号（编码）取得到他
            Assert.Equal(admin.ID, new AlneDor.Services.Login.LoginService().GetUserInfo(phone).ID);
            Assert.Single(Db.GetList<BsUserRole>(t => t.OperId == admin.ID && t.RoleId == admin.RoleId));
            Assert.Single(Db.GetList<BsUserLocation>(t => t.OperId == admin.ID && t.LocationId == locationId));
            BsHouse house = Db.Get<BsHouse>(t => t.LocationID == locationId);
            Assert.Equal(name + "仓库", house.Name);
            // 网络诊疗查的库存是这个仓库的（诊所的物资仓库）
            Db.Add(new HuStores { ItemId = 1, HouseId = house.ID, LocationId = locationId, StockNum = 3 });
            Assert.Equal(3.0, new DiagnosticService().GetHuStores(1, locationId).Returns);
            // 仓库停用后查的是在用的物资仓库，药房（非物资仓库）不算
            house.IsActive = false;
            Db.Update(house);
            int pharmacy = Db.Add(new BsHouse { Name = name + "药房", LocationID = locationId, IsActive = true, ISWZGL = false });
            Db.Add(new HuStores { ItemId = 1, HouseId = pharmacy, LocationId = locationId, StockNum = 7 });
            Assert.Equal("该门诊机构没有物质仓库！！！", new DiagnosticService().GetHuStores(1, locationId).WarningMsg);
            int store = Db.Add(new BsHouse { Name = name + "新仓库", LocationID = locationId, IsActive = true, ISWZGL = true });
            Db.Add(new HuStores { ItemId = 1, HouseId = store, LocationId = locationId, StockNum = 5 });
            Assert.Equal(5.0, new DiagnosticService().GetHuStores(1, locationId).Returns);
        }

        [Fact]
        public void ClinicRequestIsTurnedAwayForATakenNameOrAdminPhone()
        {
            string name = Tag("诊所");
            string phone = NewPhone();
            Request(name, phone);

            ReturnValue sameName = Request(name, NewPhone());
            ReturnValue samePhone = Request(Tag("诊所"), phone);

            Assert.Equal("诊所名称已存在", sameName.ErrorMsg);
            Assert.Null(sameName.Returns);
            Assert.Equal("诊所管理员手机号码已经存在", samePhone.ErrorMsg);
            Assert.Null(samePhone.Returns);
            Assert.Single(Db.GetList<BsLocation>(t => t.Name == name));
            Assert.Single(Db.GetList<BsUser>(t => t.Mobile == phone));
            // 手机号已是某个员工的（员工编码不是手机号）也不行；停用的诊所的名称也算已有
            string staffPhone = NewPhone();
            Db.Add(new BsUser { Code = Tag("U"), Name = "员工", Mobile = staffPhone, IsActive = true });
            Assert.Equal("诊所管理员手机号码已经存在", Request(Tag("诊所"), staffPhone).ErrorMsg);
            Db.Update<BsLocation>(new { IsActive = false }, t => t.Name == name);
            Assert.Equal("诊所名称已存在", Request(name, NewPhone()).ErrorMsg);
            // 名称只是已有名称的一部分的可以申请
            Assert.Equal("已发送诊所申请", Request(name.Substring(0, name.Length - 1), NewPhone()).ErrorMsg);
        }

        [Fact]
        public void ExpertRequestOffersTheAreasActiveUnionsAndIsTurnedAwayForATakenName()
        {
            // 专家申请页列出在所选省、市、区有诊所的有效医院联盟
            int area = 1000 + Math.Abs(Guid.NewGuid().GetHashCode()) % 1000000000;
            int active = Db.Add(new BsHospitalUnion { IsActive = true });
            int stopped = Db.Add(new BsHospitalUnion { IsActive = false });
            int elsewhere = Db.Add(new BsHospitalUnion { IsActive = true });
            Db.Add(new BsLocation { Name = Tag("诊所"), IsActive = true, ProvinceId = 1, RegionId = 2, AreaId = area, BsHospitalUnionID = active });
            Db.Add(new BsLocation { Name = Tag("诊所"), IsActive = true, ProvinceId = 1, RegionId = 2, AreaId = area, BsHospitalUnionID = stopped });
            Db.Add(new BsLocation { Name = Tag("诊所"), IsActive = true, ProvinceId = 1, RegionId = 2, AreaId = area + 1, BsHospitalUnionID = elsewhere });
            Assert.Equal(new[] { active }, ((List<BsHospitalUnion>)clinic.GetHospitalUnionList(1, 2, area).Returns).Select(u => u.ID));

            string name = Tag("专家");
            byte[] paper = Encoding.Unicode.GetBytes("证");
            Func<ReturnValue> request = () => clinic.AddExpertRequest(Tag("E"), name, "M", 1, 2, area, "中山路1号", 0, "", 0, NewPhone(), "expert@example.com", paper, new DateTime(1970, 1, 1), active, paper, paper, 0);
            ReturnValue sent = request();
            Assert.Equal("已发送专家申请", sent.ErrorMsg);
            // 申请的专家是有效的，“选择专家”中列出，带着所选的医院联盟
            Assert.Equal(active, new AlneDor.Services.GblSystem.SystemMaintenance().GetSpecialist(((int)sent.Returns).ToString()).Single().HospitalUnionId);
            ReturnValue again = request();
            Assert.Equal("专家名称已存在", again.ErrorMsg);
            Assert.Null(again.Returns);
            Assert.Single(Db.GetList<BsSpecialist>(t => t.Name == name));
            // 姓名只是已有专家姓名的一部分的可以申请
            name = name.Substring(0, name.Length - 1);
            Assert.Equal("已发送专家申请", request().ErrorMsg);
        }
    }
}
