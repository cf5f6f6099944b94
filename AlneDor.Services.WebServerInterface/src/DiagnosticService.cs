/*
 * Serves an outpatient clinic's web front end through methods that each wrap their result in a
 * ReturnValue envelope. On success ErrorCode is set to Success and Returns carries the data, while
 * exceptions are caught and turned into ErrorMsg. Most methods are single-table lookups of
 * reference data, patients, items or stock. The write paths run their steps inside an action
 * handed to Commit: AddPatient validates and then calls SavePatAndHos to create or update a
 * patient and add a registration, SaveTreatmentPlan stores orders and their execution records
 * against a registration, and SaveCharge bills the selected order details and writes an invoice.
 * New card, registration, recipe, specimen and invoice numbers come from GetSequenceNum or from
 * the two stored-procedure helpers, which return an empty string on any failure so callers can
 * fall back to another sequence.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using AlneDor.Framework.Services;
using AlneDor.IServices.WebServerInterface;
using AlneDor.IServices.Common;
using AlneDor.Model;
using AlneDor.Model.Parameter;
using System.Collections.Specialized;
using AlneDor.Services.Common;
using AlneDor.Framework.Common;
using AlneDor.Model.Custom;
using AlneDor.EmitService;
using AlneDor.Model.EnumDefine;
using AlneDor.Utilities;

namespace AlneDor.Services.WebServerInterface
{
    public partial class DiagnosticService : DBServiceBase, IDiagnosticService
    {
        /// <summary>
        /// 根据身份证判断是否已经建立患者
        /// </summary>
        public ReturnValue IsExistIdCard(string IdCardNo,int LocationID)
        {
            // The envelope starts empty; only the success path sets ErrorCode, so the catch below
            // leaves ErrorCode as the constructor set it and fills only ErrorMsg.
            ReturnValue bgv = new ReturnValue();
            try
            {
                // Select(item => 1).Any() asks only whether a row exists, without loading the
                // patient. Only active records in the given location count, so the same ID card on
                // an inactive record or in another location gives false.
                bool bl= DataRepository.GetQueryable<BsPatient>().Where(item => item.IdCardNo == IdCardNo && item.IsActive==true && item.LocationId==LocationID).Select(item => 1).Any();

                bgv.ErrorCode = (int)ErrorCode.Success;
                // Returns holds a bool here, not a patient, so callers learn only whether a match
                // exists.
                bgv.Returns = bl;
                
            }
            catch (Exception e)
            {

                // A query failure reports only the exception text and leaves Returns unset, so
                // callers cannot tell "no patient" from "lookup failed" by Returns alone.
                bgv.ErrorMsg = e.Message;
            }
            return bgv;
        }
        /// <summary>
        /// 根据手机号判断是否已经建立患者
        /// </summary>
        public ReturnValue IsExistMobile(string Mobile,int LocationID)
        {
            ReturnValue bgv = new ReturnValue();
            try
            {
                // Same existence test as IsExistIdCard, keyed on the mobile number; only active
                // patients of the given location match.
                bool bl = DataRepository.GetQueryable<BsPatient>().Where(item => item.Mobile == Mobile && item.IsActive == true && item.LocationId == LocationID).Select(item => 1).Any();

                bgv.ErrorCode = (int)ErrorCode.Success;
                bgv.Returns = bl;

            }
            catch (Exception e)
            {

                bgv.ErrorMsg = e.Message;
            }
            return bgv;
        }
        /// <summary>
        /// 医疗项目目录
        /// </summary>
        public ReturnValue GetItems(string Condition,int LocationId)
        {
            ReturnValue bgv = new ReturnValue();

            try
            {
                // Matches items whose code or name contains Condition as a substring, within one
                // location and only active ones, and returns the full BsItem entities.
                var lstitem = DataRepository.GetQueryable<BsItem>().Where(item =>item.LocationId == LocationId&&(item.Code.Contains(Condition) || item.Name.Contains(Condition))&&item.IsActive==true).ToList();

                bgv.ErrorCode = (int)ErrorCode.Success;
                bgv.Returns = lstitem;
            }
            catch (Exception e)
            {

                bgv.ErrorMsg = e.Message;
            }

            return bgv;
        }
        /// <summary>
        /// 建档
        /// </summary>
        public ReturnValue AddPatient(PMAddPatient pmPatient)
        {
            ReturnValue rv = new ReturnValue();
            // Name, sex, host name and IP must be non-blank and the location positive; ID card and
            // mobile are optional here. A failed check returns before any database access, with
            // only WarningMsg set and ErrorCode untouched.
            if (string.IsNullOrWhiteSpace(pmPatient.Name) 
                ||string.IsNullOrWhiteSpace(pmPatient.Sex) 
                ||pmPatient.Locationid<=0
                ||string.IsNullOrWhiteSpace(pmPatient.HostName)
                ||string.IsNullOrWhiteSpace(pmPatient.Ip))
            {
                rv.WarningMsg = "存在空值";
                return rv;
            }
            try
            {
                // SavePatAndHos turns failures inside its own Commit into an Error ReturnValue;
                // this catch covers exceptions raised in its setup before that try, such as in
                // GetServerTime or the spelling-code helpers.
                return SavePatAndHos(pmPatient);
            }
            catch (Exception e)
            {
                rv.ErrorMsg = e.Message;
                return rv;
            }

        }
        /// <summary> 获取频次
        /// 获取频次
        /// </summary>
        /// ErrorCode  0成功  -1失败
        public ReturnValue CboBindingBsFrequency()
        {
            ReturnValue bgv = new ReturnValue();
            try
            {

                List<BsFrequency> BsFrequencyList = new List<BsFrequency>();
                // The empty list built on the line above is replaced here at once. Only active
                // frequencies are returned, sorted by their OrderBy column.
                BsFrequencyList = DataRepository.GetQueryable<BsFrequency>().Where(item => item.IsActive).OrderBy(item => item.OrderBy).ToList();
                if (BsFrequencyList.Count == 0)
                {
                    // An empty table is not an error: ErrorCode still becomes Success and Returns
                    // is an empty list, with the warning text alongside.
                    bgv.WarningMsg = "没有查询到数据！";

                }

                bgv.ErrorCode = (int)ErrorCode.Success;
                bgv.Returns = BsFrequencyList;
            }

            catch (Exception ex)
            {
                bgv.ErrorMsg = ex.Message;
            }
            return bgv;
        }
        /// <summary>
        /// 获取用法
        /// </summary>
        public ReturnValue CboBindingBsUsage()
        {
            ReturnValue bgv = new ReturnValue();
            try
            {
                List<BsUsage> BsUsageList = new List<BsUsage>();
                // The projection builds new BsUsage objects carrying only ID and Name, so every
                // other field on the returned objects is left at its default.
                BsUsageList = DataRepository.GetQueryable<BsUsage>().Where(item => item.IsActive).OrderBy(item => item.OrderBy).Select(item=>new BsUsage { ID=item.ID,Name=item.Name}).ToList();
                if (BsUsageList.Count == 0)
                {
                    bgv.WarningMsg = "没有查询到数据！";
                }
                bgv.ErrorCode = (int)ErrorCode.Success;
                bgv.Returns = BsUsageList;
            }
            catch (Exception ex)
            {
                bgv.ErrorMsg = ex.Message;
            }
            return bgv;
        }

        /// <summary> 获取单位
        /// 获取单位
        /// </summary>
        /// ErrorCode  0成功  -1失败
        public ReturnValue CboBindingBsUnit()
        {
            ReturnValue bgv = new ReturnValue();
            try
            {
                List<BsUnit> BsUnitList = new List<BsUnit>();
                // Same pattern as the usage list: active units in OrderBy order, projected to ID
                // and Name only.
                BsUnitList = DataRepository.GetQueryable<BsUnit>().Where(item => item.IsActive).OrderBy(item => item.OrderBy).Select(item => new BsUnit { ID = item.ID, Name = item.Name }).ToList();
                if (BsUnitList.Count == 0)
                {
                    bgv.WarningMsg = "没有查询到数据！";
                }


                bgv.ErrorCode = (int)ErrorCode.Success;
                bgv.Returns = BsUnitList;
            }
            catch (Exception ex)
            {
                bgv.ErrorMsg = ex.Message;
            }
            return bgv;
        }

        public ReturnValue CboBindingBsMzFeety()
        {
            ReturnValue bgv = new ReturnValue();
            try
            {


                List<BsMzFeety> BsMzFeetyList = new List<BsMzFeety>();
                // Active fee types in OrderBy order, reduced to ID and Name; GetBsMzFeety further
                // down returns the full rows without the active filter.
                BsMzFeetyList = DataRepository.GetQueryable<BsMzFeety>().Where(item => item.IsActive).OrderBy(item => item.OrderBy).Select(item => new BsMzFeety { ID = item.ID, Name = item.Name }).ToList();
                if (BsMzFeetyList.Count == 0)
                {
                    bgv.WarningMsg = "没有查询到数据！";
                }

                bgv.ErrorCode = (int)ErrorCode.Success;
                bgv.Returns = BsMzFeetyList;
            }
            catch (Exception ex)
            {
                bgv.ErrorMsg = ex.Message;
            }
            return bgv;
        }
        public ReturnValue CboBindingBsTjItemClass()
        {
            ReturnValue bgv = new ReturnValue();
            try
            {
                List<BsTjItemClass> BsTjItemClassList = new List<BsTjItemClass>();
                // Active item classes in OrderBy order, reduced to ID and Name.
                BsTjItemClassList = DataRepository.GetQueryable<BsTjItemClass>().Where(item => item.IsActive).OrderBy(item => item.OrderBy).Select(item => new BsTjItemClass { ID=item.ID,Name=item.Name}).ToList();
                if (BsTjItemClassList.Count == 0)
                {
                    bgv.WarningMsg = "没有查询到数据！";
                }

                bgv.ErrorCode = (int)ErrorCode.Success;
                bgv.Returns = BsTjItemClassList;
            }
            catch (Exception ex)
            {
                bgv.ErrorMsg = ex.Message;
            }
            return bgv;
        }
        /// <summary>
        /// 获取用法用量
        /// </summary>
        public ReturnValue GetBsUsageItemList(int locationId)
        {
            ReturnValue bgv = new ReturnValue();
            try
            {
                List<BsUsageItem> BsUsageItemList = new List<BsUsageItem>();
                // Unlike the lists above there is no IsActive filter and no projection: every
                // usage-item row of the location is returned whole.
                BsUsageItemList = DataRepository.GetQueryable<BsUsageItem>().Where(item=>item.LocationId == locationId).ToList();
                if (BsUsageItemList.Count == 0)
                {
                    bgv.WarningMsg = "没有查询到数据！";
                }
                bgv.ErrorCode = (int)ErrorCode.Success;
                bgv.Returns = BsUsageItemList;
            }
            catch (Exception ex)
            {
                bgv.ErrorMsg = ex.Message;
            }
            return bgv;
        }


        /// <summary> 保存医嘱显示
        /// 保存医嘱显示
        /// </summary> 
        /// ErrorCode  0成功  -1失败
        public ReturnValue SaveTreatmentPlan(PMTreatmentPlan pmTreatmentPlan)
        {
            ReturnValue bgv = new ReturnValue();
            DateTime sysDate = DateTime.Now;
            // CurrentPatient.ID is the registration (OuHosInfo) key, while CurrentPatient.PatId
            // below is the patient key. This load sits outside the try, so an exception here
            // reaches the caller instead of becoming a ReturnValue.
            OuHosInfo ouhos = GetModelByID<OuHosInfo>(pmTreatmentPlan.CurrentPatient.ID);

            //修改挂号状态
            try
            {
                // Every write of the treatment plan is placed in this action and run by Commit at
                // the end; nothing below executes until Commit invokes it.
                Action comm = () =>
                {
                    ouhos.IsModify = true;
                    ouhos.AgeString = pmTreatmentPlan.CurrentPatient.AgeString;
                    // The doctor is filled in only when the registration has none, so an already
                    // assigned doctor is never replaced by the one in the request.
                    if (ouhos.DoctorId == 0) ouhos.DoctorId = pmTreatmentPlan.CurrentPatient.DoctorId;

                    // A registration without a diagnosing department takes its registering
                    // department.
                    if (ouhos.DiagnDept == 0) //如果之前患者没有选择就诊科室
                    {
                        ouhos.DiagnDept = ouhos.RegDept;
                    }
                    //如果是预约挂号
                    if (ouhos.IsPreReg)
                    {
                        // A pre-booked visit that has not yet got an actual time gets today's date
                        // plus its booked start time, and PRERegTime is overwritten with the same
                        // value. Example: TimeBegin "09:30" parses to 570 minutes, giving today at
                        // 09:30; a blank TimeBegin gives today at midnight. Text TimeSpan.Parse
                        // cannot read throws and aborts the whole save.
                        if (ouhos.RegTime  == System.DateTime.MinValue)//每次接诊时间不一样，看是哪个时间转成分钟（时间是在HH:mm格式之前转好的）
                        {
                            if (!string.IsNullOrWhiteSpace(ouhos.TimeBegin))
                                ouhos.RegTime = sysDate.Date.AddMinutes(TimeSpan.Parse(ouhos.TimeBegin).TotalMinutes);
                            else
                                ouhos.RegTime = sysDate.Date;
                            ouhos.PRERegTime = ouhos.RegTime;
                        }
                    }
                    // Any uncharged detail in the request clears the registration's charged flag;
                    // nothing here sets it back to true, which SaveCharge does.
                    if (pmTreatmentPlan.RecipeDtlList.FindAll(t => t.IsCharged == false).Count > 0) ouhos.IsCharge = false;
                    // A recipe of the TeJin type marks the registration with IsTj; the flag is
                    // only ever set here, never cleared.
                    if (pmTreatmentPlan.RecipeList.Exists(t => t.LsRepType == (int)EnumOuPatType.TeJin)) ouhos.IsTj = true;
                   
                    // The registration is written before the patient fields and orders that
                    // follow, within the same action.
                    Update(ouhos);
                    
                    //这里保存患者现病史
                    if (!string.IsNullOrEmpty(pmTreatmentPlan.CurrentPatient.PersonHistory))
                        Update<BsPatient>(new { PersonHistory = pmTreatmentPlan.CurrentPatient.PersonHistory }, t => t.ID == pmTreatmentPlan.CurrentPatient.PatId);
                    // The history and Sensitive fields are written only when the request has text,
                    // so an empty value leaves the stored one in place; AgeString on the next
                    // statement is always written.
                    if (!string.IsNullOrEmpty(pmTreatmentPlan.CurrentPatient.Sensitive))
                        Update<BsPatient>(new { Sensitive = pmTreatmentPlan.CurrentPatient.Sensitive }, t => t.ID == pmTreatmentPlan.CurrentPatient.PatId);
                    Update<BsPatient>(new
                    {
                        AgeString = pmTreatmentPlan.CurrentPatient.AgeString
                    }, t => t.ID == pmTreatmentPlan.CurrentPatient.PatId);

                    #region //保存电子病历
                    // The medical record is saved only when it has its own ID or a registration
                    // ID. With ID 0 it is added, otherwise updated; when both are 0 it is skipped
                    // entirely.
                    if (pmTreatmentPlan.ademr.ID != 0 || pmTreatmentPlan.ademr.MzRegId!=0)//修改电子病历
                    {

                        if (pmTreatmentPlan.ademr.ID == 0)
                        {
                            Add(pmTreatmentPlan.ademr);
                        }
                        else
                        {
                            Update(pmTreatmentPlan.ademr);
                        }
                    }
                    #endregion

                    
                    #region //删除处方

                    // Deletions of removed recipes, details, executions and summaries run before
                    // the new data is saved, each ID with its own Delete call.
                    foreach (int item in pmTreatmentPlan.DelRecipeIDs)
                    {
                        Delete<OuRecipe>(t => t.ID == item);
                    }
                    #endregion
                    #region //删除中药处方
                    foreach (int item in pmTreatmentPlan.DelRecipeChinIDs)
                    {
                        Delete<OuRecipeChin>(t => t.ID == item);
                    }
                    #endregion
                    #region //删除处方明细
                    foreach (int item in pmTreatmentPlan.DelRecipeDtlIDs)
                    {
                        // Removing a detail also removes the execution orders and exam records
                        // that point at that detail's ID, so no orphans of it are left.
                        Delete<OuRecipeDtl>(t => t.ID == item);
                        Delete<BsExecutiveorder>(t=>t.Ourecipedtlid ==item);
                        Delete<TjItemRecord>(t=>t.OuRecipeDtlID==item);
                    }
                    #endregion
                    #region//删除执行
                    foreach (int item in pmTreatmentPlan.DelExecuteIDs)
                    {
                        Delete<OuExecute>(t => t.ID == item);
                    }
                    #endregion
                    #region //删除体检汇总表
                    foreach (int item in pmTreatmentPlan.DelTjSummaryIDs)
                    {
                        Delete<TjSummary>(t => t.ID == item);
                    }
                    #endregion
                    #region //保存处方
                    // Fill is given the RecipeTime property name and sysDate, the same timestamp
                    // used for the registration above, before the recipes are saved.
                    pmTreatmentPlan.RecipeList.Fill<OuRecipe>("RecipeTime", sysDate);
                    foreach (var ritem in pmTreatmentPlan.RecipeList)
                    {
                        // Type 4 recipes are saved only when a Chinese recipe header with the same
                        // RecipeNum is in RecipeChinList. Their details are those with the same
                        // type and RecipeNum, and the recipe ID returned by SaveChild becomes the
                        // header's RecipeId before the header is added or updated.
                        if (ritem.LsRepType == 4)
                        {
                            OuRecipeChin tempChin = pmTreatmentPlan.RecipeChinList.Find(t => t.RecipeNum == ritem.RecipeNum);
                            if (tempChin != null)
                            {
                                List<OuRecipeDtl> lstCinDtl = pmTreatmentPlan.RecipeDtlList.FindAll(t => t.LsRepType == ritem.LsRepType && t.RecipeNum == ritem.RecipeNum);
                                int chinRecipeID = SaveChild<OuRecipe, OuRecipeDtl>(ritem, lstCinDtl, "RecipeId", false);
                                tempChin.RecipeId = chinRecipeID;
                                if (tempChin.ID == 0) Add(tempChin);
                                else Update(tempChin);
                            }
                        }
                        else if (ritem.LsRepType == 5 || ritem.LsRepType == 8) //如果是西药处方或者西药草药混合处方,修改执行里的RecipeDtlId
                        {
                            // For types 5 and 8 the details are picked by type and RecipeNum, so
                            // each recipe saves only its own lines.
                            List<OuRecipeDtl> lstWestDtl = pmTreatmentPlan.RecipeDtlList.FindAll(t => t.LsRepType == ritem.LsRepType && t.RecipeNum == ritem.RecipeNum);
                            SaveChild<OuRecipe, OuRecipeDtl>(ritem, lstWestDtl, "RecipeId", false);
                            // Only type 5 updates executions. This reads wItem.ID after SaveChild,
                            // so it relies on the saved details carrying their IDs by then.
                            if (ritem.LsRepType == 5)
                            {
                                foreach (OuRecipeDtl wItem in lstWestDtl)
                                {
                                    // Executions are matched by RecipeNum and ItemId; if two
                                    // details share an ItemId, the later one in the list
                                    // overwrites RecipeDtlId.
                                    pmTreatmentPlan.ExecuteList.FindAll(t => t.RecipeNum == ritem.RecipeNum && t.ItemId == wItem.ItemId).ForEach(t=>
                                    {
                                        t.RecipeDtlId = wItem.ID;
                                    });
                                }
                            }
                        }
                        else
                        {
                            // Other types pick details by type alone, so every detail of this type
                            // in the request goes with this recipe, whatever its RecipeNum.
                            List<OuRecipeDtl> lstDtl = pmTreatmentPlan.RecipeDtlList.FindAll(t => t.LsRepType == ritem.LsRepType);
                            // A new recipe arriving without a number gets the next RecipeNO
                            // sequence value before its details are stamped with it.
                            if (ritem.ID == 0 && string.IsNullOrWhiteSpace(ritem.RecipeNum))
                            {
                                ritem.RecipeNum = new CommonService().GetSequenceNum(EnumSequenceNumType.RecipeNO).ToString();
                            }
                            // Type 3 details that have no specimen code get a new barcode from the
                            // common service; codes that are already set are kept.
                            List<OuRecipeDtl> detailJYSY = lstDtl.FindAll(t => t.LsRepType == 3);
                            foreach (OuRecipeDtl dItem in detailJYSY)
                            {
                                if(string.IsNullOrWhiteSpace(dItem.SpecimenCode))dItem.SpecimenCode = ServiceTaker.GetService<ICommonServices>().GenernateSequenceNoLoactionID(((int)EnumSequenceNumType.BarCodeLis).ToString(),"",0).ToString();
                            }
                            // Every selected detail takes this recipe's number, including details
                            // that arrived with another or no number.
                            lstDtl.Fill<OuRecipeDtl>("RecipeNum", ritem.RecipeNum);
                            int dtlRecipeID = SaveChild<OuRecipe, OuRecipeDtl>(ritem, lstDtl, "RecipeId", false);//保存处方明细
                            // For type 3 each exam record is linked to the first saved detail with
                            // the same ItemId; records with no matching detail keep their current
                            // OuRecipeDtlID.
                            if (ritem.LsRepType == 3)
                            {
                                foreach (TjItemRecord item in pmTreatmentPlan.TjRecordList)
                                {
                                    OuRecipeDtl tempDtl = lstDtl.Find(t => t.ItemId == item.ItemId);
                                    if (tempDtl != null) item.OuRecipeDtlID = tempDtl.ID;
                                }
                            }
                        }
                    }
                    #endregion

                    #region //保存执行
                    // Details are split into type 1 and all others because the two groups get
                    // different numbers of execution orders.
                    List<OuRecipeDtl> temp = pmTreatmentPlan.RecipeDtlList.FindAll(t => t.LsRepType != 1);//不是治疗
                    List<OuRecipeDtl> treatmentDtls = pmTreatmentPlan.RecipeDtlList.FindAll(t => t.LsRepType == 1);//治疗
                    List<BsExecutiveorder> addlistbsex = new List<BsExecutiveorder>();
                    foreach (OuRecipeDtl ourcdtl in temp)
                    {
                        // One query per detail; existing orders are counted so that saving a plan
                        // again does not add duplicates.
                        List<BsExecutiveorder> lstbsex = this.GetList<BsExecutiveorder>(t => t.Ourecipedtlid == ourcdtl.ID);
                        // A non-type-1 detail gets exactly one pending order if it has none yet;
                        // attached details (IsAttach) get none.
                        if (lstbsex.Count == 0 && !ourcdtl.IsAttach)    //只要处方保存了都要有执行单，账开了也不一定要收费（收费信息所加的已完成明细没有执行单）
                            addlistbsex.Add(new BsExecutiveorder { IsExecutive=false, Ourecipedtlid = ourcdtl.ID });
                    }

                    foreach (OuRecipeDtl ourcdtl in treatmentDtls)
                    {
                        List<BsExecutiveorder> lstbsex = this.GetList<BsExecutiveorder>(t => t.Ourecipedtlid == ourcdtl.ID);
                        // A type 1 detail is brought up to Totality orders. Example: Totality 5
                        // with 2 existing adds 3; with 6 existing the count is -1 and the loop
                        // adds none. An attached detail with no orders adds 0. Totality's text
                        // must parse as an integer, otherwise int.Parse throws and the whole save
                        // fails.
                        int hasAddNum = ourcdtl.IsAttach && lstbsex.Count == 0 ? 0 : int.Parse(ourcdtl.Totality.ToString()) - lstbsex.Count;
                        for (int i = 0; i < hasAddNum; i++)
                        {
                            addlistbsex.Add(new BsExecutiveorder { IsExecutive=false, Ourecipedtlid = ourcdtl.ID }); 
                        }
                    }
                    #endregion
                    #region //保存体检记录
                    // The exam records are flagged IsModify before they are saved.
                    pmTreatmentPlan.TjRecordList.Fill<TjItemRecord>("IsModify", true);
                    // Executions are saved after the type 5 branch wrote the new RecipeDtlId
                    // values into them.
                    Save(pmTreatmentPlan.ExecuteList, false);
                    #endregion
                    // Exam records are saved after the type 3 branch set their OuRecipeDtlID.
                    Save(pmTreatmentPlan.TjRecordList, false);
                    pmTreatmentPlan.TjSummaryList.Fill<TjSummary>("IsModify", true);
                    Save(pmTreatmentPlan.TjSummaryList, false);

                    // All newly built pending orders are inserted in one call, after every detail
                    // has been saved and has an ID.
                    Save(addlistbsex, false);//医嘱执行插入

                    // This step reads the IDs of the records just saved and keeps them, then
                    // removes this registration's other records for the same exam item. Which key
                    // is compared depends only on the first record's TjLocationID.
                    if (pmTreatmentPlan.TjRecordList.Count > 0)
                    {
                        TjItemRecord firstRecord = pmTreatmentPlan.TjRecordList.FirstOrDefault();
                        int[] keepIDs = pmTreatmentPlan.TjRecordList.Select(t => t.ID).ToArray();//刚保存的记录不删
                        if (firstRecord.TjLocationID == (int)EnumTjLocationId.Tj)
                        {
                            // For a single exam the match is on TjItemCode; any other of this
                            // registration's records with that code and an ID outside keepIDs are
                            // deleted.
                            base.Delete<TjItemRecord>(t => t.MzRegId == pmTreatmentPlan.CurrentPatient.ID && t.TjItemCode == firstRecord.TjItemCode && !keepIDs.Contains(t.ID), false);
                        }
                        else if (firstRecord.TjLocationID == (int)EnumTjLocationId.GroupTj)
                        {
                            // For a group exam the match is on GroupItemCode instead.
                            base.Delete<TjItemRecord>(t => t.MzRegId == pmTreatmentPlan.CurrentPatient.ID && t.GroupItemCode == firstRecord.GroupItemCode && !keepIDs.Contains(t.ID), false);
                        }
                        // The exam records are saved a second time, after the clean-up delete.
                        base.Save(pmTreatmentPlan.TjRecordList, false);
                    }
                };
                // Commit runs the action; any exception from it or from the steps inside lands in
                // the catch below.
                Commit(comm);
              
                bgv.ErrorCode = (int)ErrorCode.Success;
                // The success path also fills ErrorMsg, with a success text, so callers must read
                // ErrorCode rather than test ErrorMsg for emptiness.
                bgv.ErrorMsg = "保存成功";
                return bgv;
            }
            catch (Exception e)
            {
                bgv.ErrorCode = (int)ErrorCode.Error;
                // On failure ErrorCode is set to Error and the exception text is appended to a
                // fixed failure prefix.
                bgv.ErrorMsg = "保存失败" + e.Message;
                return bgv;
            }
        }
        /// <summary>
        /// 建档保存
        /// </summary>
        public ReturnValue SavePatAndHos(PMAddPatient pmPatient)
        {
            // Server time stamps the patient's operation and modification times; the registration
            // times below use the local DateTime.Now instead.
            DateTime sysDate = GetServerTime();
            BsPatient patientInfo = new BsPatient();
            patientInfo.Age = pmPatient.Age;
            // AgeString is the age with the character for years appended, for example 35 becomes
            // "35岁".
            patientInfo.AgeString = pmPatient.Age + "岁";
            patientInfo.BirthDate = pmPatient.BirthDate;
            // The request's ID chooses the path in the action: 0 creates a patient, any other
            // value updates that stored patient.
            patientInfo.ID = pmPatient.ID;
            patientInfo.IdCardNo = pmPatient.IdCardNo;
            patientInfo.LocationId = pmPatient.Locationid;
            patientInfo.Name = pmPatient.Name;
            patientInfo.Mobile = pmPatient.Mobile;
            // The landline is copied from the mobile number; the request has no separate phone
            // field.
            patientInfo.Phone = pmPatient.Mobile;
            patientInfo.Sex = pmPatient.Sex;
            patientInfo.PatTypeId = (int)EnumPatType.GENERAL;
            patientInfo.OperID = pmPatient.UserID;
            patientInfo.OperTime = sysDate;
            patientInfo.ModiOperId = pmPatient.UserID;
            patientInfo.ModiTime = sysDate;
            // The operating user is also recorded as doctor and adviser, so these are non-zero
            // whenever UserID is.
            patientInfo.DoctorId = pmPatient.UserID;
            patientInfo.AdviserID = pmPatient.UserID;
            patientInfo.IsActive = true;
            // The spelling codes are computed from the name and stored in lower case;
            // SavePatientEx computes them the same way.
            patientInfo.PyCode = PyWbHelper.SixBitPYCode(patientInfo.Name).ToLower();
            patientInfo.WbCode = PyWbHelper.SixBitWBCode(patientInfo.Name).ToLower();
            string hostName = pmPatient.HostName;
            string ip = pmPatient.Ip;
            ReturnValue bgv = new ReturnValue();
            bool isModify = false;
            List<LogFieldChanged> logList = new List<LogFieldChanged>();
            // hosInfo is created here and captured by the action, so the values it receives during
            // Commit, such as its new ID, are read again after Commit to build the response.
            OuHosInfo hosInfo = new OuHosInfo();
            string modifiedName = "";
            try
            {
                #region 基本事务

                Action comm = () =>
                {
                    //建档
                    patientInfo.ModiTime = sysDate;//设置修改时间
                    // CardNo is never copied from the request, so a new patient always gets a
                    // generated number: first from the location-scoped procedure and, when that
                    // returns blank, from the CardNo sequence.
                    if (patientInfo.ID == 0)
                    {
                        if (string.IsNullOrWhiteSpace(patientInfo.CardNo))
                        {
                            patientInfo.CardNo = GenernateSequenceNoLoactionID(((int)SequenceType.PatientCardNumber).ToString(), "", patientInfo.LocationId).ToString();
                            if (string.IsNullOrWhiteSpace(patientInfo.CardNo)) patientInfo.CardNo = GetSequenceNum(EnumSequenceNumType.CardNo).ToString();
                        }
                        // The ID returned by Add is written back so that the registration created
                        // below links to the new patient.
                        patientInfo.ID = Add(patientInfo);
                    }
                    else
                    {
                        if (patientInfo.DoctorId == 0) patientInfo.DoctorId = pmPatient.UserID;

                        //修复修改患者页面修改建档号程序报错的问题
                        BsPatient stored = GetModelByID<BsPatient>(patientInfo.ID);
                        // The stored record is reloaded and its card number always wins over the
                        // request's, so a changed number in the request is ignored.
                        string postCardNo = stored.CardNo; 
                        if (patientInfo.CardNo != postCardNo)
                        {
                            patientInfo.CardNo = postCardNo;
                        }
                        // 网页只传以下字段（出生日期、身份证号、手机未传时不改），病人档案的其余字段（住址、医保号、既往史、绑定、建档时间等）保留库里的
                        stored.Name = patientInfo.Name; stored.Sex = patientInfo.Sex; stored.Age = patientInfo.Age; stored.AgeString = patientInfo.AgeString;
                        // Birth date, ID card and mobile change only when the request supplies
                        // them; fields the request does not carry keep their stored values.
                        if (patientInfo.BirthDate > DateTime.MinValue) stored.BirthDate = patientInfo.BirthDate;
                        if (!string.IsNullOrWhiteSpace(patientInfo.IdCardNo)) stored.IdCardNo = patientInfo.IdCardNo;
                        if (!string.IsNullOrWhiteSpace(patientInfo.Mobile)) { stored.Mobile = patientInfo.Mobile; stored.Phone = patientInfo.Phone; }
                        // The stored mobile and phone are copied back into patientInfo so that the
                        // registration's BookingTel uses them when the request had none.
                        patientInfo.Mobile = stored.Mobile; patientInfo.Phone = stored.Phone;
                        stored.PyCode = patientInfo.PyCode; stored.WbCode = patientInfo.WbCode; stored.ModiOperId = patientInfo.ModiOperId; stored.ModiTime = sysDate;
                        Update(stored);
                        // Card number, name and sex are copied onto every registration of this
                        // patient so those records match the updated patient.
                        Update<OuHosInfo>(new { CardNo = stored.CardNo, Name = stored.Name, Sex = stored.Sex }, t => t.PatId == stored.ID);
                    }
                   

                    //挂号
                    DateTime dtSys = System.DateTime.Now;//当前系统时间
                    // The booked window runs from now to two hours later, kept only as HH:mm text.
                    // Example: at 14:20 TimeBegin is "14:20" and TimeEnd "16:20"; at 23:00 TimeEnd
                    // is "01:00", earlier than the start.
                    DateTime dt = System.DateTime.Now.AddHours(2);//最后就诊时间
                    string startTime = dtSys.ToString("HH:mm");
                    string endTime = dt.ToString("HH:mm");

                    //如果使用语音进行挂号，预约时间为就诊时间的前后两个小时
                    hosInfo.IsTj = false;//使用语言挂号的代表非体检
                    hosInfo.Name = patientInfo.Name;
                    hosInfo.Sex = patientInfo.Sex;
                    hosInfo.AgeString = patientInfo.AgeString;
                    hosInfo.Age = patientInfo.Age;
                    hosInfo.BookingTel = patientInfo.MobileOrPhone;
                    hosInfo.OperId = patientInfo.OperID;
                    // The registering department is the patient's location.
                    hosInfo.RegDept = patientInfo.LocationId;
                    hosInfo.TimeBegin = startTime;
                    hosInfo.TimeEnd = endTime;
                    hosInfo.DoctorId = patientInfo.DoctorId;
                    hosInfo.AdviserID = patientInfo.AdviserID;
                    hosInfo.PatTypeId = patientInfo.PatTypeId;

                    // A pre-booking keeps RegTime at MinValue and carries the time in PRERegTime;
                    // other registrations get RegTime directly.
                    if (hosInfo.IsPreReg)//如果预约
                    {
                        hosInfo.PRERegTime = dtSys;
                        hosInfo.RegTime = System.DateTime.MinValue;//时间是默认值，是为了保存时间避免发生数据库变动时间格式错误的情况
                    }
                    else hosInfo.RegTime = dtSys;


                    bool isEdit = (hosInfo.ID == 0 ? false : true);
                    // From here the registration is tied to the patient saved above, and its name,
                    // card number and spelling codes are taken from that patient.
                    hosInfo.PatId = patientInfo.ID;
                    hosInfo.Name = patientInfo.Name;
                    hosInfo.CardNo = patientInfo.CardNo;
                    hosInfo.OperTime = sysDate;
                    hosInfo.PyCode = PyWbHelper.SixBitPYCode(hosInfo.Name).ToLower();
                    hosInfo.WbCode = PyWbHelper.SixBitWBCode(hosInfo.Name).ToLower();

                    if (hosInfo.ID == 0) // 新增门诊挂号信息
                    {
                        // Registration numbers come from the ClinicsNo sequence first and the
                        // location-scoped procedure second, the reverse of the card number order
                        // above.
                        if (string.IsNullOrWhiteSpace(hosInfo.MzRegNo))
                            hosInfo.MzRegNo = GetSequenceNum(EnumSequenceNumType.ClinicsNo).ToString();
                        if (string.IsNullOrWhiteSpace(hosInfo.MzRegNo)) hosInfo.MzRegNo = GenernateSequenceNoLoactionID(((int)EnumSequenceNumType.ClinicsNo).ToString(), "", patientInfo.LocationId).ToString();
                        // This runs before Add, so the current registration is not counted: any
                        // earlier registration of the patient makes this a return visit, and a
                        // just-created patient never is.
                        hosInfo.IsReturnVisit = GetList<OuHosInfo>(t => t.PatId == patientInfo.ID).Count > 0;//病人以前有过就诊的为复诊
                        // Add's returned ID is stored on hosInfo, which the response reads after
                        // Commit.
                        hosInfo.ID = Add(hosInfo);//新增后返回挂号信息ID

                        // The booked count is raised on the first schedule row for the adviser on
                        // the visit date, which is RegTime's date or PRERegTime's date when
                        // RegTime is MinValue. No matching row means no count is changed.
                        if (hosInfo.AdviserID > 0)	//更新科室医生预约排班表的已预约数量
                        {
                            OuAdviserSchedule tempAdvSchedule = this.GetList<OuAdviserSchedule>(t => t.ScheduleDate.Date == (hosInfo.RegTime == System.DateTime.MinValue ? hosInfo.PRERegTime.Date : hosInfo.RegTime.Date) && t.AdviserId == hosInfo.AdviserID).FirstOrDefault();
                            if (tempAdvSchedule != null)
                            {
                                tempAdvSchedule.BookTotal++;
                                tempAdvSchedule.BookLastTime = sysDate;
                                tempAdvSchedule.IsModify = true;
                                Update(tempAdvSchedule);
                            }
                        }
                    }
                    else//修改门诊挂号信息
                    {
                        OuHosInfo oldHosInfo = GetModelByID<OuHosInfo>(hosInfo.ID);
                        if (string.IsNullOrWhiteSpace(hosInfo.MzRegNo))//以防页面默认值为空报错问题
                        {
                            if (string.IsNullOrWhiteSpace(oldHosInfo.MzRegNo))
                            {
                                hosInfo.MzRegNo = GetSequenceNum(EnumSequenceNumType.ClinicsNo).ToString();
                                if (string.IsNullOrWhiteSpace(hosInfo.MzRegNo)) hosInfo.MzRegNo = GenernateSequenceNoLoactionID(((int)EnumSequenceNumType.ClinicsNo).ToString(), "", patientInfo.LocationId).ToString();
                            }
                            else hosInfo.MzRegNo = oldHosInfo.MzRegNo;
                        }
                        //如果修改医生，更新科室医生预约排班表的已预约数量
                        if (oldHosInfo.AdviserID > 0 && hosInfo.AdviserID != oldHosInfo.AdviserID)
                        {
                            OuAdviserSchedule tempAdvSchedule = this.GetList<OuAdviserSchedule>(t => t.ScheduleDate.Date == (hosInfo.RegTime == System.DateTime.MinValue ? hosInfo.PRERegTime.Date : hosInfo.RegTime.Date) && t.AdviserId == oldHosInfo.AdviserID).FirstOrDefault();
                            if (tempAdvSchedule != null)
                            {
                                tempAdvSchedule.BookTotal--;
                                tempAdvSchedule.IsModify = true;
                                Update(tempAdvSchedule);
                            }
                        }
                        hosInfo.IsTj = oldHosInfo.IsTj;
                        hosInfo.IsCharge = oldHosInfo.IsCharge;
                        if (Update(hosInfo) > 0)
                        {
                            //更新科室医生预约排班表的已预约数量

                            if (hosInfo.AdviserID != oldHosInfo.AdviserID)
                            {
                                OuAdviserSchedule tempAdvSchedule = this.GetList<OuAdviserSchedule>(t => t.ScheduleDate.Date == (hosInfo.RegTime == System.DateTime.MinValue ? hosInfo.PRERegTime.Date : hosInfo.RegTime.Date) && t.AdviserId == hosInfo.AdviserID).FirstOrDefault();
                                if (tempAdvSchedule != null)
                                {
                                    tempAdvSchedule.BookTotal++;
                                    tempAdvSchedule.IsModify = true;
                                    tempAdvSchedule.BookLastTime = sysDate;
                                    Update(tempAdvSchedule);
                                }
                            }

                            if (oldHosInfo.RegTime == System.DateTime.MinValue)
                            {
                                isModify = true;
                                modifiedName = GetModelByID<BsUser>(hosInfo.OperId).Name;

                                string oldReserveTime = oldHosInfo.PRERegTime.ToString("yyyy-MM-dd") + " " + oldHosInfo.TimeBegin + "-" + oldHosInfo.TimeEnd;
                                string newReserverTime = (hosInfo.RegTime != System.DateTime.MinValue ? hosInfo.RegTime.ToString("yyyy-MM-dd") : hosInfo.PRERegTime.ToString("yyyy-MM-dd")) + " " + hosInfo.TimeBegin + "-" + hosInfo.TimeEnd;
                                if (newReserverTime != oldReserveTime)
                                {
                                    string modifyReserveTimeMsg = string.Format("将【门诊号：{0} 档案号：{1} {2}】的预约时间由【{3}】改为【{4}】。", new object[] { oldHosInfo.MzRegNo, patientInfo.CardNo, patientInfo.Name, oldReserveTime, newReserverTime });
                                    logList.Add(Utils.GetLogFieldChanged((int)EnumLogType.OperationLog, "挂号预约", typeof(OuHosInfo).Name, hosInfo.OperId, modifiedName, hostName, ip, sysDate, modifyReserveTimeMsg, oldHosInfo.ID, "RegTime", oldReserveTime, newReserverTime));
                                }
                                if (hosInfo.DoctorId != oldHosInfo.DoctorId)
                                {
                                    string modifyDoctorMsg = string.Format("将【门诊号：{0} 档案号：{1} {2}】的预约医生由【{3}】改为【{4}】。", new object[] { oldHosInfo.MzRegNo, patientInfo.CardNo, patientInfo.Name, GetModelByID<BsUser>(oldHosInfo.DoctorId).Name, GetModelByID<BsUser>(hosInfo.DoctorId).Name });
                                    logList.Add(Utils.GetLogFieldChanged((int)EnumLogType.OperationLog, "挂号预约", typeof(OuHosInfo).Name, hosInfo.OperId, modifiedName, hostName, ip, sysDate, modifyDoctorMsg, oldHosInfo.ID, "RegTime", oldReserveTime, newReserverTime));
                                }
                            }
                        }
                    }
                    // Change-log entries gathered in this action are saved with it, and only when
                    // there are any.
                    if (logList.Count > 0) Save(logList, false);
                };
                // Patient, registration, schedule and log writes all run inside this single Commit
                // call.
                Commit(comm);

                #endregion
                // The response carries the registration's ID and number and the patient's ID and
                // card number, all filled while the action ran.
                PMTransmit transmit = new PMTransmit();
                transmit.CardNo = hosInfo.CardNo;
                transmit.OuHosinfoID = hosInfo.ID;
                transmit.PatID = hosInfo.PatId;
                transmit.MzRegNo = hosInfo.MzRegNo;
                bgv.ErrorCode = (int)ErrorCode.Success;
                bgv.Returns = transmit;
            }
            catch (Exception e)
            {
                bgv.ErrorCode = (int)ErrorCode.Error;
                // The error text includes the exception's source and stack trace besides its
                // message.
                bgv.ErrorMsg = "建档挂号失败！" + e.Message + "\r\n详细错误信息：" + string.Format("\r\n{0}\r\n{1}", e.Source, e.StackTrace);
            }
            return bgv;
        }
        /// <summary> 保存电子病历
        /// 保存电子病历
        /// </summary>
        public ReturnValue AddAdemr(AdEmr ademr)
        {
            ReturnValue bgv = new ReturnValue();
            try
            {
                // Add's return value, the new record's ID, is handed back to the caller in
                // Returns.
                int ID = Add(ademr);
                bgv.Returns = ID;
                bgv.ErrorCode = (int)ErrorCode.Success;
            }
            catch (Exception e)
            {

                bgv.ErrorMsg = e.Message;
            }
            return bgv;
        }

        /// <summary>
        /// 获取疾病
        /// </summary>
        /// <param name="Condition"></param>
        /// <returns></returns>
        public ReturnValue GetDisease(string Condition)
        {
            ReturnValue bgv = new ReturnValue();
            
            try
            {
                // A disease matches when its name or either spelling code contains Condition;
                // there is no active or location filter.
                List<BsDis> ltBsIll = DataRepository.GetQueryable<BsDis>().Where(item => item.Name.Contains(Condition)||item.PyCode.Contains(Condition)||item.WbCode.Contains(Condition)).ToList();

                bgv.ErrorCode = (int)ErrorCode.Success;
                bgv.Returns = ltBsIll;
            }
            catch (Exception e)
            {

                bgv.ErrorMsg = e.Message;
            }

            return bgv;
        }

        /// <summary>
        /// 获取评估
        /// </summary>
        /// <param name="Condition"></param>
        /// <returns></returns>
        public ReturnValue GetAssess(string Condition)
        {
            ReturnValue bgv = new ReturnValue();

            try
            {
                // Same substring search over name and both spelling codes, applied to assessments.
                List<Assessment> ltAssessment = DataRepository.GetQueryable<Assessment>().Where(item => item.Name.Contains(Condition) || item.PyCode.Contains(Condition) || item.WbCode.Contains(Condition)).ToList();

                bgv.ErrorCode = (int)ErrorCode.Success;
                bgv.Returns = ltAssessment;
            }
            catch (Exception e)
            {

                bgv.ErrorMsg = e.Message;
            }

            return bgv;
        }

        /// <summary>
        /// 获取患者分组
        /// </summary>
        /// <param name="Disease"></param>
        /// <returns></returns>
        public ReturnValue GetPatientGroup(string Disease)
        {
            ReturnValue bgv = new ReturnValue();

            try
            {
                // The disease name must match exactly; each distinct patient group text for it is
                // returned once.
                List<string> ltBsIll = DataRepository.GetQueryable<BsIll>().Where(item => item.Name == Disease).Select(item => item.PatientGroup).Distinct().ToList();
                
                bgv.ErrorCode = (int)ErrorCode.Success;
                bgv.Returns = ltBsIll;
            }
            catch (Exception e)
            {

                bgv.ErrorMsg = e.Message;
            }

            return bgv;
        }

        /// <summary>
        /// 获取治疗方式
        /// </summary>
        /// <param name="Disease"></param>
        /// <param name="PatientGroup"></param>
        /// <returns></returns>
        public ReturnValue GetTreatMent(string Disease,string PatientGroup)
        {
            ReturnValue bgv = new ReturnValue();

            try
            {
                // Returns the full rows for an exact disease name and patient group pair.
                List<BsIll> ltBsIll = DataRepository.GetQueryable<BsIll>().Where(item => item.Name == Disease && item.PatientGroup == PatientGroup).ToList();

                bgv.ErrorCode = (int)ErrorCode.Success;
                bgv.Returns = ltBsIll;
            }
            catch (Exception e)
            {

                bgv.ErrorMsg = e.Message;
            }

            return bgv;
        }

        /// <summary>
        /// 获取治疗重点
        /// </summary>
        /// <param name="Disease"></param>
        /// <param name="PatientGroup"></param>
        /// <returns></returns>
        public ReturnValue GetCurePrinciple(string Disease, string PatientGroup)
        {
            ReturnValue bgv = new ReturnValue();

            try
            {
                // The item-list rows are keyed by IllName, matched exactly together with the
                // patient group.
                List<BsItemList> ltItemList = DataRepository.GetQueryable<BsItemList>().Where(item => item.IllName == Disease && item.PatientGroup == PatientGroup).ToList();

                bgv.ErrorCode = (int)ErrorCode.Success;
                bgv.Returns = ltItemList;
            }
            catch (Exception e)
            {

                bgv.ErrorMsg = e.Message;
            }

            return bgv;
        }
        
        /// <summary> 根据多个医技类型获取医技项目目录(小平面使用)
        /// 根据多个医技类型获取医技项目目录(小平面使用)
        /// </summary>
        /// ErrorCode  0成功  -1失败
        public ReturnValue GetItemByDimCommonName(string[] lstCommonName, int LocationId)
        {
            ReturnValue bgv = new ReturnValue();
            try
            {
                // One query per name. The result maps each requested name to the items whose
                // CommonName contains it, so one item can appear under several names. A repeated
                // or null name makes ListDictionary.Add throw, which the catch turns into
                // ErrorMsg.
                ListDictionary ld = new ListDictionary();
                foreach (string CommonName in lstCommonName)
                {
                    List<BsItem> lstBsitem = DataRepository.GetQueryable<BsItem>().Where(item => item.LocationId == LocationId && item.CommonName.Contains(CommonName)).ToList();
                    ld.Add(CommonName, lstBsitem);
                }

                // Each name adds an entry even when its item list is empty, so this warning
                // appears only when the input array is empty.
                if (ld.Count == 0)
                {
                    bgv.WarningMsg = "没有查询到数据";
                }
                DictionaryEntry[] dir = new DictionaryEntry[ld.Count];
                // The ListDictionary is copied into a DictionaryEntry array in insertion order, so
                // entries follow the order of the input names.
                ld.CopyTo(dir, 0);
                bgv.ErrorCode = (int)ErrorCode.Success;
                bgv.Returns = dir;//将结果返回到前台
            }
            catch (Exception ex)
            {
                bgv.ErrorMsg = ex.Message;

            }
            return bgv;
        }

        public ReturnValue GetItemByCommonName(List<string> listCommonName, int LocationId)
        {
            ReturnValue bgv = new ReturnValue();
            try
            {
                ListDictionary ld = new ListDictionary();
                foreach (string itemCommonName in listCommonName)
                {
                    // Here CommonName must match exactly, and each item is reduced to ID,
                    // CommonNameId, CommonName, Name and PriceDiag before Distinct.
                    List<BsItem> lstBsitem = DataRepository.GetQueryable<BsItem>().Where(item => item.LocationId == LocationId && item.CommonName == itemCommonName).
                        Select(item => new BsItem{ ID = item.ID, CommonNameId = item.CommonNameId, CommonName = item.CommonName, Name = item.Name, PriceDiag = item.PriceDiag }).Distinct().ToList();
                    ld.Add(itemCommonName, lstBsitem);
                }

                if (ld.Count == 0)
                {
                    bgv.WarningMsg = "没有查询到数据";
                }
                DictionaryEntry[] dir = new DictionaryEntry[ld.Count];
                ld.CopyTo(dir, 0);
                bgv.ErrorCode = (int)ErrorCode.Success;
                bgv.Returns = dir;//将结果返回到前台
            }
            catch (Exception ex)
            {
                bgv.ErrorMsg = ex.Message;

            }
            return bgv;
        }
        /// <summary>
        /// 费别
        /// </summary>
        /// <returns></returns>
        public ReturnValue GetBsMzFeety()
        {
            ReturnValue bgv = new ReturnValue();
            try
            {
                // Select(item => item) passes rows through unchanged, so every fee type is
                // returned, inactive ones included.
                List<BsMzFeety> info=DataRepository.GetQueryable<BsMzFeety>().Select(item => item).ToList();
                bgv.ErrorCode = (int)ErrorCode.Success;
                bgv.Returns = info;
            }
            catch (Exception e)
            {
                bgv.ErrorMsg = e.Message;
            }
            return bgv;
        }
        /// <summary>
        /// 医疗项目目录
        /// </summary>
        public ReturnValue GetItemsByType(int FeemzID,int LocationId)
        {
            ReturnValue bgv = new ReturnValue();

            try
            {
                // Items of one fee type in one location, without an active filter.
                var lstitem = DataRepository.GetQueryable<BsItem>().Where(item =>item.LocationId == LocationId && item.FeeMzId==FeemzID).ToList();

                bgv.ErrorCode = (int)ErrorCode.Success;
                bgv.Returns = lstitem;
            }
            catch (Exception e)
            {

                bgv.ErrorMsg = e.Message;
            }

            return bgv;
        }
        /// <summary>
        /// 收费
        /// </summary>
        public ReturnValue SaveCharge(PMSaveBalanceInfo BalanceInfo)
        {
            ReturnValue rtn = new ReturnValue();

            try
            {
                // An invoice number already used anywhere stops the charge before any data is read
                // or written.
                List<OuInvoice> lstinvono = GetList<OuInvoice>(t => t.InvoNo == BalanceInfo.ouinvoice.InvoNo);
                if (lstinvono != null && lstinvono.Count > 0)
                {
                    rtn.ErrorCode = (int)ErrorCode.Error;
                    rtn.ErrorMsg = "发票号已经存在！";
                    return rtn;
                }
                
                // The server time becomes the charge date on recipes and distribution rows; the
                // invoice details' InputTime below uses the local clock instead.
                DateTime dt = this.GetServerTime();

                List<OuRecipe> lstOurecipe = new List<OuRecipe>();//+退药需要退处方
                List<OuRecipeDtl> lstOurecipeDtl = new List<OuRecipeDtl>();		//需要转换金额


                List<TjItemRecord> lstTjItemRecord = new List<TjItemRecord>();//检查检验类

                // Stays false when no invoice details are sent, and the registration's IsCharge is
                // then saved as false.
                bool isAllCharger = false; // 当前病人处方是否已全部收费

                // Every invoice detail is stamped with the same local time before saving.
                BalanceInfo.lstOuInvoiceDtl.ForEach(t => t.InputTime = DateTime.Now);

                List<OuDrugDistribute> lstOuDrugDistribute = new List<OuDrugDistribute>();

                // All recipe, detail, distribution and exam updates depend on at least one invoice
                // detail being present.
                if (BalanceInfo.lstOuInvoiceDtl.Count > 0)
                {
                    // 修改收费状态：处方信息 挂号信息 处方医嘱信息
                    // 获取当前处方
                    lstOurecipe = GetList<OuRecipe>(t => t.MzRegId == BalanceInfo.currentPatient.ID);
                    // 修改处方开账时间
                    foreach (var item in lstOurecipe)
                    {
                        // Every recipe of the registration gets the charge date, not only those
                        // whose details were selected.
                        item.OuChargeDate = dt;
                        item.IsModify = true;

                        // Recipes of the DRUG type get a pending distribution row carrying
                        // patient, registration and recipe.
                        if (item.LsRepType == (int)EnumLASType.DRUG) //如果是西药处方
                        {
                            lstOuDrugDistribute.Add(new OuDrugDistribute()
                            {
                                PatID = BalanceInfo.currentPatient.PatId,
                                MzRegId = BalanceInfo.currentPatient.ID,
                                PatName = BalanceInfo.currentPatient.PatientName,
                                RecipeId = item.ID,
                                IsDistributed = false,
                                ChargeTime = dt,
                                IsActive = true
                            });
                        }
                        // Recipes of the CHEMICAL_MEDICINE type get a distribution row the same
                        // way.
                        if (item.LsRepType == (int)EnumLASType.CHEMICAL_MEDICINE) //取药就是发药
                        {
                            lstOuDrugDistribute.Add(new OuDrugDistribute()
                            {
                                PatID = BalanceInfo.currentPatient.PatId,
                                MzRegId = BalanceInfo.currentPatient.ID,
                                PatName = BalanceInfo.currentPatient.PatientName,
                                RecipeId = item.ID,
                                IsDistributed = false,
                                ChargeTime = dt,
                                IsActive = true
                            });
                        }
                    }

                    //首先处理明细项
                    int[] strarr = lstOurecipe.Select(t => t.ID).ToArray();
                    // Loads the details of all this registration's recipes, selected or not, so
                    // the full-payment check below can see the rest.
                    lstOurecipeDtl = GetList<OuRecipeDtl>(t => strarr.Contains(t.RecipeId));	//结算这个病人的处方信息
                    // 根据选择的处方明细 修改   是否已经结账
                    int[] arrRecidtlid = BalanceInfo.lstOuInvoiceDtl.Select(t => t.RecipeItemId).ToArray();
                    // 如果病人该患者该处方存在已经收费未选取的则表示未全部结算，强制结算除外
                    isAllCharger = lstOurecipeDtl.Where(t => !arrRecidtlid.Contains(t.ID) && t.IsCharged == false).Count() > 0 ? false : true;
                    // From here only the details chosen on the invoice are kept for updating; this
                    // must follow the check above, which needs the whole list.
                    lstOurecipeDtl = (lstOurecipeDtl.Where(t => arrRecidtlid.Contains(t.ID))).ToList();
                    // Distribution rows are dropped for recipes that have no selected detail.
                    lstOuDrugDistribute.RemoveAll(t => !lstOurecipeDtl.Any(d => d.RecipeId == t.RecipeId));
                    // Each selected detail is marked charged and stamped with the invoice number.
                    lstOurecipeDtl.ForEach(t =>
                    {
                        t.ChrgsFlag = 1;
                        t.IsCharged = true;
                        t.INVONO = BalanceInfo.ouinvoice.InvoNo;
                        t.IsModify = true;
                    });
                    // Exam records linked to the selected detail IDs are marked charged as well.
                    lstTjItemRecord = GetList<TjItemRecord>(t => arrRecidtlid.Contains(t.OuRecipeDtlID));
                    lstTjItemRecord.ForEach(t =>
                    {
                        t.IsCharge = true;
                        t.IsModify = true;
                    });
                }

                OuHosInfo ouhos = GetModelByID<OuHosInfo>(BalanceInfo.currentPatient.ID);
                // The registration's charged flag follows the full-payment result computed above.
                ouhos.IsCharge = isAllCharger;//修改门诊挂号对象收费状态
                ouhos.IsModify = true;

                // With no diagnosing department, the charging location becomes both the department
                // and every invoice detail's executing location.
                if (ouhos.DiagnDept == 0)//如果患者没有选择就诊科室
                {
                    ouhos.DiagnDept = BalanceInfo.LocationId;
                    //医生工作站选择就诊科室后，会导致挂号页面的就诊科室会默认为医生工作站下的就诊科室，为了不影响计费统计，这里因为是收费，故把收费窗口的科室当作登录科室保存，加上上面修改就诊科室为挂号科室的代码，
                    BalanceInfo.lstOuInvoiceDtl.ForEach(t => t.ExecLocId = BalanceInfo.LocationId);
                }
                //如果是预约挂号
                if (ouhos.IsPreReg)
                {
                    // Same pre-booking fill as in SaveTreatmentPlan, using the charge date: an
                    // unset RegTime becomes that date plus TimeBegin, or that date at midnight
                    // when TimeBegin is blank.
                    if (ouhos.RegTime == System.DateTime.MinValue)//每次接诊时间不一样，看是哪个时间转成分钟（时间是在HH:mm格式之前转好的）
                    {
                        if (!string.IsNullOrWhiteSpace(ouhos.TimeBegin))
                            ouhos.RegTime = dt.Date.AddMinutes(TimeSpan.Parse(ouhos.TimeBegin).TotalMinutes);
                        else
                            ouhos.RegTime = dt.Date;
                        ouhos.PRERegTime = ouhos.RegTime;
                    }
                }
                
                // 之前从收费窗口的发票明细中获取，后调整为从收费窗口的已选信息获取，防止全退后源明细为0
                List<OuInvoiceInvItemSum> tmp =new EmitService.EmitService().ConvertTo<uspOuInvoiceInvItemGoupSumQry, OuInvoiceInvItemSum>(BalanceInfo.lstAssortmentSum);
                // An invoice with no location takes the registration's department, which the step
                // above may just have set.
                if (BalanceInfo.ouinvoice.LocationId == 0)
                {
                    BalanceInfo.ouinvoice.LocationId = ouhos.DiagnDept;
                }
                // All invoice, payment and status writes are placed in one action and run by
                // Commit below.
                Action comm = () =>
                    {

                        //获得单据ID并且赋给发票明细
                        int ouinvoiceID = SaveChild<OuInvoice, OuInvoiceDtl>(BalanceInfo.ouinvoice, BalanceInfo.lstOuInvoiceDtl, "InvoId", false);
                        // The invoice ID returned when the invoice and its details are saved is
                        // given to every payment row.
                        BalanceInfo.lstOuInvoicePay.ForEach(t => t.InvoId = ouinvoiceID);

                        // The category summaries get the same invoice ID and are flagged for
                        // saving.
                        tmp.ForEach(t =>
                            {
                                t.IsModify = true;
                                t.InvoId = ouinvoiceID;
                            });

                        // 修改药房信息
                        lstOuDrugDistribute.ForEach(t=> {
                            // Distribution rows take the invoice ID and number; their executing
                            // department is the invoice location.
                            t.InvoId = ouinvoiceID;
                            t.InvoNo = BalanceInfo.ouinvoice.InvoNo;
                            t.ExecDeptId = BalanceInfo.ouinvoice.LocationId;
                        });


                        // Package consumption, recipes, payments, details, exam records,
                        // summaries, registration and distribution rows are saved in this order.
                        Save(BalanceInfo.lstVipReckoningCharge, false); //套餐消费保存
                        Save(lstOurecipe, false);
                        Save(BalanceInfo.lstOuInvoicePay, false);
                        Save(lstOurecipeDtl, false);
                        Save(lstTjItemRecord, false);
                        Save(tmp, false);//单据分类统计表
                        Update(ouhos);
                        Save(lstOuDrugDistribute, false);
                        // Points and patient records are saved only when the request has any.
                        if (BalanceInfo.lstVipIntegralSave.Count > 0)
                        {
                            BalanceInfo.lstVipIntegralSave.ForEach(t => t.InvoID = ouinvoiceID);
                            Save(BalanceInfo.lstVipIntegralSave, false);
                        }
                        if (BalanceInfo.lstBsPatientSave.Count > 0)
                        {
                            Save(BalanceInfo.lstBsPatientSave, false);
                        }
                        // Member card payment runs last inside the same action and is given the
                        // invoice ID and registration ID.
                        AlneDor.Services.OuSystem.OuChargeService.PayByMemberCard(this, BalanceInfo, ouinvoiceID, ouhos.ID);
                    };

                Commit(comm);



                rtn.ErrorCode = (int)ErrorCode.Success;
                // Returns the ID property of the invoice object; the local ouinvoiceID exists only
                // inside the action.
                rtn.Returns = BalanceInfo.ouinvoice.ID;
                return rtn;
            }
            catch (Exception ex)
            {
                rtn.ErrorCode = (int)ErrorCode.Error;
                rtn.ErrorMsg = ex.Message;
                return rtn;
            }

        }
        /// <summary>  获取处方号
        /// 获取处方号
        /// </summary>
        /// ErrorCode  0成功  -1失败
        public ReturnValue GetRecipeNum()
        {
            ReturnValue bgv = new ReturnValue();
            try
            {
                //门诊处方号
                string RecipeNum = GetSequenceNum(EnumSequenceNumType.RecipeNO).ToString();
                // The next RecipeNO sequence value is handed back as text.
                bgv.Returns = RecipeNum;
                bgv.ErrorCode = (int)ErrorCode.Success;
            }
            catch (Exception ex)
            {
                bgv.ErrorCode = (int)ErrorCode.Error;
                bgv.ErrorMsg = ex.Message;
                return bgv;
            }
            return bgv;
        }

        /// <summary> 获取单据序列
        /// 获取单据序列
        /// </summary> 
        public long GetSequenceNum(EnumSequenceNumType sequenceNumType)
        {
            // The enum's numeric value, as text, names the sequence passed to the code service.
            return ServiceTaker.GetService<ICodeService>().Next(((int)sequenceNumType).ToString());
        }


        public string GenernateSequenceNoLoactionID(string sequenceName, string dynamicContent, int locationid)
        {
            try
            {
                // A named-parameter block calls the procedure with the sequence name, dynamic text
                // and location; the result comes back through an output cursor.
                string sql = @"begin
                         GETSEQUENCEBYLoactionID(v_sequencename => :v_sequencename,
                          v_dynamiccontent => :v_dynamiccontent,
                            v_locationid => :v_locationid,
                          cv_1 => :cv_1);
                        end;";
                // Parameters are added to the repository's SQL helper and passed back in with the
                // call.
                ISqlHelper helper = DataRepository.SqlHelper;
                helper.AddParameter(":v_sequencename", sequenceName);
                helper.AddParameter(":v_dynamiccontent", dynamicContent);
                helper.AddParameter(":v_locationid", locationid);
                helper.AddOutParameter(":cv_1", 121);
                DataTable dt = helper.ExecuteDataTable(sql, helper.Parameters);
                // The first cell of the first row is the number. A database null becomes ""
                // through ToString, and an empty table makes Rows[0] throw, which the catch also
                // turns into "".
                object value = dt.Rows[0][0];
                return value == null ? "" : value.ToString();
            }
            catch (Exception)
            {
                // Every failure yields "", which callers take as a signal to fall back to another
                // sequence.
                return "";
            }
        }
        /// <summary> 获取发票号
        /// 获取发票号
        /// </summary> 
        /// ErrorCode  0成功  -1失败
        public ReturnValue GetInvoiceNo()
        {
            ReturnValue bgv = new ReturnValue();
            try
            {
                //发票号
                string InvoiceNo = GenernateBillSequenceNo(((int)EnumBillSequenceName.ZY_INVOICENO).ToString(), "").ToString();
                // An empty result from the procedure means no number was produced, reported as an
                // Error.
                if (string.IsNullOrWhiteSpace(InvoiceNo))
                {
                    bgv.ErrorCode = (int)ErrorCode.Error;
                    bgv.ErrorMsg = "获取发票号失败！";
                    return bgv;
                }
                bgv.Returns = InvoiceNo;
                bgv.ErrorCode = (int)ErrorCode.Success;
            }
            catch (Exception ex)
            {
                bgv.ErrorCode = (int)ErrorCode.Error;
                bgv.ErrorMsg = ex.Message;
                return bgv;
            }
            return bgv;
        }
        #region //使用存储过程生成单据类型序号
        /// <summary>使用存储过程生成单据类型序号
        /// 使用存储过程生成单据类型序号
        /// </summary>
        /// <param name="sequenceName"></param>
        /// <param name="dynamicContent"></param>
        /// <returns></returns>
        public string GenernateBillSequenceNo(string sequenceName, string dynamicContent)
        {
            try
            {
                // Same call shape as the location-scoped helper, without a location parameter.
                string sql = @"begin
                         getbillsequence(v_sequencename => :v_sequencename,
                          v_dynamiccontent => :v_dynamiccontent,
                          cv_1 => :cv_1);
                        end;";
                ISqlHelper helper = DataRepository.SqlHelper;
                helper.AddParameter(":v_sequencename", sequenceName);
                helper.AddParameter(":v_dynamiccontent", dynamicContent);
                helper.AddOutParameter(":cv_1", 121);

                DataTable dt = helper.ExecuteDataTable(sql, helper.Parameters);

                object value = dt.Rows[0][0];
                // As above, a null or missing value ends as "" rather than an exception.
                return value == null ? "" : value.ToString();
            }
            catch (Exception)
            {
                return "";
            }
        }


        #endregion
        /// <summary>
        /// 获取病人照片
        /// </summary>
        /// <param name="patID"></param>
        /// <returns></returns>
        public ReturnValue GetPatientPhoto(int patID)
        {
            ReturnValue bgv = new ReturnValue();

            try
            {
                // Only the Photo column is loaded; if a patient has several photo rows, one of
                // them is returned.
                BsPatientPhoto PatientPhoto = DataRepository.GetQueryable<BsPatientPhoto>().Where(item => item.PatientId == patID).Select(item => new BsPatientPhoto { Photo = item.Photo }).FirstOrDefault();
                if (PatientPhoto != null)
                {
                    bgv.Returns = PatientPhoto.Photo;
                    
                }
                else
                {
                    // Without a photo the call still succeeds, with Returns left unset.
                    bgv.WarningMsg = "没有数据！！！";
                }
                bgv.ErrorCode = (int)ErrorCode.Success;
                return bgv;
            }
            catch (Exception e)
            {
                bgv.ErrorCode = (int)ErrorCode.Error;
                bgv.ErrorMsg = e.Message;
                return bgv;
            }
        }
        /// <summary> 获取门诊发票类型
        /// 获取门诊发票类型
        /// </summary>
        /// ErrorCode  0成功  -1失败
        public ReturnValue GetBsInvMzItem()
        {
            ReturnValue bgv = new ReturnValue();
            try
            {
                List<BsInvMzItem> BsInvMzItemList = DataRepository.GetQueryable<BsInvMzItem>().Where(item => item.IsActive).ToList();
                // Returns is set only when active invoice types exist; otherwise only the warning
                // is set.
                if (BsInvMzItemList.Count > 0)
                {
                    bgv.Returns = BsInvMzItemList;
                }
                else
                {
                    bgv.WarningMsg = "没有数据！！！";
                }
                bgv.ErrorCode = (int)ErrorCode.Success;
                return bgv;

            }
            catch (Exception ex)
            {
                bgv.ErrorCode = (int)ErrorCode.Error;
                bgv.ErrorMsg = ex.Message;
                return bgv;
            }
        }
        /// <summary> 获取BsUnitRatio单位比
        /// 获取BsUnitRatio单位比
        /// </summary>
        public ReturnValue GetBsUnitRatio(int locationID)
        {
            ReturnValue bgv = new ReturnValue();

            try
            {

                // All unit ratios for the location, unfiltered, as full entities.
                List<BsUnitRatio> lstbsunitratio = DataRepository.GetQueryable<BsUnitRatio>().Where(item => item.LocationID == locationID).ToList();
                if (lstbsunitratio.Count > 0)
                {
                    bgv.Returns = lstbsunitratio;
                }
                else
                {
                    bgv.WarningMsg = "没有数据！！！";
                }
                bgv.ErrorCode = (int)ErrorCode.Success;
                return bgv;

            }
            catch (Exception ex)
            {
                bgv.ErrorCode = (int)ErrorCode.Error;
                bgv.ErrorMsg = ex.Message;
                return bgv;
            }
        }

        public ReturnValue GetHuStores(int ItemID,int LocationID)
        {
            ReturnValue bgv = new ReturnValue();

            try
            {
                // All matching warehouses are loaded and the first is taken: active, ISWZGL set,
                // in the given location.
                BsHouse lstBsHouse = DataRepository.GetQueryable<BsHouse>().Where(item => item.LocationID == LocationID && item.IsActive==true && item.ISWZGL==true).ToList().FirstOrDefault();
                if (lstBsHouse !=null)
                {
                    List<HuStores>  lstStores = DataRepository.GetQueryable<HuStores>().Where(item=>item.ItemId==ItemID && item.HouseId == lstBsHouse.ID).ToList();
                    if (lstStores.Count == 0)
                    {
                        bgv.WarningMsg = "没有数据！！！";
                        // With no stock rows Returns is 0, the same type as the sum below.
                        bgv.Returns = 0;
                    }else
                    {
                        // Stock is the sum of StockNum across every row of this item in that
                        // warehouse.
                        bgv.Returns = lstStores.Sum(t=>t.StockNum);
                    }

                }
                else
                {
                    // Without such a warehouse the call succeeds with Returns unset.
                    bgv.WarningMsg = "该门诊机构没有物质仓库！！！";
                }
                bgv.ErrorCode = (int)ErrorCode.Success;
                return bgv;

            }
            catch (Exception ex)
            {
                bgv.ErrorCode = (int)ErrorCode.Error;
                bgv.ErrorMsg = ex.Message;
                return bgv;
            }
        }
        public ReturnValue GetBsPayWay()
        {
            ReturnValue bgv = new ReturnValue();

            try
            {
                 // Active payment ways reduced to ID, Name and Code.
                 List<BsPayWay> lstBsPayWay = DataRepository.GetQueryable<BsPayWay>().Where(item=>item.IsActive==true).Select(item=>new BsPayWay { ID=item.ID,Name=item.Name,Code=item.Code}).ToList();
                    if (lstBsPayWay.Count == 0)
                    {
                        bgv.WarningMsg = "没有数据！！！";
                        // An empty result sets Returns to the number 0 instead of an empty list,
                        // so callers must handle both shapes; the lookups below do the same.
                        bgv.Returns = 0;
                    }
                    else
                    {
                        bgv.Returns = lstBsPayWay;
                    }

                bgv.ErrorCode = (int)ErrorCode.Success;
                return bgv;

            }
            catch (Exception ex)
            {
                bgv.ErrorCode = (int)ErrorCode.Error;
                bgv.ErrorMsg = ex.Message;
                return bgv;
            }
        }
        public ReturnValue GetBsEduLevel()
        {
            ReturnValue bgv = new ReturnValue();
            try
            {
                // Active education levels reduced to Name and ID.
                List<BsEduLevel> info = DataRepository.GetQueryable<BsEduLevel>().Where(item=>item.IsActive==true).Select(item=>new BsEduLevel{Name=item.Name,ID=item.ID}).ToList();
                if (info.Count == 0)
                {
                    bgv.WarningMsg = "没有数据！！！";
                    bgv.Returns = 0;
                }
                else
                {
                    bgv.Returns = info;
                }

                bgv.ErrorCode = (int)ErrorCode.Success;
                return bgv;
            }
            catch (Exception ex)
            {
                bgv.ErrorCode = (int)ErrorCode.Error;
                bgv.ErrorMsg = ex.Message;
                return bgv;
            }
        }

        public ReturnValue GetBsAreaProvince()
        {
            ReturnValue bgv = new ReturnValue();

            try
            {
                // Active provinces reduced to Name and ID.
                List<BsAreaProvince> info = DataRepository.GetQueryable<BsAreaProvince>().Where(item => item.IsActive == true).Select(item => new BsAreaProvince { Name = item.Name, ID = item.ID }).ToList();
                if (info.Count == 0)
                {
                    bgv.WarningMsg = "没有数据！！！";
                    bgv.Returns = 0;
                }
                else
                {
                    bgv.Returns = info;
                }

                bgv.ErrorCode = (int)ErrorCode.Success;
                return bgv;
            }
            catch (Exception ex)
            {
                bgv.ErrorCode = (int)ErrorCode.Error;
                bgv.ErrorMsg = ex.Message;
                return bgv;
            }
        }

        public ReturnValue GetBsAreaRegion(int provId)
        {
            ReturnValue bgv = new ReturnValue();

            try
            {
                // Regions of one province, active only, with Name, ID, Code and ProvId.
                List<BsAreaRegion> info = DataRepository.GetQueryable<BsAreaRegion>().Where(item => item.IsActive == true&&item.ProvId==provId).Select(item => new BsAreaRegion { Name = item.Name, ID = item.ID,Code=item.Code,ProvId=item.ProvId}).ToList();
                if (info.Count == 0)
                {
                    bgv.WarningMsg = "没有数据！！！";
                    bgv.Returns = 0;
                }
                else
                {
                    bgv.Returns = info;
                }

                bgv.ErrorCode = (int)ErrorCode.Success;
                return bgv;
            }
            catch (Exception ex)
            {
                bgv.ErrorCode = (int)ErrorCode.Error;
                bgv.ErrorMsg = ex.Message;
                return bgv;
            }
        }

        public ReturnValue GetBsArea(int regionId)
        {
            ReturnValue bgv = new ReturnValue();
            try
            {
                // Areas of one region, active only, with Name, ID, Code, RegionId and PostCode.
                List<BsArea> info = DataRepository.GetQueryable<BsArea>().Where(item => item.IsActive == true && item.RegionId == regionId).Select(item => new BsArea { Name = item.Name, ID = item.ID, Code = item.Code, RegionId = item.RegionId, PostCode=item.PostCode }).ToList();
                if (info.Count == 0)
                {
                    bgv.WarningMsg = "没有数据！！！";
                    bgv.Returns = 0;
                }
                else
                {
                    bgv.Returns = info;
                }

                bgv.ErrorCode = (int)ErrorCode.Success;
                return bgv;
            }
            catch (Exception ex)
            {
                bgv.ErrorCode = (int)ErrorCode.Error;
                bgv.ErrorMsg = ex.Message;
                return bgv;
            }
        }

        public ReturnValue GetBsNation()
        {
            ReturnValue bgv = new ReturnValue();
            try
            {
                // Active nations reduced to Name and ID.
                List<BsNation> info = DataRepository.GetQueryable<BsNation>().Where(item => item.IsActive == true).Select(item => new BsNation { Name = item.Name, ID = item.ID}).ToList();
                if (info.Count == 0)
                {
                    bgv.WarningMsg = "没有数据！！！";
                    bgv.Returns = 0;
                }
                else
                {
                    bgv.Returns = info;
                }

                bgv.ErrorCode = (int)ErrorCode.Success;
                return bgv;
            }
            catch (Exception ex)
            {
                bgv.ErrorCode = (int)ErrorCode.Error;
                bgv.ErrorMsg = ex.Message;
                return bgv;
            }
        }

        public ReturnValue GetBsDiseaseHistory()
        {
            ReturnValue bgv = new ReturnValue();
            try
            {
                // Active disease-history entries reduced to Name and ID.
                List<BsDiseaseHistory> info = DataRepository.GetQueryable<BsDiseaseHistory>().Where(item => item.IsActive == true).Select(item => new BsDiseaseHistory { Name = item.Name, ID = item.ID }).ToList();
                if (info.Count == 0)
                {
                    bgv.WarningMsg = "没有数据！！！";
                    bgv.Returns = 0;
                }
                else
                {
                    bgv.Returns = info;
                }

                bgv.ErrorCode = (int)ErrorCode.Success;
                return bgv;
            }
            catch (Exception ex)
            {
                bgv.ErrorCode = (int)ErrorCode.Error;
                bgv.ErrorMsg = ex.Message;
                return bgv;
            }
        }

        public ReturnValue GetTmpEmr()
        {
            ReturnValue bgv = new ReturnValue();
            try
            {
                // Active templates with UseType, Code, Name and ID.
                List<TmpEmr> info = DataRepository.GetQueryable<TmpEmr>().Where(item => item.IsActive == true).Select(item => new TmpEmr { UseType=item.UseType,Code=item.Code,Name = item.Name, ID = item.ID }).ToList();
                if (info.Count == 0)
                {
                    bgv.WarningMsg = "没有数据！！！";
                    bgv.Returns = 0;
                }
                else
                {
                    bgv.Returns = info;
                }

                bgv.ErrorCode = (int)ErrorCode.Success;
                return bgv;
            }
            catch (Exception ex)
            {
                bgv.ErrorCode = (int)ErrorCode.Error;
                bgv.ErrorMsg = ex.Message;
                return bgv;
            }
        }

        public ReturnValue GetBsPatDisease(int patientId)
        {
            ReturnValue bgv = new ReturnValue();
            try
            {
                // Every disease row of the patient, as full entities.
                List<BsPatDisease> info = DataRepository.GetQueryable<BsPatDisease>().Where(item => item.Patid==patientId).ToList();
                if (info.Count == 0)
                {
                    bgv.WarningMsg = "没有数据！！！";
                    bgv.Returns = 0;
                }
                else
                {
                    bgv.Returns = info;
                }

                bgv.ErrorCode = (int)ErrorCode.Success;
                return bgv;
            }
            catch (Exception ex)
            {
                bgv.ErrorCode = (int)ErrorCode.Error;
                bgv.ErrorMsg = ex.Message;
                return bgv;
            }
        }
        public ReturnValue GetBsPatientById(int patientId,int locationId)
        {
            ReturnValue bgv = new ReturnValue();
            try
            {
                // The patient must belong to the given location; an ID from another location gives
                // the warning with Returns 0.
                BsPatient info = DataRepository.GetQueryable<BsPatient>().Where(item => item.ID == patientId&& item.LocationId== locationId).FirstOrDefault();
                if (info == null)
                {
                    bgv.WarningMsg = "没有数据！！！";
                    bgv.Returns = 0;
                }
                else
                {
                    bgv.Returns = info;
                }

                bgv.ErrorCode = (int)ErrorCode.Success;
                return bgv;
            }
            catch (Exception ex)
            {
                bgv.ErrorCode = (int)ErrorCode.Error;
                bgv.ErrorMsg = ex.Message;
                return bgv;
            }
        }

        public ReturnValue SavePatientEx(BsPatient infoBsPatient, List<BsPatDisease> infoBsFamily)
        {
            ReturnValue returnValue=new ReturnValue();
            // Success is preset here and set again after Commit; the catch is the only place that
            // changes it to Error.
            returnValue.ErrorCode = (int)ErrorCode.Success;
            try
            {
                Action comm = () =>
                {


                    // The spelling codes are rebuilt from the name on every save, whether new or
                    // updated.
                    infoBsPatient.PyCode = PyWbHelper.SixBitPYCode(infoBsPatient.Name).ToLower();
                    infoBsPatient.WbCode = PyWbHelper.SixBitWBCode(infoBsPatient.Name).ToLower();
                    if (infoBsPatient.ID == 0)
                    {
                        // 新建档的病人有效、记建档时间（与前台和网页建档挂号相同；病人查询只列有效的、按建档时间取）
                        infoBsPatient.IsActive = true;
                        // A new patient is made active and, when no operation time was sent,
                        // stamped with server time.
                        if (infoBsPatient.OperTime == DateTime.MinValue) infoBsPatient.OperTime = GetServerTime();
                        if (string.IsNullOrWhiteSpace(infoBsPatient.CardNo))
                        {
                            // The card number comes from the location-scoped procedure, or from
                            // the CardNo sequence when that is blank, and then has the current
                            // millisecond appended. Example: "1005" at millisecond 37 becomes
                            // "100537"; the suffix is not zero-padded, so lengths vary.
                            string pmo = ServiceTaker.GetService<ICommonServices>().GenernateSequenceNoLoactionID(((int)SequenceType.PatientCardNumber).ToString(), "", infoBsPatient.LocationId).ToString();
                            if (pmo == "") infoBsPatient.CardNo = pmo = ServiceTaker.GetService<ICommonServices>().GetSequenceNum(EnumSequenceNumType.CardNo).ToString(); 
                            infoBsPatient.CardNo =  (pmo + DateTime.Now.Millisecond);
                        }
                        // The ID returned by Add is given to every relative row before they are
                        // saved.
                        int id = Add(infoBsPatient);
                        infoBsFamily.ForEach(t => t.Patid = id);
                        Save(infoBsFamily, false);//保存社会关系
                    }
                    else
                    {
                        // The whole patient object is updated as sent, then card number, name and
                        // sex are copied onto all its registrations.
                        Update(infoBsPatient);
                        Update<OuHosInfo>(new { CardNo = infoBsPatient.CardNo, Name = infoBsPatient.Name, Sex = infoBsPatient.Sex }, m => m.PatId == infoBsPatient.ID);
                        infoBsFamily.ForEach(t => t.Patid = infoBsPatient.ID);
                        // Relatives of an existing patient are linked to it and flagged IsModify
                        // before saving.
                        infoBsFamily.ForEach(t=>t.IsModify = true);
                        Save(infoBsFamily, false);//保存社会关系
                    }
                    returnValue.Returns = infoBsPatient.ID;
                };

                Commit(comm);

                returnValue.ErrorCode = (int)ErrorCode.Success;
                return returnValue;
            }
            catch (Exception e)
            {
                returnValue.ErrorCode = (int)ErrorCode.Error;
                // The error text includes the exception's source and stack trace.
                returnValue.ErrorMsg = "建档保存失败！" + e.Message + "\r\n详细错误信息：" + string.Format("\r\n{0}\r\n{1}", e.Source, e.StackTrace);
                return returnValue;
            }

        }

        public ReturnValue SavePhoto(int patientId, byte[] photo, bool isUpdate)
        {
            ReturnValue returnValue = new ReturnValue();
            try
            {
                // A non-positive patient ID or a null photo does nothing and still returns Success
                // with Returns unset.
                if (patientId > 0&& photo!=null)
                {
                    if (isUpdate)
                    {
                        // When replacing, every stored photo of the patient is deleted before the
                        // new one is added; these calls run directly, not inside a Commit action.
                        Delete<BsPatientPhoto>(t => t.PatientId == patientId, false);
                    }
                    BsPatientPhoto bsPatientPhoto = new BsPatientPhoto();
                    bsPatientPhoto.PatientId = patientId;
                    bsPatientPhoto.Photo = photo;
                    // The new photo row's ID is returned.
                    returnValue.Returns = Add(bsPatientPhoto);
                }
                returnValue.ErrorCode = (int)ErrorCode.Success;
                return returnValue;
            }
            catch (Exception e)
            {
                returnValue.ErrorCode = (int)ErrorCode.Error;
                returnValue.ErrorMsg = "保存失败！" + e.Message + "\r\n详细错误信息：" + string.Format("\r\n{0}\r\n{1}", e.Source, e.StackTrace);
                return returnValue;
            }
        }
    }
}
