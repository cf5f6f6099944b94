#pragma warning disable 1591
using System;
using System.Collections.Generic;
using AlneDor.Model;
using AlneDor.Model.Parameter;
using AlneDor.Framework.Services;
using AlneDor.Model.Custom;
using AlneDor.Model.Custom.UspModel;
using AlneDor.Model.Custom;
using AlneDor.IServices.OuSystem;


namespace Proxy_AlneDor.IServices.OuSystem
{
	public partial class ProxyFor_IOuClinicDiagnosisService : WebBridgeEndpoint.ProxyBase ,IOuClinicDiagnosisService
	{

        /// <summary>
        /// The list carries no names, so only the position of each Add ties a value to its
        /// parameter. Here locationId is element 0, doctorId element 1, isAlready element 2,
        /// isPreReg element 3, fromTime element 4 and toTime element 5. A signature change has to
        /// be repeated in these Add calls, and the signature must stay identical to the one in
        /// IOuClinicDiagnosisService or the class no longer compiles as its implementation.
        /// </summary>
        public List<AlneDor.Model.Custom.uspHisOuPatientQry>GetRegisterList(int locationId, int doctorId, bool isAlready, bool isPreReg, DateTime fromTime, DateTime toTime)
		{
var parameters = new List<object>();
parameters.Add(locationId);
parameters.Add(doctorId);
parameters.Add(isAlready);
parameters.Add(isPreReg);
parameters.Add(fromTime);
parameters.Add(toTime);
// Left null because the method is not generic, so there are no type argument names to send with
// the request.
string[] typeParameterNames = null;
// The method name travels as plain text, so renaming the method does not update this string and
// the compiler cannot catch a mismatch. If the returned object is not a List of
// uspHisOuPatientQry, the cast throws InvalidCastException; a null result passes through as null.
return (List<AlneDor.Model.Custom.uspHisOuPatientQry>)TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey, "AlneDor.IServices.OuSystem.IOuClinicDiagnosisService", "GetRegisterList", parameters, typeParameterNames, GetOneUrl());
		}


