using System;
using System.Collections.Generic;
using System.Linq;
using AlneDor.Framework.Services;
using AlneDor.Model;
using AlneDor.Model.Custom;
using AlneDor.Model.EnumDefine;
using AlneDor.Model.Parameter;
using Proxy_AlneDor.IServices.GblSystem;
using Xunit;

namespace AlneDor.Tests.GblSystem
{
    /// <summary>
    /// 系统维护：操作员、诊所、医院、发票、价格、字典、套餐、体检套餐、模板、专家、角色，经代理与桥调用 SystemMaintenance 与本机 MariaDB
    /// </summary>
    [Collection("Bridge")]
    public class SystemMaintenanceProxyTests
    {
        readonly DBServiceBase db = new DBServiceBase(AppSettings.ConfigDB_Key);
        readonly ProxyFor_ISystemMaintenance proxy = new ProxyFor_ISystemMaintenance();
        readonly string tag = Guid.NewGuid().ToString("N").Substring(0, 8);
        readonly int locationId = new Random().Next(100000, int.MaxValue);

        int NewUser(bool isActive = true, int roleId = 0)
        {
            return db.Add(new BsUser { Code = "t", Name = "员" + tag, IsActive = isActive, LocationId = locationId, RoleId = roleId });
        }

        int NewItem(string name, double price, int location = 0)
        {
            return db.Add(new BsItem { Code = tag, Name = name, PriceDiag = price, UnitDiag = "次", IsActive = true, LocationId = location });
        }

        [Fact]
        public void StaffListHoldsInactiveUsersTooAndEachUsersPhotoComesSeparately()
        {
            int inactive = NewUser(false);
            int withPhoto = NewUser();
            db.Add(new BsUserPhoto { UserID = withPhoto, PictureSource = new byte[] { 1, 2 }, Specialty = "正畸" });

            List<BsUser> users = proxy.GetLstBsUser();

            Assert.Contains(users, t => t.ID == inactive);
            Assert.Equal("正畸", proxy.GetBsUserPhoto(withPhoto).Specialty);
            Assert.Equal(0, proxy.GetBsUserPhoto(inactive).ID);
        }

        [Fact]
        public void ChangeLogListsTheModulesEntriesOfTheDaysWhicheverTimeTheirWriterFilled()
        {
            string module = "模块" + tag;
            DateTime now = DateTime.Now;
            int fromRights = db.Add(new LogFieldChanged { TableDesc = module, OperDate = now, OperContent = "权限" });
            int fromCharge = db.Add(new LogFieldChanged { TableDesc = module, OperTime = now, OperContent = "收费" });
            db.Add(new LogFieldChanged { TableDesc = module, OperTime = now.AddDays(-2) });
            db.Add(new LogFieldChanged { TableDesc = "其他" + tag, OperTime = now });

            List<LogFieldChanged> log = proxy.SearchChangedLogListByCondition(new uspChangedLogSearchCondition { TableDesc = module, BeginDate = now.AddDays(-1), EndDate = now });

            Assert.Single(proxy.GetTableDescList(), t => t == module); // 模块下拉框每个模块一项
            Assert.Equal(new[] { fromCharge, fromRights }, log.Select(t => t.ID).ToArray());
            Assert.Equal(now.Date, log[1].OperTime.Date);
            // 未选功能模块时列出全部模块的
            Assert.Contains(proxy.SearchChangedLogListByCondition(new uspChangedLogSearchCondition { BeginDate = now, EndDate = now }), t => t.ID == fromCharge);
        }

        [Fact]
        public void LocationListHoldsInactiveLocationsToo()
        {
            int id = db.Add(new BsLocation { Code = tag, Name = "停用诊所", IsActive = false });

            Assert.Contains(proxy.GetAllLocation(), t => t.ID == id && !t.IsActive);
        }

