using AlneDor.Model.EnumDefine;
using AlneDor.IServices.OuSystem;
using AlneDor.Model.Custom;
using AlneDor.Model.Parameter;
using AlneDor.Model;
using Proxy_AlneDor.IServices.OuSystem;
using System.Collections.Generic;
using System;

namespace AlneDor.Config.Service
{
    /// <summary>
    /// 门诊病人服务（IServicesOuPatient）的客户端调用
    /// </summary>
    public static class OuPatient
    {
        static readonly IServicesOuPatient Proxy = new ProxyFor_IServicesOuPatient();

        public static int CheckPatientRepeatBooking(int patID, int TimeSpanId, int doctorID, DateTime PreRegTime)
        {
            return Proxy.CheckPatientRepeatBooking(patID, TimeSpanId, doctorID, PreRegTime);
        }

        public static ReturnValue DealOuExecute(OuExecute info, string memo)
        {
            return Proxy.DealOuExecute(info, memo);
        }

        public static ReturnValue DelectBsPatient(int bstID, int userID)
        {
            return Proxy.DelectBsPatient(bstID, userID);
        }

        public static ReturnValue DelectOuHosInfo(int ouHosID, int userID)
        {
            return Proxy.DelectOuHosInfo(ouHosID, userID);
        }

        public static List<uspBsRegPatAmountQry> GetBsRegPatAmount()
        {
            return Proxy.GetBsRegPatAmount();
        }

        public static List<UspOuExecute> GetExecuteDtlList(int mzRegId)
        {
            return Proxy.GetExecuteDtlList(mzRegId);
        }

        public static List<VipCard> GetLstVipCardByPatIDOrVipCardID(int patID, int vipCardID)
        {
            return Proxy.GetLstVipCardByPatIDOrVipCardID(patID, vipCardID);
        }

        public static List<uspOuDoctorQry> GetOuDoctorList(int hospitalID, DateTime scheduleDate, int timeSpanID)
        {
            return Proxy.GetOuDoctorList(hospitalID, scheduleDate, timeSpanID);
        }

        public static List<OuRecharge> GetOuRechargeListByPatID(int patID)
        {
            return Proxy.GetOuRechargeListByPatID(patID);
        }

        public static List<OuRecharge> GetOuRechargeListByVipCardID(int vipCardID)
        {
            return Proxy.GetOuRechargeListByVipCardID(vipCardID);
        }

        public static uspBsPatient GetUspBsPatient(int patID, int locationID)
        {
            return Proxy.GetUspBsPatient(patID, locationID);
        }

        public static List<uspGetDocRegTypeQry> GetUspGetDocRegType(int locationID, int timeSpanID, int doctorID, int regTypeID, int? weekday, bool addRoomName)
        {
            return Proxy.GetUspGetDocRegType(locationID, timeSpanID, doctorID, regTypeID, weekday, addRoomName);
        }

        public static PMVIPConsumingRecords GetVIPConsumingRecordsByVIPCardID(int vipCardID)
        {
            return Proxy.GetVIPConsumingRecordsByVIPCardID(vipCardID);
        }

        public static List<VipReckoningCharge> GetVipReckoningChargeListByCardId(int cardId)
        {
            return Proxy.GetVipReckoningChargeListByCardId(cardId);
        }

        public static ReturnValue SaveVipChargeConfig(VipChargeConfig vipChargeConfig, List<VipChargeItem> lstVipChargeItem)
        {
            return Proxy.SaveVipChargeConfig(vipChargeConfig, lstVipChargeItem);
        }

        /// <summary>
        /// 逐个保存会员等级的充值配置，每个配置带上同一会员等级的项目；遇到保存失败即返回该结果
        /// </summary>
        public static ReturnValue SaveVipChargeConfig(List<VipChargeConfig> lstVipChargeConfig, List<VipChargeItem> lstVipChargeItem)
        {
            ReturnValue result = new ReturnValue();
            foreach (VipChargeConfig config in lstVipChargeConfig)
            {
                result = Proxy.SaveVipChargeConfig(config, lstVipChargeItem.FindAll(t => t.VipLevelID == config.VipLevelID));
                if (result.ErrorCode != 0)
                    return result;
            }
            return result;
        }

