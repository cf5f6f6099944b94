/*
 * Persists outpatient settlements. ChargeTjAndCp handles treatment plans that include
 * physical-exam items, and PriceSaveCharge handles recipes that were priced beforehand. Both mark
 * recipe details as charged under the invoice number and save the invoice with its details through
 * SaveChild. The invoice ID it returns is then stamped on payment rows and item summaries. If a
 * recharge amount is due, the balance is deducted, where a failure throws, and the patient's
 * VipScore is updated from the score list. ChargeTypeDetail saves an invoice, recipe details, an
 * optional recharge row and an integral row. Small static helpers set the flags used when a charge
 * is cancelled.
 */
using System;
using System.Collections.Generic;
using AlneDor.IBusiness.OuSystem;
using AlneDor.IServices.OuSystem;
using AlneDor.Framework.Services;
using AlneDor.Model;
using AlneDor.Model.Parameter;
using AlneDor.Services.Common;
using AlneDor.Model.EnumDefine;

namespace AlneDor.Services.OuSystem
{
    public partial class OuChargeService : DBServiceBase, IOuChargeService
    {
        /// <summary>
        /// 更新体检项目记录为未收费
        /// </summary>
        /// <param name="t">体检项目记录</param>
        private static void CancelGroup(TjItemRecord t) { t.IsCharge = false; t.IsModify = true; }
        /// <summary>
        /// 更新费用明细为未收费
        /// </summary>
        /// <param name="t">费用明细</param>
        private static void CancelPriceItem(OuRecipeDtl t) { t.INVONO = " "; t.IsCharged = false; t.IsModify = true; }

        private static int RetRegID(OuRecharge t) { return t.ID; }
        /// <summary>
        /// 作废会员积分记录
        /// </summary>
        /// <param name="t"></param>
        private static void AddTransIDStr(VipIntegral t) { t.IsActive = false; t.Comments = t.Comments + "(已作废)"; t.IsModify = true; }


        /// <summary>
        /// Compares BsItem objects by ID alone. Two nulls are equal, and a null never equals a
        /// non-null item.
        /// </summary>
        public class BsItemIDComparer : IEqualityComparer<BsItem>
        {
            public bool Equals(BsItem x, BsItem y)
            {
                if (x == null) return y == null;
                if (y == null) return false;
                return x.ID == y.ID;
            }

            /// <summary>
            /// Null hashes to 0 and other items hash by ID, which matches Equals, so items with the
            /// same ID fall into the same hash bucket.
            /// </summary>
            public int GetHashCode(BsItem obj)
            {
                if (obj == null) return 0;
                return obj.ID.GetHashCode();
            }
        }

