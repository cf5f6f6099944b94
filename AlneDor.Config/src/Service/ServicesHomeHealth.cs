using AlneDor.IServices.HomeHealth;
using AlneDor.Model;
using AlneDor.Model.Custom;
using AlneDor.Model.Parameter;
using Proxy_AlneDor.IServices.HomeHealth;
using System.Collections.Generic;
using System;

namespace AlneDor.Config.Service
{
    /// <summary>
    /// 居家健康服务（IHomeHealthService）的客户端调用
    /// </summary>
    public static class ServicesHomeHealth
    {
        static readonly IHomeHealthService Proxy = new ProxyFor_IHomeHealthService();

        public static List<UspReferralHistoryInquiry> GetpReferralHistory(uspHisOuPatientQry currentPatient)
        {
            return Proxy.GetpReferralHistory(currentPatient);
        }

        public static List<OuOrderInfo> GetOrderInfoList()
        {
            return Proxy.GetOrderInfoList();
        }

        public static ReturnValue SaveOrderInfo(OuOrderInfo ouOrderInfo)
        {
            return Proxy.SaveOrderInfo(ouOrderInfo);
        }
    }
}
