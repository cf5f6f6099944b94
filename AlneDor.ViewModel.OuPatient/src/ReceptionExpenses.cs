using System.Collections.Generic;
using AlneDor.Config.Service;
using AlneDor.Model;
using AlneDor.Model.Custom;

namespace AlneDor.ViewModel.OuPatient
{
    /// <summary>
    /// 接诊费用：病人本次就诊的费用信息与会员卡可抵扣项目
    /// </summary>
    public static class ReceptionExpenses
    {
        /// <summary>
        /// 就诊的病人、会员卡与治疗计划明细
        /// </summary>
        /// <param name="type">费用类型</param>
        /// <param name="mzRegID">就诊ID</param>
        /// <param name="patient">已有的病人信息，为空时按就诊ID取</param>
        public static TjPatientChargeInfo GetPatientChargeInfo(int type, int mzRegID, uspHisOuPatientQry patient)
        {
            TjPatientChargeInfo info = new TjPatientChargeInfo();
            info.CurrentPatient = patient ?? OuClinicDiagnosis.GetOuPatientQry(mzRegID);
            if (info.CurrentPatient != null && info.CurrentPatient.VipCardID > 0)
                info.VipCard = DBClientService.GetModelByID<VipCard>(info.CurrentPatient.VipCardID);
            info.PatientChargeList = new PatientChargeList { UspOuRecipeDtlList = OuClinicDiagnosis.GetTreatmentPlanByHosID(mzRegID) };
            return info;
        }

        /// <summary>
        /// 就诊病人会员卡的可抵扣项目（停用的除外），cardID 返回会员卡ID（无卡为0）
        /// </summary>
        public static List<VipReckoningCharge> GetVipReckoningCharge(int mzRegID, ref int cardID)
        {
            uspHisOuPatientQry patient = OuClinicDiagnosis.GetOuPatientQry(mzRegID);
            cardID = patient == null ? 0 : patient.VipCardID;
            return cardID > 0 ? AlneDor.Config.Service.OuPatient.GetVipReckoningChargeListByCardId(cardID).FindAll(t => t.IsActive) : new List<VipReckoningCharge>();
        }
    }
}
