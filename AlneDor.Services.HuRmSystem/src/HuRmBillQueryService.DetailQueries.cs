using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using AlneDor.Model;
using AlneDor.Model.Custom;

namespace AlneDor.Services.HuRmSystem
{
    /// <summary>
    /// 医材单据查询服务：各单据明细、报表行与库存批次查询
    /// </summary>
    public partial class HuRmBillQueryService
    {
        #region 单据明细

        /// <summary>
        /// 入库单明细
        /// </summary>
        public List<RKBillInfoQry> GetRKBillInfoQry(int BillId)
        {
            var query = from d in DataRepository.GetQueryable<HuStockDtl>()
                        join i in DataRepository.GetQueryable<BsItem>() on d.ItemId equals i.ID
                        from u in DataRepository.GetQueryable<BsUnit>().Where(u => u.ID == d.UnitId).DefaultIfEmpty()
                        from m in DataRepository.GetQueryable<BsManufacturer>().Where(m => m.ID == d.ManuId).DefaultIfEmpty()
                        where d.BillId == BillId
                        orderby d.ID
                        select new RKBillInfoQry
                        {
                            ID = d.ID,
                            BarCode = d.BarCode,
                            InBatchNo = d.InBatchNo,
                            ItemCode = i.Code,
                            ItemId = d.ItemId,
                            ItemName = i.Name,
                            LimitDate = d.LimitDate,
                            ManufactureryName = m.Name,
                            ManuId = d.ManuId,
                            PNo = d.PNo,
                            ProduceDate = d.ProduceDate,
                            Spec = i.Spec,
                            TMonth = i.TermMonth,
                            TYear = i.TermYear,
                            UnitId = d.UnitId,
                            UnitName = u.Name,
                            DrugNum = d.DrugNum,
                            RetailPrice = d.RetailPrice,
                            StockPrice = d.StockPrice,
                            TotalPrice = d.DrugNum * d.StockPrice,
                            TotalRetail = d.DrugNum * d.RetailPrice
                        };
            return query.ToList();
        }

        /// <summary>
        /// 出库单明细（批次信息取自库存）
        /// </summary>
        public List<CKBillInfoQry> GetCKBillInfoQry(int BillId)
        {
            var query = from d in DataRepository.GetQueryable<HuOutDtl>()
                        join i in DataRepository.GetQueryable<BsItem>() on d.ItemId equals i.ID
                        from s in DataRepository.GetQueryable<HuStores>().Where(s => s.ID == d.InBatchId).DefaultIfEmpty()
                        from u in DataRepository.GetQueryable<BsUnit>().Where(u => u.ID == d.UnitId).DefaultIfEmpty()
                        from m in DataRepository.GetQueryable<BsManufacturer>().Where(m => m.ID == s.MANUID).DefaultIfEmpty()
                        where d.BillId == BillId
                        orderby d.ID
                        select new CKBillInfoQry
                        {
                            ID = d.ID,
                            DrugNum = d.DrugNum,
                            InBatchId = d.InBatchId,
                            InBatchNo = s.InBatchNo,
                            ItemCode = i.Code,
                            ItemId = d.ItemId,
                            ItemName = i.Name,
                            LimitDate = s.LimitDate,
                            ManufactureryName = m.Name,
                            PNo = s.PNo,
                            RetailPrice = d.RetailPrice,
                            Spec = i.Spec,
                            StockNum = s.StockNum,
                            StockPrice = d.StockPrice,
                            TotalPrice = d.DrugNum * d.StockPrice,
                            TotalRetail = d.DrugNum * d.RetailPrice,
                            UnitId = d.UnitId,
                            UnitName = u.Name
                        };
            return query.ToList();
        }

