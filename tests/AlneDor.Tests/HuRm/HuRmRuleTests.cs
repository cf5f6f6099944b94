using System;
using System.Collections.Generic;
using System.Linq;
using AlneDor.Framework.Services;
using AlneDor.Model;
using AlneDor.Model.Custom;
using AlneDor.Model.EnumDefine;
using Proxy_AlneDor.IBusiness.HuRmSystem;
using Proxy_AlneDor.IServices.HuRmSystem;
using Xunit;

namespace AlneDor.Tests.HuRm
{
    /// <summary>
    /// 药库单据规则：出库数量检查、单号与批号、取消审核、调拨与退库、盘点、批次次序与查询条件
    /// </summary>
    [Collection("Bridge")]
    public class HuRmRuleTests
    {
        readonly ProxyFor_IHuRmBillQueryService query = new ProxyFor_IHuRmBillQueryService();
        readonly ProxyFor_IServicesHuRmCommon common = new ProxyFor_IServicesHuRmCommon();
        readonly ProxyFor_IHuRmBillHelper helper = new ProxyFor_IHuRmBillHelper();
        readonly ProxyFor_IHuRmStoreCheck storeCheck = new ProxyFor_IHuRmStoreCheck();
        readonly AlneDor.EmitService.EmitService emit = new AlneDor.EmitService.EmitService();
        readonly HuRmScene s = new HuRmScene();

        HuOut SaveOutbound(HuStores batch, double drugNum, int depotId)
        {
            var bill = new HuOut { HouseId = batch.HouseId, RoomId = s.Location.ID, DepotId = depotId, OperId = 1, OperTime = DateTime.Now };
            var lines = new List<HuOutDtl> { new HuOutDtl { ItemId = batch.ItemId, UnitId = batch.UnitId, InBatchId = batch.ID, DrugNum = drugNum, StockPrice = 2, RetailPrice = 3 } };
            Assert.Equal(1, helper.SaveBill(bill, lines, HuRmBillTypeCodeEnum.物品出库单, batch.HouseId));
            return HuRmScene.Reload<HuOut>(helper.GetMaxBillID<HuOut>(HuRmBillTypeCodeEnum.物品出库单, batch.HouseId));
        }

        List<HuOutDtl> OutLines(int billId)
        {
            return emit.ConvertTo<CKBillInfoQry, HuOutDtl>(query.GetCKBillInfoQry(billId));
        }

        int AuditOutbound(HuOut bill)
        {
            return helper.HuAuthorizeBill(bill, OutLines(bill.ID), HuRmBillTypeCodeEnum.物品出库单, HuActTypeEnum.管理性支出, true, string.Empty, true);
        }

        HuStock SaveStockIn(params double[] drugNums)
        {
            var stock = new HuStock { HouseId = s.House.ID, CompId = s.Company.ID, OperId = 1, OperTime = DateTime.Now };
            var lines = drugNums.Select(n => new HuStockDtl { ItemId = s.Item.ID, UnitId = s.Unit.ID, DrugNum = n, StockPrice = 2, RetailPrice = 3, BarCode = "6901", LimitDate = DateTime.Today.AddYears(1) }).ToList();
            Assert.Equal(1, helper.SaveBill(stock, lines, HuRmBillTypeCodeEnum.指定库房入库, s.House.ID));
            return HuRmScene.Reload<HuStock>(helper.GetMaxBillID<HuStock>(HuRmBillTypeCodeEnum.指定库房入库, s.House.ID));
        }

        List<HuStockDtl> StockInLines(int billId)
        {
            return emit.ConvertTo<RKBillInfoQry, HuStockDtl>(query.GetRKBillInfoQry(billId));
        }

        HuCheck NewCheck(params HuCheckDtl[] lines)
        {
            HuCheck check = HuRmScene.Add(new HuCheck { HouseId = s.House.ID, OperId = 1, OperTime = DateTime.Now, BillNo = HuRmScene.OldBillNo() });
            foreach (HuCheckDtl line in lines)
            {
                line.BillId = check.ID;
                HuRmScene.Add(line);
            }
            return check;
        }

        #region 出库审核的库存检查

