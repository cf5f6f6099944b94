using System;
using System.Collections.Generic;
using AlneDor.IServices.GblSystem;
using AlneDor.Model.Custom;
using AlneDor.Model;
using WebBridgeEndpoint;


namespace Proxy_AlneDor.IServices.GblSystem
{
    public partial class ProxyFor_ISystemMaintenance
    {
        public AlneDor.Model.Parameter.ReturnValue SaveCurrentHospital(AlneDor.Model.Custom.uspBsHospitalQry CurrentHospital)
        {
            List<object> _paramValue_ = new List<object>();
			_paramValue_.Add((AlneDor.Model.Custom.uspBsHospitalQry)(CurrentHospital));
			object _result = TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey, "AlneDor.IServices.GblSystem.ISystemMaintenance","SaveCurrentHospital",_paramValue_,null,this.GetOneUrl());
			 return (AlneDor.Model.Parameter.ReturnValue)_result;
        }
        public AlneDor.Model.Parameter.ReturnValue ModifyBsXdrp(AlneDor.Model.BsXdRp xdrpInfo,List<AlneDor.Model.BsXdRpDtl> lstXdrp)
        {
            List<object> _paramValue_ = new List<object>();
			_paramValue_.Add((AlneDor.Model.BsXdRp)(xdrpInfo));
			_paramValue_.Add((List<AlneDor.Model.BsXdRpDtl>)(lstXdrp));
			object _result = TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey, "AlneDor.IServices.GblSystem.ISystemMaintenance","ModifyBsXdrp",_paramValue_,null,this.GetOneUrl());
			 return (AlneDor.Model.Parameter.ReturnValue)_result;
        }
        public List<AlneDor.Model.Custom.UspToothChargeRecipeDtl> GetBsXdRpRecipeDtl(Int32 xdRpID)
        {
            List<object> _paramValue_ = new List<object>();
			_paramValue_.Add((Int32)(xdRpID));
			object _result = TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey, "AlneDor.IServices.GblSystem.ISystemMaintenance","GetBsXdRpRecipeDtl",_paramValue_,null,this.GetOneUrl());
			 return (List<AlneDor.Model.Custom.UspToothChargeRecipeDtl>)_result;
        }
        public List<AlneDor.Model.Custom.uspTjItemRecordResult> GetTjItemQuery(DateTime startTime,DateTime endTime,String sgroupCode,String sitemCode,Boolean isGroup,Int32 locationId)
        {
            List<object> _paramValue_ = new List<object>();
			_paramValue_.Add((DateTime)(startTime));
			_paramValue_.Add((DateTime)(endTime));
			_paramValue_.Add((String)(sgroupCode));
			_paramValue_.Add((String)(sitemCode));
			_paramValue_.Add((Boolean)(isGroup));
			_paramValue_.Add((Int32)(locationId));
			object _result = TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey, "AlneDor.IServices.GblSystem.ISystemMaintenance","GetTjItemQuery",_paramValue_,null,this.GetOneUrl());
			 return (List<AlneDor.Model.Custom.uspTjItemRecordResult>)_result;
        }
    }
}