        /// <summary>
        /// 退货单明细
        /// </summary>
        public List<THBillInfoQry> GetTHBillInfoQry(int ID)
        {
            var query = from d in DataRepository.GetQueryable<HuBackDtl>()
                        join i in DataRepository.GetQueryable<BsItem>() on d.ItemId equals i.ID
                        from s in DataRepository.GetQueryable<HuStores>().Where(s => s.ID == d.InBatchId).DefaultIfEmpty()
                        from u in DataRepository.GetQueryable<BsUnit>().Where(u => u.ID == d.UnitId).DefaultIfEmpty()
                        from m in DataRepository.GetQueryable<BsManufacturer>().Where(m => m.ID == s.MANUID).DefaultIfEmpty()
                        where d.BillId == ID
                        orderby d.ID
                        select new { d, i.Code, i.Name, i.Spec, s.InBatchNo, s.PNo, s.StockNum, UnitName = u.Name, ManuName = m.Name };
            return query.ToList().Select(t => new THBillInfoQry
            {
                ID = t.d.ID,
                InBatchId = t.d.InBatchId,
                InBatchNo = t.InBatchNo,
                IsMargin = t.d.IsMargin,
                ItemCode = t.Code,
                ItemId = t.d.ItemId,
                ItemName = t.Name,
                ManufactureryName = t.ManuName,
                Memo = t.d.Memo,
                PNo = t.PNo,
                Spec = t.Spec,
                UnitId = t.d.UnitId,
                UnitName = t.UnitName,
                VoucherNo = t.d.VoucherNo,
                DrugNum = t.d.DrugNum,
                RetailPrice = t.d.RetailPrice,
                StockNum = t.StockNum,
                StockPrice = t.d.StockPrice,
                TotalPrice = t.d.DrugNum * t.d.StockPrice,
                TotalRetail = t.d.DrugNum * t.d.RetailPrice
            }).ToList();
        }

        /// <summary>
        /// 报损单明细
        /// </summary>
        public List<BSBillInfoQry> GetBSBillInfoQry(int ID)
        {
            var query = from d in DataRepository.GetQueryable<HuLoseDtl>()
                        join i in DataRepository.GetQueryable<BsItem>() on d.ItemId equals i.ID
                        from s in DataRepository.GetQueryable<HuStores>().Where(s => s.ID == d.InBatchId).DefaultIfEmpty()
                        from u in DataRepository.GetQueryable<BsUnit>().Where(u => u.ID == d.UnitId).DefaultIfEmpty()
                        from m in DataRepository.GetQueryable<BsManufacturer>().Where(m => m.ID == s.MANUID).DefaultIfEmpty()
                        where d.BillId == ID
                        orderby d.ID
                        select new BSBillInfoQry
                        {
                            ID = d.ID,
                            DrugNum = d.DrugNum,
                            InBatchId = d.InBatchId,
                            ItemCode = i.Code,
                            ItemId = d.ItemId,
                            ItemName = i.Name,
                            ManufactureryName = m.Name,
                            PNo = s.PNo,
                            Reason = d.Reason,
                            RetailPrice = d.RetailPrice,
                            Spec = i.Spec,
                            StockPrice = d.StockPrice,
                            TotalPrice = d.DrugNum * d.StockPrice,
                            TotalRetail = d.DrugNum * d.RetailPrice,
                            UnitId = d.UnitId,
                            UnitName = u.Name
                        };
            return query.ToList();
        }

        /// <summary>
        /// 采购计划（请领）单明细，附物品的库存上下限
        /// </summary>
        public List<QSBillInfoQry> GetQSBillInfoQry(int BillId)
        {
            var query = from d in DataRepository.GetQueryable<HuStockReqdtl>()
                        join i in DataRepository.GetQueryable<BsItem>() on d.ItemId equals i.ID
                        from u in DataRepository.GetQueryable<BsUnit>().Where(u => u.ID == d.UnitId).DefaultIfEmpty()
                        from m in DataRepository.GetQueryable<BsManufacturer>().Where(m => m.ID == d.ManuId).DefaultIfEmpty()
                        from g in DataRepository.GetQueryable<BsItemDrug>().Where(g => g.ItemId == d.ItemId).DefaultIfEmpty()
                        where d.BillId == BillId
                        orderby d.ID
                        select new { d, i.Code, i.Name, i.Spec, UnitName = u.Name, ManuName = m.Name, g.UnderlineKc, g.UperlineKc };
            return query.ToList().Select(t => new QSBillInfoQry
            {
                ID = t.d.ID,
                ItemCode = t.Code,
                ItemId = t.d.ItemId,
                ItemName = t.Name,
                ManufactureryName = t.ManuName,
                ManuId = t.d.ManuId,
                Spec = t.Spec,
                UnderLineKc = t.UnderlineKc.ToString(),
                UnitId = t.d.UnitId,
                UnitName = t.UnitName,
                UperLineKc = t.UperlineKc,
                DrugNum = t.d.DrugNum,
                RetailPrice = t.d.RetailPrice,
                StockPrice = t.d.StockPrice,
                TotalPrice = t.d.DrugNum * t.d.StockPrice,
                TotalRetail = t.d.DrugNum * t.d.RetailPrice
            }).ToList();
        }