        [Fact]
        public void OutboundAuditRefusesMoreThanTheBatchHolds()
        {
            HuStores batch = s.Store(20);
            HuOut bill = SaveOutbound(batch, 30, 0);

            Assert.Equal(-1000, AuditOutbound(bill));
            Assert.Equal(20, HuRmScene.Reload<HuStores>(batch.ID).StockNum);
            Assert.False(helper.IsAudit<HuOut>(bill.ID));
            Assert.Empty(HuRmScene.Logs(bill.BillNo));
            // 检查按批次的现存数，不按入库数：入 20、已出 15 的批次再出 8 被拒
            AuditOutbound(SaveOutbound(batch, 15, 0));
            Assert.Equal(-1000, AuditOutbound(SaveOutbound(batch, 8, 0)));
        }

        [Fact]
        public void OutboundAuditRefusesALineWhoseBatchIsGone()
        {
            HuStores batch = s.Store(20);
            HuOut bill = SaveOutbound(batch, 5, 0);
            List<HuOutDtl> lines = OutLines(bill.ID);
            lines[0].InBatchId = batch.ID + 1000000;

            Assert.Equal(-1000, helper.HuAuthorizeBill(bill, lines, HuRmBillTypeCodeEnum.物品出库单, HuActTypeEnum.管理性支出, true, string.Empty, false));
            Assert.False(helper.IsAudit<HuOut>(bill.ID));
        }

        #endregion

        #region 保存、单号与批号

        [Fact]
        public void SavingWithoutALineListSavesNothing()
        {
            var bill = new HuOut { HouseId = s.House.ID, RoomId = s.Location.ID, OperTime = DateTime.Now };

            Assert.Equal(-200, helper.SaveBill<HuOut, HuOutDtl>(bill, null, HuRmBillTypeCodeEnum.物品出库单, s.House.ID));
            Assert.Empty(HuRmScene.Db.GetList<HuOut>(t => t.HouseId == s.House.ID));
        }

        [Fact]
        public void ReceiptLinesGetBatchNumbersInLineOrder()
        {
            HuStock stock = SaveStockIn(1, 2);

            Assert.Equal(new[] { stock.BillNo + "01", stock.BillNo + "02" }, query.GetRKBillInfoQry(stock.ID).Select(t => t.InBatchNo).ToArray());
        }

        [Fact]
        public void EachLogRowOfABillCarriesTheItemsTotalAfterItsOwnLine()
        {
            HuStock stock = SaveStockIn(10, 5.5);
            s.Store(s.NewHouse(s.Location.ID).ID, s.Item.ID, 7, DateTime.Today.AddYears(1)); // 别的库房的库存不计入本库房的总数
            HuRmScene.Db.Update<HuStores>(new { IsBalance = true }, t => t.ID == s.Store(4).ID); // 已结清的批次也不计入
            helper.HuAuthorizeBill(stock, StockInLines(stock.ID), HuRmBillTypeCodeEnum.指定库房入库, HuActTypeEnum.收入单据, false, string.Empty, true);

            Assert.Equal(new[] { 10, 15.5 }, HuRmScene.Logs(stock.BillNo).Select(t => t.AfterTotalStockNum).ToArray());
        }

        /// <summary>
        /// 同一种单据接连保存两张（无明细），取两张的单号
        /// </summary>
        string[] SaveTwo<T, TDtl>(HuRmBillTypeCodeEnum kind) where T : BaseModel, new() where TDtl : BaseModel, new()
        {
            for (int i = 0; i < 2; i++)
            {
                T bill = new T();
                bill.SetPropertyValue("HouseId", s.House.ID);
                Assert.Equal(1, helper.SaveBill(bill, new List<TDtl>(), kind, s.House.ID));
            }
            return HuRmScene.Db.GetList<T>("HouseId=@0", s.House.ID).OrderBy(t => t.ID).Select(t => (string)t.GetPropertyValue("BillNo")).ToArray();
        }

        static void AssertCountsUp(string first, string second)
        {
            Assert.Equal(first.Substring(0, first.Length - 5), second.Substring(0, second.Length - 5));
            Assert.Equal(int.Parse(first.Substring(first.Length - 5)) + 1, int.Parse(second.Substring(second.Length - 5)));
        }

