using AlneDor.IServices.HuRmSystem;
using AlneDor.Model.Custom;
using AlneDor.Model;
using Proxy_AlneDor.IServices.HuRmSystem;
using System.Collections.Generic;
using System;

namespace AlneDor.Config.Service
{
    /// <summary>
    /// 药库公共服务（IServicesHuRmCommon）的客户端调用
    /// </summary>
    public static class HuRmCommon
    {
        static readonly IServicesHuRmCommon Proxy = new ProxyFor_IServicesHuRmCommon();

        public static List<BsItem> GetItems(int feeMzId, int locationId)
        {
            return Proxy.GetItems(feeMzId, locationId);
        }

        public static List<RptQSBillInfoQry> GetQSBillDtlQry(int houseId)
        {
            return Proxy.GetQSBillDtlQry(houseId);
        }

        public static List<uspHuStoreUnderLineWarningQry> GetuspAllItemStoreUnderLineWarning(int HospitalId, List<RptQSBillInfoQry> qsBillInfoQryList)
        {
            return Proxy.GetuspAllItemStoreUnderLineWarning(HospitalId, qsBillInfoQryList);
        }

        public static List<uspHuStoreUnderLineWarningQry> GetuspHuStoreUnderLineWarning(int HospitalId)
        {
            return Proxy.GetuspHuStoreUnderLineWarning(HospitalId);
        }
    }
}
