/*
 * Implements the IAssistFunction and IDataAnalysis interfaces on the client side by forwarding
 * every call to a remote endpoint, with no local logic. Each method packs its parameters, in
 * declaration order, into a List<object> and passes it to TheReQuseter.RequseteWeb. With it go the
 * base class's ApiTypeMap.MapConfigKey, the interface's full name as a string, the remote method
 * name, an optional array of generic type names and the URL from GetOneUrl. The returned object is
 * cast straight to the method's return type, so a result of another type throws
 * InvalidCastException and a null result comes back as null.
 */
using System.Collections.Generic;
using System.Data;
using WebBridgeEndpoint;
using AlneDor.IServices.GblSystem;
using AlneDor.Model;
using AlneDor.Model.Custom;
using AlneDor.Model.Custom.UspModel;
using AlneDor.Model.Parameter;

namespace Proxy_AlneDor.IServices.GblSystem
{
  public partial class ProxyFor_IAssistFunction:ProxyBase,IAssistFunction
  {
    /// <summary>
    /// Sends month and loc as two boxed ints, in that order, with no generic type names; the remote
    /// side matches arguments by position, so the order here must follow the remote signature.
    /// </summary>
    public List<uspAttendanceRecordQry> GetAttendanceRecordInfo(int month, int loc)
    {
      List<object> objectList = new List<object>();
      objectList.Add((object) month);
      objectList.Add((object) loc);
      string[] genericArguments = (string[]) null;
      // The interface name is a hard-coded string and nameof yields this method's own C# name, so
      // renaming either one changes what is sent and the remote side has to match.
      return (List<uspAttendanceRecordQry>) TheReQuseter.RequseteWeb(this.ApiTypeMap.MapConfigKey, "AlneDor.IServices.GblSystem.IAssistFunction", nameof (GetAttendanceRecordInfo), (IList<object>) objectList, (IList<string>) genericArguments, this.GetOneUrl());
    }

    /// <summary>
    /// The whole list is added as a single argument, so the request carries one list object rather
    /// than one argument per record; an empty or null list is forwarded as it is, with no check
    /// here.
    /// </summary>
    public ReturnValue SaveAttendanceRecord(List<AFAttendanceRecord> lstInfo)
    {
      List<object> objectList = new List<object>();
      objectList.Add((object) lstInfo);
      string[] genericArguments = (string[]) null;
      // Any returned object that is not a ReturnValue makes this cast throw InvalidCastException.
      return (ReturnValue) TheReQuseter.RequseteWeb(this.ApiTypeMap.MapConfigKey, "AlneDor.IServices.GblSystem.IAssistFunction", nameof (SaveAttendanceRecord), (IList<object>) objectList, (IList<string>) genericArguments, this.GetOneUrl());
    }
  }

  public partial class ProxyFor_IDataAnalysis : ProxyBase, IDataAnalysis
  {
    /// <summary>
    /// Generic overload: the caller's T decides the element type of the returned list.
    /// </summary>
    public List<T> GetDataAnalysisInfoByProc<T>(string procName, params object[] param)
    {
      List<object> objectList = new List<object>();
      objectList.Add((object) procName);
      // param is added as one element, the array itself, so the argument list always has exactly
      // two entries. For example, a call with procName and the values 3 and 5 sends [procName,
      // object[]{3, 5}], and a call with no extra values sends an empty array in the second slot.
      objectList.Add((object) param);
      // Unlike every other method here, a one-element array holding T's assembly-qualified name is
      // sent as the generic arguments; it is the only part of the request that tells which element
      // type the caller wants.
      string[] strArray = new string[1]
      {
        typeof (T).AssemblyQualifiedName
      };
      return (List<T>) TheReQuseter.RequseteWeb(this.ApiTypeMap.MapConfigKey, "AlneDor.IServices.GblSystem.IDataAnalysis", nameof (GetDataAnalysisInfoByProc), (IList<object>) objectList, (IList<string>) strArray, this.GetOneUrl());
    }