        [Fact]
        public void CurrentHospitalIsSavedWithItsMapPosition()
        {
            int id = db.Add(new BsHospital { Name = "旧名" });

            ReturnValue rv = proxy.SaveCurrentHospital(new uspBsHospitalQry { ID = id, Name = "新名" + tag, Phone = "021-5555", Address = "中山路1号", Email = "clinic@example.cn", ClinicLat = "31.2", ClinicLng = "121.5" });

            BsHospital saved = db.GetModelByID<BsHospital>(id);
            Assert.Equal(0, rv.ErrorCode);
            Assert.Equal("新名" + tag, saved.Name);
            Assert.Equal("121.5", saved.ClinicLng);
            Assert.Equal("31.2", saved.ClinicLat);
            Assert.Equal("021-5555", saved.Phone);
            Assert.Equal("中山路1号", saved.Address);
            Assert.Equal("clinic@example.cn", saved.Email);
        }

        [Fact]
        public void NewInvoiceRegistrationsTakeTheScreensInvoiceTypeAndChangedOnesKeepTheirOwn()
        {
            int operId = NewUser();
            int existing = db.Add(new GblInvReg { Name = tag, StartInvoNo = "1", EndInvoNo = "100", InvType = "1" });
            var changed = db.GetModelByID<GblInvReg>(existing);
            changed.EndInvoNo = "200";

            ReturnValue rv = proxy.SaveInvoiceInfo(new List<GblInvReg> { changed, new GblInvReg { Name = tag, StartInvoNo = "201", EndInvoNo = "300" } }, operId, "2");

            List<GblInvReg> rows = db.GetList<GblInvReg>(t => t.Name == tag).OrderBy(t => t.ID).ToList();
            Assert.Equal(0, rv.ErrorCode);
            Assert.Equal(new[] { "200", "300" }, rows.Select(t => t.EndInvoNo).ToArray());
            Assert.Equal(new[] { "1", "2" }, rows.Select(t => t.InvType).ToArray());
            Assert.All(rows, t => Assert.Equal(operId, t.OperId));
        }

        [Fact]
        public void ChosenItemsAreCopiedIntoTheClinicAndLoggedAsChosen()
        {
            int source = new Random().Next(100000, int.MaxValue);
            int itemId = NewItem("洁牙" + tag, 80, source);
            db.Add(new BsItem { Code = tag, Name = "停用", IsActive = false, LocationId = source });

            List<BsItem> offered = proxy.GetBsItemPriceQry(source);
            ReturnValue rv = proxy.SaveSelectedLocationItem(offered, 1, locationId);

            Assert.Equal(new[] { itemId }, offered.Select(t => t.ID).ToArray());
            Assert.Equal(1, rv.ErrorCode);
            BsItem copy = Assert.Single(db.GetList<BsItem>(t => t.LocationId == locationId));
            Assert.Equal("洁牙" + tag, copy.Name);
            Assert.Equal(80, copy.PriceDiag); // 复制的项目保留原价
            Assert.Equal(1, copy.ModiOperId);
            Assert.Equal(itemId, Assert.Single(db.GetList<BsSelectedLocItemLog>(t => t.LocationID == locationId)).ItemId);
        }

        [Fact]
        public void DictionaryComboListsHoldOnlyActiveEntriesInTheirOrderAndADrugItemHasItsStockSettings()
        {
            db.Add(new BsUnit { Name = "停" + tag, IsActive = false, OrderBy = 1 });
            db.Add(new BsUnit { Name = "乙" + tag, IsActive = true, OrderBy = 99999 });
            db.Add(new BsUnit { Name = "甲" + tag, IsActive = true, OrderBy = 99998 });
            int stoppedFee = db.Add(new BsMzFeety { Code = tag, Name = "停" + tag, IsActive = false });
            int stoppedGroup = db.Add(new BsGroup { Name = "停" + tag, IsActive = false });
            int itemId = NewItem("麻药" + tag, 5);
            db.Add(new BsItemDrug { ItemId = itemId, ChemName = "利多卡因", UnitKc = "支" });

            PMInitBsItemComboBox combos = proxy.InitBsItemComboBox();
            List<BsItemDrug> drug = proxy.GetBsItemDrugQry(itemId);

            Assert.Equal(new[] { "甲" + tag, "乙" + tag }, combos.LstBsUnit.Where(t => t.Name.EndsWith(tag)).Select(t => t.Name).ToArray());
            Assert.Equal("利多卡因", Assert.Single(drug).ChemName);
            Assert.DoesNotContain(combos.LstBsMzFeety, t => t.ID == stoppedFee);
            Assert.DoesNotContain(combos.LstBsGroup, t => t.ID == stoppedGroup);
        }

