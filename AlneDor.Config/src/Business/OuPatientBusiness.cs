using AlneDor.IBusiness.OuSystem;
using AlneDor.Model.Custom;
using AlneDor.Model.Parameter;
using AlneDor.Model;
using Proxy_AlneDor.IBusiness.OuSystem;
using System.Collections.Generic;
using System;

namespace AlneDor.Config.Business
{
    /// <summary>
    /// 门诊病人业务（IOuPatientBusiness）的客户端调用
    /// </summary>
    public static class OuPatientBusiness
    {
        static readonly IOuPatientBusiness Proxy = new ProxyFor_IOuPatientBusiness();

        public static ReturnValue DeleteQueueSystem(QuerySystem QuerySystem)
        {
            return Proxy.DeleteQueueSystem(QuerySystem);
        }

        public static List<uspHisOuPatientQry> GetAdviserList(int adviserID, int locationID, int adviserStatus)
        {
            return Proxy.GetAdviserList(adviserID, locationID, adviserStatus);
        }

        public static List<BsDocRegType> GetDocLimitNum(int doctorID, int timeSpanID, int weekDay)
        {
            return Proxy.GetDocLimitNum(doctorID, timeSpanID, weekDay);
        }

        public static uspFollowPatient GetFollowPatientByID(int followPatientID)
        {
            return Proxy.GetFollowPatientByID(followPatientID);
        }

        public static List<uspFollowPatient> GetFollowPatientList(DateTime beginDate, DateTime endDate, int followStatus, int followType, string patName, int LocationID)
        {
            return Proxy.GetFollowPatientList(beginDate, endDate, followStatus, followType, patName, LocationID);
        }

        public static OuHealthCounselor GetHealthCounselorById(int healthCounselorId)
        {
            return Proxy.GetHealthCounselorById(healthCounselorId);
        }

        public static bool GetIsCanAddQuerySystem()
        {
            return Proxy.GetIsCanAddQuerySystem();
        }

        public static List<uspFollowPatient> GetLstFollowPatient(int patID)
        {
            return Proxy.GetLstFollowPatient(patID);
        }

        public static List<MyAffairs> GetLstMyAffairsByDateAndOperID(int operID, DateTime beginDate, DateTime endDate)
        {
            return Proxy.GetLstMyAffairsByDateAndOperID(operID, beginDate, endDate);
        }

        public static List<uspOuHosInfoEx> GetLstOuHosInfoEx(int locationID, int doctorID, DateTime beginDate, DateTime endDate)
        {
            return Proxy.GetLstOuHosInfoEx(locationID, doctorID, beginDate, endDate);
        }

        public static List<uspOuHosInfoEx> GetLstOuHosInfoExOfHealth(int locationID, int adviserID, DateTime beginDate, DateTime endDate)
        {
            return Proxy.GetLstOuHosInfoExOfHealth(locationID, adviserID, beginDate, endDate);
        }

        public static List<uspOuHosInfoEx> GetLstQueueSystem(int locationID, DateTime beginDate, DateTime endDate, int docId)
        {
            return Proxy.GetLstQueueSystem(locationID, beginDate, endDate, docId);
        }

        public static List<uspOuHosInfoEx> GetLstQueueSystem(int locationID, DateTime beginDate, DateTime endDate)
        {
            return Proxy.GetLstQueueSystem(locationID, beginDate, endDate);
        }

        public static List<QuerySystem> GetLstQueueSystemx(int roomId, int docId)
        {
            return Proxy.GetLstQueueSystemx(roomId, docId);
        }

        public static List<uspPatVisitRecord> GetLstVistRecordByPatID(int patID)
        {
            return Proxy.GetLstVistRecordByPatID(patID);
        }

        public static List<OuHosInfo> GetOuHosInfo(DateTime regTime)
        {
            return Proxy.GetOuHosInfo(regTime);
        }

        public static OuHosInfo GetOuHosInfoByID(int patID, int locationID)
        {
            return Proxy.GetOuHosInfoByID(patID, locationID);
        }