        [Fact]
        public void BillNumbersCountUpWithinTheYear()
        {
            HuStores batch = s.Store(20);
            string first = SaveOutbound(batch, 1, 0).BillNo;
            string second = SaveOutbound(batch, 1, 0).BillNo;

            Assert.Equal(DateTime.Now.Year.ToString(), second.Substring(second.Length - 9, 4));
            AssertCountsUp(first, second);
            // 每种单据接着本种单据的最新单号：不重号，也不接别种单据的单号
            foreach (string[] two in new[]
            {
                SaveTwo<HuStock, HuStockDtl>(HuRmBillTypeCodeEnum.指定库房入库),
                SaveTwo<HuOtherIn, HuOtherInDtl>(HuRmBillTypeCodeEnum.HuQt),
                SaveTwo<HuStockReq, HuStockReqdtl>(HuRmBillTypeCodeEnum.BuyP),
                SaveTwo<RmAppDrug, RmAppDrugDtl>(HuRmBillTypeCodeEnum.申请单),
                SaveTwo<HuBack, HuBackDtl>(HuRmBillTypeCodeEnum.退库单),
                SaveTwo<HuLose, HuLoseDtl>(HuRmBillTypeCodeEnum.报损报溢单),
                SaveTwo<RmApplback, RmApplbackDtl>(HuRmBillTypeCodeEnum.院内退药单),
                SaveTwo<HuCheck, HuCheckDtl>(HuRmBillTypeCodeEnum.HuCH),
                SaveTwo<HuPy, HuPydtl>(HuRmBillTypeCodeEnum.入库),
                SaveTwo<HuPk, HuPkDtl>(HuRmBillTypeCodeEnum.出库)
            })
            {
                AssertCountsUp(two[0], two[1]);
            }
        }

        [Fact]
        public void BillNumbersFollowTheNewestBillWhicheverStoreLetterSortsFirst()
        {
            HuStores batch = s.Store(20);
            // 去年的单号，库房字母排在后面：按单号排它仍是最大的
            HuOut lastYear = HuRmScene.Add(new HuOut { BillNo = HuRmBillTypeCodeEnum.物品出库单 + "Z" + (DateTime.Now.Year - 1) + "99999", HouseId = batch.HouseId, OperTime = DateTime.Now });
            var made = new List<HuOut>();
            try
            {
                made.Add(SaveOutbound(batch, 1, 0));
                made.Add(SaveOutbound(batch, 1, 0));

                Assert.NotEqual(made[0].BillNo, made[1].BillNo);
            }
            finally
            {
                // 只在本测试里有去年的单号：删去，之后的单号照常接着本次的最新单
                made.ForEach(b => HuRmScene.Db.Delete<HuOutDtl>(t => t.BillId == b.ID));
                made.Add(lastYear);
                made.ForEach(b => HuRmScene.Db.Delete<HuOut>(t => t.ID == b.ID));
            }
        }

        [Fact]
        public void ABillIsFoundByItsNumberAndTheHouseFirstBillByTheLowestNumber()
        {
            HuStores batch = s.Store(20);
            HuOut first = SaveOutbound(batch, 1, 0);
            HuOut second = SaveOutbound(batch, 1, 0);

            Assert.Equal(second.ID, helper.GetBillIDForBillNo(second.BillNo, HuRmBillTypeCodeEnum.物品出库单));
            Assert.Equal(first.ID, helper.GetMinBillID<HuOut>(HuRmBillTypeCodeEnum.物品出库单, s.House.ID));
            Assert.Equal(second.ID, helper.GetNextBillID<HuOut>(HuRmBillTypeCodeEnum.物品出库单, new KeyValuePair<int, int>(0, s.House.ID), first.ID));
            Assert.Equal(first.ID, helper.GetPreviousBillID<HuOut>(HuRmBillTypeCodeEnum.物品出库单, new KeyValuePair<int, int>(0, s.House.ID), second.ID));
        }

        [Fact]
        public void AHouseWithoutBillsHasNoNewestAndPagingPastTheEndsStaysOnTheBill()
        {
            HuStores batch = s.Store(20);
            Assert.Equal(0, helper.GetMaxBillID<HuOut>(HuRmBillTypeCodeEnum.物品出库单, s.House.ID));
            HuOut only = SaveOutbound(batch, 1, 0);

            Assert.Equal(only.ID, helper.GetNextBillID<HuOut>(HuRmBillTypeCodeEnum.物品出库单, new KeyValuePair<int, int>(0, s.House.ID), only.ID));
            Assert.Equal(only.ID, helper.GetPreviousBillID<HuOut>(HuRmBillTypeCodeEnum.物品出库单, new KeyValuePair<int, int>(0, s.House.ID), only.ID));
        }

        #endregion

        #region 修改与删除未审核的单据

