using System;
using System.Collections.Generic;
using System.Linq;
using AlneDor.Framework.Services;
using AlneDor.Model;

namespace AlneDor.Tests.HuRm
{
    /// <summary>
    /// 药库测试的基础数据：每个测试自建科室、库房、单位、物品与供应商，库存批次按需加入
    /// </summary>
    public class HuRmScene
    {
        public static readonly DBServiceBase Db = new DBServiceBase(AppSettings.ConfigDB_Key);

        public BsLocation Location { get; private set; }
        public BsHouse House { get; private set; }
        public BsUnit Unit { get; private set; }
        public BsItem Item { get; private set; }
        public BsCompany Company { get; private set; }

        public HuRmScene()
        {
            Location = Add(new BsLocation { Code = Tag("L"), Name = Tag("测试科室"), IsActive = true });
            House = NewHouse(Location.ID);
            Unit = Add(new BsUnit { Name = "盒", IsActive = true });
            Item = NewItem();
            Company = Add(new BsCompany { Name = Tag("测试供应商"), IsActive = true });
        }

        public static string Tag(string head)
        {
            return head + Guid.NewGuid().ToString("N").Substring(0, 8);
        }

        /// <summary>
        /// 直接写入的单据用的单号：合单号格式（末 9 位为年份与流水），排在最前且年份已过，不影响新单号的生成
        /// </summary>
        public static string OldBillNo()
        {
            return Tag("0") + "190000001";
        }

        public static T Add<T>(T entity) where T : BaseModel
        {
            entity.ID = Db.Add(entity);
            return entity;
        }

        public BsHouse NewHouse(int locationId)
        {
            return Add(new BsHouse { Code = Tag("T"), Name = Tag("测试库房"), IsActive = true, LocationID = locationId });
        }

        public BsItem NewItem()
        {
            return Add(new BsItem { Code = Tag("I"), Name = Tag("测试物品"), Spec = "10只", IsActive = true, IsOnlyForSys = true, UnitDiagId = Unit.ID });
        }

        /// <summary>
        /// 库房中一个库存批次（进价 2，零售价 3）
        /// </summary>
        public HuStores Store(int houseId, int itemId, double stockNum, DateTime limitDate)
        {
            return Add(new HuStores
            {
                HouseId = houseId,
                ItemId = itemId,
                UnitId = Unit.ID,
                CompId = Company.ID,
                InBatchNo = Tag("B"),
                PNo = "P01",
                InstoreNum = stockNum,
                StockNum = stockNum,
                StockPrice = 2,
                RetailPrice = 3,
                LimitDate = limitDate,
                ProduceDate = DateTime.Today,
                StoreDate = DateTime.Now
            });
        }

        public HuStores Store(double stockNum)
        {
            return Store(House.ID, Item.ID, stockNum, DateTime.Today.AddYears(1));
        }

        public static T Reload<T>(int id) where T : BaseModel, new()
        {
            return Db.GetModelByID<T>(id);
        }

        public static List<HuStoreLog> Logs(string billNo)
        {
            return Db.GetList<HuStoreLog>(t => t.BillNo == billNo).OrderBy(t => t.ID).ToList();
        }
    }
}
