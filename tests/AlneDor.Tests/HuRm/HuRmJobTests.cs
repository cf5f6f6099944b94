using System;
using System.Collections.Generic;
using System.Linq;
using AlneDor.Model;
using AlneDor.Model.Custom;
using AlneDor.Model.EnumDefine;
using Proxy_AlneDor.IBusiness.HuRmSystem;
using Proxy_AlneDor.IServices.Common;
using Proxy_AlneDor.IServices.HuRmSystem;
using Xunit;

namespace AlneDor.Tests.HuRm
{
    /// <summary>
    /// 药库各项工作：经代理与桥，按界面的调用方式调用单据查询、公共服务与单据业务（本机 MariaDB）
    /// </summary>
    [Collection("Bridge")]
    public class HuRmJobTests
    {
        readonly ProxyFor_IHuRmBillQueryService query = new ProxyFor_IHuRmBillQueryService();
        readonly ProxyFor_IServicesHuRmCommon common = new ProxyFor_IServicesHuRmCommon();
        readonly ProxyFor_IHuRmBillHelper helper = new ProxyFor_IHuRmBillHelper();
        readonly ProxyFor_IHuRmStoreCheck storeCheck = new ProxyFor_IHuRmStoreCheck();
        readonly ProxyFor_IHuDataBusiness dataBusiness = new ProxyFor_IHuDataBusiness();
        readonly AlneDor.EmitService.EmitService emit = new AlneDor.EmitService.EmitService();
        readonly HuRmScene s = new HuRmScene();

        [Fact]
        public void StorageInIsSavedAuditedAndPutIntoStock()
        {
            HuStores older = s.Store(5); // 入库前已有的批次：物品总库存入库前 5、入库后 15
            BsManufacturer maker = HuRmScene.Add(new BsManufacturer { Name = HuRmScene.Tag("测试厂家"), IsActive = true });
            HuRmScene.Add(new HuStock { HouseId = s.NewHouse(s.Location.ID).ID, BillNo = HuRmScene.OldBillNo(), OperTime = DateTime.Now }); // 别的库房更早的入库单
            var stock = new HuStock { HouseId = s.House.ID, CompId = s.Company.ID, OperId = 1, OperTime = DateTime.Now, BillMan = "测试员" };
            var lines = new List<HuStockDtl>
            {
                new HuStockDtl { ItemId = s.Item.ID, UnitId = s.Unit.ID, DrugNum = 10, StockPrice = 2, RetailPrice = 3, BarCode = "6901",
                                 ProduceDate = DateTime.Today, LimitDate = DateTime.Today.AddYears(2), PNo = "P02", ManuId = maker.ID }
            };

            Assert.Equal(1, helper.SaveBill(stock, lines, HuRmBillTypeCodeEnum.指定库房入库, s.House.ID));
            int billId = helper.GetMaxBillID<HuStock>(HuRmBillTypeCodeEnum.指定库房入库, s.House.ID);
            HuStock saved = HuRmScene.Reload<HuStock>(billId);
            Assert.Equal(billId, helper.GetBillIDForBillNo(saved.BillNo, HuRmBillTypeCodeEnum.指定库房入库)); // 单据列表按单号装载这张入库单
            List<RKBillInfoQry> rows = query.GetRKBillInfoQry(billId);
            Assert.Equal(s.Item.Name, rows.Single().ItemName);
            Assert.Equal(20, rows[0].TotalPrice);
            Assert.Equal(30, rows[0].TotalRetail); // 单据审核的零售金额按零售价 3 算

            int audit = helper.HuAuthorizeBill(saved, emit.ConvertTo<RKBillInfoQry, HuStockDtl>(rows), HuRmBillTypeCodeEnum.指定库房入库, HuActTypeEnum.收入单据, false, string.Empty, true);

            Assert.Equal(1, audit);
            Assert.True(helper.IsAudit<HuStock>(billId));
            HuStores batch = HuRmScene.Db.GetList<HuStores>(t => t.HouseId == s.House.ID && t.ID != older.ID).Single();
            Assert.Equal(10, batch.StockNum);
            Assert.Equal(saved.BillNo + "01", batch.InBatchNo);
            Assert.Equal("P02", batch.PNo);
            Assert.Equal(lines[0].ProduceDate, batch.ProduceDate);
            Assert.Equal(s.Company.ID, batch.CompId);
            Assert.Equal(maker.ID, batch.MANUID); // 批次带入库行的生产厂家（库存查询、退货等按批次显示）
            Assert.Equal(3, batch.RetailPrice);
            HuStoreLog log = HuRmScene.Logs(saved.BillNo).Single();
            Assert.Equal(10, log.HappenNum);
            Assert.Equal(batch.ID, log.InBatchId);
            Assert.Equal(s.Company.Name + "：自购入库", log.Memo); // 日志备注写供应商
            // 库存日志查询列出这次入库：批次的批号、入库前后的批次库存与物品总库存、进价与零售价
            uspHuStoreLogQry shown = new ProxyFor_ICommonServices().Find<uspHuStoreLogQry>("usphustorelogdynamic", "HouseId = " + s.House.ID, "").Single();
            Assert.Equal(new object[] { "P02", 0d, 10d, 5d, 15d, 2d, 3d },
                         new object[] { shown.PNo, shown.BeforeStockNum, shown.AfterStockNum, shown.BeforeTotalStockNum, shown.AfterTotalStockNum, shown.StockPrice, shown.RetailPrice });
            Assert.Single(query.GetRptRKBillInfoQry(billId));
            // 下一单只翻本库房的入库单：别的库房之后的入库单不算，停在本单
            HuRmScene.Add(new HuStock { HouseId = s.NewHouse(s.Location.ID).ID, BillNo = HuRmScene.OldBillNo(), OperTime = DateTime.Now });
            Assert.Equal(billId, helper.GetNextBillID<HuStock>(HuRmBillTypeCodeEnum.指定库房入库, new KeyValuePair<int, int>(0, s.House.ID), billId));
            // 上一单同样只翻本库房的：本库房的第一张入库单之前没有单据，停在本单（别的库房更早的入库单不算）
            Assert.Equal(billId, helper.GetPreviousBillID<HuStock>(HuRmBillTypeCodeEnum.指定库房入库, new KeyValuePair<int, int>(0, s.House.ID), billId));
        }

        [Fact]
        public void BillEntryListsOnlyTheActiveStockItems()
        {
            BsItem clinical = HuRmScene.Add(new BsItem { Code = HuRmScene.Tag("I"), Name = HuRmScene.Tag("诊疗项目"), IsActive = true, IsOnlyForSys = false });
            BsGroup group = HuRmScene.Add(new BsGroup { Name = HuRmScene.Tag("分组"), IsActive = true });
            BsItem grouped = HuRmScene.Add(new BsItem { Code = HuRmScene.Tag("I"), Name = HuRmScene.Tag("分组物品"), IsActive = true, IsOnlyForSys = true, GroupMainId = group.ID });
            BsItem stopped = HuRmScene.Add(new BsItem { Code = HuRmScene.Tag("I"), Name = HuRmScene.Tag("停用物品"), IsActive = false, IsOnlyForSys = true });

            List<BsItem> items = common.GetItems(0, s.Location.ID).FindAll(t => t.IsActive);

            Assert.Equal("10只", items.Single(t => t.ID == s.Item.ID).Spec);
            // 物品树把物品挂在它的分组下，节点显示编码与名称
            BsItem listed = items.Single(t => t.ID == grouped.ID);
            Assert.Equal(new object[] { grouped.Code, grouped.Name, group.ID }, new object[] { listed.Code, listed.Name, listed.GroupMainId });
            Assert.DoesNotContain(common.GetItems(0, s.Location.ID), t => t.ID == stopped.ID); // 停用的物品不再供选（查服务本身的列表：items 已按 IsActive 筛过）
            Assert.DoesNotContain(items, t => t.ID == clinical.ID);
            BsItem otherClinic = HuRmScene.Add(new BsItem { Code = HuRmScene.Tag("I"), Name = HuRmScene.Tag("别的诊所物品"), IsActive = true, IsOnlyForSys = true, LocationId = s.Location.ID + 1 });
            Assert.DoesNotContain(common.GetItems(0, s.Location.ID), t => t.ID == otherClinic.ID); // 别的诊所的物品不列出
        }