        [Fact]
        public void EditingAStockInReplacesItsLinesAndRenumbersTheBatches()
        {
            HuStock stock = SaveStockIn(1, 2);
            List<HuStockDtl> lines = StockInLines(stock.ID).Skip(1).ToList();
            lines[0].DrugNum = 5;

            Assert.Equal(1, helper.ModifyBill(stock, lines, HuRmBillTypeCodeEnum.指定库房入库));

            RKBillInfoQry line = query.GetRKBillInfoQry(stock.ID).Single();
            Assert.Equal(5, line.DrugNum);
            Assert.Equal(stock.BillNo + "01", line.InBatchNo);
        }

        [Fact]
        public void RemovingABillDeletesItsLinesAndHeader()
        {
            HuOut bill = SaveOutbound(s.Store(20), 3, 0);

            Assert.Equal(1, helper.RemoveBill(bill, OutLines(bill.ID), HuRmBillTypeCodeEnum.物品出库单));

            Assert.Null(HuRmScene.Reload<HuOut>(bill.ID));
            Assert.Empty(HuRmScene.Db.GetList<HuOutDtl>(t => t.BillId == bill.ID));
        }

        #endregion

        #region 取消审核

        [Fact]
        public void ABillNotYetSavedIsNotAudited()
        {
            // 物品入库、物品出库新增未保存的单据（单据 ID 为 0）审核、删除前先问是否已审核
            Assert.False(helper.IsAudit<HuStock>(0));
            Assert.False(helper.IsAudit<HuOut>(0));
        }

        [Fact]
        public void CancellingAStockInRemovesItsBatchAndLogs()
        {
            HuStock stock = SaveStockIn(10);
            helper.HuAuthorizeBill(stock, StockInLines(stock.ID), HuRmBillTypeCodeEnum.指定库房入库, HuActTypeEnum.收入单据, false, string.Empty, true);

            int result = helper.HuCancelAuthorizeBill(HuRmScene.Reload<HuStock>(stock.ID), StockInLines(stock.ID), HuRmBillTypeCodeEnum.指定库房入库, HuActTypeEnum.收入单据, false, string.Empty, false);

            Assert.Equal(1, result);
            Assert.False(helper.IsAudit<HuStock>(stock.ID));
            Assert.Empty(HuRmScene.Db.GetList<HuStores>(t => t.HouseId == s.House.ID));
            Assert.Empty(HuRmScene.Logs(stock.BillNo));
        }

        [Fact]
        public void CancellingAStockInIsRefusedOnceItsBatchIsDrawn()
        {
            HuStock stock = SaveStockIn(10);
            helper.HuAuthorizeBill(stock, StockInLines(stock.ID), HuRmBillTypeCodeEnum.指定库房入库, HuActTypeEnum.收入单据, false, string.Empty, true);
            HuStores batch = HuRmScene.Db.GetList<HuStores>(t => t.HouseId == s.House.ID).Single();
            AuditOutbound(SaveOutbound(batch, 4, 0));

            int result = helper.HuCancelAuthorizeBill(HuRmScene.Reload<HuStock>(stock.ID), StockInLines(stock.ID), HuRmBillTypeCodeEnum.指定库房入库, HuActTypeEnum.收入单据, false, string.Empty, false);

            Assert.Equal(-1, result);
            Assert.True(helper.IsAudit<HuStock>(stock.ID));
            Assert.Equal(6, HuRmScene.Reload<HuStores>(batch.ID).StockNum);
        }

