
namespace AlneDor.IServices.OuSystem
{
    /// <summary>
    /// 门诊病人服务接口
    /// </summary>
    public interface IServicesOuPatient
    {
        System.Collections.Generic.List<AlneDor.Model.BsPatient> SelectByCardNo(string cardNo, bool isGetByIDcard);
        AlneDor.Model.Parameter.ReturnValue CheckInvoNoHasBeenUse(AlneDor.Model.EnumDefine.GblInvTypeEnum InvoiceType, string invoNo);
        System.Collections.Generic.List<AlneDor.Model.Custom.uspOuDoctorQry> GetOuDoctorList(int hospitalID, System.DateTime scheduleDate, int timeSpanID);
        System.Collections.Generic.List<AlneDor.Model.Custom.uspGetDocRegTypeQry> GetUspGetDocRegType(int locationID, int timeSpanID, int doctorID, int regTypeID, System.Nullable<int> weekday, bool addRoomName);
        AlneDor.Model.Custom.uspBsPatient GetUspBsPatient(int patID, int locationID);
        int CheckPatientRepeatBooking(int patID, int TimeSpanId, int doctorID, System.DateTime PreRegTime);
        System.Collections.Generic.List<AlneDor.Model.Custom.UspRecycleItem> GetUspRecycleItem(System.DateTime begingTime, System.DateTime endTime, string patientName, int doctorId, string category);
        AlneDor.Model.Parameter.ReturnValue DelectOuHosInfo(int ouHosID, int userID);
        AlneDor.Model.Parameter.ReturnValue DelectBsPatient(int bstID, int userID);
        System.Collections.Generic.List<AlneDor.Model.VipIntegral> GetLstVipIntegralListByCardID(int cardId);
        AlneDor.Model.Parameter.ReturnValue SaveVipInfo(AlneDor.Model.VipCard vipCard, System.Collections.Generic.List<AlneDor.Model.VipReckoningCharge> lstVipReckoningCharge, AlneDor.Model.OuRecharge ouRecharge, AlneDor.Model.VipIntegral myVipIntegral, AlneDor.Model.VipIntegral introVipIntegral, AlneDor.Model.BsPatient bsPatient, AlneDor.Model.BsPatient currentPatient, System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<int, string>> delBindingList, System.Collections.Generic.List<AlneDor.Model.VipBinding> saveBindingList, System.Collections.Generic.List<AlneDor.Model.VipCard> lstSaveVipCard, int userID, string userName, string hostName, string ip);
        System.Collections.Generic.List<AlneDor.Model.VipReckoningCharge> GetVipReckoningChargeListByVccID(int vccId);
        System.Collections.Generic.List<AlneDor.Model.VipReckoningCharge> GetVipReckoningChargeListByCardId(int cardId);
        AlneDor.Model.VipCard GetLstVipCardInfo(int cardId);
        AlneDor.Model.Parameter.ReturnValue SaveVipChargeConfig(AlneDor.Model.VipChargeConfig vipChargeConfig, System.Collections.Generic.List<AlneDor.Model.VipChargeItem> lstVipChargeItem);
        AlneDor.Model.Parameter.PMVIPConsumingRecords GetVIPConsumingRecordsByVIPCardID(int vipCardID);
        AlneDor.Model.Parameter.ReturnValue SaveNewCard(AlneDor.Model.VipCard vipCard, AlneDor.Model.VipCardLog vipCardLog);
        System.Collections.Generic.List<AlneDor.Model.OuRecharge> GetOuRechargeListByVipCardID(int vipCardID);
        System.Collections.Generic.List<AlneDor.Model.VipCard> GetLstVipCardByPatIDOrVipCardID(int patID, int vipCardID);
        AlneDor.Model.Parameter.ReturnValue UpdateVipCardStatus(int vipCardID, int operID, int cardStatus);
        AlneDor.Model.Parameter.ReturnValue SendLstTimingMessage(AlneDor.Model.TimingSendTask timingSendTask, System.Collections.Generic.List<AlneDor.Model.TimingMessage> lstTimingMessage);
        AlneDor.Model.Parameter.ReturnValue DeleteVipReckoningCharge(AlneDor.Model.VipCard vipCard, AlneDor.Model.VipReckoningCharge info, AlneDor.Model.LogFieldChanged log);
        System.Collections.Generic.List<AlneDor.Model.OuDrugDistribute> GetOuDrugDistributeListByDate(System.DateTime startDate, System.DateTime endDate, int locationid);
        AlneDor.Model.Custom.DrugDistributeAll GetDrugDistributeAll(System.DateTime startDate, System.DateTime endDate, int locationId);
        System.Collections.Generic.List<AlneDor.Model.Custom.UspDistributeMedicine> GetMedicineDetailsByRecipeIdlist(int hosid, int InvoId);
        System.Collections.Generic.List<AlneDor.Model.OuRecipeDtl> GetByRecipeId(int recipeId, int InvoId);
        AlneDor.Model.Parameter.ReturnValue DealOuDrugDistribute(bool isDistributed, System.Collections.Generic.List<AlneDor.Model.OuDrugDistribute> lstOuDrugDistribute, int userID, int DiagnDept);
        System.Collections.Generic.List<AlneDor.Model.Custom.UspOuExecute> GetExecuteDtlList(int mzRegId);
        AlneDor.Model.Parameter.ReturnValue DealOuExecute(AlneDor.Model.OuExecute info, string memo);
        AlneDor.Model.Parameter.ReturnValue SaveOrderStatus(int id, int status, int userId);
        System.Collections.Generic.List<AlneDor.Model.DiagnosisTempate> GetDiagnosisList(int mzRegId);
        string SaveOuRecipeDtl(System.Collections.Generic.List<AlneDor.Model.OuRecipeDtl> recipeExecuteDtl, int operID);
        AlneDor.Model.Parameter.ReturnValue DelectRecycle(System.Collections.Generic.List<AlneDor.Model.Custom.UspRecycleItem> LstUspRecycleItem);
        AlneDor.Model.Parameter.ReturnValue ReductionRecycle(System.Collections.Generic.List<AlneDor.Model.Custom.UspRecycleItem> LstReductionRecycle);
        System.Collections.Generic.List<AlneDor.Model.Custom.uspOuDoctorQry> GetBsUserWitnGroup(int locationID);
        System.Collections.Generic.List<AlneDor.Model.OuRecharge> GetOuRechargeListByPatID(int patID);
        System.Collections.Generic.List<AlneDor.Model.Custom.uspBsRegPatAmountQry> GetBsRegPatAmount();
        System.Collections.Generic.List<AlneDor.Model.Custom.UspDistributeMedicine> GetMedicineDetailsByRecipeIdlist(int hosid);
        System.Collections.Generic.List<AlneDor.Model.Custom.UspOuRecipeDtl> GetByRecipeId(int mzRegId);
    }
}
