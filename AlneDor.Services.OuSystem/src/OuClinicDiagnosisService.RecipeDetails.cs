using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using AlneDor.Model;
using AlneDor.Model.Custom;
using AlneDor.Model.EnumDefine;
using AlneDor.Model.Parameter;

namespace AlneDor.Services.OuSystem
{
    /// <summary>
    /// 门诊诊断服务类：处方明细与医嘱执行
    /// </summary>
    public partial class OuClinicDiagnosisService
    {
        /// <summary>
        /// 处方明细复制到查询结果（同名属性）
        /// </summary>
        private static T CopyRecipeDtl<T>(OuRecipeDtl source) where T : OuRecipeDtl, new()
        {
            T target = new T();
            foreach (PropertyInfo property in typeof(OuRecipeDtl).GetProperties())
            {
                if (property.CanRead && property.CanWrite && property.GetIndexParameters().Length == 0)
                    property.SetValue(target, property.GetValue(source, null), null);
            }
            return target;
        }

        /// <summary>
        /// 按条件查询处方明细，带处方的类型、处方号与医生，和执行科室名称
        /// </summary>
        private List<UspOuRecipeDtl> QueryUspOuRecipeDtl(Expression<Func<OuRecipe, bool>> recipeFilter, Expression<Func<OuRecipeDtl, bool>> dtlFilter)
        {
            var query = from r in DataRepository.GetQueryable<OuRecipe>().Where(recipeFilter)
                        join d in DataRepository.GetQueryable<OuRecipeDtl>().Where(dtlFilter) on r.ID equals d.RecipeId
                        from l in DataRepository.GetQueryable<BsLocation>().Where(x => x.ID == d.ExecLocId).DefaultIfEmpty()
                        from u in DataRepository.GetQueryable<BsUser>().Where(x => x.ID == r.DoctorId).DefaultIfEmpty()
                        select new { r, d, ExecLoc = l.Name, RepUserName = u.Name };
            return query.ToList().Select(t =>
            {
                UspOuRecipeDtl dtl = CopyRecipeDtl<UspOuRecipeDtl>(t.d);
                // 界面以 RecipeDtlId 认已存的明细（0 为未存）
                dtl.RecipeDtlId = t.d.ID;
                dtl.MzRegId = t.r.MzRegId;
                dtl.LsRepType = t.r.LsRepType;
                dtl.RecipeType = t.r.LsRepType;
                // The screens read a line's charged state as IsCharge; charging stamps IsCharged.
                dtl.IsCharge = t.d.IsCharged;
                dtl.RecipeNum = string.IsNullOrEmpty(t.d.RecipeNum) ? t.r.RecipeNum : t.d.RecipeNum;
                dtl.Name = t.d.ItemName;
                // 界面的明细行以 UnitDiagID 认单位
                dtl.UnitDiagID = t.d.UnitDiagId;
                dtl.ExecLoc = t.ExecLoc;
                dtl.RepUserName = t.RepUserName;
                dtl.StartTime = t.r.RecipeTime;
                // 诊疗界面按处方组号把明细分成一张张处方
                dtl.RecipeGroupNo = t.r.ID;
                if (dtl.DoctorId == 0)
                    dtl.DoctorId = t.r.DoctorId;
                return dtl;
            }).OrderBy(t => t.LsRepType).ThenBy(t => t.ListNum).ThenBy(t => t.ID).ToList();
        }

        /// <summary>
        /// 一次就诊的治疗方案（全部处方明细）
        /// </summary>
        public List<UspOuRecipeDtl> GetTreatmentPlanByHosID(int ouHosInfoID)
        {
            return QueryUspOuRecipeDtl(r => r.MzRegId == ouHosInfoID, d => true);
        }

        /// <summary>
        /// 收费用的治疗方案：一次就诊中尚未收费的处方明细
        /// </summary>
        public List<UspOuRecipeDtl> GetTreatmentPlanByHosIDForCashier(int ouHosInfoID)
        {
            return QueryUspOuRecipeDtl(r => r.MzRegId == ouHosInfoID, d => !d.IsCharged);
        }

        /// <summary>
        /// 就诊记录中的处方明细
        /// </summary>
        public List<OuRecipeDtl> GetVisitOuRecipeDtl(int mzregID)
        {
            return QueryUspOuRecipeDtl(r => r.MzRegId == mzregID, d => true).Select(t => CopyRecipeDtl<OuRecipeDtl>(t)).ToList();
        }

        /// <summary>
        /// 需执行的医嘱：一次就诊中药品以外的处方明细
        /// </summary>
        public List<UspOuRecipeDtl> GetExecuteOuRecipeDtl(int mzregID)
        {
            int chinese = (int)EnumOuPatType.ChineseMedicine;
            int western = (int)EnumOuPatType.WesternMedicine;
            int patent = (int)EnumOuPatType.ChinesePatentMedicine;
            return QueryUspOuRecipeDtl(r => r.MzRegId == mzregID && r.LsRepType != chinese && r.LsRepType != western && r.LsRepType != patent, d => true);
        }

