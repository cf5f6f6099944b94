using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using AlneDor.Config.Business;
using AlneDor.Config.Service;
using AlneDor.Framework.Services;
using AlneDor.Model;
using AlneDor.Model.Custom;
using AlneDor.Model.EnumDefine;
using AlneDor.Tests.HuRm;
using Proxy_AlneDor.IBusiness.HuRmSystem;
using Xunit;

namespace AlneDor.Tests.ClientConfig
{
    /// <summary>
    /// 客户端服务（AlneDor.Config.Service、AlneDor.Config.Business）：权限设置的保存、单据审核，经代理与桥，按界面的调用方式（本机 MariaDB）
    /// </summary>
    [Collection("Bridge")]
    public class ClientConfigTests
    {
        readonly DBServiceBase db = new DBServiceBase(AppSettings.ConfigDB_Key);

        int NewRole()
        {
            return db.Add(new GblRole { Code = "t", Name = "测试角色", IsActive = true });
        }

        [Fact]
        public void TreatmentScreensListTheCheckUpPackagesAndTheItemsOfTheChosenPackages()
        {
            int male = db.Add(new TjPackage { Name = "男", Sex = "M", IsActive = true });
            int female = db.Add(new TjPackage { Name = "女", Sex = "F", IsActive = true });
            int inactive = db.Add(new TjPackage { Name = "停用", Sex = "M", IsActive = false });
            int item = db.Add(new BsItem { Name = "套餐项目", IsActive = true });
            int chosen = db.Add(new BsXdRp { Name = "选中", IsActive = true });
            int other = db.Add(new BsXdRp { Name = "未选", IsActive = true });
            db.Add(new BsXdRpDtl { XdRpId = chosen, ItemId = item });
            db.Add(new BsXdRpDtl { XdRpId = other, ItemId = item });

            // 男病人：去掉女性套餐
            List<int> packages = OuOrder.GetTjPackageListBySex("F").Select(t => t.ID).ToList();
            List<BsItem> items = DispensaryBusiness.GetListAvailabItemByPackages(new List<int> { chosen });

            Assert.Contains(male, packages);
            Assert.DoesNotContain(female, packages);
            Assert.DoesNotContain(inactive, packages);
            Assert.Equal(new[] { chosen }, items.Select(t => t.XdRpID).Distinct());
        }

        [Fact]
        public void BabiesAreChildrenUnderTwelveMonths()
        {
            // 上月出生的一月龄（一月来诊时生于去年十二月）算新生儿，去年一月出生的已满十二个月，不算
            Assert.True(AlneDor.Config.CommonMethod.IsBaby(DateTime.Today.AddMonths(-1)));
            Assert.False(AlneDor.Config.CommonMethod.IsBaby(new DateTime(DateTime.Today.Year - 1, 1, 1)));
        }

        [Fact]
        public void SavingRolePermissionsStoresTheTickedChanges()
        {
            int roleId = NewRole();
            db.Add(new GblRoleModule { RoleId = roleId, ModuleId = 1 });
            db.Add(new GblRoleModule { RoleId = roleId, ModuleId = 100 });
            int otherRoleId = NewRole();
            db.Add(new GblRoleModule { RoleId = otherRoleId, ModuleId = 100 });
            GblRole role = db.GetModelByID<GblRole>(roleId);
            Collection<TreeClass<uspRoleModuleQry>> tree = LoginServices.GetTreeClassList(roleId);
            // 权限设置界面：取消“门诊就诊”，勾选“诊疗业务”下的“QC质控”
            TreeClass<uspRoleModuleQry> clinic = tree.Single(t => t.Key.ID == 1).Value.Single(t => t.Key.ID == 100);
            clinic.Key.IsChecked = false;
            TreeClass<uspRoleModuleQry> qc = tree.Single(t => t.Key.ID == 6).Value.Single(t => t.Key.ID == 134);
            qc.Key.IsChecked = true;
            var add = new List<uspGblRoleModule>();
            var delete = new List<uspGblRoleModule>();
            string mark = Guid.NewGuid().ToString("N");

            List<string> log = AlneDor.Config.Service.SystemMaintenance.GetListuspRoleModuleQry(tree, role, add, delete);
            // 界面为每项改动记一条日志，与改动一起保存
            bool saved = LoginServices.SaveGblRoleModule(add, delete, log.Select(t => new LogFieldChanged { OperTableName = "GblRoleModule", OperContent = t, Remark = mark, OperTime = DateTime.Now, OperDate = DateTime.Now }).ToList());
            AlneDor.Config.Service.SystemMaintenance.ForeachRoleModule(tree);

            Assert.True(saved);
            Assert.True(tree.All(t => t.Key.ParentId == 0));
            Assert.Equal(new[] { "角色【测试角色】删除模块【门诊就诊】", "角色【测试角色】增加模块【QC质控】" }, log.ToArray());
            Assert.Equal(log, db.GetList<LogFieldChanged>(t => t.Remark == mark).OrderBy(t => t.ID).Select(t => t.OperContent));
            Assert.Equal(new[] { 1, 134 }, db.GetList<GblRoleModule>(t => t.RoleId == roleId).Select(t => t.ModuleId).OrderBy(t => t).ToArray());
            // 只改本角色的权限：别的角色的“门诊就诊”仍在
            Assert.Equal(new[] { 100 }, db.GetList<GblRoleModule>(t => t.RoleId == otherRoleId).Select(t => t.ModuleId).ToArray());
            Assert.True(tree.Single(t => t.Key.ID == 6).Key.IsChecked);
            // 树有三层：界面下列出其功能（登录时按功能层判断权限）
            Assert.Equal(new[] { "编辑", "删除/作废", "允许修改其他医生的门诊就诊" }, clinic.Value.Select(t => t.Key.Name).ToArray());
        }

