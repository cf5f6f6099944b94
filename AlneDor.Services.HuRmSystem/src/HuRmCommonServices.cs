namespace AlneDor.Services.HuRmSystem
{
    #region 引用
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.SqlClient;
    using System.Globalization;
    using System.Linq;

    using AlneDor.Framework.Services;
    using AlneDor.IServices.HuRmSystem;
    using AlneDor.Model.Custom;
    using AlneDor.Model;
    
    #endregion

    /// <summary>
    /// 公共服务
    /// </summary>
    public partial class HuRmCommonServices:DBServiceBase,IServicesHuRmCommon
    {
        public double GetHuStockNum(int itemID)
        {
            // Only unsettled rows with positive stock count, so zero or negative balances never
            // lower the total. With no matching row the sum is 0.
            var stores = DataRepository.GetQueryable<HuStores>();
            var result = from store in stores
                         where store.ItemId==itemID
                         && store.IsBalance == false
                         && store.StockNum > 0
                         select store.StockNum;

            return result.Sum();
        }

        public double GetHuStockNum(int itemID,int houseID)
        {
            var stores = DataRepository.GetQueryable<HuStores>();
            var result = from store in stores
                         where store.HouseId == houseID
                         &&store.ItemId == itemID
                         && store.IsBalance == false
                         && store.StockNum > 0
                         select store.StockNum;

            return result.Sum();
        }

        public string HuInAndOutQryByStartDTimeAndEndTime(DateTime StartTime, DateTime EndTime,int HouseId)
        {
            // The dates are formatted as invariant 'yyyy-MM-dd HH:mm:ss' text, matching the
            // 'YYYY-MM-DD HH24:MI:SS' mask for to_date to parse them. Both bounds are
            // exclusive, so records signed exactly at StartTime or EndTime are left out.
            return string.Format("SignTime > to_date('{0}','YYYY-MM-DD HH24:MI:SS') And SignTime < to_date('{1}','YYYY-MM-DD HH24:MI:SS')  And HouseId={2}",
                StartTime.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture), EndTime.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture), HouseId);
        }
        public string RmInAndOutQryByStartDTimeAndEndTime(DateTime StartTime, DateTime EndTime, int RoomId)
        {
            // Same filter as the store version but keyed on RoomId; the same date text and
            // exclusive-bound rules apply.
            return string.Format("SignTime > to_date('{0}','YYYY-MM-DD HH24:MI:SS') And SignTime < to_date('{1}','YYYY-MM-DD HH24:MI:SS')  And RoomId={2}",
                StartTime.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture), EndTime.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture), RoomId);
        }
        /// <summary>
        /// 获取所有收费项目
        /// </summary>
        /// <param name="feeMzId">门/急诊挂号费项目,0时,查全部.如需过滤掉挂号费用，传入门/急诊挂号费项目</param>
        public List<BsItem> GetItems(int feeMzId, int locationId)
        {
            // Only active items flagged IsOnlyForSys are listed, copied into new BsItem objects
            // holding just these fields.
            var query = from bsitem in DataRepository.GetQueryable<BsItem>()
                        where bsitem.IsActive==true && bsitem.IsOnlyForSys == true
                            && (locationId == 0 || bsitem.LocationId == 0 || bsitem.LocationId == locationId)
                        select new BsItem
                        {
                            ID = bsitem.ID,
                            Name = bsitem.Name,
                            Code = bsitem.Code,
                            GroupMainId = bsitem.GroupMainId,
                            PriceDiag = bsitem.PriceDiag,
                            UnitDiagId = bsitem.UnitDiagId,
                            Memo=bsitem.Memo,
                            FeeMzId = bsitem.FeeMzId,
                            WbCode = bsitem.WbCode,
                            PyCode = bsitem.PyCode,
                            IsActive = bsitem.IsActive,
                            Spec = bsitem.Spec,
                        };

            // A zero feeMzId means no category filter; any other value drops items whose
            // FeeMzId equals it, so the caller passes the registration-fee category to leave it out.
            if (feeMzId != 0)
                return query.Where(t => t.FeeMzId != feeMzId).ToList();
            else
                return query.ToList();
        }
    }
}