        [Fact]
        public void OutboundAuditTakesTheQuantityOffItsBatch()
        {
            HuStores batch = s.Store(20);
            var bill = new HuOut { HouseId = s.House.ID, RoomId = s.Location.ID, OperId = 1, OperTime = DateTime.Now };
            var lines = new List<HuOutDtl> { new HuOutDtl { ItemId = s.Item.ID, UnitId = s.Unit.ID, InBatchId = batch.ID, DrugNum = 8, StockPrice = 2, RetailPrice = 3 } };

            Assert.Equal(1, helper.SaveBill(bill, lines, HuRmBillTypeCodeEnum.物品出库单, s.House.ID));
            int billId = helper.GetMaxBillID<HuOut>(HuRmBillTypeCodeEnum.物品出库单, s.House.ID);
            HuOut saved = HuRmScene.Reload<HuOut>(billId);
            List<CKBillInfoQry> rows = query.GetCKBillInfoQry(billId);
            Assert.Equal(batch.InBatchNo, rows.Single().InBatchNo);
            Assert.Equal(20, rows[0].StockNum);
            Assert.Equal(batch.LimitDate, rows[0].LimitDate); // 物品出库的有效期取自批次
            Assert.Equal(new[] { 3d, 16d, 24d }, new[] { rows[0].RetailPrice, rows[0].TotalPrice, rows[0].TotalRetail }); // 单据审核的零售价 3，进价金额、零售金额：8 × 2、8 × 3

            int audit = helper.HuAuthorizeBill(saved, emit.ConvertTo<CKBillInfoQry, HuOutDtl>(rows), HuRmBillTypeCodeEnum.物品出库单, HuActTypeEnum.管理性支出, true, string.Empty, true);

            Assert.Equal(1, audit);
            Assert.Equal(12, HuRmScene.Reload<HuStores>(batch.ID).StockNum);
            HuStoreLog log = HuRmScene.Logs(saved.BillNo).Single();
            Assert.Equal(-8, log.HappenNum);
            Assert.Equal(20, log.BeforeStockNum);
            Assert.Equal(12, log.AfterStockNum);
            Assert.Equal(new[] { 20d, 12d }, new[] { log.BeforeTotalStockNum, log.AfterTotalStockNum }); // 物品总库存：出库前 20、出库后 12
            Assert.Equal(new[] { 2d, 3d }, new[] { log.StockPrice, log.RetailPrice }); // 日志记进价 2 与零售价 3，不对调、不漏记（批次与出库行同价；出入库明细按此算金额）
            Assert.Equal(s.Location.Name + "：领用出库", log.Memo); // 日志备注写领用科室
            Assert.Single(query.GetRptCKBillInfoQry(billId));
            Assert.Equal("已审核", query.SearchBillList(new KeyValuePair<int, int>(0, s.House.ID), DateTime.Now.AddDays(-1), DateTime.Now.AddMinutes(1), 2).Single().Stauts); // 出库单列表显示本单已审核
            // 下一单只翻本库房的出库单：别的库房之后的出库单不算，停在本单
            HuRmScene.Add(new HuOut { HouseId = s.NewHouse(s.Location.ID).ID, BillNo = HuRmScene.OldBillNo(), OperTime = DateTime.Now });
            Assert.Equal(billId, helper.GetNextBillID<HuOut>(HuRmBillTypeCodeEnum.物品出库单, new KeyValuePair<int, int>(0, s.House.ID), billId));
        }

        [Fact]
        public void LossAuditTakesTheQuantityOffItsBatch()
        {
            HuStores batch = s.Store(6);
            HuRmScene.Add(new HuLose { HouseId = s.NewHouse(s.Location.ID).ID, BillNo = HuRmScene.OldBillNo(), OperTime = DateTime.Now }); // 别的库房更早的报损单
            var bill = new HuLose { HouseId = s.House.ID, OperId = 1, OperTime = DateTime.Now, Memo = "破损" };
            var lines = new List<HuLoseDtl> { new HuLoseDtl { ItemId = s.Item.ID, UnitId = s.Unit.ID, InBatchId = batch.ID, DrugNum = 2, StockPrice = 2, RetailPrice = 3, Reason = "破损" } };

            Assert.Equal(1, helper.SaveBill(bill, lines, HuRmBillTypeCodeEnum.报损报溢单, s.House.ID));
            int billId = helper.GetMaxBillID<HuLose>(HuRmBillTypeCodeEnum.报损报溢单, s.House.ID);
            List<BSBillInfoQry> rows = query.GetBSBillInfoQry(billId);
            Assert.Equal("破损", rows.Single().Reason);
            Assert.Equal("P01", rows[0].PNo);
            Assert.Equal(new[] { 3d, 4d, 6d }, new[] { rows[0].RetailPrice, rows[0].TotalPrice, rows[0].TotalRetail }); // 单据审核的零售价 3，进价金额、零售金额：2 × 2、2 × 3

            int audit = helper.HuAuthorizeBill(HuRmScene.Reload<HuLose>(billId), emit.ConvertTo<BSBillInfoQry, HuLoseDtl>(rows), HuRmBillTypeCodeEnum.报损报溢单, HuActTypeEnum.报损报溢, true, string.Empty, false);

            Assert.Equal(1, audit);
            Assert.Equal(4, HuRmScene.Reload<HuStores>(batch.ID).StockNum);
            Assert.Equal("破损：报损出库", HuRmScene.Logs(HuRmScene.Reload<HuLose>(billId).BillNo).Single().Memo); // 日志备注写报损单的备注
            Assert.Single(query.GetRptBSBillInfoQry(billId));
            HuRmScene.Add(new HuLose { HouseId = s.NewHouse(s.Location.ID).ID, BillNo = HuRmScene.OldBillNo(), OperTime = DateTime.Now });
            Assert.Equal(billId, helper.GetNextBillID<HuLose>(HuRmBillTypeCodeEnum.报损报溢单, new KeyValuePair<int, int>(0, s.House.ID), billId)); // 下一单、上一单不翻到别的库房的报损单
            Assert.Equal(billId, helper.GetPreviousBillID<HuLose>(HuRmBillTypeCodeEnum.报损报溢单, new KeyValuePair<int, int>(0, s.House.ID), billId));
        }