        /// <summary>
        /// 领用申请单明细
        /// </summary>
        public List<FQBillInfoQry> GetFQBillInfoQry(int Billid)
        {
            var query = from d in DataRepository.GetQueryable<RmAppDrugDtl>()
                        join i in DataRepository.GetQueryable<BsItem>() on d.ItemId equals i.ID
                        from u in DataRepository.GetQueryable<BsUnit>().Where(u => u.ID == d.UnitId).DefaultIfEmpty()
                        where d.BillId == Billid
                        orderby d.ID
                        select new FQBillInfoQry
                        {
                            ID = d.ID,
                            DrugNum = d.DrugNum,
                            ItemCode = i.Code,
                            ItemId = d.ItemId,
                            ItemName = i.Name,
                            RetailPrice = d.RetailPrice,
                            Spec = i.Spec,
                            UnitId = d.UnitId,
                            UnitName = u.Name
                        };
            return query.ToList();
        }

        /// <summary>
        /// 领用退库单明细
        /// </summary>
        public List<TKBillInfoQry> GetTKBillInfoQry(int billId)
        {
            var query = from d in DataRepository.GetQueryable<RmApplbackDtl>()
                        join i in DataRepository.GetQueryable<BsItem>() on d.ItemId equals i.ID
                        from s in DataRepository.GetQueryable<HuStores>().Where(s => s.ID == d.InBatchId).DefaultIfEmpty()
                        from u in DataRepository.GetQueryable<BsUnit>().Where(u => u.ID == d.UnitId).DefaultIfEmpty()
                        where d.BillId == billId
                        orderby d.ID
                        select new TKBillInfoQry
                        {
                            ID = d.ID,
                            InBatchId = d.InBatchId,
                            PNo = s.PNo,
                            ItemCode = i.Code,
                            ItemId = d.ItemId,
                            ItemName = i.Name,
                            Spec = i.Spec,
                            UnitId = d.UnitId,
                            UnitName = u.Name,
                            DrugNum = d.DrugNum,
                            RetailPrice = d.RetailPrice,
                            StockPrice = d.StockPrice,
                            TotalPrice = d.DrugNum * d.StockPrice,
                            TotalRetail = d.DrugNum * d.RetailPrice
                        };
            return query.ToList();
        }

        /// <summary>
        /// 其它出库单明细
        /// </summary>
        public List<SLBillInfoQry> GetSLBillInfoQry(int ID)
        {
            return GetDtlRowIds<HuOtherOutDtl, SLBillInfoQry>(d => d.BillId == ID);
        }

        /// <summary>
        /// 其它入库单明细
        /// </summary>
        public List<OTBillInfoQry> GetOTBillInfoQry(int ID)
        {
            var query = from d in DataRepository.GetQueryable<HuOtherInDtl>()
                        join i in DataRepository.GetQueryable<BsItem>() on d.ItemId equals i.ID
                        from u in DataRepository.GetQueryable<BsUnit>().Where(u => u.ID == d.UnitId).DefaultIfEmpty()
                        where d.BillId == ID
                        orderby d.ID
                        select new OTBillInfoQry
                        {
                            ID = d.ID,
                            InBatchNo = d.InBatchNo,
                            ItemId = d.ItemId,
                            ItemName = i.Name,
                            Spec = i.Spec,
                            UnitId = d.UnitId,
                            UnitName = u.Name,
                            DrugNum = d.DrugNum,
                            StockPrice = d.StockPrice,
                            RetailPrice = d.RetailPrice,
                            ProduceDate = d.ProduceDate,
                            LimitDate = d.LimitDate
                        };
            return query.ToList();
        }