    /// <summary>
    /// Non-generic overload: it sends the same method name and the same two arguments as the
    /// generic version, so in the request the two differ only by this null generic-argument array,
    /// and the result is cast to DataTable instead of a list.
    /// </summary>
    public DataTable GetDataAnalysisInfoByProc(string procName, params object[] param)
    {
      List<object> objectList = new List<object>();
      objectList.Add((object) procName);
      objectList.Add((object) param);
      string[] genericArguments = (string[]) null;
      return (DataTable) TheReQuseter.RequseteWeb(this.ApiTypeMap.MapConfigKey, "AlneDor.IServices.GblSystem.IDataAnalysis", nameof (GetDataAnalysisInfoByProc), (IList<object>) objectList, (IList<string>) genericArguments, this.GetOneUrl());
    }

    /// <summary>
    /// Dates go first and loc last; no range check is done here, so an end time before the begin
    /// time is forwarded unchanged.
    /// </summary>
    public List<uspChargeStatistics> GetChargeStatisticsInfo(System.DateTime beginTime, System.DateTime endTime, int loc)
    {
      List<object> objectList = new List<object>();
      objectList.Add((object) beginTime);
      objectList.Add((object) endTime);
      objectList.Add((object) loc);
      string[] genericArguments = (string[]) null;
      return (List<uspChargeStatistics>) TheReQuseter.RequseteWeb(this.ApiTypeMap.MapConfigKey, "AlneDor.IServices.GblSystem.IDataAnalysis", nameof (GetChargeStatisticsInfo), (IList<object>) objectList, (IList<string>) genericArguments, this.GetOneUrl());
    }

    /// <summary>
    /// Same begin, end, loc layout as GetChargeStatisticsInfo, with the DateTime values boxed and
    /// sent without any conversion.
    /// </summary>
    public List<uspSCChargeByNurse> SCChargeByNurse(System.DateTime begintime, System.DateTime endtime, int loc)
    {
      List<object> objectList = new List<object>();
      objectList.Add((object) begintime);
      objectList.Add((object) endtime);
      objectList.Add((object) loc);
      string[] genericArguments = (string[]) null;
      return (List<uspSCChargeByNurse>) TheReQuseter.RequseteWeb(this.ApiTypeMap.MapConfigKey, "AlneDor.IServices.GblSystem.IDataAnalysis", nameof (SCChargeByNurse), (IList<object>) objectList, (IList<string>) genericArguments, this.GetOneUrl());
    }

    /// <summary>
    /// Another three-argument request in the begin, end, loc order; only the method name and the
    /// result type differ from its neighbours.
    /// </summary>
    public List<uspPatCategory> GetPatCategory(System.DateTime begintime, System.DateTime endtime, int loc)
    {
      List<object> objectList = new List<object>();
      objectList.Add((object) begintime);
      objectList.Add((object) endtime);
      objectList.Add((object) loc);
      string[] genericArguments = (string[]) null;
      return (List<uspPatCategory>) TheReQuseter.RequseteWeb(this.ApiTypeMap.MapConfigKey, "AlneDor.IServices.GblSystem.IDataAnalysis", nameof (GetPatCategory), (IList<object>) objectList, (IList<string>) genericArguments, this.GetOneUrl());
    }

    /// <summary>
    /// Here loc comes first and the two times follow, unlike the sibling report methods; reordering
    /// these Add calls would send each value to the wrong remote parameter.
    /// </summary>
    public List<ReceptionReport> GetReceptionReport(int loc, System.DateTime beginTime, System.DateTime endTime)
    {
      List<object> objectList = new List<object>();
      objectList.Add((object) loc);
      objectList.Add((object) beginTime);
      objectList.Add((object) endTime);
      string[] genericArguments = (string[]) null;
      return (List<ReceptionReport>) TheReQuseter.RequseteWeb(this.ApiTypeMap.MapConfigKey, "AlneDor.IServices.GblSystem.IDataAnalysis", nameof (GetReceptionReport), (IList<object>) objectList, (IList<string>) genericArguments, this.GetOneUrl());
    }

