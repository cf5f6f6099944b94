using System.Collections.Generic;
using System.Linq;
using AlneDor.Model;
using AlneDor.Model.Custom;

namespace AlneDor.Services.HuRmSystem
{
    /// <summary>
    /// 公共服务：库存下限预警与采购计划物品
    /// </summary>
    public partial class HuRmCommonServices
    {
        /// <summary>
        /// 库房中库存低于下限的物品（传入的是库房 ID）
        /// </summary>
        public List<uspHuStoreUnderLineWarningQry> GetuspHuStoreUnderLineWarning(int HospitalId)
        {
            return GetStoreUnderLine(HospitalId).FindAll(t => t.Status == 1);
        }

        /// <summary>
        /// 库房采购计划中已有的物品，ID 为物品 ID
        /// </summary>
        public List<RptQSBillInfoQry> GetQSBillDtlQry(int houseId)
        {
            var query = from d in DataRepository.GetQueryable<HuStockReqdtl>()
                        join r in DataRepository.GetQueryable<HuStockReq>() on d.BillId equals r.ID
                        where r.HouseId == houseId
                        select d.ItemId;
            return query.Distinct().ToList().Select(t => new RptQSBillInfoQry { ID = t }).ToList();
        }

        /// <summary>
        /// 全部库存物品的库存与上下限；低于下限的 Status 为 1，其中尚未列入采购计划（qsBillInfoQryList）的预先勾选
        /// </summary>
        public List<uspHuStoreUnderLineWarningQry> GetuspAllItemStoreUnderLineWarning(int HospitalId, List<RptQSBillInfoQry> qsBillInfoQryList)
        {
            List<uspHuStoreUnderLineWarningQry> list = GetStoreUnderLine(HospitalId);
            foreach (var item in list)
            {
                item.Selected = item.Status == 1 && (qsBillInfoQryList == null || !qsBillInfoQryList.Exists(t => t.ID == item.ItemId));
            }
            return list;
        }

        /// <summary>
        /// 有库存上下限设置的启用物品（库房所在诊所的与共用的），库存为库房中未结清批次数量之和
        /// </summary>
        private List<uspHuStoreUnderLineWarningQry> GetStoreUnderLine(int houseId)
        {
            int locationId = DataRepository.GetQueryable<BsHouse>().Where(h => h.ID == houseId).Select(h => h.LocationID).FirstOrDefault();
            var stocks = (from s in DataRepository.GetQueryable<HuStores>()
                          where s.HouseId == houseId && s.IsBalance == false && s.StockNum > 0
                          group s by s.ItemId into g
                          select new { ItemId = g.Key, StockNum = g.Sum(t => t.StockNum) }).ToList();
            var items = (from g in DataRepository.GetQueryable<BsItemDrug>()
                         join i in DataRepository.GetQueryable<BsItem>() on g.ItemId equals i.ID
                         from u in DataRepository.GetQueryable<BsUnit>().Where(u => u.ID == i.UnitDiagId).DefaultIfEmpty()
                         where i.IsActive == true && (i.LocationId == 0 || i.LocationId == locationId)
                         orderby i.Name
                         select new { g.ItemId, g.UnderlineKc, g.UperlineKc, i.Name, i.Spec, i.Memo, i.GroupMainId, i.IsOnlyForSys, i.UnitDiagId, UnitName = u.Name }).ToList();
            return items.Select(t =>
            {
                var stock = stocks.FirstOrDefault(s => s.ItemId == t.ItemId);
                double stockNum = stock == null ? 0 : stock.StockNum;
                double uperLine;
                double.TryParse(t.UperlineKc, out uperLine);
                return new uspHuStoreUnderLineWarningQry
                {
                    ID = t.ItemId,
                    ItemId = t.ItemId,
                    ItemName = t.Name,
                    Spec = t.Spec,
                    Memo = t.Memo,
                    GroupId = t.GroupMainId,
                    IsOnlyForSys = t.IsOnlyForSys,
                    UnitId = t.UnitDiagId,
                    UnitName = t.UnitName,
                    StockNum = stockNum,
                    UnderLineKc = t.UnderlineKc,
                    UperLineKc = uperLine,
                    Status = stockNum < t.UnderlineKc ? 1 : 0
                };
            }).ToList();
        }
    }
}
