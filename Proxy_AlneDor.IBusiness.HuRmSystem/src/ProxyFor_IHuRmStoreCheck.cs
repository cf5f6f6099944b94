/*
 * Forwards a stock-check accounting call to a remote endpoint. The inventory detail list, the
 * HuCheck record, OperId and HouseId are packed in that order and sent with no generic types.
 */
using System.Collections.Generic;
using WebBridgeEndpoint;
using AlneDor.Model;
using AlneDor.Model.Custom;

namespace Proxy_AlneDor.IBusiness.HuRmSystem
{
	public class ProxyFor_IHuRmStoreCheck : ProxyBase, AlneDor.IBusiness.HuRmSystem.IHuRmStoreCheck
	{
		public int HuAccountInventory(List<uspHuInventoriesDeatilQry> huInventoriesDtlList, HuCheck huCheck, int OperId, int HouseId)
		{
			List<object> obj = new List<object>();
			obj.Add(huInventoriesDtlList);
			obj.Add(huCheck);
			obj.Add(OperId);
			obj.Add(HouseId);

			string[] GenericTypes = null;
			// The reply is unboxed to int, so a null reply throws instead of returning 0.
			return (int)TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey, "AlneDor.IBusiness.HuRmSystem.IHuRmStoreCheck", "HuAccountInventory", obj, GenericTypes, GetOneUrl());
		}
	}
}
