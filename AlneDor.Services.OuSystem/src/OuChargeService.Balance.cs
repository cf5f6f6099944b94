/*
 * Settles outpatient charges. SaveOuBalance records a payment. SaveOuBalanceRefund records a
 * settlement that voids the visit's prescriptions that are not listed on the invoice.
 * GetTjRecordAndRecipe turns physical-exam invoice lines into prescription details and exam result
 * records, adding them to caller-owned lists. Both save methods check whether the invoice number
 * is taken, update the visit's OuHosInfo, convert the item-group sums and build IntegralsTable
 * points rows, then do every write inside one action passed to Commit. They change the caller's
 * PMSaveBalanceInfo in place (invoice number, locations, RecipeItemId) and report any caught
 * exception as a ReturnValue with ErrorCode -1.
 */
using AlneDor.Framework.Common;
using AlneDor.Framework.Services;
using AlneDor.IServices.OuSystem;
using AlneDor.Model;
using AlneDor.Model.Custom;
using AlneDor.Model.Parameter;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using AlneDor.IServices.Common;
using AlneDor.EmitService;
namespace AlneDor.Services.OuSystem
{
    public partial class OuChargeService : DBServiceBase, IOuChargeService
    {
        /// <summary>
        /// 获取体检记录、体检医嘱信息
        /// </summary>
        private void GetTjRecordAndRecipe(uspHisOuPatientQry currentPatient, List<OuInvoiceDtl> lstTjOuInvoiceDtl, ref List<OuRecipeDtl> lstTjRecipeDtl, ref List<TjItemRecord> lstTjItemRecord)
        {
            // Both queries are only composed here; the join below runs them once per invoice line
            // when ToList is called.
            IQueryable<BsTjItem> iquer = DataRepository.GetQueryable<BsTjItem>();
            IQueryable<BsTjGroup> iquerG = DataRepository.GetQueryable<BsTjGroup>();
            // Each invoice line yields one OuRecipeDtl and one group-level TjItemRecord, plus one
            // child record per BsTjGroup row for the charge item; the ref lists are only appended
            // to, so the caller must pass non-null lists.
            foreach (OuInvoiceDtl detail in lstTjOuInvoiceDtl)
            {
                //通过收费项目找到体检项目
                BsItem bsItem = base.GetModelByID<BsItem>(detail.ItemId);
                // The exam item is found through the charge item's DefaultTjItemCode, while the
                // group rows on the next line are matched on the charge item's own Code.
                BsTjItem bsTjItem = base.Get<BsTjItem>(t => t.Code == bsItem.DefaultTjItemCode);
                List<BsTjGroup> lstTjGroup = base.GetList<BsTjGroup>(t => t.GroupItemCode == bsItem.Code);
                #region 根据体检项目的编码找体检项目表的组合项目编码 并且找到该组合项目所对应的单项项目加入医嘱中
                // Single exam items in the group whose GroupItemCode equals the exam item's code;
                // this list is used only to read each child's DefaultResult.
                List<BsTjItem> lstBsTjItem = (from a in iquer
                                              join b in iquerG on a.Code equals b.TjItemCode
                                              where b.GroupItemCode == bsTjItem.Code
                                              select a).ToList<BsTjItem>();
                #endregion
                // The prescription detail takes name, unit and price from BsItem, quantity and
                // discount from the invoice line, and location, doctor and patient type from the
                // current visit; it is created already marked as charged.
                lstTjRecipeDtl.Add(new OuRecipeDtl
                {
                    LsRepType = 3,
                    ItemName = bsItem.Name,
                    ItemId = detail.ItemId,
                    UnitDiagId = bsItem.UnitDiagId,
                    TestMemo = bsItem.UnitDiag,
                    PriceDiag = bsItem.PriceDiag,
                    Totality = detail.Totality,
                    DiscDiag = detail.DiscDiag,
                    GroupNum = 0,
                    Memo = detail.Memo,
                    IsDisposal = bsItem.IsDiscounts,
                    ListNum = 1,
                    IsAttach = false,
                    IsCharged = true,
                    IsIssue = false,
                    IsBack = false,
                    IsDoctorInput = true,
                    LocationId = currentPatient.RegDept,
                    DoctorId = currentPatient.DoctorId,
                    PatTypeName = currentPatient.PatTypeName,
                    IsAutoCharge = false,
                    TjLocationID = detail.TjLocationID
                });
                //添加体检记录
                TjItemRecord tTear = new TjItemRecord();
                // Group-level record: GroupItemCode and TjItemCode both hold the charge item code,
                // IsGroup is true, and the exam item's DefaultResult is the starting result.
                tTear.GroupItemCode = bsItem.Code;
                tTear.IsGroup = true;
                tTear.TjItemCode = bsItem.Code;
                tTear.TjLocationID = detail.TjLocationID;
                tTear.TjResult = bsTjItem.DefaultResult;
                tTear.ItemId = bsItem.ID;
                tTear.PatID = currentPatient.PatId;
                tTear.MzRegId = currentPatient.ID;

                lstTjItemRecord.Add(tTear);

                foreach (var tjGroup in lstTjGroup)
                {
                    // Child records copy the patient, visit, location and item IDs from the group
                    // record and link back to it through GroupItemCode.
                    TjItemRecord tjobj = new TjItemRecord();
                    tjobj.PatID = tTear.PatID;
                    tjobj.MzRegId = tTear.MzRegId;
                    tjobj.GroupItemCode = bsItem.Code;
                    tjobj.IsGroup = false;
                    tjobj.TjItemCode = tjGroup.TjItemCode;
                    tjobj.TjLocationID = tTear.TjLocationID;
                    // The default result comes from the exam item in lstBsTjItem whose code
                    // matches this group row's TjItemCode.
                    tjobj.TjResult = lstBsTjItem.Find(t => t.Code == tjGroup.TjItemCode).DefaultResult;
                    tjobj.ItemId = tTear.ItemId;
                    lstTjItemRecord.Add(tjobj);
                }
            }
        }



