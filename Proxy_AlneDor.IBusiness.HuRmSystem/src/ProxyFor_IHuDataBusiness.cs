/*
 * Forwards each call to a remote endpoint. The arguments are packed into an object list and handed
 * to TheReQuseter.RequseteWeb along with the interface's full name, the method name and the URL
 * from GetOneUrl().
 */
using System.Collections.Generic;
using WebBridgeEndpoint;

namespace Proxy_AlneDor.IBusiness.HuRmSystem
{
    public class ProxyFor_IHuDataBusiness : ProxyBase, AlneDor.IBusiness.HuRmSystem.IHuDataBusiness
    {
        public void DeleteHuCheck(int HuCheckId)
        {
            List<object> obj = new List<object>();
            obj.Add(HuCheckId);

            // Neither method is generic, so GenericTypes stays null. Any value RequseteWeb returns
            // is discarded.
            string[] GenericTypes = null;
            TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey, "AlneDor.IBusiness.HuRmSystem.IHuDataBusiness", "DeleteHuCheck", obj, GenericTypes, GetOneUrl());
        }

        public void DeleteAFAttendanceRecord(int Month)
        {
            List<object> obj = new List<object>();
            obj.Add(Month);

            string[] GenericTypes = null;
            TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey, "AlneDor.IBusiness.HuRmSystem.IHuDataBusiness", "DeleteAFAttendanceRecord", obj, GenericTypes, GetOneUrl());
        }
    }
}
