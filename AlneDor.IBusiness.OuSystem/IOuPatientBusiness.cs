using System.Collections.Generic;

namespace AlneDor.IBusiness.OuSystem
{
    /// <summary>
    /// 门诊病人业务接口
    /// </summary>
    public interface IOuPatientBusiness
    {
        global::AlneDor.Model.Parameter.ReturnValue SavePatientEx(global::AlneDor.Model.BsPatient infoBsPatient, System.Collections.Generic.List<global::AlneDor.Model.BsPatDisease> list);
        global::System.Collections.Generic.List<global::AlneDor.Model.OuHosInfo> GetPreOuHosInfoList(System.DateTime time, string cardNo);
        global::System.Collections.Generic.List<global::AlneDor.Model.OuHosInfo> GetOuHosInfoLstByPatID(int patID, System.DateTime regTime);
        global::System.Collections.Generic.List<global::AlneDor.Model.FollowPatient> SearchFollowPatientList(System.DateTime beginDate, System.DateTime endDate, int followStatus, int followType, int patID, string patName, int LocationID);
        global::AlneDor.Model.Parameter.ReturnValue SaveUser(global::AlneDor.Model.BsUser bsUser, int operID);
        global::AlneDor.Model.Parameter.ReturnValue ResetPassWord(string password, int userID);
        global::AlneDor.Model.Parameter.ReturnValue PayByRecharge(int patID, string cardNo, double amount, int operID);
        global::AlneDor.Model.Parameter.ReturnValue SaveSmsOuCommunicateLogToDatabase(global::AlneDor.Model.OuCommunicateLog infoOuCommunicateLog);
        double GetRechargeBalance(int patID);
        global::AlneDor.Model.Custom.UspOuHosInfoQry GetUspOuHosInfoByID(int ouHosInfoID);
        global::System.Collections.Generic.List<global::AlneDor.Model.Custom.uspFollowPatient> GetFollowPatientList(System.DateTime beginDate, System.DateTime endDate, int followStatus, int followType, string patName, int LocationID);
        global::AlneDor.Model.OuHosInfo GetOuHosInfoByID(int patID, int locationID);
        global::System.Collections.Generic.List<global::AlneDor.Model.Custom.uspFollowPatient> GetLstFollowPatient(int patID);
        global::AlneDor.Model.Custom.uspFollowPatient GetFollowPatientByID(int followPatientID);
        global::System.Collections.Generic.List<global::AlneDor.Model.Custom.uspOuHosInfoEx> GetLstOuHosInfoEx(int locationID, int doctorID, System.DateTime beginDate, System.DateTime endDate);
        global::System.Collections.Generic.List<global::AlneDor.Model.Custom.uspOuHosInfoEx> GetLstQueueSystem(int locationID, System.DateTime beginDate, System.DateTime endDate);
        global::System.Collections.Generic.List<global::AlneDor.Model.Custom.uspTjItemRecord> GetTjItemRecordByLocationIDAndMzRegID(int tjLocationID, int mzRegID, int age, string sex);
        global::System.Collections.Generic.List<global::AlneDor.Model.TjItemRecord> GetTjSummary(System.DateTime startdate, System.DateTime enddate, int LocationID);
        global::System.Collections.Generic.List<global::AlneDor.Model.TjSummary> GetTjSummaryByMzRegID(int mzRegID);
        global::AlneDor.Model.Parameter.ReturnValue SaveTjItemResult(int mzRegID, int tjLocationID, int patID, global::System.Collections.Generic.List<global::AlneDor.Model.TjDisease> lstTjDisease, global::System.Collections.Generic.List<global::AlneDor.Model.TjItemRecord> lstTjItemRecord, global::AlneDor.Model.TjSummary tjSummary, global::System.Collections.Generic.List<global::AlneDor.Model.TjResultImage> lstResultImage);
        global::AlneDor.Model.Parameter.ReturnValue SaveTjSummary(global::System.Collections.Generic.List<global::AlneDor.Model.TjItemRecord> tjSummary);
        global::AlneDor.Model.Parameter.ReturnValue SaveTjItemRecord(global::System.Collections.Generic.List<global::AlneDor.Model.TjItemRecord> TjItemRecord);
        global::AlneDor.Model.Parameter.ReturnValue SaveTjTotalResult(global::AlneDor.Model.OuHosInfo ouhosInfo, global::System.Collections.Generic.List<global::AlneDor.Model.TjDisease> lstTjDisease);
        global::System.Collections.Generic.List<global::AlneDor.Model.Custom.uspTjItemRecordResult> GetTjItemRecordResult(int mzRegID);
        global::System.Collections.Generic.List<global::AlneDor.Model.Custom.uspTjItemRecordResult> GetTjItemRecordResultBY(int mzRegID, int age, string sex, int LocationID);
        global::AlneDor.Model.Custom.uspTjTotalSummary GetTjTotalSummary(int mzRegID);
        global::System.Collections.Generic.List<global::AlneDor.Model.Custom.uspBsPatientQry> GetPatientList(global::AlneDor.Model.Parameter.PMPatientQuery pmPatientQuery);
        global::System.Collections.Generic.List<global::AlneDor.Model.Custom.UspOuHosInfoQry> GetVisitRecordList(global::AlneDor.Model.Parameter.PMPatientQuery pmPatientQuery, bool canSeeIllness);
        global::System.Collections.Generic.List<global::AlneDor.Model.Custom.uspPatVisitRecord> GetLstVistRecordByPatID(int patID);
        double GetRechargeBalanceByVipCardID(int vipCardID);
        global::System.Collections.Generic.List<global::AlneDor.Model.Custom.uspTjTotalSummary> GetTJRecordsByPatID(int patID);
        global::AlneDor.Model.Parameter.ReturnValue SavePatAndHos(global::AlneDor.Model.BsPatient patientInfo, global::AlneDor.Model.OuHosInfo hosInfo, string hostName, string ip);
        global::AlneDor.Model.Parameter.ReturnValue DeleteQueueSystem(global::AlneDor.Model.QuerySystem QuerySystem);
        global::AlneDor.Model.OuRecharge GetRechargeBalancbyinvoid(int invoid);
        global::System.Collections.Generic.List<global::AlneDor.Model.QuerySystem> GetLstQueueSystemx(int roomId, int docId);
        global::System.Collections.Generic.List<global::AlneDor.Model.Custom.uspOuHosInfoEx> GetLstQueueSystem(int locationID, System.DateTime beginDate, System.DateTime endDate, int docId);
        global::AlneDor.Model.Parameter.ReturnValue VoiceQueueSystem(global::AlneDor.Model.OuHosInfo OuHosInfo, global::AlneDor.Model.QuerySystem QuerySystem);
        bool GetIsCanAddQuerySystem();
        global::AlneDor.Model.Parameter.ReturnValue SavePatAndHos(global::AlneDor.Model.BsPatient patientInfo, global::AlneDor.Model.OuHosInfo hosInfo, global::AlneDor.Model.Parameter.PMTreatmentPlan treatmentPlan, string hostName, string ip);
        global::AlneDor.Model.Parameter.ReturnValue SaveRegPatient(global::AlneDor.Model.BsPatient patientInfo, global::AlneDor.Model.OuHosInfo hosInfo);
        global::AlneDor.Model.Parameter.ReturnValue SaveBsPatient(global::AlneDor.Model.BsPatient patientInfo);
        global::AlneDor.Model.Parameter.ReturnValue SaveBsPatient2(global::AlneDor.Model.BsPatient patientInfo);
        global::AlneDor.Model.Parameter.ReturnValue SaveOuHosInfo(global::AlneDor.Model.BsPatient patientInfo, global::AlneDor.Model.OuHosInfo hosInfo);
        global::System.Collections.Generic.List<global::AlneDor.Model.BsDocRegType> GetDocLimitNum(int doctorID, int timeSpanID, int weekDay);
        global::System.Collections.Generic.List<global::AlneDor.Model.OuHosInfo> GetRegOuHosInfoLst(System.DateTime regTime, int timeSpanID, int regDept, int doctorID);
        global::System.Collections.Generic.List<global::AlneDor.Model.OuHosInfo> GetOuHosInfo(System.DateTime regTime);
        global::System.Collections.Generic.List<global::AlneDor.Model.Custom.uspHisOuPatientQry> GetAdviserList(int adviserID, int locationID, int adviserStatus);
        global::System.Collections.Generic.List<global::AlneDor.Model.OuRecipeDtl> GetTjOuRecipeDtl(int mzRegID);
        global::System.Collections.Generic.List<global::AlneDor.Model.MyAffairs> GetLstMyAffairsByDateAndOperID(int operID, System.DateTime beginDate, System.DateTime endDate);
        global::System.Collections.Generic.List<global::AlneDor.Model.Custom.uspWeeklyEmrQry> GetWeeklyList(System.DateTime beginDate, System.DateTime endDate, int operID);
        global::AlneDor.Model.Parameter.ReturnValue SaveFirstHmAdPatInfo(global::AlneDor.Model.HmAdPatInfo patInfo);
        global::AlneDor.Model.Parameter.ReturnValue SaveFirstHmdDeng(global::AlneDor.Model.Parameter.HmDeng deng);
        global::AlneDor.Model.Parameter.ReturnValue SaveFirstHmFoodDeng(global::AlneDor.Model.Parameter.HmFoodDeng foodDeng);
        global::AlneDor.Model.Parameter.ReturnValue SaveHealthCounselor(global::AlneDor.Model.Custom.OuHealthCounselor healthCounselor);
        global::AlneDor.Model.Parameter.ReturnValue UpdateHealthCounselor(global::AlneDor.Model.Custom.OuHealthCounselor healthCounselor);
        global::AlneDor.Model.Custom.OuHealthCounselor GetHealthCounselorById(int healthCounselorId);
        global::System.Collections.Generic.List<global::AlneDor.Model.Custom.uspOuHosInfoEx> GetLstOuHosInfoExOfHealth(int locationID, int adviserID, System.DateTime beginDate, System.DateTime endDate);
    }
}