        [Fact]
        public void ReturnToTheManufacturerTakesTheQuantityOffTheChosenBatch()
        {
            s.Store(9);
            HuRmScene.Add(new HuBack { HouseId = s.NewHouse(s.Location.ID).ID, BillNo = HuRmScene.OldBillNo(), OperTime = DateTime.Now.AddDays(-2) }); // 别的库房更早的退货单（不在列表的日期内）
            HuOUTStoresInfoQry chosen = query.GetHuOUTStoresInfoQry(s.House.ID, s.Item.ID).Single();
            var bill = new HuBack { HouseId = s.House.ID, CompId = s.Company.ID, OperId = 1, OperTime = DateTime.Now };
            var lines = new List<HuBackDtl>
            {
                new HuBackDtl { ItemId = chosen.ItemId, UnitId = chosen.UnitId, InBatchId = chosen.ID, DrugNum = 3, StockPrice = chosen.StockPrice, RetailPrice = chosen.RetailPrice, VoucherNo = "V01", Memo = "质量问题" }
            };

            Assert.Equal(1, helper.SaveBill(bill, lines, HuRmBillTypeCodeEnum.退库单, s.House.ID));
            int billId = helper.GetMaxBillID<HuBack>(HuRmBillTypeCodeEnum.退库单, s.House.ID);
            List<THBillInfoQry> rows = query.GetTHBillInfoQry(billId);
            Assert.Equal("V01", rows.Single().VoucherNo);
            Assert.Equal(9, rows[0].StockNum);
            Assert.Equal("P01", rows[0].PNo);
            Assert.Equal(new[] { 3d, 6d, 9d }, new[] { rows[0].RetailPrice, rows[0].TotalPrice, rows[0].TotalRetail }); // 单据审核的零售价 3，进价金额、零售金额：3 × 2、3 × 3

            int audit = helper.HuAuthorizeBill(HuRmScene.Reload<HuBack>(billId), emit.ConvertTo<THBillInfoQry, HuBackDtl>(rows), HuRmBillTypeCodeEnum.退库单, HuActTypeEnum.退库单, true, string.Empty, false);

            Assert.Equal(1, audit);
            Assert.Equal(6, HuRmScene.Reload<HuStores>(chosen.ID).StockNum);
            Assert.Equal(6, query.GetHuOUTStoresInfoQry(s.House.ID, s.Item.ID).Single().StockNum); // 批次表显示批次现存 6，不是入库数 9
            Assert.Equal(s.Company.Name + "：退回厂商", HuRmScene.Logs(HuRmScene.Reload<HuBack>(billId).BillNo).Single().Memo); // 日志备注写退回的供应商
            Assert.Single(query.GetRptTHBillInfoQry(billId));
            // 退货单列表只列本库房的退货单，并显示审核状态
            HuRmScene.Add(new HuBack { HouseId = s.NewHouse(s.Location.ID).ID, BillNo = HuRmScene.OldBillNo(), OperTime = DateTime.Now });
            BillInfoBase listed = query.SearchBillList(new KeyValuePair<int, int>(0, s.House.ID), DateTime.Now.AddDays(-1), DateTime.Now.AddMinutes(1), 3).Single();
            Assert.Equal(new[] { HuRmScene.Reload<HuBack>(billId).BillNo, "已审核" }, new[] { listed.BillId, listed.Stauts });
            Assert.Equal(billId, helper.GetNextBillID<HuBack>(HuRmBillTypeCodeEnum.退库单, new KeyValuePair<int, int>(0, s.House.ID), billId)); // 下一单、上一单不翻到别的库房之后、之前的退货单
            Assert.Equal(billId, helper.GetPreviousBillID<HuBack>(HuRmBillTypeCodeEnum.退库单, new KeyValuePair<int, int>(0, s.House.ID), billId));
            HuRmScene.Add(new HuBack { HouseId = s.House.ID, BillNo = HuRmScene.OldBillNo(), OperTime = DateTime.Now.AddDays(-2) });
            Assert.Single(query.SearchBillList(new KeyValuePair<int, int>(0, s.House.ID), DateTime.Now.AddDays(-1), DateTime.Now.AddMinutes(1), 3)); // 本库房开始日之前的退货单不列出
        }

        [Fact]
        public void RefundPutsTheQuantityBackIntoItsBatch()
        {
            HuStores batch = s.Store(5);
            HuRmScene.Add(new RmApplback { HouseId = s.NewHouse(s.Location.ID).ID, BillNo = HuRmScene.OldBillNo(), OperTime = DateTime.Now }); // 别的库房更早的退库单
            var bill = new RmApplback { HouseId = s.House.ID, RoomId = s.Location.ID, OperId = 1, OperTime = DateTime.Now };
            var lines = new List<RmApplbackDtl> { new RmApplbackDtl { ItemId = s.Item.ID, UnitId = s.Unit.ID, InBatchId = batch.ID, DrugNum = 3, StockPrice = 2, RetailPrice = 3 } };

            Assert.Equal(1, helper.SaveBill(bill, lines, HuRmBillTypeCodeEnum.院内退药单, s.House.ID));
            int billId = helper.GetMaxBillID<RmApplback>(HuRmBillTypeCodeEnum.院内退药单, s.House.ID);
            List<TKBillInfoQry> rows = query.GetTKBillInfoQry(billId);
            Assert.Equal(batch.ID, rows.Single().InBatchId);
            Assert.Equal("P01", rows[0].PNo); // 单据审核显示批号，如出库、退货、报损
            Assert.Equal(new[] { 6d, 9d }, new[] { rows[0].TotalPrice, rows[0].TotalRetail }); // 单据审核的进价金额、零售金额：3 × 2、3 × 3

            int audit = helper.HuAuthorizeBill(HuRmScene.Reload<RmApplback>(billId), emit.ConvertTo<TKBillInfoQry, RmApplbackDtl>(rows), HuRmBillTypeCodeEnum.院内退药单, HuActTypeEnum.院内退药单, false, string.Empty, false);

            Assert.Equal(1, audit);
            Assert.Equal(8, HuRmScene.Reload<HuStores>(batch.ID).StockNum);
            HuStoreLog log = HuRmScene.Logs(HuRmScene.Reload<RmApplback>(billId).BillNo).Single();
            Assert.Equal(new[] { 3d, 5d, 8d }, new[] { log.HappenNum, log.BeforeStockNum, log.AfterStockNum }); // 退回前 5、退回后 8
            Assert.Equal("“" + s.Location.Name + "”退回“" + s.House.Name + "”：领用退库", log.Memo); // 日志备注：哪个科室退回哪个库房
            Assert.Single(query.GetRptTKBillInfo(billId));
            HuRmScene.Add(new RmApplback { HouseId = s.NewHouse(s.Location.ID).ID, BillNo = HuRmScene.OldBillNo(), OperTime = DateTime.Now });
            Assert.Equal(billId, helper.GetNextBillID<RmApplback>(HuRmBillTypeCodeEnum.院内退药单, new KeyValuePair<int, int>(0, s.House.ID), billId)); // 下一单、上一单不翻到别的库房的退库单
            Assert.Equal(billId, helper.GetPreviousBillID<RmApplback>(HuRmBillTypeCodeEnum.院内退药单, new KeyValuePair<int, int>(0, s.House.ID), billId));
        }