        [Fact]
        public void ComboTreeShowsThePersonalPackagesOfTheOperatorUnderTheirCategory()
        {
            int feeId = db.Add(new BsMzFeety { Code = tag, Name = "治疗" + tag, IsActive = true });
            int stoppedFee = db.Add(new BsMzFeety { Code = tag, Name = "停用" + tag, IsActive = false });
            int me = NewUser(), other = NewUser();
            int mine = db.Add(new BsXdRp { Name = "我的" + tag, FeeMzId = feeId, LsOpenType = (int)LsOpenType.Self, UserID = me });
            db.Add(new BsXdRp { Name = "别人的" + tag, FeeMzId = feeId, LsOpenType = (int)LsOpenType.Self, UserID = other });
            db.Add(new BsXdRp { Name = "全院的" + tag, FeeMzId = feeId, LsOpenType = (int)LsOpenType.ProjectADMIN });

            TreeNodeTempate node = proxy.SetTreeViewNode(1, me, 0).Single(t => t.ID == feeId);

            Assert.Equal(1, node.NodeLv);
            Assert.DoesNotContain(proxy.SetTreeViewNode(1, me, 0), t => t.ID == stoppedFee);
            TreeNodeTempate package = Assert.Single(node.Children);
            Assert.Equal(mine, package.ID);
            Assert.Equal(2, package.NodeLv);

            // 科室套餐只取本人科室（BsUser.LocationId）的
            int ours = db.Add(new BsXdRp { Name = "本科室的" + tag, FeeMzId = feeId, LsOpenType = (int)LsOpenType.ClinicalADMIN, LocationId = locationId, UserID = me });
            db.Add(new BsXdRp { Name = "别科室的" + tag, FeeMzId = feeId, LsOpenType = (int)LsOpenType.ClinicalADMIN, LocationId = locationId - 1 });
            TreeNodeTempate deptNode = proxy.SetTreeViewNode(2, me, 0).Single(t => t.ID == feeId);
            Assert.Equal(ours, Assert.Single(deptNode.Children).ID);
            // 本人建的科室套餐（界面保存时记 UserID）不进个人套餐
            Assert.Equal(mine, Assert.Single(proxy.SetTreeViewNode(1, me, 0).Single(t => t.ID == feeId).Children).ID);
        }

        [Fact]
        public void ComboIsSavedWithItsItemsAndReadBackPricedAsRecipeLines()
        {
            int itemId = NewItem("补牙" + tag, 150);
            var xdRp = new BsXdRp { Name = "套餐" + tag, LsOpenType = (int)LsOpenType.ProjectADMIN };

            ReturnValue saved = proxy.SaveXdRpAndXdRpDtl(xdRp, new List<BsXdRpDtl> { new BsXdRpDtl { ItemId = itemId, Dosage = 2, Memo = "先" } });
            int xdRpId = db.GetList<BsXdRp>(t => t.Name == "套餐" + tag).Single().ID;
            List<OuRecipeDtl> lines = proxy.GetXdRpDtlByXdRpID(xdRpId);

            Assert.Equal(0, saved.ErrorCode);
            OuRecipeDtl line = Assert.Single(lines);
            Assert.Equal("补牙" + tag, line.ItemName);
            Assert.Equal(2, line.Totality);
            Assert.Equal(300, line.Amount);
            Assert.Equal(150, line.PriceDiag); // 单价
            Assert.Equal("先", line.Memo); // 载入的套餐行带用法，再存时不丢
            Assert.Equal("补牙" + tag, Assert.IsType<UspOuRecipeDtl>(line).Name);
        }