        /// <summary>
        /// Saves an outpatient charge. It replaces or rejects a duplicate invoice number, marks the
        /// visit as charged and builds the earning and spending points rows. It then commits the
        /// visit, invoice, payments, item sums, prescriptions from the treatment plan and points
        /// rows together. On success Returns holds the invoice number actually used.
        /// </summary>
        public ReturnValue SaveOuBalance(PMSaveBalanceInfo BalanceInfo)
        {
            ReturnValue rv = new ReturnValue();
            try
            {
                // If any invoice already has this InvoNo, IsSetInvoiceNum decides the outcome:
                // only the exact string "false" lets a new sequence number replace it, and any
                // other value returns the error before anything is written.
                List<OuInvoice> lstOuinvoice = base.GetList<OuInvoice>(t => t.InvoNo == BalanceInfo.ouinvoice.InvoNo);
                if (lstOuinvoice != null && lstOuinvoice.Count > 0)
                {
                    //增加收费管理中是否允许改变发票号
                    if (Utils.GetSystemSetting("IsSetInvoiceNum") == "false")
                    {
                        BalanceInfo.ouinvoice.InvoNo = ServiceTaker.GetService<ICommonServices>().GenernateSequenceNo(((int)AlneDor.Model.SysSequenceEnum.InvoiceId).ToString(), "").ToString();
                    }
                    else
                    {
                        rv.ErrorCode = -1;
                        rv.ErrorMsg = "发票号已经存在！";
                        return rv;
                    }
                }
                // Server time, not the client clock, stamps the points rows and fills a
                // pre-registration's missing RegTime.
                DateTime dt = base.GetServerTime();
                // The treatment plan is built from the invoice lines before their LocationId may
                // be changed below, and is used inside the transaction to create new
                // prescriptions.
                PMTreatmentPlan pmTreatmentPlan = GetSavePMTreatmentPlan(BalanceInfo.currentPatient, 0, BalanceInfo.lstOuInvoiceDtl);
                // The visit is loaded by the current patient's ID and flagged here, but it is only
                // written inside the transaction.
                OuHosInfo ouhos = base.GetModelByID<OuHosInfo>(BalanceInfo.currentPatient.ID);
                ouhos.IsCharge = true;
                ouhos.IsModify = true;
                // A visit without a diagnosing department takes the caller's LocationId, and every
                // invoice line is moved to that department too.
                if (ouhos.DiagnDept == 0)
                {
                    ouhos.DiagnDept = BalanceInfo.LocationId;
                    BalanceInfo.lstOuInvoiceDtl.ForEach(t =>
                    {
                        t.LocationId = BalanceInfo.LocationId;
                    });
                }
                if (ouhos.IsPreReg)
                {
                    // A pre-registered visit with no registration time gets one on today's server
                    // date. TimeBegin "08:30" gives 510 minutes, so RegTime becomes 08:30 today.
                    // An empty TimeBegin gives midnight, and an unparsable one throws and ends up
                    // in the catch. PRERegTime is set to the same value.
                    if (ouhos.RegTime == System.DateTime.MinValue)
                    {
                        if (!string.IsNullOrWhiteSpace(ouhos.TimeBegin))
                        {
                            ouhos.RegTime = dt.Date.AddMinutes(TimeSpan.Parse(ouhos.TimeBegin).TotalMinutes);
                        }
                        else
                        {
                            ouhos.RegTime = dt.Date;
                        }
                        ouhos.PRERegTime = ouhos.RegTime;
                    }
                }

                // The caller's item-group sum rows are mapped into OuInvoiceInvItemSum entities,
                // which are saved with the invoice.
                var tmp = new EmitService.EmitService().ConvertTo<uspOuInvoiceInvItemGoupSumQry, OuInvoiceInvItemSum>(BalanceInfo.lstAssortmentSum);

                // An invoice without a location falls back to the visit's department, which may
                // itself have just been filled from LocationId.
                if (BalanceInfo.ouinvoice.LocationId == 0)
                {
                    BalanceInfo.ouinvoice.LocationId = ouhos.DiagnDept;
                }
                var tempvip = BalanceInfo.lstOuInvoicePay.FindAll(t => t.Code == "F").Sum(t => t.Amount);
                double liuNoBt = 0;
                // A missing or non-numeric PercentagePoints setting leaves the ratio at 0, and
                // then no earning row is added.
                double.TryParse(Utils.GetSystemSetting("PercentagePoints"), out liuNoBt);
                //取得充值积分
                double getRecharge = GetRechargeIntegral(BalanceInfo.ouinvoice.PatId);

                // Collects the points rows; the list is saved as the last step of the transaction.
                List<IntegralsTable> lstScore = new List<IntegralsTable>();

                // Created even when no earning row is added, because the spending row below reads
                // its Integral.
                IntegralsTable itintegralt = new IntegralsTable();
                if (liuNoBt > 0)
                {
                    //计算比例收费积分
                    if (liuNoBt == 0) itintegralt.Integral = 0;
                    else
                    {
                        // Points are earned on the amount paid minus the part paid with points.
                        // AmountPay 200, VipScoreToMoney 20 and a ratio of 10 give 18 points, and
                        // TotalIntegral is then 18 plus the recharge points.
                        itintegralt.Integral = ((BalanceInfo.ouinvoice.AmountPay - BalanceInfo.VipScoreToMoney) / liuNoBt);
                    }
                    itintegralt.PatID = BalanceInfo.ouinvoice.PatId;
                    itintegralt.OperId = BalanceInfo.ouinvoice.OperId;
                    itintegralt.OperTime = dt;
                    itintegralt.LsState = 1;
                    itintegralt.OutIntegral = 0;
                    itintegralt.TotalIntegral = itintegralt.Integral + getRecharge;
                    itintegralt.Memo = string.Format("收费产生记录，比例为：{0}", liuNoBt);
                    itintegralt.IsModify = true;
                    lstScore.Add(itintegralt);
                }

                //出院计算积分
                if (BalanceInfo.VipScoreToMoney > 0)
                {
                    double bfB = 0;
                    // costInt is the number of points spent: VipScoreToMoney 20 with a
                    // ScoreToMoney ratio of 0.5 costs 40 points.
                    double.TryParse(Utils.GetSystemSetting("ScoreToMoney"), out bfB);
                    //磁卡计算费用
                    double costInt = BalanceInfo.VipScoreToMoney / bfB;
                    //写入积分消耗

                    IntegralsTable ITablet = new IntegralsTable();
                    ITablet.Integral = 0;//写0 避免出现F07问题
                    ITablet.PatID = BalanceInfo.ouinvoice.PatId;
                    ITablet.OperId = BalanceInfo.ouinvoice.OperId;
                    ITablet.OperTime = dt;
                    ITablet.LsState = 2;
                    //写入磁卡记录 
                    ITablet.OutIntegral = costInt;
                    // The running total takes the spent points from the recharge points and adds
                    // this charge's earned points: recharge 100, cost 40 and 18 earned give 78. No
                    // lower bound is applied here.
                    ITablet.TotalIntegral = getRecharge - costInt + itintegralt.Integral;
                    ITablet.IsModify = true;
                    ITablet.Memo = string.Format("收费消耗记录，比例为：{0}", bfB);
                    lstScore.Add(ITablet);

                }


                // Every database write of the charge happens in this action, which Commit runs
                // below; the steps above only read and prepare values.
                Action actTransaction = () =>
                {
                    //一、写挂号信息表
                    //这样做的原因是怕会员转自费的时候 就诊信息表（B_OU_HosInfo）没有记录，导致额外的错误
                    base.Save<OuHosInfo>(t => t.ID == ouhos.ID, ouhos);

                    //二、写发票表 BalanceState = 退费没用到
                    if (Utils.GetSystemSetting("IsSetInvoiceNum") == "false")
                    {
                        // With IsSetInvoiceNum "false", InvoiceId always comes from the sequence,
                        // whether or not the InvoNo was a duplicate.
                        BalanceInfo.ouinvoice.InvoiceId = ServiceTaker.GetService<ICommonServices>().GenernateSequenceNo(((int)AlneDor.Model.SysSequenceEnum.InvoiceId).ToString(), "").ToString();
                    }
                    // The invoice is saved before the payment and sum rows, because both then copy
                    // BalanceInfo.ouinvoice.ID into their InvoId.
                    base.Save<OuInvoice>(BalanceInfo.ouinvoice);
                    //三、写发票明细表
                    //UI端完成

                    //五、收费发票支付方式表
                    BalanceInfo.lstOuInvoicePay.ForEach(t => t.InvoId = BalanceInfo.ouinvoice.ID);
                    base.Save<OuInvoicePay>(BalanceInfo.lstOuInvoicePay);

                    //七、写收费项目汇总信息表
                    tmp.ForEach(t => t.InvoId = BalanceInfo.ouinvoice.ID);
                    base.Save<OuInvoiceInvItemSum>(tmp);

                    //新增的费用 写住院处理明细表以及 处方、处方明细表
                    PMSaveBalanceInfo SaveNewInfo = (PMSaveBalanceInfo)BalanceInfo.Clone(); ;
                    // The clone is given the plan built before the transaction; the caller's own
                    // treatmentPlan is not used on this path.
                    SaveNewInfo.treatmentPlan = pmTreatmentPlan;
                    if (SaveNewInfo.treatmentPlan.Count > 0)
                    {
                        // BSForeachRecipeDtlRefund turns the plan into new prescription headers
                        // and details for the current patient and operator, returned through the
                        // out parameters.
                        List<OuRecipe> initOurecipe = new List<OuRecipe>();
                        List<OuRecipeDtl> initOurecipeDtl = new List<OuRecipeDtl>();
                        //获取当前的诊疗计划信息
                         BsRefundService.BSForeachRecipeDtlRefund(
                                SaveNewInfo.treatmentPlan, SaveNewInfo.currentPatient,
                                SaveNewInfo.ouinvoice.OperId,
                               out initOurecipe,
                                out initOurecipeDtl
                            );
                         if (initOurecipe != null && initOurecipe.Count > 0)
                         {
                             // The visit's prescriptions are read before the new ones are saved,
                             // so the filters below hold only IDs that existed beforehand.
                             List<OuRecipe> lstOuRec = base.GetList<OuRecipe>(t => t.MzRegId == SaveNewInfo.currentPatient.ID);
                             //SaveNewInfo.lstOuInvoiceDtl会添加所有挂号费的记录所以另外处理
                             int recipeItemId = 0;
                             if (initOurecipeDtl.Count > 0)
                             {
                                 // RecipeItemId is the ID of the first new detail whose ItemId
                                 // equals BalanceInfo.ouhos.ItemId, or 0 when none matches; every
                                 // invoice line gets this same value.
                                 recipeItemId = initOurecipeDtl.Where(t => t.ItemId == SaveNewInfo.ouhos.ItemId).Select(t => t.ID).FirstOrDefault();
                             }
                             SaveNewInfo.lstOuInvoiceDtl.ForEach(t =>
                             {
                                 t.RecipeItemId = recipeItemId;
                             });
                             // The first new prescription is saved on its own. The list is then
                             // saved under a filter on the visit's earlier prescription IDs, and
                             // the same list is also written as OuRecipeIssue with that filter.
                             base.Save<OuRecipe>(initOurecipe[0]);
                             base.Save<OuRecipe>(t => lstOuRec.Select(i => i.ID).Contains(t.ID), initOurecipe);
                             base.Save<OuRecipeIssue>(t => lstOuRec.Select(i => i.ID).Contains(t.ID), initOurecipe);
                             // The hospital fee service is loaded by name and cast with as. The
                             // new prescription details go to SaveNewBlOpItems, with the two other
                             // item arguments passed as null.
                             IInBasicFeeHospital IBFee = DispensingSrv.Load("IInBasicFeeHospital") as IInBasicFeeHospital;
                             IBFee.SaveNewBlOpItems(SaveNewInfo.currentPatient, SaveNewInfo.ouinvoice.OperId
                                , null, null, initOurecipeDtl);
                         }
                    }

                    //计算积分
                    //这句话放较后 为了同事读取数据 防止自动提交的时候把数据读混了
                    base.Save<IntegralsTable>(lstScore);

                };

                // If the action throws, the catch below turns the exception into the error result.
                base.Commit(actTransaction);

                rv.ErrorCode = 0;
                // This is the InvoNo actually saved, which differs from the one sent in when a
                // duplicate was replaced.
                rv.Returns = BalanceInfo.ouinvoice.InvoNo;
            }
            catch (Exception ex)
            {
                rv.ErrorCode = -1;
                rv.ErrorMsg = ex.Message;
            }
            return rv;
        }