        [Fact]
        public void OtherInIsSavedFoundByItsNumberAndAuditedIntoStock()
        {
            var bill = new HuOtherIn { HouseId = s.House.ID, Reason = "赠送" };
            var lines = new List<HuOtherInDtl>
            {
                new HuOtherInDtl { ItemId = s.Item.ID, UnitId = s.Unit.ID, DrugNum = 5, StockPrice = 2, RetailPrice = 3,
                                   ProduceDate = DateTime.Today, LimitDate = DateTime.Today.AddYears(1) } // 其它入库界面的行只有物品、数量、价格与日期
            };

            Assert.Equal(1, helper.SaveBill(bill, lines, HuRmBillTypeCodeEnum.HuQt, s.House.ID));
            HuOtherIn saved = HuRmScene.Reload<HuOtherIn>(helper.GetMaxBillID<HuOtherIn>(HuRmBillTypeCodeEnum.HuQt, s.House.ID));
            Assert.Equal(saved.ID, helper.GetBillIDForBillNo(saved.BillNo, HuRmBillTypeCodeEnum.HuQt));
            OTBillInfoQry row = query.GetOTBillInfoQry(saved.ID).Single();
            Assert.Equal(new object[] { s.Item.Name, 5d, 2d, 10d, 15d, saved.BillNo + "01" }, new object[] { row.ItemName, row.DrugNum, row.StockPrice, row.TotalPrice, row.TotalRetail, row.InBatchNo });
            helper.SaveBill(new HuOtherIn { HouseId = s.House.ID }, new List<HuOtherInDtl>(), HuRmBillTypeCodeEnum.HuQt, s.House.ID);
            int next = helper.GetNextBillID<HuOtherIn>(HuRmBillTypeCodeEnum.HuQt, new KeyValuePair<int, int>(0, s.House.ID), saved.ID);
            Assert.Equal(helper.GetMaxBillID<HuOtherIn>(HuRmBillTypeCodeEnum.HuQt, s.House.ID), next);
            Assert.Equal(saved.ID, helper.GetPreviousBillID<HuOtherIn>(HuRmBillTypeCodeEnum.HuQt, new KeyValuePair<int, int>(0, s.House.ID), next));
            List<HuOtherInDtl> stored = HuRmScene.Db.GetList<HuOtherInDtl>(t => t.BillId == saved.ID);

            int audit = helper.HuAuthorizeBill(saved, stored, HuRmBillTypeCodeEnum.HuQt, HuActTypeEnum.入库单, false, string.Empty, false);

            Assert.Equal(1, audit);
            Assert.True(helper.IsAudit<HuOtherIn>(saved.ID));
            HuStores batch = HuRmScene.Db.GetList<HuStores>(t => t.HouseId == s.House.ID).Single();
            Assert.Equal(5, batch.StockNum);
            Assert.Equal(saved.BillNo + "01", batch.InBatchNo);
            Assert.Equal(lines[0].LimitDate, batch.LimitDate);
            Assert.Equal("赠送：其它入库", HuRmScene.Logs(saved.BillNo).Single().Memo);
        }

        [Fact]
        public void OtherOutBillListsItsLines()
        {
            int outId = new Random().Next(1000000, int.MaxValue);
            HuRmScene.Add(new HuOtherOutDtl { BillId = outId });

            Assert.Single(query.GetSLBillInfoQry(outId));
        }

        [Fact]
        public void ApplyIsSavedAndFoundInTheBillList()
        {
            HuRmScene.Add(new RmAppDrug { HouseId = s.NewHouse(s.Location.ID).ID, BillNo = HuRmScene.OldBillNo(), OperTime = DateTime.Now }); // 别的库房更早的申领单
            var bill = new RmAppDrug { HouseId = s.House.ID, RoomId = s.Location.ID, OperId = 1, OperTime = DateTime.Now };
            var lines = new List<RmAppDrugDtl> { new RmAppDrugDtl { ItemId = s.Item.ID, UnitId = s.Unit.ID, DrugNum = 4, RetailPrice = 3 } };

            Assert.Equal(1, helper.SaveBill(bill, lines, HuRmBillTypeCodeEnum.申请单, s.House.ID));
            BillInfoBase found = query.SearchBillList(new KeyValuePair<int, int>(0, s.House.ID), DateTime.Now.AddDays(-7), DateTime.Now.AddMinutes(1), 5).Single();
            RmAppDrug saved = HuRmScene.Db.Get<RmAppDrug>(t => t.BillNo == found.BillId);

            FQBillInfoQry row = query.GetFQBillInfoQry(saved.ID).Single();
            Assert.Equal(4, row.DrugNum);
            Assert.Equal(s.Item.Code, row.ItemCode);
            Assert.Equal(3, row.RetailPrice); // 明细带零售价
            Assert.Single(query.GetRptFQBillInfo(saved.ID));
            HuRmScene.Add(new RmAppDrug { HouseId = s.NewHouse(s.Location.ID).ID, BillNo = HuRmScene.OldBillNo(), OperTime = DateTime.Now });
            Assert.Equal(saved.ID, helper.GetNextBillID<RmAppDrug>(HuRmBillTypeCodeEnum.申请单, new KeyValuePair<int, int>(0, s.House.ID), saved.ID)); // 下一单、上一单不翻到别的库房的申领单
            Assert.Equal(saved.ID, helper.GetPreviousBillID<RmAppDrug>(HuRmBillTypeCodeEnum.申请单, new KeyValuePair<int, int>(0, s.House.ID), saved.ID));
            HuRmScene.Add(new RmAppDrug { HouseId = s.House.ID, BillNo = HuRmScene.OldBillNo(), OperTime = DateTime.Now.AddDays(-10) });
            Assert.Single(query.SearchBillList(new KeyValuePair<int, int>(0, s.House.ID), DateTime.Now.AddDays(-7), DateTime.Now.AddMinutes(1), 5)); // 近 7 天之前的申领单不列出
        }

        [Fact]
        public void ApplyRecordListsTheRequisitionLinesOfTheHouse()
        {
            int billId = HuRmScene.Add(new RmAppDrug { HouseId = s.House.ID, RoomId = s.Location.ID, OperId = 1, OperTime = DateTime.Today, BillNo = HuRmScene.OldBillNo() }).ID;
            HuRmScene.Add(new RmAppDrugDtl { BillId = billId, ItemId = s.Item.ID, UnitId = s.Unit.ID, DrugNum = 2.5, RetailPrice = 3 });
            HuRmScene.Add(new BsItemDrug { ItemId = s.Item.ID, StockPriceKc = 2 });
            HuRmScene.Add(new RmAppDrugDtl { BillId = HuRmScene.Add(new RmAppDrug { HouseId = s.House.ID, RoomId = s.Location.ID, OperId = 1, OperTime = DateTime.Today.AddDays(-2), BillNo = HuRmScene.OldBillNo() }).ID, ItemId = s.Item.ID, UnitId = s.Unit.ID, DrugNum = 1, RetailPrice = 3 }); // 开始日之前的领用不列出
            HuRmScene.Add(new RmAppDrugDtl { BillId = HuRmScene.Add(new RmAppDrug { HouseId = s.NewHouse(s.Location.ID).ID, RoomId = s.Location.ID, OperId = 1, OperTime = DateTime.Today, BillNo = HuRmScene.OldBillNo() }).ID, ItemId = s.Item.ID, UnitId = s.Unit.ID, DrugNum = 1, RetailPrice = 3 }); // 别的库房的领用不列出

            uspApplyRecord row = query.GetApplyRecord(DateTime.Now, DateTime.Today, 0, s.House.ID, 0, 0).Single();

            Assert.Equal(2.5, row.ApplyNum);
            Assert.Equal(2, row.BuyInPrice);
            Assert.Equal(3, row.RetailPrice);
            Assert.Equal(new object[] { HuRmScene.Reload<RmAppDrug>(billId).BillNo, DateTime.Today, HuRmScene.Reload<BsUser>(1).Name, s.Item.Name }, new object[] { row.BillNo, row.OperTime, row.OperName, row.ItemName });
            Assert.Empty(query.GetApplyRecord(DateTime.Now, DateTime.Today, 2, s.House.ID, 0, 0)); // 别的操作员的领用不列出
            Assert.Single(query.GetApplyRecord(DateTime.Now, DateTime.Today, 0, s.House.ID, s.Location.ID, s.Item.ID));
            Assert.Empty(query.GetApplyRecord(DateTime.Now, DateTime.Today, 0, s.House.ID, s.Location.ID + 1, 0)); // 别的科室的领用不列出
            Assert.Empty(query.GetApplyRecord(DateTime.Now, DateTime.Today, 0, s.House.ID, 0, s.NewItem().ID)); // 别的物品的领用不列出
        }