    /// <summary>
    /// lstLocation is added as one element holding the whole list, so the request always carries
    /// four arguments no matter how many locations the list contains.
    /// </summary>
    public List<uspMedicalAnaly> GetMedicalAnaly(int feeMzId, System.DateTime beginTime, System.DateTime endTime, List<int> lstLocation)
    {
      List<object> objectList = new List<object>();
      objectList.Add((object) feeMzId);
      objectList.Add((object) beginTime);
      objectList.Add((object) endTime);
      objectList.Add((object) lstLocation);
      string[] genericArguments = (string[]) null;
      return (List<uspMedicalAnaly>) TheReQuseter.RequseteWeb(this.ApiTypeMap.MapConfigKey, "AlneDor.IServices.GblSystem.IDataAnalysis", nameof (GetMedicalAnaly), (IList<object>) objectList, (IList<string>) genericArguments, this.GetOneUrl());
    }

    /// <summary>
    /// canSeeIllness is sent as a fourth, boolean argument; this proxy does not read the flag
    /// itself, it only passes it along.
    /// </summary>
    public List<uspCNewReturnPat> GetCNewReturnPat(System.DateTime beginTime, System.DateTime endTime, int loc, bool canSeeIllness)
    {
      List<object> objectList = new List<object>();
      objectList.Add((object) beginTime);
      objectList.Add((object) endTime);
      objectList.Add((object) loc);
      objectList.Add((object) canSeeIllness);
      string[] genericArguments = (string[]) null;
      return (List<uspCNewReturnPat>) TheReQuseter.RequseteWeb(this.ApiTypeMap.MapConfigKey, "AlneDor.IServices.GblSystem.IDataAnalysis", nameof (GetCNewReturnPat), (IList<object>) objectList, (IList<string>) genericArguments, this.GetOneUrl());
    }

    /// <summary>
    /// Three arguments in begin, end, loc order, with the result cast to a list of
    /// uspChargeFeezyAmount.
    /// </summary>
    public List<uspChargeFeezyAmount> GetChargeFeezyAmount(System.DateTime beginTime, System.DateTime endTime, int loc)
    {
      List<object> objectList = new List<object>();
      objectList.Add((object) beginTime);
      objectList.Add((object) endTime);
      objectList.Add((object) loc);
      string[] genericArguments = (string[]) null;
      return (List<uspChargeFeezyAmount>) TheReQuseter.RequseteWeb(this.ApiTypeMap.MapConfigKey, "AlneDor.IServices.GblSystem.IDataAnalysis", nameof (GetChargeFeezyAmount), (IList<object>) objectList, (IList<string>) genericArguments, this.GetOneUrl());
    }

    /// <summary>
    /// Same four-argument layout as GetCNewReturnPat, including the trailing canSeeIllness flag.
    /// </summary>
    public List<uspChargeSummary> GetChargeSummary(System.DateTime begintime, System.DateTime endtime, int loc, bool canSeeIllness)
    {
      List<object> objectList = new List<object>();
      objectList.Add((object) begintime);
      objectList.Add((object) endtime);
      objectList.Add((object) loc);
      objectList.Add((object) canSeeIllness);
      string[] genericArguments = (string[]) null;
      return (List<uspChargeSummary>) TheReQuseter.RequseteWeb(this.ApiTypeMap.MapConfigKey, "AlneDor.IServices.GblSystem.IDataAnalysis", nameof (GetChargeSummary), (IList<object>) objectList, (IList<string>) genericArguments, this.GetOneUrl());
    }

