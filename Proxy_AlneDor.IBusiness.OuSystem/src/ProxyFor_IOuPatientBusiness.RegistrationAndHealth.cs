#pragma warning disable 108 // new keyword hiding
#pragma warning disable 114 // new keyword hiding
namespace Proxy_AlneDor.IBusiness.OuSystem
{
    using System.Collections.Generic;

    /// <summary>
    /// 门诊病人业务代理：界面调用而原代理中没有的方法
    /// </summary>
    public partial class ProxyFor_IOuPatientBusiness
    {
        public global::AlneDor.Model.Parameter.ReturnValue SavePatAndHos(global::AlneDor.Model.BsPatient patientInfo, global::AlneDor.Model.OuHosInfo hosInfo, global::AlneDor.Model.Parameter.PMTreatmentPlan treatmentPlan, string hostName, string ip)
        {
            List<object> _Param = new List<object>();
            _Param.Add(patientInfo);
            _Param.Add(hosInfo);
            _Param.Add(treatmentPlan);
            _Param.Add(hostName);
            _Param.Add(ip);
            string[] specifiedUrl = null;
            return (AlneDor.Model.Parameter.ReturnValue) TheReQuseter.RequseteWeb(this.ApiTypeMap.MapConfigKey, "AlneDor.IBusiness.OuSystem.IOuPatientBusiness", "SavePatAndHos", _Param, specifiedUrl, this.GetOneUrl());
        }
        
        public global::AlneDor.Model.Parameter.ReturnValue SaveRegPatient(global::AlneDor.Model.BsPatient patientInfo, global::AlneDor.Model.OuHosInfo hosInfo)
        {
            List<object> _Param = new List<object>();
            _Param.Add(patientInfo);
            _Param.Add(hosInfo);
            string[] specifiedUrl = null;
            return (AlneDor.Model.Parameter.ReturnValue) TheReQuseter.RequseteWeb(this.ApiTypeMap.MapConfigKey, "AlneDor.IBusiness.OuSystem.IOuPatientBusiness", "SaveRegPatient", _Param, specifiedUrl, this.GetOneUrl());
        }
        
        public global::AlneDor.Model.Parameter.ReturnValue SaveBsPatient(global::AlneDor.Model.BsPatient patientInfo)
        {
            List<object> _Param = new List<object>();
            _Param.Add(patientInfo);
            string[] specifiedUrl = null;
            return (AlneDor.Model.Parameter.ReturnValue) TheReQuseter.RequseteWeb(this.ApiTypeMap.MapConfigKey, "AlneDor.IBusiness.OuSystem.IOuPatientBusiness", "SaveBsPatient", _Param, specifiedUrl, this.GetOneUrl());
        }
        
        public global::AlneDor.Model.Parameter.ReturnValue SaveBsPatient2(global::AlneDor.Model.BsPatient patientInfo)
        {
            List<object> _Param = new List<object>();
            _Param.Add(patientInfo);
            string[] specifiedUrl = null;
            return (AlneDor.Model.Parameter.ReturnValue) TheReQuseter.RequseteWeb(this.ApiTypeMap.MapConfigKey, "AlneDor.IBusiness.OuSystem.IOuPatientBusiness", "SaveBsPatient2", _Param, specifiedUrl, this.GetOneUrl());
        }
        
        public global::AlneDor.Model.Parameter.ReturnValue SaveOuHosInfo(global::AlneDor.Model.BsPatient patientInfo, global::AlneDor.Model.OuHosInfo hosInfo)
        {
            List<object> _Param = new List<object>();
            _Param.Add(patientInfo);
            _Param.Add(hosInfo);
            string[] specifiedUrl = null;
            return (AlneDor.Model.Parameter.ReturnValue) TheReQuseter.RequseteWeb(this.ApiTypeMap.MapConfigKey, "AlneDor.IBusiness.OuSystem.IOuPatientBusiness", "SaveOuHosInfo", _Param, specifiedUrl, this.GetOneUrl());
        }
        
        public global::System.Collections.Generic.List<global::AlneDor.Model.BsDocRegType> GetDocLimitNum(int doctorID, int timeSpanID, int weekDay)
        {
            List<object> _Param = new List<object>();
            _Param.Add(doctorID);
            _Param.Add(timeSpanID);
            _Param.Add(weekDay);
            string[] specifiedUrl = null;
            return (List<AlneDor.Model.BsDocRegType>) TheReQuseter.RequseteWeb(this.ApiTypeMap.MapConfigKey, "AlneDor.IBusiness.OuSystem.IOuPatientBusiness", "GetDocLimitNum", _Param, specifiedUrl, this.GetOneUrl());
        }
        
