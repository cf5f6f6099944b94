using System;
using System.Collections.Generic;
using System.Linq;
using AlneDor.Model;
using AlneDor.Model.Custom;
using Proxy_AlneDor.IServices.Common;
using Xunit;

namespace AlneDor.Tests.HuRm
{
    /// <summary>
    /// 药房库存（药房库存界面 DCWarehouses 与药房日志）：经代理与桥，按库存查询界面拼的条件调用公共查询
    /// </summary>
    [Collection("Bridge")]
    public class HuRmPharmacyStockTests
    {
        readonly ProxyFor_ICommonServices find = new ProxyFor_ICommonServices();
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
            HuStores batch = s.Store(10);
            Rmstores held = RoomStore(room, batch, 4);
            RoomStore(room, batch, 0);
            string where = string.Format("RoomId = {0} AND IsOnlyForSys = 1", room);

            uspHustoresTotalQry total = find.Find<uspHustoresTotalQry>("uspRmstoresTotal", where, "").Single();
            List<uspHustoresDtailQry> details = find.Find<uspHustoresDtailQry>("uspRmstoresDtail", where + " and ItemId=" + s.Item.ID + " and StockNum>0", "ID");

            Assert.Equal(s.Item.Code, total.ItemCode);
            Assert.Equal(4, total.StockNumSum);
            Assert.Equal(12, total.TotalRetail);
            Assert.Equal(held.ID, details.Single().ID);
            Assert.Equal(8, details.Single().PriceTotal);
        }

        [Fact]
        public void WarehousesCountOnlyTheChosenRoom()
        {
            HuStores batch = s.Store(10);
            RoomStore(s.Location.ID, batch, 4);
            RoomStore(s.Location.ID + 100000, batch, 6);

            uspHustoresTotalQry total = find.Find<uspHustoresTotalQry>("uspRmstoresTotal", string.Format("RoomId = {0} AND IsOnlyForSys = 1 AND ItemCode = '{1}'", s.Location.ID, s.Item.Code), "").Single();

            Assert.Equal(4, total.StockNumSum);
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
        }
    }
}
