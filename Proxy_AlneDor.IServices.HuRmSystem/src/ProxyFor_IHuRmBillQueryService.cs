/*
 * Forwards each bill, stock and inventory query of IHuRmBillQueryService to a remote endpoint
 * rather than answering it locally. Every method follows one path: it copies its arguments, in
 * declared order, into a fresh List<object>, leaves the helper-parameter array null, and hands
 * both to TheReQuseter.RequseteWeb. That call also receives ApiTypeMap.MapConfigKey, the full
 * interface name, the method's own name as a string and the URL returned by GetOneUrl(). The
 * object that comes back is cast straight to the declared return type, so the remote side has to
 * produce exactly that type. No state is kept between calls, and the methods can be called in any
 * order.
 */
using System;
using System.Collections.Generic;
using WebBridgeEndpoint;
using AlneDor.IServices.HuRmSystem; 
using AlneDor.Model.Custom;
using AlneDor.Model;
using AlneDor.Model.Framework;
using AlneDor.Model.EnumDefine;
 

namespace Proxy_AlneDor.IServices.HuRmSystem
{
    public partial class ProxyFor_IHuRmBillQueryService:ProxyBase,IHuRmBillQueryService
    {
		/// <summary>
		/// The two arguments travel as positions 0 and 1, and the request carries only that order,
		/// not the names locationId and HouseId. Swapping the two Add calls would swap their
		/// meaning without any compile error.
		/// </summary>
		public List<uspSelectHuNotAuthorizeQry> GetUspSelectHuNotAuthorize( int locationId,  int HouseId)
{
       // The list is a local, so each call packs only its own arguments; each int is boxed into an
       // object as it is added.
       List<object>  parameterTempList=new List<object>();  

                                parameterTempList.Add(locationId);
                                parameterTempList.Add(HouseId); 
            // Null here means no extra helper parameters go with the request; every method in this
            // file passes null the same way.
            string[] xProxyHelperParameters=null;
		    // The literal "GetUspSelectHuNotAuthorize" selects the remote operation, so it has to
		    // keep matching the interface method name even if the C# method is renamed. A reply of
		    // any other type makes the cast throw InvalidCastException, while a null reply casts
		    // to null.
		    return 	(List<uspSelectHuNotAuthorizeQry>)TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey, "AlneDor.IServices.HuRmSystem.IHuRmBillQueryService", "GetUspSelectHuNotAuthorize", parameterTempList, xProxyHelperParameters,GetOneUrl());
}
		/// <summary>
		/// Single-argument lookups like this one send a one-element list with the id at position 0;
		/// the rest of the file repeats this shape with different operation strings and result
		/// types.
		/// </summary>
		public List<RptQSBillInfoQry> GetRptQSBillInfoQry( int BillId)
{
       List<object>  parameterTempList=new List<object>();  

                                parameterTempList.Add(BillId); 
            string[] xProxyHelperParameters=null;
		    return 	(List<RptQSBillInfoQry>)TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey, "AlneDor.IServices.HuRmSystem.IHuRmBillQueryService", "GetRptQSBillInfoQry", parameterTempList, xProxyHelperParameters,GetOneUrl());
}
		public List<QSBillInfoQry> GetQSBillInfoQry( int BillId)
{
       List<object>  parameterTempList=new List<object>();  

                                parameterTempList.Add(BillId); 
            string[] xProxyHelperParameters=null;
		    return 	(List<QSBillInfoQry>)TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey, "AlneDor.IServices.HuRmSystem.IHuRmBillQueryService", "GetQSBillInfoQry", parameterTempList, xProxyHelperParameters,GetOneUrl());
}
		public List<RKBillInfoQry> GetRKBillInfoQry( int BillId)
{
       List<object>  parameterTempList=new List<object>();  

                                parameterTempList.Add(BillId); 
            string[] xProxyHelperParameters=null;
		    return 	(List<RKBillInfoQry>)TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey, "AlneDor.IServices.HuRmSystem.IHuRmBillQueryService", "GetRKBillInfoQry", parameterTempList, xProxyHelperParameters,GetOneUrl());
}
		public List<RptRKBillInfoQry> GetRptRKBillInfoQry( int BillId)
{
       List<object>  parameterTempList=new List<object>();  

                                parameterTempList.Add(BillId); 
            string[] xProxyHelperParameters=null;
		    return 	(List<RptRKBillInfoQry>)TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey, "AlneDor.IServices.HuRmSystem.IHuRmBillQueryService", "GetRptRKBillInfoQry", parameterTempList, xProxyHelperParameters,GetOneUrl());
}
		/// <summary>
		/// GetCKBillInfoQry and GetRptCKBillInfoQry take the same kind of id but name separate
		/// operations and read different row types.
		/// </summary>
		public List<CKBillInfoQry> GetCKBillInfoQry( int BillId)
{
       List<object>  parameterTempList=new List<object>();  

                                parameterTempList.Add(BillId); 
            string[] xProxyHelperParameters=null;
		    return 	(List<CKBillInfoQry>)TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey, "AlneDor.IServices.HuRmSystem.IHuRmBillQueryService", "GetCKBillInfoQry", parameterTempList, xProxyHelperParameters,GetOneUrl());
}
		public List<RptCKBillInfoQry> GetRptCKBillInfoQry( int Billid)
{
       List<object>  parameterTempList=new List<object>();  

                                parameterTempList.Add(Billid); 
            string[] xProxyHelperParameters=null;
		    return 	(List<RptCKBillInfoQry>)TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey, "AlneDor.IServices.HuRmSystem.IHuRmBillQueryService", "GetRptCKBillInfoQry", parameterTempList, xProxyHelperParameters,GetOneUrl());
}
		public List<THBillInfoQry> GetTHBillInfoQry( int ID)
{
       List<object>  parameterTempList=new List<object>();  

                                parameterTempList.Add(ID); 
            string[] xProxyHelperParameters=null;
		    return 	(List<THBillInfoQry>)TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey, "AlneDor.IServices.HuRmSystem.IHuRmBillQueryService", "GetTHBillInfoQry", parameterTempList, xProxyHelperParameters,GetOneUrl());
}
		public List<BSBillInfoQry> GetBSBillInfoQry( int ID)
{
       List<object>  parameterTempList=new List<object>();  

                                parameterTempList.Add(ID); 
            string[] xProxyHelperParameters=null;
		    return 	(List<BSBillInfoQry>)TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey, "AlneDor.IServices.HuRmSystem.IHuRmBillQueryService", "GetBSBillInfoQry", parameterTempList, xProxyHelperParameters,GetOneUrl());
}
		/// <summary>
		/// Only HouseId is sent, and the reply is read as uspHouseItemInfo rows.
		/// </summary>
		public List<uspHouseItemInfo> GetHouseItemStockInfo( int HouseId)
{
       List<object>  parameterTempList=new List<object>();  

                                parameterTempList.Add(HouseId); 
            string[] xProxyHelperParameters=null;
		    return 	(List<uspHouseItemInfo>)TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey, "AlneDor.IServices.HuRmSystem.IHuRmBillQueryService", "GetHouseItemStockInfo", parameterTempList, xProxyHelperParameters,GetOneUrl());
}
		public List<HuPropertyItemNode> GetHuTreeView( HuRmBillTypeCodeEnum huRmBillTypeCodeEnum,  int locationID,  int houeseID)
{
       List<object>  parameterTempList=new List<object>();  

                                // The enum is boxed as its enum type, not converted to int, so
                                // position 0 holds the enum value itself.
                                parameterTempList.Add(huRmBillTypeCodeEnum);
                                parameterTempList.Add(locationID);
                                parameterTempList.Add(houeseID); 
            string[] xProxyHelperParameters=null;
		    // The request carries three entries: the bill type code, then locationID, then
		    // houeseID.
		    return 	(List<HuPropertyItemNode>)TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey, "AlneDor.IServices.HuRmSystem.IHuRmBillQueryService", "GetHuTreeView", parameterTempList, xProxyHelperParameters,GetOneUrl());
}
		public List<KKBillInfoQry> GetKYBillInfoQry( int ID)
{
       List<object>  parameterTempList=new List<object>();  

                                parameterTempList.Add(ID); 
            string[] xProxyHelperParameters=null;
		    // GetKYBillInfoQry and GetKKBillInfoQry share the return type KKBillInfoQry but send
		    // different operation names, so the string, not the result type, decides which query
		    // runs.
		    return 	(List<KKBillInfoQry>)TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey, "AlneDor.IServices.HuRmSystem.IHuRmBillQueryService", "GetKYBillInfoQry", parameterTempList, xProxyHelperParameters,GetOneUrl());
}
		public List<KKBillInfoQry> GetKKBillInfoQry( int ID)
{
       List<object>  parameterTempList=new List<object>();  

                                parameterTempList.Add(ID); 
            string[] xProxyHelperParameters=null;
		    return 	(List<KKBillInfoQry>)TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey, "AlneDor.IServices.HuRmSystem.IHuRmBillQueryService", "GetKKBillInfoQry", parameterTempList, xProxyHelperParameters,GetOneUrl());
}
		public List<SLBillInfoQry> GetSLBillInfoQry( int ID)
{
       List<object>  parameterTempList=new List<object>();  

                                parameterTempList.Add(ID); 
            string[] xProxyHelperParameters=null;
		    return 	(List<SLBillInfoQry>)TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey, "AlneDor.IServices.HuRmSystem.IHuRmBillQueryService", "GetSLBillInfoQry", parameterTempList, xProxyHelperParameters,GetOneUrl());
}
		public List<RptHuInventoriesDeatilQry> GetRptHuInventoriesDeatil( int CheckId)
{
       List<object>  parameterTempList=new List<object>();  

                                parameterTempList.Add(CheckId); 
            string[] xProxyHelperParameters=null;
		    return 	(List<RptHuInventoriesDeatilQry>)TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey, "AlneDor.IServices.HuRmSystem.IHuRmBillQueryService", "GetRptHuInventoriesDeatil", parameterTempList, xProxyHelperParameters,GetOneUrl());
}
		public List<uspHuInventoriesDeatilQry> GetuspHuInventoriesDeatil( int BillId)
{
       List<object>  parameterTempList=new List<object>();  

                                parameterTempList.Add(BillId); 
            string[] xProxyHelperParameters=null;
		    return 	(List<uspHuInventoriesDeatilQry>)TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey, "AlneDor.IServices.HuRmSystem.IHuRmBillQueryService", "GetuspHuInventoriesDeatil", parameterTempList, xProxyHelperParameters,GetOneUrl());
}
		public List<uspHuStoreLogBatchActtypeSumQry> GetuspHuStoreLogBatchActtypeSum( int HouseId,  DateTime LastCheckDate,  DateTime CurrentCheckDate)
{
       List<object>  parameterTempList=new List<object>();  

                                parameterTempList.Add(HouseId);
                                // Both DateTime values are boxed and sent as given; nothing here
                                // adjusts their Kind or time zone, or checks that LastCheckDate is
                                // not after CurrentCheckDate.
                                parameterTempList.Add(LastCheckDate);
                                parameterTempList.Add(CurrentCheckDate); 
            string[] xProxyHelperParameters=null;
		    return 	(List<uspHuStoreLogBatchActtypeSumQry>)TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey, "AlneDor.IServices.HuRmSystem.IHuRmBillQueryService", "GetuspHuStoreLogBatchActtypeSum", parameterTempList, xProxyHelperParameters,GetOneUrl());
}
		public List<RptFQBillInfoQry> GetRptFQBillInfo( int Billid)
{
       List<object>  parameterTempList=new List<object>();  

                                parameterTempList.Add(Billid); 
            string[] xProxyHelperParameters=null;
		    // The string sent is identical to the C# method name, GetRptFQBillInfo, even though
		    // the row type's name ends in Qry and the method's name does not.
		    return 	(List<RptFQBillInfoQry>)TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey, "AlneDor.IServices.HuRmSystem.IHuRmBillQueryService", "GetRptFQBillInfo", parameterTempList, xProxyHelperParameters,GetOneUrl());
}
		public List<FQBillInfoQry> GetFQBillInfoQry( int Billid)
{
       List<object>  parameterTempList=new List<object>();  

                                parameterTempList.Add(Billid); 
            string[] xProxyHelperParameters=null;
		    return 	(List<FQBillInfoQry>)TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey, "AlneDor.IServices.HuRmSystem.IHuRmBillQueryService", "GetFQBillInfoQry", parameterTempList, xProxyHelperParameters,GetOneUrl());
}
		public List<RptCKBillInfoQry> GetRptDBBillInfoQry( int Billid)
{
       List<object>  parameterTempList=new List<object>();  

                                parameterTempList.Add(Billid); 
            string[] xProxyHelperParameters=null;
		    // Sends the operation name GetRptDBBillInfoQry but reads the reply as
		    // List<RptCKBillInfoQry>, the same row type that GetRptCKBillInfoQry uses. The remote
		    // operation must return that type for the cast to succeed.
		    return 	(List<RptCKBillInfoQry>)TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey, "AlneDor.IServices.HuRmSystem.IHuRmBillQueryService", "GetRptDBBillInfoQry", parameterTempList, xProxyHelperParameters,GetOneUrl());
}
		public List<BillInfoBase> SearchBillList( KeyValuePair<int,int> TypeToId,  DateTime BeginTime,  DateTime EndTime,  int TypeId)
{
       List<object>  parameterTempList=new List<object>();  

                                // The KeyValuePair<int,int> is boxed as one struct at position 0,
                                // not split into two ints. The request therefore has four entries:
                                // the pair, BeginTime, EndTime and TypeId.
                                parameterTempList.Add(TypeToId);
                                parameterTempList.Add(BeginTime);
                                parameterTempList.Add(EndTime);
                                parameterTempList.Add(TypeId); 
            string[] xProxyHelperParameters=null;
		    return 	(List<BillInfoBase>)TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey, "AlneDor.IServices.HuRmSystem.IHuRmBillQueryService", "SearchBillList", parameterTempList, xProxyHelperParameters,GetOneUrl());
}
		/// <summary>
		/// Unlike the list queries above, this one reads a single HuStockReq; a null reply casts to
		/// null.
		/// </summary>
		public HuStockReq GetHuStockReqByBillNo( string BillNo)
{
       List<object>  parameterTempList=new List<object>();  

                                // BillNo is added as given, so a null BillNo becomes a null entry
                                // at position 0 rather than being rejected here.
                                parameterTempList.Add(BillNo); 
            string[] xProxyHelperParameters=null;
		    return 	(HuStockReq)TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey, "AlneDor.IServices.HuRmSystem.IHuRmBillQueryService", "GetHuStockReqByBillNo", parameterTempList, xProxyHelperParameters,GetOneUrl());
}
		public HuStockReq GetHuStockReqByID( int id)
{
       List<object>  parameterTempList=new List<object>();  

                                parameterTempList.Add(id); 
            string[] xProxyHelperParameters=null;
		    // Differs from GetHuStockReqByBillNo only in sending an int id under the operation
		    // name "GetHuStockReqByID".
		    return 	(HuStockReq)TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey, "AlneDor.IServices.HuRmSystem.IHuRmBillQueryService", "GetHuStockReqByID", parameterTempList, xProxyHelperParameters,GetOneUrl());
}
    }    
}