        [Fact]
        public void EditingASavedComboKeepsItsLoadedItemsAndSavesTheNewNameAndDeletingRemovesItWhole()
        {
            int a = NewItem("甲" + tag, 10), b = NewItem("乙" + tag, 20);
            proxy.SaveXdRpAndXdRpDtl(new BsXdRp { Name = "套餐" + tag, LsOpenType = (int)LsOpenType.ProjectADMIN }, new List<BsXdRpDtl> { new BsXdRpDtl { ItemId = a, Dosage = 1 } });
            BsXdRp xdRp = db.GetList<BsXdRp>(t => t.Name == "套餐" + tag).Single();
            // 组合套餐维护：载入的明细带原 ID，再加一项、改名后保存
            BsXdRpDtl loaded = db.GetList<BsXdRpDtl>(t => t.XdRpId == xdRp.ID).Single();
            loaded.IsModify = true;
            xdRp.Name = "改名" + tag;

            proxy.SaveXdRpAndXdRpDtl(xdRp, new List<BsXdRpDtl> { loaded, new BsXdRpDtl { ItemId = b, Dosage = 1 } });

            Assert.Equal(new[] { a, b }, db.GetList<BsXdRpDtl>(t => t.XdRpId == xdRp.ID).Select(t => t.ItemId).OrderBy(t => t).ToArray());
            Assert.Equal("改名" + tag, db.GetModelByID<BsXdRp>(xdRp.ID).Name);
            Assert.Equal("删除成功！", proxy.DeleteXdRpByID(xdRp.ID).ErrorMsg);
            Assert.Empty(db.GetList<BsXdRpDtl>(t => t.XdRpId == xdRp.ID));
            Assert.Equal("删除失败！", proxy.DeleteXdRpByID(xdRp.ID).ErrorMsg);
        }

        [Fact]
        public void GroupPackageChangesReplaceItsItemsWhichComeBackWithTheQuantityAsAmount()
        {
            int itemId = NewItem("拔牙" + tag, 60.5);
            int xdRpId = db.Add(new BsXdRp { Name = "组" + tag, LsOpenType = (int)LsOpenType.ProjectADMIN });
            db.Add(new BsXdRpDtl { XdRpId = xdRpId, ItemId = itemId, Dosage = 9 });
            BsXdRp xdRp = db.GetModelByID<BsXdRp>(xdRpId);
            xdRp.Name = "改组" + tag;

            ReturnValue rv = proxy.ModifyBsXdrp(xdRp, new List<BsXdRpDtl> { new BsXdRpDtl { XdRpId = xdRpId, ItemId = itemId, Dosage = 3, Memo = "用法" } });
            List<UspToothChargeRecipeDtl> lines = proxy.GetBsXdRpRecipeDtl(xdRpId);

            Assert.Equal(0, rv.ErrorCode);
            UspToothChargeRecipeDtl line = Assert.Single(lines);
            Assert.Equal(3, line.Amount);
            Assert.Equal(60.5, line.PriceDiag);
            Assert.Equal("拔牙" + tag, line.Name);
            Assert.Equal("用法", line.Usage);
            Assert.Equal("改组" + tag, db.GetModelByID<BsXdRp>(xdRpId).Name);
        }

