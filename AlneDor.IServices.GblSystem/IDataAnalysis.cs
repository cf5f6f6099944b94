using System.Collections.Generic;
using System.Data;
using AlneDor.Model;
using AlneDor.Model.Custom;
using AlneDor.Model.Custom.UspModel;
using AlneDor.Model.Parameter;

namespace AlneDor.IServices.GblSystem
{
    /// <summary>
    /// 数据分析服务接口
    /// </summary>
    public interface IDataAnalysis
    {
        List<T> GetDataAnalysisInfoByProc<T>(string procName, params object[] param);
        DataTable GetDataAnalysisInfoByProc(string procName, params object[] param);
        List<uspChargeStatistics> GetChargeStatisticsInfo(System.DateTime beginTime, System.DateTime endTime, int loc);
        List<uspSCChargeByNurse> SCChargeByNurse(System.DateTime begintime, System.DateTime endtime, int loc);
        List<uspPatCategory> GetPatCategory(System.DateTime begintime, System.DateTime endtime, int loc);
        List<ReceptionReport> GetReceptionReport(int loc, System.DateTime beginTime, System.DateTime endTime);
        List<uspMedicalAnaly> GetMedicalAnaly(int feeMzId, System.DateTime beginTime, System.DateTime endTime, List<int> lstLocation);
        List<uspCNewReturnPat> GetCNewReturnPat(System.DateTime beginTime, System.DateTime endTime, int loc, bool canSeeIllness);
        List<uspChargeFeezyAmount> GetChargeFeezyAmount(System.DateTime beginTime, System.DateTime endTime, int loc);
        List<uspChargeSummary> GetChargeSummary(System.DateTime begintime, System.DateTime endtime, int loc, bool canSeeIllness);
        List<uspReferralRdlc> GetReferralRdlcInfo(System.DateTime beginTime, System.DateTime endTime, int loc, int olddoctorid, int doctorid);
        List<uspReferralRdlc> GetReferralRdlcInfo(int patid);
        List<PerformanceIndex> GetPerformanceIndex(System.DateTime beginTime, System.DateTime endTime, string PatientSource, int IntroducerID, int PatId);
        List<uspPrepaidCardStatistics> GetPrepaidCardStatistics(System.DateTime beginTime, System.DateTime endTime, int index);
        List<uspHisOuPatientQry> GetConsultQueryStatistics(System.DateTime beginTime, System.DateTime endTime, int index, int consultID, int departmentID);
        List<UspChargingTtemTypeDetail> GetUspChargingTtemTypeDetail(System.DateTime beginTime, System.DateTime endTime, int feeMzID, int childFeeMzID);
        List<UspOuHosinfo> GetUspOuHosinfo(System.DateTime beginTime, System.DateTime endTime, int loc);
        List<uspCemberBalance> GetCemberBalance(PMPatientQuery pm);
        List<uspCemberOuCharge> GetVipOuCharge(PMPatientQuery pm);
        List<uspCemberSpeReport> GetVipSpeReport(PMPatientQuery pmp);
        List<uspPatientSource> GetPatientSource(System.DateTime begintime, System.DateTime endtime);
        List<uspPatientSourceAnalyse> GetPatSourceAnalyse(System.DateTime begintime, System.DateTime endtime);
        List<uspFinancialStatement> GetFinancialStatement(System.DateTime beginTime, System.DateTime endTime, int cashierId);
        List<uspDoctorAssistant> GetAllDoctorAssistant(AssistantSearchConditions assistantConditions);
        List<UspWorksheetStatistics> GetWorksheetStatistics(System.DateTime beginTime, System.DateTime endTime);
    }
}
