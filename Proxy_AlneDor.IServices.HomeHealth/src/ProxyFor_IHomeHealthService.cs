/*
 * Client-side implementation of IHomeHealthService that hands each call to
 * TheReQuseter.RequseteWeb instead of running it locally. Each method puts its arguments in a list
 * and passes that list along with the interface and method names as strings, a null type array,
 * the config key and a URL from GetOneUrl. It then casts the result to its declared return type.
 */
using System.Collections.Generic;
using AlneDor.IServices.HomeHealth;
using AlneDor.Model;
using AlneDor.Model.Custom;
using AlneDor.Model.Parameter;

namespace Proxy_AlneDor.IServices.HomeHealth
{
    public class ProxyFor_IHomeHealthService : WebBridgeEndpoint.ProxyBase, IHomeHealthService
    {
        public List<UspReferralHistoryInquiry> GetpReferralHistory(uspHisOuPatientQry currentPatient)
        {
            List<object> _argsList = new List<object>();
            // Arguments are positional, so their order in this list is the order in which the call
            // sends them.
            _argsList.Add(currentPatient);

            string[] _types = null;

            // The cast throws InvalidCastException if the requester returns another type, while a
            // null result passes through as null.
            return (List<UspReferralHistoryInquiry>)TheReQuseter.RequseteWeb(this.ApiTypeMap.MapConfigKey, "AlneDor.IServices.HomeHealth.IHomeHealthService", "GetpReferralHistory", _argsList, _types, this.GetOneUrl());
        }

        public List<OuOrderInfo> GetOrderInfoList()
        {
            // The method has no parameters, so it sends an empty list rather than null.
            List<object> _argsList = new List<object>();

            string[] _types = null;

            return (List<OuOrderInfo>)TheReQuseter.RequseteWeb(this.ApiTypeMap.MapConfigKey, "AlneDor.IServices.HomeHealth.IHomeHealthService", "GetOrderInfoList", _argsList, _types, this.GetOneUrl());
        }

        public ReturnValue SaveOrderInfo(OuOrderInfo ouOrderInfo)
        {
            List<object> _argsList = new List<object>();
            _argsList.Add(ouOrderInfo);

            string[] _types = null;

            return (ReturnValue)TheReQuseter.RequseteWeb(this.ApiTypeMap.MapConfigKey, "AlneDor.IServices.HomeHealth.IHomeHealthService", "SaveOrderInfo", _argsList, _types, this.GetOneUrl());
        }
    }
}