        /// <summary>
        /// 盘点单明细：账面数、实盘数、盈亏数与金额
        /// </summary>
        public List<uspHuInventoriesDeatilQry> GetuspHuInventoriesDeatil(int BillId)
        {
            var query = from d in DataRepository.GetQueryable<HuCheckDtl>()
                        join i in DataRepository.GetQueryable<BsItem>() on d.ItemId equals i.ID
                        from u in DataRepository.GetQueryable<BsUnit>().Where(u => u.ID == d.UnitId).DefaultIfEmpty()
                        from b in DataRepository.GetQueryable<HuStores>().Where(b => b.ID == d.InBatchId).DefaultIfEmpty()
                        where d.BillId == BillId
                        orderby d.ID
                        select new { d, i.GroupMainId, i.IsOnlyForSys, ItemName = i.Name, i.Spec, UnitName = u.Name, b.PNo };
            return query.ToList().Select(t =>
            {
                int stcokNum = (int)t.d.StcokNum;
                int checkNum = (int)t.d.CheckNum;
                int pkNum = checkNum - stcokNum;
                return new uspHuInventoriesDeatilQry
                {
                    ID = t.d.ID,
                    BillId = t.d.BillId,
                    InBatchId = t.d.InBatchId,
                    ItemId = t.d.ItemId,
                    UnitId = t.d.UnitId,
                    GroupId = t.GroupMainId,
                    IsOnlyForSys = t.IsOnlyForSys,
                    ItemName = t.ItemName,
                    Spec = t.Spec,
                    UnitName = t.UnitName,
                    PNo = t.PNo,
                    StcokNum = stcokNum,
                    StcokNumDeep = stcokNum,
                    CheckNum = checkNum,
                    PkNum = pkNum,
                    BalanceNum = pkNum,
                    State = pkNum > 0 ? "盘盈" : pkNum == 0 ? "正常" : "盘亏",
                    RetailPrice = t.d.RetailPrice,
                    StockPrice = t.d.StockPrice,
                    RetailPriceCheck = checkNum * t.d.RetailPrice,
                    StockPriceCheck = checkNum * t.d.StockPrice
                };
            }).ToList();
        }

        #endregion

        #region 报表行

        /// <summary>
        /// 采购计划单报表
        /// </summary>
        public List<RptQSBillInfoQry> GetRptQSBillInfoQry(int BillId)
        {
            return GetDtlRowIds<HuStockReqdtl, RptQSBillInfoQry>(d => d.BillId == BillId);
        }

        /// <summary>
        /// 入库单报表
        /// </summary>
        public List<RptRKBillInfoQry> GetRptRKBillInfoQry(int BillId)
        {
            return GetDtlRowIds<HuStockDtl, RptRKBillInfoQry>(d => d.BillId == BillId);
        }

        /// <summary>
        /// 出库单报表
        /// </summary>
        public List<RptCKBillInfoQry> GetRptCKBillInfoQry(int Billid)
        {
            return GetDtlRowIds<HuOutDtl, RptCKBillInfoQry>(d => d.BillId == Billid);
        }

        /// <summary>
        /// 调拨单报表（调拨单即出库单）
        /// </summary>
        public List<RptCKBillInfoQry> GetRptDBBillInfoQry(int Billid)
        {
            return GetRptCKBillInfoQry(Billid);
        }

        /// <summary>
        /// 领用申请单报表
        /// </summary>
        public List<RptFQBillInfoQry> GetRptFQBillInfo(int Billid)
        {
            return GetDtlRowIds<RmAppDrugDtl, RptFQBillInfoQry>(d => d.BillId == Billid);
        }

        /// <summary>
        /// 领用退库单报表
        /// </summary>
        public List<RptTKBillInfoQry> GetRptTKBillInfo(int billId)
        {
            return GetDtlRowIds<RmApplbackDtl, RptTKBillInfoQry>(d => d.BillId == billId);
        }

        /// <summary>
        /// 退货单报表
        /// </summary>
        public List<RptTHBillInfoQry> GetRptTHBillInfoQry(int billId)
        {
            return GetDtlRowIds<HuBackDtl, RptTHBillInfoQry>(d => d.BillId == billId);
        }

        /// <summary>
        /// 报损单报表
        /// </summary>
        public List<RptBSBillInfoQry> GetRptBSBillInfoQry(int billId)
        {
            return GetDtlRowIds<HuLoseDtl, RptBSBillInfoQry>(d => d.BillId == billId);
        }

        /// <summary>
        /// 盘点单报表
        /// </summary>
        public List<RptHuInventoriesDeatilQry> GetRptHuInventoriesDeatil(int CheckId)
        {
            return GetDtlRowIds<HuCheckDtl, RptHuInventoriesDeatilQry>(d => d.BillId == CheckId);
        }

        /// <summary>
        /// 某单据的明细行（按 ID 排序），只带回行 ID
        /// </summary>
        private List<TRow> GetDtlRowIds<TDtl, TRow>(Expression<Func<TDtl, bool>> ofBill)
            where TDtl : BaseModel where TRow : BaseModel, new()
        {
            return DataRepository.GetQueryable<TDtl>().Where(ofBill).OrderBy(d => d.ID)
                .Select(d => new TRow { ID = d.ID }).ToList();
        }