        /// <summary>
        /// Sends four values in the order locationId, doctorId, CanSeeIllness, partName. partName
        /// is added as given, including null or empty, because nothing here checks it.
        /// </summary>
        public List<AlneDor.Model.Custom.uspHisOuPatientQry>GetAllRegisterList(int locationId, int doctorId, bool CanSeeIllness, string partName)
		{
var parameters = new List<object>();
parameters.Add(locationId);
parameters.Add(doctorId);
parameters.Add(CanSeeIllness);
parameters.Add(partName);
string[] typeParameterNames = null;
return (List<AlneDor.Model.Custom.uspHisOuPatientQry>)TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey, "AlneDor.IServices.OuSystem.IOuClinicDiagnosisService", "GetAllRegisterList", parameters, typeParameterNames, GetOneUrl());
		}


        /// <summary>
        /// Has the same two-element shape as GetLstTodayPreOuhosInfo below, with locationId first
        /// and doctorId second. The method name string is the only thing that tells the two
        /// requests apart.
        /// </summary>
        public List<AlneDor.Model.Custom.uspHisOuPatientQry>GetOutOfTimeReg(int locationId, int doctorId)
		{
var parameters = new List<object>();
parameters.Add(locationId);
parameters.Add(doctorId);
string[] typeParameterNames = null;
return (List<AlneDor.Model.Custom.uspHisOuPatientQry>)TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey, "AlneDor.IServices.OuSystem.IOuClinicDiagnosisService", "GetOutOfTimeReg", parameters, typeParameterNames, GetOneUrl());
		}


        /// <summary>
        /// A twin of GetOutOfTimeReg. Only the method name string differs, so copying one into the
        /// other must update that string as well.
        /// </summary>
        public List<AlneDor.Model.Custom.uspHisOuPatientQry>GetLstTodayPreOuhosInfo(int locationId, int doctorId)
		{
var parameters = new List<object>();
parameters.Add(locationId);
parameters.Add(doctorId);
string[] typeParameterNames = null;
return (List<AlneDor.Model.Custom.uspHisOuPatientQry>)TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey, "AlneDor.IServices.OuSystem.IOuClinicDiagnosisService", "GetLstTodayPreOuhosInfo", parameters, typeParameterNames, GetOneUrl());
		}


 
        /// <summary>
        /// The single string is added untouched. Nothing in this method trims, checks or interprets
        /// it.
        /// </summary>
        public List<AlneDor.Model.Custom.uspHisOuPatientQry>GetPatientAllRegisterList(string conditionname)
		{
var parameters = new List<object>();
parameters.Add(conditionname);
string[] typeParameterNames = null;
return (List<AlneDor.Model.Custom.uspHisOuPatientQry>)TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey, "AlneDor.IServices.OuSystem.IOuClinicDiagnosisService", "GetPatientAllRegisterList", parameters, typeParameterNames, GetOneUrl());
		}


        /// <summary>
        /// Returns one record rather than a list. The cast to a reference type lets a null reply
        /// come back as null, so callers should be ready for null here.
        /// </summary>
        public AlneDor.Model.Custom.uspHisOuPatientQry GetOuPatientQry(int mzRegID)
		{
var parameters = new List<object>();
parameters.Add(mzRegID);
string[] typeParameterNames = null;
return (AlneDor.Model.Custom.uspHisOuPatientQry)TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey, "AlneDor.IServices.OuSystem.IOuClinicDiagnosisService", "GetOuPatientQry", parameters, typeParameterNames, GetOneUrl());
		}


        /// <summary>
        /// Sends six values: the detail list and the patient object go first as whole objects,
        /// followed by loctionid, hospitalId, doctorId and IsDisposal in that order. Both objects
        /// are added to the list as references; this method makes no copy of them.
        /// </summary>
        public AlneDor.Model.Parameter.ReturnValue SaveOuClinicDiagnosis(List<AlneDor.Model.Custom.UspToothChargeRecipeDtl> lstOuRecipeDtl, AlneDor.Model.Custom.uspHisOuPatientQry currentPatient, int loctionid, int hospitalId, int doctorId, bool IsDisposal)
		{
var parameters = new List<object>();
parameters.Add(lstOuRecipeDtl);
parameters.Add(currentPatient);
parameters.Add(loctionid);
parameters.Add(hospitalId);
parameters.Add(doctorId);
parameters.Add(IsDisposal);
string[] typeParameterNames = null;
return (AlneDor.Model.Parameter.ReturnValue)TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey, "AlneDor.IServices.OuSystem.IOuClinicDiagnosisService", "SaveOuClinicDiagnosis", parameters, typeParameterNames, GetOneUrl());
		}


        /// <summary>
        /// A single patient id is the only element, and the result is a list of booking detail
        /// rows.
        /// </summary>
        public List<AlneDor.Model.Custom.UspPatBookDtlQry>GetPatBookDtl(int patId)
		{
var parameters = new List<object>();
parameters.Add(patId);
string[] typeParameterNames = null;
return (List<AlneDor.Model.Custom.UspPatBookDtlQry>)TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey, "AlneDor.IServices.OuSystem.IOuClinicDiagnosisService", "GetPatBookDtl", parameters, typeParameterNames, GetOneUrl());
		}


        /// <summary>
        /// Same one-id shape as GetPatBookDtl. Only the method name string and the cast type
        /// differ.
        /// </summary>
        public List<AlneDor.Model.Custom.UspFollowPatientQry>GetFollowPatientQry(int patId)
		{
var parameters = new List<object>();
parameters.Add(patId);
string[] typeParameterNames = null;
return (List<AlneDor.Model.Custom.UspFollowPatientQry>)TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey, "AlneDor.IServices.OuSystem.IOuClinicDiagnosisService", "GetFollowPatientQry", parameters, typeParameterNames, GetOneUrl());
		}


        /// <summary>
        /// The doctor id leads (element 0), followed by the start and end of the range (elements 1
        /// and 2). Nothing here checks that startTime precedes endTime.
        /// </summary>
        public List<AlneDor.Model.Custom.UspPreRegInfoQry>GetPreRegInfoByDoctorIDTime(int doctorId, DateTime startTime, DateTime endTime)
		{
var parameters = new List<object>();
parameters.Add(doctorId);
parameters.Add(startTime);
parameters.Add(endTime);
string[] typeParameterNames = null;
return (List<AlneDor.Model.Custom.UspPreRegInfoQry>)TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey, "AlneDor.IServices.OuSystem.IOuClinicDiagnosisService", "GetPreRegInfoByDoctorIDTime", parameters, typeParameterNames, GetOneUrl());
		}


        /// <summary>
        /// userID is element 0 and source element 1. source is sent as given, null included.
        /// </summary>
        public List<AlneDor.Model.UserEnterMemory>GetUserEnterMemory(int userID, string source)
		{
var parameters = new List<object>();
parameters.Add(userID);
parameters.Add(source);
string[] typeParameterNames = null;
return (List<AlneDor.Model.UserEnterMemory>)TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey, "AlneDor.IServices.OuSystem.IOuClinicDiagnosisService", "GetUserEnterMemory", parameters, typeParameterNames, GetOneUrl());
		}


        /// <summary>
        /// Only the doctor id is sent. Unlike most list queries in this class, the result is a list
        /// of the model type FollowPatient rather than a custom query row.
        /// </summary>
        public List<AlneDor.Model.FollowPatient>GetNoFollowPatientList(int doctorID)
		{
var parameters = new List<object>();
parameters.Add(doctorID);
string[] typeParameterNames = null;
return (List<AlneDor.Model.FollowPatient>)TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey, "AlneDor.IServices.OuSystem.IOuClinicDiagnosisService", "GetNoFollowPatientList", parameters, typeParameterNames, GetOneUrl());
		}


        /// <summary>
        /// The date goes first and the doctor id second. This is the reverse of
        /// GetPreRegInfoByDoctorIDTime, where the doctor id leads, because each method keeps its
        /// own declaration order.
        /// </summary>
        public List<AlneDor.Model.OuHosInfo>GetBookingPats(DateTime date, int doctorID)
		{
var parameters = new List<object>();
parameters.Add(date);
parameters.Add(doctorID);
string[] typeParameterNames = null;
return (List<AlneDor.Model.OuHosInfo>)TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey, "AlneDor.IServices.OuSystem.IOuClinicDiagnosisService", "GetBookingPats", parameters, typeParameterNames, GetOneUrl());
		}


        /// <summary>
        /// The whole query object is added as one element, so its fields reach the request together
        /// instead of as separate list entries.
        /// </summary>
        public List<AlneDor.Model.Custom.UspPatientQry>SearchPatientQry(AlneDor.Model.Parameter.PMPatientQuery pmPatientQuery)
		{
var parameters = new List<object>();
parameters.Add(pmPatientQuery);
string[] typeParameterNames = null;
return (List<AlneDor.Model.Custom.UspPatientQry>)TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey, "AlneDor.IServices.OuSystem.IOuClinicDiagnosisService", "SearchPatientQry", parameters, typeParameterNames, GetOneUrl());
		}


        /// <summary>
        /// Here the time range leads (elements 0 and 1) and doctorID, locationID and partName
        /// follow as elements 2 to 4. GetRegisterList does the opposite, with the ids first and the
        /// range last.
        /// </summary>
        public List<AlneDor.Model.Custom.uspHisOuPatientQry>SearchOuPatientQryByDate(DateTime startTime, DateTime endTime, int doctorID, int locationID, string partName)
		{
var parameters = new List<object>();
parameters.Add(startTime);
parameters.Add(endTime);
parameters.Add(doctorID);
parameters.Add(locationID);
parameters.Add(partName);
string[] typeParameterNames = null;
return (List<AlneDor.Model.Custom.uspHisOuPatientQry>)TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey, "AlneDor.IServices.OuSystem.IOuClinicDiagnosisService", "SearchOuPatientQryByDate", parameters, typeParameterNames, GetOneUrl());
		}


        /// <summary>
        /// Sends one registration id and casts the reply to a list of tooth position report rows.
        /// </summary>
        public List<AlneDor.Model.Custom.RptToothPosition>GetToothCaseHistoryFromToothEmr(int mzRegid)
		{
var parameters = new List<object>();
parameters.Add(mzRegid);
string[] typeParameterNames = null;
return (List<AlneDor.Model.Custom.RptToothPosition>)TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey, "AlneDor.IServices.OuSystem.IOuClinicDiagnosisService", "GetToothCaseHistoryFromToothEmr", parameters, typeParameterNames, GetOneUrl());
		}


        /// <summary>
        /// Four values in order: time, doctorid, timespansubid, locationId. GetPreOuHosInfoByTime
        /// below sends only the first and last of these.
        /// </summary>
        public List<AlneDor.Model.Custom.UspPreRegInfoQry>GetPreOuHosInfo(DateTime time, int doctorid, int timespansubid, int locationId)
		{
var parameters = new List<object>();
parameters.Add(time);
parameters.Add(doctorid);
parameters.Add(timespansubid);
parameters.Add(locationId);
string[] typeParameterNames = null;
return (List<AlneDor.Model.Custom.UspPreRegInfoQry>)TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey, "AlneDor.IServices.OuSystem.IOuClinicDiagnosisService", "GetPreOuHosInfo", parameters, typeParameterNames, GetOneUrl());
		}


        /// <summary>
        /// time is element 0 and locationId element 1. There is no doctor filter, unlike
        /// GetPreOuHosInfo.
        /// </summary>
        public List<AlneDor.Model.OuHosInfo>GetPreOuHosInfoByTime(DateTime time, int locationId)
		{
var parameters = new List<object>();
parameters.Add(time);
parameters.Add(locationId);
string[] typeParameterNames = null;
return (List<AlneDor.Model.OuHosInfo>)TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey, "AlneDor.IServices.OuSystem.IOuClinicDiagnosisService", "GetPreOuHosInfoByTime", parameters, typeParameterNames, GetOneUrl());
		}


        /// <summary>
        /// The result is unboxed to int, which needs the returned object to be exactly a boxed int.
        /// A null reply throws NullReferenceException, and a boxed long or short throws
        /// InvalidCastException.
        /// </summary>
        public int CheckPatientRepeatWebPreReg(int patID, int doctorID, int timeSpanSubID, int locationID, DateTime preRegTime)
		{
var parameters = new List<object>();
parameters.Add(patID);
parameters.Add(doctorID);
parameters.Add(timeSpanSubID);
parameters.Add(locationID);
parameters.Add(preRegTime);
string[] typeParameterNames = null;
return (int)TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey, "AlneDor.IServices.OuSystem.IOuClinicDiagnosisService", "CheckPatientRepeatWebPreReg", parameters, typeParameterNames, GetOneUrl());
		}


        /// <summary>
        /// Takes the patient id as the only value, while GetAllRegisterList takes location and
        /// doctor filters. Both cast to the same row type.
        /// </summary>
        public List<AlneDor.Model.Custom.uspHisOuPatientQry>GetAllRegisterListByPatID(int patID)
		{
var parameters = new List<object>();
parameters.Add(patID);
string[] typeParameterNames = null;
return (List<AlneDor.Model.Custom.uspHisOuPatientQry>)TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey, "AlneDor.IServices.OuSystem.IOuClinicDiagnosisService", "GetAllRegisterListByPatID", parameters, typeParameterNames, GetOneUrl());
		}


        /// <summary>
        /// Shares its parameter and return type with GetTreatmentPlanByHosIDForCashier. Only the
        /// method name string separates them.
        /// </summary>
        public List<AlneDor.Model.Custom.UspOuRecipeDtl>GetTreatmentPlanByHosID(int ouHosInfoID)
		{
var parameters = new List<object>();
parameters.Add(ouHosInfoID);
string[] typeParameterNames = null;
return (List<AlneDor.Model.Custom.UspOuRecipeDtl>)TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey, "AlneDor.IServices.OuSystem.IOuClinicDiagnosisService", "GetTreatmentPlanByHosID", parameters, typeParameterNames, GetOneUrl());
		}


        /// <summary>
        /// Sends the whole plan object as element 0 and expects a ReturnValue back. SaveRecipePlan
        /// and SaveOuRecipe send the same parameter type and differ only in the name string.
        /// </summary>
        public AlneDor.Model.Parameter.ReturnValue SaveTreatmentPlan(AlneDor.Model.Parameter.PMTreatmentPlan pmTreatmentPlan)
		{
var parameters = new List<object>();
parameters.Add(pmTreatmentPlan);
string[] typeParameterNames = null;
return (AlneDor.Model.Parameter.ReturnValue)TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey, "AlneDor.IServices.OuSystem.IOuClinicDiagnosisService", "SaveTreatmentPlan", parameters, typeParameterNames, GetOneUrl());
		}


        public AlneDor.Model.Parameter.ReturnValue SaveRecipePlan(AlneDor.Model.Parameter.PMTreatmentPlan pmTreatmentPlan)
		{
var parameters = new List<object>();
parameters.Add(pmTreatmentPlan);
string[] typeParameterNames = null;
return (AlneDor.Model.Parameter.ReturnValue)TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey, "AlneDor.IServices.OuSystem.IOuClinicDiagnosisService", "SaveRecipePlan", parameters, typeParameterNames, GetOneUrl());
		}


        /// <summary>
        /// Returns model OuRecipeDtl rows, while GetExecuteOuRecipeDtl below takes the same id but
        /// casts to the custom UspOuRecipeDtl type. Swapping the two name strings would make the
        /// casts fail.
        /// </summary>
        public List<AlneDor.Model.OuRecipeDtl>GetVisitOuRecipeDtl(int mzregID)
		{
var parameters = new List<object>();
parameters.Add(mzregID);
string[] typeParameterNames = null;
return (List<AlneDor.Model.OuRecipeDtl>)TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey, "AlneDor.IServices.OuSystem.IOuClinicDiagnosisService", "GetVisitOuRecipeDtl", parameters, typeParameterNames, GetOneUrl());
		}


        public List<AlneDor.Model.Custom.UspOuRecipeDtl>GetExecuteOuRecipeDtl(int mzregID)
		{
var parameters = new List<object>();
parameters.Add(mzregID);
string[] typeParameterNames = null;
return (List<AlneDor.Model.Custom.UspOuRecipeDtl>)TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey, "AlneDor.IServices.OuSystem.IOuClinicDiagnosisService", "GetExecuteOuRecipeDtl", parameters, typeParameterNames, GetOneUrl());
		}


        /// <summary>
        /// The compiler fills in the optional defaults (clinicNo 0, empty patName and patPhone,
        /// checkNoAttach true) at the call site, so all seven values are always added. A call made
        /// through the interface uses the interface's defaults rather than these.
        /// </summary>
        public List<AlneDor.Model.OuRecipeDtl>GetAllRecipeDtl(int locationID, int patid, bool canSeeIllness, int clinicNo = 0,string patName="",string patPhone="",bool checkNoAttach = true)
		{
var parameters = new List<object>();
parameters.Add(locationID);
parameters.Add(patid);
parameters.Add(canSeeIllness);
parameters.Add(clinicNo);
parameters.Add(patName);
parameters.Add(patPhone);
parameters.Add(checkNoAttach);
string[] typeParameterNames = null;
return (List<AlneDor.Model.OuRecipeDtl>)TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey, "AlneDor.IServices.OuSystem.IOuClinicDiagnosisService", "GetAllRecipeDtl", parameters, typeParameterNames, GetOneUrl());
		}


        /// <summary>
        /// A single id is sent, and the reply is cast to a list of print tip rows.
        /// </summary>
        public List<AlneDor.Model.Custom.PrintGuideTips>GetPrintTJTips(int ouhosID)
		{
var parameters = new List<object>();
parameters.Add(ouhosID);
string[] typeParameterNames = null;
return (List<AlneDor.Model.Custom.PrintGuideTips>)TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey, "AlneDor.IServices.OuSystem.IOuClinicDiagnosisService", "GetPrintTJTips", parameters, typeParameterNames, GetOneUrl());
		}


        /// <summary>
        /// The cast to string lets a null reply come back as null. Any other non-string object
        /// throws InvalidCastException.
        /// </summary>
        public string GetNewPatientItemName(int mzregID)
		{
var parameters = new List<object>();
parameters.Add(mzregID);
string[] typeParameterNames = null;
return (string)TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey, "AlneDor.IServices.OuSystem.IOuClinicDiagnosisService", "GetNewPatientItemName", parameters, typeParameterNames, GetOneUrl());
		}


        public List<AlneDor.Model.Custom.UspOuRecipeDtl>GetTreatmentPlanByHosIDForCashier(int ouHosInfoID)
		{
var parameters = new List<object>();
parameters.Add(ouHosInfoID);
string[] typeParameterNames = null;
return (List<AlneDor.Model.Custom.UspOuRecipeDtl>)TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey, "AlneDor.IServices.OuSystem.IOuClinicDiagnosisService", "GetTreatmentPlanByHosIDForCashier", parameters, typeParameterNames, GetOneUrl());
		}


        /// <summary>
        /// The query object is the only element, as in SearchPatientQry, but the reply is cast to
        /// recipe detail rows.
        /// </summary>
        public List<AlneDor.Model.Custom.UspOuRecipeDtl>SearchLLOuRecipeDtl(AlneDor.Model.Parameter.PMPatientQuery pMPQ)
		{
var parameters = new List<object>();
parameters.Add(pMPQ);
string[] typeParameterNames = null;
return (List<AlneDor.Model.Custom.UspOuRecipeDtl>)TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey, "AlneDor.IServices.OuSystem.IOuClinicDiagnosisService", "SearchLLOuRecipeDtl", parameters, typeParameterNames, GetOneUrl());
		}


        /// <summary>
        /// Same single-query-object shape. The result type comes from the UspModel namespace.
        /// </summary>
        public List<AlneDor.Model.Custom.UspModel.uspPhysicalTestQuery>SearchPhysicalTestQuery(AlneDor.Model.Parameter.PMPatientQuery pmp)
		{
var parameters = new List<object>();
parameters.Add(pmp);
string[] typeParameterNames = null;
return (List<AlneDor.Model.Custom.UspModel.uspPhysicalTestQuery>)TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey, "AlneDor.IServices.OuSystem.IOuClinicDiagnosisService", "SearchPhysicalTestQuery", parameters, typeParameterNames, GetOneUrl());
		}


        /// <summary>
        /// isGetIllName defaults to true at compile time, so a call that omits it still sends true
        /// as element 2 after mzregID and patid.
        /// </summary>
        public AlneDor.Model.AdEmr LoadAllDocPatient(int mzregID, int patid, bool isGetIllName = true)
		{
var parameters = new List<object>();
parameters.Add(mzregID);
parameters.Add(patid);
parameters.Add(isGetIllName);
string[] typeParameterNames = null;
return (AlneDor.Model.AdEmr)TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey, "AlneDor.IServices.OuSystem.IOuClinicDiagnosisService", "LoadAllDocPatient", parameters, typeParameterNames, GetOneUrl());
		}


        /// <summary>
        /// The query object is element 0 and the canSeeIllness flag element 1.
        /// </summary>
        public List<AlneDor.Model.Custom.UspModel.PatientTempate>SearchPatientOrVIPList(AlneDor.Model.Parameter.PMPatientQuery pmPQry, bool canSeeIllness)
		{
var parameters = new List<object>();
parameters.Add(pmPQry);
parameters.Add(canSeeIllness);
string[] typeParameterNames = null;
return (List<AlneDor.Model.Custom.UspModel.PatientTempate>)TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey, "AlneDor.IServices.OuSystem.IOuClinicDiagnosisService", "SearchPatientOrVIPList", parameters, typeParameterNames, GetOneUrl());
		}


        /// <summary>
        /// The recipe detail id, the flag and the planned time go out as elements 0, 1 and 2. The
        /// flag and the time are sent together whatever the flag's value.
        /// </summary>
        public AlneDor.Model.Parameter.ReturnValue DealPatExecute(int ouRecipeDtlId, bool isPatExecute, DateTime planExecuteTime)
		{
var parameters = new List<object>();
parameters.Add(ouRecipeDtlId);
parameters.Add(isPatExecute);
parameters.Add(planExecuteTime);
string[] typeParameterNames = null;
return (AlneDor.Model.Parameter.ReturnValue)TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey, "AlneDor.IServices.OuSystem.IOuClinicDiagnosisService", "DealPatExecute", parameters, typeParameterNames, GetOneUrl());
		}

        /// <summary>
        /// The delete list is added before the save list. SaveQCReagentBatches, SaveQCDetection,
        /// SaveTjChannel and SaveMedicalHistory use the same order.
        /// </summary>
        public AlneDor.Model.Parameter.ReturnValue SaveBsQCstandard(List<AlneDor.Model.QCstandard> delBsQCstandard, List<AlneDor.Model.QCstandard> lstBsQCstandard)
		{
var parameters = new List<object>();
parameters.Add(delBsQCstandard);
parameters.Add(lstBsQCstandard);
string[] typeParameterNames = null;
return (AlneDor.Model.Parameter.ReturnValue)TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey, "AlneDor.IServices.OuSystem.IOuClinicDiagnosisService", "SaveBsQCstandard", parameters, typeParameterNames, GetOneUrl());
		}

        /// <summary>
        /// Same delete-then-save pair as SaveBsQCstandard, for reagent batch rows.
        /// </summary>
        public AlneDor.Model.Parameter.ReturnValue SaveQCReagentBatches(List<AlneDor.Model.QCReagentBatches> delQCReagentBatches, List<AlneDor.Model.QCReagentBatches> lstQCReagentBatches)
		{
var parameters = new List<object>();
parameters.Add(delQCReagentBatches);
parameters.Add(lstQCReagentBatches);
string[] typeParameterNames = null;
return (AlneDor.Model.Parameter.ReturnValue)TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey, "AlneDor.IServices.OuSystem.IOuClinicDiagnosisService", "SaveQCReagentBatches", parameters, typeParameterNames, GetOneUrl());
		}

        /// <summary>
        /// Delete list first and save list second. GetQCDetection reads the same entity back.
        /// </summary>
        public AlneDor.Model.Parameter.ReturnValue SaveQCDetection(List<AlneDor.Model.QCDetection> delQCDetection, List<AlneDor.Model.QCDetection> lstQCDetection)
		{
var parameters = new List<object>();
parameters.Add(delQCDetection);
parameters.Add(lstQCDetection);
string[] typeParameterNames = null;
return (AlneDor.Model.Parameter.ReturnValue)TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey, "AlneDor.IServices.OuSystem.IOuClinicDiagnosisService", "SaveQCDetection", parameters, typeParameterNames, GetOneUrl());
		}
        /// <summary>
        /// With no arguments the list stays empty but is still passed, not null, so the request has
        /// the same shape as every other call here.
        /// </summary>
        public List<AlneDor.Model.QCDetection> GetQCDetection()
		{
var parameters = new List<object>();
string[] typeParameterNames = null;
return (List<AlneDor.Model.QCDetection>)TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey, "AlneDor.IServices.OuSystem.IOuClinicDiagnosisService", "GetQCDetection", parameters, typeParameterNames, GetOneUrl());
		}
        /// <summary>
        /// Delete list at element 0 and save list at element 1, matching the other paired save
        /// calls except SaveTjItemInterface.
        /// </summary>
        public AlneDor.Model.Parameter.ReturnValue SaveTjChannel(List<AlneDor.Model.TjChannel> delTjChannel, List<AlneDor.Model.TjChannel> lstTjChannel)
		{
var parameters = new List<object>();
parameters.Add(delTjChannel);
parameters.Add(lstTjChannel);
string[] typeParameterNames = null;
return (AlneDor.Model.Parameter.ReturnValue)TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey, "AlneDor.IServices.OuSystem.IOuClinicDiagnosisService", "SaveTjChannel", parameters, typeParameterNames, GetOneUrl());
		}
        /// <summary>
        /// Seven filters in order: the two range bounds, then patid, itemid, CKMId and QCstandId,
        /// with the reagent lot string last at element 6.
        /// </summary>
        public List<AlneDor.Model.Custom.uspQCDetection> SearchQualityControl(DateTime startTime, DateTime endTime, int patid, int itemid, int CKMId, int QCstandId, string QCReagentlot)
		{
var parameters = new List<object>();
parameters.Add(startTime);
parameters.Add(endTime);
parameters.Add(patid);
parameters.Add(itemid);
parameters.Add(CKMId);
parameters.Add(QCstandId);
parameters.Add(QCReagentlot); 
string[] typeParameterNames = null;
return (List<AlneDor.Model.Custom.uspQCDetection>)TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey, "AlneDor.IServices.OuSystem.IOuClinicDiagnosisService", "SearchQualityControl", parameters, typeParameterNames, GetOneUrl());
		}
        /// <summary>
        /// ckmid is element 0 and classid element 1.
        /// </summary>
        public List<AlneDor.Model.BsTjItem> GetListbstjitem(int ckmid,int classid)
		{
var parameters = new List<object>();
parameters.Add(ckmid);
parameters.Add(classid); 
string[] typeParameterNames = null;
return (List<AlneDor.Model.BsTjItem>)TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey, "AlneDor.IServices.OuSystem.IOuClinicDiagnosisService", "GetListbstjitem", parameters, typeParameterNames, GetOneUrl());
		}
        /// <summary>
        /// The whole list of custom detection rows is sent as a single element.
        /// </summary>
        public AlneDor.Model.Parameter.ReturnValue SaveQC(List<AlneDor.Model.Custom.uspQCDetection> lstuspQCDetection)
		{
var parameters = new List<object>();
parameters.Add(lstuspQCDetection);
string[] typeParameterNames = null;
return (AlneDor.Model.Parameter.ReturnValue)TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey, "AlneDor.IServices.OuSystem.IOuClinicDiagnosisService", "SaveQC", parameters, typeParameterNames, GetOneUrl());
		}

        /// <summary>
        /// Unlike the other paired save calls in this class, the save list goes first (element 0)
        /// and delList second. Switching these Add calls to match the others would swap the lists'
        /// roles in the request.
        /// </summary>
        public AlneDor.Model.Parameter.ReturnValue SaveTjItemInterface(List<AlneDor.Model.TjItemInterface> List, List<AlneDor.Model.TjItemInterface> delList)
		{
var parameters = new List<object>();
parameters.Add(List);
parameters.Add(delList);
string[] typeParameterNames = null;
return (AlneDor.Model.Parameter.ReturnValue)TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey, "AlneDor.IServices.OuSystem.IOuClinicDiagnosisService", "SaveTjItemInterface", parameters, typeParameterNames, GetOneUrl());
		}

        /// <summary>
        /// Nothing in this method writes back into recipeDtlList. Results arrive only through the
        /// returned list, which callers should use.
        /// </summary>
        public List<AlneDor.Model.OuRecipeDtl> IsInOuPatientGroup(List<AlneDor.Model.OuRecipeDtl> recipeDtlList, int iD, int locationId)
		{
var parameters = new List<object>();
parameters.Add(recipeDtlList);
parameters.Add(iD);
parameters.Add(locationId);
string[] typeParameterNames = null;
return (List<AlneDor.Model.OuRecipeDtl>)TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey, "AlneDor.IServices.OuSystem.IOuClinicDiagnosisService", "IsInOuPatientGroup", parameters, typeParameterNames, GetOneUrl());
		}

        /// <summary>
        /// The single plan object is the only element, and a ReturnValue comes back.
        /// </summary>
        public AlneDor.Model.Parameter.ReturnValue SaveHealthCheckData(AlneDor.Model.PMHealthCheckPlan plan)
		{
var parameters = new List<object>();
parameters.Add(plan);
string[] typeParameterNames = null;
return (AlneDor.Model.Parameter.ReturnValue)TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey, "AlneDor.IServices.OuSystem.IOuClinicDiagnosisService", "SaveHealthCheckData", parameters, typeParameterNames, GetOneUrl());
		}

        /// <summary>
        /// The parameter OuInvoiceId is added as the only element.
        /// </summary>
        public List<AlneDor.Model.OuRecipeDtl> GetOuRecipebyHosID(int OuInvoiceId)
		{
var parameters = new List<object>();
parameters.Add(OuInvoiceId);
string[] typeParameterNames = null;
return (List<AlneDor.Model.OuRecipeDtl>)TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey, "AlneDor.IServices.OuSystem.IOuClinicDiagnosisService", "GetOuRecipebyHosID", parameters, typeParameterNames, GetOneUrl());
		}

        /// <summary>
        /// Sends a PMTreatmentPlan like SaveTreatmentPlan and SaveRecipePlan. The method name
        /// string alone selects which operation handles it.
        /// </summary>
        public AlneDor.Model.Parameter.ReturnValue SaveOuRecipe(AlneDor.Model.Parameter.PMTreatmentPlan treatmentPlanInfo)
		{
var parameters = new List<object>();
parameters.Add(treatmentPlanInfo);
string[] typeParameterNames = null;
return (AlneDor.Model.Parameter.ReturnValue)TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey, "AlneDor.IServices.OuSystem.IOuClinicDiagnosisService", "SaveOuRecipe", parameters, typeParameterNames, GetOneUrl());
		}

        /// <summary>
        /// The recommendation list is element 0 and locationId element 1. The reply is cast to a
        /// list of BsItem.
        /// </summary>
        public List<AlneDor.Model.BsItem> GetBsItemFromBsMedicineRecommend(List<AlneDor.Model.BsMedicineRecommend> MedicineRecommendList, int locationId)
		{
var parameters = new List<object>();
parameters.Add(MedicineRecommendList);
parameters.Add(locationId);
string[] typeParameterNames = null;
return (List<AlneDor.Model.BsItem>)TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey, "AlneDor.IServices.OuSystem.IOuClinicDiagnosisService", "GetBsItemFromBsMedicineRecommend", parameters, typeParameterNames, GetOneUrl());
		}

        /// <summary>
        /// The reply is unboxed to double, so it must be exactly a boxed double. A boxed decimal or
        /// int throws InvalidCastException, and null throws NullReferenceException.
        /// </summary>
        public double GetMoneywx(DateTime dateday, int docid)
		{
var parameters = new List<object>();
parameters.Add(dateday);
parameters.Add(docid);
string[] typeParameterNames = null;
return (double)TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey, "AlneDor.IServices.OuSystem.IOuClinicDiagnosisService", "GetMoneywx", parameters, typeParameterNames, GetOneUrl());
		}

        /// <summary>
        /// This is the only method here that casts to ReturnResult instead of ReturnValue. A reply
        /// of the other type throws InvalidCastException.
        /// </summary>
        public AlneDor.Model.Parameter.ReturnResult SaveRecipeExecute(List<AlneDor.Model.OuRecipeDtl> recipeDtlList, bool isCanModify, int userId)
		{
var parameters = new List<object>();
parameters.Add(recipeDtlList);
parameters.Add(isCanModify);
parameters.Add(userId);
string[] typeParameterNames = null;
return (AlneDor.Model.Parameter.ReturnResult)TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey, "AlneDor.IServices.OuSystem.IOuClinicDiagnosisService", "SaveRecipeExecute", parameters, typeParameterNames, GetOneUrl());
		}

        /// <summary>
        /// Sends only patId and casts to a list of worksheet report rows, the same type
        /// GetStrWhereRptWorkSheet returns.
        /// </summary>
        public List<AlneDor.Model.Custom.RptWorkSheet> GetRptWorkSheet(int patId)
		{
var parameters = new List<object>();
parameters.Add(patId);

string[] typeParameterNames = null;
return (List<AlneDor.Model.Custom.RptWorkSheet>)TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey, "AlneDor.IServices.OuSystem.IOuClinicDiagnosisService", "GetRptWorkSheet", parameters, typeParameterNames, GetOneUrl());
		}

        /// <summary>
        /// One patient id goes out, and referral report rows come back.
        /// </summary>
        public List<AlneDor.Model.Custom.uspReferralRdlc> GetUspReferralRdlc(int patId)
		{
var parameters = new List<object>();
parameters.Add(patId);

string[] typeParameterNames = null;
return (List<AlneDor.Model.Custom.uspReferralRdlc>)TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey, "AlneDor.IServices.OuSystem.IOuClinicDiagnosisService", "GetUspReferralRdlc", parameters, typeParameterNames, GetOneUrl());
		}

        /// <summary>
        /// A single facId is sent, and price rows come back.
        /// </summary>
        public List<AlneDor.Model.BsRestorationPrice> GetLstBsrestorationPrice(int facId)
		{
var parameters = new List<object>();
parameters.Add(facId);
string[] typeParameterNames = null;
return (List<AlneDor.Model.BsRestorationPrice>)TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey, "AlneDor.IServices.OuSystem.IOuClinicDiagnosisService", "GetLstBsrestorationPrice", parameters, typeParameterNames, GetOneUrl());
		}

        /// <summary>
        /// Five values in order: the plan, the medical record, the diagnoses to save, the ids of
        /// diagnoses to delete (plain ints, not objects) and the vital signs.
        /// </summary>
        public AlneDor.Model.Parameter.ReturnValue SaveTreatmentPlanForClinic(AlneDor.Model.Parameter.PMTreatmentPlan pmTreatmentPlan, AlneDor.Model.OuMedicalRecord medicalRecord, List<AlneDor.Model.OuDiagnosis> diagnosisSaveList, List<int> diagnosisDelList, AlneDor.Model.OuVitalSigns vitalSigns)
		{
var parameters = new List<object>();
parameters.Add(pmTreatmentPlan);
parameters.Add(medicalRecord);
parameters.Add(diagnosisSaveList);
parameters.Add(diagnosisDelList);
parameters.Add(vitalSigns); 
string[] typeParameterNames = null;
return (AlneDor.Model.Parameter.ReturnValue)TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey, "AlneDor.IServices.OuSystem.IOuClinicDiagnosisService", "SaveTreatmentPlanForClinic", parameters, typeParameterNames, GetOneUrl());
		}

        /// <summary>
        /// Delete list first and save list second, the same as the QC save methods.
        /// </summary>
        public AlneDor.Model.Parameter.ReturnValue SaveMedicalHistory(List<AlneDor.Model.MedicalHistory> delMedicalHistory, List<AlneDor.Model.MedicalHistory> lstMedicalHistory)
		{
var parameters = new List<object>();
parameters.Add(delMedicalHistory);
parameters.Add(lstMedicalHistory);
string[] typeParameterNames = null;
return (AlneDor.Model.Parameter.ReturnValue)TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey, "AlneDor.IServices.OuSystem.IOuClinicDiagnosisService", "SaveMedicalHistory", parameters, typeParameterNames, GetOneUrl());
		}

        /// <summary>
        /// Nine values in declaration order: the two send-time bounds, then searchPatID and
        /// searchBillNo as strings (elements 2 and 3), followed by the five int filters ending with
        /// WorkSheetTypeId at element 8.
        /// </summary>
        public List<AlneDor.Model.Custom.RptWorkSheet> GetStrWhereRptWorkSheet(DateTime searchSendTime, DateTime searchEndSendTime,string searchPatID, string searchBillNo, int searchOrderType, int searchEmergencyType, int SearchBsCompany, int doctorId, int WorkSheetTypeId)
		{
var parameters = new List<object>();
parameters.Add(searchSendTime);
parameters.Add(searchEndSendTime);
parameters.Add(searchPatID);
parameters.Add(searchBillNo);
parameters.Add(searchOrderType);
parameters.Add(searchEmergencyType);
parameters.Add(SearchBsCompany);
parameters.Add(doctorId);
parameters.Add(WorkSheetTypeId);
string[] typeParameterNames = null;
return (List<AlneDor.Model.Custom.RptWorkSheet>)TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey, "AlneDor.IServices.OuSystem.IOuClinicDiagnosisService", "GetStrWhereRptWorkSheet", parameters, typeParameterNames, GetOneUrl());
		}

    }
}
#pragma warning restore 1591
