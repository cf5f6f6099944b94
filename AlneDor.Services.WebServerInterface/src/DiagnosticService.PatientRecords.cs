using System;
using System.Collections.Generic;
using System.Linq;
using AlneDor.Model;
using AlneDor.Model.Custom;
using AlneDor.Model.Parameter;
using AlneDor.Services.OuSystem;
using AlneDor.Utilities;

namespace AlneDor.Services.WebServerInterface
{
    public partial class DiagnosticService
    {
        /// <summary>
        /// 执行查询，Returns 为结果，ErrorCode 为 0；出错时 ErrorMsg 为错误信息，ErrorCode 为 -1
        /// </summary>
        private static ReturnValue Query(Func<object> query)
        {
            ReturnValue bgv = new ReturnValue();
            try
            {
                bgv.Returns = query();
                bgv.ErrorCode = (int)ErrorCode.Success;
            }
            catch (Exception e)
            {
                bgv.ErrorMsg = e.Message;
            }
            return bgv;
        }

        /// <summary>
        /// 病人检索：科室中姓名、卡号或手机含检索条件的有效病人
        /// </summary>
        public ReturnValue GetPatient(int LocationId, string Condition)
        {
            return Query(() =>
            {
                var list = DataRepository.GetQueryable<BsPatient>()
                    .Where(p => p.LocationId == LocationId && p.IsActive && !p.IsHide
                        && (p.Name.Contains(Condition) || p.CardNo.Contains(Condition) || p.Mobile.Contains(Condition)))
                    .OrderByDescending(p => p.ID)
                    .Select(p => new BsPatientCache
                    {
                        ID = p.ID,
                        CardNo = p.CardNo,
                        Name = p.Name,
                        Sex = p.Sex,
                        BirthDate = p.BirthDate,
                        Mobile = p.Mobile,
                        Phone = p.Phone,
                        IdCardNo = p.IdCardNo,
                        IsHideIllness = p.IsHideIllness
                    }).ToList();
                foreach (var item in list)
                {
                    item.PyCode = PyWbHelper.SixBitPYCode(item.Name);
                    item.WbCode = PyWbHelper.SixBitWBCode(item.Name);
                }
                return list;
            });
        }

        /// <summary>
        /// 就诊中尚未收费的处方明细生成的收费明细
        /// </summary>
        public ReturnValue LoadRecipeChargeInfo(int mzregid)
        {
            return Query(() => new OuChargeService().GetSaveLstOuInvoiceDtl(mzregid));
        }

        /// <summary>
        /// 病人详细信息（没有此病人时为空列表）
        /// </summary>
        public ReturnValue GetPatientDetails(int patID, int locationID)
        {
            return Query(() =>
            {
                uspBsPatient patient = new OuPatientService().GetUspBsPatient(patID, locationID);
                return patient == null ? new List<uspBsPatient>() : new List<uspBsPatient> { patient };
            });
        }

        /// <summary>
        /// 病人的收费单
        /// </summary>
        public ReturnValue GetPatInvoiceInfoByPatId(int PatId, int locationId)
        {
            return Query(() => new OuChargeService().GetPatInvoiceInfoByPatId(PatId, locationId));
        }

        /// <summary>
        /// 收费单按发票项目的汇总
        /// </summary>
        public ReturnValue GetOuInvoiceInvItemGoupSum(int invoID)
        {
            return Query(() => (from s in DataRepository.GetQueryable<OuInvoiceInvItemSum>()
                                from f in DataRepository.GetQueryable<BsInvMzItem>().Where(t => t.ID == s.InvItemId).DefaultIfEmpty()
                                where s.InvoId == invoID
                                select new uspOuInvoiceInvItemGoupSumQry
                                {
                                    InvItemId = s.InvItemId,
                                    Name = f.Name,
                                    Amount = s.Amount,
                                    AmountPay = s.AmountPay
                                }).ToList());
        }

        /// <summary>
        /// 收费单的费用明细
        /// </summary>
        public ReturnValue GetUspOuInvoiceDtl(int invoId)
        {
            return Query(() => new OuChargeService().LoadRecipeChargeInfo2(invoId));
        }

        /// <summary>
        /// 病人的就诊记录，新的在前
        /// </summary>
        private List<UspOuHosInfoQry> VisitsOf(int patID)
        {
            return DataRepository.GetQueryable<OuHosInfo>()
                .Where(t => t.PatId == patID && !t.IsHide && t.IsCancel == 0 && t.RegTime > DateTime.MinValue)
                .OrderByDescending(t => t.RegTime)
                .Select(t => new UspOuHosInfoQry { ID = t.ID, PatID = t.PatId, RegTime = t.RegTime })
                .ToList();
        }

        /// <summary>
        /// 病人的就诊记录，新的在前
        /// </summary>
        public ReturnValue GetLstVistRecordByPatID(int patID)
        {
            return Query(() => VisitsOf(patID));
        }

        /// <summary>
        /// 病人各次就诊的治疗方案（处方明细），新的就诊在前
        /// </summary>
        public ReturnValue GetLstVistRecordByPatID2(int patID)
        {
            return Query(() =>
            {
                OuClinicDiagnosisService clinic = new OuClinicDiagnosisService();
                return VisitsOf(patID).SelectMany(t => clinic.GetTreatmentPlanByHosID(t.ID)).ToList();
            });
        }

        /// <summary>
        /// 病人各次就诊的体检项目记录，每次就诊一组，新的就诊在前
        /// </summary>
        public ReturnValue GetLstVistRecordByPatID3(int patID)
        {
            return Query(() =>
            {
                List<TjItemRecord> records = GetList<TjItemRecord>(t => t.PatID == patID);
                return VisitsOf(patID).Where(v => records.Any(r => r.MzRegId == v.ID))
                    .Select(v => new PMTjItemRecords { TjItemRecords = records.FindAll(r => r.MzRegId == v.ID) })
                    .ToList();
            });
        }
    }
}
