using System;
using System.Collections.Generic;
using System.Linq;
using AlneDor.Model;
using AlneDor.Model.Custom;
using AlneDor.Model.EnumDefine;
using Proxy_AlneDor.IBusiness.HuRmSystem;
using Proxy_AlneDor.IServices.Common;
using Xunit;

namespace AlneDor.Tests.HuRm
{
    /// <summary>
    /// 药房库存（药房库存界面 DCWarehouses 与药房日志）：经代理与桥，按库存查询界面拼的条件调用公共查询；
    /// 药房单据审核（RmAuthorizeBill）改动药房库存
    /// </summary>
    [Collection("Bridge")]
    public class HuRmPharmacyStockTests
    {
        readonly ProxyFor_ICommonServices find = new ProxyFor_ICommonServices();
        readonly ProxyFor_IHuRmBillHelper helper = new ProxyFor_IHuRmBillHelper();
        readonly HuRmScene s = new HuRmScene();

        /// <summary>
        /// 药房中一个库存批次，来自库房批次 batch（进价 2，零售价 3）
        /// </summary>
        Rmstores RoomStore(int roomId, HuStores batch, double stockNum)
        {
            return HuRmScene.Add(new Rmstores
            {
                RoomId = roomId,
                ItemId = batch.ItemId,
                InBatchId = batch.ID,
                CompId = batch.CompId,
                UnitId = batch.UnitId,
                StockNum = stockNum,
                StockPrice = 2,
                RetailPrice = 3,
                ProduceDate = DateTime.Today,
                LimitDate = DateTime.Today.AddYears(1)
            });
        }

        [Fact]
        public void WarehousesListTheRoomStockByItemWithItsBatches()
        {
            int room = s.Location.ID;
            // 另一物品有药品信息（库存下限 2、上限 50）：汇总行带上下限；没有药品信息的物品照样列出
            BsItem limited = s.NewItem();
            HuRmScene.Add(new BsItemDrug { ItemId = limited.ID, UnderlineKc = 2, UperlineKc = "50" });
            HuStores limitedBatch = s.Store(s.House.ID, limited.ID, 1, DateTime.Today.AddYears(1));
            HuStores batch = s.Store(s.House.ID, s.Item.ID, 10, DateTime.Today.AddYears(2));
            HuRmScene.Db.Update<HuStores>(new { PNo = "P02" }, t => t.ID == batch.ID); // 批号取自药房库存来源的库房批次，有效期为药房库存自己的
            Rmstores held = RoomStore(room, batch, 4);
            RoomStore(room, batch, 0);
            RoomStore(room, limitedBatch, 1);
            string where = string.Format("RoomId = {0} AND IsOnlyForSys = 1", room);

            List<uspHustoresTotalQry> totals = find.Find<uspHustoresTotalQry>("uspRmstoresTotal", where, "");
            uspHustoresTotalQry total = totals.Single(t => t.ItemCode == s.Item.Code);
            uspHustoresTotalQry withLimits = totals.Single(t => t.ItemCode == limited.Code);
            List<uspHustoresDtailQry> details = find.Find<uspHustoresDtailQry>("uspRmstoresDtail", where + " and ItemId=" + s.Item.ID + " and StockNum>0", "ID");

            Assert.Equal(s.Item.Code, total.ItemCode);
            Assert.Equal(4, total.StockNumSum);
            Assert.Equal(new[] { 8d, 12d }, new[] { total.TotalPrice, total.TotalRetail });
            Assert.Equal(held.ID, details.Single().ID);
            Assert.Equal(8, details.Single().PriceTotal);
            Assert.Equal(12, details.Single().RetailTotal);
            Assert.Equal(new object[] { "P02", held.LimitDate }, new object[] { details[0].PNo, details[0].LimitDate });
            Assert.Equal(new[] { 2d, 50d }, new[] { withLimits.UnderLineKc, withLimits.UperLineKc });
        }

