using AlneDor.IServices.OuSystem;
using AlneDor.Model.Custom;
using AlneDor.Model.EnumDefine;
using AlneDor.Model.Parameter;
using AlneDor.Model;
using Proxy_AlneDor.IServices.OuSystem;
using System.Collections.Generic;
using System;

namespace AlneDor.Config.Service
{
    /// <summary>
    /// 门诊收费服务（IOuChargeService）的客户端调用
    /// </summary>
    public static class OuCharge
    {
        static readonly IOuChargeService Proxy = new ProxyFor_IOuChargeService();

        public static ReturnValue CancelChargeNew(PMCancelCharge pMCancelCharge)
        {
            return Proxy.CancelChargeNew(pMCancelCharge);
        }

        public static PMFindInvoiceByInvoNo FindInvoiceByInvoNo(string invoNo)
        {
            return Proxy.FindInvoiceByInvoNo(invoNo);
        }

        public static double GetAmountByInvoIDPayWayName(int invoId, string payWay)
        {
            return Proxy.GetAmountByInvoIDPayWayName(invoId, payWay);
        }

        public static List<uspHisOuPatientQry> GetChargeInvoiceOftally(PMArrearageInvoice param, bool IsCheckedtally)
        {
            return Proxy.GetChargeInvoiceOftally(param, IsCheckedtally);
        }

        public static List<BsItem> GetChargeItems(int feeMzId, int LocationId)
        {
            return Proxy.GetChargeItems(feeMzId, LocationId);
        }

        public static uspHisOuPatientQry GetHisOuPatientByMzRegID(int mzregId)
        {
            return Proxy.GetHisOuPatientByMzRegID(mzregId);
        }

        public static List<BsXdRp> GetlstBsXdRpItems(int locaId)
        {
            return Proxy.GetlstBsXdRpItems(locaId);
        }

        public static List<UspMedicalRecord> GetMyMedicalRecord(int patid)
        {
            return Proxy.GetMyMedicalRecord(patid);
        }

        public static double GetOuInvoiceAccount(int patId, EnumGetArrearsType type = 0)
        {
            return Proxy.GetOuInvoiceAccount(patId, type);
        }

        public static List<uspOuInvoiceQry> GetOuInvoiceList(PMDocumentQuery pmDocumentQuery, bool canSeeIllness, bool isObsolete, bool isVerify, bool isNoVerify)
        {
            return Proxy.GetOuInvoiceList(pmDocumentQuery, canSeeIllness, isObsolete, isVerify, isNoVerify);
        }

        public static OuInvoice GetOuInvoiceMax(int patId, int locationid)
        {
            return Proxy.GetOuInvoiceMax(patId, locationid);
        }

        public static List<uspHisOuPatientQry> GetPatientByName(string name)
        {
            return Proxy.GetPatientByName(name);
        }

        public static List<OuCommunicateLog> GetPatientCommunicateLog(int PatId)
        {
            return Proxy.GetPatientCommunicateLog(PatId);
        }

        public static List<UspPatInvoiceInfo> GetPatInvoiceInfoByPatId(int PatId, int LocationId)
        {
            return Proxy.GetPatInvoiceInfoByPatId(PatId, LocationId);
        }

        public static double GetRechargeIntegral(int patID)
        {
            return Proxy.GetRechargeIntegral(patID);
        }

        public static List<uspOuInvoiceDtlQry> GetRecipe(int mzregID, int lsRepType)
        {
            return Proxy.GetRecipe(mzregID, lsRepType);
        }

        public static List<OuInvoiceDtl> GetSaveLstOuInvoiceDtl(int mzregid)
        {
            return Proxy.GetSaveLstOuInvoiceDtl(mzregid);
        }

        public static List<OuInvoiceDtl> GetSaveLstOuInvoiceDtl(int mzregid, int vipCardID)
        {
            return Proxy.GetSaveLstOuInvoiceDtl(mzregid, vipCardID);
        }

        public static List<uspSettlementBill> GetSettlementBill(int invoID)
        {
            return Proxy.GetSettlementBill(invoID);
        }

        public static List<uspSettlementBill> GetSettlementBill(int invoID, bool IsVip, int patID, int locationId)
        {
            return Proxy.GetSettlementBill(invoID, IsVip, patID, locationId);
        }

        public static List<uspSettlementBill> GetSettlementBill(int invoID, bool IsVip, int patID)
        {
            return Proxy.GetSettlementBill(invoID, IsVip, patID);
        }

