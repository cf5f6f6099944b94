/*
 * Handles the outpatient visit side: saving charge recipes and treatment plans with their details
 * and execution orders, reading bookings and medical records, building tooth-position report rows,
 * and storing several plain lists. Each save method that writes several tables puts its writes in
 * an Action passed to Commit and reports the result in a ReturnValue, with ErrorCode 0 for success
 * and -1 with the exception message appended for failure, instead of throwing.
 * SaveOuClinicDiagnosis and SaveTreatmentPlan apply the same execution-order rule: a detail marked
 * IsAttach with no orders gets none, a MedicalFee detail gets one order per unit of quantity, and
 * executed orders block deleting the detail. GetToothCaseHistoryFromToothEmr turns five record
 * kinds into report rows, formatting their tooth codes through GetToothSplit and NumberToRoman.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AlneDor.IServices.OuSystem;
using AlneDor.Framework.Services;
using AlneDor.Model.Custom;
using AlneDor.IServices.OuSystem;
using AlneDor.IServices.Common;
using AlneDor.Model;
using AlneDor.IBusiness.OuSystem;
using AlneDor.Services.Common;
using AlneDor.Model.Parameter;
using AlneDor.Model.EnumDefine;
using AlneDor.Utilities;
using System.Linq.Expressions;

namespace AlneDor.Services.OuSystem
{
    /// <summary>
    /// 门诊诊断服务类
    /// </summary>
    public partial class OuClinicDiagnosisService : DBServiceBase, IOuClinicDiagnosisService
    {
        /* 临时变量
         * 保存医生预约时间段集合，用于执行sql时sql参数
         */
        private List<BsRegSpanSub> _LstBsRegSpanSub = new List<BsRegSpanSub>();

        /// <summary>
        /// Lists the item names on every recipe detail of one visit as a single string, ready to
        /// show in a text cell. An empty result gives an empty string.
        /// </summary>
        public string GetNewPatientItemName(int mzregID)
        {
            string strItemName = "";
            var ourecp = this.DataRepository.GetQueryable<OuRecipe>();
            var ourdtl = this.DataRepository.GetQueryable<OuRecipeDtl>();
            // Recipes are joined to their details on recipe ID and filtered by visit. Only
            // ItemName is projected, so the other fields of each returned OuRecipeDtl keep their
            // defaults. No ordering is applied, so the names come in the order the query returns
            // them.
            var q1 = ourecp.Join(ourdtl
                , ourecp1 => ourecp1.ID, ourdtl1 => ourdtl1.RecipeId
                , (ourecp1, ourdtl1) => new { ourecp = ourecp1, ourdtl = ourdtl1 })
                .Where(t => t.ourecp.MzRegId == mzregID)
                .Select(t => new OuRecipeDtl
                {
                    ItemName = t.ourdtl.ItemName
                });
            // ToList is where the query runs against the repository. Everything after it works on
            // the loaded list in memory.
            List<OuRecipeDtl> dtlList = q1.ToList();
            if (dtlList.Count > 0)
            {
                for (int i = 0; i < dtlList.Count; i++)
                {
                    // Names at even positions end in a newline and names at odd positions end in a
                    // tab. For example, A, B and C give "A\nB\tC\n", and a single name A gives
                    // "A\n".
                    if (i % 2 == 0)
                        strItemName = strItemName + dtlList[i].ItemName + "\n";
                    else
                        strItemName = strItemName + dtlList[i].ItemName + "\t";
                }

            }


            return strItemName;
        }


        /// <summary>
        /// 保存门诊收费处方
        /// </summary>
        /// <param name="lstOuRecipeDtl"></param>
        /// <param name="currentPatient"></param>
        /// <param name="loctionid"></param>
        /// <param name="hospitalId"></param>
        /// <param name="doctorId"></param>
        /// <returns></returns>
        public ReturnValue SaveOuClinicDiagnosis(List<UspToothChargeRecipeDtl> lstOuRecipeDtl, uspHisOuPatientQry currentPatient,
            int loctionid, int hospitalId, int doctorId, bool IsDisposal)
        {
            // There are two paths. If any screen row carries a RecipeId above 0, that recipe is
            // reused: the callback deletes stale uncharged details, adds the new lines, and
            // updates the kept lines and their execution orders. Otherwise a new MedicalFee recipe
            // header is filled in and saved with the new lines through SaveChild. Both paths
            // update the visit record in the same Commit. Any exception, including the "already
            // executed" checks, becomes ErrorCode -1 with its message.
            ReturnValue rtnValue = new ReturnValue();
            // This is a deferred query over the parameter list and is evaluated again at each
            // Count and FirstOrDefault. The list is not changed within this method, so every
            // evaluation gives the same rows.
            var lstOuRecipeDtlEx = lstOuRecipeDtl.Where(t => t.RecipeId > 0);

            // One server timestamp is taken up front and reused for the recipe time, the input
            // time, the arrival time and CompleteTime. All of them therefore agree within a single
            // save.
            DateTime time = base.GetServerTime();

            int recipeid = 0;
            OuRecipe ourecipe = new OuRecipe();
            if (lstOuRecipeDtlEx.Count() > 0)
            {
                // The first row with a RecipeId decides which recipe every new line is attached
                // to. This holds even if other rows name a different RecipeId.
                recipeid = lstOuRecipeDtlEx.FirstOrDefault().RecipeId;
            }
            else
            {
                // The header is filled in only on the new-recipe path. The visit ID becomes
                // MzRegId, the type is fixed to MedicalFee, and the priority, pending and executed
                // flags all start false.
                ourecipe.MzRegId = currentPatient.ID;
                ourecipe.LsRepType = (int)EnumOuPatType.MedicalFee;
                // A new recipe number is drawn from the OuRecipe sequence and stored as a string.
                // The new details copy this number further down.
                ourecipe.RecipeNum = new CommonService().GetSequenceNum(EnumSequenceNumType.OuRecipe).ToString();
                ourecipe.RecipeTime = time;
                ourecipe.LocationId = loctionid;
                ourecipe.DoctorId = doctorId;
                ourecipe.IsPriority = false;
                ourecipe.IsPend = false;
                ourecipe.IsExecuted = false;
                ourecipe.HospitalID = hospitalId;
                ourecipe.PatId = currentPatient.PatId;
            }

            List<OuRecipeDtl> listOuRecipeDtl = new List<OuRecipeDtl>();
            // Uncharged lines the screen loaded (RecipeDtlId set) keep their own row, and with it
            // their execution orders; only the quantity (with its amount) and discount edited on the screen are written back.
            var keep = lstOuRecipeDtl.Where(t => t.RecipeDtlId > 0 && !t.IsCharged).ToList();
            // keepIds is captured by the callback for two uses: it excludes kept lines from the
            // deletion candidates, and it loads their execution orders together with the
            // candidates' orders.
            var keepIds = keep.Select(t => t.RecipeDtlId).ToList();
            foreach (UspToothChargeRecipeDtl item in lstOuRecipeDtl)
            {
                // Rows without a Name are blank grid lines and are not saved. Charged rows stay
                // on the recipe as they are, so they are not saved again; loaded lines are kept above.
                if (item.Name != null && !item.IsCharged && item.RecipeDtlId == 0)
                {
                    // Each new grid line becomes a fresh OuRecipeDtl whose ID is still unset. It
                    // is written only inside the callback, after its RecipeId has been set or
                    // through SaveChild.
                    OuRecipeDtl ourecipeDtl = new OuRecipeDtl();
                    ourecipeDtl.P1 = item.P1;
                    ourecipeDtl.P2 = item.P2;
                    ourecipeDtl.P3 = item.P3;
                    ourecipeDtl.P4 = item.P4;
                    ourecipeDtl.IsDisposal = item.IsDisposal;
                    // ListNum and GroupNum are fixed at 1 for every line saved from this screen.
                    ourecipeDtl.ListNum = 1;
                    ourecipeDtl.ItemId = item.ItemID;
                    ourecipeDtl.ItemName = item.Name;
                    ourecipeDtl.GroupNum = 1;
                    // The screen's Amount is a quantity, and it becomes both Totality and Dosage.
                    // The kept-line update further down writes only Totality.
                    ourecipeDtl.Totality = ourecipeDtl.Dosage = item.Amount;
                    // The diagnosis unit ID is used as both the taking unit and the diagnosis
                    // unit.
                    ourecipeDtl.UnitTakeId = ourecipeDtl.UnitDiagId = item.UnitDiagID;
                    // New lines are stored with IsAttach set. Because they also get no execution
                    // orders, the order rule in this method and in SaveTreatmentPlan skips them.
                    ourecipeDtl.IsAttach = true;
                    ourecipeDtl.IsOtherFee = false;
                    ourecipeDtl.Memo = item.Usage;
                    ourecipeDtl.IsCharged = false;
                    ourecipeDtl.IsIssue = false;
                    ourecipeDtl.IsBack = false;
                    ourecipeDtl.IsDoctorInput = true;
                    ourecipeDtl.LocationId = loctionid;
                    ourecipeDtl.DoctorId = doctorId;
                    ourecipeDtl.InputTime = time;
                    ourecipeDtl.PatTypeName = currentPatient.PatTypeName;
                    ourecipeDtl.IsAutoCharge = false;
                    ourecipeDtl.PriceDiag = item.PriceDiag;
                    // The stored Amount is the quantity times the unit price, for example 3 × 50 =
                    // 150. DiscDiag is copied separately and is not applied to this figure.
                    ourecipeDtl.Amount = item.Amount * item.PriceDiag;
                    ourecipeDtl.DiscDiag = item.DiscDiag;
                    // The unit name shown on the screen is kept in TestMemo.
                    ourecipeDtl.TestMemo = item.UnitDiag;
                    ourecipeDtl.RecipeNum = ourecipe.RecipeNum;
                    listOuRecipeDtl.Add(ourecipeDtl);
                }
            }

            try
            {
                // The visit is read inside the try block, so a failure here is reported through
                // the ReturnValue. Setting DiagnDept records the clinic where this save happened.
                var info = GetModelByID<OuHosInfo>(currentPatient.ID);
                info.DiagnDept = loctionid;
                if (info.IsPreReg && info.RegTime == DateTime.MinValue)
                {
                    // 到诊：别的日子的预约移到到诊这天，同治疗方案与收费
                    info.RegTime = time;
                    // The booking date moves only when it falls on another day. A booking for 3
                    // days ago is moved to now, while a booking for today keeps its original time
                    // slot.
                    if (info.PRERegTime.Date != time.Date)
                        info.PRERegTime = time;
                }
                // Only one of the two branches below assigns the callback. Nothing is written
                // until Commit runs it.
                Action cb = null;

                // When a different doctor saves, the visit is moved to that doctor and repriced.
                // Prices come from the BsRegPatAmount row that matches the doctor's registration
                // type and the visit's patient type.
                if (info.DoctorId != doctorId)
                {
                    var doc = GetModelByID<BsUser>(doctorId);
                    // If several price rows match, the first one is used. With no match, all four
                    // fee fields are set to 0.
                    var regMode = GetList<BsRegPatAmount>(t => t.RegTypeID == doc.RegTypeId && t.PatTypeID == info.PatTypeId).FirstOrDefault();
                    if (regMode == null)
                    {
                        info.DoctorId = doctorId;
                        info.RegTypeId = doc.RegTypeId;
                        info.RegFee = 0;
                        info.OtherFee1 = 0;
                        info.OtherFee2 = 0;
                        info.DiagnoFee = 0;
                    }
                    else
                    {
                        info.DoctorId = doctorId;
                        info.RegTypeId = doc.RegTypeId;
                        info.RegFee = regMode.RegFee;
                        info.OtherFee1 = regMode.OtherFee1;
                        info.OtherFee2 = regMode.OtherFee2;
                        info.DiagnoFee = regMode.DiagnoFee;
                    }
                }

                // This is the reuse path. Everything in the callback runs inside the single
                // Commit, so deletions, saves and order changes are handled as one unit.
                if (lstOuRecipeDtlEx.Count() > 0)
                {
                    // Only uncharged details of the same disposal kind as this save, on any of the visit's
                    // recipes (the screen loads them all), and not on the screen's list, are replaced. Charged lines,
                    // lines already executed (as the plan screens refuse to delete them) and lines of the
                    // other kind stay; this screen's own lines are stored done with no orders and may go.
                    cb = () =>
                    {
                        // The visit's recipe IDs are read when the callback runs, not when the
                        // method starts.
                        List<int> recipeIds = this.GetList<OuRecipe>(t => t.MzRegId == currentPatient.ID).Select(t => t.ID).ToList();
                        List<int> goneIds = new List<int>();
                        // New lines are not yet saved and kept lines are excluded by keepIds, so
                        // only stored details that are missing from the screen can be candidates.
                        // The IsDisposal filter means a save for one kind never removes lines of
                        // the other kind.
                        List<OuRecipeDtl> candidates = this.GetList<OuRecipeDtl>(t => recipeIds.Contains(t.RecipeId) && !t.IsCharged && t.IsDisposal == IsDisposal && !keepIds.Contains(t.ID));
                        // 去掉的与保留的明细的执行单一次读出
                        List<int> dtlIds = candidates.Select(t => t.ID).Concat(keepIds).ToList();
                        // ToLookup groups the orders by detail ID. Indexing it with an ID that has
                        // no orders returns an empty sequence rather than throwing.
                        ILookup<int, BsExecutiveorder> ordersOf = this.GetList<BsExecutiveorder>(t => dtlIds.Contains(t.Ourecipedtlid)).ToLookup(t => t.Ourecipedtlid);
                        foreach (var d in candidates)
                        {
                            var orders = ordersOf[d.ID].ToList();
                            // A candidate marked IsAttach that already has orders is left in
                            // place. Any other candidate is deleted, unless it has executed
                            // orders.
                            if (d.IsAttach && orders.Count > 0)
                                continue;
                            // 执行过一部分的明细也不能删去（同数量不能少于已执行次数）
                            int done = orders.Count(x => x.IsExecutive);
                            // The exception stops the callback, so the save fails as a whole. The
                            // catch turns this into ErrorCode -1 with the text
                            // "保存失败：<item>已执行<n>次，不能删除！".
                            if (done > 0)
                                throw new Exception("：" + d.ItemName + "已执行" + done + "次，不能删除！");
                            goneIds.Add(d.ID);
                        }
                        // All doomed rows go in one delete. An empty goneIds matches no rows.
                        this.Delete<OuRecipeDtl>(t => goneIds.Contains(t.ID));
                        // New lines get the reused recipe's ID before the batch save.
                        listOuRecipeDtl.ForEach(t => t.RecipeId = recipeid);
                        this.Save(listOuRecipeDtl);
                        // A kept line's stored row takes the screen's quantity and discount. A kept treatment-fee (type 1)
                        // line gets one execution order per unit, as the plan save gives it; a lowered quantity drops the
                        // surplus pending orders (executed ones stay, and the quantity may not go below them).
                        foreach (var i in keep)
                        {
                            // Each kept line is reloaded by its detail ID, and then quantity,
                            // discount and amount are overwritten with the screen's values.
                            OuRecipeDtl stored = this.GetModelByID<OuRecipeDtl>(i.RecipeDtlId);
                            stored.Totality = i.Amount;
                            stored.DiscDiag = i.DiscDiag;
                            // The amount is recomputed from the screen's unit price, so a price
                            // shown on the screen replaces the stored one in this total.
                            stored.Amount = i.Amount * i.PriceDiag;
                            this.Update(stored);
                            // Only MedicalFee lines have their execution orders adjusted. Other
                            // kept lines stop after the value update.
                            if (stored.LsRepType != (int)EnumOuPatType.MedicalFee)
                                continue;
                            // These orders were read before this loop made any change, so the
                            // counts below reflect the state at the start of the callback.
                            var orders = ordersOf[i.RecipeDtlId].ToList();
                            // 本界面所加的明细记为完成、没有执行单（同方案保存，不给执行单）
                            if (orders.Count == 0 && stored.IsAttach)
                                continue;
                            // The quantity may not drop below the executed count. For example,
                            // with 2 executed orders a quantity of 1 throws and fails the whole
                            // save.
                            int done = orders.Count(x => x.IsExecutive);
                            if (i.Amount < done)
                                throw new Exception("：" + i.Name + "已执行" + done + "次，数量不能少于已执行次数！");
                            // Pending orders are added until there are as many orders as units.
                            // For example, quantity 5 with 3 existing orders adds 2. The int cast
                            // drops any fraction of the quantity.
                            for (int n = orders.Count; n < (int)i.Amount; n++)
                                this.Add(new BsExecutiveorder { IsExecutive = false, Ourecipedtlid = i.RecipeDtlId });
                            // Surplus pending orders are deleted. For example, 4 orders with 1
                            // executed and quantity 2 remove 2 pending orders, leaving 2. When the
                            // quantity is not below the order count, Take gets zero or less and
                            // yields nothing.
                            foreach (var o in orders.Where(x => !x.IsExecutive).Take(orders.Count - (int)i.Amount))
                                this.Delete<BsExecutiveorder>(t => t.ID == o.ID);
                            // 去掉的是余下全部待执行的时，明细执行完毕（同医嘱执行的完成）
                            if (orders.Any(x => x.IsExecutive) && orders.Any(x => !x.IsExecutive) && orders.Count(x => !x.IsExecutive) <= orders.Count - (int)i.Amount)
                                this.Update<OuRecipeDtl>(new { IsAttach = true, CompleteTime = time }, t => t.ID == i.RecipeDtlId);
                        }
                        // The visit changes (department, arrival, doctor and fees) are written
                        // last, inside the same Commit.
                        this.Update(info);
                    };
                }
                else
                {
                    cb = () =>
                    {
                        // In the new-recipe path the header and its new lines are saved together
                        // through SaveChild, and then the visit is updated.
                        this.SaveChild<OuRecipe, OuRecipeDtl>(ourecipe, listOuRecipeDtl);
                        this.Update(info);
                    };
                }
                // Exceptions raised in the callback surface here and are handled by the catch
                // below. On success the fixed success message is returned.
                Commit(cb);
                rtnValue.ErrorCode = 0;
                rtnValue.ErrorMsg = "保存成功";
                return rtnValue;
            }
            catch (Exception ex)
            {
                // Every failure, including the executed-order checks, returns ErrorCode -1 with
                // "保存失败" followed by the exception message.
                rtnValue.ErrorCode = -1;
                rtnValue.ErrorMsg = "保存失败" + ex.Message;
                return rtnValue;
            }
        }

        /// <summary>
        /// 查询所有医生
        /// </summary>
        /// <returns></returns>
        public List<BsUser> GetAllUser()
        {
            // Returns every BsUser row with no filter. The Select here only passes each user
            // through unchanged.
            var q1 = base.DataRepository.GetQueryable<BsUser>();
            var q2 = q1.Select(usr => usr);
            return q2.ToList();
        }

        /// <summary>
        /// 获取病人预约就诊情况
        /// </summary>
        /// <param name="regTime"></param>
        /// <param name="preRegTime"></param>
        /// <param name="spanSubTiemEnd"></param>
        /// <param name="DiagnDept"></param>
        /// <param name="IsCharge"></param>
        /// <returns></returns>
        private string GetPatBookStatus(DateTime regTime, DateTime preRegTime, string spanSubTiemEnd, int DiagnDept, bool IsCharge)
        {
            // The checks run in sequence and a later match overwrites an earlier one, so their
            // order decides the result. With none matching, the result is an empty string.
            string strBookStatus = string.Empty;

            if (IsCharge)
            {
                strBookStatus = "已收费";
            }

            // A non-zero department replaces "已收费". A charged visit therefore keeps that text only
            // when it has no department, has not arrived, and its booking date is after today.
            if (DiagnDept != 0)
            {
                strBookStatus = "预约已诊";
            }
            // Arrival is shown by RegTime not being DateTime.MinValue. An arrived visit with no
            // department reads "预约已到".
            if (DiagnDept == 0 && regTime != DateTime.MinValue)
            {
                strBookStatus = "预约已到";
            }

            // Both date checks use the local DateTime.Now date. They apply only to visits that
            // have not arrived, and they override the department-based text. For example, a past
            // booking with a department but no arrival reads "过期未到".
            if (preRegTime.Date < DateTime.Now.Date && regTime == DateTime.MinValue)
            {
                strBookStatus = "过期未到";
            }

            if (preRegTime.Date == DateTime.Now.Date && regTime == DateTime.MinValue)
            {
                strBookStatus = "预约未到";
            }

            return strBookStatus;
        }

        /// <summary>
        /// 根据日期和诊室获取预约病人
        /// </summary>
        /// <param name="time"></param>
        /// <param name="locationId"></param>
        public List<OuHosInfo> GetPreOuHosInfoByTime(DateTime time, int locationId)
        {
            List<OuHosInfo> LstOuHosInfo;

            // Returns bookings on the given date for one room that have not arrived, are not
            // charged, are not cancelled (IsCancel 0) and are not hidden. Only the date part of
            // PRERegTime is compared.
            LstOuHosInfo = this.GetList<OuHosInfo>(t => t.PRERegTime.Date == time.Date && t.RegDept == locationId
                && t.IsPreReg == true && t.IsCharge == false && t.IsCancel == 0 && t.IsHide == false && t.RegTime == DateTime.MinValue);

            return LstOuHosInfo;
        }

        /// <summary>
        /// 判断患者是否重复预约
        /// </summary>
        /// <param name="patID"></param>
        /// <param name="doctorID"></param>
        /// <param name="timeSpanSubID"></param>
        /// <param name="locationID"></param>
        /// <param name="preRegTime"></param>
        /// <returns></returns>
        public int CheckPatientRepeatWebPreReg(int patID, int doctorID, int timeSpanSubID, int locationID, DateTime preRegTime)
        {

            // Looks for an earlier booking by the same patient with the same doctor, time slot,
            // room and date. It returns the ID of the last match in list order, or 0 when there is
            // none, so 0 means no repeat.
            int result = 0;
            List<OuHosInfo> lstOuHosInfo = GetList<OuHosInfo>(t => t.PatId == patID && t.DoctorId == doctorID && t.IsHide == false
               && t.TimeSpanSubId == timeSpanSubID && t.RegDept == locationID && t.PRERegTime.Date == preRegTime.Date && t.IsCancel == 0);

            if (lstOuHosInfo.Count > 0)
            {
                result = lstOuHosInfo.LastOrDefault().ID;
            }

            return result;
        }

        /// <summary>
        /// 读取文字备忘
        /// </summary>
        /// <param name="userID"></param>
        /// <param name="source">来自那里</param>
        /// <returns></returns>
        public List<UserEnterMemory> GetUserEnterMemory(int userID, string source)
        {
            // Both filters are optional. A userID of 0 or less, or a blank source, leaves that
            // filter off, and both off returns every row.
            List<UserEnterMemory> lstUserEnterMemory = null;
            var q1 = base.DataRepository.GetQueryable<UserEnterMemory>().Select(uem => uem);
            if (userID > 0)
                q1 = q1.Where(t => t.OwnerID == userID);
            if (!string.IsNullOrWhiteSpace(source))
                q1 = q1.Where(t => t.Source == source);
            lstUserEnterMemory = q1.ToList();
            if (lstUserEnterMemory != null && lstUserEnterMemory.Count > 0)
            {
                CommonService commonService = new CommonService();
                lstUserEnterMemory.ForEach(t =>
                {
                    // Lower-case pinyin initials, full pinyin and wubi codes are computed from
                    // Content and set on each returned row. This lets callers match typed
                    // shortcodes against them.
                    t.FirstPYCode = AlneDor.Utilities.PyWbHelper.SixBitPYCode(t.Content).ToLower();
                    t.AllPYCode = AlneDor.Utilities.SpellCodeHelper.GetAllPYLetters(t.Content).ToLower();
                    t.WBCode = AlneDor.Utilities.PyWbHelper.SixBitWBCode(t.Content).ToLower();
                });
            }
            return lstUserEnterMemory;

        }

        /// <summary>
        /// 获取医生预约界面病人数据
        /// </summary>
        /// <param name="date">查询日期</param>
        /// <param name="doctorID">医生ID</param>
        /// <returns></returns>
        public List<OuHosInfo> GetBookingPats(DateTime date, int doctorID)
        {
            var hospitals = this.DataRepository.GetQueryable<OuHosInfo>();
            var pats = this.DataRepository.GetQueryable<BsPatient>();
            // Bookings are joined to patients so that inactive or hidden patients are left out.
            // The time range is half-open, from midnight of the date up to but not including the
            // next midnight, which covers a full day including late-evening slots.
            IQueryable<OuHosInfo> ouHosInfo = hospitals.Join(pats, hos => hos.PatId, pat => pat.ID, (hos, pat) => new { hos, pat }).Where(t =>
                t.hos.IsPreReg == true && t.hos.IsCancel == 0 && t.hos.IsHide == false
                && t.hos.PRERegTime >= date.Date && t.hos.PRERegTime < date.Date.AddDays(1) && t.hos.DoctorId == doctorID
                && t.pat.IsActive == true && t.pat.IsHide == false
            ).Select(h => h.hos);
            return ouHosInfo.ToList();
        }

        /// <summary>
        /// 获取病人就诊齿位历史记录
        /// </summary>
        /// <param name="toothEmrId"></param>
        /// <returns></returns>        
        public List<RptToothPosition> GetToothCaseHistoryFromToothEmr(int toothEmrId)
        {
            // Reads the five record kinds of one dental record and builds one report row per
            // entry. The rows come out in a fixed order: checks, X-rays, diagnoses, courses, then
            // treatment plans.
            List<ToothCheck> lstCheck = this.GetList<ToothCheck>(t => t.RecordId == toothEmrId);
            List<ToothXRay> lstXray = this.GetList<ToothXRay>(t => t.RecordId == toothEmrId);
            List<ToothDiagnose> lstDiagnose = this.GetList<ToothDiagnose>(t => t.RecordId == toothEmrId);
            List<ToothCoures> lstCoures = this.GetList<ToothCoures>(t => t.RecordId == toothEmrId);
            List<ToothTreatmentPlan> lstTreatmentPlanToothPosition = this.GetList<ToothTreatmentPlan>(t => t.RecordId == toothEmrId);
            List<RptToothPosition> lstResult = new List<RptToothPosition>();
            RptToothPosition dtl;
            foreach (ToothCheck item in lstCheck)
            {
                dtl = new RptToothPosition();
                dtl.Content = item.CheckCT;
                dtl.Source = EnumRecordType.Check.ToString();
                // The four tooth fields map as P1 to upper left, P2 to upper right, P3 to lower
                // right and P4 to lower left. Each field is formatted through GetToothSplit.
                dtl.ToothPositionLT = GetToothSplit(item.P1);
                dtl.ToothPositionRT = GetToothSplit(item.P2);
                dtl.ToothPositionRB = GetToothSplit(item.P3);
                dtl.ToothPositionLB = GetToothSplit(item.P4);
                // IsClearTooths is set only when all four tooth fields are blank, marking an entry
                // that names no tooth.
                if (string.IsNullOrWhiteSpace(item.P1) && string.IsNullOrWhiteSpace(item.P2) && string.IsNullOrWhiteSpace(item.P3) && string.IsNullOrWhiteSpace(item.P4))
                {
                    dtl.IsClearTooths = true;
                }
                lstResult.Add(dtl);
            }
            foreach (ToothXRay item in lstXray)
            {
                dtl = new RptToothPosition();
                dtl.Content = item.CheckCTXRay;
                dtl.Source = EnumRecordType.XRay.ToString();
                dtl.ToothPositionLT = GetToothSplit(item.P1);
                dtl.ToothPositionRT = GetToothSplit(item.P2);
                dtl.ToothPositionRB = GetToothSplit(item.P3);
                dtl.ToothPositionLB = GetToothSplit(item.P4);
                if (string.IsNullOrWhiteSpace(item.P1) && string.IsNullOrWhiteSpace(item.P2) && string.IsNullOrWhiteSpace(item.P3) && string.IsNullOrWhiteSpace(item.P4))
                {
                    dtl.IsClearTooths = true;
                }
                lstResult.Add(dtl);
            }
            foreach (ToothDiagnose item in lstDiagnose)
            {
                dtl = new RptToothPosition();
                dtl.Content = item.Diagnose;
                dtl.Source = EnumRecordType.Diagnose.ToString();
                dtl.ToothPositionLT = GetToothSplit(item.P1);
                dtl.ToothPositionRT = GetToothSplit(item.P2);
                dtl.ToothPositionRB = GetToothSplit(item.P3);
                dtl.ToothPositionLB = GetToothSplit(item.P4);
                if (string.IsNullOrWhiteSpace(item.P1) && string.IsNullOrWhiteSpace(item.P2) && string.IsNullOrWhiteSpace(item.P3) && string.IsNullOrWhiteSpace(item.P4))
                {
                    dtl.IsClearTooths = true;
                }
                lstResult.Add(dtl);
            }
            foreach (ToothCoures item in lstCoures)
            {
                dtl = new RptToothPosition();
                dtl.Content = item.Coures;
                dtl.Source = EnumRecordType.Coures.ToString();
                dtl.ToothPositionLT = GetToothSplit(item.P1);
                dtl.ToothPositionRT = GetToothSplit(item.P2);
                dtl.ToothPositionRB = GetToothSplit(item.P3);
                dtl.ToothPositionLB = GetToothSplit(item.P4);
                if (string.IsNullOrWhiteSpace(item.P1) && string.IsNullOrWhiteSpace(item.P2) && string.IsNullOrWhiteSpace(item.P3) && string.IsNullOrWhiteSpace(item.P4))
                {
                    dtl.IsClearTooths = true;
                }
                lstResult.Add(dtl);
            }
            foreach (ToothTreatmentPlan item in lstTreatmentPlanToothPosition)
            {
                dtl = new RptToothPosition();
                dtl.Content = item.TreatmentPlan;
                // Treatment plans are labelled with this literal text, while the other four kinds
                // use their EnumRecordType names.
                dtl.Source = "治疗方案";
                dtl.ToothPositionLT = GetToothSplit(item.P1);
                dtl.ToothPositionRT = GetToothSplit(item.P2);
                dtl.ToothPositionRB = GetToothSplit(item.P3);
                dtl.ToothPositionLB = GetToothSplit(item.P4);
                if (string.IsNullOrWhiteSpace(item.P1) && string.IsNullOrWhiteSpace(item.P2) && string.IsNullOrWhiteSpace(item.P3) && string.IsNullOrWhiteSpace(item.P4))
                {
                    dtl.IsClearTooths = true;
                }
                lstResult.Add(dtl);
            }
            return lstResult;
        }

        /// <summary>
        /// 牙位拆分方法
        /// </summary>
        /// <param name="tooth"></param>
        /// <returns></returns>
        private string GetToothSplit(string tooth)
        {
            // Takes a comma-separated list of numeric tooth codes. Blank input gives an empty
            // string.
            if (string.IsNullOrWhiteSpace(tooth))
                return "";
            string[] newTooth = tooth.Split(',');
            //是否换算罗马数字
            bool isRoman = false;
            for (int i = 0; i < newTooth.Length; i++)
            {
                // int.Parse throws on any piece that is not a number, such as an empty piece left
                // by a trailing comma. The exception propagates to the caller.
                int num = int.Parse(newTooth[i]);
                // A code above 50 has its first character dropped, and the remainder is converted
                // to a Roman numeral. Any other code just has its first character dropped.
                if (num > 50)
                {
                    isRoman = true;
                    newTooth[i] = NumberToRoman(newTooth[i].Substring(1));
                }
                else
                {
                    newTooth[i] = newTooth[i].Substring(1);
                }
            }
            // One Roman code switches the whole result to a comma-joined list. Otherwise the
            // pieces are concatenated with no separator. For example, "21,11,12" gives "112", and
            // "53,51" gives "I,III".
            if (isRoman)
            {
                // Sorting is by string, not by number, and it applies to the pieces after their
                // first character has been removed.
                return string.Join(",", newTooth.OrderBy(t => t));
            }
            else
            {
                return string.Join("", newTooth.OrderBy(t => t));
            }
        }

        /// <summary>
        /// 阿拉伯数字字符串换算成罗马数字
        /// </summary>
        /// <param name="strNum"></param>
        /// <returns></returns>
        private string NumberToRoman(string strNum)
        {
            string[] strRheme = { "I", "II", "III", "IV", "V", "VI" };
            string strResult = "";
            switch (strNum)
            {
                case "1":
                    strResult = strRheme[0];
                    break;
                case "2":
                    strResult = strRheme[1];
                    break;
                case "3":
                    strResult = strRheme[2];
                    break;
                case "4":
                    strResult = strRheme[3];
                    break;
                case "5":
                    strResult = strRheme[4];
                    break;
                case "6":
                    strResult = strRheme[5];
                    break;
            }
            return strResult;
        }

        /// <summary>
        /// 保存治疗方案
        /// </summary>
        /// <param name="pmTreatmentPlan"></param>
        /// <returns></returns>
        [MTAThread]
        public ReturnValue SaveTreatmentPlan(PMTreatmentPlan pmTreatmentPlan)
        {
            // Saves the whole plan in one Commit: visit header, patient fields, medical record,
            // deletions, then each recipe with its details, then execution, special-test and
            // summary records. ErrorCode is 0 on success. On any exception it is -1 with the message
            // appended, and nothing is thrown.
            var rtnValue = new ReturnValue();

            // This method uses the local DateTime.Now, whereas SaveOuClinicDiagnosis uses the
            // server time.
            var dt = DateTime.Now;
            // The visit is read before the try block, so an exception from this read reaches the
            // caller instead of becoming ErrorCode -1.
            var ouhos = GetModelByID<OuHosInfo>(pmTreatmentPlan.CurrentPatient.ID);
            try
            {
                Action cb = () =>
                {
                    ouhos.Height = pmTreatmentPlan.CurrentPatient.Height;
                    ouhos.Weight = pmTreatmentPlan.CurrentPatient.Weight;
                    ouhos.IsModify = true;

                    ouhos.TreatmentAdvise = pmTreatmentPlan.CurrentPatient.TreatmentAdvise;
                    ouhos.Pathography = pmTreatmentPlan.CurrentPatient.Pathography;
                    ouhos.MainInform = pmTreatmentPlan.CurrentPatient.MainInform;
                    ouhos.AgeString = pmTreatmentPlan.CurrentPatient.AgeString;
                    ouhos.AdviserStatus = 3;

                    // The doctor and department are filled in only when they are still 0. A value
                    // that is already set is never overwritten here.
                    if (ouhos.DoctorId == 0)
                        ouhos.DoctorId = pmTreatmentPlan.CurrentPatient.DoctorId;
                    if (ouhos.DiagnDept == 0)
                    {
                        ouhos.DiagnDept = ouhos.RegDept;
                    }
                    if (ouhos.IsPreReg)
                    {
                        if (ouhos.RegTime == DateTime.MinValue)
                        {
                            // A booked visit that has not arrived is marked as arrived today, at
                            // the start of its time slot. For example, TimeBegin "09:30" gives
                            // today at 09:30, and a blank TimeBegin gives today at 00:00.
                            // TimeSpan.Parse throws on an unreadable slot and fails the save.
                            if (string.IsNullOrWhiteSpace(ouhos.TimeBegin))
                            {
                                ouhos.RegTime = dt.Date;
                            }
                            else
                            {
                                ouhos.RegTime = dt.Date.AddMinutes(TimeSpan.Parse(ouhos.TimeBegin).TotalMinutes);
                            }
                            // The booking time is moved to the arrival time, so both values then
                            // agree.
                            ouhos.PRERegTime = ouhos.RegTime;
                        }
                    }
                    // Both flags are recomputed from the recipes sent on each save, so a save
                    // without those recipe types clears them.
                    ouhos.IsLL = pmTreatmentPlan.RecipeList.FindAll(t => t.LsRepType == (int)EnumOuPatType.BCTreatment).Count > 0;
                    ouhos.IsTj = pmTreatmentPlan.RecipeList.FindAll(t => t.LsRepType == (int)EnumOuPatType.TeJin).Count > 0;

                    // IsCharge is set to false when any submitted detail is uncharged. This method
                    // never sets it to true.
                    if (pmTreatmentPlan.RecipeDtlList.FindAll(t => t.IsCharged == false).Count > 0)
                        ouhos.IsCharge = false;

                    Update(ouhos);

                    // Personal history and allergies are each overwritten only when they arrive
                    // non-empty, so a blank field here does not erase stored history. AgeString
                    // is always updated.
                    if (!string.IsNullOrEmpty(pmTreatmentPlan.CurrentPatient.PersonHistory))
                        this.Update<BsPatient>(new { PersonHistory = pmTreatmentPlan.CurrentPatient.PersonHistory }, t => t.ID == pmTreatmentPlan.CurrentPatient.PatId);
                    if (!string.IsNullOrEmpty(pmTreatmentPlan.CurrentPatient.Sensitive))
                        this.Update<BsPatient>(new { Sensitive = pmTreatmentPlan.CurrentPatient.Sensitive }, t => t.ID == pmTreatmentPlan.CurrentPatient.PatId);
                    this.Update<BsPatient>(new
                    {
                        AgeString = pmTreatmentPlan.CurrentPatient.AgeString
                    }, t => t.ID == pmTreatmentPlan.CurrentPatient.PatId);

                    // The medical record is skipped when both its ID and its MzRegId are 0.
                    // Otherwise it is added if it has no ID and updated if it does.
                    if (pmTreatmentPlan.ademr.ID == 0 && pmTreatmentPlan.ademr.MzRegId == 0)
                    {

                    }
                    else
                    {
                        if (pmTreatmentPlan.ademr.ID == 0)
                        {
                            this.Add(pmTreatmentPlan.ademr);
                        }
                        else
                        {
                            Update(pmTreatmentPlan.ademr);
                        }
                    }
                    // All deletions run before any recipe is saved, inside the same Commit.
                    foreach (var item in pmTreatmentPlan.DelRecipeIDs)
                    {
                        _db.Delete<OuRecipe>(t => t.ID == item);
                    }
                    foreach (var item in pmTreatmentPlan.DelRecipeChinIDs)
                    {
                        _db.Delete<OuRecipeChin>(t => t.ID == item);
                    }
                    foreach (var item in pmTreatmentPlan.DelRecipeDtlIDs)
                    {
                        // 执行过的明细不能删（同收费信息的保存）
                        int done = this.GetList<BsExecutiveorder>(t => t.Ourecipedtlid == item && t.IsExecutive).Count;
                        if (done > 0)
                            throw new Exception("：" + GetModelByID<OuRecipeDtl>(item).ItemName + "已执行" + done + "次，不能删除！");
                        // Special-test records and execution orders hang off a detail by its ID,
                        // so they are removed together with the detail.
                        _db.Delete<OuRecipeDtl>(t => t.ID == item);
                        _db.Delete<BsExecutiveorder>(t => t.Ourecipedtlid == item);
                        _db.Delete<TjItemRecord>(t => t.OuRecipeDtlID == item);
                    }
                    // These IDs are matched against OuExecute.RecipeDtlId, so every execution row
                    // of each listed detail is removed.
                    foreach (var item in pmTreatmentPlan.DelExecuteIDs)
                    {
                        _db.Delete<OuExecute>(t => t.RecipeDtlId == item);
                    }
                    foreach (var item in pmTreatmentPlan.DelTjSummaryIDs)
                    {
                        _db.Delete<TjSummary>(t => t.ID == item);
                    }
                    pmTreatmentPlan.RecipeList.Fill("RecipeTime", dt);
                    foreach (OuRecipe item in pmTreatmentPlan.RecipeList)
                    {
                        // A Chinese-medicine recipe is saved only when an OuRecipeChin with the
                        // same RecipeNum was sent. Without one, the recipe and its details are not
                        // written.
                        if (item.LsRepType == (int)EnumOuPatType.ChineseMedicine)
                        {
                            OuRecipeChin recipeChin = pmTreatmentPlan.RecipeChinList.Find(t => t.RecipeNum == item.RecipeNum);
                            if (recipeChin != null)
                            {
                                var recipeDtlList = pmTreatmentPlan.RecipeDtlList.FindAll(t => t.LsRepType == item.LsRepType && t.RecipeNum == item.RecipeNum);
                                //明细新增完成后才能进行单据新增
                                int recipeId = this.SaveChild<OuRecipe, OuRecipeDtl>(item, recipeDtlList);
                                // SaveChild's return value is used as the recipe ID that the
                                // Chinese-medicine record points to.
                                recipeChin.RecipeId = recipeId;
                                if (recipeChin.ID == 0)
                                    this.Add(recipeChin);
                                else
                                    this.Update(recipeChin);
                            }
                        }
                        else if (item.LsRepType == (int)EnumOuPatType.WesternMedicine || item.LsRepType == (int)EnumOuPatType.ChinesePatentMedicine)
                        {
                            List<OuRecipeDtl> recipeDtlList = pmTreatmentPlan.RecipeDtlList.FindAll(t => t.LsRepType == item.LsRepType && t.RecipeNum == item.RecipeNum);
                            this.SaveChild<OuRecipe, OuRecipeDtl>(item, recipeDtlList);
                            // For Western medicine, execution rows with the same recipe number and
                            // item are linked to the detail by its ID. The link is made after
                            // SaveChild, so the IDs read here are the ones present after the save.
                            if (item.LsRepType == (int)EnumOuPatType.WesternMedicine)
                            {
                                foreach (OuRecipeDtl wItem in recipeDtlList)
                                {
                                    pmTreatmentPlan.ExecuteList.FindAll(t => t.RecipeNum == item.RecipeNum && t.ItemId == wItem.ItemId)
                                    .ForEach(t =>
                                    {
                                        t.RecipeDtlId = wItem.ID;
                                    });
                                }
                            }
                        }
                        else
                        {
                            // Every detail of this type is included, whatever its RecipeNum, and
                            // the Fill below stamps them all with this recipe's number.
                            var recipeDtlList = pmTreatmentPlan.RecipeDtlList.FindAll(t => t.LsRepType == item.LsRepType);
                            if (item.ID == 0)
                            {
                                // A new recipe gets its number before the details are stamped with
                                // it.
                                item.RecipeNum = new CommonService().GetSequenceNum(EnumSequenceNumType.OuRecipe).ToString();
                            }
                            var tmp = recipeDtlList.FindAll(t => t.LsRepType == (int)EnumOuPatType.TeJin);
                            foreach (var dtl in tmp)
                            {
                                // A special-test detail without a specimen code gets the next
                                // number from the specimen sequence.
                                if (string.IsNullOrWhiteSpace(dtl.SpecimenCode))
                                    dtl.SpecimenCode = ServiceTaker.GetService<ICommonServices>().GenernateSequenceNoLoactionID(((int)EnumSequenceNumType.PriceSpecimeNum).ToString(), "", 0).ToString();
                            }
                            recipeDtlList.Fill("RecipeNum", item.RecipeNum);
                            var ret = this.SaveChild<OuRecipe, OuRecipeDtl>(item, recipeDtlList);
                            if (item.LsRepType == (int)EnumOuPatType.TeJin)
                                foreach (TjItemRecord item1 in pmTreatmentPlan.TjRecordList)
                                {
                                    // Each special-test record is linked to the first saved detail
                                    // with the same item ID. Records with no match keep their
                                    // existing link.
                                    OuRecipeDtl tjdtl = recipeDtlList.Find(t => t.ItemId == item1.ItemId);
                                    if (tjdtl != null)
                                        item1.OuRecipeDtlID = tjdtl.ID;
                                }
                        }
                    }
                    // 医嘱执行插入: each saved detail without an execution order gets one; a
                    // treatment-fee (type 1) detail gets one per unit of Totality, less those it has.
                    // A detail already done with no order (a 收费信息 line) gets none.
                    var orders = new List<BsExecutiveorder>();
                    foreach (OuRecipeDtl dtl in pmTreatmentPlan.RecipeDtlList)
                    {
                        // Orders are counted after the deletions and recipe saves above, so
                        // details deleted in this call are no longer in the count.
                        int count = this.GetList<BsExecutiveorder>(t => t.Ourecipedtlid == dtl.ID).Count;
                        // For example, a MedicalFee detail with Totality 3 and 1 order gets 2
                        // more, while Totality 1 with 2 orders gives −1, so nothing is added and
                        // nothing is removed. Any other detail gets 1 order only when it has none.
                        // IsAttach with no orders gets 0.
                        int add = dtl.IsAttach && count == 0 ? 0 : dtl.LsRepType == (int)EnumOuPatType.MedicalFee ? (int)dtl.Totality - count : (count == 0 ? 1 : 0);
                        for (int i = 0; i < add; i++)
                            orders.Add(new BsExecutiveorder { IsExecutive = false, Ourecipedtlid = dtl.ID });
                    }
                    // All new orders are saved in one batch, followed by the execution,
                    // special-test and summary lists.
                    this.Save(orders);
                    pmTreatmentPlan.TjRecordList.Fill("IsModify", true);
                    pmTreatmentPlan.TjSummaryList.Fill("IsModify", true);
                    this.Save(pmTreatmentPlan.ExecuteList);
                    this.Save(pmTreatmentPlan.TjRecordList);
                    this.Save(pmTreatmentPlan.TjSummaryList);
                };

                Commit(cb);
                rtnValue.ErrorCode = 0;
                rtnValue.ErrorMsg = "保存成功";
                return rtnValue;
            }
            catch (Exception ex)
            {
                rtnValue.ErrorCode = -1;
                rtnValue.ErrorMsg = "保存失败" + ex.Message;
                return rtnValue;
            }
        }

        /// <summary>
        /// 查询门诊病历
        /// </summary>
        /// <param name="mzRegId"></param>
        /// <returns></returns>        
        public List<AdEmr> GetAdEmr(int mzRegId)
        {
            // Returns every medical record of the visit, which may be none.
            var q1 = this.DataRepository.GetQueryable<AdEmr>().Where(ademr => ademr.MzRegId == mzRegId);
            return q1.ToList();
        }

        /// <summary>
        /// 治疗方案保存病历、处方等临时表数据
        /// </summary>
        /// <param name="pmTreatmentPlan"></param>
        /// <returns></returns>
        public ReturnValue SaveRecipePlan(PMTreatmentPlan pmTreatmentPlan)
        {
            // A lighter save of the plan's recipes and special-test lists in one Commit. Unlike
            // SaveTreatmentPlan, it neither updates the visit or patient nor creates execution
            // orders. Deleting a detail here removes only the detail and its special-test records.
            var rtnValue = new ReturnValue();

            var dt = DateTime.Now;
            var ouhos = GetModelByID<OuHosInfo>(pmTreatmentPlan.CurrentPatient.ID);
            try
            {
                Action cb = () =>
                {
                    foreach (var item in pmTreatmentPlan.DelRecipeIDs)
                    {
                        _db.Delete<OuRecipe>(t => t.ID == item);
                    }
                    foreach (var item in pmTreatmentPlan.DelRecipeChinIDs)
                    {
                        _db.Delete<OuRecipeChin>(t => t.ID == item);
                    }
                    foreach (var item in pmTreatmentPlan.DelRecipeDtlIDs)
                    {
                        _db.Delete<OuRecipeDtl>(t => t.ID == item);
                        _db.Delete<TjItemRecord>(t => t.OuRecipeDtlID == item);
                    }
                    foreach (var item in pmTreatmentPlan.DelTjSummaryIDs)
                    {
                        _db.Delete<TjSummary>(t => t.ID == item);
                    }

                    pmTreatmentPlan.RecipeList.Fill("RecipeTime", dt);
                    // Every detail's InputTime is set to the save time, formatted as "yyyy-MM-dd
                    // HH:mm:ss".
                    pmTreatmentPlan.RecipeDtlList.Fill("InputTime", dt.ToString("yyyy-MM-dd HH:mm:ss"));

                    foreach (OuRecipe item in pmTreatmentPlan.RecipeList)
                    {
                        if (item.LsRepType == (int)EnumOuPatType.ChineseMedicine)
                        {
                            OuRecipeChin recipeChin = pmTreatmentPlan.RecipeChinList.Find(t => t.RecipeNum == item.RecipeNum);
                            if (recipeChin != null)
                            {
                                var recipeDtlList = pmTreatmentPlan.RecipeDtlList.FindAll(t => t.LsRepType == item.LsRepType && t.RecipeNum == item.RecipeNum);
                                //明细新增完成后才能进行单据新增
                                int recipeId = this.SaveChild<OuRecipe, OuRecipeDtl>(item, recipeDtlList);
                                recipeChin.RecipeId = recipeId;
                                if (recipeChin.ID == 0)
                                    this.Add(recipeChin);
                                else
                                    this.Update(recipeChin);
                            }
                        }
                        else if (item.LsRepType == (int)EnumOuPatType.WesternMedicine)
                        {
                            var recipeDtlList = pmTreatmentPlan.RecipeDtlList.FindAll(t => t.LsRepType == item.LsRepType && t.RecipeNum == item.RecipeNum);
                            this.SaveChild<OuRecipe, OuRecipeDtl>(item, recipeDtlList);
                        }
                        else
                        {
                            var recipeDtlList = pmTreatmentPlan.RecipeDtlList.FindAll(t => t.LsRepType == item.LsRepType);
                            if (item.ID == 0)
                            {
                                item.RecipeNum = new CommonService().GetSequenceNum(EnumSequenceNumType.OuRecipe).ToString();
                            }
                            recipeDtlList.Fill("RecipeNum", item.RecipeNum);
                            var ret = this.SaveChild<OuRecipe, OuRecipeDtl>(item, recipeDtlList);

                            if (item.LsRepType == (int)EnumOuPatType.TeJin)
                                foreach (TjItemRecord item1 in pmTreatmentPlan.TjRecordList)
                                {
                                    OuRecipeDtl tmp = recipeDtlList.Find(t => t.ItemId == item1.ItemId);
                                    if (tmp != null)
                                        item1.OuRecipeDtlID = tmp.ID;
                                }
                        }
                    }
                    pmTreatmentPlan.TjRecordList.Fill("IsModify", true);
                    pmTreatmentPlan.TjSummaryList.Fill("IsModify", true);
                    this.Save(pmTreatmentPlan.TjRecordList);
                    this.Save(pmTreatmentPlan.TjSummaryList);
                };

                Commit(cb);
                rtnValue.ErrorCode = 0;
                rtnValue.ErrorMsg = "保存成功";
                return rtnValue;
            }
            catch (Exception ex)
            {
                rtnValue.ErrorCode = -1;
                rtnValue.ErrorMsg = "保存失败" + ex.Message;
                return rtnValue;
            }
        }


        /// <summary>
        /// 加载病人病历
        /// </summary>
        /// <param name="hosid"></param>
        /// <param name="patid"></param>
        /// <returns></returns>
        public AdEmr LoadAllDocPatient(int hosid, int patid, bool isGetIllName = true)
        {
            // Returns the medical record of the given visit if there is one. Otherwise it falls
            // back to a record from one of the patient's visits, and with no record at all it
            // returns a new empty AdEmr, never null.
            IQueryable<BsPatient> q1 = this.DataRepository.GetQueryable<BsPatient>();

            IQueryable<AdEmr> q3 = this.DataRepository.GetQueryable<AdEmr>();

            var query = from ademr in
                            (from ombr in q3 where ombr.MzRegId == hosid select ombr)
                        select ademr;

            if (query != null)
            {
                var info = query.FirstOrDefault();
                if (info != null)
                {
                    return info;
                }
                else
                {
                    // For each of the patient's visits, this takes the record with the highest ID.
                    // The join below then keeps those rows, and the first one returned is used.
                    var q2 = (from ombr in q3 where ombr.PatID == patid group ombr by ombr.MzRegId into g select new { ID = g.Max(t => t.ID) });

                    // The projection copies only the listed fields. ID, MzRegId and any other
                    // field not listed stay as a new AdEmr has them, so the copy is not tied to
                    // the earlier record's row.
                    var queryemr = q3.Join(q2, ademr => ademr.ID, emr => emr.ID, (ademr, emr) =>
                        new AdEmr
                        {
                            Abdominal = ademr.Abdominal,
                            Abortion = ademr.Abortion,
                            AllErgy = ademr.AllErgy,
                            BiocheMicalpregnancy = ademr.BiocheMicalpregnancy,
                            BMI = ademr.BMI,
                            CesareanSection = ademr.CesareanSection,
                            ContraceptionWay = ademr.ContraceptionWay,
                            CurettAge = ademr.CurettAge,
                            Diagnosis = ademr.Diagnosis,
                            DietitianDiagnosis = ademr.DietitianDiagnosis,
                            DietitianAdvise = ademr.DietitianAdvise,
                            SportDocAdvise = ademr.SportDocAdvise,
                            SportDocDiagnosis = ademr.SportDocDiagnosis,
                            TCMDocAdvise = ademr.TCMDocAdvise,
                            TCMDocDiagnosis = ademr.TCMDocDiagnosis,
                            PsyDocAdvise = ademr.PsyDocAdvise,
                            PsyDocDiagnosis = ademr.PsyDocDiagnosis,
                            PhysicalCheck = ademr.PhysicalCheck,
                            DoctorId = ademr.DoctorId,
                            EcTopicPregnancy = ademr.EcTopicPregnancy,
                            FamilyHistoryOther = ademr.FamilyHistoryOther,
                            G = ademr.G,
                            ImmunizationHistory = ademr.ImmunizationHistory,
                            IsModify = ademr.IsModify,
                            Menarche = ademr.Menarche,
                            InDuced = ademr.InDuced,
                            InfectionHistory = ademr.InfectionHistory,
                            IsChildBirthCp = ademr.IsChildBirthCp,
                            IsContraception = ademr.IsContraception,
                            IsDysmenorrhea = ademr.IsDysmenorrhea,
                            IsDyspareunia = ademr.IsDyspareunia,
                            IsSeparation = ademr.IsSeparation,
                            LocationId = ademr.LocationId,
                            MarriageStatus = ademr.MarriageStatus,
                            MedicalHistory = ademr.MedicalHistory,
                            Miscarriage = ademr.Miscarriage,
                            NaturalBirth = ademr.NaturalBirth,
                            OtherHistory = ademr.OtherHistory,
                            P = ademr.P,
                            Pet = ademr.Pet,
                            RowStatus = ademr.RowStatus,
                            SexUalFrequency = ademr.SexUalFrequency,
                            Smoke = ademr.Smoke,
                            SurgeryHistory = ademr.SurgeryHistory,
                            ThroughDay = ademr.ThroughDay,
                            IntervalTime = ademr.IntervalTime,
                            Treatment = ademr.Treatment,
                            Waist = ademr.Waist,
                            WHR = ademr.WHR,
                            TheFlu = ademr.TheFlu,
                            Rubella = ademr.Rubella,
                            ThromboticDiseases = ademr.ThromboticDiseases,
                            ThyroidDisease = ademr.ThyroidDisease,
                            Hypertension = ademr.Hypertension,
                            HPV = ademr.HPV,
                            Diabetes = ademr.Diabetes,
                            Asthma = ademr.Asthma,
                            Cardiopathy = ademr.Cardiopathy,
                            ChickenPox = ademr.ChickenPox,
                            Wine = ademr.Wine,
                        });

                    var info2 = queryemr.FirstOrDefault();
                    if (info2 != null)
                    {
                        return info2;
                    }
                    else
                    {
                        return new AdEmr();
                    }

                }
            }
            else
            {
                return new AdEmr();
            }
        }



        /// <summary>
        /// 治疗方案保存病历、处方等临时表数据并首医保存数据
        /// </summary>
        /// <param name="pmTreatmentPlan"></param>
        /// <returns></returns>

        public ReturnValue SaveTreatmentPlanForClinic(PMTreatmentPlan pmTreatmentPlan, OuMedicalRecord medicalRecord, List<OuDiagnosis> diagnosisSaveList, List<int> diagnosisDelList, OuVitalSigns vitalSigns)
        {
            // Saves a plan together with the medical record, diagnoses and vital signs in one
            // Commit. Height and weight come from vitalSigns, and the complaint, history and
            // advice come from medicalRecord. No execution orders are created here.
            var rtnValue = new ReturnValue();
            var dt = DateTime.Now;
            var ouhos = GetModelByID<OuHosInfo>(pmTreatmentPlan.CurrentPatient.ID);
            try
            {
                Action cb = () =>
                {
                    ouhos.Height = vitalSigns.Height;
                    ouhos.Weight = vitalSigns.Weight;
                    ouhos.IsModify = true;

                    ouhos.TreatmentAdvise = medicalRecord.TreatmentAdvise;
                    ouhos.Pathography = medicalRecord.Pathography;
                    ouhos.MainInform = medicalRecord.MainInform;

                    if (ouhos.DoctorId == 0)
                        ouhos.DoctorId = pmTreatmentPlan.CurrentPatient.DoctorId;
                    if (ouhos.DiagnDept == 0)
                    {
                        ouhos.DiagnDept = ouhos.RegDept;
                    }
                    if (ouhos.IsPreReg)
                    {
                        if (ouhos.RegTime == DateTime.MinValue)
                        {
                            if (string.IsNullOrWhiteSpace(ouhos.TimeBegin))
                            {
                                ouhos.RegTime = dt.Date;
                            }
                            else
                            {
                                ouhos.RegTime = dt.Date.AddMinutes(TimeSpan.Parse(ouhos.TimeBegin).TotalMinutes);
                            }
                            ouhos.PRERegTime = ouhos.RegTime;
                        }
                    }
                    ouhos.IsLL = pmTreatmentPlan.RecipeList.FindAll(t => t.LsRepType == (int)EnumOuPatType.BCTreatment).Count > 0;
                    ouhos.IsTj = pmTreatmentPlan.RecipeList.FindAll(t => t.LsRepType == (int)EnumOuPatType.TeJin).Count > 0;

                    Update(ouhos);
                    // Unlike SaveTreatmentPlan, all five patient fields are written as sent, so an
                    // empty value clears the stored one.
                    this.Update<BsPatient>(new
                    {
                        PersonHistory = pmTreatmentPlan.CurrentPatient.PersonHistory,
                        Sensitive = pmTreatmentPlan.CurrentPatient.Sensitive,
                        AgeString = pmTreatmentPlan.CurrentPatient.AgeString,
                        Habit = pmTreatmentPlan.CurrentPatient.Habit,
                        FamilyHistory = pmTreatmentPlan.CurrentPatient.FamilyHistory
                    }, t => t.ID == pmTreatmentPlan.CurrentPatient.PatId);
                    foreach (var item in pmTreatmentPlan.DelRecipeIDs)
                    {
                        _db.Delete<OuRecipe>(t => t.ID == item);
                    }
                    foreach (var item in pmTreatmentPlan.DelRecipeChinIDs)
                    {
                        _db.Delete<OuRecipeChin>(t => t.ID == item);
                    }
                    foreach (var item in pmTreatmentPlan.DelRecipeDtlIDs)
                    {
                        _db.Delete<OuRecipeDtl>(t => t.ID == item);
                        _db.Delete<TjItemRecord>(t => t.OuRecipeDtlID == item);
                    }
                    foreach (var item in pmTreatmentPlan.DelTjSummaryIDs)
                    {
                        _db.Delete<TjSummary>(t => t.ID == item);
                    }

                    pmTreatmentPlan.RecipeList.Fill("RecipeTime", dt);
                    pmTreatmentPlan.RecipeDtlList.Fill("InputTime", dt.ToString("yyyy-MM-dd HH:mm:ss"));

                    foreach (OuRecipe item in pmTreatmentPlan.RecipeList)
                    {
                        if (item.LsRepType == (int)EnumOuPatType.ChineseMedicine)
                        {
                            OuRecipeChin recipeChin = pmTreatmentPlan.RecipeChinList.Find(t => t.RecipeNum == item.RecipeNum);
                            if (recipeChin != null)
                            {
                                var recipeDtlList = pmTreatmentPlan.RecipeDtlList.FindAll(t => t.LsRepType == item.LsRepType && t.RecipeNum == item.RecipeNum);
                                //明细新增完成后才能进行单据新增
                                int recipeId = this.SaveChild<OuRecipe, OuRecipeDtl>(item, recipeDtlList);
                                recipeChin.RecipeId = recipeId;
                                if (recipeChin.ID == 0)
                                    this.Add(recipeChin);
                                else
                                    this.Update(recipeChin);
                            }
                        }
                        else if (item.LsRepType == (int)EnumOuPatType.WesternMedicine)
                        {
                            var recipeDtlList = pmTreatmentPlan.RecipeDtlList.FindAll(t => t.LsRepType == item.LsRepType && t.RecipeNum == item.RecipeNum);
                            this.SaveChild<OuRecipe, OuRecipeDtl>(item, recipeDtlList);
                        }
                        else
                        {
                            var recipeDtlList = pmTreatmentPlan.RecipeDtlList.FindAll(t => t.LsRepType == item.LsRepType);
                            if (item.ID == 0)
                            {
                                item.RecipeNum = new CommonService().GetSequenceNum(EnumSequenceNumType.OuRecipe).ToString();
                            }
                            recipeDtlList.Fill("RecipeNum", item.RecipeNum);
                            var ret = this.SaveChild<OuRecipe, OuRecipeDtl>(item, recipeDtlList);

                            if (item.LsRepType == (int)EnumOuPatType.TeJin)
                                foreach (TjItemRecord item1 in pmTreatmentPlan.TjRecordList)
                                {
                                    OuRecipeDtl tmp = recipeDtlList.Find(t => t.ItemId == item1.ItemId);
                                    if (tmp != null)
                                        item1.OuRecipeDtlID = tmp.ID;
                                }
                        }
                    }
                    pmTreatmentPlan.TjRecordList.Fill("IsModify", true);
                    pmTreatmentPlan.TjSummaryList.Fill("IsModify", true);
                    this.Save(pmTreatmentPlan.TjRecordList);
                    this.Save(pmTreatmentPlan.TjSummaryList);
                    // Diagnoses marked for removal are deleted before the rest are saved with the
                    // medical record, and MedicalRecordId is the diagnosis field named for that
                    // save.
                    foreach (var item in diagnosisDelList)
                    {
                        _db.Delete<OuDiagnosis>(t => t.ID == item);
                    }
                    this.SaveChild<OuMedicalRecord, OuDiagnosis>(medicalRecord, diagnosisSaveList, "MedicalRecordId");
                    // Vital signs are saved only when they carry both a patient and a visit. An
                    // existing row gets ModifiedTime and a new row gets OperTime.
                    if (vitalSigns.PatId > 0 && vitalSigns.MzRegId > 0)
                    {
                        if (vitalSigns.ID > 0)
                        {
                            vitalSigns.ModifiedTime = dt;
                            this.Update(vitalSigns);
                        }
                        else
                        {
                            vitalSigns.OperTime = dt;
                            this.Add<OuVitalSigns>(vitalSigns);
                        }
                    }
                };
                Commit(cb);
                rtnValue.ErrorCode = 0;
                rtnValue.ErrorMsg = "保存成功";
                return rtnValue;
            }
            catch (Exception ex)
            {
                rtnValue.ErrorCode = -1;
                rtnValue.ErrorMsg = "保存失败" + ex.Message;
                return rtnValue;
            }
        }

        /// <summary>
        /// 门诊，修改患者执行情况
        /// </summary>
        /// <param name="ouRecipeDtlId"></param>
        /// <param name="isPatExecute"></param>
        /// <param name="planExecuteTime"></param> 
        /// <returns></returns>
        public ReturnValue DealPatExecute(int ouRecipeDtlId, bool isPatExecute, DateTime planExecuteTime)
        {
            // ErrorCode starts at -1 and becomes 0 only when the update reports at least one
            // changed row. An unknown ID therefore gives "修改失败！", and an exception gives "修改异常！"
            // plus its message.
            ReturnValue r = new ReturnValue();
            r.ErrorCode = -1;
            try
            {
                if (isPatExecute)
                {
                    // Setting the flag also stores the planned execution time. Clearing it leaves
                    // any stored PlanExecuteTime unchanged.
                    if (Update<OuRecipeDtl>(new
                    {
                        IsPatExecute = isPatExecute,
                        PlanExecuteTime = planExecuteTime
                    }, t => t.ID == ouRecipeDtlId) > 0) r.ErrorCode = 0;
                }
                else
                {
                    if (Update<OuRecipeDtl>(new
                    {
                        IsPatExecute = isPatExecute
                    }, t => t.ID == ouRecipeDtlId) > 0) r.ErrorCode = 0;
                }
                if (r.ErrorCode == 0)
                    r.ErrorMsg = "修改成功！";
                else
                    r.ErrorMsg = "修改失败！";
            }
            catch (Exception ex)
            {
                r.ErrorMsg = "修改异常！" + ex.Message;
            }
            return r;
        }


        /// <summary>
        /// 首诊
        /// </summary>
        /// <param name="delMedicalHistory"></param>
        /// <param name="lstMedicalHistory"></param>
        /// <returns></returns>
        public ReturnValue SaveMedicalHistory(List<MedicalHistory> delMedicalHistory, List<MedicalHistory> lstMedicalHistory)
        {
            // Deletes, then saves, the given history rows in one Commit, and empty lists are
            // skipped. A null list throws inside the callback and is returned as ErrorCode -1.
            ReturnValue result = new ReturnValue();
            result.ErrorCode = -1;
            try
            {
                Action cb = () =>
                {
                    if (delMedicalHistory.Count > 0)
                    {
                        Delete<MedicalHistory>(delMedicalHistory);

                    }
                    if (lstMedicalHistory.Count > 0)
                    {
                        this.Save(lstMedicalHistory);
                    }

                };

                Commit(cb);
                result.ErrorCode = 0;
                result.ErrorMsg = "保存成功";
                return result;
            }
            catch (Exception ex)
            {
                result.ErrorCode = -1;
                result.ErrorMsg = "保存失败" + ex.Message;
                return result;
            }
        }

        /// <summary>
        /// 保存质控标准项目
        /// </summary>
        /// <param name="delBsQCstandard"></param>
        /// <param name="lstBsQCstandard"></param>
        /// <returns></returns>
        public ReturnValue SaveBsQCstandard(List<QCstandard> delBsQCstandard, List<QCstandard> lstBsQCstandard)
        {
            // Follows the same pattern for quality-control standards: deletions first, then saves,
            // in a single Commit. The initial -1 is replaced by 0 only when Commit completes.
            ReturnValue result = new ReturnValue();
            result.ErrorCode = -1;
            try
            {
                Action cb = () =>
                {
                    if (delBsQCstandard.Count > 0)
                    {
                        Delete<QCstandard>(delBsQCstandard);

                    }
                    if (lstBsQCstandard.Count > 0)
                    {
                        this.Save(lstBsQCstandard);
                    }

                };

                Commit(cb);
                result.ErrorCode = 0;
                result.ErrorMsg = "保存成功";
                return result;
            }
            catch (Exception ex)
            {
                result.ErrorCode = -1;
                result.ErrorMsg = "保存失败" + ex.Message;
                return result;
            }
        }
        /// <summary>
        /// 保存检查试剂批次
        /// </summary>
        /// <param name="delQCReagentBatches"></param>
        /// <param name="lstQCReagentBatches"></param>
        /// <returns></returns>
        public ReturnValue SaveQCReagentBatches(List<QCReagentBatches> delQCReagentBatches, List<QCReagentBatches> lstQCReagentBatches)
        {
            // Removes and then saves reagent batches inside one Commit. Each step runs only for a
            // non-empty list.
            ReturnValue result = new ReturnValue();
            result.ErrorCode = -1;
            try
            {
                Action cb = () =>
                {
                    if (delQCReagentBatches.Count > 0)
                    {
                        Delete<QCReagentBatches>(delQCReagentBatches);

                    }
                    if (lstQCReagentBatches.Count > 0)
                    {
                        this.Save(lstQCReagentBatches);
                    }

                };

                Commit(cb);
                result.ErrorCode = 0;
                result.ErrorMsg = "保存成功";
                return result;
            }
            catch (Exception ex)
            {
                result.ErrorCode = -1;
                result.ErrorMsg = "保存失败" + ex.Message;
                return result;
            }
        }
        /// <summary>
        /// 保存质检
        /// </summary>
        /// <param name="delQCDetection"></param>
        /// <param name="lstQCDetection"></param>
        /// <returns></returns>
        public ReturnValue SaveQCDetection(List<QCDetection> delQCDetection, List<QCDetection> lstQCDetection)
        {
            // Applies quality-control detections the same way: rows in the first list are deleted,
            // then rows in the second are saved, with failures returned as ErrorCode -1.
            ReturnValue result = new ReturnValue();
            result.ErrorCode = -1;
            try
            {
                Action cb = () =>
                {
                    if (delQCDetection.Count > 0)
                    {
                        Delete<QCDetection>(delQCDetection);

                    }
                    if (lstQCDetection.Count > 0)
                    {
                        this.Save(lstQCDetection);
                    }

                };

                Commit(cb);
                result.ErrorCode = 0;
                result.ErrorMsg = "保存成功";
                return result;
            }
            catch (Exception ex)
            {
                result.ErrorCode = -1;
                result.ErrorMsg = "保存失败" + ex.Message;
                return result;
            }
        }
        /// <summary>
        /// 保存滤盘打印
        /// </summary>
        /// <param name="delTjChannel"></param>
        /// <param name="lstTjChannel"></param>
        /// <returns></returns>
        public ReturnValue SaveTjChannel(List<TjChannel> delTjChannel, List<TjChannel> lstTjChannel)
        {
            // Stores channel rows: deletions first, then saves, both inside the callback passed to
            // Commit.
            ReturnValue result = new ReturnValue();
            result.ErrorCode = -1;
            try
            {
                Action cb = () =>
                {
                    if (delTjChannel.Count > 0)
                    {
                        Delete<TjChannel>(delTjChannel);

                    }
                    if (lstTjChannel.Count > 0)
                    {
                        this.Save(lstTjChannel);
                    }

                };

                Commit(cb);
                result.ErrorCode = 0;
                result.ErrorMsg = "保存成功";
                return result;
            }
            catch (Exception ex)
            {
                result.ErrorCode = -1;
                result.ErrorMsg = "保存失败" + ex.Message;
                return result;
            }
        }

        /// <summary>
        /// 保存医嘱
        /// </summary>
        /// <param name="bsItems"></param>
        /// <param name="pmTreatmentPlan"></param>
        /// <returns></returns>
        public ReturnValue SaveNewRecipe(List<BsItem> bsItems, PMTreatmentPlan pmTreatmentPlan)
        {
            // Makes sure each item exists in BsItem, matched by Code, and writes its ID onto the
            // plan's detail with the same name. It then saves the plan through SaveTreatmentPlan
            // within the same callback.
            ReturnValue result = new ReturnValue();
            try
            {
                Action cb = () =>
                {
                    bsItems.ForEach(item =>
                   {
                       var queryitem = from wItem in this.DataRepository.GetQueryable<BsItem>() where wItem.Code == item.Code select wItem.ID;
                       int bsItemId;
                       // With no row for the code, the item is added and its new ID is used. A
                       // found row whose ID reads 0 is also treated as missing and added.
                       if (queryitem.ToList().Count == 0)
                       {
                           bsItemId = this.Add<BsItem>(item);
                       }
                       else
                       {
                           if (queryitem.FirstOrDefault() != 0)
                           {
                               bsItemId = queryitem.FirstOrDefault();
                           }
                           else
                           {
                               bsItemId = this.Add<BsItem>(item);
                           }
                       }
                       // The first detail whose ItemName equals the item's Name gets the ID. If no
                       // detail has that name, FirstOrDefault returns null, the access throws, and
                       // the save fails with ErrorCode -1.
                       pmTreatmentPlan.RecipeDtlList.FirstOrDefault(t => t.ItemName == item.Name).ItemId = bsItemId;
                   });
                    this.SaveTreatmentPlan(pmTreatmentPlan);
                };
                Commit(cb);
                result.ErrorCode = 0;
                result.ErrorMsg = "保存成功";
                return result;
            }
            catch (Exception ex)
            {
                result.ErrorCode = -1;
                result.ErrorMsg = "保存失败" + ex.Message;
                return result;
            }
        }

        /// <summary>
        /// 采集和检验医生保存质检数据
        /// </summary>
        /// <param name="lstuspQCDetection"></param>
        /// <returns></returns>
        public ReturnValue SaveQC(List<uspQCDetection> lstuspQCDetection)
        {
            // Writes each entered result onto its special-test record by ID. The updates run one
            // at a time, without Commit.
            ReturnValue result = new ReturnValue();
            result.ErrorCode = -1;
            try
            {
                foreach (var item in lstuspQCDetection)
                {
                    Update<TjItemRecord>(new { TjResult = item.TjResult }, t => t.ID == item.TjItemRecordId);
                }
                result.ErrorCode = 0;
                result.ErrorMsg = "保存成功";
                return result;
            }
            catch (Exception ex)
            {
                result.ErrorCode = -1;
                result.ErrorMsg = "保存失败" + ex.Message;
                return result;
            }
        }

        /// <summary>
        /// 按ID比较门诊病人
        /// </summary>
        public class uspHisOuPatientQryIDComparer : IEqualityComparer<uspHisOuPatientQry>
        {
            /// <summary>
            /// Two patient rows are equal when their IDs match. Two nulls are equal, and a null
            /// never equals a non-null row.
            /// </summary>
            public bool Equals(uspHisOuPatientQry x, uspHisOuPatientQry y)
            {
                if (x == null)
                    return y == null;
                if (y == null)
                    return false;
                return x.ID == y.ID;
            }

            /// <summary>
            /// The hash comes from ID alone, with 0 for null, which keeps it consistent with Equals
            /// for use in Distinct, HashSet or dictionaries.
            /// </summary>
            public int GetHashCode(uspHisOuPatientQry obj)
            {
                if (obj == null)
                    return 0;
                return obj.ID.GetHashCode();
            }
        }

    }
}