        #endregion

        #region 库存批次

        /// <summary>
        /// 库房中有库存的批次（未结清、数量大于 0），批次编号即库存 ID
        /// </summary>
        public List<uspHouseItemInfo> GetHouseItemStockInfo(int HouseId)
        {
            var query = from s in DataRepository.GetQueryable<HuStores>()
                        join i in DataRepository.GetQueryable<BsItem>() on s.ItemId equals i.ID
                        from u in DataRepository.GetQueryable<BsUnit>().Where(u => u.ID == s.UnitId).DefaultIfEmpty()
                        from m in DataRepository.GetQueryable<BsManufacturer>().Where(m => m.ID == s.MANUID).DefaultIfEmpty()
                        where s.HouseId == HouseId && s.IsBalance == false && s.StockNum > 0
                        orderby s.ItemId, s.LimitDate, s.ID
                        select new { s, i.Code, i.Name, i.Spec, i.GroupMainId, i.IsOnlyForSys, UnitName = u.Name, ManuName = m.Name };
            return query.ToList().Select(t => new uspHouseItemInfo
            {
                ID = t.s.ID,
                BarCode = t.s.BarCode,
                Date = t.s.LimitDate,
                GroupId = t.GroupMainId,
                InBatchId = t.s.ID,
                InBatchNo = t.s.InBatchNo,
                IsOnlyForSys = t.IsOnlyForSys,
                ItemCode = t.Code,
                ItemId = t.s.ItemId,
                ItemName = t.Name,
                ManuName = t.ManuName,
                PNo = t.s.PNo,
                RetailPrice = t.s.RetailPrice,
                Spec = t.Spec,
                StockNum = t.s.StockNum,
                StockPrice = t.s.StockPrice,
                UnitId = t.s.UnitId,
                UnitName = t.UnitName
            }).ToList();
        }

        /// <summary>
        /// 某物品在库房中可出库的批次，有效期早的在前
        /// </summary>
        public List<HuOUTStoresInfoQry> GetHuOUTStoresInfoQry(int houseId, int itemId)
        {
            var query = from s in DataRepository.GetQueryable<HuStores>()
                        join i in DataRepository.GetQueryable<BsItem>() on s.ItemId equals i.ID
                        from u in DataRepository.GetQueryable<BsUnit>().Where(u => u.ID == s.UnitId).DefaultIfEmpty()
                        from m in DataRepository.GetQueryable<BsManufacturer>().Where(m => m.ID == s.MANUID).DefaultIfEmpty()
                        where s.HouseId == houseId && s.ItemId == itemId && s.IsBalance == false && s.StockNum > 0
                        orderby s.LimitDate, s.ID
                        select new { s, i.Code, i.Name, i.Spec, UnitName = u.Name, ManuName = m.Name };
            return query.ToList().Select(t => new HuOUTStoresInfoQry
            {
                ID = t.s.ID,
                InBatchNo = t.s.InBatchNo,
                ItemCode = t.Code,
                ItemId = t.s.ItemId,
                ItemName = t.Name,
                ManufactureryName = t.ManuName,
                PNo = t.s.PNo,
                RetailPrice = t.s.RetailPrice,
                Spec = t.Spec,
                StockNum = t.s.StockNum,
                StockPrice = t.s.StockPrice,
                TotalPrice = t.s.StockNum * t.s.StockPrice,
                TotalRetail = t.s.StockNum * t.s.RetailPrice,
                UnitId = t.s.UnitId,
                UnitName = t.UnitName
            }).ToList();
        }

        #endregion

        #region 出入库明细与领用记录

        /// <summary>
        /// 出库明细：时间段内库房的出库日志（发生数小于 0），一条日志一行
        /// </summary>
        public List<uspInOutDtl> GetOutDtlQry(int houseId, DateTime beginTime, DateTime endTime)
        {
            return GetInOutDtl(houseId, beginTime, endTime, 0, false);
        }

        /// <summary>
        /// 出库明细，只取某供应商的批次
        /// </summary>
        public List<uspInOutDtl> GetOutDtlQry(int houseId, DateTime beginTime, DateTime endTime, int compId)
        {
            return GetInOutDtl(houseId, beginTime, endTime, compId, false);
        }

