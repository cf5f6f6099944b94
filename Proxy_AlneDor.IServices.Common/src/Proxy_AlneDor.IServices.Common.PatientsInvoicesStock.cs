using System;
using WebBridgeEndpoint;
using System.Collections.Generic;
namespace Proxy_AlneDor.IServices.Common
{
	public partial class ProxyFor_ICommonServices
	{
		public System.Collections.Generic.List<AlneDor.Model.Custom.BsPatientCache> GetAllPatientListCache(int ID,System.DateTime beginDate,System.DateTime endDate,int locationId)
		{
			List<Object> lst=new List<Object>();
			lst.Add(ID);
			lst.Add(beginDate);
			lst.Add(endDate);
			lst.Add(locationId);
			string[] arg=null;
			return (System.Collections.Generic.List<AlneDor.Model.Custom.BsPatientCache>)TheReQuseter.RequseteWeb (this.ApiTypeMap.MapConfigKey,"AlneDor.IServices.Common.ICommonServices","GetAllPatientListCache",lst,arg,GetOneUrl());
		}
		public string GetPersonMaxInvoNo(AlneDor.Model.EnumDefine.GblInvTypeEnum invoiceType,AlneDor.Model.EnumDefine.GblInvTypeEnum invoiceTypeInit,int userId)
		{
			List<Object> lst=new List<Object>();
			lst.Add(invoiceType);
			lst.Add(invoiceTypeInit);
			lst.Add(userId);
			string[] arg=null;
			return (string)TheReQuseter.RequseteWeb (this.ApiTypeMap.MapConfigKey,"AlneDor.IServices.Common.ICommonServices","GetPersonMaxInvoNo",lst,arg,GetOneUrl());
		}
		public AlneDor.Model.Parameter.ReturnValue GetServerFileSystemList(int patId,string path)
		{
			List<Object> lst=new List<Object>();
			lst.Add(patId);
			lst.Add(path);
			string[] arg=null;
			return (AlneDor.Model.Parameter.ReturnValue)TheReQuseter.RequseteWeb (this.ApiTypeMap.MapConfigKey,"AlneDor.IServices.Common.ICommonServices","GetServerFileSystemList",lst,arg,GetOneUrl());
		}
		public AlneDor.Model.BsHouse GetHousInfoByDeptByDiagn(int diagnDept)
		{
			List<Object> lst=new List<Object>();
			lst.Add(diagnDept);
			string[] arg=null;
			return (AlneDor.Model.BsHouse)TheReQuseter.RequseteWeb (this.ApiTypeMap.MapConfigKey,"AlneDor.IServices.Common.ICommonServices","GetHousInfoByDeptByDiagn",lst,arg,GetOneUrl());
		}
		/// <summary>
		/// 桥只带回返回值：ref、out 参数不随调用带回，station 为 0，stockPrice 不变
		/// </summary>
		public void UpdateStoreNum(int? storeId,int itemId,int houseId,double quantity,string inBatchNo,System.DateTime? limitDate,ref double stockPrice,out int station)
		{
			List<Object> lst=new List<Object>();
			lst.Add(storeId);
			lst.Add(itemId);
			lst.Add(houseId);
			lst.Add(quantity);
			lst.Add(inBatchNo);
			lst.Add(limitDate);
			lst.Add(stockPrice);
			lst.Add(0);
			string[] arg=null;
			TheReQuseter.RequseteWeb (this.ApiTypeMap.MapConfigKey,"AlneDor.IServices.Common.ICommonServices","UpdateStoreNum",lst,arg,GetOneUrl());
			station=0;
		}
	}
}
