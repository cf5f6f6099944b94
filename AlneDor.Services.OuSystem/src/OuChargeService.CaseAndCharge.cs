/*
 * Saves dental case records with their images or child sections, looks up a patient's latest
 * outpatient invoice, and posts an outpatient charge. Each save builds an Action of model inserts,
 * updates and deletes and runs it through Commit. An exception from the save becomes a ReturnValue
 * with ErrorCode -1 and the message; success gives ErrorCode 0 and the saved main row's ID.
 * SaveCharge prepares the recipes, recipe details, dispensing rows, exam records and the
 * registration before the action. Inside the action it writes the invoice first, so that its ID
 * can be stamped on the lines, payments, item sums and dispensing rows. PayByMemberCard is the
 * last step of that action and throws when the balance deduction fails, so the whole charge
 * reports failure.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AlneDor.IServices.OuSystem;
using AlneDor.Framework.Services;
using AlneDor.IServices.Common;
using AlneDor.EmitService;
using AlneDor.Model;
using AlneDor.Model.Parameter;
using AlneDor.Model.Custom;
using AlneDor.Utilities;
using AlneDor.IBusiness.OuSystem;

namespace AlneDor.Services.OuSystem
{
    /// <summary>
    /// 业务名称：门诊充值
    /// 业务描述：实现门诊充值相关服务操作接口
    /// </summary>
    public partial class OuChargeService : DBServiceBase, IOuChargeService
    {

        /// <summary>
        /// 保存牙科病例
        /// </summary>
        /// <param name="toothCaseHistoryInfo"></param>
        /// <param name="lstToothImage"></param>
        /// <returns></returns>
        public ReturnValue SaveToothCase(bool isAdd, ToothCaseHistory toothCaseHistoryInfo, List<ToothImage> lstToothImage, FollowPatient followPlan, bool IsfollowPlan, OuHosInfo hosinfo)
        {
            // Both branches fill this one result: ErrorCode 0 with the case ID after Commit
            // returns, or ErrorCode -1 with the exception message.
            ReturnValue resultValue = new ReturnValue();
            // isAdd chooses between two paths: inserting a new case with all the given images, or
            // updating the case and letting each image's flags decide whether it is inserted,
            // deleted or updated.
            if (isAdd)
            {
                Action action = () =>
                {
                    // The case is inserted before its images because each image reads the case's
                    // ID as its CaseID, so the ID has to be set by the time the loop runs.
                    AddModel(toothCaseHistoryInfo);
                    // A null image list only skips the images; the case and registration writes
                    // still happen.
                    if (lstToothImage != null)
                    {
                        lstToothImage.ForEach(t =>
                        {
                            t.CaseID = (toothCaseHistoryInfo ?? new ToothCaseHistory()).ID;
                            AddModel(t);
                        });
                    }
                    if (hosinfo != null)
                    {
                        // The registration row is flagged as modified and then written in the same
                        // action as the case.
                        hosinfo.IsModify = true;
                        UpdateModel(hosinfo);
                    }
                };
                try
                {
                    // Commit runs the whole action; an exception from any model call lands in the
                    // catch below, and no ID is returned.
                    Commit(action);
                    resultValue.ErrorCode = 0;
                    resultValue.Returns = toothCaseHistoryInfo.ID;
                    return resultValue;
                }
                catch (Exception exception)
                {
                    resultValue.ErrorCode = -1;
                    resultValue.ErrorMsg = exception.Message;
                    return resultValue;
                }
            }
            else
            {
                Action action = () =>
                {
                    UpdateModel(toothCaseHistoryInfo);

                    //图片的增删改
                    if ((lstToothImage != null) && (lstToothImage.Count > 0))
                    {
                        // The caller's list is kept in toothImageTemp, and the captured local is
                        // rebound to a fresh list that collects only the images inserted here;
                        // only the local reference changes, not the caller's list object.
                        List<ToothImage> toothImageTemp = lstToothImage;
                        lstToothImage = new List<ToothImage>();
                        toothImageTemp.ForEach(t =>
                        {
                            // A negative ID is reset to 0 on every image before its flags are
                            // read, whichever branch it then takes.
                            if (t.ID < 0)
                            {
                                t.ID = 0;
                            }
                            // Flags are tested in the order IsNew, IsDelete, IsModify, so an image
                            // flagged both new and deleted is inserted; an image with none of
                            // these flags is left alone.
                            if (t.IsNew)
                            {
                                t.CaseID = (toothCaseHistoryInfo ?? new ToothCaseHistory()).ID;
                                AddModel(t);
                                // IsNew is cleared after the insert, so the same object no longer
                                // reads as new.
                                t.IsNew = false;
                                lstToothImage.Add(t);
                            }
                            else if (t.IsDelete)
                            {
                                DeleteModel(t);
                            }
                            else if (t.IsModify)
                            {
                                UpdateModel(t);
                            }
                        });
                    }
                    // The registration row is updated in the same action as the case and its
                    // images.
                    if (hosinfo != null)
                    {
                        UpdateModel(hosinfo);
                    }
                };
                try
                {
                    Commit(action);
                    resultValue.ErrorCode = 0;
                    resultValue.Returns = toothCaseHistoryInfo.ID;
                    return resultValue;
                }
                catch (Exception exception)
                {
                    resultValue.ErrorCode = -1;
                    resultValue.ErrorMsg = exception.Message;
                    return resultValue;
                }
            }
        }
        /// <summary>
        /// 保存牙科病例
        /// </summary>
        /// <param name="parameter"></param>
        /// <returns></returns>
        public ReturnValue SaveToothCase(PMSaveRecordInfo parameter)
        {
            // Both branches return ErrorCode 0 with MainToothEmr.ID after Commit, or ErrorCode -1
            // with the exception message.
            ReturnValue resultValue = new ReturnValue();
            // OperTime takes the server clock before either branch writes the main record.
            parameter.RecordInfo.MainToothEmr.OperTime = GetServerTime();
            List<ToothCheck> tmpChildToothCheck = parameter.RecordInfo.ChildToothCheck.ToList();
            List<ToothXRay> tmpChildToothXRay = parameter.RecordInfo.ChildToothXRay.ToList();
            List<ToothDiagnose> tmpChildToothDiagnose = parameter.RecordInfo.ChildToothDiagnose.ToList();
            List<ToothCoures> tmpChildToothCoures = parameter.RecordInfo.ChildToothCoures.ToList();
            List<ToothTreatmentPlan> tmpChildToothTreatmentPlan = parameter.RecordInfo.ChildToothTreatmentPlan.ToList();
            // The patient is loaded by the record's PatID and receives the record's PersonHistory,
            // so saving the record also rewrites the patient's personal history. This load and
            // copy run before any try block, so an exception here reaches the caller instead of a
            // ReturnValue.
            BsPatient tmppatient = GetModelByID<BsPatient>(parameter.RecordInfo.MainToothEmr.PatID);
            tmppatient.PersonHistory = parameter.RecordInfo.MainToothEmr.PersonHistory;
            tmppatient.IsModify = true;
            List<FollowPatient> tmp = new List<FollowPatient>();
            // fpPatient is a deep copy of the follow plan. The new-record branch inserts this
            // copy, while the existing-record branch updates parameter.FollowPlan itself.
            FollowPatient fpPatient = (parameter.FollowPlan.DeepClone() as FollowPatient);
            // With a follow plan, the copy becomes an automatically created dentistry follow-up
            // with ID 0, so that it is inserted as a fresh row.
            if (parameter.IsFollowPlan)
            {
                fpPatient.FollowType = (short)FollowPatientType.Dentistry;
                fpPatient.IsAutoCreate = true;
                fpPatient.ID = 0;
                parameter.FollowPlan.IsModify = true;
                tmp.Add(parameter.FollowPlan);
            }
            // A positive main record ID means the record already exists and is updated. Otherwise,
            // for example with ID 0, the record and all its child sections are inserted.
            if (parameter.RecordInfo.MainToothEmr.ID > 0)
            {
                try
                {
                    Action action = () =>
                    {
                        // Before any update, every child section row and the main row is passed to
                        // ModifyRecordInLog with its table name and ID, attributed to the record's
                        // ModifierID.
                        ModifyRecordInLog(
                            parameter.RecordInfo.ChildToothCheck.Select(
                                t => new ModifyInLogObjectInfo(WelnoDorTableDefine.OU_TOOTH_CHECK, t.ID)).ToList(),
                            parameter.RecordInfo.MainToothEmr.ModifierID);
                        ModifyRecordInLog(
                            parameter.RecordInfo.ChildToothXRay.Select(
                                t => new ModifyInLogObjectInfo(WelnoDorTableDefine.OU_TOOTH_XRAY, t.ID)).ToList(),
                            parameter.RecordInfo.MainToothEmr.ModifierID);
                        ModifyRecordInLog(
                            parameter.RecordInfo.ChildToothDiagnose.Select(
                                t => new ModifyInLogObjectInfo(WelnoDorTableDefine.OU_TOOTH_DIAGNOSE, t.ID)).ToList(),
                            parameter.RecordInfo.MainToothEmr.ModifierID);
                        ModifyRecordInLog(
                            parameter.RecordInfo.ChildToothCoures.Select(
                                t => new ModifyInLogObjectInfo(WelnoDorTableDefine.OU_TOOTH_COURES, t.ID)).ToList(),
                            parameter.RecordInfo.MainToothEmr.ModifierID);
                        ModifyRecordInLog(
                            parameter.RecordInfo.ChildToothTreatmentPlan.Select(
                                t => new ModifyInLogObjectInfo(WelnoDorTableDefine.OU_TOOTH_TREATMENTPLAN, t.ID)).ToList(),
                            parameter.RecordInfo.MainToothEmr.ModifierID);
                        ModifyRecordInLog(
                            parameter.RecordInfo.ChildToothMedicalRecords.Select(
                                t => new ModifyInLogObjectInfo(WelnoDorTableDefine.OU_TOOTH_MEDICALRECORDS, t.ID)).ToList(),
                            parameter.RecordInfo.MainToothEmr.ModifierID);
                        ModifyRecordInLog(
                            new List<ModifyInLogObjectInfo>{
                                new ModifyInLogObjectInfo(WelnoDorTableDefine.OU_OUTPATIENTEMR_MAIN,parameter.RecordInfo.MainToothEmr.ID)
                            },
                            parameter.RecordInfo.MainToothEmr.ModifierID);


                        // The updates follow the logging in the same action: children first, then
                        // the main record, then the patient loaded above.
                        parameter.RecordInfo.ChildToothCheck.ForEach(t => UpdateModel(t));
                        parameter.RecordInfo.ChildToothXRay.ForEach(t => UpdateModel(t));
                        parameter.RecordInfo.ChildToothDiagnose.ForEach(t => UpdateModel(t));
                        parameter.RecordInfo.ChildToothCoures.ForEach(t => UpdateModel(t));
                        parameter.RecordInfo.ChildToothTreatmentPlan.ForEach(t => UpdateModel(t));
                        parameter.RecordInfo.ChildToothMedicalRecords.ForEach(t => UpdateModel(t));
                        UpdateModel(parameter.RecordInfo.MainToothEmr);
                        UpdateModel(tmppatient);
                        if (parameter.IsFollowPlan)
                        {
                            // The caller's follow plan object, flagged modified above, is the one
                            // updated here, not the copy.
                            UpdateModel(parameter.FollowPlan);
                        }
                        // The location row is handled by its own flags, each checked on its own.
                        // Insert needs IsNew, a positive LocationId and a non-blank
                        // LocationDescribe; update needs IsModify and a non-blank
                        // LocationDescribe; delete needs only IsDelete.
                        if (parameter.lstRecordLocation.IsNew && parameter.lstRecordLocation.LocationId > 0 && !string.IsNullOrWhiteSpace(parameter.lstRecordLocation.LocationDescribe))
                        {
                            AddModel(parameter.lstRecordLocation);
                        }
                        if (parameter.lstRecordLocation.IsModify && !string.IsNullOrWhiteSpace(parameter.lstRecordLocation.LocationDescribe))
                        {
                            UpdateModel(parameter.lstRecordLocation);
                        }
                        if (parameter.lstRecordLocation.IsDelete)
                        {
                            DeleteModel(parameter.lstRecordLocation);
                        }
                        // An EMRStatus of 1 finishes the record: EmrStatus becomes 2, IsTemp false
                        // and IsFinish true, and the main row is written a second time within the
                        // same action.
                        if (parameter.RecordInfo.MainToothEmr.EMRStatus == 1)
                        {
                            parameter.RecordInfo.MainToothEmr.EmrStatus = 2;
                            parameter.RecordInfo.MainToothEmr.IsTemp = false;
                            parameter.RecordInfo.MainToothEmr.IsFinish = true;
                            UpdateModel(parameter.RecordInfo.MainToothEmr);
                        }
                    };
                    Commit(action);

                    resultValue.ErrorCode = 0;
                    resultValue.Returns = parameter.RecordInfo.MainToothEmr.ID;
                    return resultValue;
                }
                catch (Exception exception)
                {
                    resultValue.ErrorCode = -1;
                    resultValue.ErrorMsg = exception.Message;
                    return resultValue;
                }
            }
            else
            {
                try
                {
                    Action action = () =>
                    {
                        // The main record is inserted first because every child row's CaseID is
                        // read from its ID right after.
                        AddModel(parameter.RecordInfo.MainToothEmr);
                        parameter.RecordInfo.ChildToothCheck.ForEach(x => { x.CaseID = parameter.RecordInfo.MainToothEmr.ID; AddModel(x); });
                        parameter.RecordInfo.ChildToothXRay.ForEach(x => { x.CaseID = parameter.RecordInfo.MainToothEmr.ID; AddModel(x); ; });
                        parameter.RecordInfo.ChildToothDiagnose.ForEach(x => { x.CaseID = parameter.RecordInfo.MainToothEmr.ID; AddModel(x); });
                        parameter.RecordInfo.ChildToothCoures.ForEach(x => { x.CaseID = parameter.RecordInfo.MainToothEmr.ID; AddModel(x); });
                        parameter.RecordInfo.ChildToothTreatmentPlan.ForEach(x => { x.CaseID = parameter.RecordInfo.MainToothEmr.ID; AddModel(x); });
                        parameter.RecordInfo.ChildToothMedicalRecords.ForEach(x => { x.CaseID = parameter.RecordInfo.MainToothEmr.ID; AddModel(x); });
                        // The patient row carries the copied PersonHistory and is updated, not
                        // inserted.
                        UpdateModel(tmppatient);
                        if (parameter.IsFollowPlan)
                        {
                            // The follow-up copy prepared above is inserted only when IsFollowPlan
                            // is set.
                            AddModel(fpPatient);
                        }
                        // For a new record the location row can only be inserted; its update and
                        // delete flags are not checked in this branch.
                        if (parameter.lstRecordLocation.IsNew && parameter.lstRecordLocation.LocationId > 0 && !string.IsNullOrWhiteSpace(parameter.lstRecordLocation.LocationDescribe))
                        {
                            AddModel(parameter.lstRecordLocation);
                        }
                        // This is the same finishing step as in the update branch, applied after
                        // all the inserts.
                        if (parameter.RecordInfo.MainToothEmr.EMRStatus == 1)
                        {
                            parameter.RecordInfo.MainToothEmr.EmrStatus = 2;
                            parameter.RecordInfo.MainToothEmr.IsTemp = false;
                            parameter.RecordInfo.MainToothEmr.IsFinish = true;
                            UpdateModel(parameter.RecordInfo.MainToothEmr);
                        }
                    };
                    Commit(action);

                    resultValue.ErrorCode = 0;
                    resultValue.Returns = parameter.RecordInfo.MainToothEmr.ID;
                    return resultValue;
                }
                catch (Exception exception)
                {
                    resultValue.ErrorCode = -1;
                    resultValue.ErrorMsg = exception.Message;
                    return resultValue;
                }
            }
        }

        /// <summary>
        /// 获取门诊最大发票号
        /// </summary>
        /// <returns></returns>
        public OuInvoice GetOuInvoiceMax(int patId, int locationid)
        {
            // The newest invoice by ID, not by invoice number, is returned from among the
            // patient's invoices at that location that are neither cancelled nor hidden;
            // FirstOrDefault yields null when none match.
            var ouInvoice = repository.GetQueryable<OuInvoice>().Where(invoice => invoice.PatId == patId && !invoice.IsCancel && !invoice.IsHide && invoice.LocationId == locationid).OrderByDescending(t => t.ID);
            return ouInvoice.FirstOrDefault();
        }
        /// <summary>
        /// 充值余额支付（会员卡，支付方式编码 F；网络收费只带支付方式 ID，会员卡为 411，作废时也按它找回）：从病人充值余额中扣除，扣款记录记上发票与就诊（作废时按发票找回）；
        /// 门诊收费与网络收费在同一事务里调用，余额不足时抛出异常
        /// </summary>
        public static void PayByMemberCard(DBServiceBase db, PMSaveBalanceInfo BalanceInfo, int invoId, int mzRegId)
        {
            // The amount is the sum of every payment line that matches either the code or the
            // payway ID. For example, matching lines of 30 and 20 give 50, while a sum of zero or
            // no matching lines skips the deduction entirely.
            double tempvip = BalanceInfo.lstOuInvoicePay.FindAll(t => t.Code == "F" || t.PaywayId == 411).Sum(t => t.Amount);
            if (tempvip > 0)
            {
                // The deduction goes through the patient business service with the patient ID,
                // card number, amount and the invoice's operator.
                ReturnValue rv = ServiceTaker.GetService<IOuPatientBusiness>().PayByRecharge(BalanceInfo.currentPatient.PatId, BalanceInfo.currentPatient.CardNo, tempvip, BalanceInfo.ouinvoice.OperId);
                // A non-zero ErrorCode becomes an exception carrying the service's ErrorMsg, so a
                // caller running this inside Commit receives the failure through its catch.
                if (rv.ErrorCode != 0)
                    throw new Exception("结算失败." + "失败原因：" + rv.ErrorMsg);
                // rv.Returns is cast to the new recharge row's ID, and through db that row gets
                // the invoice ID and registration ID written onto it.
                db.Update<OuRecharge>(new { InvoID = invoId, MzRegID = mzRegId }, t => t.ID == (int)rv.Returns);
            }
        }

        /// <summary>
        /// 保存门诊收费信息
        /// </summary>
        /// <param name="BalanceInfo">收费信息</param>
        /// <returns></returns>
        public ReturnValue SaveCharge(PMSaveBalanceInfo BalanceInfo)
        {
            // Every outcome returns this object: ErrorCode 0 with the new invoice ID, or -1 with a
            // message.
            ReturnValue resultInfo = new ReturnValue();
            try
            {
                // The invoice number must be unused. Any existing invoice with the same InvoNo
                // stops the charge before anything else is read or written.
                List<OuInvoice> lstTemp = GetList<OuInvoice>(t => t.InvoNo == BalanceInfo.ouinvoice.InvoNo);
                if (lstTemp != null && lstTemp.Count > 0)
                {
                    resultInfo.ErrorCode = -1;
                    resultInfo.ErrorMsg = "发票号已经存在！";
                    return resultInfo;
                }

                // dt is the server time. It stamps the recipe charge dates, the dispensing rows, a
                // pre-registration's time and the account's LastDate.
                var dt = GetServerTime();
                List<OuRecipe> lstOurecipeQuery = new List<OuRecipe>();
                List<OuRecipeDtl> lstOurecipeDtlQuery = new List<OuRecipeDtl>();
                List<TjItemRecord> lstTjItemRecordQuery = new List<TjItemRecord>();///体检项目记录
                // goOnAdvice becomes the registration's IsCharge, and it stays false when the
                // invoice has no detail lines.
                bool goOnAdvice = false;
                // The lines' input times come from the local clock of the machine running the
                // service.
                BalanceInfo.lstOuInvoiceDtl.ForEach(t => t.InputTime = DateTime.Now);
                List<OuDrugDistribute> lstOuDrugDistribute = new List<OuDrugDistribute>();
                // All of the recipe, detail and exam preparation below runs only when the invoice
                // has detail lines.
                if (BalanceInfo.lstOuInvoiceDtl.Count > 0)
                {
                    //更改处方状态为已收费
                    lstOurecipeQuery = GetList<OuRecipe>(t => t.MzRegId == BalanceInfo.currentPatient.ID);
                    // Every recipe of the registration gets the charge date and the modify flag,
                    // not only the recipes with lines on this invoice.
                    lstOurecipeQuery.ForEach(t => { t.OuChargeDate = dt; t.IsModify = true; });

                    //如果是中药处方
                    foreach (var recipe in lstOurecipeQuery)
                    {
                        recipe.OuChargeDate = dt;
                        recipe.IsModify = true;
                        // Recipes of type 4 and 5 each queue one undispensed dispensing row. Only
                        // the rows of recipes with a line on this invoice are kept (below), and
                        // they are inserted at the end of the commit.
                        if (recipe.LsRepType == (int)EnumLsRepType.ChineseHerb)
                        {
                            //生成药房处方
                            OuDrugDistribute ouDrug = new OuDrugDistribute()
                            {
                                PatID=BalanceInfo.currentPatient.PatId,
                                MzRegId=BalanceInfo.currentPatient.ID,
                                PatName=BalanceInfo.currentPatient.PatientName,
                                RecipeId=recipe.ID,
                                IsDistributed = false,
                                ChargeTime = dt,
                                IsActive = true
                            };
                            lstOuDrugDistribute.Add(ouDrug);
                        }

                        if (recipe.LsRepType == (int)EnumLsRepType.WesternHerb)
                        {
                            //生成药房处方
                            OuDrugDistribute ouDrug = new OuDrugDistribute()
                            {
                                PatID=BalanceInfo.currentPatient.PatId,
                                MzRegId = BalanceInfo.currentPatient.ID,
                                PatName = BalanceInfo.currentPatient.PatientName,
                                RecipeId = recipe.ID,
                                IsDistributed = false,
                                ChargeTime = dt,
                                IsActive = true
                            };
                            lstOuDrugDistribute.Add(ouDrug);
                        }
                    }
                    // The registration's recipe IDs select all of their details, and the invoice
                    // lines' RecipeItemId values identify the details being charged now.
                    int[] strarr = lstOurecipeQuery.Select(t => t.ID).ToArray();
                    lstOurecipeDtlQuery = GetList<OuRecipeDtl>(t => strarr.Contains(t.RecipeId));
                    int[] arrRecidtlid = BalanceInfo.lstOuInvoiceDtl.Select(t => t.RecipeItemId).ToArray();
                    // The visit counts as fully charged only if none of its recipe details left
                    // out of this invoice still has ChrgsFlag 0. The registration's IsCharge
                    // later takes this value.
                    goOnAdvice = lstOurecipeDtlQuery.Where(t => t.ChrgsFlag == 0 && !arrRecidtlid.Contains(t.ID)) .Count() > 0 ? false : true;
                    // After the IsCharge test, the list is narrowed to uncharged details that this
                    // invoice does charge; only these are updated and written below.
                    lstOurecipeDtlQuery = lstOurecipeDtlQuery.Where(t => t.ChrgsFlag==0 && arrRecidtlid.Contains(t.ID)).ToList();
                    // Dispensing rows are dropped for recipes that have none of those details, for
                    // example a herbal recipe whose lines are all left out of this invoice.
                    lstOuDrugDistribute.RemoveAll(t => !lstOurecipeDtlQuery.Any(d => d.RecipeId == t.RecipeId));

                    //更改处方明细状态为已收费
                    lstOurecipeDtlQuery.ForEach(t =>
                    {
                        // tempNum and diff are shared by every invoice line of this detail and
                        // overwritten for each line.
                        double tempNum;
                        double diff;
                        //金额计算
                        t.OuInvoiceDtls.ToList().ForEach(ot =>
                        {
                            // tempNum is what remains of the detail's ChrgsNum after this line's
                            // PayCounts, and diff is the decimal remainder of ActualPrice divided
                            // by it. When ChrgsNum equals PayCounts the divisor is 0, decimal %
                            // throws DivideByZeroException, and the outer catch reports it.
                            tempNum = t.ChrgsNum - ot.PayCounts;
                            diff = Convert.ToDouble(Convert.ToDecimal(t.ActualPrice)%Convert.ToDecimal(tempNum));
                            // A zero remainder charges PayCounts times ActualPrice, and any other
                            // remainder charges just ActualPrice. For example, price 10, ChrgsNum
                            // 5 and PayCounts 3 give tempNum 2, remainder 0 and PayCost 30; price
                            // 7 gives remainder 1 and PayCost 7.
                            if (diff == 0)
                            {
                                ot.PayCost = ot.PayCounts * t.ActualPrice;
                            }
                            else
                            {
                                ot.PayCost = t.ActualPrice;
                            }

                            // Each invoice line gets its own process row and process-project row,
                            // and these AddModel calls run here, before the action passed to
                            // Commit.
                            DiseProcess diseProcess = new DiseProcess();
                            diseProcess.RecipeId = t.RecipeId;
                            diseProcess.DoctordvsId = t.ID;
                            diseProcess.ItemType = 0;
                            diseProcess.ProcessId = (short)HipProcessDefine.OuPayment;
                            diseProcess.ProcessName = "门诊发药处理";
                            AddModel(diseProcess);

                            DiseProcessProject diseProcessProject = new DiseProcessProject();
                            // The project row reads diseProcess.ID right after AddModel, so it
                            // relies on that call having filled in the new ID.
                            diseProcessProject.ProcessId = diseProcess.ID;
                            diseProcessProject.ItemId = ot.ID;
                            diseProcessProject.ItemType = (short)ItemTypes.OuInvoiceDtl;
                            diseProcessProject.ProjectCount = ot.PayCounts;
                            diseProcessProject.UnitPrice = t.ActualPrice;
                            diseProcessProject.TotalCost = ot.PayCost;
                            diseProcessProject.IsPay = false;

                            AddModel(diseProcessProject);

                            // Every process slip on the line copies the line's PayCost and
                            // PayCounts, is marked paid and is added.
                            foreach (var processSlipRecord in ot.ProcessSlips)
                            {
                                processSlipRecord.PayCost = ot.PayCost;
                                processSlipRecord.PayCounts = ot.PayCounts;
                                processSlipRecord.IsPay = true;

                                AddModel(processSlipRecord);
                            }
                        });

                        t.IsModify = true;
                        // A detail is marked charged only when its ChrgsNum equals the number of
                        // invoice lines it carries, for example ChrgsNum 3 with 3 lines. Then the
                        // invoice number is stored and every line is marked final.
                        if (t.ChrgsNum == t.OuInvoiceDtls.Count())
                        {
                            t.ChrgsFlag = 1;
                            t.IsCharged = true; t.INVONO = BalanceInfo.ouinvoice.InvoNo;
                            t.OuInvoiceDtls.ToList().ForEach(s => { s.IsModify = true; s.IsFinal = true; });
                        }
                    });
                    ///体检计费
                    lstTjItemRecordQuery = GetList<TjItemRecord>(t => arrRecidtlid.Contains(t.OuRecipeDtlID));
                    // Exam item records linked to the charged details through OuRecipeDtlID are
                    // flagged as charged and are written later in the action.
                    lstTjItemRecordQuery.ForEach(t => { t.IsCharge = true; t.IsModify = true; });
                }
                //更改挂号表的收费状态
                var ouhos = GetModelByID<OuHosInfo>(BalanceInfo.currentPatient.ID);
                ouhos.IsCharge = goOnAdvice;
                ouhos.IsModify = true;

                //更新医生站咨询辩证国医馆就诊状态 
                ouhos.AdviserStatus = (short)AdviserStatus.AdviserStatus3;
              
                // A registration without a diagnosis department takes the charge location, and so
                // does every invoice line without an Otherdept; lines that already carry a
                // department keep it.
                if (ouhos.DiagnDept == 0)
                {
                    ouhos.DiagnDept = BalanceInfo.LocationId;
                    BalanceInfo.lstOuInvoiceDtl.ForEach(t =>
                    {
                        if (t.Otherdept == 0)//如果此费用没有决定归属科室，则填写为挂号科室
                        {
                            t.Otherdept = BalanceInfo.LocationId;//费用科室为挂号科室
                        }
                    });
                }

                // A pre-registration with no registration time yet gets one now: the server date
                // plus TimeBegin, or midnight when TimeBegin is blank. For example, TimeBegin
                // "08:30" gives that date at 08:30. PRERegTime copies the result, and a TimeBegin
                // that TimeSpan.Parse rejects throws and fails the charge.
                if (ouhos.IsPreReg)//如果是预约必须在收费之后才能变为挂号状态
                {
                    if (ouhos.RegTime == DateTime.MinValue)
                    {
                        ouhos.RegTime = string.IsNullOrWhiteSpace(ouhos.TimeBegin)
                                            ? dt.Date
                                            : dt.Date.AddMinutes(TimeSpan.Parse(ouhos.TimeBegin).TotalMinutes);
                        ouhos.PRERegTime = ouhos.RegTime;
                    }
                }
                // The grouped item sums are converted into OuInvoiceInvItemSum rows, which are
                // later stamped with the invoice ID and inserted.
                var tmp = new EmitService.EmitService().ConvertTo<uspOuInvoiceInvItemGoupSumQry, OuInvoiceInvItemSum>(BalanceInfo.lstAssortmentSum);

                // An invoice without a location takes the registration's DiagnDept, which may
                // itself have just been filled from LocationId.
                if (BalanceInfo.ouinvoice.LocationId == 0)
                {
                    BalanceInfo.ouinvoice.LocationId = ouhos.DiagnDept;
                }
                Action action = () =>
                {

                    // Invoice lines that already have a positive ID are treated as existing lines
                    // to clear before the invoice is written.
                    var delitemIds = BalanceInfo.lstOuInvoiceDtl.Where(t => t.ID > 0).Select(t => t.ID).ToArray();
                    List<int> lstReceiptsDataDeleteInvoiceDtlItemId = new List<int>();
                    //获取数据LOG.
                    if (delitemIds.Count() > 0)
                    {
                        // 获取数据LOG.
                        List<string> lstReceiptsDeleteInvoiceIds = new List<string>();
                        lstReceiptsDeleteInvoiceIds.Add(WelnoDorTableDefine.OU_INVOICE);
                        lstReceiptsDeleteInvoiceIds.Add(WelnoDorTableDefine.OU_INVOICE_DTL);
                        // ReceiptsDeleteInvoice rows with those IDs are read, with an empty list
                        // used in place of null. Their OuInvoiceDtl IDs are then turned into
                        // strings so they can match InvoiceId in the delete below.
                        List<ReceiptsDeleteInvoice> lstReceiptsDeleteInvoice = GetList<ReceiptsDeleteInvoice>(p => delitemIds.Contains(p.ID)) ?? new List<ReceiptsDeleteInvoice>();
                        foreach (var rdi in lstReceiptsDeleteInvoice)
                        {
                            lstReceiptsDataDeleteInvoiceDtlItemId.Add(rdi.OuInvoiceDtl.ID);
                        }
                        string[] strInvoiceItemIds = lstReceiptsDataDeleteInvoiceDtlItemId.Select(p => p.ToString()).ToArray();

                        // 将数据加入LOG表中
                        List<ReceiptsDataModifyLog> receiptsDataModifyLogsEmrRegister = new List<ReceiptsDataModifyLog>();
                        foreach (var datavalue in lstReceiptsDeleteInvoice)
                        {
                            // Two log lists are built from the same rows. The first names the
                            // invoice table with the row's own ID and text; the second names the
                            // invoice detail table with the linked detail's ID and text.
                            ReceiptsDataModifyLog receiptsDataModifyLogEmrRegister = new ReceiptsDataModifyLog();
                            receiptsDataModifyLogEmrRegister.TableId = lstReceiptsDeleteInvoiceIds[0];
                            receiptsDataModifyLogEmrRegister.RowId = datavalue.ID;
                            receiptsDataModifyLogEmrRegister.RowValue = datavalue.ToString();
                            receiptsDataModifyLogEmrRegister.IsActive = true;
                            receiptsDataModifyLogsEmrRegister.Add(receiptsDataModifyLogEmrRegister);
                        }

                        // 将数据加入LOG表中
                        List<ReceiptsDataModifyLog> receiptsDataModifyLogsPrescriptionRender = new List<ReceiptsDataModifyLog>();
                        foreach (var datavalue in lstReceiptsDeleteInvoice)
                        {
                            ReceiptsDataModifyLog receiptsDataModifyLogPrescriptionRender = new ReceiptsDataModifyLog();
                            receiptsDataModifyLogPrescriptionRender.TableId = lstReceiptsDeleteInvoiceIds[1];
                            receiptsDataModifyLogPrescriptionRender.RowId = datavalue.OuInvoiceDtl.ID;
                            receiptsDataModifyLogPrescriptionRender.RowValue = datavalue.OuInvoiceDtl.ToString();
                            receiptsDataModifyLogPrescriptionRender.IsActive = true;
                            receiptsDataModifyLogsPrescriptionRender.Add(receiptsDataModifyLogPrescriptionRender);
                        }

                        // Both lists go to the remote version service in a single call as a delete
                        // operation, together with an empty model list.
                        RemotingService remotingService = new RemotingService();
                        IRemoteVersionService reongteVersionService =
                         remotingService.GetRemoteObject<RemoteVersionService, IRemoteVersionService>("AlneDor.Services.Common");
                        List<BaseModel> lstBaseModels = new List<BaseModel>();
                        reongteVersionService.ModifyRecordInLogCtrl(new List<List<ReceiptsDataModifyLog>>() { receiptsDataModifyLogsEmrRegister, receiptsDataModifyLogsPrescriptionRender }, lstBaseModels,
                            ExecuteOperateType.Delete);

                        //删除数据
                        repository.Delete<ReceiptsDeleteInvoice>(t => strInvoiceItemIds.Contains(t.InvoiceId));
                        // After logging, the matching ReceiptsDeleteInvoice rows are deleted, and
                        // deleteInvoDtl is called with the line IDs and the registration ID.
                        deleteInvoDtl(delitemIds, ouhos.ID);
                    }
                    // The invoice is added before every row that carries its ID, because each
                    // later row copies BalanceInfo.ouinvoice.ID as its InvoId.
                    AddModel(BalanceInfo.ouinvoice);
                    var newCharges=new List<OuInvoiceDtl>();
                    BalanceInfo.lstOuInvoiceDtl.ForEach(t =>
                    {
                        t.InvoId = BalanceInfo.ouinvoice.ID;
                        // Every line gets the invoice ID, but only lines without IsNew are added
                        // here. IsNew lines are collected in newCharges and handed to the location
                        // controller below.
                        if (t.IsNew)
                        {
                            newCharges.Add(t);
                        }
                        else
                        {
                            AddModel(t);
                    }
                    });

                    // The recipe details, recipes and exam records prepared before the action are
                    // passed to AddModel here, carrying the flags set on them earlier.
                    lstOurecipeDtlQuery.ForEach(t => AddModel(t));
                    lstOurecipeQuery.ForEach(t => AddModel(t));
                    lstTjItemRecordQuery.ForEach(t => AddModel(t));
                    // Payment lines and item sums are stamped with the invoice ID and added.
                    BalanceInfo.lstOuInvoicePay.ForEach(t => { t.InvoId = BalanceInfo.ouinvoice.ID; AddModel(t); });
                    tmp.ForEach(t => { t.InvoId = BalanceInfo.ouinvoice.ID; AddModel(t); });
                    // The registration is written with the charge state, adviser status,
                    // department and times set above.
                    AddModel(ouhos);
                    //更新患者账户信息
                    var curPatient = GetModelByID<AlneDor.Model.BsPatient>(ouhos.PatId);
                    if (curPatient != null)
                    {
                        // The account is matched on an active row for the patient with the
                        // registration's YbKind. The first match gets Balance from PrepayNum,
                        // PayBalance from AccountRenDone and LastDate from dt; with no patient or
                        // no account, no account is changed.
                        var accountInfo = repository.GetQueryable<AlneDor.Model.AccountInfo>().
                            Where(p => p.IsActive && p.PatID == curPatient.ID && p.PatYibaoType == ouhos.YbKind).ToList().FirstOrDefault();

                        if (accountInfo != null)
                        {
                            accountInfo.Balance = BalanceInfo.ouinvoice.PrepayNum;
                            accountInfo.PayBalance = BalanceInfo.ouinvoice.AccountRenDone;
                            accountInfo.LastDate = dt;
                            repository.Update(accountInfo);
                        }
                    }
                    // For IsNew lines, the controller finds their distribute locations and creates
                    // check applications for them. It then completes those applications for the
                    // registration with NextSchedule, and each call receives this service.
                    if (newCharges.Count > 0)
                    {
                        DistributeLocationNeedOutInputHandleCtrl locationCtrl = new DistributeLocationNeedOutInputHandleCtrl();
                        var distributeLocation = locationCtrl.GetDistributeLocationNeedOutInputHandle(newCharges, this);
                        locationCtrl.CreateCheckApply(distributeLocation, newCharges, this);
                        var newCharge = ouhos;
                        locationCtrl.CompleteCheckApply(newCharge, BalanceInfo.NextSchedule, this);
                    }

                    // The dispensing rows kept above get the invoice ID, the invoice number and
                    // the invoice's location as executing department.
                    if (lstOuDrugDistribute.Count > 0)
                    {
                        lstOuDrugDistribute.ForEach(t => { t.InvoId = BalanceInfo.ouinvoice.ID; t.InvoNo = BalanceInfo.ouinvoice.InvoNo; t.ExecDeptId = BalanceInfo.ouinvoice.LocationId; AddModel(t); });
                    }

                    // The balance deduction runs last inside the action. If it throws, the
                    // exception leaves Commit, and the outer catch returns ErrorCode -1.
                    PayByMemberCard(this, BalanceInfo, BalanceInfo.ouinvoice.ID, ouhos.ID);

                };
                // Everything from the line clean-up through the deduction runs inside this single
                // Commit call.
                Commit(action);
                resultInfo.ErrorCode = 0;
                resultInfo.Returns = BalanceInfo.ouinvoice.ID;
                return resultInfo;

            }
            catch (Exception ex)
            {
                // Any exception from the preparation, the action or Commit returns ErrorCode -1
                // with its message and no invoice ID.
                resultInfo.ErrorCode = -1;
                resultInfo.ErrorMsg = ex.Message;
                return resultInfo;
            }
       
        }
    }
}
