using System.Collections.Generic;
using AlneDor.Model;
using AlneDor.Model.Custom;
using AlneDor.Model.EnumDefine;
using AlneDor.Model.Parameter;

namespace AlneDor.IServices.WebServerInterface
{
    /// <summary>
    /// 一键诊疗接口服务
    /// </summary>
    public interface IDiagnosticService
    {
        ReturnValue IsExistIdCard(string IdCardNo,int LocationID);
        ReturnValue IsExistMobile(string Mobile,int LocationID);
        ReturnValue GetItems(string Condition,int LocationId);
        ReturnValue AddPatient(PMAddPatient pmPatient);
        ReturnValue CboBindingBsFrequency();
        ReturnValue CboBindingBsUsage();
        ReturnValue CboBindingBsUnit();
        ReturnValue CboBindingBsMzFeety();
        ReturnValue CboBindingBsTjItemClass();
        ReturnValue GetBsUsageItemList(int locationId);
        ReturnValue SaveTreatmentPlan(PMTreatmentPlan pmTreatmentPlan);
        ReturnValue SavePatAndHos(PMAddPatient pmPatient);
        ReturnValue AddAdemr(AdEmr ademr);
        ReturnValue GetDisease(string Condition);
        ReturnValue GetAssess(string Condition);
        ReturnValue GetPatientGroup(string Disease);
        ReturnValue GetTreatMent(string Disease,string PatientGroup);
        ReturnValue GetCurePrinciple(string Disease, string PatientGroup);
        ReturnValue GetItemByDimCommonName(string[] lstCommonName, int LocationId);
        ReturnValue GetItemByCommonName(List<string> listCommonName, int LocationId);
        ReturnValue GetBsMzFeety();
        ReturnValue GetItemsByType(int FeemzID,int LocationId);
        ReturnValue SaveCharge(PMSaveBalanceInfo BalanceInfo);
        ReturnValue GetRecipeNum();
        long GetSequenceNum(EnumSequenceNumType sequenceNumType);
        string GenernateSequenceNoLoactionID(string sequenceName, string dynamicContent, int locationid);
        ReturnValue GetInvoiceNo();
        string GenernateBillSequenceNo(string sequenceName, string dynamicContent);
        ReturnValue GetPatientPhoto(int patID);
        ReturnValue GetBsInvMzItem();
        ReturnValue GetBsUnitRatio(int locationID);
        ReturnValue GetHuStores(int ItemID,int LocationID);
        ReturnValue GetBsPayWay();
        ReturnValue GetBsEduLevel();
        ReturnValue GetBsAreaProvince();
        ReturnValue GetBsAreaRegion(int provId);
        ReturnValue GetBsArea(int regionId);
        ReturnValue GetBsNation();
        ReturnValue GetBsDiseaseHistory();
        ReturnValue GetTmpEmr();
        ReturnValue GetBsPatDisease(int patientId);
        ReturnValue GetBsPatientById(int patientId,int locationId);
        ReturnValue SavePatientEx(BsPatient infoBsPatient, List<BsPatDisease> infoBsFamily);
        ReturnValue SavePhoto(int patientId, byte[] photo, bool isUpdate);
    }
}