        /// <summary>
        /// 医嘱执行单：一次就诊的每条执行单一行（TypeTokenCode 为执行单 ID，RecipeDtlId 为处方明细 ID），没有执行单的明细各一行（执行单 ID 为 0）。
        /// 给出姓名或电话时只查与之相符的当前就诊（不符时为空）；checkNoAttach 时去掉已完成的，clinicNo 非 0 时只要该诊疗室的
        /// </summary>
        public List<OuRecipeDtl> GetAllRecipeDtl(int locationID, int patid, bool canSeeIllness, int clinicNo = 0, string patName = "", string patPhone = "", bool checkNoAttach = true)
        {
            int mzRegId = patid;
            patName = (patName ?? "").Trim();
            patPhone = (patPhone ?? "").Trim();
            if (patName != "" || patPhone != "")
            {
                // 当前就诊不论挂号日期（疗程中的就诊可在以前挂号）
                uspHisOuPatientQry regist = GetOuPatientQry(patid);
                if (regist == null || (patName != "" && regist.PatientName != patName) || (patPhone != "" && regist.Mobile != patPhone))
                    mzRegId = 0;
            }
            List<UspOuRecipeDtl> details = GetExecuteOuRecipeDtl(mzRegId);
            List<int> dtlIds = details.Select(t => t.ID).ToList();
            List<BsExecutiveorder> orders = dtlIds.Count == 0 ? new List<BsExecutiveorder>()
                : DataRepository.GetQueryable<BsExecutiveorder>().Where(t => dtlIds.Contains(t.Ourecipedtlid)).ToList();
            List<OuRecipeDtl> result = new List<OuRecipeDtl>();
            foreach (UspOuRecipeDtl dtl in details)
            {
                List<BsExecutiveorder> dtlOrders = orders.Where(t => t.Ourecipedtlid == dtl.ID).OrderBy(t => t.ID).ToList();
                if (dtlOrders.Count == 0)
                {
                    OuRecipeDtl row = CopyRecipeDtl<OuRecipeDtl>(dtl);
                    row.RecipeDtlId = dtl.ID;
                    row.TypeTokenCode = "0";
                    row.OverTime = dtl.CompleteTime;
                    result.Add(row);
                }
                foreach (BsExecutiveorder order in dtlOrders)
                {
                    OuRecipeDtl row = CopyRecipeDtl<OuRecipeDtl>(dtl);
                    row.RecipeDtlId = dtl.ID;
                    row.TypeTokenCode = order.ID.ToString();
                    row.IsAttach = order.IsExecutive;
                    row.OverTime = order.Executivetime;
                    if (order.IsExecutive)
                        row.ExecOperID = order.Executiveid;
                    result.Add(row);
                }
            }
            if (checkNoAttach)
                result = result.FindAll(t => !t.IsAttach);
            if (clinicNo != 0)
                result = result.FindAll(t => t.ClinicNo == clinicNo);
            return result.OrderByDescending(t => t.ItemTypeName).ToList();
        }

        /// <summary>
        /// 保存医嘱执行单上的修改：可修改时写执行安排（诊疗室、计划执行时间、病人执行），备注总是写，备注改动记下备注人
        /// </summary>
        public ReturnResult SaveRecipeExecute(List<OuRecipeDtl> recipeDtlList, bool isCanModify, int userId)
        {
            ReturnResult result = new ReturnResult();
            try
            {
                Commit(() =>
                {
                    foreach (OuRecipeDtl row in recipeDtlList)
                    {
                        int dtlId = row.RecipeDtlId != 0 ? row.RecipeDtlId : row.ID;
                        OuRecipeDtl dtl = GetModelByID<OuRecipeDtl>(dtlId);
                        if (dtl == null)
                            continue;
                        if (dtl.Memo != row.Memo || dtl.AddMemo != row.AddMemo)
                            dtl.MemoOperID = userId;
                        dtl.Memo = row.Memo;
                        dtl.AddMemo = row.AddMemo;
                        if (isCanModify)
                        {
                            dtl.ClinicNo = row.ClinicNo;
                            dtl.PlanExecuteTime = row.PlanExecuteTime;
                            dtl.IsPatExecute = row.IsPatExecute;
                        }
                        Update(dtl);
                    }
                });
                result.resultCode = (int)EReturnValue.Success;
            }
            catch (Exception ex)
            {
                result.resultCode = 0;
                result.errCode = ex.Message;
            }
            return result;
        }

