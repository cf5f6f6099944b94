using System;
using System.Collections.Generic;
using System.Linq;
using AlneDor.IServices.OuSystem;
using AlneDor.Model;
using AlneDor.Model.Custom;
using AlneDor.Model.EnumDefine;

namespace AlneDor.Services.OuSystem
{
    /// <summary>
    /// 门诊病人服务：发药、执行记录、诊断与医嘱执行
    /// </summary>
    public partial class OuPatientService : IServicesOuPatient
    {
        #region 门诊发药

        /// <summary>
        /// 收费日期在 [startDate, endDate] 内的发药记录（有效的），locationid 为 0 时不限执行科室
        /// </summary>
        public List<OuDrugDistribute> GetOuDrugDistributeListByDate(DateTime startDate, DateTime endDate, int locationid)
        {
            return db.GetList<OuDrugDistribute>(t => t.ChargeTime >= startDate.Date && t.ChargeTime < endDate.Date.AddDays(1) && !t.DeleteFlag
                && (locationid == 0 || t.ExecDeptId == locationid)).OrderBy(t => t.ChargeTime).ToList();
        }

        /// <summary>
        /// 时段内的发药记录，分为未发药与已发药两组
        /// </summary>
        public DrugDistributeAll GetDrugDistributeAll(DateTime startDate, DateTime endDate, int locationId)
        {
            List<OuDrugDistribute> list = GetOuDrugDistributeListByDate(startDate, endDate, locationId);
            return new DrugDistributeAll
            {
                NoOuDrugDistribute = list.FindAll(t => !t.IsDistributed),
                OuDrugDistribute = list.FindAll(t => t.IsDistributed)
            };
        }

        /// <summary>
        /// 一次就诊的药品处方明细（已收费的）；invoId 非 0 时只要这张单据收的；用法、频次名称按明细的用法、频次 ID 取
        /// </summary>
        private List<UspOuRecipeDtl> GetChargedMedicineDtl(int mzRegId, int invoId)
        {
            string invoNo = null;
            if (invoId != 0)
            {
                OuInvoice invoice = db.GetModelByID<OuInvoice>(invoId);
                invoNo = invoice == null ? "" : invoice.InvoNo;
            }
            List<int> medicineTypes = new List<int> { (int)EnumOuPatType.ChineseMedicine, (int)EnumOuPatType.WesternMedicine, (int)EnumOuPatType.ChinesePatentMedicine };
            var rows = (from r in db.DataRepository.GetQueryable<OuRecipe>()
                        join d in db.DataRepository.GetQueryable<OuRecipeDtl>() on r.ID equals d.RecipeId
                        where r.MzRegId == mzRegId && medicineTypes.Contains(r.LsRepType) && d.IsCharged
                            && (invoNo == null || d.INVONO == invoNo)
                        select new { r, d }).ToList();
            Dictionary<int, string> usages = db.DataRepository.GetQueryable<BsUsage>().ToDictionary(u => u.ID, u => u.Name);
            Dictionary<int, string> frequencies = db.DataRepository.GetQueryable<BsFrequency>().ToDictionary(f => f.ID, f => f.Name);
            return rows.Select(t =>
            {
                UspOuRecipeDtl dtl = new UspOuRecipeDtl();
                foreach (var property in typeof(OuRecipeDtl).GetProperties().Where(p => p.CanRead && p.CanWrite && p.GetIndexParameters().Length == 0))
                    property.SetValue(dtl, property.GetValue(t.d, null), null);
                dtl.MzRegId = t.r.MzRegId;
                dtl.LsRepType = t.r.LsRepType;
                dtl.RecipeType = t.r.LsRepType;
                dtl.Name = t.d.ItemName;
                dtl.UsageName = usages.ContainsKey(t.d.UsageId) ? usages[t.d.UsageId] : t.d.UsageName;
                dtl.FrequencyName = frequencies.ContainsKey(t.d.FrequencyId) ? frequencies[t.d.FrequencyId] : t.d.FrequencyName;
                if (string.IsNullOrEmpty(dtl.RecipeNum))
                    dtl.RecipeNum = t.r.RecipeNum;
                return dtl;
            }).OrderBy(t => t.RecipeId).ThenBy(t => t.GroupNum).ThenBy(t => t.ID).ToList();
        }

        /// <summary>
        /// 发药明细：一次就诊中这张单据所收的中药处方（有煎法的），每张处方带处方头、煎法与明细
        /// </summary>
        public List<UspDistributeMedicine> GetMedicineDetailsByRecipeIdlist(int hosid, int InvoId)
        {
            List<UspOuRecipeDtl> details = GetChargedMedicineDtl(hosid, InvoId);
            List<UspDistributeMedicine> result = new List<UspDistributeMedicine>();
            foreach (var group in details.GroupBy(t => t.RecipeId))
            {
                int recipeId = group.Key;
                OuRecipeChin chin = db.Get<OuRecipeChin>(t => t.RecipeId == recipeId);
                if (chin == null)
                    continue;
                result.Add(new UspDistributeMedicine
                {
                    ID = recipeId,
                    RecipeInfo = db.GetModelByID<OuRecipe>(recipeId),
                    RecipeChinInfo = chin,
                    RecipeDtlList = group.ToList(),
                    OuRecipeDtlList = group.Cast<OuRecipeDtl>().ToList()
                });
            }
            return result;
        }

        /// <summary>
        /// 发药明细：一次就诊所收的中药处方（不限单据）
        /// </summary>
        public List<UspDistributeMedicine> GetMedicineDetailsByRecipeIdlist(int hosid)
        {
            return GetMedicineDetailsByRecipeIdlist(hosid, 0);
        }