        [Fact]
        public void CancellingAnOutboundPutsTheQuantityBack()
        {
            HuStores batch = s.Store(8);
            HuStores second = s.Store(s.House.ID, s.NewItem().ID, 5, DateTime.Today.AddYears(1)); // 同一单的第二行出另一物品的批次
            var lines = new List<HuOutDtl>
            {
                new HuOutDtl { ItemId = batch.ItemId, UnitId = batch.UnitId, InBatchId = batch.ID, DrugNum = 8, StockPrice = 2, RetailPrice = 3 },
                new HuOutDtl { ItemId = second.ItemId, UnitId = second.UnitId, InBatchId = second.ID, DrugNum = 2, StockPrice = 2, RetailPrice = 3 }
            };
            Assert.Equal(1, helper.SaveBill(new HuOut { HouseId = s.House.ID, RoomId = s.Location.ID, OperId = 1, OperTime = DateTime.Now }, lines, HuRmBillTypeCodeEnum.物品出库单, s.House.ID));
            HuOut bill = HuRmScene.Reload<HuOut>(helper.GetMaxBillID<HuOut>(HuRmBillTypeCodeEnum.物品出库单, s.House.ID));
            AuditOutbound(bill);
            HuRmScene.Db.Update<HuStores>(new { IsBalance = true }, t => t.ID == batch.ID);

            int result = helper.HuCancelAuthorizeBill(HuRmScene.Reload<HuOut>(bill.ID), OutLines(bill.ID), HuRmBillTypeCodeEnum.物品出库单, HuActTypeEnum.管理性支出, true, string.Empty, false);

            Assert.Equal(1, result);
            Assert.Equal(8, HuRmScene.Reload<HuStores>(batch.ID).StockNum);
            Assert.Equal(5, HuRmScene.Reload<HuStores>(second.ID).StockNum); // 每行按自己批次的出库日志退回（第二行 2，不是第一行的 8）
            Assert.Equal(batch.ID, query.GetHuOUTStoresInfoQry(s.House.ID, s.Item.ID).Single().ID);
            Assert.False(helper.IsAudit<HuOut>(bill.ID));
            Assert.Empty(HuRmScene.Logs(bill.BillNo)); // 出库日志随取消审核删去
        }

        #endregion

        #region 调拨与退库

        [Fact]
        public void TransferInOpensANewBatchInTheReceivingHouse()
        {
            BsHouse receiver = s.NewHouse(s.Location.ID);
            HuStores batch = s.Store(20);
            HuOut bill = SaveOutbound(batch, 5, receiver.ID);
            Assert.Empty(query.GetUspSelectHuNotAuthorize(s.Location.ID, receiver.ID)); // 发出方未审核的调拨单，收方还不能接收
            AuditOutbound(bill);
            HuOut shownBeforeReceipt = HuRmScene.Reload<HuOut>(bill.ID); // 物品出库界面在收方接收前读到的本单
            uspSelectHuNotAuthorizeQry pending = query.GetUspSelectHuNotAuthorize(s.Location.ID, receiver.ID).Single();
            Assert.Equal((int)HuActTypeEnum.调拨入库, pending.LsActType);
            Assert.Equal(new[] { 10d, 15d }, new[] { pending.StockTotle, pending.RetailTotle }); // 收方列出调拨单的进价、零售合计

            int result = helper.HuAuthorizeBill(HuRmScene.Reload<HuOut>(bill.ID), OutLines(bill.ID), HuRmBillTypeCodeEnum.调拨单, HuActTypeEnum.调拨入库, false, "调拨入库", true);

            Assert.Equal(1, result);
            HuStores received = HuRmScene.Db.GetList<HuStores>(t => t.HouseId == receiver.ID).Single();
            Assert.Equal(5, received.StockNum);
            Assert.StartsWith("DB", received.InBatchNo);
            Assert.Equal(new object[] { batch.ItemId, batch.UnitId, 2d, 3d }, new object[] { received.ItemId, received.UnitId, received.StockPrice, received.RetailPrice }); // 收方批次带调拨行的物品、单位、进价与零售价（库存查询按此显示）
            Assert.Equal(new object[] { batch.LimitDate, "P01", batch.CompId }, new object[] { received.LimitDate, received.PNo, received.CompId }); // 界面按物资库房审核：收方批次带发出批次的有效期、批号与供应商（库存报警按有效期）
            Assert.Equal(15, HuRmScene.Reload<HuStores>(batch.ID).StockNum);
            HuStoreLog receivedLog = HuRmScene.Logs(bill.BillNo).Single(t => t.HouseId == receiver.ID);
            Assert.Equal(new[] { 0d, 5d }, new[] { receivedLog.BeforeTotalStockNum, receivedLog.AfterTotalStockNum }); // 调入日志记收方库房的物品总库存（调入前 0、后 5）
            Assert.Equal("调拨入库", receivedLog.Memo); // 调入日志的备注是单据审核传来的说明，不换成按单据类型拼的空备注
            Assert.True(HuRmScene.Reload<HuOut>(bill.ID).YFSign);
            Assert.Empty(query.GetUspSelectHuNotAuthorize(s.Location.ID, receiver.ID));

            // 收到的批次动用后，发出方取消审核被拒，两边库存不变
            AuditOutbound(SaveOutbound(received, 3, 0));
            Assert.Equal(-1000, helper.HuCancelAuthorizeBill(HuRmScene.Reload<HuOut>(bill.ID), OutLines(bill.ID), HuRmBillTypeCodeEnum.物品出库单, HuActTypeEnum.管理性支出, true, string.Empty, false));
            Assert.Equal(15, HuRmScene.Reload<HuStores>(batch.ID).StockNum);
            Assert.Equal(2, HuRmScene.Reload<HuStores>(received.ID).StockNum);
            Assert.Equal(-1000, helper.HuCancelAuthorizeBill(shownBeforeReceipt, OutLines(bill.ID), HuRmBillTypeCodeEnum.物品出库单, HuActTypeEnum.管理性支出, true, string.Empty, false)); // 界面上的本单读于接收之前，同样被拒（按库里的单据判断）
            Assert.Equal(2, HuRmScene.Reload<HuStores>(received.ID).StockNum);
        }