        /// <summary>
        /// 一张收费单据所收的处方明细
        /// </summary>
        public List<OuRecipeDtl> GetOuRecipebyHosID(int OuInvoiceId)
        {
            OuInvoice invoice = GetModelByID<OuInvoice>(OuInvoiceId);
            if (invoice == null)
                return new List<OuRecipeDtl>();
            string invoNo = invoice.InvoNo;
            return QueryUspOuRecipeDtl(r => r.MzRegId == invoice.MzRegId, d => d.INVONO == invoNo).Select(t => CopyRecipeDtl<OuRecipeDtl>(t)).ToList();
        }

        /// <summary>
        /// 理疗明细查询：未作废、未放入回收站的就诊中，处方时间在条件时段内（未给时段时不限），按姓名、电话、项目、医生与完成情况
        /// （SelectedAttachType 为 1 时只要已完成的，为 0 时只要未完成的，其他不限）
        /// </summary>
        public List<UspOuRecipeDtl> SearchLLOuRecipeDtl(PMPatientQuery pMPQ)
        {
            int ll = (int)EnumOuPatType.BCTreatment;
            bool hasTime = pMPQ.StartTime != DateTime.MinValue && pMPQ.EndTime != DateTime.MinValue;
            DateTime start = pMPQ.StartTime.Date;
            DateTime end = pMPQ.EndTime.Date.AddDays(1);
            int doctorId = pMPQ.DoctorId;
            string itemName = (pMPQ.ItemName ?? "").Trim();
            var live = DataRepository.GetQueryable<OuHosInfo>().Where(h => h.IsCancel == 0 && !h.IsHide);
            List<UspOuRecipeDtl> list = QueryUspOuRecipeDtl(r => live.Any(h => h.ID == r.MzRegId) && r.LsRepType == ll && (!hasTime || (r.RecipeTime >= start && r.RecipeTime < end))
                && (doctorId == 0 || r.DoctorId == doctorId),
                d => itemName == "" || d.ItemName.Contains(itemName));
            if (pMPQ.SelectedAttachType == 1)
                list = list.FindAll(t => t.IsAttach);
            else if (pMPQ.SelectedAttachType == 0 && hasTime)
                list = list.FindAll(t => !t.IsAttach);
            return FillPatient(list, pMPQ.Name, pMPQ.Phone);
        }

        /// <summary>
        /// 理疗执行：一次就诊的理疗明细
        /// </summary>
        public List<UspOuRecipeDtl> GetLLOuRecipeDtl(int mzRegId, int userId)
        {
            int ll = (int)EnumOuPatType.BCTreatment;
            return FillPatient(QueryUspOuRecipeDtl(r => r.MzRegId == mzRegId && r.LsRepType == ll, d => true), "", "");
        }

        /// <summary>
        /// 明细填上病人姓名、性别、电话与会员卡号，并按姓名、电话筛选
        /// </summary>
        private List<UspOuRecipeDtl> FillPatient(List<UspOuRecipeDtl> list, string name, string phone)
        {
            name = (name ?? "").Trim();
            phone = (phone ?? "").Trim();
            List<int> regIds = list.Select(t => t.MzRegId).Distinct().ToList();
            if (regIds.Count == 0)
                return list;
            var patients = (from h in DataRepository.GetQueryable<OuHosInfo>().Where(t => regIds.Contains(t.ID))
                            join p in DataRepository.GetQueryable<BsPatient>() on h.PatId equals p.ID
                            select new { MzRegId = h.ID, p }).ToList();
            List<int> patIds = patients.Select(t => t.p.ID).ToList();
            List<VipCard> cards = DataRepository.GetQueryable<VipCard>().Where(t => patIds.Contains(t.PatID)).ToList();
            foreach (UspOuRecipeDtl dtl in list)
            {
                var pat = patients.FirstOrDefault(t => t.MzRegId == dtl.MzRegId);
                if (pat == null)
                    continue;
                dtl.PatName = pat.p.Name;
                dtl.Sex = pat.p.Sex;
                dtl.Phone = pat.p.Mobile;
                dtl.CardNo = pat.p.CardNo;
                VipCard card = cards.Where(c => c.PatID == pat.p.ID).OrderByDescending(c => c.ID).FirstOrDefault();
                dtl.VipCardNo = card == null ? null : card.VipCardNo;
            }
            return list.Where(t => (name == "" || (t.PatName ?? "").Contains(name)) && (phone == "" || t.Phone == phone)).ToList();
        }

        /// <summary>
        /// 加工单查询：模型中还没有加工单（送技加工）表，没有可查的加工单，结果为空
        /// </summary>
        public List<RptWorkSheet> GetStrWhereRptWorkSheet(DateTime searchSendTime, DateTime searchEndSendTime, string searchPatID, string searchBillNo, int searchOrderType, int searchEmergencyType, int SearchBsCompany, int doctorId, int WorkSheetTypeId)
        {
            return new List<RptWorkSheet>();
        }
    }
}