        /// <summary>
        /// 一次就诊中这张单据所收的药品明细（recipeId 为就诊 ID，如发药界面所传）
        /// </summary>
        public List<OuRecipeDtl> GetByRecipeId(int recipeId, int InvoId)
        {
            return GetChargedMedicineDtl(recipeId, InvoId).Cast<OuRecipeDtl>().ToList();
        }

        /// <summary>
        /// 一次就诊所收的药品明细（不限单据）
        /// </summary>
        public List<UspOuRecipeDtl> GetByRecipeId(int mzRegId)
        {
            return GetChargedMedicineDtl(mzRegId, 0);
        }

        #endregion

        #region 执行记录

        /// <summary>
        /// 一次就诊的执行（注射、输液等）记录，带所执行的处方明细；用法、频次名称按明细的用法、频次 ID 取
        /// </summary>
        public List<UspOuExecute> GetExecuteDtlList(int mzRegId)
        {
            var rows = (from e in db.DataRepository.GetQueryable<OuExecute>()
                        from d in db.DataRepository.GetQueryable<OuRecipeDtl>().Where(x => x.ID == e.RecipeDtlId).DefaultIfEmpty()
                        where e.MzRegId == mzRegId
                        select new { e, d }).ToList();
            Dictionary<int, string> usages = db.DataRepository.GetQueryable<BsUsage>().ToDictionary(u => u.ID, u => u.Name);
            Dictionary<int, string> frequencies = db.DataRepository.GetQueryable<BsFrequency>().ToDictionary(f => f.ID, f => f.Name);
            return rows.Select(t => new UspOuExecute
            {
                ID = t.e.ID,
                RecipeDtlId = t.e.RecipeDtlId,
                ItemId = t.e.ItemId,
                NDay = t.e.NDay,
                NTime = t.e.NTime,
                Result = t.e.Result,
                Status = t.e.Status,
                IsSkinTest = t.e.IsSkinTest,
                ItemName = t.d == null ? null : t.d.ItemName,
                Spec = t.d == null ? null : t.d.Spec,
                Dosage = t.d == null ? 0 : t.d.Dosage,
                UnitTakeName = t.d == null ? null : t.d.UnitTakeName,
                UsageName = t.d == null ? null : usages.ContainsKey(t.d.UsageId) ? usages[t.d.UsageId] : t.d.UsageName,
                FrequencyName = t.d == null ? null : frequencies.ContainsKey(t.d.FrequencyId) ? frequencies[t.d.FrequencyId] : t.d.FrequencyName,
                DripRates = t.d == null ? null : t.d.DripRates,
                GroupNum = t.d == null ? 0 : t.d.GroupNum,
                Memo = t.d == null ? null : t.d.Memo,
                OperTime = t.d == null ? DateTime.MinValue : t.d.InputTime
            }).OrderBy(t => t.GroupNum).ThenBy(t => t.NDay).ThenBy(t => t.NTime).ToList();
        }

        #endregion

        #region 诊断与医嘱执行

        /// <summary>
        /// 病历的诊断：按保存顺序编号；有诊断模板的取模板（模板已删时取诊断上的编码与名称），自由文本诊断只有名称
        /// </summary>
        public List<DiagnosisTempate> GetDiagnosisList(int mzRegId)
        {
            List<OuDiagnosis> diagnoses = db.GetList<OuDiagnosis>(t => t.MedicalRecordId == mzRegId).OrderBy(t => t.ID).ToList();
            List<DiagnosisTempate> result = new List<DiagnosisTempate>();
            for (int i = 0; i < diagnoses.Count; i++)
            {
                OuDiagnosis diagnosis = diagnoses[i];
                if (diagnosis.TJSuggestionId > 0)
                {
                    TjSuggestion tj = db.GetModelByID<TjSuggestion>(diagnosis.TJSuggestionId);
                    if (tj != null)
                        result.Add(new DiagnosisTempate { Index = i + 1, Id = tj.ID, Code = tj.DiseaseCode, Name = tj.Name, Opinion = tj.Suggestion });
                    else
                        result.Add(new DiagnosisTempate { Index = i + 1, Id = diagnosis.TJSuggestionId, Code = diagnosis.DiseaseCode, Name = diagnosis.DiseaseName });
                }
                else
                {
                    result.Add(new DiagnosisTempate { Index = i + 1, Name = diagnosis.DiseaseName });
                }
            }
            return result;
        }

        /// <summary>
        /// 保存医嘱执行单上的修改（诊疗室、计划执行时间、病人执行与备注），返回提示文字
        /// </summary>
        public string SaveOuRecipeDtl(List<OuRecipeDtl> recipeExecuteDtl, int operID)
        {
            try
            {
                db.Commit(() =>
                {
                    foreach (OuRecipeDtl row in recipeExecuteDtl)
                    {
                        OuRecipeDtl dtl = db.GetModelByID<OuRecipeDtl>(row.RecipeDtlId != 0 ? row.RecipeDtlId : row.ID);
                        if (dtl == null)
                            continue;
                        if (dtl.Memo != row.Memo || dtl.AddMemo != row.AddMemo)
                            dtl.MemoOperID = operID;
                        dtl.Memo = row.Memo;
                        dtl.AddMemo = row.AddMemo;
                        dtl.ClinicNo = row.ClinicNo;
                        dtl.PlanExecuteTime = row.PlanExecuteTime;
                        dtl.IsPatExecute = row.IsPatExecute;
                        db.Update(dtl);
                    }
                });
                return "保存成功！";
            }
            catch (Exception ex)
            {
                return "保存失败！" + ex.Message;
            }
        }

        #endregion
    }
}