    /// <summary>
    /// This overload and the one below send the same remote method name; in the request they differ
    /// only by argument count, five here against one below.
    /// </summary>
    public List<uspReferralRdlc> GetReferralRdlcInfo(System.DateTime beginTime, System.DateTime endTime, int loc, int olddoctorid, int doctorid)
    {
      List<object> objectList = new List<object>();
      objectList.Add((object) beginTime);
      objectList.Add((object) endTime);
      objectList.Add((object) loc);
      objectList.Add((object) olddoctorid);
      objectList.Add((object) doctorid);
      string[] genericArguments = (string[]) null;
      return (List<uspReferralRdlc>) TheReQuseter.RequseteWeb(this.ApiTypeMap.MapConfigKey, "AlneDor.IServices.GblSystem.IDataAnalysis", nameof (GetReferralRdlcInfo), (IList<object>) objectList, (IList<string>) genericArguments, this.GetOneUrl());
    }

    /// <summary>
    /// A single patid argument is the whole request; compare the five-argument overload above,
    /// which sends the same name.
    /// </summary>
    public List<uspReferralRdlc> GetReferralRdlcInfo(int patid)
    {
      List<object> objectList = new List<object>();
      objectList.Add((object) patid);
      string[] genericArguments = (string[]) null;
      return (List<uspReferralRdlc>) TheReQuseter.RequseteWeb(this.ApiTypeMap.MapConfigKey, "AlneDor.IServices.GblSystem.IDataAnalysis", nameof (GetReferralRdlcInfo), (IList<object>) objectList, (IList<string>) genericArguments, this.GetOneUrl());
    }

    /// <summary>
    /// genericArguments is declared before the list is filled, and that order has no effect on the
    /// request. PatientSource may be null, in which case a null entry takes its slot in the
    /// argument list.
    /// </summary>
    public List<PerformanceIndex> GetPerformanceIndex(System.DateTime beginTime, System.DateTime endTime, string PatientSource, int IntroducerID, int PatId)
    {
      List<object> objectList = new List<object>();
      string[] genericArguments = (string[]) null;
      objectList.Add((object) beginTime);
      objectList.Add((object) endTime);
      objectList.Add((object) PatientSource);
      objectList.Add((object) IntroducerID);
      objectList.Add((object) PatId);
      return (List<PerformanceIndex>) TheReQuseter.RequseteWeb(this.ApiTypeMap.MapConfigKey, "AlneDor.IServices.GblSystem.IDataAnalysis", nameof (GetPerformanceIndex), (IList<object>) objectList, (IList<string>) genericArguments, this.GetOneUrl());
    }

    /// <summary>
    /// index is sent as a plain int in the third slot, after the two times.
    /// </summary>
    public List<uspPrepaidCardStatistics> GetPrepaidCardStatistics(System.DateTime beginTime, System.DateTime endTime, int index)
    {
      List<object> objectList = new List<object>();
      string[] genericArguments = (string[]) null;
      objectList.Add((object) beginTime);
      objectList.Add((object) endTime);
      objectList.Add((object) index);
      return (List<uspPrepaidCardStatistics>) TheReQuseter.RequseteWeb(this.ApiTypeMap.MapConfigKey, "AlneDor.IServices.GblSystem.IDataAnalysis", nameof (GetPrepaidCardStatistics), (IList<object>) objectList, (IList<string>) genericArguments, this.GetOneUrl());
    }

    /// <summary>
    /// Five arguments in this exact order: the two times, then index, consultID and departmentID.
    /// </summary>
    public List<uspHisOuPatientQry> GetConsultQueryStatistics(System.DateTime beginTime, System.DateTime endTime, int index, int consultID, int departmentID)
    {
      List<object> objectList = new List<object>();
      string[] genericArguments = (string[]) null;
      objectList.Add((object) beginTime);
      objectList.Add((object) endTime);
      objectList.Add((object) index);
      objectList.Add((object) consultID);
      objectList.Add((object) departmentID);
      return (List<uspHisOuPatientQry>) TheReQuseter.RequseteWeb(this.ApiTypeMap.MapConfigKey, "AlneDor.IServices.GblSystem.IDataAnalysis", nameof (GetConsultQueryStatistics), (IList<object>) objectList, (IList<string>) genericArguments, this.GetOneUrl());
    }