        /// <summary>
        /// 入库明细：时间段内库房的入库日志（发生数大于 0），一条日志一行
        /// </summary>
        public List<uspInOutDtl> GetInDtlQry(int houseId, DateTime beginTime, DateTime endTime)
        {
            return GetInOutDtl(houseId, beginTime, endTime, 0, true);
        }

        /// <summary>
        /// 入库明细，只取某供应商的批次
        /// </summary>
        public List<uspInOutDtl> GetInDtlQry(int houseId, DateTime beginTime, DateTime endTime, int compId)
        {
            return GetInOutDtl(houseId, beginTime, endTime, compId, true);
        }

        /// <summary>
        /// 时间为 [beginTime, endTime)；compId 为 0 时不限供应商；金额按发生数的绝对值计
        /// </summary>
        private List<uspInOutDtl> GetInOutDtl(int houseId, DateTime beginTime, DateTime endTime, int compId, bool isIn)
        {
            var query = from l in DataRepository.GetQueryable<HuStoreLog>()
                        from s in DataRepository.GetQueryable<HuStores>().Where(s => s.ID == l.InBatchId).DefaultIfEmpty()
                        from i in DataRepository.GetQueryable<BsItem>().Where(i => i.ID == l.ItemId).DefaultIfEmpty()
                        from u in DataRepository.GetQueryable<BsUnit>().Where(u => u.ID == l.UnitId).DefaultIfEmpty()
                        where l.HouseId == houseId && l.HappenTime >= beginTime && l.HappenTime < endTime
                              && (isIn ? l.HappenNum > 0 : l.HappenNum < 0)
                              && (compId == 0 || s.CompId == compId)
                        orderby l.HappenTime, l.ID
                        select new { l.ID, l.ItemId, l.HappenNum, l.StockPrice, l.RetailPrice, ItemName = i.Name, i.Spec, UnitName = u.Name, s.PNo, l.BillNo, l.HappenTime };
            return query.ToList().Select(t => new uspInOutDtl
            {
                ID = t.ID,
                ItemId = t.ItemId,
                ItemName = t.ItemName,
                Spec = t.Spec,
                UnitName = t.UnitName,
                PNo = t.PNo,
                BillNo = t.BillNo,
                HappenTime = t.HappenTime,
                HappenNum = Math.Abs(t.HappenNum),
                TotalPrice = Math.Abs(t.HappenNum) * t.StockPrice,
                TotalRetail = Math.Abs(t.HappenNum) * t.RetailPrice
            }).ToList();
        }

        /// <summary>
        /// 领用记录：时间段内（含两端，结束日整天）的领用申请明细；操作员、库房、科室、物品为 0 时不限
        /// </summary>
        public List<uspApplyRecord> GetApplyRecord(DateTime beginTime, DateTime endTime, int operId, int houseId, int locationId, int itemId)
        {
            var query = from a in DataRepository.GetQueryable<RmAppDrug>()
                        join d in DataRepository.GetQueryable<RmAppDrugDtl>() on a.ID equals d.BillId
                        from g in DataRepository.GetQueryable<BsItemDrug>().Where(g => g.ItemId == d.ItemId).DefaultIfEmpty()
                        from i in DataRepository.GetQueryable<BsItem>().Where(i => i.ID == d.ItemId).DefaultIfEmpty()
                        from o in DataRepository.GetQueryable<BsUser>().Where(o => o.ID == a.OperId).DefaultIfEmpty()
                        where a.OperTime >= beginTime.Date && a.OperTime < endTime.Date.AddDays(1)
                              && (operId == 0 || a.OperId == operId)
                              && (houseId == 0 || a.HouseId == houseId)
                              && (locationId == 0 || a.RoomId == locationId)
                              && (itemId == 0 || d.ItemId == itemId)
                        orderby a.OperTime, d.ID
                        select new { d.ID, d.DrugNum, d.RetailPrice, g.StockPriceKc, a.BillNo, a.OperTime, OperName = o.Name, ItemName = i.Name };
            return query.ToList().Select(t => new uspApplyRecord
            {
                ID = t.ID,
                BillNo = t.BillNo,
                OperTime = t.OperTime,
                OperName = t.OperName,
                ItemName = t.ItemName,
                ApplyNum = t.DrugNum,
                BuyInPrice = t.StockPriceKc,
                RetailPrice = t.RetailPrice
            }).ToList();
        }

        #endregion
    }
}