        [Fact]
        public void CancellingATransferReadBeforeItWasReceivedTakesBackTheReceivedBatch()
        {
            BsHouse receiver = s.NewHouse(s.Location.ID);
            HuStores batch = s.Store(20);
            HuOut bill = SaveOutbound(batch, 5, receiver.ID);
            AuditOutbound(bill);
            HuOut shown = HuRmScene.Reload<HuOut>(bill.ID);
            helper.HuAuthorizeBill(HuRmScene.Reload<HuOut>(bill.ID), OutLines(bill.ID), HuRmBillTypeCodeEnum.调拨单, HuActTypeEnum.调拨入库, false, "调拨入库", true);

            Assert.Equal(1, helper.HuCancelAuthorizeBill(shown, OutLines(bill.ID), HuRmBillTypeCodeEnum.物品出库单, HuActTypeEnum.管理性支出, true, string.Empty, false));

            Assert.Equal(20, HuRmScene.Reload<HuStores>(batch.ID).StockNum);
            Assert.Empty(HuRmScene.Db.GetList<HuStores>(t => t.HouseId == receiver.ID));
            Assert.Empty(HuRmScene.Logs(bill.BillNo)); // 发出方的出库日志与收方的调拨入库日志都删去
        }

        [Fact]
        public void RefundConvertsTheQuantityWithTheItemUnitRatio()
        {
            HuStores batch = s.Store(5);
            BsUnit box = HuRmScene.Add(new BsUnit { Name = "箱", IsActive = true });
            HuRmScene.Add(new BsUnitRatio { ItemId = s.Item.ID, UnitId1 = box.ID, UnitId2 = s.Unit.ID, DrugRatio = 10 });
            var bill = new RmApplback { HouseId = s.House.ID, RoomId = s.Location.ID, OperId = 1, OperTime = DateTime.Now };
            var lines = new List<RmApplbackDtl> { new RmApplbackDtl { ItemId = s.Item.ID, UnitId = box.ID, InBatchId = batch.ID, DrugNum = 2 } };
            helper.SaveBill(bill, lines, HuRmBillTypeCodeEnum.院内退药单, s.House.ID);
            int billId = helper.GetMaxBillID<RmApplback>(HuRmBillTypeCodeEnum.院内退药单, s.House.ID);

            helper.HuAuthorizeBill(HuRmScene.Reload<RmApplback>(billId), emit.ConvertTo<TKBillInfoQry, RmApplbackDtl>(query.GetTKBillInfoQry(billId)), HuRmBillTypeCodeEnum.院内退药单, HuActTypeEnum.院内退药单, false, string.Empty, false);

            Assert.Equal(25, HuRmScene.Reload<HuStores>(batch.ID).StockNum);
            Assert.Equal(20, HuRmScene.Logs(HuRmScene.Reload<RmApplback>(billId).BillNo).Single().HappenNum); // 日志按批次的单位记 2 箱 = 20 盒

            // 批次按箱记、退的是盒：换算比只登记了箱→盒，按其倒数折算（20 盒 = 2 箱）
            HuStores boxBatch = s.Store(3);
            HuRmScene.Db.Update<HuStores>(new { UnitId = box.ID }, t => t.ID == boxBatch.ID);
            helper.SaveBill(new RmApplback { HouseId = s.House.ID, RoomId = s.Location.ID, OperId = 1, OperTime = DateTime.Now }, new List<RmApplbackDtl> { new RmApplbackDtl { ItemId = s.Item.ID, UnitId = s.Unit.ID, InBatchId = boxBatch.ID, DrugNum = 20 } }, HuRmBillTypeCodeEnum.院内退药单, s.House.ID);
            int boxBillId = helper.GetMaxBillID<RmApplback>(HuRmBillTypeCodeEnum.院内退药单, s.House.ID);
            helper.HuAuthorizeBill(HuRmScene.Reload<RmApplback>(boxBillId), emit.ConvertTo<TKBillInfoQry, RmApplbackDtl>(query.GetTKBillInfoQry(boxBillId)), HuRmBillTypeCodeEnum.院内退药单, HuActTypeEnum.院内退药单, false, string.Empty, false);
            Assert.Equal(5, HuRmScene.Reload<HuStores>(boxBatch.ID).StockNum);
        }