        /// <summary>
        /// 门诊结算体检计费
        /// </summary>
        /// <param name="BalanceInfo"></param>
        /// <param name="pmTreatmentPlan"></param>
        private void ChargeTjAndCp(PMSaveBalanceInfo BalanceInfo, PMTreatmentPlan pmTreatmentPlan, DateTime dt, OuHosInfo ouhos, List<OuInvoiceInvItemSum> tmp, double tempvip, List<IntegralsTable> lstScore)
        {
            //更新结算单执行科室
            BalanceInfo.lstOuInvoiceDtl.ForEach(t => t.ExecLocId = BalanceInfo.LocationId);

            // Removes recipes, details and summaries that the plan dropped before the remaining
            // ones are saved.
            foreach (var bsitem in pmTreatmentPlan.DelRecipeIDs)
            {
                this._db.Delete<OuRecipe>(t => t.ID == bsitem);
            }

            foreach (var bsitem in pmTreatmentPlan.DelRecipeDtlIDs)
            {
                this._db.Delete<OuRecipeDtl>(t => t.ID == bsitem);
                // Exam item records linked to a deleted detail through OuRecipeDtlID are deleted
                // with it, so no record keeps pointing at a removed detail.
                this._db.Delete<TjItemRecord>(t => t.OuRecipeDtlID == bsitem);
            }

            foreach (var bsitem in pmTreatmentPlan.DelTjSummaryIDs)
            {
                this._db.Delete<TjSummary>(t => t.ID == bsitem);
            }

            pmTreatmentPlan.RecipeList.Fill("RecipeTime", dt);
            foreach (var RecipeDtl in pmTreatmentPlan.RecipeDtlList)
            {
                // A detail that already has an input time keeps it. Only unset ones are stamped
                // with the settlement time.
                if (RecipeDtl.InputTime == DateTime.MinValue) RecipeDtl.InputTime =  dt;
                // Every detail in the plan is marked charged under this invoice's number before it
                // is saved.
                RecipeDtl.IsCharged = true;
                RecipeDtl.INVONO = BalanceInfo.ouinvoice.InvoNo;
                RecipeDtl.IsModify = true;
            }

            foreach (var bsitem in pmTreatmentPlan.RecipeList)
            {
                // Details are grouped under a recipe by matching LsRepType. Each recipe therefore
                // saves only the details of its own type.
                var Recipelist = pmTreatmentPlan.RecipeDtlList.FindAll(t => t.LsRepType == bsitem.LsRepType);
                // A recipe with ID 0 has not been stored yet, so it gets a new number from the LIS
                // sequence. An existing recipe keeps its number, and its details are filled with
                // that number either way.
                if (bsitem.ID==0)
                {
                    bsitem.RecipeNum = new CommonService().GetSequenceNum(EnumSequenceNumType.LIS).ToString();
                }
                Recipelist.Fill("RecipeNum", bsitem.RecipeNum);
                bsitem.PatId = BalanceInfo.currentPatient.PatId;
                bsitem.MzRegId = BalanceInfo.currentPatient.ID;
                bsitem.OuChargeDate = dt;
                bsitem.IsModify = true;

                // Saves the recipe together with its grouped details, linked through the
                // "RecipeId" column.
                int iRecipeid = this.SaveChild<OuRecipe, OuRecipeDtl>(bsitem, Recipelist, "RecipeId");


                // For type 3, each exam record is linked to the first detail in the group with the
                // same ItemId. This uses the detail IDs as they stand after SaveChild. If no
                // detail matches, Find returns null and reading its ID throws.
                if (bsitem.LsRepType == 3)
                {
                    foreach (var tjRecord in pmTreatmentPlan.TjRecordList)
                    {
                        var recipeDtl = Recipelist.Find(t => t.ItemId == tjRecord.ItemId);
                        tjRecord.OuRecipeDtlID = recipeDtl.ID;
                    }
                }
            }
            // Exam records are saved after the loop so that they carry the detail IDs set above.
            this.Save(pmTreatmentPlan.TjRecordList);
            this.Save(pmTreatmentPlan.TjSummaryList);
            // The invoice must be saved first because its returned ID is written into the payment
            // and summary rows that follow.
            int ouinvoiceID = this.SaveChild<OuInvoice, OuInvoiceDtl>(BalanceInfo.ouinvoice, BalanceInfo.lstOuInvoiceDtl, "InvoId");
            BalanceInfo.lstOuInvoicePay.ForEach(t => t.InvoId = ouinvoiceID);
            //保存发票项目汇总表
            tmp.ForEach(t => { t.IsModify = true; t.InvoId = ouinvoiceID; });

            //充值余额支付
            if (tempvip > 0)
            {
                ReturnValue rv = ServiceTaker.GetService<IOuPatientBusiness>().PayByRecharge(
                   BalanceInfo.currentPatient.PatId,
                   BalanceInfo.currentPatient.CardNo,
                   tempvip,
                   BalanceInfo.ouinvoice.OperId);
                // A non-zero error code throws, so payments, summaries and the hospital info are
                // not saved by this method.
                if (rv.ErrorCode != 0)
                {
                    throw new NotImplementedException("结算失败." + "失败原因：" + rv.ErrorMsg);
                }
            }

            if (lstScore.Count > 0)
            {
                BsPatient patInfo = this.GetModelByID<BsPatient>(ouhos.PatId);
                // With one score entry, VipScore takes its TotalIntegral. With two or more, it
                // takes the second entry's value. For entries A and B, VipScore becomes B's
                // TotalIntegral.
                if (lstScore.Count == 1)
                {
                    patInfo.VipScore = lstScore[0].TotalIntegral;
                }
                else
                {
                    patInfo.VipScore = lstScore[1].TotalIntegral;
                }
                this.Update(patInfo);

                this.Save(lstScore);

            }

            // Payment and summary rows are saved only after they have received the invoice ID.
            this.Save(BalanceInfo.lstOuInvoicePay);
            this.Save(tmp);
            this.Update(ouhos);
        }

