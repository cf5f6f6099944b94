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
        global::System.Collections.Generic.List<global::AlneDor.Model.BsPatient> GetNewAddBspatient(string condition, System.DateTime time, int locationId);
        global::System.Collections.Generic.List<global::AlneDor.Model.Custom.uspBsPatientQry> GetPatientList(global::AlneDor.Model.Parameter.PMPatientQuery pmPatientQuery);
        global::System.Collections.Generic.List<global::AlneDor.Model.OuHosInfo> GetOuHosInfoLstByPatID(int patID, System.DateTime regTime);
        global::System.Collections.Generic.List<global::AlneDor.Model.OuHosInfo> GetHostotyCord(int patID);
        global::System.Collections.Generic.List<global::AlneDor.Model.Parameter.IdToothCaseHistory> GetTmpOuEmr(int patID);
        global::System.Collections.Generic.List<global::AlneDor.Model.FollowPatient> GetFollowPatientList(System.DateTime beginDate, System.DateTime endDate, int LocationID);
        global::System.Collections.Generic.List<global::AlneDor.Model.FollowPatient> GetSpecialPatientList(System.DateTime beginDate, System.DateTime endDate, int LocationID);
        global::System.Collections.Generic.List<global::AlneDor.Model.FollowPatient> SearchFollowPatientList(System.DateTime beginDate, System.DateTime endDate, int followStatus, int followType, int patID, string patName, int LocationID);
        global::System.Collections.Generic.List<global::AlneDor.Model.FollowPatient> GetFollowPatientList(System.DateTime beginDate, System.DateTime endDate, int searchFollowOperID, string searchFollowTimeQuantum, int searchFollowType, int searchFollowStatus, int searchFollowWay);
        global::AlneDor.Model.Parameter.ReturnValue SaveUser(global::AlneDor.Model.BsUser bsUser, int operID);
        global::AlneDor.Model.Parameter.ReturnValue ResetPassWord(string password, int userID);
        global::AlneDor.Model.Parameter.ReturnValue PayByRecharge(int patID, string cardNo, double amount, int operID, int LocationID);
        global::AlneDor.Model.Parameter.ReturnValue SaveSmsOuCommunicateLogToDatabase(global::AlneDor.Model.OuCommunicateLog infoOuCommunicateLog);
        double GetRechargeBalance(int patID);
        global::System.Collections.Generic.List<global::AlneDor.Model.OuCommunicateLog> GetOuCommunicateLogToHistory(string phone, System.DateTime startTime, System.DateTime endTime);
        global::AlneDor.Model.Parameter.ReturnValue SaveBsInformationTmpByUpdate(global::AlneDor.Model.BsInformationTmp InformationTmp, global::AlneDor.Model.BsInformationTmp DefaultInformationTmp);
        global::System.Collections.Generic.List<global::AlneDor.Model.Custom.UspOuHosInfoQry> GetMedicalRecordList(global::AlneDor.Model.Parameter.PMPatientQuery pmPatientQuery);
        global::AlneDor.Model.Custom.UspMedicalRecord GetMedicalRecordByID(int emrID);
        global::AlneDor.Model.Custom.UspOuHosInfoQry GetUspOuHosInfoByID(int ouHosInfoID);
        global::System.Collections.Generic.List<global::AlneDor.Model.Custom.uspFollowPatient> GetFollowPatientList(System.DateTime beginDate, System.DateTime endDate, int followStatus, int followType, string patName, int LocationID);
        global::AlneDor.Model.OuHosInfo GetOuHosInfoByID(int patID, int locationID);
        global::System.Collections.Generic.List<global::AlneDor.Model.Custom.UspMedicalRecord> GetLstMedicalRecordByPatID(int patID);
        global::System.Collections.Generic.List<global::AlneDor.Model.Custom.uspFollowPatient> GetLstFollowPatient(int patID);
        global::AlneDor.Model.Custom.uspFollowPatient GetFollowPatientByID(int followPatientID);
        global::System.Collections.Generic.List<global::AlneDor.Model.Custom.uspOuHosInfoEx> GetLstOuHosInfoEx(int locationID, int doctorID, System.DateTime beginDate, System.DateTime endDate);
        global::System.Collections.Generic.List<global::AlneDor.Model.Custom.uspOuHosInfoEx> GetLstQueueSystem(int locationID, System.DateTime beginDate, System.DateTime endDate);
        global::System.Collections.Generic.List<global::AlneDor.Model.Custom.uspOuHosInfoEx> GetLstOuHosInfoExByDate(int locationID, int doctorID, System.DateTime beginDate, System.DateTime endDate, bool canSeeIllness);
        global::AlneDor.Model.Parameter.ReturnValue UpdateOuHosInfo(int mzRegID, int doctorID, string timeBegin, string timeEnd, System.DateTime regTime, System.DateTime confirmRegTime, bool isPreReg);
        global::System.Collections.Generic.List<global::AlneDor.Model.Custom.uspTjItemRecord> GetTjItemRecordByLocationIDAndMzRegID(int tjLocationID, int mzRegID, int age, string sex);
        global::System.Collections.Generic.List<global::AlneDor.Model.ChildrenOral> GetLstChildren(string condition, System.DateTime startTime, System.DateTime endTime);
        global::AlneDor.Model.Parameter.ReturnValue SaveChildrenIllness(global::System.Collections.Generic.List<global::AlneDor.Model.ChildrenOral> lstChildrenOral);
        global::System.Collections.Generic.List<global::AlneDor.Model.TjItemRecord> GetTjSummary(System.DateTime startdate, System.DateTime enddate, int LocationID);
        global::System.Collections.Generic.List<global::AlneDor.Model.Custom.UspTheSpecimenDtl> GetUspTheSpecimenDtl(System.DateTime satTime, System.DateTime endTime, string specimenCode, int locationID);
        global::System.Collections.Generic.List<global::AlneDor.Model.Custom.UspMachineSampleDtl> GetUspMachineSampleDtl(System.DateTime satTime, System.DateTime endTime, int loctionid);
        global::AlneDor.Model.Parameter.ReturnValue SaveSpecimenDtl(int oureid, System.DateTime timeday, string parmt);
        global::AlneDor.Model.Parameter.ReturnValue SaveMachineSample(global::AlneDor.Model.CKMachineSample CKMachineSampleDtl, int cKMId, int cKMnume);
        global::AlneDor.Model.Parameter.ReturnValue DeleteMachineSample(int cKMSampleId);
        global::System.Collections.Generic.List<global::AlneDor.Model.TjSummary> GetTjSummaryByMzRegID(int mzRegID);
        global::AlneDor.Model.Parameter.ReturnValue SaveTjItemResult(int mzRegID, int tjLocationID, int patID, global::System.Collections.Generic.List<global::AlneDor.Model.TjDisease> lstTjDisease, global::System.Collections.Generic.List<global::AlneDor.Model.TjItemRecord> lstTjItemRecord, global::AlneDor.Model.TjSummary tjSummary, global::System.Collections.Generic.List<global::AlneDor.Model.TjResultImage> lstResultImage);
        global::AlneDor.Model.Parameter.ReturnValue SaveTjSummary(global::System.Collections.Generic.List<global::AlneDor.Model.TjItemRecord> tjSummary);
        global::System.Collections.Generic.List<global::AlneDor.Model.OuHosInfo> GetSpecialList(int locationID);
        global::AlneDor.Model.Parameter.ReturnValue SaveTjItemRecord(global::System.Collections.Generic.List<global::AlneDor.Model.TjItemRecord> TjItemRecord);
        global::AlneDor.Model.Parameter.ReturnValue SaveTjTotalResult(global::AlneDor.Model.OuHosInfo ouhosInfo, global::System.Collections.Generic.List<global::AlneDor.Model.TjDisease> lstTjDisease);
        global::System.Collections.Generic.List<global::AlneDor.Model.Custom.uspTjItemRecordResult> GetTjItemRecordResult(int mzRegID);
        global::System.Collections.Generic.List<global::AlneDor.Model.Custom.uspTjItemRecordResult> GetTjItemRecordResultBY(int mzRegID, int age, string sex, int LocationID);
        global::AlneDor.Model.Custom.uspTjTotalSummary GetTjTotalSummary(int mzRegID);
        global::System.Collections.Generic.List<global::AlneDor.Model.Custom.UspOuHosInfoQry> GetVisitRecordList(global::AlneDor.Model.Parameter.PMPatientQuery pmPatientQuery, bool canSeeIllness);
        global::System.Collections.Generic.List<global::AlneDor.Model.Custom.uspPatVisitRecord> GetLstVistRecordByPatID(int patID);
        double GetRechargeBalanceByVipCardID(int vipCardID);
        global::System.Collections.Generic.List<global::AlneDor.Model.Custom.uspPatVisitRecord> GetBookingRecordsByPatID(int patID);
        global::System.Collections.Generic.List<global::AlneDor.Model.Custom.uspTjTotalSummary> GetTJRecordsByPatID(int patID);
        global::AlneDor.Model.Parameter.ReturnValue SavePatAndHos(global::AlneDor.Model.BsPatient patientInfo, global::AlneDor.Model.OuHosInfo hosInfo, string hostName, string ip);
        string GetNewSpecimanCode();
        global::AlneDor.Model.Parameter.ReturnValue DeleteQueueSystem(global::AlneDor.Model.QuerySystem QuerySystem);
        global::AlneDor.Model.OuRecharge GetRechargeBalancbyinvoid(int invoid);
        global::System.Collections.Generic.List<global::AlneDor.Model.QuerySystem> GetLstQueueSystemx(int roomId, int docId);
        global::System.Collections.Generic.List<global::AlneDor.Model.Custom.uspOuHosInfoEx> GetLstQueueSystem(int locationID, System.DateTime beginDate, System.DateTime endDate, int docId);
        global::AlneDor.Model.Parameter.ReturnValue VoiceQueueSystem(global::AlneDor.Model.OuHosInfo OuHosInfo, global::AlneDor.Model.QuerySystem QuerySystem);
        global::System.Collections.Generic.List<global::AlneDor.Model.Custom.uspOuDoctorQry> FindLstDocByDepId(int depId, System.DateTime selectRegTime, int timeSpanID);
        global::System.Collections.Generic.List<global::AlneDor.Model.Custom.uspOuDoctorQry> GetLstDocByDepId(int depId, System.DateTime selectRegTime, int timeSpanID);
        global::AlneDor.Model.Parameter.ReturnValue UpdateQueueSystemScoure(int mzRegID, global::System.Collections.Generic.List<global::AlneDor.Model.Custom.uspQueueSystem> uspQueueSystemList);
        int SaveReferralOuHosInfo(global::AlneDor.Model.OuHosInfo ReferralOuHosInfo);
        bool GetIsCanAddQuerySystem();
    }
}
