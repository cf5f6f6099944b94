/*
 * Each method turns its arguments into a positional object list and returns whatever RequseteWeb
 * yields, cast to its declared type, with GetOneUrl() called on every request. The methods share
 * no state. GetuspAllItemStoreUnderLineWarning accepts a List<RptQSBillInfoQry>, the type
 * GetQSBillDtlQry returns, so the result of one call can be passed to the other.
 */
using System.Collections.Generic;
using WebBridgeEndpoint;
using AlneDor.IServices.HuRmSystem; 
using AlneDor.Model.Custom;
using AlneDor.Model;


namespace Proxy_AlneDor.IServices.HuRmSystem
{
    /// <summary>
    /// This proxy forwards stock-level, warning and item-list calls under the interface name
    /// "AlneDor.IServices.HuRmSystem.IServicesHuRmCommon". The arguments are packed positionally,
    /// the same way as in the bill query proxy.
    /// </summary>
    public class ProxyFor_IServicesHuRmCommon:ProxyBase,IServicesHuRmCommon
    {
		public double GetHuStockNum( int itemID,  int houseID)
{
       List<object>  parameterTempList=new List<object>();  

                                parameterTempList.Add(itemID);
                                parameterTempList.Add(houseID); 
            string[] xProxyHelperParameters=null;
		    // Casting object to double is an unboxing conversion, and it succeeds only when
		    // RequseteWeb returns a boxed double. A boxed int or float throws
		    // InvalidCastException, and a null reply throws NullReferenceException, because double
		    // cannot be null.
		    return 	(double)TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey, "AlneDor.IServices.HuRmSystem.IServicesHuRmCommon", "GetHuStockNum", parameterTempList, xProxyHelperParameters,GetOneUrl());
}
		public List<uspHuStoreUnderLineWarningQry> GetuspHuStoreUnderLineWarning( int HospitalId)
{
       List<object>  parameterTempList=new List<object>();  

                                parameterTempList.Add(HospitalId); 
            string[] xProxyHelperParameters=null;
		    return 	(List<uspHuStoreUnderLineWarningQry>)TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey, "AlneDor.IServices.HuRmSystem.IServicesHuRmCommon", "GetuspHuStoreUnderLineWarning", parameterTempList, xProxyHelperParameters,GetOneUrl());
}
		public List<RptQSBillInfoQry> GetQSBillDtlQry( int houseId)
{
       List<object>  parameterTempList=new List<object>();  

                                parameterTempList.Add(houseId); 
            string[] xProxyHelperParameters=null;
		    return 	(List<RptQSBillInfoQry>)TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey, "AlneDor.IServices.HuRmSystem.IServicesHuRmCommon", "GetQSBillDtlQry", parameterTempList, xProxyHelperParameters,GetOneUrl());
}
		public List<uspHuStoreUnderLineWarningQry> GetuspAllItemStoreUnderLineWarning( int HospitalId,  List<RptQSBillInfoQry> qsBillInfoQryList)
{
       List<object>  parameterTempList=new List<object>();  

                                parameterTempList.Add(HospitalId);
                                // The whole list is added as one entry at position 1, so the
                                // request has two entries, not one per row; a null list goes
                                // through as a null entry.
                                parameterTempList.Add(qsBillInfoQryList); 
            string[] xProxyHelperParameters=null;
		    return 	(List<uspHuStoreUnderLineWarningQry>)TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey, "AlneDor.IServices.HuRmSystem.IServicesHuRmCommon", "GetuspAllItemStoreUnderLineWarning", parameterTempList, xProxyHelperParameters,GetOneUrl());
}
		public List<BsItem> GetItems( int feeMzId,  int locationId)
{
       List<object>  parameterTempList=new List<object>();  

                                // feeMzId goes at position 0 and locationId at position 1, and the
                                // remote side receives them only by that position.
                                parameterTempList.Add(feeMzId);
                                parameterTempList.Add(locationId); 
            string[] xProxyHelperParameters=null;
		    return 	(List<BsItem>)TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey, "AlneDor.IServices.HuRmSystem.IServicesHuRmCommon", "GetItems", parameterTempList, xProxyHelperParameters,GetOneUrl());
}
    }    
}
