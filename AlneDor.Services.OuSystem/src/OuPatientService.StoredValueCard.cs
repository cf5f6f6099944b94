using System;
using System.Collections.Generic;
using AlneDor.IBusiness.OuSystem;
using AlneDor.IServices.OuSystem;
using AlneDor.Model;
using AlneDor.Services.Common;
using AlneDor.Model.Parameter;
using AlneDor.IServices.Common;
using AlneDor.EmitService;
using System.Linq;
using AlneDor.Framework.Services;

namespace AlneDor.Services.OuSystem
{
    /// <summary>
    /// 门诊病人Service
    /// </summary>
    public partial class OuPatientService : IServicesOuPatient
    {
        private static DBServiceBase db = new DBServiceBase();

        #region 储值卡挂号相关
        /// <summary>
        /// Lists the billable items bound to stored-value card vccId. Callers always get a list,
        /// never null.
        /// </summary>
        public List<VipReckoningCharge> GetVipReckoningChargeListByVccID(int vccId)
        {
            var bsItems = db.DataRepository.GetQueryable<BsItem>();
            var vipChargeItems = db.DataRepository.GetQueryable<VipChargeItem>();
            // Inner join, so card items whose ItemId has no matching BsItem row are dropped,
            // as are inactive items and other cards' items.
            var vipChargeItemsIQueryable = vipChargeItems.Join(bsItems, vipitem => vipitem.ItemId, item => item.ID, (vipitem, item) => new
            {
                vipitem = vipitem,
                item = item
            }).Where(h => h.item.IsActive && h.vipitem.VccID == vccId)
             .OrderByDescending(h => h.vipitem.ID)
             .Select(h => new VipReckoningCharge
             {
                 ItemId = h.item.ID,
                 ItemName = h.item.Name,
                 Price = h.item.PriceDiag,
                 TotalCount = h.vipitem.TotalCount,
                 ConsumeCount = 0,
                 CurrentAddCount = h.vipitem.TotalCount,
                 IsDiscount = h.vipitem.IsDiscount,
                 DiscountPrice = h.vipitem.DiscountPrice
             });


            // The query, newest card item first, runs against the repository here. It gives an
            // empty list, never null, when the card has no items, and any failure is passed on
            // to the caller. The items keep ID 0, as they are not yet reckoning rows of a card.
            return vipChargeItemsIQueryable.ToList();
        }
        #endregion
    }
}