    /// <summary>
    /// feeMzID and childFeeMzID follow the two times as the third and fourth arguments.
    /// </summary>
    public List<UspChargingTtemTypeDetail> GetUspChargingTtemTypeDetail(System.DateTime beginTime, System.DateTime endTime, int feeMzID, int childFeeMzID)
    {
      List<object> objectList = new List<object>();
      string[] genericArguments = (string[]) null;
      objectList.Add((object) beginTime);
      objectList.Add((object) endTime);
      objectList.Add((object) feeMzID);
      objectList.Add((object) childFeeMzID);
      return (List<UspChargingTtemTypeDetail>) TheReQuseter.RequseteWeb(this.ApiTypeMap.MapConfigKey, "AlneDor.IServices.GblSystem.IDataAnalysis", nameof (GetUspChargingTtemTypeDetail), (IList<object>) objectList, (IList<string>) genericArguments, this.GetOneUrl());
    }

    /// <summary>
    /// The remote method name sent here is the literal "UspOuHosinfo", not nameof of this method,
    /// so renaming this method leaves the request unchanged and the string has to follow the remote
    /// name on its own.
    /// </summary>
    public List<UspOuHosinfo> GetUspOuHosinfo(System.DateTime beginTime, System.DateTime endTime, int loc)
    {
      List<object> objectList = new List<object>();
      objectList.Add((object) beginTime);
      objectList.Add((object) endTime);
      objectList.Add((object) loc);
      string[] genericArguments = (string[]) null;
      return (List<UspOuHosinfo>) TheReQuseter.RequseteWeb(this.ApiTypeMap.MapConfigKey, "AlneDor.IServices.GblSystem.IDataAnalysis", "UspOuHosinfo", (IList<object>) objectList, (IList<string>) genericArguments, this.GetOneUrl());
    }

    /// <summary>
    /// The query object is sent whole as a single argument; GetVipOuCharge and GetVipSpeReport take
    /// the same PMPatientQuery type in the same way.
    /// </summary>
    public List<uspCemberBalance> GetCemberBalance(PMPatientQuery pm)
    {
      List<object> objectList = new List<object>();
      objectList.Add((object) pm);
      string[] genericArguments = (string[]) null;
      return (List<uspCemberBalance>) TheReQuseter.RequseteWeb(this.ApiTypeMap.MapConfigKey, "AlneDor.IServices.GblSystem.IDataAnalysis", nameof (GetCemberBalance), (IList<object>) objectList, (IList<string>) genericArguments, this.GetOneUrl());
    }

    /// <summary>
    /// Same single-object request as GetCemberBalance, differing only in the method name and the
    /// result type.
    /// </summary>
    public List<uspCemberOuCharge> GetVipOuCharge(PMPatientQuery pm)
    {
      List<object> objectList = new List<object>();
      objectList.Add((object) pm);
      string[] genericArguments = (string[]) null;
      return (List<uspCemberOuCharge>) TheReQuseter.RequseteWeb(this.ApiTypeMap.MapConfigKey, "AlneDor.IServices.GblSystem.IDataAnalysis", nameof (GetVipOuCharge), (IList<object>) objectList, (IList<string>) genericArguments, this.GetOneUrl());
    }

    /// <summary>
    /// Declaring genericArguments before adding pmp does not change the request; the one argument
    /// is the query object.
    /// </summary>
    public List<uspCemberSpeReport> GetVipSpeReport(PMPatientQuery pmp)
    {
      List<object> objectList = new List<object>();
      string[] genericArguments = (string[]) null;
      objectList.Add((object) pmp);
      return (List<uspCemberSpeReport>) TheReQuseter.RequseteWeb(this.ApiTypeMap.MapConfigKey, "AlneDor.IServices.GblSystem.IDataAnalysis", nameof (GetVipSpeReport), (IList<object>) objectList, (IList<string>) genericArguments, this.GetOneUrl());
    }