        [Fact]
        public void BuyPlanIsSavedAndReadBackByItsNumber()
        {
            HuRmScene.Add(new HuStockReq { HouseId = s.NewHouse(s.Location.ID).ID, BillNo = HuRmScene.OldBillNo(), OperTime = DateTime.Now }); // 别的库房更早的采购计划
            var plan = new HuStockReq { HouseId = s.House.ID, OperId = 1, OperTime = DateTime.Now, ApplyIdea = "补货" };
            var lines = new List<HuStockReqdtl> { new HuStockReqdtl { ItemId = s.Item.ID, UnitId = s.Unit.ID, DrugNum = 6, StockPrice = 2, RetailPrice = 3 } };

            Assert.Equal(1, helper.SaveBill(plan, lines, HuRmBillTypeCodeEnum.BuyP, s.House.ID));
            BillInfoBase found = query.SearchBillList(new KeyValuePair<int, int>(0, s.House.ID), DateTime.Now.AddDays(-7), DateTime.Now.AddMinutes(1), 4).Single();
            HuStockReq saved = query.GetHuStockReqByBillNo(found.BillId);

            Assert.Equal("补货", saved.ApplyIdea);
            QSBillInfoQry row = query.GetQSBillInfoQry(saved.ID).Single();
            Assert.Equal(6, row.DrugNum);
            Assert.Equal(12, row.TotalPrice);
            Assert.Equal(18, row.TotalRetail); // 零售金额按零售价算
            Assert.Single(query.GetRptQSBillInfoQry(saved.ID));
            HuRmScene.Add(new HuStockReq { HouseId = s.NewHouse(s.Location.ID).ID, BillNo = HuRmScene.OldBillNo(), OperTime = DateTime.Now });
            Assert.Equal(saved.ID, helper.GetNextBillID<HuStockReq>(HuRmBillTypeCodeEnum.BuyP, new KeyValuePair<int, int>(0, s.House.ID), saved.ID)); // 下一单、上一单不翻到别的库房的采购计划
            Assert.Equal(saved.ID, helper.GetPreviousBillID<HuStockReq>(HuRmBillTypeCodeEnum.BuyP, new KeyValuePair<int, int>(0, s.House.ID), saved.ID));
            HuRmScene.Add(new HuStockReq { HouseId = s.House.ID, BillNo = HuRmScene.OldBillNo(), OperTime = DateTime.Now.AddDays(-10) });
            Assert.Single(query.SearchBillList(new KeyValuePair<int, int>(0, s.House.ID), DateTime.Now.AddDays(-7), DateTime.Now.AddMinutes(1), 4)); // 近 7 天之前的采购计划不列出
        }

        [Fact]
        public void InventoryCountIsListedAndCanBeDeleted()
        {
            HuStores batch = s.Store(10);
            string billNo = helper.BuildNewBillNo<HuCheck>(HuRmBillTypeCodeEnum.HuCH, s.House.ID);
            int checkId = HuRmScene.Add(new HuCheck { HouseId = s.House.ID, OperId = 1, OperTime = DateTime.Now, BillNo = billNo }).ID;
            HuRmScene.Add(new HuCheckDtl { BillId = checkId, InBatchId = batch.ID, ItemId = s.Item.ID, UnitId = s.Unit.ID, StcokNum = 10, CheckNum = 7, StockPrice = 2, RetailPrice = 3 });

            uspHuInventoriesDeatilQry row = query.GetuspHuInventoriesDeatil(checkId).Single();
            Assert.Equal(-3, row.PkNum);
            Assert.Equal(new object[] { s.Item.Name, s.Unit.Name, batch.PNo }, new object[] { row.ItemName, row.UnitName, row.PNo });
            Assert.Equal("盘亏", row.State);
            Assert.Equal(new[] { 21d, 14d }, new[] { row.RetailPriceCheck, row.StockPriceCheck }); // 实盘金额按实盘数 7 计
            Assert.True(row.IsOnlyForSys);
            Assert.Single(query.GetRptHuInventoriesDeatil(checkId));
            HuRmScene.Add(new HuCheckDtl { BillId = checkId, InBatchId = s.Store(5).ID, ItemId = s.Item.ID, UnitId = s.Unit.ID, StcokNum = 5, CheckNum = 5, StockPrice = 2, RetailPrice = 3 });
            BsItem grouped = HuRmScene.Add(new BsItem { Code = HuRmScene.Tag("I"), Name = HuRmScene.Tag("分组物品"), IsActive = true, IsOnlyForSys = true, GroupMainId = HuRmScene.Add(new BsGroup { Name = HuRmScene.Tag("分组"), IsActive = true }).ID });
            HuRmScene.Add(new HuCheckDtl { BillId = checkId, InBatchId = s.Store(s.House.ID, grouped.ID, 5, DateTime.Today.AddYears(1)).ID, ItemId = grouped.ID, UnitId = s.Unit.ID, StcokNum = 5, CheckNum = 6, StockPrice = 2, RetailPrice = 3 });
            List<uspHuInventoriesDeatilQry> lines = query.GetuspHuInventoriesDeatil(checkId);
            Assert.Equal(new[] { "盘亏", "正常", "盘盈" }, lines.Select(t => t.State).ToArray()); // 实盘数等于账面数的行显示正常，多于账面数的显示盘盈
            Assert.Equal(grouped.GroupMainId, lines[2].GroupId); // 库存盘点的分组筛选按物品的分组
            int laterId = HuRmScene.Add(new HuCheck { HouseId = s.House.ID, OperId = 1, OperTime = DateTime.Now, BillNo = HuRmScene.OldBillNo() }).ID;
            HuRmScene.Add(new HuCheckDtl { BillId = laterId, InBatchId = batch.ID, ItemId = s.Item.ID, UnitId = s.Unit.ID, StcokNum = 10, CheckNum = 10, StockPrice = 2, RetailPrice = 3 });

            dataBusiness.DeleteHuCheck(checkId);

            Assert.Null(HuRmScene.Reload<HuCheck>(checkId));
            Assert.Empty(query.GetuspHuInventoriesDeatil(checkId));
            Assert.Single(query.GetuspHuInventoriesDeatil(laterId)); // 之后的另一张盘点单的明细不删
        }

        [Fact]
        public void StockCheckBooksShortagesAndSurplusesOnSignedBills()
        {
            HuStores short3 = s.Store(10);
            HuStores over2 = s.Store(4);
            var check = HuRmScene.Add(new HuCheck { HouseId = s.House.ID, OperId = 1, OperTime = DateTime.Now, BillNo = HuRmScene.OldBillNo() });
            HuRmScene.Add(new HuCheckDtl { BillId = check.ID, InBatchId = short3.ID, ItemId = s.Item.ID, UnitId = s.Unit.ID, StcokNum = 10, CheckNum = 7, StockPrice = 2, RetailPrice = 3 });
            HuRmScene.Add(new HuCheckDtl { BillId = check.ID, InBatchId = over2.ID, ItemId = s.Item.ID, UnitId = s.Unit.ID, StcokNum = 4, CheckNum = 6, StockPrice = 2, RetailPrice = 3 });

            int result = storeCheck.HuAccountInventory(query.GetuspHuInventoriesDeatil(check.ID), check, 1, s.House.ID);

            Assert.Equal(1, result);
            Assert.Equal(7, HuRmScene.Reload<HuStores>(short3.ID).StockNum);
            Assert.Equal(6, HuRmScene.Reload<HuStores>(over2.ID).StockNum);
            Assert.True(HuRmScene.Reload<HuCheck>(check.ID).IsCheck);
            HuPk loss = HuRmScene.Db.GetList<HuPk>(t => t.HouseId == s.House.ID).Single();
            HuPy gain = HuRmScene.Db.GetList<HuPy>(t => t.HouseId == s.House.ID).Single();
            Assert.True(loss.IsSign && gain.IsSign);
            Assert.Equal(3, HuRmScene.Db.GetList<HuPkDtl>(t => t.BillId == loss.ID).Single().DrugNum);
            Assert.Equal(2, HuRmScene.Db.GetList<HuPydtl>(t => t.BillId == gain.ID).Single().DrugNum);
            HuStoreLog lossLog = HuRmScene.Logs(loss.BillNo).Single();
            Assert.Equal(-3, lossLog.HappenNum); // 盘亏在日志中记为出（负数）
            // 库存日志：批次 10 → 7，物品总库存 14 → 11，进价 2、零售价 3，备注盘亏出库
            Assert.Equal(new object[] { 10d, 7d, 14d, 11d, 2d, 3d, "盘亏出库" }, new object[] { lossLog.BeforeStockNum, lossLog.AfterStockNum, lossLog.BeforeTotalStockNum, lossLog.AfterTotalStockNum, lossLog.StockPrice, lossLog.RetailPrice, lossLog.Memo });
            HuStoreLog gainLog = HuRmScene.Logs(gain.BillNo).Single();
            // 盘盈记为入（正数 2）：批次 4 → 6，物品总库存在盘亏之后 11 → 13，进价 2、零售价 3
            Assert.Equal(new object[] { 2d, 4d, 6d, 11d, 13d, 2d, 3d, "盘盈入库" }, new object[] { gainLog.HappenNum, gainLog.BeforeStockNum, gainLog.AfterStockNum, gainLog.BeforeTotalStockNum, gainLog.AfterTotalStockNum, gainLog.StockPrice, gainLog.RetailPrice, gainLog.Memo });
        }