        public static List<OuHosInfo> GetOuHosInfoLstByPatID(int patID, DateTime regTime)
        {
            return Proxy.GetOuHosInfoLstByPatID(patID, regTime);
        }

        public static List<OuHosInfo> GetPreOuHosInfoList(DateTime time, string cardNo)
        {
            return Proxy.GetPreOuHosInfoList(time, cardNo);
        }

        public static OuRecharge GetRechargeBalancbyinvoid(int invoid)
        {
            return Proxy.GetRechargeBalancbyinvoid(invoid);
        }

        public static double GetRechargeBalance(int patID)
        {
            return Proxy.GetRechargeBalance(patID);
        }

        public static double GetRechargeBalanceByVipCardID(int vipCardID)
        {
            return Proxy.GetRechargeBalanceByVipCardID(vipCardID);
        }

        public static List<OuHosInfo> GetRegOuHosInfoLst(DateTime regTime, int timeSpanID, int regDept, int doctorID)
        {
            return Proxy.GetRegOuHosInfoLst(regTime, timeSpanID, regDept, doctorID);
        }

        public static List<uspTjItemRecord> GetTjItemRecordByLocationIDAndMzRegID(int tjLocationID, int mzRegID, int age, string sex)
        {
            return Proxy.GetTjItemRecordByLocationIDAndMzRegID(tjLocationID, mzRegID, age, sex);
        }

        public static List<uspTjItemRecordResult> GetTjItemRecordResult(int mzRegID)
        {
            return Proxy.GetTjItemRecordResult(mzRegID);
        }

        public static List<uspTjItemRecordResult> GetTjItemRecordResultBY(int mzRegID, int age, string sex, int LocationID)
        {
            return Proxy.GetTjItemRecordResultBY(mzRegID, age, sex, LocationID);
        }

        public static List<OuRecipeDtl> GetTjOuRecipeDtl(int mzRegID)
        {
            return Proxy.GetTjOuRecipeDtl(mzRegID);
        }

        public static List<uspTjTotalSummary> GetTJRecordsByPatID(int patID)
        {
            return Proxy.GetTJRecordsByPatID(patID);
        }

        public static List<TjItemRecord> GetTjSummary(DateTime startdate, DateTime enddate, int LocationID)
        {
            return Proxy.GetTjSummary(startdate, enddate, LocationID);
        }

        public static List<TjSummary> GetTjSummaryByMzRegID(int mzRegID)
        {
            return Proxy.GetTjSummaryByMzRegID(mzRegID);
        }

        public static uspTjTotalSummary GetTjTotalSummary(int mzRegID)
        {
            return Proxy.GetTjTotalSummary(mzRegID);
        }

        public static UspOuHosInfoQry GetUspOuHosInfoByID(int ouHosInfoID)
        {
            return Proxy.GetUspOuHosInfoByID(ouHosInfoID);
        }

        public static List<uspBsPatientQry> GetPatientList(PMPatientQuery pmPatientQuery)
        {
            return Proxy.GetPatientList(pmPatientQuery);
        }

        public static List<UspOuHosInfoQry> GetVisitRecordList(PMPatientQuery pmPatientQuery, bool canSeeIllness)
        {
            return Proxy.GetVisitRecordList(pmPatientQuery, canSeeIllness);
        }

        public static ReturnValue ResetPassWord(string password, int userID)
        {
            return Proxy.ResetPassWord(password, userID);
        }

        public static ReturnValue SaveBsPatient(BsPatient patientInfo)
        {
            return Proxy.SaveBsPatient(patientInfo);
        }

        public static ReturnValue SaveBsPatient2(BsPatient patientInfo)
        {
            return Proxy.SaveBsPatient2(patientInfo);
        }

        public static ReturnValue SaveFirstHmAdPatInfo(HmAdPatInfo patInfo)
        {
            return Proxy.SaveFirstHmAdPatInfo(patInfo);
        }