        [Fact]
        public void PhysicalPackageIsSavedWithItsItemsResavedWithNewOnesAndDeletedWhole()
        {
            int tjLocation = db.Add(new BsTjLocation { Name = "检验" + tag, IsActive = true });
            var a = new BsTjItem { Code = "A" + tag, Name = "血常规", ItemPrice = 30, IsActive = true, TjLocationID = tjLocation };
            var b = new BsTjItem { Code = "B" + tag, Name = "尿常规", ItemPrice = 20, IsActive = true, TjLocationID = tjLocation };
            a.ID = db.Add(a);
            b.ID = db.Add(b);
            db.Add(new BsTjItem { Code = "C" + tag, Name = "停用项目", IsActive = false, TjLocationID = tjLocation });
            int stoppedLocation = db.Add(new BsTjLocation { Name = "停用" + tag, IsActive = false });
            db.Add(new TjPackage { Code = "Q" + tag, Name = "别的套餐", ModiOperId = NewUser() });
            var package = new TjPackage { Code = "P" + tag, Name = "入职体检", ModiOperId = NewUser() };

            Assert.Equal(0, proxy.SaveBsTjPackage(new List<BsTjItem> { a }, package).ErrorCode);
            package = proxy.GetTjPackageByCode("P" + tag);
            Assert.Equal("P" + tag, package.Code); // 取的是这个编号的套餐
            package.Name = "入职体检二";
            proxy.SaveBsTjPackage(new List<BsTjItem> { b }, package);
            List<BsTjItem> items = proxy.GetTjpackagedtl(package.ID);
            uspTemplateNodes tree = proxy.GetPackageTreeView().Single();
            uspTemplateNodes locationNode = tree.Children.Single(t => t.ID == tjLocation.ToString());
            Assert.DoesNotContain(tree.Children, t => t.ID == stoppedLocation.ToString());

            Assert.Equal("入职体检二", db.GetModelByID<TjPackage>(package.ID).Name);
            Assert.Equal(new[] { "B" + tag }, items.Select(t => t.Code).ToArray());
            Assert.Equal(new[] { a.ID.ToString(), b.ID.ToString() }, locationNode.Children.Select(t => t.ID).ToArray());
            Assert.Equal(0, proxy.DeleteTjPackById(package.ID).ErrorCode);
            Assert.Null(db.GetModelByID<TjPackage>(package.ID));
            Assert.Empty(db.GetList<TjPackageDtl>(t => t.TjPackageID == package.ID));
        }

        [Fact]
        public void TemplateIsSavedUnderItsTypeAndDeletingATypeRemovesItsSubtypesAndTemplates()
        {
            int main = db.Add(new ToothCaseHistoryType { Name = "主" + tag, ParentId = 0 });
            int sub = db.Add(new ToothCaseHistoryType { Name = "子" + tag, ParentId = main });

            ReturnValue saved = proxy.SaveTemplateNodes(new TmpOuEmr { Name = "模板" + tag, ToothCaseContId = sub, IsActive = true }, new List<ToothCaseContent>());
            // 修改已存的模板仍是这一行；删除模板节点只删这个模板
            TmpOuEmr template = db.GetList<TmpOuEmr>(t => t.ToothCaseContId == sub).Single();
            template.Name = "改名" + tag;
            Assert.Equal(0, proxy.SaveTemplateNodes(template, new List<ToothCaseContent> { new ToothCaseContent { Name = "常用语" + tag, ParentId = template.ID, IsModify = true } }).ErrorCode);
            Assert.Equal("改名" + tag, db.GetList<TmpOuEmr>(t => t.ToothCaseContId == sub).Single().Name);
            Assert.Equal(template.ID, Assert.Single(db.GetList<ToothCaseContent>(t => t.Name == "常用语" + tag)).ParentId); // 常用语随已存的模板保存
            proxy.SaveTemplateNodes(new TmpOuEmr { Name = "模板" + tag, ToothCaseContId = sub, IsActive = true }, new List<ToothCaseContent>());
            uspTemplateNodes added = proxy.GetTemplateNodes().Single().Children.Single(t => t.ID == main.ToString()).Children.Single().Children.Single(t => t.Name == "模板" + tag);
            Assert.Equal(0, proxy.DeleteTmpOuEmrTemplateNodes(added, null).ErrorCode);
            Assert.Equal(template.ID, db.GetList<TmpOuEmr>(t => t.ToothCaseContId == sub).Single().ID);
            uspTemplateNodes mainNode = proxy.GetTemplateNodes().Single().Children.Single(t => t.ID == main.ToString());
            ReturnValue deleted = proxy.DeleteTmpOuEmrTemplateNodes(mainNode, null);

            Assert.Equal(0, saved.ErrorCode);
            Assert.Equal("改名" + tag, mainNode.Children.Single().Children.Single(t => t.IsTemplate).Name);
            Assert.Equal(0, deleted.ErrorCode);
            Assert.Empty(db.GetList<ToothCaseHistoryType>(t => t.ID == main || t.ID == sub));
            Assert.Empty(db.GetList<TmpOuEmr>(t => t.ToothCaseContId == sub));
        }

