/*
 * Turns the charges a cashier enters for an outpatient visit into a plan of prescriptions,
 * prescription lines, exam summaries and exam item records to save, together with the IDs of
 * stored rows to delete. GetSavePMTreatmentPlan loads what is already stored for the visit and
 * splits the charges in two. Invoice class 5 charges drive the type 3 prescription; all other
 * charges drive the type 1 and type 2 prescriptions by their charge type. For each type it does
 * one of three things: it creates a prescription when there are charges and none is stored, it
 * adds lines only for unsaved charges when one is stored, and it queues the stored prescription
 * and its lines for deletion when no charges for that type remain. GetOuRecipeDtl builds the
 * non-exam lines from each charge's catalogue item.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AlneDor.IServices.OuSystem;
using AlneDor.Framework.Services;
using AlneDor.Model;
using AlneDor.Model.Custom;
using AlneDor.Utilities;
using AlneDor.Model.Parameter;
using System.Linq.Expressions;

namespace AlneDor.Services.OuSystem
{
    /// <summary>
    /// 门诊收费处理类
    /// </summary>
    public partial class OuChargeService : DBServiceBase, IOuChargeService
    {
        #region 其它方法

        /// <summary>
        /// 获取需要保存的数据
        /// </summary>
        /// <param name="currentPatient">当前患者</param>
        /// <param name="operID">操作员ID</param>
        /// <param name="lstOuInvoiceDtl">收发信息</param>
        /// <returns></returns>
        private PMTreatmentPlan GetSavePMTreatmentPlan(uspHisOuPatientQry currentPatient, int operID, List<OuInvoiceDtl> lstOuInvoiceDtl)
        {
            // The plan gathers both the working lists and the deletion ID lists; every decision is
            // made in memory and nothing is written to the database here.
            PMTreatmentPlan plan = new PMTreatmentPlan();
            long tjMzFeeID = Get<BsMzFeety>(t => t.Code == "3").ID;
            
            #region 药品处方表

            // Queryables are kept so the join below runs as one query, returning only the lines
            // whose prescription belongs to this visit (MzRegId equal to the patient's ID).
            IQueryable<OuRecipe> recipes = DataRepository.GetQueryable<OuRecipe>();
            IQueryable<OuRecipeDtl> recipeDtls = DataRepository.GetQueryable<OuRecipeDtl>();
            List<OuRecipe> recipeList = GetList<OuRecipe>(t => t.MzRegId == currentPatient.ID);
            List<OuRecipeDtl> recipeDtlList = recipeDtls
                .Join(recipes,
                recipeDtl => recipeDtl.RecipeId,
                recipe => recipe.ID,
                (recipeDtl, recipe) => new {
                    recipeDtl,
                    recipe
                })
                .Where(joined => joined.recipe.MzRegId == currentPatient.ID)
                .Select(joined => joined.recipeDtl).ToList();
            // Summaries and item records for the visit are loaded whole; after being extended or
            // trimmed below they become the returned working lists.
            List<TjSummary> tjSummaryList = GetList<TjSummary>(t => t.MzRegId == currentPatient.ID);
            List<TjItemRecord> tjRecordList = GetList<TjItemRecord>(t => t.MzRegId == currentPatient.ID);

            #endregion

            #region 体检处方表
            // Only invoice class 5 charges are matched against the type 3 prescription; every
            // other class is handled in the section further down.
            List<OuInvoiceDtl> tjInvoiceDtl = lstOuInvoiceDtl.FindAll(t => t.InvoiceClass == 5);
            // The exam lines are deep copies, so the loop below walks a list separate from
            // recipeDtlList, which it removes from.
            List<OuRecipeDtl> tjRecipeDtlList = recipeDtlList.FindAll(t => t.LsRepType == 3).DeepClone() as List<OuRecipeDtl>;
            OuRecipe tjRecipe = recipeList.Find(t => t.LsRepType == 3);
            // With no exam charges, a stored type 3 prescription is queued for deletion along with
            // its lines, the item records linked to them and every summary of the visit; with no
            // stored prescription nothing is queued.
            if (tjInvoiceDtl.Count == 0)
            {
                if (tjRecipe != null)
                {
                    plan.DelRecipeIDs.Add(tjRecipe.ID);
                    recipeList.Remove(tjRecipe);
                    foreach (OuRecipeDtl tjRecipeDtl in tjRecipeDtlList)
                    {
                        // Item records are matched on their OuRecipeDtlID field against the line's
                        // ID in text form.
                        tjRecordList.Remove("OuRecipeDtlID", tjRecipeDtl.ID.ToString());
                        plan.DelRecipeDtlIDs.Add(tjRecipeDtl.ID);
                        recipeDtlList.Remove(tjRecipeDtl);
                    }
                    foreach (TjSummary tjSummaryDictioary in tjSummaryList)
                    {
                        TjSummary tjSummary = tjSummaryDictioary;
                        plan.DelTjSummaryIDs.Add(tjSummary.ID);
                    }
                }
            }
            else
            {
                // With no stored exam prescription, a new one is added and every exam charge is
                // turned into lines and item records, which GetTjRecordAndRecipe returns through
                // the two ref lists.
                if (tjRecipe == null)
                { 
                    #region 保存数据
                    recipeList.Add(new OuRecipe
                    {
                        IsPriority = false,
                        LsRepType = 3,
                        LocationId = currentPatient.RegDept,
                        DoctorId = 0,
                        HospitalID = currentPatient.HospitalId,
                        MzRegId = currentPatient.ID,
                        PatId = currentPatient.PatId,
                        RecipeTime = DateTime.Now,
                        Memo = "收费员录入"
                    });
                    List<OuRecipeDtl> tjRecipeDtlSave = new List<OuRecipeDtl>();
                    List<TjItemRecord> tjRecordSave = new List<TjItemRecord>();
                    GetTjRecordAndRecipe(currentPatient, tjInvoiceDtl, ref tjRecipeDtlSave, ref tjRecordSave);
                    recipeDtlList.AddRange(tjRecipeDtlSave);
                    tjRecordList.AddRange(tjRecordSave);
                    #endregion
                }
                else
                {
                    #region 更新数据
                    List<OuRecipeDtl> tjRecipeDtlUpdate = new List<OuRecipeDtl>();
                    List<TjItemRecord> tjRecordUpdate = new List<TjItemRecord>();
                    // With a stored prescription, only charges whose ID is 0 (not yet saved) are
                    // converted, so saved charges get no second line; charges with IDs 0, 0 and 42
                    // yield lines for the two with ID 0.
                    GetTjRecordAndRecipe(currentPatient, tjInvoiceDtl.FindAll(t => t.ID == 0), ref tjRecipeDtlUpdate, ref tjRecordUpdate);
                    recipeDtlList.AddRange(tjRecipeDtlUpdate);
                    tjRecordList.AddRange(tjRecordUpdate);
                    #endregion
                }

                #region 生成体检小结
                // One summary is kept per distinct exam location. tjLocation is a lazy sequence,
                // so each use re-reads the charges; charges at locations 4, 4 and 7 give "4" and
                // "7".
                IEnumerable<string> tjLocation = tjInvoiceDtl.CopyTo<string>("TjLocationID").Distinct();
                foreach (string item in tjLocation)
                {
                    // A summary is added only for a location that has none yet; if one exists for
                    // 4, only location 7 gets a new summary.
                    if (!tjSummaryList.Any(t => t.TjLocationID == Convert.ToInt32(item))) 
                        tjSummaryList.Add(new TjSummary() {
                            MzRegId = currentPatient.ID,
                            TjLocationID = Convert.ToInt32(item),
                            PatID = currentPatient.PatId
                        });
                }
                // Stored summaries (ID not 0) for a location no longer charged are queued for
                // deletion, while newly added ones with ID 0 are never queued; a stored summary at
                // location 9 is queued when charges cover only 4 and 7.
                foreach (TjSummary tjSummaryDictioary in tjSummaryList.DeepClone() as List<TjSummary>)
                {
                    TjSummary tjSummary = tjSummaryDictioary;
                    if (tjSummary.ID != 0 && !tjLocation.Contains(tjSummary.TjLocationID.ToString()))
                        plan.DelTjSummaryIDs.Add(tjSummary.ID);
                }
                #endregion
            }
            #endregion

            #region 收费处方表
            // recipeDtlUpdate is deep copied like the exam lines, while recipeUpdateList holds the
            // same prescription objects as recipeList, so removing from recipeList inside the loop
            // below leaves the iteration intact.
            List<OuInvoiceDtl> lstInvoiceDtl = lstOuInvoiceDtl.FindAll(t => t.InvoiceClass != 5);
            List<OuRecipeDtl> recipeDtlUpdate = recipeDtlList.FindAll(t => t.LsRepType != 3).DeepClone() as List<OuRecipeDtl>;
            List<OuRecipe> recipeUpdateList = recipeList.FindAll(t => t.LsRepType != 3);
            // With no non-exam charges, every stored non-type-3 prescription is queued for
            // deletion, together with the lines whose RecipeId points to it.
            if (lstInvoiceDtl.Count == 0)
            {
                if (recipeUpdateList.Count != 0)
                {
                    foreach (OuRecipe recipe in recipeUpdateList)
                    {
                        plan.DelRecipeIDs.Add(recipe.ID);
                        recipeList.Remove(recipe);
                        // Each pass over a prescription deletes only the lines that belong to it.
                        foreach (OuRecipeDtl recipeDtl in recipeDtlUpdate.FindAll(t => t.RecipeId == recipe.ID))
                        {
                            OuRecipeDtl recipeDtO = recipeDtl;
                            plan.DelRecipeDtlIDs.Add(recipeDtO.ID);
                            recipeDtlList.Remove(recipeDtO);
                        }
                    }
                }
            }
            else
            {
                var zlMzFeeID = Get<BsMzFeety>(t => t.Code == "1").ID;
                var llMzFeeID = Get<BsMzFeety>(t => t.Code == "2").ID;

                #region 处理类型为 1 的处方
                // Type 1 is handled by the type 1 charges alone: they create or extend the type 1
                // prescription, and their absence removes it.
                if (lstInvoiceDtl.Any(t => t.ChargeType == 1))
                {
                    bool recipeExists = recipeUpdateList.Any(t => t.LsRepType == 1);
                    if (!recipeExists)
                    {
                        #region 保存数据
                        recipeList.Add(new OuRecipe
                        {
                            IsPriority = false,
                            LsRepType = 1,
                            LocationId = currentPatient.RegDept,
                            DoctorId = 0,
                            HospitalID = currentPatient.HospitalId,
                            MzRegId = currentPatient.ID,
                            PatId = currentPatient.PatId,
                            RecipeTime = DateTime.Now,
                            Memo = "收费员录入"
                        });
                        #endregion
                    }
                    List<OuRecipeDtl> recipeDtlSave = new List<OuRecipeDtl>();
                    // When the prescription was just created, every type 1 charge becomes a line
                    // because none can have one yet; when it exists, only charges with ID 0 do, so
                    // charges with IDs 0 and 15 yield one line.
                    GetOuRecipeDtl(currentPatient, 1, lstInvoiceDtl.FindAll(t => t.ChargeType == 1 && (t.ID == 0 || !recipeExists)), ref recipeDtlSave);
                    recipeDtlList.AddRange(recipeDtlSave);
                }
                else
                {
                    // With no type 1 charges, the first stored type 1 prescription is queued for
                    // deletion along with every type 1 line of the visit, matched by LsRepType
                    // rather than RecipeId.
                    if (recipeUpdateList.Any(t => t.LsRepType == 1))
                    {
                        OuRecipe zlOuRecipe = recipeUpdateList.Find(t => t.LsRepType == 1);
                        plan.DelRecipeIDs.Add(zlOuRecipe.ID);
                        recipeList.Remove(zlOuRecipe);
                        foreach (OuRecipeDtl recipeDtl in recipeDtlUpdate.FindAll(t => t.LsRepType == 1))
                        {
                            OuRecipeDtl recipeDtO = recipeDtl;
                            plan.DelRecipeDtlIDs.Add(recipeDtO.ID);
                            recipeDtlList.Remove(recipeDtO);
                        }
                    }
                }
                #endregion

                #region 处理类型为 2 的处方
                if (lstInvoiceDtl.Any(t => t.ChargeType == 2))
                {
                    bool recipeExists = recipeUpdateList.Any(t => t.LsRepType == 2);
                    if (!recipeExists)
                    {
                        #region 保存数据
                        recipeList.Add(new OuRecipe
                        {
                            IsPriority = false,
                            LsRepType = 2,
                            LocationId = currentPatient.RegDept,
                            DoctorId = 0,
                            HospitalID = currentPatient.HospitalId,
                            MzRegId = currentPatient.ID,
                            PatId = currentPatient.PatId,
                            RecipeTime = DateTime.Now,
                            Memo = "收费员录入"
                        });
                        #endregion
                    }
                    // As for type 1, lines are built from every type 2 charge when the prescription
                    // is created, and only from unsaved charges (ID 0) when it already exists.
                    List<OuRecipeDtl> recipeDtlSave = new List<OuRecipeDtl>();
                    GetOuRecipeDtl(currentPatient, 2, lstInvoiceDtl.FindAll(t => t.ChargeType == 2 && (t.ID == 0 || !recipeExists)), ref recipeDtlSave);
                    recipeDtlList.AddRange(recipeDtlSave);
                }
                else
                {
                    // Mirrors the type 1 removal: the first stored type 2 prescription and every
                    // type 2 line of the visit are queued for deletion.
                    if (recipeUpdateList.Any(t => t.LsRepType == 2))
                    {
                        OuRecipe llOuRecipe = recipeUpdateList.Find(t => t.LsRepType == 2);
                        plan.DelRecipeIDs.Add(llOuRecipe.ID);
                        recipeList.Remove(llOuRecipe);
                        foreach (OuRecipeDtl recipeDtl in recipeDtlUpdate.FindAll(t => t.LsRepType == 2))
                        {
                            OuRecipeDtl recipeDtO = recipeDtl;
                            plan.DelRecipeDtlIDs.Add(recipeDtO.ID);
                            recipeDtlList.Remove(recipeDtO);
                        }
                    }
                }
                #endregion
            }
            #endregion

            // The returned lists hold stored rows kept as they were plus newly added rows, while
            // the Del lists carry the IDs of stored rows to remove.
            plan.RecipeList = recipeList;
            plan.RecipeDtlList = recipeDtlList;
            plan.TjSummaryList = tjSummaryList;
            plan.TjRecordList = tjRecordList;
            return plan;
        }

        /// <summary>
        /// 获取门诊处方数据
        /// </summary>
        /// <param name="currentPatient">当前患者</param>
        /// <param name="lsRepType">处方类型</param>
        /// <param name="lstOuInvoiceDtl">收费数据</param>
        /// <param name="lstOuRecipeDtl">处方数据</param>
        private void GetOuRecipeDtl(uspHisOuPatientQry currentPatient, int lsRepType, List<OuInvoiceDtl> lstOuInvoiceDtl, ref List<OuRecipeDtl> lstOuRecipeDtl)
        {
            // Appends one line per charge to the caller's list, so an empty charge list adds
            // nothing and lines already in the list are kept.
            foreach (var invoiceDtl in lstOuInvoiceDtl)
            {
                // The catalogue item supplies name, unit and price, the charge supplies quantity,
                // discount and memo, and the patient supplies department, doctor and patient type;
                // each line is marked charged, not issued and not returned, with group 0 and list
                // number 1.
                var item = GetModelByID<BsItem>(invoiceDtl.ItemId);
                lstOuRecipeDtl.Add(new OuRecipeDtl
                {
                    LsRepType = lsRepType,
                    ItemName = item.Name,
                    ItemId = invoiceDtl.ItemId,
                    UnitDiagId = item.UnitDiagId,
                    TestMemo = item.UnitDiag,
                    PriceDiag = item.PriceDiag,
                    Totality = invoiceDtl.Totality,
                    DiscDiag = invoiceDtl.DiscDiag,
                    GroupNum = 0,
                    Memo = invoiceDtl.Memo,
                    IsDisposal = item.IsDiscounts,
                    ListNum = 1,
                    IsAttach = false,
                    IsCharged = true,
                    IsIssue = false,
                    IsBack = false,
                    IsDoctorInput = true,
                    LocationId = currentPatient.RegDept,
                    DoctorId = currentPatient.DoctorId,
                    PatTypeName = currentPatient.PatTypeName,
                    IsAutoCharge = false
                });
            }
        }
        #endregion
    }
}