        public global::System.Collections.Generic.List<global::AlneDor.Model.OuHosInfo> GetRegOuHosInfoLst(System.DateTime regTime, int timeSpanID, int regDept, int doctorID)
        {
            List<object> _Param = new List<object>();
            _Param.Add(regTime);
            _Param.Add(timeSpanID);
            _Param.Add(regDept);
            _Param.Add(doctorID);
            string[] specifiedUrl = null;
            return (List<AlneDor.Model.OuHosInfo>) TheReQuseter.RequseteWeb(this.ApiTypeMap.MapConfigKey, "AlneDor.IBusiness.OuSystem.IOuPatientBusiness", "GetRegOuHosInfoLst", _Param, specifiedUrl, this.GetOneUrl());
        }
        
        public global::System.Collections.Generic.List<global::AlneDor.Model.OuHosInfo> GetOuHosInfo(System.DateTime regTime)
        {
            List<object> _Param = new List<object>();
            _Param.Add(regTime);
            string[] specifiedUrl = null;
            return (List<AlneDor.Model.OuHosInfo>) TheReQuseter.RequseteWeb(this.ApiTypeMap.MapConfigKey, "AlneDor.IBusiness.OuSystem.IOuPatientBusiness", "GetOuHosInfo", _Param, specifiedUrl, this.GetOneUrl());
        }
        
        public global::System.Collections.Generic.List<global::AlneDor.Model.Custom.uspHisOuPatientQry> GetAdviserList(int adviserID, int locationID, int adviserStatus)
        {
            List<object> _Param = new List<object>();
            _Param.Add(adviserID);
            _Param.Add(locationID);
            _Param.Add(adviserStatus);
            string[] specifiedUrl = null;
            return (List<AlneDor.Model.Custom.uspHisOuPatientQry>) TheReQuseter.RequseteWeb(this.ApiTypeMap.MapConfigKey, "AlneDor.IBusiness.OuSystem.IOuPatientBusiness", "GetAdviserList", _Param, specifiedUrl, this.GetOneUrl());
        }
        
        public global::System.Collections.Generic.List<global::AlneDor.Model.OuRecipeDtl> GetTjOuRecipeDtl(int mzRegID)
        {
            List<object> _Param = new List<object>();
            _Param.Add(mzRegID);
            string[] specifiedUrl = null;
            return (List<AlneDor.Model.OuRecipeDtl>) TheReQuseter.RequseteWeb(this.ApiTypeMap.MapConfigKey, "AlneDor.IBusiness.OuSystem.IOuPatientBusiness", "GetTjOuRecipeDtl", _Param, specifiedUrl, this.GetOneUrl());
        }
        
        public global::System.Collections.Generic.List<global::AlneDor.Model.MyAffairs> GetLstMyAffairsByDateAndOperID(int operID, System.DateTime beginDate, System.DateTime endDate)
        {
            List<object> _Param = new List<object>();
            _Param.Add(operID);
            _Param.Add(beginDate);
            _Param.Add(endDate);
            string[] specifiedUrl = null;
            return (List<AlneDor.Model.MyAffairs>) TheReQuseter.RequseteWeb(this.ApiTypeMap.MapConfigKey, "AlneDor.IBusiness.OuSystem.IOuPatientBusiness", "GetLstMyAffairsByDateAndOperID", _Param, specifiedUrl, this.GetOneUrl());
        }
        
        public global::System.Collections.Generic.List<global::AlneDor.Model.Custom.uspWeeklyEmrQry> GetWeeklyList(System.DateTime beginDate, System.DateTime endDate, int operID)
        {
            List<object> _Param = new List<object>();
            _Param.Add(beginDate);
            _Param.Add(endDate);
            _Param.Add(operID);
            string[] specifiedUrl = null;
            return (List<AlneDor.Model.Custom.uspWeeklyEmrQry>) TheReQuseter.RequseteWeb(this.ApiTypeMap.MapConfigKey, "AlneDor.IBusiness.OuSystem.IOuPatientBusiness", "GetWeeklyList", _Param, specifiedUrl, this.GetOneUrl());
        }
        