        [Fact]
        public void SpecialistsAreAllActiveOnesOrOnlyTheListedOnes()
        {
            int a = db.Add(new BsSpecialist { Name = "甲" + tag, IsActive = true });
            int b = db.Add(new BsSpecialist { Name = "乙" + tag, IsActive = true });
            int gone = db.Add(new BsSpecialist { Name = "丙" + tag, IsActive = false });

            List<int> all = proxy.GetSpecialist(string.Empty).Select(t => t.ID).ToList();
            List<int> listed = proxy.GetSpecialist(b + "," + gone).Select(t => t.ID).ToList();

            Assert.Contains(a, all);
            Assert.DoesNotContain(gone, all);
            Assert.Equal(new[] { b }, listed.ToArray());
        }

        [Fact]
        public void DeletingARoleTakesItFromItsUsers()
        {
            int roleId = db.Add(new GblRole { Code = "t", Name = "角色" + tag, IsActive = true });
            int userId = NewUser(true, roleId);
            db.Add(new BsUserRole { OperId = userId, RoleId = roleId });

            ReturnValue rv = proxy.DeleteRole(roleId);

            Assert.Equal(0, rv.ErrorCode);
            Assert.Equal(0, db.GetModelByID<BsUser>(userId).RoleId);
            Assert.Empty(db.GetList<BsUserRole>(t => t.RoleId == roleId));
            Assert.Null(db.GetModelByID<GblRole>(roleId));
        }

        [Fact]
        public void ExamItemQueryInGroupModeGivesTheGroupAndItsItemsOfTheClinicsPatients()
        {
            int patId = db.Add(new BsPatient { Name = "病人", LocationId = locationId, IsHideIllness = true, IsActive = true });
            int otherPat = db.Add(new BsPatient { Name = "别处", LocationId = locationId + 1, IsActive = true });
            var time = new DateTime(2031, 1, 10, 9, 0, 0);
            db.Add(new TjItemRecord { PatID = patId, MzRegId = locationId, IsGroup = true, TjItemCode = "G" + tag, TjLocationID = 1, OperTime = time });
            db.Add(new TjSummary { MzRegId = locationId, TjLocationID = 1, Summary = "检验科", OperTime = time });
            db.Add(new TjSummary { MzRegId = locationId, TjLocationID = 2, Summary = "内科", OperTime = time });
            db.Add(new TjItemRecord { PatID = patId, MzRegId = 1, IsGroup = false, TjItemCode = "I" + tag, GroupItemCode = "G" + tag, OperTime = time });
            db.Add(new TjItemRecord { PatID = otherPat, MzRegId = 2, IsGroup = true, TjItemCode = "G" + tag, OperTime = time });

            List<uspTjItemRecordResult> rows = proxy.GetTjItemQuery(time.Date, time.Date.AddDays(1), "G" + tag, "", true, locationId);

            Assert.Equal(new[] { true, false }, rows.OrderBy(t => t.ID).Select(t => t.IsGroup).ToArray());
            Assert.All(rows, t => Assert.True(t.IsHideIllness));
            Assert.Equal("检验科", rows.Single(t => t.IsGroup).Summary);
            Assert.Equal(3, proxy.GetTjItemQuery(time.Date, time.Date.AddDays(1), "G" + tag, "", true).Count(t => t.OperTime == time));
            // 重置后不选组合、项目：取期间内本诊所病人的全部记录
            Assert.Equal(2, proxy.GetTjItemQuery(time.Date, time.Date, "", "", true, locationId).Count);

            // 选组合时项目框只列这个组合中的项目
            db.Add(new BsTjItem { Code = "I" + tag, Name = "项目", IsActive = true });
            db.Add(new BsTjItem { Code = "J" + tag, Name = "别组项目", IsActive = true });
            db.Add(new BsTjGroup { GroupItemCode = "G" + tag, TjItemCode = "I" + tag });
            db.Add(new BsTjGroup { GroupItemCode = "H" + tag, TjItemCode = "J" + tag });
            Assert.Equal(new[] { "I" + tag }, proxy.GetBsTjGroupByCode("G" + tag).Select(t => t.Code).ToArray());
        }