        /// <summary>
        /// Saves a refund settlement. It voids the visit's prescriptions and every detail not
        /// referenced by the invoice lines, and handles the invoice number and visit as
        /// SaveOuBalance does. It adds only a points-spending row. Inside one Commit it also
        /// creates prescriptions from the caller's treatment plan and inserts a change record.
        /// </summary>
        public ReturnValue SaveOuBalanceRefund(PMSaveBalanceInfo BalanceInfo)
        {
            ReturnValue rv = new ReturnValue();
            try
            {
                // Same duplicate-InvoNo rule as SaveOuBalance: only IsSetInvoiceNum "false" allows
                // a fresh number.
                List<OuInvoice> lstOuInvoice = base.GetList<OuInvoice>(t => t.InvoNo == BalanceInfo.ouinvoice.InvoNo );
                if (lstOuInvoice != null && lstOuInvoice.Count > 0)
                {
                    //增加收费管理中是否允许改变发票号
                    if (Utils.GetSystemSetting("IsSetInvoiceNum") == "false")
                    {
                        BalanceInfo.ouinvoice.InvoNo = ServiceTaker.GetService<ICommonServices>().GenernateSequenceNo(((int)AlneDor.Model.SysSequenceEnum.InvoiceId).ToString(), "").ToString();
                    }
                    else
                    {
                        rv.ErrorCode = -1;
                        rv.ErrorMsg = "发票号已经存在！";
                        return rv;
                    }
                }
                DateTime dt = base.GetServerTime();
                List<OuRecipe> lstOurecipe = new List<OuRecipe>();

                List<OuRecipeDtl> lstOurecipeDtl = new List<OuRecipeDtl>();
                // Voiding runs only when invoice lines exist; with none, both lists stay empty and
                // their saves inside the transaction are skipped.
                if (BalanceInfo.lstOuInvoiceDtl.Count > 0)
                {
                    lstOurecipe = base.GetList<OuRecipe>(t => t.MzRegId == BalanceInfo.currentPatient.ID);
                    // Every prescription of this visit is marked void, and their details are
                    // loaded through the prescription IDs.
                    lstOurecipe.ForEach(t => t.IsVoid = true);
                    int[] strarr = lstOurecipe.Select(t => t.ID).ToArray();
                    lstOurecipeDtl = base.GetList<OuRecipeDtl>(t => strarr.Contains(t.RecipeId));

                    int[] arrRecidtlid = BalanceInfo.lstOuInvoiceDtl.Select(t => t.RecipeItemId).ToArray();
                    // Details referenced by an invoice line's RecipeItemId are dropped from the
                    // list and so stay as they are; the rest are voided. With details 11, 12 and
                    // 13 and invoice lines pointing at 12, only 11 and 13 are marked void.
                    lstOurecipeDtl = lstOurecipeDtl.Where(t => !arrRecidtlid.Contains(t.ID)).ToList();
                    lstOurecipeDtl.ForEach(t =>
                    {
                        t.IsVoid = true;
                    });

                }
                // Visit handling matches SaveOuBalance: charged flag, fallback department and
                // pre-registration time.
                OuHosInfo ouhos = base.GetModelByID<OuHosInfo>(BalanceInfo.currentPatient.ID);
                ouhos.IsCharge = true;
                ouhos.IsModify = true;
                if (ouhos.DiagnDept == 0)
                {
                    ouhos.DiagnDept = BalanceInfo.LocationId;
                    BalanceInfo.lstOuInvoiceDtl.ForEach(t =>
                    {
                        t.LocationId = BalanceInfo.LocationId;
                    });
                }
                if (ouhos.IsPreReg)
                {
                    if (ouhos.RegTime == System.DateTime.MinValue)
                    {
                        if (!string.IsNullOrWhiteSpace(ouhos.TimeBegin))
                        {
                            ouhos.RegTime = dt.Date.AddMinutes(TimeSpan.Parse(ouhos.TimeBegin).TotalMinutes);
                        }
                        else
                        {
                            ouhos.RegTime = dt.Date;
                        }
                        ouhos.PRERegTime = ouhos.RegTime;
                    }
                }

                var tmp = new EmitService.EmitService().ConvertTo<uspOuInvoiceInvItemGoupSumQry, OuInvoiceInvItemSum>(BalanceInfo.lstAssortmentSum);

                if (BalanceInfo.ouinvoice.LocationId == 0)
                {
                    BalanceInfo.ouinvoice.LocationId = ouhos.DiagnDept;
                }

                var tempvip = BalanceInfo.lstOuInvoicePay.FindAll(t => t.Code == "F").Sum(t => t.Amount);
                double liuNoBt = 0;
                double.TryParse(Utils.GetSystemSetting("PercentagePoints"), out liuNoBt);
                //取得充值积分
                double getRecharge = GetRechargeIntegral(BalanceInfo.ouinvoice.PatId);

                // No earning row is built on this path, so lstScore holds at most the spending
                // row.
                List<IntegralsTable> lstScore = new List<IntegralsTable>();


                //出院计算积分
                if (BalanceInfo.VipScoreToMoney > 0)
                {
                    double bfB = 0;
                    double.TryParse(Utils.GetSystemSetting("ScoreToMoney"), out bfB);
                    //磁卡计算费用
                    double costInt = BalanceInfo.VipScoreToMoney / bfB;
                    //写入积分消耗
                    IntegralsTable ITablet = new IntegralsTable();
                    ITablet.Integral = 0;//写0 避免出现F07问题
                    ITablet.PatID = BalanceInfo.ouinvoice.PatId;
                    ITablet.OperId = BalanceInfo.ouinvoice.OperId;
                    ITablet.OperTime = dt;
                    ITablet.LsState = 2;
                    //写入磁卡记录 
                    ITablet.OutIntegral = costInt;
                    // Earned points are not added here, and the total is floored at 0: recharge 30
                    // and cost 40 give 0, while recharge 100 and cost 40 give 60.
                    ITablet.TotalIntegral = getRecharge < costInt ? 0 : getRecharge - costInt;
                    ITablet.IsModify = true;
                    ITablet.Memo = string.Format("收费消耗记录，比例为：{0}", bfB);
                    lstScore.Add(ITablet);

                }
                Action actTransaction = () =>
                {
                    //一、写挂号信息表
                    //这样做的原因是怕会员转自费的时候 就诊信息表（B_OU_HosInfo）没有记录，导致额外的错误
                    base.Save<OuHosInfo>(t => t.ID == ouhos.ID, ouhos);
                    //二、发票表 BalanceState = 退费 
                    if (Utils.GetSystemSetting("IsSetInvoiceNum") == "false")
                    {
                        BalanceInfo.ouinvoice.InvoiceId = ServiceTaker.GetService<ICommonServices>().GenernateSequenceNo(((int)AlneDor.Model.SysSequenceEnum.InvoiceId).ToString(), "").ToString();
                    }
                    // Payment and sum rows are saved as passed in; their InvoId is not set from
                    // this invoice on this path.
                    base.Save<OuInvoice>(BalanceInfo.ouinvoice);

                    //三、写发票明细表
                    //UI端完成

                    //五、收费发票支付方式表
                    base.Save<OuInvoicePay>(BalanceInfo.lstOuInvoicePay);

                    //七、写收费项目汇总信息表
                    base.Save<OuInvoiceInvItemSum>(tmp);

                    //收费完成后更改处方的状态和发放的状态
                    if (lstOurecipe.Count > 0)
                    {
                        // The voided prescriptions and details prepared before the transaction are
                        // written here, before any new ones from the plan are added.
                        base.Save<OuRecipe>(lstOurecipe);
                    }


                    //处方明细处理
                    if (lstOurecipeDtl.Count > 0)
                    {
                        base.Save<OuRecipeDtl>(lstOurecipeDtl);
                    }

                    // The caller's treatmentPlan drives the new prescriptions here. The steps
                    // match the charge path, and RecipeItemId is written straight into
                    // BalanceInfo's invoice lines.
                    if (BalanceInfo.treatmentPlan.Count > 0)
                    {
                        List<OuRecipe> initOurecipe = new List<OuRecipe>();
                        List<OuRecipeDtl> initOurecipeDtl = new List<OuRecipeDtl>();
                        //获取当前的诊疗计划信息
                        BsRefundService.BSForeachRecipeDtlRefund(
                                BalanceInfo.treatmentPlan, BalanceInfo.currentPatient,
                                BalanceInfo.ouinvoice.OperId,
                               out initOurecipe,
                                out initOurecipeDtl
                            );
                        if (initOurecipe != null && initOurecipe.Count > 0)
                        {
                            List<OuRecipe> lstOuRec = base.GetList<OuRecipe>(t => t.MzRegId == BalanceInfo.currentPatient.ID);
                            int recipeItemId = 0;
                            if (initOurecipeDtl.Count > 0)
                            {
                                recipeItemId = initOurecipeDtl.Where(t => t.ItemId == BalanceInfo.ouhos.ItemId).Select(t => t.ID).FirstOrDefault();
                            }
                            BalanceInfo.lstOuInvoiceDtl.ForEach(t =>
                            {
                                t.RecipeItemId = recipeItemId;
                            });

                            base.Save<OuRecipe>(initOurecipe[0]);
                            base.Save<OuRecipe>(t => lstOuRec.Select(i => i.ID).Contains(t.ID), initOurecipe);
                            base.Save<OuRecipeIssue>(t => lstOuRec.Select(i => i.ID).Contains(t.ID), initOurecipe);
                            IInBasicFeeHospital IBFee = DispensingSrv.Load("IInBasicFeeHospital") as IInBasicFeeHospital;
                            IBFee.SaveNewBlOpItems(BalanceInfo.currentPatient, BalanceInfo.ouinvoice.OperId
                                , null, null, initOurecipeDtl);

                        }

                    }

                    //计算积分
                    //这句话放较后 为了同事读取数据 防止自动提交的时候把数据读混了
                    base.Save<IntegralsTable>(lstScore);

                    //增加修改记录（B_CHANGE_RECORD）
                    string exsql_upadte = @"  INSERT B_CHANGE_RECORD 
                                          (ID,
                                           RecType,
                                           RecOldData,
                                           RecNewData,
                                           Memo,
                                           LsState)
                                          (select  B_CHANGE_RECORD_create_seq.Nextval, -- 修改类型(1:医保就诊、2:医保发票、3:门诊挂号记录、4:门诊收费记录、5:门诊划价处方表、6:体检登记表、7:体检组合申请表、8:体检检验申请表、9:体检结果记录表、10:体检结值对照表、11:住院病人诊断表、12:住院处理明细表、13:门诊发放处方记录表、14:病理申请单)
                                              4,
                                              ID,
                                              OperTime,
                                              (select inv.OperTime from B_OU_INVOICE inv where  inv.InvoNo = {0} and (inv.ReturnTime is null or  inv.BalanceState = 1) and rownum=1),
                                              '退费',
                                              LsState
                                      from B_OU_INVOICE where InvoNo = {1}   and BalanceState != 1 and rownum=1) ";
                                                     
                    
                    // Takes one invoice number of this patient with LsState 2 (rownum = 1 keeps
                    // whichever row Oracle returns first).
                    string reinvoino = base.CreateSqlQuery("select InvoNo from B_OU_INVOICE where LsState = 2 and PatID = " + BalanceInfo.ouinvoice.PatId + " and rownum = 1 ")
                        .UniqueResult<string>();


                    // The current InvoNo fills {0} and reinvoino fills {1}. The insert selects
                    // from the B_OU_INVOICE row matching {1} whose BalanceState is not 1, so when
                    // no such row exists no change record is added.
                    OracleDBSplitHelper.Instance.ExecuteNonQuery(exsql_upadte, BalanceInfo.ouinvoice.InvoNo,reinvoino);

                };

                // The voids, new prescriptions, points row and change record all run in this one
                // committed action, and a thrown exception becomes ErrorCode -1.
                base.Commit(actTransaction);

                rv.ErrorCode = 0;
                rv.Returns = BalanceInfo.ouinvoice.InvoNo;
            }
            catch (Exception ex)
            {
                rv.ErrorCode = -1;
                rv.ErrorMsg = ex.Message;
            }
            return rv;
        }

    }
}