        [Fact]
        public void RefundAuditRefusesALineWhoseBatchIsGone()
        {
            HuStores batch = s.Store(5);
            helper.SaveBill(new RmApplback { HouseId = s.House.ID, RoomId = s.Location.ID, OperId = 1, OperTime = DateTime.Now }, new List<RmApplbackDtl> { new RmApplbackDtl { ItemId = s.Item.ID, UnitId = s.Unit.ID, InBatchId = batch.ID, DrugNum = 3 } }, HuRmBillTypeCodeEnum.院内退药单, s.House.ID);
            int billId = helper.GetMaxBillID<RmApplback>(HuRmBillTypeCodeEnum.院内退药单, s.House.ID);
            List<RmApplbackDtl> lines = emit.ConvertTo<TKBillInfoQry, RmApplbackDtl>(query.GetTKBillInfoQry(billId));
            HuRmScene.Db.Delete<HuStores>(t => t.ID == batch.ID); // 退回的批次已不在

            Assert.Equal(-1000, helper.HuAuthorizeBill(HuRmScene.Reload<RmApplback>(billId), lines, HuRmBillTypeCodeEnum.院内退药单, HuActTypeEnum.院内退药单, false, string.Empty, false));
            Assert.False(helper.IsAudit<RmApplback>(billId));
            Assert.Empty(HuRmScene.Logs(HuRmScene.Reload<RmApplback>(billId).BillNo));
        }

        #endregion

        #region 盘点

        [Fact]
        public void StockCheckWithoutLinesChangesNothing()
        {
            HuCheck check = NewCheck();

            Assert.Equal(222, storeCheck.HuAccountInventory(new List<uspHuInventoriesDeatilQry>(), check, 1, s.House.ID));
            Assert.False(HuRmScene.Reload<HuCheck>(check.ID).IsCheck);
        }

        [Fact]
        public void StockCheckSettlesABatchCountedToZero()
        {
            HuStores batch = s.Store(3);
            HuStores empty = s.Store(0);
            HuStores right = s.Store(4);
            HuCheck check = NewCheck(new HuCheckDtl { InBatchId = batch.ID, ItemId = s.Item.ID, UnitId = s.Unit.ID, StcokNum = 3, CheckNum = 0, StockPrice = 2, RetailPrice = 3 },
                                     new HuCheckDtl { InBatchId = empty.ID, ItemId = s.Item.ID, UnitId = s.Unit.ID, StcokNum = 0, CheckNum = 0, StockPrice = 2, RetailPrice = 3 },
                                     new HuCheckDtl { InBatchId = right.ID, ItemId = s.Item.ID, UnitId = s.Unit.ID, StcokNum = 4, CheckNum = 4, StockPrice = 2, RetailPrice = 3 });

            storeCheck.HuAccountInventory(query.GetuspHuInventoriesDeatil(check.ID), check, 1, s.House.ID);

            HuStores settled = HuRmScene.Reload<HuStores>(batch.ID);
            Assert.Equal(0, settled.StockNum);
            Assert.True(settled.IsBalance);
            Assert.Equal(new[] { right.ID }, query.GetHouseItemStockInfo(s.House.ID).Select(t => t.InBatchId).ToArray()); // 实盘数等于账面数（4）的批次不结清，仍有库存可出
            Assert.True(HuRmScene.Reload<HuStores>(empty.ID).IsBalance); // 账面与实盘都为 0 的批次也结清，下次盘点不再列出
            HuCheckDtl line = HuRmScene.Db.GetList<HuCheckDtl>(t => t.BillId == check.ID && t.InBatchId == batch.ID).Single();
            Assert.Equal(new object[] { true, 3d, 0d }, new object[] { line.IsBalance, line.StcokNum, line.CheckNum }); // 盘点行标为结清，账面数 3、实盘数 0 不变
        }