        [Fact]
        public void ExamItemQueryTakesTheChosenDaysWhole()
        {
            int patId = db.Add(new BsPatient { Name = "病人", LocationId = locationId, IsActive = true });
            int room = db.Add(new BsTjLocation { Name = "口腔科" + tag, IsActive = true });
            var time = new DateTime(2031, 2, 10, 9, 0, 0);
            db.Add(new TjItemRecord { PatID = patId, MzRegId = 1, TjItemCode = "I" + tag, TjLocationID = room, OperTime = time });

            // 体检项目查询的日期框给当天零点：开始、结束同为这一天；行上是做这一项的体检科室
            Assert.Equal("口腔科" + tag, Assert.Single(proxy.GetTjItemQuery(time.Date, time.Date, "", "I" + tag, false, locationId)).TjLocationName);
            // 选了组合再选项目：只取这个组合中做的
            Assert.Empty(proxy.GetTjItemQuery(time.Date, time.Date, "G" + tag, "I" + tag, false, locationId));
        }

        [Fact]
        public void DoctorsScheduleOfTheDayGivesItsRoomAndNoScheduleGivesRoomZero()
        {
            int doctor = NewUser();
            db.Add(new OuDaySchedule { DoctorId = doctor, ScheduleDate = new DateTime(2031, 2, 3), DiagRoomID = 7, TimeSpanId = 2, IsActive = true });
            // 同日已停诊的排班（时段更早）不算
            db.Add(new OuDaySchedule { DoctorId = doctor, ScheduleDate = new DateTime(2031, 2, 3), DiagRoomID = 9, TimeSpanId = 1, IsActive = true, IsStop = true });
            // 作废的排班也不算
            db.Add(new OuDaySchedule { DoctorId = doctor, ScheduleDate = new DateTime(2031, 2, 3), DiagRoomID = 8, TimeSpanId = 0, IsActive = false });
            // 次日的排班不算
            db.Add(new OuDaySchedule { DoctorId = doctor, ScheduleDate = new DateTime(2031, 2, 4), DiagRoomID = 6, TimeSpanId = 0, IsActive = true });
            // 别的医生的排班不算
            db.Add(new OuDaySchedule { DoctorId = NewUser(), ScheduleDate = new DateTime(2031, 2, 5), DiagRoomID = 5, TimeSpanId = 0, IsActive = true });

            Assert.Equal(7, proxy.GetTimeSpanIdByOuDaySchedule(doctor, new DateTime(2031, 2, 3, 15, 30, 0)).DiagRoomID);
            Assert.Equal(6, proxy.GetTimeSpanIdByOuDaySchedule(doctor, new DateTime(2031, 2, 4)).DiagRoomID);
            Assert.Equal(0, proxy.GetTimeSpanIdByOuDaySchedule(doctor, new DateTime(2031, 2, 5)).DiagRoomID);
        }