        [Fact]
        public void StockAlarmListsItemsBelowTheirMinimum()
        {
            BsItem plenty = s.NewItem();
            HuRmScene.Add(new BsItemDrug { ItemId = s.Item.ID, UnderlineKc = 10, UperlineKc = "50" });
            HuRmScene.Add(new BsItemDrug { ItemId = plenty.ID, UnderlineKc = 5, UperlineKc = "50" }); // 库存正好等于下限：不算低于下限
            BsItem elsewhere = HuRmScene.Add(new BsItem { Code = plenty.Code + "X", Name = plenty.Name, IsActive = true, LocationId = s.Location.ID + 1 });
            HuRmScene.Add(new BsItemDrug { ItemId = elsewhere.ID, UnderlineKc = 2, UperlineKc = "50" });
            BsItem stopped = HuRmScene.Add(new BsItem { Code = HuRmScene.Tag("I"), Name = HuRmScene.Tag("停用物品"), IsActive = false, IsOnlyForSys = true, UnitDiagId = s.Unit.ID });
            HuRmScene.Add(new BsItemDrug { ItemId = stopped.ID, UnderlineKc = 2, UperlineKc = "50" }); // 停用的物品没有库存也不报警
            s.Store(4.5);
            HuRmScene.Db.Update<HuStores>(new { IsBalance = true }, t => t.ID == s.Store(20).ID); // 已结清的批次不计入库存
            s.Store(s.House.ID, plenty.ID, 5, DateTime.Today.AddYears(1));
            s.Store(s.NewHouse(s.Location.ID).ID, s.Item.ID, 20, DateTime.Today.AddYears(1)); // 别的库房的库存不计入本库房

            List<uspHuStoreUnderLineWarningQry> alarmed = common.GetuspHuStoreUnderLineWarning(s.House.ID);
            List<uspHuStoreUnderLineWarningQry> all = common.GetuspAllItemStoreUnderLineWarning(s.House.ID, common.GetQSBillDtlQry(s.House.ID));

            uspHuStoreUnderLineWarningQry low = alarmed.Single(t => t.ItemId == s.Item.ID);
            Assert.Equal(4.5, low.StockNum);
            Assert.Equal(50, low.UperLineKc);
            // 库存下限列与导入采购计划的物品、数量（下限）、单位、规格取自此行
            Assert.Equal(new object[] { 10d, s.Item.Name, "10只", s.Unit.ID, "盒", true }, new object[] { low.UnderLineKc, low.ItemName, low.Spec, low.UnitId, low.UnitName, low.IsOnlyForSys });
            Assert.DoesNotContain(alarmed, t => t.ItemId == plenty.ID || t.ItemId == elsewhere.ID || t.ItemId == stopped.ID); // 别的诊所的、停用的物品不在本库房报警
            Assert.Equal(0, all.Single(t => t.ItemId == plenty.ID).Status);
            Assert.False(all.Single(t => t.ItemId == plenty.ID).Selected); // 正好在下限的物品不预先勾选
            Assert.Equal(1, all.Single(t => t.ItemId == s.Item.ID).Status);
        }

        [Fact]
        public void BillDocumentListsUnauditedBillsAndAuditsOne()
        {
            HuStores batch = s.Store(20);
            var bill = new HuOut { HouseId = s.House.ID, RoomId = s.Location.ID, OperId = 1, OperTime = DateTime.Now };
            var lines = new List<HuOutDtl> { new HuOutDtl { ItemId = s.Item.ID, UnitId = s.Unit.ID, InBatchId = batch.ID, DrugNum = 5, StockPrice = 2, RetailPrice = 3 } };
            helper.SaveBill(bill, lines, HuRmBillTypeCodeEnum.物品出库单, s.House.ID);
            var stockIn = new HuStock { HouseId = s.House.ID, CompId = s.Company.ID, OperId = 1, OperTime = DateTime.Now };
            helper.SaveBill(stockIn, new List<HuStockDtl> { new HuStockDtl { ItemId = s.Item.ID, UnitId = s.Unit.ID, DrugNum = 4, StockPrice = 2, RetailPrice = 3, BarCode = "6901",
                                                                             ProduceDate = DateTime.Today, LimitDate = DateTime.Today.AddYears(2) } }, HuRmBillTypeCodeEnum.指定库房入库, s.House.ID);

            // 退库、报损、院内退药单同列（金额为进价、零售合计）；已审核的出库、退库、报损、院内退药单不列
            foreach (bool signed in new[] { false, true })
            {
                HuRmScene.Add(new HuBackDtl { BillId = HuRmScene.Add(new HuBack { HouseId = s.House.ID, BillNo = HuRmScene.OldBillNo(), OperTime = DateTime.Now, IsSign = signed }).ID, DrugNum = 1, StockPrice = 2, RetailPrice = 3 });
                HuRmScene.Add(new HuLoseDtl { BillId = HuRmScene.Add(new HuLose { HouseId = s.House.ID, BillNo = HuRmScene.OldBillNo(), OperTime = DateTime.Now, IsSign = signed }).ID, DrugNum = 2, StockPrice = 2, RetailPrice = 3 });
                HuRmScene.Add(new RmApplbackDtl { BillId = HuRmScene.Add(new RmApplback { HouseId = s.House.ID, BillNo = HuRmScene.OldBillNo(), OperTime = DateTime.Now, IsSign = signed }).ID, DrugNum = 3, StockPrice = 2, RetailPrice = 3 });
            }
            HuRmScene.Add(new HuOutDtl { BillId = HuRmScene.Add(new HuOut { HouseId = s.House.ID, BillNo = HuRmScene.OldBillNo(), OperTime = DateTime.Now, IsSign = true }).ID, DrugNum = 1, StockPrice = 2, RetailPrice = 3 });
            Func<string[]> listed = () => query.GetUspSelectHuNotAuthorize(s.Location.ID, s.House.ID).OrderBy(t => t.LsActType)
                                                .Select(t => t.Type + t.LsActType + ":" + t.StockTotle + "/" + t.RetailTotle).ToArray();
            Assert.Equal(new[] { "入库审核单3:8/12", "出库审核单4:10/15", "出库审核单5:4/6", "出库审核单11:2/3", "入库审核单12:6/9" }, listed());

            List<uspSelectHuNotAuthorizeQry> list = query.GetUspSelectHuNotAuthorize(s.Location.ID, s.House.ID);
            uspSelectHuNotAuthorizeQry pending = list.Single(t => t.LsActType == (int)HuActTypeEnum.出库单);
            Assert.Equal(HuRmScene.Reload<HuOut>(pending.ID).BillNo, pending.BillNo);
            Assert.Equal(s.Item.Name, emit.ConvertTo<CKBillInfoQry, AuditBillDetailInfo>(query.GetCKBillInfoQry(pending.ID)).Single().ItemName);
            uspSelectHuNotAuthorizeQry pendingIn = list.Single(t => t.LsActType == (int)HuActTypeEnum.入库单);
            List<AuditBillDetailInfo> inDetail = emit.ConvertTo<RKBillInfoQry, AuditBillDetailInfo>(query.GetRKBillInfoQry(pendingIn.ID));

            int auditIn = helper.HuAuthorizeBill(HuRmScene.Reload<HuStock>(pendingIn.ID), emit.ConvertTo<AuditBillDetailInfo, HuStockDtl>(inDetail), HuRmBillTypeCodeEnum.购入入库单, HuActTypeEnum.入库单, false, string.Empty, true);

            Assert.Equal(1, auditIn);
            HuStores received = HuRmScene.Db.GetList<HuStores>(t => t.HouseId == s.House.ID && t.ID != batch.ID).Single();
            Assert.Equal(new object[] { 4d, pendingIn.BillNo + "01", "6901", DateTime.Today.AddYears(2) }, new object[] { received.StockNum, received.InBatchNo, received.BarCode, received.LimitDate });
            Assert.Equal(new[] { "出库审核单4:10/15", "出库审核单5:4/6", "出库审核单11:2/3", "入库审核单12:6/9" }, listed());
        }

