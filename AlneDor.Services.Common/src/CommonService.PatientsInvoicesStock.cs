using System;
using System.Collections.Generic;
using System.Linq;
using AlneDor.Model;
using AlneDor.Model.Custom;
using AlneDor.Model.EnumDefine;
using AlneDor.Utilities;

namespace AlneDor.Services.Common
{
    public partial class CommonService
    {
        #region 窗口操作功能
        /// <summary>
        /// 操作员在窗口上可用的功能
        /// </summary>
        /// <param name="menuId">窗口（菜单）编号</param>
        /// <param name="operId">操作员</param>
        public List<uspWindowOperFunctionQry> GetUspWindowOperFunction(int menuId, int operId)
        {
            return QueryEntity<uspWindowOperFunctionQry>(new { MenuId = menuId, OperId = operId });
        }
        #endregion

        #region 获取个人最大发票号
        /// <summary>
        /// 获取个人最大发票号：收费发票取收费发票表（OuInvoice），挂号发票取挂号发票表（OulInvoiceReg）
        /// </summary>
        public string GetPersonMaxInvoNo(GblInvTypeEnum invoiceType, GblInvTypeEnum invoiceTypeInit, int userId)
        {
            return GetPersonMaxInvoNo(ToInvType(invoiceType), ToInvType(invoiceTypeInit), userId);
        }

        private static EnumGblInvType ToInvType(GblInvTypeEnum invoiceType)
        {
            if (invoiceType == GblInvTypeEnum.Fee) return EnumGblInvType.inp;
            if (invoiceType == GblInvTypeEnum.RegFee) return EnumGblInvType.reg;
            return 0;
        }
        #endregion

        #region 病人缓存
        /// <summary>
        /// 科室在期间内建档的有效病人（ID 为 0 时不限病人）
        /// </summary>
        public List<BsPatientCache> GetAllPatientListCache(int ID, DateTime beginDate, DateTime endDate, int locationId)
        {
            DateTime endTime = endDate.Date.AddDays(1);
            var list = DataRepository.GetQueryable<BsPatient>()
                .Where(p => p.IsHide == false && p.IsActive && (ID == 0 || p.ID == ID) && p.LocationId == locationId
                    && p.OperTime >= beginDate && p.OperTime < endTime)
                .OrderByDescending(p => p.ID)
                .Select(p => new BsPatientCache
                {
                    ID = p.ID,
                    CardNo = p.CardNo,
                    Name = p.Name,
                    Sex = p.Sex,
                    BirthDate = p.BirthDate,
                    Mobile = p.Mobile,
                    Phone = p.Phone,
                    IdCardNo = p.IdCardNo,
                    IsHideIllness = p.IsHideIllness
                }).ToList();
            foreach (var item in list)
            {
                item.PyCode = PyWbHelper.SixBitPYCode(item.Name);
                item.WbCode = PyWbHelper.SixBitWBCode(item.Name);
                // 检索框的电话（检索与显示）：无手机时为电话
                if (string.IsNullOrWhiteSpace(item.Mobile))
                    item.Mobile = item.Phone;
            }
            return list;
        }
        #endregion

        #region 药房库存
        /// <summary>
        /// 科室的药房
        /// </summary>
        /// <param name="diagnDept">科室</param>
        public BsHouse GetHousInfoByDeptByDiagn(int diagnDept)
        {
            return Get<BsHouse>(t => t.LocationID == diagnDept && t.IsActive);
        }

        /// <summary>
        /// 从药房库存中扣减数量：依次扣有效期最早的可用批次
        /// </summary>
        /// <param name="storeId">指定的库存记录，null 时不限</param>
        /// <param name="itemId">药品</param>
        /// <param name="houseId">药房</param>
        /// <param name="quantity">数量</param>
        /// <param name="inBatchNo">批号，null 时不限</param>
        /// <param name="limitDate">有效期，null 时不限</param>
        /// <param name="stockPrice">扣减的第一个批次的成本价</param>
        /// <param name="station">0 扣足；-1 库存不足</param>
        public void UpdateStoreNum(int? storeId, int itemId, int houseId, double quantity, string inBatchNo, DateTime? limitDate, ref double stockPrice, out int station)
        {
            var query = DataRepository.GetQueryable<HuStores>().Where(t => t.ItemId == itemId && t.HouseId == houseId && t.StockNum > 0 && !t.FlagStop);
            if (storeId != null) query = query.Where(t => t.ID == storeId.Value);
            if (inBatchNo != null) query = query.Where(t => t.InBatchNo == inBatchNo);
            if (limitDate != null) query = query.Where(t => t.LimitDate == limitDate.Value);
            double remain = quantity;
            bool first = true;
            foreach (HuStores store in query.OrderBy(t => t.LimitDate).ThenBy(t => t.ID).ToList())
            {
                if (remain <= 0) break;
                if (first) stockPrice = store.StockPrice;
                first = false;
                double take = Math.Min(store.StockNum, remain);
                store.StockNum -= take;
                remain -= take;
                Update(store);
            }
            station = remain > 0 ? -1 : 0;
        }
        #endregion
    }
}