        [Fact]
        public void RecipeTemplateIsSavedWithItsLinesLosesTheRemovedLineOnResaveAndIsDeletedWithItsLines()
        {
            var tmp = new TmpRecipeEmr { Type = "诊", LsRepType = 8, TMPName = "感冒" + tag, XdRpGroupSubName = "成人", RecipeName = "处方" + tag, IsActive = true, LsOpenType = 1, LocationId = locationId };

            ReturnValue saved = proxy.SaveRecipeTemplate(tmp, new List<TmpRecipeEmrDtl> { new TmpRecipeEmrDtl { ItemID = 7, Dosage = 2 }, new TmpRecipeEmrDtl { ItemID = 8, Totality = 3 } }, new List<TmpRecipeEmrDtl>());

            // 门诊就诊按本诊所的有效模板列树，套用时按 TmpRecipeEmrId 读明细
            TmpRecipeEmr header = Assert.Single(db.GetList<TmpRecipeEmr>(t => t.LocationId == locationId && t.IsActive));
            List<TmpRecipeEmrDtl> lines = db.GetList<TmpRecipeEmrDtl>(t => t.TmpRecipeEmrId == header.ID).OrderBy(t => t.ID).ToList();
            Assert.Equal(0, saved.ErrorCode);
            Assert.Equal(header.ID, Convert.ToInt32(saved.Returns));
            Assert.Equal(new[] { 7, 8 }, lines.Select(t => t.ItemID).ToArray());

            header.RecipeName = "改名" + tag;
            lines[1].Totality = 5;
            Assert.Equal(0, proxy.SaveRecipeTemplate(header, new List<TmpRecipeEmrDtl> { lines[1] }, new List<TmpRecipeEmrDtl> { lines[0] }).ErrorCode);

            Assert.Equal(5, Assert.Single(db.GetList<TmpRecipeEmrDtl>(t => t.TmpRecipeEmrId == header.ID)).Totality);
            Assert.Equal("改名" + tag, db.GetModelByID<TmpRecipeEmr>(header.ID).RecipeName);

            // 改为中药模板再存：只留中药明细，煎服信息挂在模板下（删模板时一并删去）
            header.Type = "中药";
            Assert.Equal(0, proxy.SaveChineseRecipeTemplate(header, new MedicineChineseRecipe { DecoctNum = 3 }, new List<ChineseRecipeDtl> { new ChineseRecipeDtl { ItemID = 9 } }, new List<ChineseRecipeDtl>()).ErrorCode);
            Assert.Empty(db.GetList<TmpRecipeEmrDtl>(t => t.TmpRecipeEmrId == header.ID));
            Assert.Equal(9, Assert.Single(db.GetList<ChineseRecipeDtl>(t => t.TmpRecipeEmrId == header.ID)).ItemID);
            Assert.Equal(3, Assert.Single(db.GetList<MedicineChineseRecipe>(t => t.TmpRecipeEmrID == header.ID)).DecoctNum);
            // 中药模板再存：移去的中药明细删除
            ChineseRecipeDtl herb = db.GetList<ChineseRecipeDtl>(t => t.TmpRecipeEmrId == header.ID).Single();
            MedicineChineseRecipe decoct = db.GetList<MedicineChineseRecipe>(t => t.TmpRecipeEmrID == header.ID).Single();
            Assert.Equal(0, proxy.SaveChineseRecipeTemplate(header, decoct, new List<ChineseRecipeDtl> { new ChineseRecipeDtl { ItemID = 10 } }, new List<ChineseRecipeDtl> { herb }).ErrorCode);
            Assert.Equal(10, Assert.Single(db.GetList<ChineseRecipeDtl>(t => t.TmpRecipeEmrId == header.ID)).ItemID);
            header.Type = "诊";
            Assert.Equal(0, proxy.SaveRecipeTemplate(header, new List<TmpRecipeEmrDtl> { new TmpRecipeEmrDtl { ItemID = 7 } }, new List<TmpRecipeEmrDtl>()).ErrorCode);
            Assert.Empty(db.GetList<ChineseRecipeDtl>(t => t.TmpRecipeEmrId == header.ID));

            Assert.Equal(0, proxy.DeleteRecipeTemplate(header).ErrorCode);
            Assert.Empty(db.GetList<TmpRecipeEmr>(t => t.LocationId == locationId));
            Assert.Empty(db.GetList<TmpRecipeEmrDtl>(t => t.TmpRecipeEmrId == header.ID));
            Assert.Empty(db.GetList<MedicineChineseRecipe>(t => t.TmpRecipeEmrID == header.ID));
        }
    }
}