    /// <summary>
    /// Only the two dates are sent, with no location argument.
    /// </summary>
    public List<uspPatientSource> GetPatientSource(System.DateTime begintime, System.DateTime endtime)
    {
      List<object> objectList = new List<object>();
      objectList.Add((object) begintime);
      objectList.Add((object) endtime);
      string[] genericArguments = (string[]) null;
      return (List<uspPatientSource>) TheReQuseter.RequseteWeb(this.ApiTypeMap.MapConfigKey, "AlneDor.IServices.GblSystem.IDataAnalysis", nameof (GetPatientSource), (IList<object>) objectList, (IList<string>) genericArguments, this.GetOneUrl());
    }

    /// <summary>
    /// Same two-date request as GetPatientSource, differing only in the method name and the result
    /// type.
    /// </summary>
    public List<uspPatientSourceAnalyse> GetPatSourceAnalyse(System.DateTime begintime, System.DateTime endtime)
    {
      List<object> objectList = new List<object>();
      objectList.Add((object) begintime);
      objectList.Add((object) endtime);
      string[] genericArguments = (string[]) null;
      return (List<uspPatientSourceAnalyse>) TheReQuseter.RequseteWeb(this.ApiTypeMap.MapConfigKey, "AlneDor.IServices.GblSystem.IDataAnalysis", nameof (GetPatSourceAnalyse), (IList<object>) objectList, (IList<string>) genericArguments, this.GetOneUrl());
    }

    /// <summary>
    /// cashierId is the third argument, after the begin and end times.
    /// </summary>
    public List<uspFinancialStatement> GetFinancialStatement(System.DateTime beginTime, System.DateTime endTime, int cashierId)
    {
      List<object> objectList = new List<object>();
      string[] genericArguments = (string[]) null;
      objectList.Add((object) beginTime);
      objectList.Add((object) endTime);
      objectList.Add((object) cashierId);
      return (List<uspFinancialStatement>) TheReQuseter.RequseteWeb(this.ApiTypeMap.MapConfigKey, "AlneDor.IServices.GblSystem.IDataAnalysis", nameof (GetFinancialStatement), (IList<object>) objectList, (IList<string>) genericArguments, this.GetOneUrl());
    }

    /// <summary>
    /// All search criteria travel inside one AssistantSearchConditions object, sent as the single
    /// argument.
    /// </summary>
    public List<uspDoctorAssistant> GetAllDoctorAssistant(AssistantSearchConditions assistantConditions)
    {
      List<object> objectList = new List<object>();
      string[] genericArguments = (string[]) null;
      objectList.Add((object) assistantConditions);
      return (List<uspDoctorAssistant>) TheReQuseter.RequseteWeb(this.ApiTypeMap.MapConfigKey, "AlneDor.IServices.GblSystem.IDataAnalysis", nameof (GetAllDoctorAssistant), (IList<object>) objectList, (IList<string>) genericArguments, this.GetOneUrl());
    }

    /// <summary>
    /// Two-date request with no location; the result is cast to a list of UspWorksheetStatistics.
    /// </summary>
    public List<UspWorksheetStatistics> GetWorksheetStatistics(System.DateTime beginTime, System.DateTime endTime)
    {
      List<object> objectList = new List<object>();
      string[] genericArguments = (string[]) null;
      objectList.Add((object) beginTime);
      objectList.Add((object) endTime);
      return (List<UspWorksheetStatistics>) TheReQuseter.RequseteWeb(this.ApiTypeMap.MapConfigKey, "AlneDor.IServices.GblSystem.IDataAnalysis", nameof (GetWorksheetStatistics), (IList<object>) objectList, (IList<string>) genericArguments, this.GetOneUrl());
    }
  }
}