        public static ReturnValue SaveFirstHmdDeng(HmDeng deng)
        {
            return Proxy.SaveFirstHmdDeng(deng);
        }

        public static ReturnValue SaveFirstHmFoodDeng(HmFoodDeng foodDeng)
        {
            return Proxy.SaveFirstHmFoodDeng(foodDeng);
        }

        public static ReturnValue SaveHealthCounselor(OuHealthCounselor healthCounselor)
        {
            return Proxy.SaveHealthCounselor(healthCounselor);
        }

        public static ReturnValue SaveOuHosInfo(BsPatient patientInfo, OuHosInfo hosInfo)
        {
            return Proxy.SaveOuHosInfo(patientInfo, hosInfo);
        }

        public static ReturnValue SavePatAndHos(BsPatient patientInfo, OuHosInfo hosInfo, string hostName, string ip)
        {
            return Proxy.SavePatAndHos(patientInfo, hosInfo, hostName, ip);
        }

        public static ReturnValue SavePatAndHos(BsPatient patientInfo, OuHosInfo hosInfo, PMTreatmentPlan treatmentPlan, string hostName, string ip)
        {
            return Proxy.SavePatAndHos(patientInfo, hosInfo, treatmentPlan, hostName, ip);
        }

        public static ReturnValue SavePatientEx(BsPatient infoBsPatient, List<BsPatDisease> list)
        {
            return Proxy.SavePatientEx(infoBsPatient, list);
        }

        public static ReturnValue SaveRegPatient(BsPatient patientInfo, OuHosInfo hosInfo)
        {
            return Proxy.SaveRegPatient(patientInfo, hosInfo);
        }

        public static ReturnValue SaveSmsOuCommunicateLogToDatabase(OuCommunicateLog infoOuCommunicateLog)
        {
            return Proxy.SaveSmsOuCommunicateLogToDatabase(infoOuCommunicateLog);
        }

        public static ReturnValue SaveTjItemRecord(List<TjItemRecord> TjItemRecord)
        {
            return Proxy.SaveTjItemRecord(TjItemRecord);
        }

        public static ReturnValue SaveTjItemResult(int mzRegID, int tjLocationID, int patID, List<TjDisease> lstTjDisease, List<TjItemRecord> lstTjItemRecord, TjSummary tjSummary, List<TjResultImage> lstResultImage)
        {
            return Proxy.SaveTjItemResult(mzRegID, tjLocationID, patID, lstTjDisease, lstTjItemRecord, tjSummary, lstResultImage);
        }

        public static ReturnValue SaveTjSummary(List<TjItemRecord> tjSummary)
        {
            return Proxy.SaveTjSummary(tjSummary);
        }

        public static ReturnValue SaveTjTotalResult(OuHosInfo ouhosInfo, List<TjDisease> lstTjDisease)
        {
            return Proxy.SaveTjTotalResult(ouhosInfo, lstTjDisease);
        }

        public static ReturnValue SaveUser(BsUser bsUser, int operID)
        {
            return Proxy.SaveUser(bsUser, operID);
        }

        public static List<FollowPatient> SearchFollowPatientList(DateTime beginDate, DateTime endDate, int followStatus, int followType, int patID, string patName, int LocationID)
        {
            return Proxy.SearchFollowPatientList(beginDate, endDate, followStatus, followType, patID, patName, LocationID);
        }

        public static List<uspWeeklyEmrQry> GetWeeklyList(DateTime beginDate, DateTime endDate, int operID)
        {
            return Proxy.GetWeeklyList(beginDate, endDate, operID);
        }

        public static ReturnValue UpdateHealthCounselor(OuHealthCounselor healthCounselor)
        {
            return Proxy.UpdateHealthCounselor(healthCounselor);
        }

        public static ReturnValue VoiceQueueSystem(OuHosInfo OuHosInfo, QuerySystem QuerySystem)
        {
            return Proxy.VoiceQueueSystem(OuHosInfo, QuerySystem);
        }
    }
}
