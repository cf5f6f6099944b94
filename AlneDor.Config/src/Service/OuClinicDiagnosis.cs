using AlneDor.IServices.OuSystem;
using AlneDor.Model.Custom.UspModel;
using AlneDor.Model.Custom;
using AlneDor.Model.Parameter;
using AlneDor.Model;
using Proxy_AlneDor.IServices.OuSystem;
using System.Collections.Generic;
using System;

namespace AlneDor.Config.Service
{
    /// <summary>
    /// 门诊诊疗服务（IOuClinicDiagnosisService）的客户端调用
    /// </summary>
    public static class OuClinicDiagnosis
    {
        static readonly IOuClinicDiagnosisService Proxy = new ProxyFor_IOuClinicDiagnosisService();

        public static bool ClearOutPreRegInfo(int userId)
        {
            return Proxy.ClearOutPreRegInfo(userId);
        }

        public static ReturnValue DealPatExecute(int ouRecipeDtlId, bool isPatExecute, DateTime planExecuteTime)
        {
            return Proxy.DealPatExecute(ouRecipeDtlId, isPatExecute, planExecuteTime);
        }

        public static List<OuRecipeDtl> GetAllRecipeDtl(int locationID, int patid, bool canSeeIllness, int clinicNo = 0, string patName = "", string patPhone = "", bool checkNoAttach = true)
        {
            return Proxy.GetAllRecipeDtl(locationID, patid, canSeeIllness, clinicNo, patName, patPhone, checkNoAttach);
        }

        public static List<uspHisOuPatientQry> GetAllRegisterList(int locationId, int doctorId, bool CanSeeIllness, string partName)
        {
            return Proxy.GetAllRegisterList(locationId, doctorId, CanSeeIllness, partName);
        }

        public static List<uspHisOuPatientQry> GetAllRegisterListByPatID(int patID)
        {
            return Proxy.GetAllRegisterListByPatID(patID);
        }

        public static List<UspOuRecipeDtl> GetExecuteOuRecipeDtl(int mzregID)
        {
            return Proxy.GetExecuteOuRecipeDtl(mzregID);
        }

        public static List<UspFollowPatientQry> GetFollowPatientQry(int patId)
        {
            return Proxy.GetFollowPatientQry(patId);
        }

        public static List<UspOuRecipeDtl> GetLLOuRecipeDtl(int mzRegId, int userId)
        {
            return Proxy.GetLLOuRecipeDtl(mzRegId, userId);
        }

        public static double GetMoneywx(DateTime dateday, int docid)
        {
            return Proxy.GetMoneywx(dateday, docid);
        }

        public static UspMyBlogDoctorInfo GetMyBlogDoctorInfo(int userId)
        {
            return Proxy.GetMyBlogDoctorInfo(userId);
        }

        public static string GetNewPatientItemName(int mzregID)
        {
            return Proxy.GetNewPatientItemName(mzregID);
        }

        public static List<FollowPatient> GetNoFollowPatientList(int doctorID)
        {
            return Proxy.GetNoFollowPatientList(doctorID);
        }

        public static uspHisOuPatientQry GetOuPatientQry(int mzRegID)
        {
            return Proxy.GetOuPatientQry(mzRegID);
        }

        public static List<OuRecipeDtl> GetOuRecipebyHosID(int OuInvoiceId)
        {
            return Proxy.GetOuRecipebyHosID(OuInvoiceId);
        }

        public static List<UspPreRegInfoQry> GetOutPreRegInfoByDoctorIDTime(int doctorId, DateTime startTime, DateTime endTime)
        {
            return Proxy.GetOutPreRegInfoByDoctorIDTime(doctorId, startTime, endTime);
        }

        public static List<UspPreRegInfoQry> GetPreRegInfoByDoctorIDTime(int doctorId, DateTime startTime, DateTime endTime)
        {
            return Proxy.GetPreRegInfoByDoctorIDTime(doctorId, startTime, endTime);
        }

        public static List<QCDetection> GetQCDetection()
        {
            return Proxy.GetQCDetection();
        }

        public static List<uspHisOuPatientQry> GetRegisterList(int locationId, int doctorId, bool isAlready, bool isPreReg, DateTime fromTime, DateTime toTime)
        {
            return Proxy.GetRegisterList(locationId, doctorId, isAlready, isPreReg, fromTime, toTime);
        }

        public static List<RptWorkSheet> GetStrWhereRptWorkSheet(DateTime searchSendTime, DateTime searchEndSendTime, string searchPatID, string searchBillNo, int searchOrderType, int searchEmergencyType, int SearchBsCompany, int doctorId, int WorkSheetTypeId)
        {
            return Proxy.GetStrWhereRptWorkSheet(searchSendTime, searchEndSendTime, searchPatID, searchBillNo, searchOrderType, searchEmergencyType, SearchBsCompany, doctorId, WorkSheetTypeId);
        }

        public static List<UspOuRecipeDtl> GetTreatmentPlanByHosID(int ouHosInfoID)
        {
            return Proxy.GetTreatmentPlanByHosID(ouHosInfoID);
        }

        public static List<OuRecipeDtl> GetVisitOuRecipeDtl(int mzregID)
        {
            return Proxy.GetVisitOuRecipeDtl(mzregID);
        }

        public static AdEmr LoadAllDocPatient(int mzregID, int patid, bool isGetIllName = true)
        {
            return Proxy.LoadAllDocPatient(mzregID, patid, isGetIllName);
        }

