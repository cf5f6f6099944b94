using System;
using System.Collections.Generic;
using WebBridgeEndpoint;
using AlneDor.IServices.HuRmSystem; 
using AlneDor.Model.Custom;
using AlneDor.Model;
 

namespace Proxy_AlneDor.IServices.HuRmSystem
{
    public partial class ProxyFor_IHuRmBillQueryService
    {
		public List<OTBillInfoQry> GetOTBillInfoQry( int ID)
{
       List<object>  parameterTempList=new List<object>();  

                                parameterTempList.Add(ID); 
            string[] xProxyHelperParameters=null;
		    return 	(List<OTBillInfoQry>)TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey, "AlneDor.IServices.HuRmSystem.IHuRmBillQueryService", "GetOTBillInfoQry", parameterTempList, xProxyHelperParameters,GetOneUrl());
}
		public List<TKBillInfoQry> GetTKBillInfoQry( int billId)
{
       List<object>  parameterTempList=new List<object>();  

                                parameterTempList.Add(billId); 
            string[] xProxyHelperParameters=null;
		    return 	(List<TKBillInfoQry>)TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey, "AlneDor.IServices.HuRmSystem.IHuRmBillQueryService", "GetTKBillInfoQry", parameterTempList, xProxyHelperParameters,GetOneUrl());
}
		public List<RptTKBillInfoQry> GetRptTKBillInfo( int billId)
{
       List<object>  parameterTempList=new List<object>();  

                                parameterTempList.Add(billId); 
            string[] xProxyHelperParameters=null;
		    return 	(List<RptTKBillInfoQry>)TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey, "AlneDor.IServices.HuRmSystem.IHuRmBillQueryService", "GetRptTKBillInfo", parameterTempList, xProxyHelperParameters,GetOneUrl());
}
		public List<RptTHBillInfoQry> GetRptTHBillInfoQry( int billId)
{
       List<object>  parameterTempList=new List<object>();  

                                parameterTempList.Add(billId); 
            string[] xProxyHelperParameters=null;
		    return 	(List<RptTHBillInfoQry>)TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey, "AlneDor.IServices.HuRmSystem.IHuRmBillQueryService", "GetRptTHBillInfoQry", parameterTempList, xProxyHelperParameters,GetOneUrl());
}
		public List<RptBSBillInfoQry> GetRptBSBillInfoQry( int billId)
{
       List<object>  parameterTempList=new List<object>();  

                                parameterTempList.Add(billId); 
            string[] xProxyHelperParameters=null;
		    return 	(List<RptBSBillInfoQry>)TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey, "AlneDor.IServices.HuRmSystem.IHuRmBillQueryService", "GetRptBSBillInfoQry", parameterTempList, xProxyHelperParameters,GetOneUrl());
}
		public List<HuOUTStoresInfoQry> GetHuOUTStoresInfoQry( int houseId,  int itemId)
{
       List<object>  parameterTempList=new List<object>();  

                                parameterTempList.Add(houseId);
                                parameterTempList.Add(itemId); 
            string[] xProxyHelperParameters=null;
		    return 	(List<HuOUTStoresInfoQry>)TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey, "AlneDor.IServices.HuRmSystem.IHuRmBillQueryService", "GetHuOUTStoresInfoQry", parameterTempList, xProxyHelperParameters,GetOneUrl());
}
		public List<uspInOutDtl> GetOutDtlQry( int houseId,  DateTime beginTime,  DateTime endTime)
{
       List<object>  parameterTempList=new List<object>();  

                                parameterTempList.Add(houseId);
                                parameterTempList.Add(beginTime);
                                parameterTempList.Add(endTime); 
            string[] xProxyHelperParameters=null;
		    return 	(List<uspInOutDtl>)TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey, "AlneDor.IServices.HuRmSystem.IHuRmBillQueryService", "GetOutDtlQry", parameterTempList, xProxyHelperParameters,GetOneUrl());
}
		public List<uspInOutDtl> GetOutDtlQry( int houseId,  DateTime beginTime,  DateTime endTime,  int compId)
{
       List<object>  parameterTempList=new List<object>();  

                                parameterTempList.Add(houseId);
                                parameterTempList.Add(beginTime);
                                parameterTempList.Add(endTime);
                                parameterTempList.Add(compId); 
            string[] xProxyHelperParameters=null;
		    return 	(List<uspInOutDtl>)TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey, "AlneDor.IServices.HuRmSystem.IHuRmBillQueryService", "GetOutDtlQry", parameterTempList, xProxyHelperParameters,GetOneUrl());
}
		public List<uspInOutDtl> GetInDtlQry( int houseId,  DateTime beginTime,  DateTime endTime)
{
       List<object>  parameterTempList=new List<object>();  

                                parameterTempList.Add(houseId);
                                parameterTempList.Add(beginTime);
                                parameterTempList.Add(endTime); 
            string[] xProxyHelperParameters=null;
		    return 	(List<uspInOutDtl>)TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey, "AlneDor.IServices.HuRmSystem.IHuRmBillQueryService", "GetInDtlQry", parameterTempList, xProxyHelperParameters,GetOneUrl());
}
		public List<uspInOutDtl> GetInDtlQry( int houseId,  DateTime beginTime,  DateTime endTime,  int compId)
{
       List<object>  parameterTempList=new List<object>();  

                                parameterTempList.Add(houseId);
                                parameterTempList.Add(beginTime);
                                parameterTempList.Add(endTime);
                                parameterTempList.Add(compId); 
            string[] xProxyHelperParameters=null;
		    return 	(List<uspInOutDtl>)TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey, "AlneDor.IServices.HuRmSystem.IHuRmBillQueryService", "GetInDtlQry", parameterTempList, xProxyHelperParameters,GetOneUrl());
}
		public List<uspApplyRecord> GetApplyRecord( DateTime beginTime,  DateTime endTime,  int operId,  int houseId,  int locationId,  int itemId)
{
       List<object>  parameterTempList=new List<object>();  

                                parameterTempList.Add(beginTime);
                                parameterTempList.Add(endTime);
                                parameterTempList.Add(operId);
                                parameterTempList.Add(houseId);
                                parameterTempList.Add(locationId);
                                parameterTempList.Add(itemId); 
            string[] xProxyHelperParameters=null;
		    return 	(List<uspApplyRecord>)TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey, "AlneDor.IServices.HuRmSystem.IHuRmBillQueryService", "GetApplyRecord", parameterTempList, xProxyHelperParameters,GetOneUrl());
}
    }    
}
