/*
 * Declares the contract for outpatient clinic operations that callers use instead of a concrete
 * class. It covers four groups of work: querying registrations and pre-registrations, loading and
 * saving treatment plans and recipe details, maintaining quality-control and health-check data,
 * and reading medical records. Most save methods return a ReturnValue. Several save methods take a
 * list of records to delete alongside a list to save, so one call can apply both removals and
 * changes.
 */
using System;
using System.Collections.Generic;
using AlneDor.Model;
using AlneDor.Model.Parameter;
using AlneDor.Model.Custom;
using AlneDor.Model.Custom.UspModel;

namespace AlneDor.IServices.OuSystem
{
    /// <summary>
    /// 门诊诊疗服务接口
    /// </summary>
    public interface IOuClinicDiagnosisService
    {
        /// <summary>
        /// Filters registrations by location, doctor, two boolean flags and a time window running
        /// from fromTime to toTime.
        /// </summary>
        List<AlneDor.Model.Custom.uspHisOuPatientQry>GetRegisterList(int locationId, int doctorId, bool isAlready, bool isPreReg, DateTime fromTime, DateTime toTime);
        List<AlneDor.Model.Custom.uspHisOuPatientQry>GetAllRegisterList(int locationId, int doctorId, bool CanSeeIllness, string partName);
        AlneDor.Model.Custom.uspHisOuPatientQry GetOuPatientQry(int mzRegID);
        /// <summary>
        /// Saves the recipe detail lines together with the current patient's registration. It also
        /// takes the location, hospital and doctor ids and the IsDisposal flag, all in one call.
        /// </summary>
        AlneDor.Model.Parameter.ReturnValue SaveOuClinicDiagnosis(List<AlneDor.Model.Custom.UspToothChargeRecipeDtl> lstOuRecipeDtl, AlneDor.Model.Custom.uspHisOuPatientQry currentPatient, int loctionid, int hospitalId, int doctorId, bool IsDisposal);
        List<AlneDor.Model.Custom.UspFollowPatientQry>GetFollowPatientQry(int patId);
        List<AlneDor.Model.Custom.UspPreRegInfoQry>GetPreRegInfoByDoctorIDTime(int doctorId, DateTime startTime, DateTime endTime);
        List<AlneDor.Model.UserEnterMemory>GetUserEnterMemory(int userID, string source);
        List<AlneDor.Model.FollowPatient>GetNoFollowPatientList(int doctorID);
        List<AlneDor.Model.OuHosInfo>GetBookingPats(DateTime date, int doctorID);
        List<AlneDor.Model.Custom.uspHisOuPatientQry>SearchOuPatientQryByDate(DateTime startTime, DateTime endTime, int doctorID, int locationID, string partName);
        List<AlneDor.Model.Custom.RptToothPosition>GetToothCaseHistoryFromToothEmr(int mzRegid);
        List<AlneDor.Model.OuHosInfo>GetPreOuHosInfoByTime(DateTime time, int locationId);
        /// <summary>
        /// Returns an int rather than a bool, so callers must follow the implementation's
        /// convention for what the number means.
        /// </summary>
        int CheckPatientRepeatWebPreReg(int patID, int doctorID, int timeSpanSubID, int locationID, DateTime preRegTime);
        List<AlneDor.Model.Custom.uspHisOuPatientQry>GetAllRegisterListByPatID(int patID);
        List<AlneDor.Model.Custom.UspOuRecipeDtl>GetTreatmentPlanByHosID(int ouHosInfoID);
        AlneDor.Model.Parameter.ReturnValue SaveTreatmentPlan(AlneDor.Model.Parameter.PMTreatmentPlan pmTreatmentPlan);
        AlneDor.Model.Parameter.ReturnValue SaveRecipePlan(AlneDor.Model.Parameter.PMTreatmentPlan pmTreatmentPlan);
        List<AlneDor.Model.OuRecipeDtl>GetVisitOuRecipeDtl(int mzregID);
        List<AlneDor.Model.Custom.UspOuRecipeDtl>GetExecuteOuRecipeDtl(int mzregID);
        /// <summary>
        /// Only locationID, patid and canSeeIllness are required. Omitted arguments take their
        /// defaults: clinicNo 0, empty patName and patPhone, and checkNoAttach true. C# compiles
        /// default values into each call site, so changing a default here has no effect on existing
        /// callers until they are recompiled.
        /// </summary>
        List<AlneDor.Model.OuRecipeDtl>GetAllRecipeDtl(int locationID, int patid, bool canSeeIllness, int clinicNo = 0,string patName="",string patPhone="",bool checkNoAttach = true);
        string GetNewPatientItemName(int mzregID);
        List<AlneDor.Model.Custom.UspOuRecipeDtl>GetTreatmentPlanByHosIDForCashier(int ouHosInfoID);
        List<AlneDor.Model.Custom.UspOuRecipeDtl>SearchLLOuRecipeDtl(AlneDor.Model.Parameter.PMPatientQuery pMPQ);
        List<AlneDor.Model.Custom.UspModel.uspPhysicalTestQuery>SearchPhysicalTestQuery(AlneDor.Model.Parameter.PMPatientQuery pmp);
        /// <summary>
        /// isGetIllName defaults to true when the caller omits it.
        /// </summary>
        AlneDor.Model.AdEmr LoadAllDocPatient(int mzregID, int patid, bool isGetIllName = true);
        AlneDor.Model.Parameter.ReturnValue DealPatExecute(int ouRecipeDtlId, bool isPatExecute, DateTime planExecuteTime);
        /// <summary>
        /// The list of records to delete comes before the list to save. SaveQCReagentBatches,
        /// SaveQCDetection, SaveTjChannel and SaveMedicalHistory use the same order.
        /// </summary>
        AlneDor.Model.Parameter.ReturnValue SaveBsQCstandard(List<AlneDor.Model.QCstandard> delBsQCstandard, List<AlneDor.Model.QCstandard> lstBsQCstandard);
        AlneDor.Model.Parameter.ReturnValue SaveQCReagentBatches(List<AlneDor.Model.QCReagentBatches> delQCReagentBatches, List<AlneDor.Model.QCReagentBatches> lstQCReagentBatches);
        AlneDor.Model.Parameter.ReturnValue SaveQCDetection(List<AlneDor.Model.QCDetection> delQCDetection, List<AlneDor.Model.QCDetection> lstQCDetection);
        List<AlneDor.Model.QCDetection> GetQCDetection();
        AlneDor.Model.Parameter.ReturnValue SaveTjChannel(List<AlneDor.Model.TjChannel> delTjChannel, List<AlneDor.Model.TjChannel> lstTjChannel);
        List<AlneDor.Model.Custom.uspQCDetection> SearchQualityControl(DateTime startTime, DateTime endTime, int patid, int itemid, int CKMId, int QCstandId, string QCReagentlot);
        List<AlneDor.Model.BsTjItem> GetListbstjitem(int ckmid,int classid);
        AlneDor.Model.Parameter.ReturnValue SaveQC(List<AlneDor.Model.Custom.uspQCDetection> lstuspQCDetection);
        /// <summary>
        /// Unlike the other paired save methods, the save list comes first and the delete list
        /// second. Swapping the arguments would save the wrong records and delete the wrong
        /// records.
        /// </summary>
        AlneDor.Model.Parameter.ReturnValue SaveTjItemInterface(List<AlneDor.Model.TjItemInterface> List, List<AlneDor.Model.TjItemInterface> delList);
        AlneDor.Model.Parameter.ReturnValue SaveHealthCheckData(AlneDor.Model.PMHealthCheckPlan plan);
        List<AlneDor.Model.OuRecipeDtl> GetOuRecipebyHosID(int OuInvoiceId);
        double GetMoneywx(DateTime dateday, int docid);
        /// <summary>
        /// Returns a ReturnResult, unlike the ReturnValue of the other save methods. The
        /// isCanModify flag and userId are passed with the detail list.
        /// </summary>
        AlneDor.Model.Parameter.ReturnResult SaveRecipeExecute(List<AlneDor.Model.OuRecipeDtl> recipeDtlList, bool isCanModify, int userId);
        /// <summary>
        /// Saves the treatment plan, medical record, diagnoses and vital signs in one call.
        /// Diagnoses to remove are passed as a list of int ids, while the diagnoses to save are
        /// passed as full objects.
        /// </summary>
        AlneDor.Model.Parameter.ReturnValue SaveTreatmentPlanForClinic(AlneDor.Model.Parameter.PMTreatmentPlan pmTreatmentPlan, AlneDor.Model.OuMedicalRecord medicalRecord, List<AlneDor.Model.OuDiagnosis> diagnosisSaveList, List<int> diagnosisDelList, AlneDor.Model.OuVitalSigns vitalSigns);
        AlneDor.Model.Parameter.ReturnValue SaveMedicalHistory(List<AlneDor.Model.MedicalHistory> delMedicalHistory, List<AlneDor.Model.MedicalHistory> lstMedicalHistory);
        List<AlneDor.Model.Custom.RptWorkSheet> GetStrWhereRptWorkSheet(DateTime searchSendTime, DateTime searchEndSendTime,string searchPatID, string searchBillNo, int searchOrderType, int searchEmergencyType, int SearchBsCompany, int doctorId, int WorkSheetTypeId);
        List<AlneDor.Model.AdEmr> GetAdEmr(int mzRegId);
        List<AlneDor.Model.Custom.UspOuRecipeDtl> GetLLOuRecipeDtl(int mzRegId, int userId);
        AlneDor.Model.Custom.UspMyBlogDoctorInfo GetMyBlogDoctorInfo(int userId);
        List<AlneDor.Model.Custom.UspPreRegInfoQry> GetOutPreRegInfoByDoctorIDTime(int doctorId, DateTime startTime, DateTime endTime);
        /// <summary>
        /// Takes only a user id and reports the outcome as a bool instead of a ReturnValue.
        /// </summary>
        bool ClearOutPreRegInfo(int userId);
    }
}