        /// <summary>
        /// 划价收费保存
        /// </summary>
        private void PriceSaveCharge(PMSaveBalanceInfo BalanceInfo, DateTime dt, List<OuRecipe> lstOurecipe, List<OuRecipeDtl> lstOurecipeDtl, OuHosInfo ouhos, List<OuInvoiceInvItemSum> tmp, double tempvip, List<IntegralsTable> lstScore)
        {

            // Follows the same flow as ChargeTjAndCp without the deletions or exam records:
            // recipes get the charge date, and details are marked charged under the invoice
            // number.
            lstOurecipe.ForEach(t => { t.OuChargeDate = dt; t.IsModify = true; });
            //将处方费用更改为已计费
            lstOurecipeDtl.ForEach(t => { t.IsCharged = true; t.INVONO = BalanceInfo.ouinvoice.InvoNo; t.IsModify = true; });
            //更新结算单执行科室
            BalanceInfo.lstOuInvoiceDtl.ForEach(t => t.ExecLocId = BalanceInfo.LocationId);

            //保存发票信息

            int ouinvoiceID = this.SaveChild<OuInvoice, OuInvoiceDtl>(BalanceInfo.ouinvoice, BalanceInfo.lstOuInvoiceDtl, "InvoId");


            BalanceInfo.lstOuInvoicePay.ForEach(t => t.InvoId = ouinvoiceID);
            //保存发票项目汇总表
            tmp.ForEach(t => { t.IsModify = true; t.InvoId = ouinvoiceID; });

            //充值余额支付
            if (tempvip > 0)
            {
                ReturnValue rv = ServiceTaker.GetService<IOuPatientBusiness>().PayByRecharge(
                   BalanceInfo.currentPatient.PatId,
                   BalanceInfo.currentPatient.CardNo,
                   tempvip,
                   BalanceInfo.ouinvoice.OperId);
                if (rv.ErrorCode != 0)
                {
                    throw new NotImplementedException("结算失败." + "失败原因：" + rv.ErrorMsg);
                }
            }

            if (lstScore.Count > 0)
            {
                // Uses the same score rule as ChargeTjAndCp: one entry gives entry 0, more entries
                // give entry 1.
                BsPatient patInfo = this.GetModelByID<BsPatient>(ouhos.PatId);
                if (lstScore.Count == 1)
                {
                    patInfo.VipScore = lstScore[0].TotalIntegral;
                }
                else
                {
                    patInfo.VipScore = lstScore[1].TotalIntegral;
                }
                this.Update(patInfo);

                this.Save(lstScore);

            }

            this.Save(lstOurecipe);
            this.Save(BalanceInfo.lstOuInvoicePay);
            this.Save(lstOurecipeDtl);
            this.Save(tmp);
            this.Update(ouhos);
        }

        /// <summary>
        /// 保存发票、费用明细及充值、积分记录
        /// </summary>
        private void ChargeTypeDetail(OuInvoice ouInvoiceInfo, List<OuInvoiceDtl> lstOuInvoiceDtl, List<OuRecipeDtl> lstOuRecipeDtl, OuHosInfo ouhos, OuRecharge ouRecharge, List<OuInvoicePay> vipCharge, IntegralsTable lstScore, double lastScore, double consumeScore)
        {
            //保存发票信息
            this.SaveChild<OuInvoice, OuInvoiceDtl>(ouInvoiceInfo, lstOuInvoiceDtl, "InvoId");
            // The invoice ID returned by SaveChild is not used here. Recipe details are saved as
            // passed in, and a recharge row is added only when vipCharge has entries.
            this.Save(lstOuRecipeDtl);
            //消耗部分同步处理
            if (vipCharge.Count > 0) this.Add<OuRecharge>(ouRecharge);
            this.Update(ouhos);
            // An integral row is added only when either score is positive. For example, lastScore
            // 0 and consumeScore 5 adds it, while 0 and 0 skip it. Its ID is set to 0 before Add,
            // the same value that marks an unsaved recipe above.
            if (lastScore > 0 || consumeScore > 0)
            {
                lstScore.ID = 0;
                this.Add<IntegralsTable>(lstScore);
            }
        }
    }
}