        public static ReturnValue SaveBsQCstandard(List<QCstandard> delBsQCstandard, List<QCstandard> lstBsQCstandard)
        {
            return Proxy.SaveBsQCstandard(delBsQCstandard, lstBsQCstandard);
        }

        public static ReturnValue SaveMedicalHistory(List<MedicalHistory> delMedicalHistory, List<MedicalHistory> lstMedicalHistory)
        {
            return Proxy.SaveMedicalHistory(delMedicalHistory, lstMedicalHistory);
        }

        public static ReturnValue SaveOuClinicDiagnosis(List<UspToothChargeRecipeDtl> lstOuRecipeDtl, uspHisOuPatientQry currentPatient, int loctionid, int hospitalId, int doctorId, bool IsDisposal)
        {
            return Proxy.SaveOuClinicDiagnosis(lstOuRecipeDtl, currentPatient, loctionid, hospitalId, doctorId, IsDisposal);
        }

        public static ReturnValue SaveQCDetection(List<QCDetection> delQCDetection, List<QCDetection> lstQCDetection)
        {
            return Proxy.SaveQCDetection(delQCDetection, lstQCDetection);
        }

        public static ReturnValue SaveQCReagentBatches(List<QCReagentBatches> delQCReagentBatches, List<QCReagentBatches> lstQCReagentBatches)
        {
            return Proxy.SaveQCReagentBatches(delQCReagentBatches, lstQCReagentBatches);
        }

        public static ReturnResult SaveRecipeExecute(List<OuRecipeDtl> recipeDtlList, bool isCanModify, int userId)
        {
            return Proxy.SaveRecipeExecute(recipeDtlList, isCanModify, userId);
        }

        public static ReturnValue SaveTjChannel(List<TjChannel> delTjChannel, List<TjChannel> lstTjChannel)
        {
            return Proxy.SaveTjChannel(delTjChannel, lstTjChannel);
        }

        public static ReturnValue SaveTjItemInterface(List<TjItemInterface> List, List<TjItemInterface> delList)
        {
            return Proxy.SaveTjItemInterface(List, delList);
        }

        public static ReturnValue SaveTreatmentPlan(PMTreatmentPlan pmTreatmentPlan)
        {
            return Proxy.SaveTreatmentPlan(pmTreatmentPlan);
        }

        public static ReturnValue SaveTreatmentPlanForClinic(PMTreatmentPlan pmTreatmentPlan, OuMedicalRecord medicalRecord, List<OuDiagnosis> diagnosisSaveList, List<int> diagnosisDelList, OuVitalSigns vitalSigns)
        {
            return Proxy.SaveTreatmentPlanForClinic(pmTreatmentPlan, medicalRecord, diagnosisSaveList, diagnosisDelList, vitalSigns);
        }

        public static List<UspOuRecipeDtl> SearchLLOuRecipeDtl(PMPatientQuery pMPQ)
        {
            return Proxy.SearchLLOuRecipeDtl(pMPQ);
        }

        public static List<uspHisOuPatientQry> SearchOuPatientQryByDate(DateTime startTime, DateTime endTime, int doctorID, int locationID, string partName)
        {
            return Proxy.SearchOuPatientQryByDate(startTime, endTime, doctorID, locationID, partName);
        }

        public static List<uspPhysicalTestQuery> SearchPhysicalTestQuery(PMPatientQuery pmp)
        {
            return Proxy.SearchPhysicalTestQuery(pmp);
        }
        /// <summary>
        /// 全部挂号病人（不按病人姓名筛选）
        /// </summary>
        public static List<uspHisOuPatientQry> GetAllRegisterList(int locationId, int doctorId, bool CanSeeIllness)
        {
            return Proxy.GetAllRegisterList(locationId, doctorId, CanSeeIllness, string.Empty);
        }

        public static List<AdEmr> GetAdEmr(int mzRegId)
        {
            return Proxy.GetAdEmr(mzRegId);
        }

        public static List<BsTjItem> GetListbstjitem(int ckmid, int classid)
        {
            return Proxy.GetListbstjitem(ckmid, classid);
        }

        public static List<UserEnterMemory> GetUserEnterMemory(int userID, string source)
        {
            return Proxy.GetUserEnterMemory(userID, source);
        }

        public static List<RptToothPosition> GetToothCaseHistoryFromToothEmr(int mzRegid)
        {
            return Proxy.GetToothCaseHistoryFromToothEmr(mzRegid);
        }

        public static List<UspOuRecipeDtl> GetTreatmentPlanByHosIDForCashier(int ouHosInfoID)
        {
            return Proxy.GetTreatmentPlanByHosIDForCashier(ouHosInfoID);
        }

        public static ReturnValue SaveHealthCheckData(PMHealthCheckPlan plan)
        {
            return Proxy.SaveHealthCheckData(plan);
        }

        public static ReturnValue SaveQC(List<uspQCDetection> lstuspQCDetection)
        {
            return Proxy.SaveQC(lstuspQCDetection);
        }

        public static List<uspQCDetection> SearchQualityControl(DateTime startTime, DateTime endTime, int patid, int itemid, int CKMId, int QCstandId, string QCReagentlot)
        {
            return Proxy.SearchQualityControl(startTime, endTime, patid, itemid, CKMId, QCstandId, QCReagentlot);
        }
    }
}