        #endregion

        #region 批次次序与查询条件

        [Fact]
        public void OutboundBatchesComeEarliestExpiryFirst()
        {
            HuStores later = s.Store(s.House.ID, s.Item.ID, 5, DateTime.Today.AddYears(2));
            HuStores sooner = s.Store(s.House.ID, s.Item.ID, 5, DateTime.Today.AddYears(1));
            s.Store(s.House.ID, s.Item.ID, 0, DateTime.Today.AddMonths(1));
            s.Store(s.NewHouse(s.Location.ID).ID, s.Item.ID, 5, DateTime.Today.AddMonths(1)); // 别的库房的批次不列出
            HuStores settled = s.Store(s.House.ID, s.Item.ID, 5, DateTime.Today.AddMonths(2));
            settled.IsBalance = true;
            HuRmScene.Db.Update(settled);

            Assert.Equal(new[] { sooner.ID, later.ID }, query.GetHuOUTStoresInfoQry(s.House.ID, s.Item.ID).Select(t => t.ID).ToArray());
            HuOUTStoresInfoQry first = query.GetHuOUTStoresInfoQry(s.House.ID, s.Item.ID)[0];
            Assert.Equal(new[] { 10d, 15d }, new[] { first.TotalPrice, first.TotalRetail }); // 报损的批次表：进价金额 5 × 2、零售金额 5 × 3
        }

        [Fact]
        public void BillSearchLeavesOutTheEndTimeAndAnUnknownType()
        {
            DateTime at = DateTime.Today.AddHours(10);
            HuRmScene.Add(new HuOut { HouseId = s.House.ID, BillNo = HuRmScene.OldBillNo(), OperTime = at });
            var house = new KeyValuePair<int, int>(0, s.House.ID);

            Assert.Empty(query.SearchBillList(house, DateTime.Today, at, 2));
            Assert.Single(query.SearchBillList(house, at, at.AddSeconds(1), 2));
            Assert.Empty(query.SearchBillList(house, at.AddSeconds(1), at.AddHours(1), 2)); // 开始时间之前的单也不列出
            Assert.Null(query.SearchBillList(house, DateTime.Today, at.AddSeconds(1), 9));
        }

        [Fact]
        public void StockAlarmPreselectsOnlyLowItemsNotYetPlanned()
        {
            BsItem planned = s.NewItem();
            HuRmScene.Add(new BsItemDrug { ItemId = s.Item.ID, UnderlineKc = 10 });
            HuRmScene.Add(new BsItemDrug { ItemId = planned.ID, UnderlineKc = 10 });
            int planId = HuRmScene.Add(new HuStockReq { HouseId = s.House.ID, BillNo = HuRmScene.OldBillNo(), OperTime = DateTime.Now }).ID;
            HuRmScene.Add(new HuStockReqdtl { BillId = planId, ItemId = planned.ID, DrugNum = 10 });
            // 只列入了别的库房采购计划的低库存物品，本库房仍预先勾选
            BsItem plannedElsewhere = s.NewItem();
            HuRmScene.Add(new BsItemDrug { ItemId = plannedElsewhere.ID, UnderlineKc = 10 });
            BsHouse otherHouse = s.NewHouse(s.Location.ID);
            int otherPlanId = HuRmScene.Add(new HuStockReq { HouseId = otherHouse.ID, BillNo = HuRmScene.OldBillNo(), OperTime = DateTime.Now }).ID;
            HuRmScene.Add(new HuStockReqdtl { BillId = otherPlanId, ItemId = plannedElsewhere.ID, DrugNum = 10 });

            List<uspHuStoreUnderLineWarningQry> all = common.GetuspAllItemStoreUnderLineWarning(s.House.ID, common.GetQSBillDtlQry(s.House.ID));

            Assert.True(all.Single(t => t.ItemId == s.Item.ID).Selected);
            Assert.True(all.Single(t => t.ItemId == plannedElsewhere.ID).Selected);
            Assert.False(all.Single(t => t.ItemId == planned.ID).Selected);
        }

        [Fact]
        public void AnUnknownBuyPlanNumberGivesAnEmptyPlan()
        {
            HuStockReq plan = query.GetHuStockReqByBillNo(HuRmScene.Tag("none"));

            Assert.NotNull(plan);
            Assert.Equal(0, plan.ID);
        }

        #endregion
    }
}