        [Fact]
        public void BillSearchListsTheHouseBillsWithTheirAuditState()
        {
            string head = HuRmScene.Tag("0");
            HuStock signed = HuRmScene.Add(new HuStock { HouseId = s.House.ID, BillNo = head + "190000001", OperTime = DateTime.Now, IsSign = true });
            HuStock open = HuRmScene.Add(new HuStock { HouseId = s.House.ID, BillNo = head + "190000002", OperTime = DateTime.Now });

            List<BillInfoBase> bills = query.SearchBillList(new KeyValuePair<int, int>(0, s.House.ID), DateTime.Now.AddDays(-1), DateTime.Now.AddMinutes(1), 1);

            Assert.Equal(2, bills.Count);
            Assert.Equal("已审核", bills.Single(t => t.BillId == signed.BillNo).Stauts);
            Assert.Equal("未审核", bills.Single(t => t.BillId == open.BillNo).Stauts);
            Assert.Equal(new[] { open.BillNo, signed.BillNo }, bills.Select(t => t.BillId).ToArray()); // 单号大的（新的）在前
            Assert.Equal(HuRmScene.Reload<HuStock>(open.ID).OperTime, bills[0].OperTime); // 日期列为单据日期
            // 列表只列日期内的入库单：十天前的单不在近 7 天内，上周的日期也不列今天的单
            HuRmScene.Add(new HuStock { HouseId = s.House.ID, BillNo = HuRmScene.OldBillNo(), OperTime = DateTime.Now.AddDays(-10) });
            Assert.Equal(2, query.SearchBillList(new KeyValuePair<int, int>(0, s.House.ID), DateTime.Now.AddDays(-7), DateTime.Now.AddMinutes(1), 1).Count);
            Assert.Empty(query.SearchBillList(new KeyValuePair<int, int>(0, s.House.ID), DateTime.Now.AddDays(-9), DateTime.Now.AddDays(-2), 1));
        }

        [Fact]
        public void InAndOutDetailsListTheHouseStockMovements()
        {
            HuStores batch = s.Store(10);
            HuRmScene.Add(new HuStoreLog { HouseId = s.House.ID, ItemId = s.Item.ID, InBatchId = batch.ID, HappenNum = 10, StockPrice = 2, RetailPrice = 3, HappenTime = DateTime.Now, BillNo = HuRmScene.OldBillNo() });
            HuStoreLog outLog = HuRmScene.Add(new HuStoreLog { HouseId = s.House.ID, ItemId = s.Item.ID, InBatchId = batch.ID, HappenNum = -4, StockPrice = 2, RetailPrice = 3, HappenTime = DateTime.Now, BillNo = HuRmScene.OldBillNo() });
            HuRmScene.Add(new HuStoreLog { HouseId = s.House.ID, ItemId = s.Item.ID, InBatchId = batch.ID, HappenNum = 5, StockPrice = 2, RetailPrice = 3, HappenTime = DateTime.Today.AddDays(-1), BillNo = HuRmScene.OldBillNo() }); // 开始日之前的入库不列出

            uspInOutDtl inRow = query.GetInDtlQry(s.House.ID, DateTime.Today, DateTime.Today.AddDays(1)).Single();
            uspInOutDtl outRow = query.GetOutDtlQry(s.House.ID, DateTime.Today, DateTime.Today.AddDays(1), s.Company.ID).Single();

            Assert.Equal(20, inRow.TotalPrice);
            Assert.Equal(12, outRow.TotalRetail);
            Assert.Equal(8, outRow.TotalPrice); // 出库的进价金额按数量的绝对值算，为正
            Assert.Equal(outLog.BillNo, outRow.BillNo); // 出入库明细显示日志的单号
            Assert.Equal(new object[] { s.Item.Name, "10只", "P01", 4d }, new object[] { outRow.ItemName, outRow.Spec, outRow.PNo, outRow.HappenNum });
            Assert.Empty(query.GetOutDtlQry(s.House.ID, DateTime.Today, DateTime.Today.AddDays(1), s.Company.ID + 1));
        }

        [Fact]
        public void StoreLogSumsPerBatchAndActionForTheCount()
        {
            HuStores batch = s.Store(10);
            HuRmScene.Add(new HuStoreLog { HouseId = s.House.ID, ItemId = s.Item.ID, InBatchId = batch.ID, HappenNum = 2, RetailPrice = 3, LsActType = 3, HappenTime = DateTime.Now });
            HuRmScene.Add(new HuStoreLog { HouseId = s.House.ID, ItemId = s.Item.ID, InBatchId = batch.ID, HappenNum = 4, RetailPrice = 3, LsActType = 3, HappenTime = DateTime.Now });
            HuRmScene.Add(new HuStoreLog { HouseId = s.House.ID, ItemId = s.Item.ID, InBatchId = batch.ID, HappenNum = 5, RetailPrice = 3, LsActType = 3, HappenTime = DateTime.Now.AddDays(-2) }); // 上次盘点之前的不计
            HuRmScene.Add(new HuStoreLog { HouseId = s.House.ID, ItemId = s.Item.ID, InBatchId = batch.ID, HappenNum = -1, RetailPrice = 3, LsActType = 4, HappenTime = DateTime.Now });

            List<uspHuStoreLogBatchActtypeSumQry> sums = query.GetuspHuStoreLogBatchActtypeSum(s.House.ID, DateTime.Now.AddDays(-1), DateTime.Now.AddMinutes(1));
            Assert.Equal(-3, sums.Single(t => t.lsacttype == 4).TotalRetail); // 同一批次的出库另成一行
            uspHuStoreLogBatchActtypeSumQry sum = sums.Single(t => t.lsacttype == 3);

            Assert.Equal(batch.ID, sum.ID);
            Assert.Equal(3, sum.lsacttype);
            Assert.Equal(18, sum.TotalRetail);
        }

