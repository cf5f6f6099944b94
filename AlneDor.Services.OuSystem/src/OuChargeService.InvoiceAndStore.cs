/*
 * Handles the outpatient charging workflow. It reads invoices, saves a dental case record with its
 * child rows and images, and records a charge, either as a new invoice or on an invoice that
 * already exists. It also cancels invoices, rolls stock back after a cancellation, computes refund
 * figures per invoice line, builds MD5-signed warehouse responses, stops high-value consumable
 * stock rows, and deducts stock for each prescription detail. Most write paths follow one order: a
 * parent row is saved first to obtain its id, that id is stamped onto child rows with IsModify set
 * true, and the children are saved afterwards. Stock rollback goes through HuStoreLogHelper and
 * the uspRS_* stored procedures. Stock lookups use _db and _curLocId.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using AlneDor.Framework.Services;
using AlneDor.IBusiness.OuSystem;
using AlneDor.IServices.OuSystem;
using AlneDor.IServices.Common;
using AlneDor.Model;
using AlneDor.Model.Custom;
using AlneDor.Model.Parameter;
using AlneDor.Utilities;
using AlneDor.Services.Common;
using AlneDor.Framework.Common;

namespace AlneDor.Services.OuSystem
{
    /// <summary>
    /// 门诊收费服务端接口实现类
    /// </summary>
    [DBTransaction]
    public partial class OuChargeService : DBServiceBase, IOuChargeService
    {
        /// <summary>
        /// 根据病人ID、状态查询门诊发票主信息
        /// </summary>
        /// <param name="patId">当前病人Id</param>
        /// <param name="status">发票信息状态</param>
        /// <param name="visitId">第几次挂号</param>
        /// <returns>病人发票主信息</returns>
        public IEnumerable<OuInvoice> GetOuInvoice(int patId, int status, int visitId)
        {
            // Keeps only active invoices of one patient visit that have the requested status,
            // newest InvoDate first. Where is deferred, so the rows are produced when the caller
            // enumerates the result.
            var query = this.CreateQuery<OuInvoice>()
                .Where(t => t.IsActive
                && t.PatientId == patId
                && t.VisitId == visitId
                && t.InvoStatus == status)
                .OrderByDescending(t => t.InvoDate)
                .AsEnumerable();

            return query;
        }

        /// <summary>
        /// 新增门诊病历记录
        /// </summary>
        /// <param name="parameter">新增/保存 就诊记录查询结果</param>
        public void SaveRecord(PMSaveRecordInfo parameter)
        {
            // When RecordInfo is null nothing is saved at all. Otherwise the five child lists are
            // used with ForEach directly, so each must be non-null. FollowPatient must also be
            // non-null when IsFollowPlan is true.
            if (parameter.RecordInfo != null)
            {
                // The five child-row lists are held here so that each row can be stamped with the
                // id of the main record once that record is added below.
                var tmpChildToothCheck = parameter.RecordInfo.LstChildToothCheck;
                var tmpChildToothXRay = parameter.RecordInfo.LstChildToothXRay;
                var tmpChildToothDiagnose = parameter.RecordInfo.LstChildToothDiagnose;
                var tmpChildToothCoures = parameter.RecordInfo.LstChildToothCoures;
                var tmpChildToothTreatmentPlan = parameter.RecordInfo.LstChildToothTreatmentPlan;

                // The patient row is updated before the main record is added.
                var tmppatient = parameter.RecordInfo.BsPatient;
                //建议复诊计划
                var tmp = parameter.RecordInfo.FollowPatient;

                //更新患者信息
                this.Update(tmppatient);

                //保存牙位病历
                int recordID = 0;
                // Add returns the new main record id. Every follow-up plan, child row and tooth
                // image below is linked by this id, so this call must come before all of them. If
                // it returns 57, each child RecordId and ToothCaseHistoryId becomes 57.
                recordID = this.Add(parameter.RecordInfo.MainToothEmr);

                // Follow-up plans are saved only when IsFollowPlan is exactly true. For false or
                // null, FollowPatient is ignored.
                if (parameter.IsFollowPlan == true)
                {
                    tmp.ForEach(t => t.ToothCaseID = recordID);
                    this.Save(tmp, false);
                }

                // All rows are stamped with the record id and IsModify before the blank-row filter
                // runs. Rows that the filter drops are therefore stamped but never saved.
                tmpChildToothCheck.ForEach(t =>
                {
                    t.RecordId = recordID;
                    t.IsModify = true;
                });
                tmpChildToothXRay.ForEach(t =>
                {
                    t.RecordId = recordID;
                    t.IsModify = true;
                });
                tmpChildToothDiagnose.ForEach(t =>
                {
                    t.RecordId = recordID;
                    t.IsModify = true;
                });
                tmpChildToothCoures.ForEach(t =>
                {
                    t.RecordId = recordID;
                    t.IsModify = true;
                });
                tmpChildToothTreatmentPlan.ForEach(t =>
                {
                    t.RecordId = recordID;
                    t.IsModify = true;
                });
                // A row is saved when at least one of P1 to P4 is not blank, or when its text
                // field, CheckCT here, is not blank. With P1 "", P2 null, P3 " ", P4 "" and
                // CheckCT "", the row is skipped. Setting P3 to "x" makes it saved.
                this.Save(tmpChildToothCheck.Where(t => !(string.IsNullOrWhiteSpace(t.P1) && string.IsNullOrWhiteSpace(t.P2) && string.IsNullOrWhiteSpace(t.P3) && string.IsNullOrWhiteSpace(t.P4)) || !string.IsNullOrWhiteSpace(t.CheckCT)), false);
                // The same four-position rule applies to this list and the next three, each with
                // its own text field: CheckCTXRay, Diagnose, Coures and TreatmentPlan.
                this.Save(tmpChildToothXRay.Where(t => !(string.IsNullOrWhiteSpace(t.P1) && string.IsNullOrWhiteSpace(t.P2) && string.IsNullOrWhiteSpace(t.P3) && string.IsNullOrWhiteSpace(t.P4)) || !string.IsNullOrWhiteSpace(t.CheckCTXRay)), false);
                this.Save(tmpChildToothDiagnose.Where(t => !(string.IsNullOrWhiteSpace(t.P1) && string.IsNullOrWhiteSpace(t.P2) && string.IsNullOrWhiteSpace(t.P3) && string.IsNullOrWhiteSpace(t.P4)) || !string.IsNullOrWhiteSpace(t.Diagnose)), false);
                this.Save(tmpChildToothCoures.Where(t => !(string.IsNullOrWhiteSpace(t.P1) && string.IsNullOrWhiteSpace(t.P2) && string.IsNullOrWhiteSpace(t.P3) && string.IsNullOrWhiteSpace(t.P4)) || !string.IsNullOrWhiteSpace(t.Coures)), false);
                this.Save(tmpChildToothTreatmentPlan.Where(t => !(string.IsNullOrWhiteSpace(t.P1) && string.IsNullOrWhiteSpace(t.P2) && string.IsNullOrWhiteSpace(t.P3) && string.IsNullOrWhiteSpace(t.P4)) || !string.IsNullOrWhiteSpace(t.TreatmentPlan)), false);

                // The order is saved only when OrderOuHosInfo exists and has a positive PatId. A
                // PatId of zero or less skips it.
                if (parameter.OrderOuHosInfo != null && parameter.OrderOuHosInfo.PatId > 0)
                {
                    //保存开立医嘱
                    var lst = new List<OuHosInfo>();
                    // PyCode and WbCode are filled from Name through PyWbHelper, then lower-cased,
                    // before the order is saved as a one-item list.
                    parameter.OrderOuHosInfo.PyCode = PyWbHelper.SixBitPYCode(parameter.OrderOuHosInfo.Name).ToLower();
                    parameter.OrderOuHosInfo.WbCode = PyWbHelper.SixBitWBCode(parameter.OrderOuHosInfo.Name).ToLower();
                    parameter.OrderOuHosInfo.IsModify = true;
                    lst.Add(parameter.OrderOuHosInfo);
                    this.Save(lst, false);
                }

                //保存牙位缩略图
                this.Delete<ToothImage>(t => t.ToothCaseHistoryId == recordID, false);

                // The delete above runs whether or not new images arrive. With a null or empty
                // LstToothImage, the record ends up with no tooth images.
                if (parameter.LstToothImage != null && parameter.LstToothImage.Count > 0)
                {
                    // Each image takes the new record id and the patient id of MainToothEmr.
                    parameter.LstToothImage.ForEach(t => {
                        t.ToothCaseHistoryId = recordID;
                        t.PatId = parameter.RecordInfo.MainToothEmr.PatID;
                    });
                    // One CommonService instance writes the files for all images in the list.
                    var commonservice = new CommonService();
                    foreach (var item in parameter.LstToothImage)
                    {
                        // Each image row is added one at a time. Its bitmap is written through
                        // SaveImageToLoc under ImgName only when BitmapImageSource is non-null.
                        // Images without a bitmap still get a row.
                        this.Add<ToothImage>(item);
                        if (item.BitmapImageSource != null)
                            commonservice.SaveImageToLoc(item.ImgName, item.BitmapImageSource);
                    }
                }
            }
        }

        /// <summary>
        /// 根据病人Id、科室查询出库申请的库存条目数量
        /// </summary>
        /// <param name="patId">病人Id</param>
        /// <param name="locationid">科室Id</param>
        /// <returns>库存条目数量</returns>
        public int GetHuStoresNum(int patId, int locationid)
        {
            // Counts HuStores rows of type CheckOut in Request status at the given location whose
            // StoreName equals the patient id as text. For patId 1024, StoreName is compared with
            // "1024".
            return this.CreateQuery<HuStores>().Where(t => t.StoreName == patId.ToString() &&
                          t.TypeId == (int)EmStorageType.CheckOut &&
                          t.LocationId == locationid && t.ActionStatus == (int)EmBillStatus.Request).Count();
        }

        /// <summary>
        /// 保存收费信息（新）
        /// </summary>
        /// <param name="BalanceInfo">收费信息数据</param>
        /// <param name="lstOurecipe">收费发票主表</param>
        /// <param name="lstOurecipeDtl">收费发票明细</param>
        /// <param name="lstTjItemRecord">体检项目录入视图</param>
        /// <param name="lstOuDrugDistribute">发药数据</param>
        public void SaveBalanceInfo(
            PMSaveBalanceInfo BalanceInfo,
            List<OuRecipe> lstOurecipe,
            List<OuRecipeDtl> lstOurecipeDtl,
            List<TjItemRecord> lstTjItemRecord,
            List<OuDrugDistribute> lstOuDrugDistribute)
        {
            // One timestamp is taken so that every recipe in this charge gets the same
            // OuChargeDate.
            var dt = DateTime.Now;
            // A fresh invoice number is drawn before anything is stamped. Recipe details,
            // OuHosInfo and drug distribution rows all carry this same number.
            BalanceInfo.ouinvoice.InvoNo = InvoNoHelper.Instance.GetInvoNo();
            var tmp = BalanceInfo.lstOuInvoiceInvItemSum;

            lstOurecipe.ForEach(t =>
            {
                t.OuChargeDate = dt;
                t.IsModify = true;
            });
            // Each recipe detail is marked charged and tagged with the new invoice number.
            lstOurecipeDtl.ForEach(t =>
            {
                t.IsCharged = true;
                t.INVONO = BalanceInfo.ouinvoice.InvoNo;
                t.IsModify = true;
            });
            lstTjItemRecord.ForEach(t =>
            {
                t.IsModify = true;
            });

            // This OuHosInfo is keyed by BalanceInfo.InvoiceId and carries the invoice number plus
            // print flags. It is passed to Update after the other saves.
            var ouhos = new OuHosInfo();
            ouhos.InvstatusNo = BalanceInfo.ouinvoice.InvoNo;
            // string.Join with a single string yields that string unchanged, so InvoIds equals
            // InvoNo; for "A001" the result is "A001".
            ouhos.InvoIds = string.Join(",", BalanceInfo.ouinvoice.InvoNo);
            ouhos.PrintFlag = new int[] { (int)HospitalInfoEnum.IdentifyPrinted, (int)HospitalInfoEnum.OrderAndChargePrinted };
            ouhos.ExceptPrintFlag = (int)HospitalInfoEnum.OrderPrinted;
            ouhos.ID = BalanceInfo.InvoiceId;

            #region 保存发票数据
            // SaveChild stores the invoice and its detail rows, linked through the "InvoId"
            // column, and returns the new invoice id. Payments, item sums, the recharge row and
            // drug distribution rows all receive this id, so it must run before their saves.
            var ouinvoiceID = this.SaveChild<OuInvoice, OuInvoiceDtl>(BalanceInfo.ouinvoice, BalanceInfo.lstOuInvoiceDtl, "InvoId", false);

            BalanceInfo.lstOuInvoicePay.ForEach(t => { t.InvoId = ouinvoiceID; });
            tmp.ForEach(t =>
            {
                t.IsModify = true;
                t.InvoId = ouinvoiceID;
            });
            // In this method the recharge row is always added, linked to the new invoice.
            BalanceInfo.ourecharge.InvoID = ouinvoiceID;
            this.Add(BalanceInfo.ourecharge);
            #endregion

            #region 发药药丸数据
            // Drug distribution rows get both the invoice id and the invoice number.
            lstOuDrugDistribute.ForEach(t =>
            {
                t.InvoId = ouinvoiceID;
                t.InvoNo = BalanceInfo.ouinvoice.InvoNo;
            });
            #endregion

            //增加VIP消费流水账
            this.Save(BalanceInfo.lstVipReckoningCharge, false);

            // The saves run in this order: VIP charges, recipes, payments, recipe details, exam
            // records, item sums, the OuHosInfo update, then drug distribution. Every list was
            // stamped above, before any of these saves.
            this.Save(lstOurecipe, false);//更新建议单
            this.Save(BalanceInfo.lstOuInvoicePay, false);
            this.Save(lstOurecipeDtl, false);//更新建议单明细
            this.Save(lstTjItemRecord, false);//更新体检建议单收费状态
                                              //**门诊发票明细数据对应药品品种数** 

            this.Save(tmp, false);
            this.Update(ouhos);
            this.Save(lstOuDrugDistribute, false);

            // The VIP points rows and patient rows are written only when their lists are
            // non-empty. Reading Count requires both lists to be non-null.
            if (BalanceInfo.lstVipIntegralSave.Count > 0)
            {
                BalanceInfo.lstVipIntegralSave.ForEach(t => t.InvoID = ouinvoiceID);
                this.Save(BalanceInfo.lstVipIntegralSave, false);
            }

            if (BalanceInfo.lstBsPatientSave.Count > 0)
            {
                this.Save(BalanceInfo.lstBsPatientSave, false);
            }
        }

        /// <summary>
        /// 保存收费信息（二次收费）
        /// </summary>
        /// <param name="BalanceInfo">收费信息数据</param>
        /// <param name="lstOurecipe">收费发票主表</param>
        /// <param name="lstOurecipeDtl">收费发票明细</param>
        /// <param name="lstTjItemRecord">体检项目录入视图</param>
        /// <param name="lstOuDrugDistribute">发药数据</param>
        /// <param name="arrRecidtlid">需要收费的处方数据明细ID</param>
        public void SaveBalanceDelayInfo(
            PMSaveBalanceInfo BalanceInfo,
            List<OuRecipe> lstOurecipe,
            List<OuRecipeDtl> lstOurecipeDtl,
            List<TjItemRecord> lstTjItemRecord,
            List<OuDrugDistribute> lstOuDrugDistribute,
            int[] arrRecidtlid)
        {
            var dt = DateTime.Now;
            // For a second charge the invoice already exists. Its own InvoId and InvoNo are
            // reused, and no new invoice number is drawn.
            lstOuDrugDistribute.ForEach(t => t.InvoId = BalanceInfo.ouinvoice.InvoId);

            //##更新发票数据＃＃
            this.Save(BalanceInfo.lstOuInvoicePay, false);
            var tmp = BalanceInfo.lstOuInvoiceInvItemSum;
            tmp.ForEach(t =>
            {
                t.IsModify = true;
                t.InvoId = BalanceInfo.ouinvoice.InvoId;
            });
            // The invoice and its details are saved by InvoId before the item sums, which are
            // stamped with that same id.
            this.SaveChild<OuInvoice, OuInvoiceDtl>(BalanceInfo.ouinvoice, BalanceInfo.lstOuInvoiceDtl, "InvoId", false);
            this.Save(tmp, false);

            #region 预交款续交

            // The advance-payment top-up runs only when advance pay rows exist. LastPayMoney takes
            // the Money of the first row, only the five listed columns are written, and the
            // recharge row is added only inside this branch.
            if (BalanceInfo.lstAdvanceChargePay.Count > 0)
            {
                BalanceInfo.ouAdvancecharge.LastPayMoney = BalanceInfo.lstAdvanceChargePay.First().Money;
                this.Update<OuAdvancecharge>(BalanceInfo.ouAdvancecharge, new string[] { "AdvanceBalance", "UpdateTime", "upd_ts", "pmcs_modifiedby","LastPayMoney" });
                this.Add(BalanceInfo.ourecharge);
            }
            #endregion

            #region VIP消费
            // The VIP branch runs whenever the card Code is non-null, including an empty string.
            // The card update writes only Balance, upd_ts, pmcs_modifiedby and BalancePassword.
            if (BalanceInfo.vipCardInfo.Code != null)
            {
                this.Save(BalanceInfo.lstVipReckoningCharge, false);
                this.Update<VipCard>(BalanceInfo.vipCardInfo, new string[] { "Balance", "upd_ts", "pmcs_modifiedby", "BalancePassword" });
            }
            #endregion

            //##更新建议单数据＃＃
            lstOurecipeDtl.ForEach(t =>
            {
                t.IsCharged = true;
                t.INVONO = BalanceInfo.ouinvoice.InvoNo;
                t.IsModify = true;
            });
            this.Save(lstOurecipeDtl, false);//更新建议单明细
            this.Save(lstOurecipe, false);//更新建议单数据

            lstTjItemRecord.ForEach(t =>
            {
                t.IsModify = true;
            });
            this.Save(lstTjItemRecord, false);//更新建议单明细

            //##生成发药数据＃＃
            BalanceInfo.lstOuRecipeDtl.ForEach(t => t.ExecLocId = BalanceInfo.LocationId);

            // Drug distribution rows, stamped with the existing InvoId at the start, are saved
            // last.
            this.Save(lstOuDrugDistribute, false);
        }

        /// <summary>
        ///注销发票
        /// </summary>
        /// <param name="status">发票状态</param>
        /// <param name="assistNo">发票关联字段3</param>
        public void CancelOuInvoice(int status, string assistNo)
        {
            // Every invoice whose InvoNo equals assistNo takes the given status, whatever its
            // current status or IsActive flag. With no match, nothing is saved, but the OuHosInfo
            // update below still runs.
            var lstInvoice = this.CreateQuery<OuInvoice>().Where(t => t.InvoNo == assistNo).AsEnumerable().ToList();
            lstInvoice.ForEach(t =>
            {
                t.InvoStatus = status;
                t.IsModify = true;
            });
            this.Save(lstInvoice, false);
            // The OuHosInfo passed to ExecuteUpdate is identified by the invoice number in both
            // InvstatusNo and InvoIds, and carries the cancel flags.
            var ouhos = new OuHosInfo();
            ouhos.InvstatusNo = assistNo;
            ouhos.InvoIds = assistNo;
            ouhos.CancelFlag = (int)HospitalInfoEnum.InvoiceCanceled;
            ouhos.ExceptCancelFlag = (int)HospitalInfoEnum.OrderCanceled;
            this.ExecuteUpdate(ouhos);
        }

        /// <summary>
        /// 评估体检费用后，保存评估表
        /// </summary>
        /// <param name="lst">体检评估数据</param>
        public void SaveAssessment(List<TjItemAssessment> lst)
        {
            // Unlike the other saves in this class, this call omits the second argument.
            this.Save(lst);
        }

        /// <summary>
        /// 根据登记号查询发票主信息
        /// </summary>
        /// <param name="mzregid">门诊登记号Id</param>
        /// <returns>门诊发票主信息集合</returns>
        public IEnumerable<OuInvoice> GetOuInvoice(int mzregid)
        {
            // Matches mzregid against VisitId and keeps active invoices whose status is anything
            // except Used, newest first.
            return this.CreateQuery<OuInvoice>().Where(t => t.IsActive && t.VisitId == mzregid && t.InvoStatus != (int)EmBillStatus.Used).OrderByDescending(t => t.InvoDate).AsEnumerable();
        }

        /// <summary>
        /// 根据发票号码查询单位发票主信息
        /// </summary>
        /// <param name="invoNo">发票主编码</param>
        /// <returns>门诊发票主信息</returns>
        public OuInvoice GetOuInvoiceByInvoNo(string invoNo)
        {
            // Returns the first active Used invoice with this number, or null when there is none.
            return this.CreateQuery<OuInvoice>().Where(t => t.IsActive && t.InvoStatus == (int)EmBillStatus.Used && t.InvoNo == invoNo).FirstOrDefault();
        }

        /// <summary>
        /// 根据发票Id查询关联表信息
        /// </summary>
        /// <param name="invoID">门诊发票Id</param>
        /// <returns>复合型实体uspSettlementBill的集合对象</returns>
        public IEnumerable<uspSettlementBill> GetPayBill(int invoID)
        {
            // The query is named after the type, "uspSettlementBill", and is given InvoId. The
            // returned rows are then filtered again in memory on InvoID.
            return this.Query<uspSettlementBill>(new uspSettlementBill().GetType().Name, new { InvoId = invoID }).Where(t => t.InvoID == invoID);
        }

        /// <summary>
        /// 依据查询条件查询发票明细表信息
        /// </summary>
        /// <param name="pmDocumentQuery">药品退费</param>
        /// <returns>发票明细集合 参数实体PmOuInvoiceDtlQuery的集合对象</returns>
        public IEnumerable<PmOuInvoiceDtlQuery> GetOuInvoiceDtlByQuery(PMDocumentQuery pmDocumentQuery)
        {
            #region 1.根据发票号查询关联ItemId,ItemType

            // These seven item type codes are all powers of two. They are sent together with the
            // invoice number and the Enable status.
            string[] types = new string[7] { "32", "16", "8", "4", "2", "64", "1024" };
            var reval = this.QueryEntity<UspOuInvoiceDetail>(new { InvoNo = pmDocumentQuery.InvoNo, Type = types, Status = (int)EmStatus.Enable });
            reval.ForEach(t =>
            {
                // Type is masked bitwise with BackFlag. For Type 6 and BackFlag 4, Type becomes 4.
                t.Type = (t.Type & t.BackFlag);
                // DrugId replaces ItemId when it is positive. Otherwise ItemId stays as it is.
                t.ItemId = t.DrugId <= 0 ? t.ItemId : t.DrugId;
                // itemsum is the quantity still refundable, that is, executed minus already
                // returned.
                var itemsum = t.ExeQty - t.BackQty;
                // Splits itemsum into whole packs and a remainder. With itemsum 25 and PackSize
                // 10, AllPackQty is 2 and AllMinQty is 5. A PackSize of zero or less sets both to
                // 0.
                t.AllPackQty = t.PackSize > 0 ? Math.Floor(itemsum / t.PackSize) : 0;
                t.AllMinQty = t.PackSize > 0 ? itemsum - Math.Floor(itemsum / t.PackSize) * t.PackSize : 0;
                // Qty divides by MinUnitPrice only when it is positive; otherwise the remaining
                // quantity is used as it is.
                t.Qty = t.MinUnitPrice > 0 ? (t.PackUnitPrice > 0 ? Math.Round(itemsum * t.PackSize / t.MinUnitPrice, 6) : Math.Round(itemsum / t.MinUnitPrice, 6)) : itemsum;
                // The unit price with PriceRate applied is first rounded to a whole number
                // (Math.Round rounds halves to even), then multiplied by itemsum. With
                // MinUnitPrice 2.4, PriceRate 0.1 and itemsum 25: 2.64 rounds to 3, giving 75.
                t.RetailPrice = Math.Round(Math.Round(t.MinUnitPrice * (1 + t.PriceRate)) * itemsum, 6);
                // There are three cases. With PackUnitPrice and MinUnitPrice both positive,
                // itemsum 25, PackSize 10, MinUnitPrice 2 and DefPrice 1.5: 125 × 1.5 = 187.5.
                // With only MinUnitPrice positive: 12.5 × 1.5 = 18.75. Otherwise: 25 × 1.5 = 37.5.
                t.DefTotPrice = t.PackUnitPrice > 0 && t.MinUnitPrice > 0 ? Math.Round(Math.Round(itemsum * t.PackSize / t.MinUnitPrice, 6) * t.DefPrice, 6)
                    : (t.MinUnitPrice > 0 ? Math.Round(Math.Round(itemsum / t.MinUnitPrice, 6) * t.DefPrice, 6) : Math.Round(itemsum * t.DefPrice, 6));
                // The three discount factors multiply together, then AdminChgSum is added. With
                // RetailPrice 75, BeforeDisc -0.1, the other two discounts 0 and AdminChgSum 2: 75
                // × 0.9 + 2 = 69.5.
                t.TotPrice = Math.Round((t.RetailPrice * (1 + t.BeforeDisc) * (1 + t.AfterDisc) * (1 + t.RatioDisc)) + t.AdminChgSum, 6);
                // A blank OuCode gives group 1. Otherwise OuCode is converted to an integer.
                t.GroupNo = t.OuCode.IsNullOrWhitespace() ? 1 : t.OuCode.ToInt32();
                // RateAmt is the default total minus the charged total. Continuing the examples
                // above: 187.5 − 69.5 = 118.
                t.RateAmt = Math.Round(t.DefTotPrice - t.TotPrice, 6);
            });

            #endregion

            return reval;
        }

        /// <summary>
        /// 查询病人账单
        /// </summary>
        /// <param name="pmDocumentQuery">病人账单查询条件</param>
        /// <returns>病人账单</returns>
        public IEnumerable<BusinessInvoiceSummaries> GetOuInvoiceSum(PMDocumentQuery pmDocumentQuery)
        {
            // Fetches the Used invoices of one patient visit. Each invoice is expanded below.
            var ouinvoice = this.QueryEntity<uspOuInvoiceQry>(new { PatientId = pmDocumentQuery.PatientId, VisitId = pmDocumentQuery.VisitId, InvoStatus = (int)EmBillStatus.Used });

            var returndata = new List<BusinessInvoiceSummaries>();
            foreach (var bsitem in ouinvoice)
            {
                #region 支付方式
                var lstItemPayType = new List<UspOuInvoicePayWay>();
                // Only active payment rows with MoneyType 1 count. Each one looks up its BsPayWay,
                // and rows whose pay way is not found are left out.
                var invPayList = this.CreateQuery<OuInvoicePay>().Where(t => t.InvoId == bsitem.ID && t.IsActive && t.MoneyType == 1).AsEnumerable();
                foreach (var invPay in invPayList)
                {
                    var pay = this.CreateQuery<BsPayWay>().Where(o => o.ID == invPay.PaywayId).FirstOrDefault();
                    if (pay != null)
                    {
                        lstItemPayType.Add(new UspOuInvoicePayWay { InvoId = bsitem.ID, PaywayId = pay.ID, PaywayName = pay.Name, PaywayAmount = invPay.Money });
                    }
                }
                #endregion

                #region 账单汇总
                // Each item-category sum row of the invoice produces one summary entry. An invoice
                // with three categories yields three entries, each carrying the same pay-way
                // totals. Payments of cash 50, cash 20 and card 30 group into cash 70 and card 30.
                foreach (var id in this.CreateQuery<OuInvoiceInvItemSum>().Where(t => t.InvoId == bsitem.ID && t.IsActive).Select(t => new { t.ItemCatId, t.ItemCatCnt }))
                {
                    var amountdict = from ty in lstItemPayType
                                     group ty by ty.PaywayName
                                         into g
                                         select new
                                         {
                                             PayWayName = g.Key,
                                             PayWayAmount = g.Sum(t => t.PaywayAmount)
                                         };

                    var paywayList = new List<uspPayWayAomunt>();
                    foreach (var t in amountdict)
                    {
                        paywayList.Add(new uspPayWayAomunt { ItemCatID = id.ItemCatId, PayWayName = t.PayWayName, PayWayAmount = t.PayWayAmount });
                    }

                    // The note stores the category id and its count as strings. Count holds the
                    // pay-way totals for that category.
                    var ope = new BusinessInvoiceSummaries();
                    ope.PayWay = new NoteCount();
                    ope.PayWay.Note = new List<PropertyNote>();
                    ope.PayWay.Note.Add(new PropertyNote { PropName = id.ItemCatId.ToString(), PropValue = id.ItemCatCnt.ToString() });
                    ope.Count = paywayList;
                    returndata.Add(ope);
                }
                #endregion
            }

            return returndata;
        }

        /// <summary>
        /// 收费作业界面收费
        /// </summary>
        /// <param name="pMDocumentQuery">发票查询参数</param>
        /// <returns>门诊发票数据集合</returns>
        public List<UspOuInvoiceList> GetOuInvoiceView(PMDocumentQuery pMDocumentQuery)
        {
            // No parameter object is passed. Filtering comes entirely from the expressions carried
            // by the query object.
            return this.QueryEntity<UspOuInvoiceList>(null, pMDocumentQuery.expressions);
        }

        /// <summary>
        /// 自动发药保存发药信息和消退库存
        /// </summary>
        /// <param name="pMDocumentQuery">发票查询参数</param>
        /// <returns>物流返回信息</returns>
        public InoutBondWarehouseResponse AutomaticMedicinesInfo(PMDocumentQuery pMDocumentQuery)
        {
            // An unknown InvoNo makes FirstOrDefault return null, and reading PatientId on the
            // next line then throws.
            var invoice = this.CreateQuery<OuInvoice>().Where(t => t.InvoNo == pMDocumentQuery.InvoNo).FirstOrDefault();
            var returndata = this.QueryEntity<PmAutomaticMedicinesServices>(new { Patid = invoice.PatientId, pMDocumentQuery.InvoNo });
            // The document code is the prefix 2401, a dash and HospNo. HospNo "H9" gives
            // "2401-H9".
            var documentCode = string.Format("{0}-{1}", "2401", pMDocumentQuery.HospNo);
            var token = "<WAREHOUSE_OUT_TOKEN>";
            // Each row contributes the absolute value of DefOpQty: multiplied by 1 when
            // SalesPropFlag is 0, otherwise by MinUnitPrice. The pieces are joined with no
            // separator, so 3 and 12 give "312".
            var info = string.Join("", returndata.Select(t => Math.Abs(t.DefOpQty * (t.SalesPropFlag == 0 ? 1 : t.MinUnitPrice))));
            // The signature is a 32-length MD5 of the document code, the quantity string and the
            // token, concatenated in that order. The method writes nothing; it only reads and
            // signs, and it always reports success.
            var md5SignValue = MD5.Encrypt(documentCode + info + token, MD5.MD5Length.L32);
            return new InoutBondWarehouseResponse { InoutBondWarehouse = null, Success = true, DefaultMessage = "success", Code = "Y", Message = "操作成功", DocumentCode = documentCode, Md5SignValue = md5SignValue };
        }

        /// <summary>
        /// 保存门诊注销发票数据
        /// </summary>
        /// <param name="pMDocumentQuery">发票查询参数</param>
        /// <returns>发药信息</returns>
        public InoutBondWarehouseReversalResponse AutomaticMedicinesReversalInfo(PMDocumentQuery pMDocumentQuery)
        {
            var invoice = this.CreateQuery<OuInvoice>().Where(t => t.InvoNo == pMDocumentQuery.InvoNo).FirstOrDefault();
            var returndata = this.QueryEntity<PmAutomaticMedicinesServices>(new { Patid = invoice.PatientId, pMDocumentQuery.InvoNo });
            // The reversal uses the prefix 2403 and its own token. Otherwise the signature is
            // built exactly as for the issue case.
            var documentCode = string.Format("{0}-{1}", "2403", pMDocumentQuery.HospNo);
            var token = "<WAREHOUSE_RETURN_TOKEN>";
            var info = string.Join("", returndata.Select(t => Math.Abs(t.DefOpQty * (t.SalesPropFlag == 0 ? 1 : t.MinUnitPrice))));
            var md5SignValue = MD5.Encrypt(documentCode + info + token, MD5.MD5Length.L32);
            return new InoutBondWarehouseReversalResponse { Success = true, DefaultMessage = "success", Code = "Y", Message = "操作成功", DocumentCode = documentCode, Md5SignValue = md5SignValue };
        }

        /// <summary>
        /// 医生站自动发药保存发药信息和消退库存（此方法已在自动发药中添加过）
        /// </summary>
        /// <param name="pMDocumentQuery">发票查询参数</param>
        /// <returns>物流返回信息</returns>
        public InoutBondWarehouseResponse AutomaticMedicines2Info(PMDocumentQuery pMDocumentQuery)
        {
            // Computes the same code and signature as AutomaticMedicinesInfo. InoutBondWarehouse
            // is simply left at its default.
            var invoice = this.CreateQuery<OuInvoice>().Where(t => t.InvoNo == pMDocumentQuery.InvoNo).FirstOrDefault();
            var returndata = this.QueryEntity<PmAutomaticMedicinesServices>(new { Patid = invoice.PatientId, pMDocumentQuery.InvoNo });
            var documentCode = string.Format("{0}-{1}", "2401", pMDocumentQuery.HospNo);
            var token = "<WAREHOUSE_OUT_TOKEN>";
            var info = string.Join("", returndata.Select(t => Math.Abs(t.DefOpQty * (t.SalesPropFlag == 0 ? 1 : t.MinUnitPrice))));
            var md5SignValue = MD5.Encrypt(documentCode + info + token, MD5.MD5Length.L32);
            var inoutBondWarehouse = new InoutBondWarehouseResponse
            {
                Success = true,
                DefaultMessage = "success",
                Code = "Y",
                Message = "操作成功",
                DocumentCode = documentCode,
                Md5SignValue = md5SignValue
            };

            return inoutBondWarehouse;
        }

        /// <summary>
        /// 取消收费
        /// </summary>
        public void GetAaainst(PMOuInvoiceAgainst pmOuAgainst)
        {
            // The invoice found by number is set to Cancellation. A missing invoice makes query
            // null, and the status assignment then throws.
            var query = this.CreateQuery<OuInvoice>().Where(t => t.InvoNo == pmOuAgainst.pmInvoiceFile.InvoNo)
                  .ToList().FirstOrDefault();
            query.InvoStatus = (int)EmBillStatus.Cancellation;
            this.Save<OuInvoice>(query);

            // The helper is bound to this service and restores batch quantities through
            // ResetStore.
            var hulog = new Libraries.Common.HuStoreLogHelper(this);
            foreach (var item in pmOuAgainst.lstOuInvoiceDel)
            {
                // When a stock row is linked to the line's InvoId, its batch gets the magnitude of
                // ExeQty back. So an ExeQty of -6 or 6 both return 6.
                var store = this.CreateQuery<HuStores>().Where(t => t.LinkID == item.InvoId).ToList().FirstOrDefault();
                if (store != null)
                {
                    hulog.ResetStore(store.InBatchId, Math.Abs((double)item.ExeQty));

                    // Both sides of this test require IsExchange, so IsShared does not change the
                    // outcome.
                    if ((pmOuAgainst.IsShared && item.IsExchange) || (!pmOuAgainst.IsShared && item.IsExchange))
                    {
                        // The shared-store procedure is called twice with the same item, quantity
                        // and department. The calls differ only in warehouse 8 with store type 1
                        // versus warehouse 9 with store type 2.
                        var executeParams01 = new
                        {
                            ItemID = item.ItemId,
                            ExecQty = Math.Abs((double)item.ExeQty),
                            WarehouseID = 8,
                            StoreTypeID = 1,//收费只对基数药
                            ExecDeptID = item.SaleDeptId
                        };
                        var executeParams02 = new
                        {
                            ItemID = item.ItemId,
                            ExecQty = Math.Abs((double)item.ExeQty),
                            WarehouseID = 9,
                            StoreTypeID = 2,//收费只对非基数药
                            ExecDeptID = item.SaleDeptId
                        };
                        this.ExecuteStoredProcedure("uspRS_UpdateSharedStoreQty", executeParams01);
                        this.ExecuteStoredProcedure("uspRS_UpdateSharedStoreQty", executeParams02);
                    }
                }
                else
                {
                    // Without a linked stock row, the store logs linked to InvoId are walked
                    // instead. Each log's InBatchId must match an HuStores row, because
                    // storemodify is read without a null check.
                    var storehislog = this.CreateQuery<HuStoreLog>().Where(t => t.LinkID == item.InvoId).ToList();
                    //**根据入库日志找到对应的库存条目，若库存条目的数量小于等于退药数量**
                    foreach (var itemModify in storehislog)
                    {
                        // Trace with log StoreQty -4, ExeQty -6 and PackSize 2. Since 4 ≤ 6 the
                        // branch runs: minusqty = 6 − 4 = 2, the batch gets 4 back, the log
                        // becomes -4 + (-6/2) = -7, and ExeQty becomes -6 + 1 = -5.
                        var storemodify = this.CreateQuery<HuStores>().Where(t => t.ID == itemModify.InBatchId).ToList().FirstOrDefault();
                        if (itemModify.StoreQty * -1 <= Math.Abs((double)item.ExeQty))
                        {
                            //**日志与库存相差值**
                            var minusqty = Math.Abs((double)item.ExeQty) + itemModify.StoreQty;//数据均为负数
                                                                                               //**结存数大于库存条目，撤销日志改为负数**

                            hulog.ResetStore(storemodify.ID, itemModify.StoreQty * -1);
                            //**根据应发数量确认实发数量(实发-应发)>0为多发，存储的时候：要变成负数**
                            itemModify.StoreQty = itemModify.StoreQty + ((double)item.ExeQty / (double)item.PackSize);

                            this.Update(itemModify);
                            //**退药数量更改为和上次发药数量一致**
                            item.ExeQty = item.ExeQty + (int)(minusqty / (double)item.PackSize);
                            // ExeQty of the line is updated inside the loop, so every later log in
                            // the same loop is compared against the adjusted value.
                            this.Update(item);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 消退库存
        /// </summary>
        public void ResumeStore(Object invonoObj)
        {
            // The object is converted to text. An empty result skips the whole rollback.
            string invono = invonoObj.ToStr();
            if (!invono.IsNullOrEmpty())       //消退库存
            {
                // Only distribution rows of this invoice number that are still Effective are
                // rolled back.
                var lstdistribute = this.CreateQuery<OuDrugDistribute>().Where(t => t.InvoNo == invono && t.Status == (int)EmEffective.Effective).AsEnumerable();

                var hulog = new Libraries.Common.HuStoreLogHelper(this);
                foreach (var item in lstdistribute)
                {
                    var store = this.CreateQuery<HuStores>().Where(t => t.LinkID == item.InvoId).ToList().FirstOrDefault();
                    if (store != null)
                    {
                        // The batch gets the magnitude of ExeQty back, and the line is made
                        // Ineffective and saved, so running this again for the same invoice skips
                        // the line.
                        hulog.ResetStore(store.InBatchId, Math.Abs((double)item.ExeQty));
                        item.Status = (int)EmEffective.Ineffective;
                        this.Save(item);

                        // Only exchange lines call the shared-store procedure for both warehouses.
                        // Unlike the charge cancellation, these calls use the line's ExecDeptId.
                        if (item.IsExchange)
                        {
                            var executeParams01 = new
                            {
                                ItemID = item.ItemId,
                                ExecQty = Math.Abs((double)item.ExeQty),
                                WarehouseID = 8,
                                StoreTypeID = 1,//收费只对基数药
                                ExecDeptID = item.ExecDeptId
                            };
                            var executeParams02 = new
                            {
                                ItemID = item.ItemId,
                                ExecQty = Math.Abs((double)item.ExeQty),
                                WarehouseID = 9,
                                StoreTypeID = 2,//收费只对非基数药
                                ExecDeptID = item.ExecDeptId
                            };
                            this.ExecuteStoredProcedure("uspRS_UpdateSharedStoreQty", executeParams01);
                            this.ExecuteStoredProcedure("uspRS_UpdateSharedStoreQty", executeParams02);
                        }
                    }
                    else
                    {
                        // This follows the same log walk and arithmetic as the charge
                        // cancellation. For example, log -4, ExeQty -6 and PackSize 2 leave the
                        // log at -7 and ExeQty at -5.
                        var storehislog = this.CreateQuery<HuStoreLog>().Where(t => t.LinkID == item.InvoId).ToList();
                        //**根据入库日志找到对应的库存条目，若库存条目的数量小于等于退药数量**
                        foreach (var itemModify in storehislog)
                        {
                            var storemodify = this.CreateQuery<HuStores>().Where(t => t.ID == itemModify.InBatchId).ToList().FirstOrDefault();
                            if (itemModify.StoreQty * -1 <= Math.Abs((double)item.ExeQty))
                            {
                                //**日志与库存相差值**
                                var minusqty = Math.Abs((double)item.ExeQty) + itemModify.StoreQty;//数据均为负数
                                                                                                   //**结存数大于库存条目，撤销日志改为负数**

                                hulog.ResetStore(storemodify.ID, itemModify.StoreQty * -1);
                                //**根据应发数量确认实发数量(实发-应发)>0为多发，存储的时候：要变成负数**
                                itemModify.StoreQty = itemModify.StoreQty + ((double)item.ExeQty / (double)item.PackSize);

                                this.Update(itemModify);
                                //**退药数量更改为和上次发药数量一致**
                                item.ExeQty = item.ExeQty + (int)(minusqty / (double)item.PackSize);
                                // Unlike the charge cancellation, each adjusted line here is also
                                // made Ineffective.
                                item.Status = (int)EmEffective.Ineffective;
                                this.Update(item);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 高值耗材
        /// </summary>
        /// <param name="pMOuBill">停充高消耗材服务业务数据</param>
        /// <returns>库存Id集合</returns>
        public IEnumerable<int> StopHighUserConsumables(PMOuBill pMOuBill)
        {
            // Collects the ids of the stock rows that get stopped, one per Effective distribution
            // row of the invoice.
            var lststoreid = new List<int>();
            var pmOuInvoiceQuery = new PmOuInvoiceQuery
            {
                InvoNo = pMOuBill.pmOuInvoiceQuery.InvoNo
            };
            var lstoudrugdis = this.QueryEntity<PmOuDrugDistribute>(new { pmOuInvoiceQuery.InvoNo, Status = (int)EmEffective.Effective });
            var checkouttype = (int)EmBillStatus.Request;
            var storetype = (int)EmStorageType.CheckOut;
            foreach (var pmOuDrugDistribute in lstoudrugdis)
            {
                // The stock search passes StoreQty 0, FlagStop 0, FlagDestory 0 and the execution
                // department. Only the first result is used, and an empty result throws with the
                // item id.
                var result = this.QueryEntity<HuStoresWithInBatch>(new { pmOuDrugDistribute.ItemId, StoreQty = 0, FlagStop = 0, FlagDestory = 0, pmOuDrugDistribute.ExecDeptId }).ToList();
                if (result.Count <= 0)
                {
                    throw new Exception("没找到可用的临床物资库存d" + pmOuDrugDistribute.ItemId);
                }
                var item = result[0];
                // The log's StoreName is the invoice number re-read through InvoId. A missing
                // invoice throws here.
                string storename = this.QueryEntity<OuInvoice>(new { pmOuDrugDistribute.InvoId }).FirstOrDefault().InvoNo;

                // A zero-quantity CheckOut log in Request status is written against the chosen
                // batch. It is linked to the distribution row and priced at PurcPrice.
                var hustroelog = new HuStoreLog
                {
                    EmpId = pMOuBill.ViewLogInfo.EmpID,
                    TerminalSign = pMOuBill.ViewLogInfo.ClientIP,
                    StoreDate = DateTime.Now,
                    StoreQty = 0,
                    StorePrice = item.PurcPrice,
                    StoreTime = DateTime.Now.ToString("HH:mm:ss"),
                    HospitalID = 10001,
                    InBatchId = item.ID,
                    
                    
                    IsModify = true,
                    ItemId = item.ItemId,
                    LinkID = pmOuDrugDistribute.ID,
                    StoreName = storename,
                    TypeId = storetype,
                    ActionStatus = checkouttype,
                };
                this.Add(hustroelog);

                // SingleOrDefault throws when more than one stock row shares the id. A missing row
                // makes the next line throw.
                var newitem = this.CreateQuery<HuStores>().Where(t => t.ID == item.ID).SingleOrDefault();
                lststoreid.Add(newitem.ID);
                newitem.Dispense = newitem.DispenseName;
                newitem.FlagStop = true;
                newitem.StopDate = DateTime.Now;
                newitem.IsModify = true;
                // These seven statuses decide which logs count toward the recomputed quantity.
                var type = new[] { (int)EmBillStatus.Request, (int)EmBillStatus.SubmitStorage, (int)EmBillStatus.Storage, (int)EmBillStatus.CancellationOfEntry, (int)EmBillStatus.Cancellation, (int)EmBillStatus.WriteOff, (int)EmBillStatus.CheckIn };
                // StoreQty becomes the sum of those logs for the batch. The cast to double? gives
                // null instead of an error when there are no logs. Logs of 10, -3 and 0 give 7.
                newitem.StoreQty = this.CreateQuery<HuStoreLog>()
                    .Where(t => t.InBatchId == newitem.ID && type.Contains(t.ActionStatus))
                    .Sum(t => (double?)t.StoreQty);
                this.Update(newitem);
            }
            return lststoreid;
        }

        #region PM
        /// <summary>
        /// 优势库存计数
        /// </summary>
        /// <param name="rxId">收费病人的处方ID集合</param>
        /// <param name="storeLocId">取收费处方的执行科室ID，如果为null则取当前登录员工所在科室。为收费处方做库存扣除</param>
        /// <returns>优势库存</returns>
        public string StoreComputing(IEnumerable<int> rxId, int? storeLocId)
        {
            //取出的容器
            var storeIdArr = new List<int>();
            // Accumulates each processed detail id, plus the chosen stock row for uncharged
            // details. This text is the return value.
            var strLog = "";

            //优势库存是则以非基数药库存先出
            int StoreTypeFirst = (int)EmStorageType.No;
            // The starting preference draws from StoreType No first, then Yes. The dictionary
            // lookup below can switch it for each category.
            int StoreTypeSecond = (int)EmStorageType.Yes;
            // Starting at -1 means the first detail always triggers the category lookup, unless
            // its ApCateNo is -1.
            int CurInvestType = -1;//记录当前处方的投资类别（摘除掉手术）
            //循环每个药品的记录，扣除发药窗口(取当前登录员工所在科室 ===> 此处调用方法不传收费部门)的库存
            foreach (var recId in rxId)
            {
                strLog += recId.ToStr() + ",";

                // An id without a matching detail leaves tmp null, and reading ApCateNo then
                // throws.
                var tmp = this.CreateQuery<OuRecipeDtl>().Where(t => t.ID == recId).ToList().FirstOrDefault();

                #region 如果处方投资类别变化，切换“优势库存”
                // The lookup runs only when ApCateNo differs from the previous detail's.
                // Categories 5, 5, 7 cause two lookups. When no dictionary row is found, or Code1
                // is empty, the previous preference stays.
                if (CurInvestType != tmp.ApCateNo)
                {
                    var wareHouse = this.CreateQuery<BsDictionary>().Where(a => a.IsActive
                                                    && a.DictType == (int)EmDictionaryType.OuStoreRuleResolver
                                                    && a.Code == tmp.ApCateNo.ToStr()).FirstOrDefault();
                    if (null != wareHouse && !string.IsNullOrEmpty(wareHouse.Code1)) //如果下一个处方投资类别不为空
                    {
                        StoreTypeFirst = wareHouse.Code1.ToInt32();
                        // The second preference is the opposite of the first when the first is
                        // Yes. Otherwise it is Yes.
                        StoreTypeSecond = StoreTypeFirst == (int)EmStorageType.Yes ? (int)EmStorageType.No : (int)EmStorageType.Yes;//第二优势库存，不是基数药库存，就是非基数药库存
                    }

                    CurInvestType = tmp.ApCateNo;
                }
                #endregion

                // Details already charged are logged but deduct no stock.
                if (tmp.IsCharged == false) //只有不是按退费管理选择项目的情况
                {

                    #region 获取药品处于收费状态的库存
                    //库存 StoreTypeFirst 优先 StoreTypeSecond
                    var storeItemOrder = _db.ExSqlList<HuStores>(@" select * from HuStores where ItemId=@ItemId and StoreLocId=@StoreLocId and StoreQty>0 and FlagStop!=1 and FlagDestory!=1 and IsActive=1
                                                                    --and ValidTime > CONVERT(NVARCHAR(10),GETDATE(),121)
                                                                    order by case StoreType when @StoreTypeFirst then 0 else 1 end,
                                                                    case when ValidTime is null then '9999-12-31' else ValidTime end,StoreQty",
                        new { ItemId = tmp.ItemHIPId, StoreLocId = storeLocId.GetValueOrDefault() != 0 ? storeLocId.Value : _curLocId, StoreTypeFirst, StoreTypeSecond });
                    #endregion

                    // The first query has no expiry filter. It orders by preferred StoreType, then
                    // ValidTime with nulls last, then smallest StoreQty. The location is
                    // storeLocId when it is non-null and non-zero, otherwise _curLocId.
                    if (storeItemOrder.Count <= 0)
                    {
                        #region  第二投资类型库存
                        // The fallback query keeps only rows with ValidTime after today and orders
                        // by StoreTypeId. When it also finds nothing, an exception naming the
                        // detail id stops the loop.
                        var storeItemOrder2 = _db.ExSqlList<HuStores>(@" select * from HuStores where ItemId=@ItemId and StoreLocId=@StoreLocId and StoreQty>0 and FlagStop!=1 and FlagDestory!=1 and IsActive=1 
                                                                        and ValidTime > CONVERT(NVARCHAR(10),GETDATE(),121) 
                                                                        --order by case StoreType when @StoreTypeFirst then 0 else 1 end, 
                                                                        order by StoreTypeId,
                                                                        case when ValidTime is null then '9999-12-31' else ValidTime end,StoreQty",
                            new { ItemId = tmp.ItemHIPId, StoreLocId = storeLocId.GetValueOrDefault() != 0 ? storeLocId.Value : _curLocId, StoreTypeFirst, StoreTypeSecond });
                        if (storeItemOrder2.Count <= 0)
                        {
                            throw new Exception("没找到可用的药品库存d" + recId);
                        }
                        // The chosen stock row only appears in the log text. The procedure deducts
                        // by the detail's ItemId, Qty, ExecLocId and ApCateNo.
                        var itemb = storeItemOrder2[0];
                        var executeParams02 = new
                        {
                            temChargeItemID = tmp.ItemId,//过渡收费项目ID
                            ItemID = tmp.ItemId,
                            ExecQty = tmp.Qty,
                            ExecLocID = tmp.ExecLocId,
                            CateID = tmp.ApCateNo
                        };
                        this.ExecuteStoredProcedure("uspRS_UpdateBillingStoreQty", executeParams02);
                        strLog += "药品" + tmp.ItemId + ":目标药品项目Id=" + itemb.ID + "##发药数量:" + tmp.Qty + ",";
                        #endregion
                    }
                    else
                    {
                        var item = storeItemOrder[0];
                        var executeParams01 = new
                        {
                            temChargeItemID = tmp.ItemId,//过渡收费项目ID
                            ItemID = tmp.ItemId,
                            ExecQty = tmp.Qty,
                            ExecLocID = tmp.ExecLocId,
                            CateID = tmp.ApCateNo
                        };
                        // Both branches call the same procedure with the same parameters. They
                        // differ only in which query supplied the row named in the log.
                        this.ExecuteStoredProcedure("uspRS_UpdateBillingStoreQty", executeParams01);
                        strLog += "药品" + tmp.ItemId + ":目标药品项目=" + item.ID + "##发药数量:" + tmp.Qty + ",";
                    }
                }
            }
            // For ids 12 and 13 where both details are already charged, the result is "12,13,".
            return strLog;
        }

        #endregion
    }
}