        public static ReturnValue SendLstTimingMessage(TimingSendTask timingSendTask, List<TimingMessage> lstTimingMessage)
        {
            return Proxy.SendLstTimingMessage(timingSendTask, lstTimingMessage);
        }
        /// <summary>
        /// 按卡号查病人（不按身份证号）
        /// </summary>
        public static List<BsPatient> SelectByCardNo(string cardNo)
        {
            return Proxy.SelectByCardNo(cardNo, false);
        }

        /// <summary>
        /// 发票号是否已用
        /// </summary>
        public static ReturnValue CheckInvoNoHasBeenUse(GblInvTypeEnum invoiceType, string invoNo)
        {
            return Proxy.CheckInvoNoHasBeenUse(invoiceType, invoNo);
        }

        /// <summary>
        /// 发票号是否已用（门诊收费类发票为收费发票，挂号类为挂号发票）
        /// </summary>
        public static ReturnValue CheckInvoNoHasBeenUse(EnumGblInvType invoiceType, string invoNo)
        {
            return Proxy.CheckInvoNoHasBeenUse(ToGblInvType(invoiceType), invoNo);
        }

        private static GblInvTypeEnum ToGblInvType(EnumGblInvType invoiceType)
        {
            if (invoiceType == EnumGblInvType.chargeOutPatient || invoiceType == EnumGblInvType.outp || invoiceType == EnumGblInvType.inp)
                return GblInvTypeEnum.Fee;
            if (invoiceType == EnumGblInvType.seezOutPatient || invoiceType == EnumGblInvType.reg)
                return GblInvTypeEnum.RegFee;
            return GblInvTypeEnum.UnKnown;
        }

        public static List<VipIntegral> GetLstVipIntegralListByCardID(int cardId)
        {
            return Proxy.GetLstVipIntegralListByCardID(cardId);
        }

        public static DrugDistributeAll GetDrugDistributeAll(DateTime startDate, DateTime endDate, int locationId)
        {
            return Proxy.GetDrugDistributeAll(startDate, endDate, locationId);
        }

        public static List<OuDrugDistribute> GetOuDrugDistributeListByDate(DateTime startDate, DateTime endDate, int locationid)
        {
            return Proxy.GetOuDrugDistributeListByDate(startDate, endDate, locationid);
        }

        public static List<UspDistributeMedicine> GetMedicineDetailsByRecipeIdlist(int hosid, int InvoId)
        {
            return Proxy.GetMedicineDetailsByRecipeIdlist(hosid, InvoId);
        }

        public static List<UspDistributeMedicine> GetMedicineDetailsByRecipeIdlist(int hosid)
        {
            return Proxy.GetMedicineDetailsByRecipeIdlist(hosid);
        }

        public static List<OuRecipeDtl> GetByRecipeId(int recipeId, int InvoId)
        {
            return Proxy.GetByRecipeId(recipeId, InvoId);
        }

        public static List<UspOuRecipeDtl> GetByRecipeId(int mzRegId)
        {
            return Proxy.GetByRecipeId(mzRegId);
        }

        public static ReturnValue DealOuDrugDistribute(bool isDistributed, List<OuDrugDistribute> lstOuDrugDistribute, int userID, int DiagnDept)
        {
            return Proxy.DealOuDrugDistribute(isDistributed, lstOuDrugDistribute, userID, DiagnDept);
        }

        public static List<uspOuDoctorQry> GetBsUserWitnGroup(int locationID)
        {
            return Proxy.GetBsUserWitnGroup(locationID);
        }

        public static List<DiagnosisTempate> GetDiagnosisList(int mzRegId)
        {
            return Proxy.GetDiagnosisList(mzRegId);
        }

        public static string SaveOuRecipeDtl(List<OuRecipeDtl> recipeExecuteDtl, int operID)
        {
            return Proxy.SaveOuRecipeDtl(recipeExecuteDtl, operID);
        }

        public static List<UspRecycleItem> GetUspRecycleItem(DateTime begingTime, DateTime endTime, string patientName, int doctorId, string category)
        {
            return Proxy.GetUspRecycleItem(begingTime, endTime, patientName, doctorId, category);
        }

        public static ReturnValue DelectRecycle(List<UspRecycleItem> LstUspRecycleItem)
        {
            return Proxy.DelectRecycle(LstUspRecycleItem);
        }

        public static ReturnValue ReductionRecycle(List<UspRecycleItem> LstReductionRecycle)
        {
            return Proxy.ReductionRecycle(LstReductionRecycle);
        }
    }
}