        [Fact]
        public void BillAuditScreenAuditsAnOutboundBillByItsOwnBillAndActCodes()
        {
            HuOut saved = SavedOutBill(out HuStores batch, out List<HuOutDtl> detail);

            // 单据审核界面（EnumHuRmBillTypeCode.CK、EnumHuActType.HuOut）
            int audit = HuRmBillHelper.HuAuthorizeBill<HuOut, HuOutDtl>(saved, detail, EnumHuRmBillTypeCode.CK, EnumHuActType.HuOut, true, "", true);

            Assert.Equal(1, audit);
            Assert.Equal(12, HuRmScene.Reload<HuStores>(batch.ID).StockNum);
            Assert.Equal((int)HuActTypeEnum.出库单, HuRmScene.Logs(saved.BillNo).Single().LsActType);
            // 物品出库的取消审核把它出的数退回
            int cancel = HuRmBillHelper.HuCancelAuthorizeBill<HuOut, HuOutDtl>(HuRmScene.Reload<HuOut>(saved.ID), detail, EnumHuRmBillTypeCode.CK, EnumHuActType.Out, true, "", false);
            Assert.Equal(1, cancel);
            Assert.Equal(20, HuRmScene.Reload<HuStores>(batch.ID).StockNum);
        }

        [Fact]
        public void OutboundBillWindowCancelAuditPutsTheStockBack()
        {
            HuOut saved = SavedOutBill(out HuStores batch, out List<HuOutDtl> detail);

            // 出库单窗口（CKViewModel：EnumHuRmBillTypeCode.CK、EnumHuActType.Out）审核后取消审核
            HuRmBillHelper.HuAuthorizeBill<HuOut, HuOutDtl>(saved, detail, EnumHuRmBillTypeCode.CK, EnumHuActType.Out, true, "", false);
            int cancel = HuRmBillHelper.HuCancelAuthorizeBill<HuOut, HuOutDtl>(HuRmScene.Reload<HuOut>(saved.ID), detail, EnumHuRmBillTypeCode.CK, EnumHuActType.Out, true, "", false);

            Assert.Equal(1, cancel);
            Assert.Equal(20, HuRmScene.Reload<HuStores>(batch.ID).StockNum);
        }

        /// <summary>物品出库单：一批 20 件中出 8 件，已保存未审核</summary>
        private HuOut SavedOutBill(out HuStores batch, out List<HuOutDtl> detail)
        {
            var s = new HuRmScene();
            batch = s.Store(20);
            var helper = new ProxyFor_IHuRmBillHelper();
            var bill = new HuOut { HouseId = s.House.ID, RoomId = s.Location.ID, OperId = 1, OperTime = DateTime.Now };
            var lines = new List<HuOutDtl> { new HuOutDtl { ItemId = s.Item.ID, UnitId = s.Unit.ID, InBatchId = batch.ID, DrugNum = 8, StockPrice = 2, RetailPrice = 3 } };
            helper.SaveBill(bill, lines, HuRmBillTypeCodeEnum.物品出库单, s.House.ID);
            HuOut saved = HuRmScene.Reload<HuOut>(helper.GetMaxBillID<HuOut>(HuRmBillTypeCodeEnum.物品出库单, s.House.ID));
            detail = db.GetList<HuOutDtl>(t => t.BillId == saved.ID);
            return saved;
        }
    }
}