        [Fact]
        public void RoomLogListsTheRoomMovementsOfThePeriod()
        {
            Rmstores store = RoomStore(s.Location.ID, s.Store(10), 4);
            HuRmScene.Add(new RmStoreLog { RoomId = s.Location.ID, ItemId = s.Item.ID, InBatchId = store.ID, HappenNum = 4, LsActType = 3, HappenTime = DateTime.Now });
            HuRmScene.Add(new RmStoreLog { RoomId = s.Location.ID, ItemId = s.Item.ID, InBatchId = store.ID, HappenNum = 1, LsActType = 3, HappenTime = DateTime.Today.AddDays(-10) });
            string where = string.Format("RoomId = {0} AND HappenTime >= to_date('{1}','YYYY-MM-DD HH24:MI:SS') AND PNo = 'P01'", s.Location.ID, DateTime.Today);

            uspHuStoreLogQry log = find.Find<uspHuStoreLogQry>("usprmstorelogdynamic", where, "").Single();

            Assert.True(log.HappenTime > DateTime.Today);
            Assert.Equal(s.Item.Code, log.ItemCode);
            Assert.Equal(4, log.HappenNum);
        }
    

        [Fact]
        public void PharmacyAuditPutsTheIssuedBatchIntoTheRoomAndTakesItOut()
        {
            HuStores batch = s.Store(10);
            HuOut bill = HuRmScene.Add(new HuOut { HouseId = s.House.ID, RoomId = s.Location.ID, BillNo = HuRmScene.OldBillNo(), OperTime = DateTime.Now });
            List<HuOutDtl> issued = new List<HuOutDtl> { new HuOutDtl { BillId = bill.ID, InBatchId = batch.ID, ItemId = s.Item.ID, UnitId = s.Unit.ID, DrugNum = 4, StockPrice = 2, RetailPrice = 3 } };

            Assert.Equal(1, helper.RmAuthorizeBill(bill, issued, HuRmBillTypeCodeEnum.HuOut, default(EnumRmActType), false, string.Empty));
            Rmstores room = HuRmScene.Db.GetList<Rmstores>(t => t.InBatchId == batch.ID).Single();
            Assert.Equal(s.Location.ID, room.RoomId);
            Assert.Equal(4, room.StockNum);
            Assert.Equal(batch.LimitDate, room.LimitDate);
            Assert.True(HuRmScene.Reload<HuOut>(bill.ID).IsSign);

            List<HuOutDtl> used = new List<HuOutDtl> { new HuOutDtl { InBatchId = room.ID, ItemId = s.Item.ID, DrugNum = 3 } };
            Assert.Equal(1, helper.RmAuthorizeBill(bill, used, HuRmBillTypeCodeEnum.HuOut, default(EnumRmActType), true, string.Empty));
            Assert.Equal(1, HuRmScene.Reload<Rmstores>(room.ID).StockNum);
            Assert.Equal(new[] { 4.0, -3.0 }, HuRmScene.Db.GetList<RmStoreLog>(t => t.InBatchId == room.ID).OrderBy(t => t.ID).Select(t => t.HappenNum).ToArray());
        }

        [Fact]
        public void PharmacyAuditRefusesToTakeMoreThanTheRoomBatchHolds()
        {
            Rmstores room = RoomStore(s.Location.ID, s.Store(10), 4);
            HuOut bill = HuRmScene.Add(new HuOut { HouseId = s.House.ID, RoomId = s.Location.ID, BillNo = HuRmScene.OldBillNo(), OperTime = DateTime.Now });
            List<HuOutDtl> used = new List<HuOutDtl> { new HuOutDtl { InBatchId = room.ID, ItemId = s.Item.ID, DrugNum = 5 } };

            Assert.Equal(-1000, helper.RmAuthorizeBill(bill, used, HuRmBillTypeCodeEnum.HuOut, default(EnumRmActType), true, string.Empty));
            Assert.Equal(4, HuRmScene.Reload<Rmstores>(room.ID).StockNum);
            Assert.False(HuRmScene.Reload<HuOut>(bill.ID).IsSign);
        }
    }
}
