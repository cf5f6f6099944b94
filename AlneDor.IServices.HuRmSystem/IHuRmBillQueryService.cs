using System;
using System.Collections.Generic;
using AlneDor.Model.Custom;
using AlneDor.Model;
using AlneDor.Model.Framework;
using AlneDor.Model.EnumDefine;

namespace AlneDor.IServices.HuRmSystem
{
    /// <summary>
    /// 医材单据查询服务接口
    /// </summary>
    public interface IHuRmBillQueryService
    {
        List<uspSelectHuNotAuthorizeQry> GetUspSelectHuNotAuthorize(int locationId, int HouseId);
        List<RptQSBillInfoQry> GetRptQSBillInfoQry(int BillId);
        List<QSBillInfoQry> GetQSBillInfoQry(int BillId);
        List<RKBillInfoQry> GetRKBillInfoQry(int BillId);
        List<RptRKBillInfoQry> GetRptRKBillInfoQry(int BillId);
        List<CKBillInfoQry> GetCKBillInfoQry(int BillId);
        List<RptCKBillInfoQry> GetRptCKBillInfoQry(int Billid);
        List<THBillInfoQry> GetTHBillInfoQry(int ID);
        List<BSBillInfoQry> GetBSBillInfoQry(int ID);
        List<uspHouseItemInfo> GetHouseItemStockInfo(int HouseId);
        List<SLBillInfoQry> GetSLBillInfoQry(int ID);
        List<RptHuInventoriesDeatilQry> GetRptHuInventoriesDeatil(int CheckId);
        List<uspHuInventoriesDeatilQry> GetuspHuInventoriesDeatil(int BillId);
        List<uspHuStoreLogBatchActtypeSumQry> GetuspHuStoreLogBatchActtypeSum(int HouseId, DateTime LastCheckDate, DateTime CurrentCheckDate);
        List<RptFQBillInfoQry> GetRptFQBillInfo(int Billid);
        List<FQBillInfoQry> GetFQBillInfoQry(int Billid);
        List<RptCKBillInfoQry> GetRptDBBillInfoQry(int Billid);
        List<BillInfoBase> SearchBillList(KeyValuePair<int,int> TypeToId, DateTime BeginTime, DateTime EndTime, int TypeId);
        HuStockReq GetHuStockReqByBillNo(string BillNo);
        HuStockReq GetHuStockReqByID(int id);
        List<OTBillInfoQry> GetOTBillInfoQry(int ID);
        List<TKBillInfoQry> GetTKBillInfoQry(int billId);
        List<RptTKBillInfoQry> GetRptTKBillInfo(int billId);
        List<RptTHBillInfoQry> GetRptTHBillInfoQry(int billId);
        List<RptBSBillInfoQry> GetRptBSBillInfoQry(int billId);
        List<HuOUTStoresInfoQry> GetHuOUTStoresInfoQry(int houseId, int itemId);
        List<uspInOutDtl> GetOutDtlQry(int houseId, DateTime beginTime, DateTime endTime);
        List<uspInOutDtl> GetOutDtlQry(int houseId, DateTime beginTime, DateTime endTime, int compId);
        List<uspInOutDtl> GetInDtlQry(int houseId, DateTime beginTime, DateTime endTime);
        List<uspInOutDtl> GetInDtlQry(int houseId, DateTime beginTime, DateTime endTime, int compId);
        List<uspApplyRecord> GetApplyRecord(DateTime beginTime, DateTime endTime, int operId, int houseId, int locationId, int itemId);
    }
}
