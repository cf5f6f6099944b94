using System;
using System.Collections.Generic;
using AlneDor.Model;
using AlneDor.Model.Custom;
using AlneDor.Model.Parameter;
using AlneDor.Model.EnumDefine;

namespace AlneDor.IServices.OuSystem
{
    /// <summary>
    /// 门诊收费服务接口
    /// </summary>
    public interface IOuChargeService
    {
        List<BsItem> GetChargeItems(int feeMzId, int LocationId);
        uspHisOuPatientQry LoaduspHisOuPatientByInvoice(String InvoNo);
        List<uspHisOuPatientQry> LoadChargePatientInvoce();
        List<uspOuInvoiceDtlQry> LoadRecipeByInvoceId(int ouHosInfoID);
        ReturnValue SaveOuBalance(PMSaveBalanceInfo BalanceInfo);
        Double GetRechargeIntegral(int patID);
        PMFindInvoiceByInvoNo FindInvoiceByInvoNo(String invoNo);
        ReturnValue SaveToothCase(PMSaveRecordInfo parameter);
        OuInvoice GetOuInvoiceMax(int patId, int locationid);
        List<UspPatInvoiceInfo> GetPatInvoiceInfoByPatId(int PatId, int LocationId);
        List<uspHisOuPatientQry> GetChargeInvoiceOfArrearage(PMArrearageInvoice param);
        Boolean UpdateOuInvoice(int invoceId, int userId);
        List<uspOuInvoiceQry> GetOuInvoiceList(PMDocumentQuery pmDocumentQuery, Boolean canSeeIllness, Boolean isObsolete, Boolean isVerify, Boolean isNoVerify);
        List<uspOuInvoiceDtlQry> LoadOuInvoiceDtl(PMDocumentQuery pmDocumentQuery);
        uspHisOuPatientQry GetHisOuPatientByMzRegID(int mzregId);
        List<uspHisOuPatientQry> GetPatientByName(String name);
        List<OuCommunicateLog> GetPatientCommunicateLog(int PatId);
        Double GetAmountByInvoIDPayWayName(int invoId, String payWay);
        List<BsItem> GetTreatmentItems(int feeMzId, int locationId);
        List<BsItem> GetTJItems(String sex, int locid);
        List<uspHisOuPatientQry> LoadAllChargePatient(int locationID, Boolean isCharge, DateTime beginDate, DateTime endDate);
        List<OuInvoiceDtl> GetSaveLstOuInvoiceDtl(int mzregid);
        ReturnValue SaveCharge(PMSaveBalanceInfo BalanceInfo);
        List<uspSettlementBill> GetSettlementBill(int invoID);
        List<uspOuInvoiceDtlQry> GetRecipe(int mzregID, int lsRepType);
        List<uspHisOuPatientQry> GetChargeInvoiceOftally(PMArrearageInvoice param, Boolean IsCheckedtally);
        ReturnValue CancelChargeNew(PMCancelCharge pMCancelCharge);
        List<TjItemRecord> GetLstTjItemRecordByMzRegId(int mzregID);
        List<TjItemRecord> GetLstTjItemRecordByZuHeId(String zuHeId, String sex);
        ReturnValue SaveLstTjItemRecord(List<TjItemRecord> lstTjRecord, List<ToothImage> lstImages, int mzregid, int code);
        List<BsXdRp> GetlstBsXdRpItems(int locaId);
        Double GetOuInvoiceAccount(int patId, EnumGetArrearsType type = 0);
        List<UspMedicalRecord> GetMyMedicalRecord(int patid);
        List<ToothEmr> GetBeforeHistory(int PatId);
        List<ToothCaseHistory> GetBeforePatHistory(int PatId);
        ReturnValue SaveToothCase(Boolean isAdd, ToothCaseHistory toothCaseHistoryInfo, List<ToothImage> lstToothImage, FollowPatient followPlan, Boolean IsfollowPlan, OuHosInfo hosinfo);
        List<uspSettlementBill> GetSettlementBill(int invoID, Boolean IsVip, int patID);
        ReturnValue CancelInvoice(List<uspOuInvoiceDtlQry> lstOuInvoiceDtlQry, OuInvoice ouInvoiceInfo, int userID, int hospitalID, String cancelMemo);
        List<uspOuInvoiceDtlQry> LoadRecipeChargeInfo2(int ouHosInfoID);
        List<OuInvoiceDtl> GetSaveLstOuInvoiceDtl(int mzregid, int vipCardID);
        List<BsItem> GetTjPackageDtlToBsItem();
        List<BsItem> GetXdRpDtlToBsItem();
        List<BsItem> GetTjPackageDtlToBsItem(int locationId);
        List<TjItemRecord> GetLstTjItemRecordByCode(String tjCode);
        List<OuInvoice> LoadChargePatientPrintInvoce(int patId);
        List<uspSettlementBill> GetSettlementBill(int invoID, Boolean IsVip, int patID, int locationId);
    }
}
