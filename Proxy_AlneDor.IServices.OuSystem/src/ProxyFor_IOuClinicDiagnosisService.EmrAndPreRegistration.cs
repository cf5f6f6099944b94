#pragma warning disable 1591
using System;
using System.Collections.Generic;
using AlneDor.Model;
using AlneDor.Model.Custom;
using AlneDor.IServices.OuSystem;


namespace Proxy_AlneDor.IServices.OuSystem
{
	/// <summary>
	/// 门诊诊疗服务代理：界面调用而原代理中没有的方法
	/// </summary>
	public partial class ProxyFor_IOuClinicDiagnosisService
	{

        public List<AlneDor.Model.AdEmr> GetAdEmr(int mzRegId)
		{
var parameters = new List<object>();
parameters.Add(mzRegId);
string[] typeParameterNames = null;
return (List<AlneDor.Model.AdEmr>)TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey, "AlneDor.IServices.OuSystem.IOuClinicDiagnosisService", "GetAdEmr", parameters, typeParameterNames, GetOneUrl());
		}


        public List<AlneDor.Model.Custom.UspOuRecipeDtl> GetLLOuRecipeDtl(int mzRegId, int userId)
		{
var parameters = new List<object>();
parameters.Add(mzRegId);
parameters.Add(userId);
string[] typeParameterNames = null;
return (List<AlneDor.Model.Custom.UspOuRecipeDtl>)TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey, "AlneDor.IServices.OuSystem.IOuClinicDiagnosisService", "GetLLOuRecipeDtl", parameters, typeParameterNames, GetOneUrl());
		}


        public AlneDor.Model.Custom.UspMyBlogDoctorInfo GetMyBlogDoctorInfo(int userId)
		{
var parameters = new List<object>();
parameters.Add(userId);
string[] typeParameterNames = null;
return (AlneDor.Model.Custom.UspMyBlogDoctorInfo)TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey, "AlneDor.IServices.OuSystem.IOuClinicDiagnosisService", "GetMyBlogDoctorInfo", parameters, typeParameterNames, GetOneUrl());
		}


        public List<AlneDor.Model.Custom.UspPreRegInfoQry> GetOutPreRegInfoByDoctorIDTime(int doctorId, DateTime startTime, DateTime endTime)
		{
var parameters = new List<object>();
parameters.Add(doctorId);
parameters.Add(startTime);
parameters.Add(endTime);
string[] typeParameterNames = null;
return (List<AlneDor.Model.Custom.UspPreRegInfoQry>)TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey, "AlneDor.IServices.OuSystem.IOuClinicDiagnosisService", "GetOutPreRegInfoByDoctorIDTime", parameters, typeParameterNames, GetOneUrl());
		}


        public bool ClearOutPreRegInfo(int userId)
		{
var parameters = new List<object>();
parameters.Add(userId);
string[] typeParameterNames = null;
return (bool)TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey, "AlneDor.IServices.OuSystem.IOuClinicDiagnosisService", "ClearOutPreRegInfo", parameters, typeParameterNames, GetOneUrl());
		}
	}
}