        [Fact]
        public void StockAndLogQueriesRunThroughTheCommonFind()
        {
            HuStores batch = s.Store(s.House.ID, s.Item.ID, 10, new DateTime(DateTime.Today.Year + 1, 12, 16));
            HuRmScene.Db.Update<HuStores>(new { IsBalance = true }, t => t.ID == s.Store(7).ID); // 已结清的批次不计入库存
            // 已用完、未结清的另一进价批次与之同归物品的一行汇总
            HuRmScene.Add(new HuStores { HouseId = s.House.ID, ItemId = s.Item.ID, UnitId = s.Unit.ID, StockNum = 0, StockPrice = 5, RetailPrice = 6, ProduceDate = DateTime.Today.AddDays(-30), LimitDate = DateTime.Today.AddYears(3) });
            HuRmScene.Add(new HuStoreLog { HouseId = s.House.ID, ItemId = s.Item.ID, InBatchId = batch.ID, UnitId = s.Unit.ID, HappenNum = 10, LsActType = 3, HappenTime = DateTime.Now });
            var find = new ProxyFor_ICommonServices();
            string house = string.Format("HouseId = {0} AND IsOnlyForSys = 1", s.House.ID);
            // 有效期条件里的日期按界面的区域文字拼成（中文区域为 yyyy/M/d H:mm:ss）
            string limit = string.Format(new System.Globalization.CultureInfo("zh-CN"), " AND LIMITDATE >= to_date('{0}','YYYY-MM-DD HH24:MI:SS') AND LIMITDATE < to_date('{1}','YYYY-MM-DD HH24:MI:SS')",
                                         batch.LimitDate, batch.LimitDate.AddDays(1));
            string logs = string.Format("HouseId = {0} AND HappenTime >= to_date('{1}','YYYY-MM-DD HH24:MI:SS')", s.House.ID, DateTime.Today);

            uspHustoresTotalQry total = find.Find<uspHustoresTotalQry>("uspHustoresTotal", house, "").Single();
            uspHustoresDtailQry detail = find.Find<uspHustoresDtailQry>("uspHustoresDtail", house + " and ItemId=" + s.Item.ID + " and StockNum>0", "ID").Single();
            Assert.Equal(batch.ID, find.Find<uspHustoresDtailQry>("uspHustoresDtail", house + limit, "").Single().ID);
            // 英文区域的客户端拼成 M/d/yyyy h:mm:ss tt
            string usLimit = string.Format(new System.Globalization.CultureInfo("en-US"), " AND LIMITDATE >= to_date('{0}','YYYY-MM-DD HH24:MI:SS') AND LIMITDATE < to_date('{1}','YYYY-MM-DD HH24:MI:SS')",
                                           batch.LimitDate, batch.LimitDate.AddDays(1));
            Assert.Equal(batch.ID, find.Find<uspHustoresDtailQry>("uspHustoresDtail", house + usLimit, "").Single().ID);
            // 入库日期止于今天：条件为 < 今天 23:59:59，今天生产的批次在内
            string produced = string.Format(" AND ProduceDate >= to_date('{0:yyyy-MM-dd}','YYYY-MM-DD HH24:MI:SS') AND ProduceDate <  to_date('{0:yyyy-MM-dd} 23:59:59','YYYY-MM-DD HH24:MI:SS')", batch.ProduceDate);
            Assert.Equal(batch.ID, find.Find<uspHustoresDtailQry>("uspHustoresDtail", house + produced, "").Single().ID);
            uspHuStoreLogQry log = find.Find<uspHuStoreLogQry>("usphustorelogdynamic", logs, "").Single();
            // 名称框里的 \' 按客户端的写法拼成 '%\''%'：反斜杠只是字符，不能断开条件
            string typed = house + " AND (ItemName LIKE '%\\''%' OR ItemId = " + s.Item.ID + ")";
            Assert.Equal(s.Item.Code, find.Find<uspHustoresTotalQry>("uspHustoresTotal", typed, "").Single().ItemCode);

            Assert.Equal(s.Item.Code, total.ItemCode);
            Assert.Equal(new[] { 10d, 20d, 30d }, new[] { total.StockNumSum, total.TotalPrice, total.TotalRetail });
            Assert.Equal(new[] { 20d, 30d }, new[] { detail.PriceTotal, detail.RetailTotal });
            Assert.Equal("P01", detail.PNo);
            Assert.Equal(s.Unit.Name, detail.UnitName); // 明细表的单位列
            Assert.Equal(batch.LimitDate, detail.LimitDate);
            Assert.Equal(10, detail.StockNum);
            Assert.True(log.HappenTime > DateTime.Today);
            Assert.Equal(s.Item.Code, log.ItemCode);
            Assert.Equal(10, log.HappenNum);
            Assert.Equal(s.Unit.Name, log.UnitName); // 日志表的单位列
        }

        [Fact]
        public void LogQueryTypeFilterSplitsStockInFromStockOut()
        {
            HuStores batch = s.Store(8);
            HuRmScene.Add(new HuStoreLog { HouseId = s.House.ID, ItemId = s.Item.ID, InBatchId = batch.ID, HappenNum = 10, LsActType = (int)HuActTypeEnum.收入单据, HappenTime = DateTime.Now });
            HuRmScene.Add(new HuStoreLog { HouseId = s.House.ID, ItemId = s.Item.ID, InBatchId = batch.ID, HappenNum = -2, LsActType = (int)HuActTypeEnum.出库单, HappenTime = DateTime.Now });
            var find = new ProxyFor_ICommonServices();
            string logs = string.Format("HouseId = {0} AND ActType = ", s.House.ID);

            Assert.Equal(10, find.Find<uspHuStoreLogQry>("usphustorelogdynamic", logs + (int)EnumHuActTypeName.入库审核单, "").Single().HappenNum);
            Assert.Equal(-2, find.Find<uspHuStoreLogQry>("usphustorelogdynamic", logs + (int)EnumHuActTypeName.出库审核单, "").Single().HappenNum);
        }

        [Fact]
        public void HouseStockListsTheBatchesThatStillHoldStock()
        {
            HuStores held = s.Store(2.5);
            HuStores empty = s.Store(0);
            HuRmScene.Db.Update<HuStores>(new { IsBalance = true }, t => t.ID == s.Store(4).ID); // 已结清的批次不列出
            HuStores sooner = s.Store(s.House.ID, s.Item.ID, 1, DateTime.Today.AddMonths(6)); // 有效期早的批次排在前面（导入出库按此次序取批次）
            BsItem grouped = HuRmScene.Add(new BsItem { Code = HuRmScene.Tag("I"), Name = HuRmScene.Tag("分组物品"), IsActive = true, IsOnlyForSys = true, GroupMainId = HuRmScene.Add(new BsGroup { Name = HuRmScene.Tag("分组"), IsActive = true }).ID });
            HuStores groupedBatch = s.Store(s.House.ID, grouped.ID, 3, DateTime.Today.AddYears(1));

            List<uspHouseItemInfo> rows = query.GetHouseItemStockInfo(s.House.ID);
            Assert.Equal(new[] { sooner.ID, held.ID, groupedBatch.ID }, rows.Select(t => t.InBatchId).ToArray());
            // 出库单的物品树把库存物品挂在它的分组下，只列库存物品
            Assert.Equal(new object[] { grouped.GroupMainId, true }, new object[] { rows[2].GroupId, rows[2].IsOnlyForSys });
            uspHouseItemInfo row = rows[1];

            Assert.Equal(held.ID, row.InBatchId);
            Assert.Equal(2.5, row.StockNum);
            Assert.Equal(held.LimitDate, row.Date);
            Assert.Equal(s.Unit.Name, row.UnitName);
            Assert.Equal(new[] { 2d, 3d }, new[] { row.StockPrice, row.RetailPrice }); // 出库单物品树带批次的进价与零售价
        }
    }
}