        public static List<BsItem> GetTjPackageDtlToBsItem(int locationId)
        {
            return Proxy.GetTjPackageDtlToBsItem(locationId);
        }

        public static List<BsItem> GetTjPackageDtlToBsItem()
        {
            return Proxy.GetTjPackageDtlToBsItem();
        }

        public static List<BsItem> GetTreatmentItems(int feeMzId, int locationId)
        {
            return Proxy.GetTreatmentItems(feeMzId, locationId);
        }

        public static List<BsItem> GetXdRpDtlToBsItem()
        {
            return Proxy.GetXdRpDtlToBsItem();
        }

        public static List<OuInvoice> LoadChargePatientPrintInvoce(int patId)
        {
            return Proxy.LoadChargePatientPrintInvoce(patId);
        }

        public static List<uspOuInvoiceDtlQry> LoadOuInvoiceDtl(PMDocumentQuery pmDocumentQuery)
        {
            return Proxy.LoadOuInvoiceDtl(pmDocumentQuery);
        }

        public static List<uspOuInvoiceDtlQry> LoadRecipeByInvoceId(int ouHosInfoID)
        {
            return Proxy.LoadRecipeByInvoceId(ouHosInfoID);
        }

        public static List<uspOuInvoiceDtlQry> LoadRecipeChargeInfo2(int ouHosInfoID)
        {
            return Proxy.LoadRecipeChargeInfo2(ouHosInfoID);
        }

        public static uspHisOuPatientQry LoaduspHisOuPatientByInvoice(string InvoNo)
        {
            return Proxy.LoaduspHisOuPatientByInvoice(InvoNo);
        }

        public static ReturnValue SaveLstTjItemRecord(List<TjItemRecord> lstTjRecord, List<ToothImage> lstImages, int mzregid, int code)
        {
            return Proxy.SaveLstTjItemRecord(lstTjRecord, lstImages, mzregid, code);
        }

        public static List<ToothEmr> GetBeforeHistory(int PatId)
        {
            return Proxy.GetBeforeHistory(PatId);
        }

        public static ReturnValue SaveToothCase(bool isAdd, ToothCaseHistory toothCaseHistoryInfo, List<ToothImage> lstToothImage, FollowPatient followPlan, bool IsfollowPlan, OuHosInfo hosinfo)
        {
            return Proxy.SaveToothCase(isAdd, toothCaseHistoryInfo, lstToothImage, followPlan, IsfollowPlan, hosinfo);
        }

        public static List<ToothCaseHistory> GetBeforePatHistory(int PatId)
        {
            return Proxy.GetBeforePatHistory(PatId);
        }

        public static List<uspHisOuPatientQry> GetChargeInvoiceOfArrearage(PMArrearageInvoice param)
        {
            return Proxy.GetChargeInvoiceOfArrearage(param);
        }

        public static List<TjItemRecord> GetLstTjItemRecordByCode(string tjCode)
        {
            return Proxy.GetLstTjItemRecordByCode(tjCode);
        }

        public static List<TjItemRecord> GetLstTjItemRecordByMzRegId(int mzregID)
        {
            return Proxy.GetLstTjItemRecordByMzRegId(mzregID);
        }

        public static List<TjItemRecord> GetLstTjItemRecordByZuHeId(string zuHeId, string sex)
        {
            return Proxy.GetLstTjItemRecordByZuHeId(zuHeId, sex);
        }

        public static List<BsItem> GetTJItems(string sex, int locid)
        {
            return Proxy.GetTJItems(sex, locid);
        }

        public static List<uspHisOuPatientQry> LoadAllChargePatient(int locationID, bool isCharge, DateTime beginDate, DateTime endDate)
        {
            return Proxy.LoadAllChargePatient(locationID, isCharge, beginDate, endDate);
        }

        public static List<uspHisOuPatientQry> LoadChargePatientInvoce()
        {
            return Proxy.LoadChargePatientInvoce();
        }

        public static ReturnValue SaveOuBalance(PMSaveBalanceInfo BalanceInfo)
        {
            return Proxy.SaveOuBalance(BalanceInfo);
        }

        public static ReturnValue SaveCharge(PMSaveBalanceInfo BalanceInfo)
        {
            return Proxy.SaveCharge(BalanceInfo);
        }

        public static bool UpdateOuInvoice(int invoceId, int userId)
        {
            return Proxy.UpdateOuInvoice(invoceId, userId);
        }
    }
}
