using AlneDor.IServices.HuRmSystem;
using AlneDor.Model.Custom;
using AlneDor.Model;
using Proxy_AlneDor.IServices.HuRmSystem;
using System.Collections.Generic;
using System;

namespace AlneDor.Config.Service
{
    /// <summary>
    /// 药库单据查询服务（IHuRmBillQueryService）的客户端调用
    /// </summary>
    public static class HuRmBillQuery
    {
        static readonly IHuRmBillQueryService Proxy = new ProxyFor_IHuRmBillQueryService();

        /// <summary>
        /// 医材单据查询服务的代理（按接口直接调用时用）
        /// </summary>
        public static IHuRmBillQueryService Instance
        {
            get { return Proxy; }
        }

        public static List<uspApplyRecord> GetApplyRecord(DateTime beginTime, DateTime endTime, int operId, int houseId, int locationId, int itemId)
        {
            return Proxy.GetApplyRecord(beginTime, endTime, operId, houseId, locationId, itemId);
        }

        public static List<BSBillInfoQry> GetBSBillInfoQry(int ID)
        {
            return Proxy.GetBSBillInfoQry(ID);
        }

        public static List<CKBillInfoQry> GetCKBillInfoQry(int BillId)
        {
            return Proxy.GetCKBillInfoQry(BillId);
        }

        public static List<FQBillInfoQry> GetFQBillInfoQry(int Billid)
        {
            return Proxy.GetFQBillInfoQry(Billid);
        }

        public static List<uspHouseItemInfo> GetHouseItemStockInfo(int HouseId)
        {
            return Proxy.GetHouseItemStockInfo(HouseId);
        }

        public static List<HuOUTStoresInfoQry> GetHuOUTStoresInfoQry(int houseId, int itemId)
        {
            return Proxy.GetHuOUTStoresInfoQry(houseId, itemId);
        }

        public static HuStockReq GetHuStockReqByBillNo(string BillNo)
        {
            return Proxy.GetHuStockReqByBillNo(BillNo);
        }

        public static List<uspInOutDtl> GetInDtlQry(int houseId, DateTime beginTime, DateTime endTime)
        {
            return Proxy.GetInDtlQry(houseId, beginTime, endTime);
        }

        public static List<uspInOutDtl> GetInDtlQry(int houseId, DateTime beginTime, DateTime endTime, int compId)
        {
            return Proxy.GetInDtlQry(houseId, beginTime, endTime, compId);
        }

        public static List<uspInOutDtl> GetOutDtlQry(int houseId, DateTime beginTime, DateTime endTime)
        {
            return Proxy.GetOutDtlQry(houseId, beginTime, endTime);
        }

        public static List<uspInOutDtl> GetOutDtlQry(int houseId, DateTime beginTime, DateTime endTime, int compId)
        {
            return Proxy.GetOutDtlQry(houseId, beginTime, endTime, compId);
        }

        public static List<QSBillInfoQry> GetQSBillInfoQry(int BillId)
        {
            return Proxy.GetQSBillInfoQry(BillId);
        }

        public static List<RKBillInfoQry> GetRKBillInfoQry(int BillId)
        {
            return Proxy.GetRKBillInfoQry(BillId);
        }

        public static List<RptBSBillInfoQry> GetRptBSBillInfoQry(int billId)
        {
            return Proxy.GetRptBSBillInfoQry(billId);
        }

        public static List<RptCKBillInfoQry> GetRptCKBillInfoQry(int Billid)
        {
            return Proxy.GetRptCKBillInfoQry(Billid);
        }

        public static List<RptCKBillInfoQry> GetRptDBBillInfoQry(int Billid)
        {
            return Proxy.GetRptDBBillInfoQry(Billid);
        }

        public static List<RptFQBillInfoQry> GetRptFQBillInfo(int Billid)
        {
            return Proxy.GetRptFQBillInfo(Billid);
        }

        public static List<RptHuInventoriesDeatilQry> GetRptHuInventoriesDeatil(int CheckId)
        {
            return Proxy.GetRptHuInventoriesDeatil(CheckId);
        }

        public static List<RptQSBillInfoQry> GetRptQSBillInfoQry(int BillId)
        {
            return Proxy.GetRptQSBillInfoQry(BillId);
        }

        public static List<RptRKBillInfoQry> GetRptRKBillInfoQry(int BillId)
        {
            return Proxy.GetRptRKBillInfoQry(BillId);
        }

        public static List<RptTHBillInfoQry> GetRptTHBillInfoQry(int billId)
        {
            return Proxy.GetRptTHBillInfoQry(billId);
        }

        public static List<RptTKBillInfoQry> GetRptTKBillInfo(int billId)
        {
            return Proxy.GetRptTKBillInfo(billId);
        }

        public static List<THBillInfoQry> GetTHBillInfoQry(int ID)
        {
            return Proxy.GetTHBillInfoQry(ID);
        }

        public static List<TKBillInfoQry> GetTKBillInfoQry(int billId)
        {
            return Proxy.GetTKBillInfoQry(billId);
        }

        public static List<uspHuInventoriesDeatilQry> GetuspHuInventoriesDeatil(int BillId)
        {
            return Proxy.GetuspHuInventoriesDeatil(BillId);
        }

        public static List<uspHuStoreLogBatchActtypeSumQry> GetuspHuStoreLogBatchActtypeSum(int HouseId, DateTime LastCheckDate, DateTime CurrentCheckDate)
        {
            return Proxy.GetuspHuStoreLogBatchActtypeSum(HouseId, LastCheckDate, CurrentCheckDate);
        }

        public static List<uspSelectHuNotAuthorizeQry> GetUspSelectHuNotAuthorize(int locationId, int HouseId)
        {
            return Proxy.GetUspSelectHuNotAuthorize(locationId, HouseId);
        }

        public static List<BillInfoBase> SearchBillList(KeyValuePair<int, int> TypeToId, DateTime BeginTime, DateTime EndTime, int TypeId)
        {
            return Proxy.SearchBillList(TypeToId, BeginTime, EndTime, TypeId);
        }
    }
}