        public global::AlneDor.Model.Parameter.ReturnValue SaveFirstHmAdPatInfo(global::AlneDor.Model.HmAdPatInfo patInfo)
        {
            List<object> _Param = new List<object>();
            _Param.Add(patInfo);
            string[] specifiedUrl = null;
            return (AlneDor.Model.Parameter.ReturnValue) TheReQuseter.RequseteWeb(this.ApiTypeMap.MapConfigKey, "AlneDor.IBusiness.OuSystem.IOuPatientBusiness", "SaveFirstHmAdPatInfo", _Param, specifiedUrl, this.GetOneUrl());
        }
        
        public global::AlneDor.Model.Parameter.ReturnValue SaveFirstHmdDeng(global::AlneDor.Model.Parameter.HmDeng deng)
        {
            List<object> _Param = new List<object>();
            _Param.Add(deng);
            string[] specifiedUrl = null;
            return (AlneDor.Model.Parameter.ReturnValue) TheReQuseter.RequseteWeb(this.ApiTypeMap.MapConfigKey, "AlneDor.IBusiness.OuSystem.IOuPatientBusiness", "SaveFirstHmdDeng", _Param, specifiedUrl, this.GetOneUrl());
        }
        
        public global::AlneDor.Model.Parameter.ReturnValue SaveFirstHmFoodDeng(global::AlneDor.Model.Parameter.HmFoodDeng foodDeng)
        {
            List<object> _Param = new List<object>();
            _Param.Add(foodDeng);
            string[] specifiedUrl = null;
            return (AlneDor.Model.Parameter.ReturnValue) TheReQuseter.RequseteWeb(this.ApiTypeMap.MapConfigKey, "AlneDor.IBusiness.OuSystem.IOuPatientBusiness", "SaveFirstHmFoodDeng", _Param, specifiedUrl, this.GetOneUrl());
        }
        
        public global::AlneDor.Model.Parameter.ReturnValue SaveHealthCounselor(global::AlneDor.Model.Custom.OuHealthCounselor healthCounselor)
        {
            List<object> _Param = new List<object>();
            _Param.Add(healthCounselor);
            string[] specifiedUrl = null;
            return (AlneDor.Model.Parameter.ReturnValue) TheReQuseter.RequseteWeb(this.ApiTypeMap.MapConfigKey, "AlneDor.IBusiness.OuSystem.IOuPatientBusiness", "SaveHealthCounselor", _Param, specifiedUrl, this.GetOneUrl());
        }
        
        public global::AlneDor.Model.Parameter.ReturnValue UpdateHealthCounselor(global::AlneDor.Model.Custom.OuHealthCounselor healthCounselor)
        {
            List<object> _Param = new List<object>();
            _Param.Add(healthCounselor);
            string[] specifiedUrl = null;
            return (AlneDor.Model.Parameter.ReturnValue) TheReQuseter.RequseteWeb(this.ApiTypeMap.MapConfigKey, "AlneDor.IBusiness.OuSystem.IOuPatientBusiness", "UpdateHealthCounselor", _Param, specifiedUrl, this.GetOneUrl());
        }
        
        public global::AlneDor.Model.Custom.OuHealthCounselor GetHealthCounselorById(int healthCounselorId)
        {
            List<object> _Param = new List<object>();
            _Param.Add(healthCounselorId);
            string[] specifiedUrl = null;
            return (AlneDor.Model.Custom.OuHealthCounselor) TheReQuseter.RequseteWeb(this.ApiTypeMap.MapConfigKey, "AlneDor.IBusiness.OuSystem.IOuPatientBusiness", "GetHealthCounselorById", _Param, specifiedUrl, this.GetOneUrl());
        }
        
        public global::System.Collections.Generic.List<global::AlneDor.Model.Custom.uspOuHosInfoEx> GetLstOuHosInfoExOfHealth(int locationID, int adviserID, System.DateTime beginDate, System.DateTime endDate)
        {
            List<object> _Param = new List<object>();
            _Param.Add(locationID);
            _Param.Add(adviserID);
            _Param.Add(beginDate);
            _Param.Add(endDate);
            string[] specifiedUrl = null;
            return (List<AlneDor.Model.Custom.uspOuHosInfoEx>) TheReQuseter.RequseteWeb(this.ApiTypeMap.MapConfigKey, "AlneDor.IBusiness.OuSystem.IOuPatientBusiness", "GetLstOuHosInfoExOfHealth", _Param, specifiedUrl, this.GetOneUrl());
        }
    }
}
