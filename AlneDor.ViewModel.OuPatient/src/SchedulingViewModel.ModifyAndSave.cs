/*
 * Edits, splits, checks, saves and copies outpatient schedules on tabs chosen by TabSelectedIndex:
 * 0 is dated doctor schedules (OuDaySchedule with one OuDayScheduleDtl per sub-span), 1 is weekly
 * doctor plans (BsDocRegType with OuDocSpanSub rows), 2 is nurse day schedules, and only Reset
 * handles 3. ModifyShedule loads a picked row into the current record, its sub-span rows and the
 * staff list for its location. TimeSpanIdSelectChange and the two Set methods rebuild the sub-span
 * rows by dividing the limit among the active sub-spans. SaveSchedule stamps operator fields,
 * validates, rejects a duplicate doctor and time span, saves through OuScheduleBusiness and
 * reloads the grids. CopySchedule fills per-tab ID buffers that CanPaste reads to set IsCopy, and
 * Reset clears them.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using AlneDor.MvvmFrame.Auxiliary;
using AlneDor.Model;
using AlneDor.Toolkit;
using AlneDor.Config;
using AlneDor.Config.Service;
using DrameTix.Tool;
using AlneDor.Model.Parameter;
using AlneDor.Model.Custom;
using AlneDor.Config.Business;
using AlneDor.Reports;
using Microsoft.Reporting.WinForms;
using AlneDor.Config.Common;
using AlneDor.Framework.Services;
using AlneDor.Client.Base;

namespace AlneDor.ViewModel.OuPatient
{
    public partial class SchedulingViewModel : ViewModelBase
    {
        /// <summary>
        /// 获取护士列表
        /// </summary>
        private void GetNursesList()
        {
            // Without a current nurse record there is no location to filter by, so the list is
            // left as it was.
            if (CurrentNursesScheduleInfo == null) return;
            // Active users who are not prescribers (IsRecipe false) at the record's location count
            // as nurses here, the opposite of the IsRecipe test in GetDoctorList.
            List<BsUser> result = UtilsLocCache.GetCacheAll<BsUser>(true).FindAll(delegate(BsUser t) 
            {
                return t.IsActive && !t.IsRecipe && t.LocationId == CurrentNursesScheduleInfo.LocationId;
            });
            // The chosen nurse is kept in DoctorId, so setting it to 0 clears a nurse who does not
            // work at the newly chosen location.
            LstCurrentBsNurses = result;
            // 护士不在所选诊区时清空（同医生排班）
            if (result.Where(t => t.ID == CurrentNursesScheduleInfo.DoctorId).Count() == 0)
                CurrentNursesScheduleInfo.DoctorId = 0;
        }
        
        /// <summary>
        /// 修改排班
        /// </summary>
        private void ModifyShedule(object param)
        {
            // The command is removed while the row loads and put back in finally, even after an
            // early return or an exception, so nothing that invokes it during loading can run
            // TimeSpanIdSelectChange on a half-loaded record.
            TimeSpanIdSelectChangeCommand = null;
            try
            {
                // Tab 0 is the dated doctor schedule: a row dated before the server's current date
                // is refused before the editor opens.
                if (TabSelectedIndex == 0)
                {
                    CurrentOuDayScheduleInfo = null;
                    if (param != null)
                    {
                        if ((param as uspOuDayScheduleQry).ScheduleDate < DBClientService.GetServerTime().Date)
                        {
                            FrmMessageRemind.Show("该排班信息已过期不允许修改！", "系统提示");
                            return;
                        }
                        // OpenScheduleOuDayControl is an optional callback and is only called when
                        // something has been attached to it.
                        if (OpenScheduleOuDayControl != null) OpenScheduleOuDayControl();

                        if (param is uspOuDayScheduleQry)
                        {
                            uspOuDayScheduleQry uspOuDayScheduleQryInfo = param as uspOuDayScheduleQry;
                            if (uspOuDayScheduleQryInfo != null)
                            {
                                // The full record and its stored sub-span rows are read again by
                                // ID instead of using the grid row.
                                CurrentOuDayScheduleInfo = DBClientService.GetModelByID<OuDaySchedule>(uspOuDayScheduleQryInfo.ID);
                                LstOuDayScheduleDtl = DBClientService.GetList<OuDayScheduleDtl>("ScheduleID = @0", CurrentOuDayScheduleInfo.ID);
                                //查询班次号
                                LstBsRegSpanSub = UtilsLocCache.GetCache<BsRegSpanSub>(t => t.TimeSpanId == CurrentOuDayScheduleInfo.TimeSpanId && t.IsActive, true);
                                //加载科室医生
                                LocationId = CurrentOuDayScheduleInfo.LocationId;
                                // LocationId is set first because the doctor list is built for the
                                // current LocationId.
                                LstBsDoctor = GetDoctorList(LocationId);



                                // Reloads the doctor schedule grid after the editor is filled.
                                GetDoctorsSchedule();
                            }
                        }
                    }
                }
                else if (TabSelectedIndex == 1)
                {
                    // Tab 1 is the weekly plan, which has no date, so there is no expiry check
                    // here.
                    BsDocRegTypeInfo = null;
                    if (param == null) return;
                    if (OpenScheduleOuDayControl != null) OpenScheduleOuDayControl();

                    if (param is uspBsDocRegTypeQry)
                    {
                        uspBsDocRegTypeQry uspBsDocRegTypeQryInfo = param as uspBsDocRegTypeQry;

                        if (uspBsDocRegTypeQryInfo != null)
                        {
                            BsDocRegTypeInfo = DBClientService.GetModelByID<BsDocRegType>(uspBsDocRegTypeQryInfo.ID);
                            // Sub-span rows for a weekly plan are linked by WEEKPlanID, the plan's
                            // ID.
                            LstOuDocSpanSub = DBClientService.GetList<OuDocSpanSub>("WEEKPlanID=@0", BsDocRegTypeInfo.ID);
                            //查询班次号
                            LstBsRegSpanSub = UtilsLocCache.GetCache<BsRegSpanSub>(t => t.TimeSpanId == BsDocRegTypeInfo.TimeSpanId && t.IsActive, true);
                            //加载科室医生
                            LocationId = BsDocRegTypeInfo.LocationId;
                            LstBsDoctor = GetDoctorList(LocationId);

                            // Reloads the weekly schedule grid after the editor is filled.
                            GetWeekDaySchedule();
                        }
                    }
                }
                else if (TabSelectedIndex == 2)
                {
                    // Tab 2 edits the shared CurrentNursesScheduleInfo in place instead of loading
                    // a record by ID.
                    if (param == null) return;
                    if (param != null)
                    {
                        if ((param as uspNursesScheduleQry).ScheduleDate < DBClientService.GetServerTime().Date)
                        {
                            FrmMessageRemind.Show("该排班信息已过期不允许修改！", "系统提示");
                            return;
                        }
                        if (OpenScheduleOuDayControl != null) OpenScheduleOuDayControl();

                        uspNursesScheduleQry uspNursesScheduleQryInfo = param as uspNursesScheduleQry;
                        if (uspNursesScheduleQryInfo != null)
                        {
                            // The location must be set before GetNursesList, which filters by it
                            // and may reset the chosen nurse.
                            CurrentNursesScheduleInfo.LocationId = uspNursesScheduleQryInfo.LocationId;
                            GetNursesList();
                            CurrentNursesScheduleInfo.ScheduleDate = uspNursesScheduleQryInfo.ScheduleDate;
                            // The date is set before reloading, so the nurse schedule is read for
                            // the picked row's location and day.
                            GetNursesDaySchedule();
                        }
                    }
                }

            }
            finally
            {
                // Put back last, so later time span changes again rebuild the sub-span rows.
                TimeSpanIdSelectChangeCommand = new ViewModelCommand(obj => {
                    TimeSpanIdSelectChange(); });
            }

        }
        /// <summary>
        /// 获取科室医生列表,如果有私人设置的医生，且比在职医生里的信息较新则显示私人设置里的医生
        /// </summary>
        /// <param name="locationID"></param>
        private List<BsUser>GetDoctorList(int locationID)
        {
            // The result is every active prescriber whose home location matches, plus opted-in
            // doctors linked through BsUserLocation, sorted by name.
            List<BsUser> lstBsDoctorInfo = new List<BsUser>();
            // Both callers assign LocationId just before passing it in, so the property and the
            // argument hold the same value.
            List<BsUserLocation> lstDoctorLocant = UtilsLocCache.GetCache<BsUserLocation>(t => t.LocationId == LocationId, true);
            // CopyTo returns the OperId values as strings, which is why each user ID is compared
            // with ToString.
            var IDs = lstDoctorLocant.CopyTo("OperId");
            // Sorting before filtering keeps the name order in the returned list.
            lstBsDoctorInfo = UtilsLocCache.GetCacheAll<BsUser>(true).OrderBy(t => t.Name).ToList();
            // A doctor is listed if they are an active doctor and either belong to the location or have
            // BoolOpenDoctor set to 2 and are linked to this location through BsUserLocation. The
            // list stays sorted by name.
            lstBsDoctorInfo = lstBsDoctorInfo.Where(t => t.IsActive && t.IsRecipe && (t.LocationId == LocationId || t.BoolOpenDoctor == 2 && IDs.Contains(t.ID.ToString()))).ToList(); //如果是私设则开关打开操作ID 查询门诊医生列表，再结合科室

            return lstBsDoctorInfo;
        }
        /// <summary>
        /// 班次选择变更
        /// </summary>
        private void TimeSpanIdSelectChange()
        {
            // The sub-span rows are always read again from the database before it is decided
            // whether to rebuild them.
            if (TabSelectedIndex == 0)
            {
                if (CurrentOuDayScheduleInfo == null) return;
                // Only the stored rows of this schedule are read, so an unsaved record (ID not yet
                // assigned) usually gets none.
                LstOuDayScheduleDtl = DBClientService.GetList<OuDayScheduleDtl>("ScheduleID = @0 ", CurrentOuDayScheduleInfo.ID);

                //当限号数，班次，医生有一个为空则排班时段表清空
                if (LstOuDayScheduleDtl.Count == 0 || CurrentOuDayScheduleInfo.TotalNum != 0 || CurrentOuDayScheduleInfo.TimeSpanId != 0 || CurrentOuDayScheduleInfo.DoctorId != 0) SetOuDayScheduleDtl();
                //重新给CurrentOuDayScheduleInfo 赋值，使界面属性发生改变
                BsUser doctorInfo = DBClientService.GetModelByID<BsUser>(CurrentOuDayScheduleInfo.DoctorId);
                // The registration type defaults to the doctor's own type only when none is chosen
                // yet and a doctor is picked (no doctor, as when 新增排班 brings a 时段 in first,
                // leaves it unset).
                if (CurrentOuDayScheduleInfo.RegTypeId == 0 && doctorInfo != null) CurrentOuDayScheduleInfo.RegTypeId = doctorInfo.RegTypeId;
                // DeepClone hands the property a new instance, so the change to RegTypeId made
                // above also reaches the view.
                CurrentOuDayScheduleInfo = CurrentOuDayScheduleInfo.DeepClone() as OuDaySchedule;
            }
            else if (TabSelectedIndex == 1)
            {
                // Same steps as tab 0, applied to the weekly plan and its OuDocSpanSub rows.
                if (BsDocRegTypeInfo == null) return;
                LstOuDocSpanSub = DBClientService.GetList<OuDocSpanSub>("WEEKPlanID = @0 ", BsDocRegTypeInfo.ID);
                //当限号数，班次，医生有一个为空则排班时段表清空
                if (LstOuDocSpanSub.Count == 0 || BsDocRegTypeInfo.LimitNum != 0 || BsDocRegTypeInfo.TimeSpanId != 0 || BsDocRegTypeInfo.DoctorId != 0) SetOuDocSpanSub();
                //重新给BsDocRegTypeInfo 赋值，使界面属性发生改变
                BsUser doctorInfo = DBClientService.GetModelByID<BsUser>(BsDocRegTypeInfo.DoctorId);
                // The registration type falls back to the doctor's, as in the daily branch, and
                // only when none is chosen and the doctor exists.
                if (BsDocRegTypeInfo.RegTypeId == 0 && doctorInfo != null) BsDocRegTypeInfo.RegTypeId = doctorInfo.RegTypeId;
                // Reassigning a clone gives the property a new reference, so the view picks up the
                // changed fields.
                BsDocRegTypeInfo = BsDocRegTypeInfo.DeepClone() as BsDocRegType;
            }

        }
        /// <summary>
        /// 设置排班时段表
        /// </summary>
        private void SetOuDayScheduleDtl()
        {
            // When both the limit and the time span are 0 there is nothing to divide, so the
            // detail list becomes empty.
            if (CurrentOuDayScheduleInfo.TotalNum == 0 && CurrentOuDayScheduleInfo.TimeSpanId == 0)
            {
                LstOuDayScheduleDtl = new List<OuDayScheduleDtl>();
            }
            else
            {//内部平分限号数
                LstOuDayScheduleDtl = new List<OuDayScheduleDtl>();

                // The active sub-spans of the chosen time span are read again here, which also
                // refreshes LstBsRegSpanSub for the view.
                LstBsRegSpanSub = UtilsLocCache.GetCache<BsRegSpanSub>(t => t.TimeSpanId == CurrentOuDayScheduleInfo.TimeSpanId && t.IsActive, true);

                int PerNum = 0;
                // The count check avoids dividing by zero. With no active sub-spans the loop adds
                // nothing, and DoctorScheduleSaveCheck then fails on the sum unless the limit is
                // 0.
                if (LstBsRegSpanSub.Count > 0)
                {
                    // Integer division: a limit of 10 over 3 sub-spans gives PerNum 3.
                    PerNum = CurrentOuDayScheduleInfo.TotalNum / LstBsRegSpanSub.Count;
                }
                for (int i = 0; i < LstBsRegSpanSub.Count; i++)
                {
                    OuDayScheduleDtl ouDayScheduleDtl = new OuDayScheduleDtl();
                    ouDayScheduleDtl.TimeSpanSubID = LstBsRegSpanSub[i].ID;
                    ouDayScheduleDtl.TotalNum = PerNum;
                    //如果遍历完集合后，如果没有平分完
                    if (PerNum * LstBsRegSpanSub.Count < CurrentOuDayScheduleInfo.TotalNum && i == (LstBsRegSpanSub.Count - 1))
                        ouDayScheduleDtl.TotalNum = PerNum + (CurrentOuDayScheduleInfo.TotalNum - PerNum * LstBsRegSpanSub.Count);
                    //默认预约限号数为挂号号源数的60％
                    ouDayScheduleDtl.BooklimitNum = Convert.ToInt32(Math.Round(ouDayScheduleDtl.TotalNum * 0.6));
                    LstOuDayScheduleDtl.Add(ouDayScheduleDtl);
                }

                // The list is handed over as a deep copy, so the property receives a new list
                // reference.
                LstOuDayScheduleDtl = LstOuDayScheduleDtl.DeepClone() as List<OuDayScheduleDtl>;
            }
        }
        /// <summary>
        /// 设置门诊周排班时段表
        /// </summary>
        private void SetOuDocSpanSub()
        {
            // Same split as SetOuDayScheduleDtl, using LimitNum and writing SPANLimitNum and
            // SubLimitNum.
            if (BsDocRegTypeInfo.LimitNum == 0 && BsDocRegTypeInfo.TimeSpanId == 0)
            {
                LstOuDocSpanSub = new List<OuDocSpanSub>();
            }
            else
            {//内部平分限号数
                LstOuDocSpanSub = new List<OuDocSpanSub>();

                LstBsRegSpanSub = UtilsLocCache.GetCache<BsRegSpanSub>(t => t.TimeSpanId == BsDocRegTypeInfo.TimeSpanId && t.IsActive, true);

                int PerNum = 0;
                if (LstBsRegSpanSub.Count > 0)
                {
                    // A LimitNum of 7 over 2 sub-spans gives PerNum 3, and the second row then
                    // gets 3 + 1 = 4.
                    PerNum = BsDocRegTypeInfo.LimitNum / LstBsRegSpanSub.Count;
                }
                for (int i = 0; i < LstBsRegSpanSub.Count; i++)
                {
                    OuDocSpanSub ouDocSpanSub = new OuDocSpanSub();
                    ouDocSpanSub.TimeSPANSubID = LstBsRegSpanSub[i].ID;
                    ouDocSpanSub.SPANLimitNum = PerNum;
                    //如果遍历完集合后，如果没有平分完
                    if (PerNum * LstBsRegSpanSub.Count < BsDocRegTypeInfo.LimitNum && i == (LstBsRegSpanSub.Count - 1))
                        ouDocSpanSub.SPANLimitNum = PerNum + (BsDocRegTypeInfo.LimitNum - PerNum * LstBsRegSpanSub.Count);
                    //默认预约限号数为挂号号源数的60％
                    ouDocSpanSub.SubLimitNum = Convert.ToInt32(Math.Round(ouDocSpanSub.SPANLimitNum * 0.6));
                    LstOuDocSpanSub.Add(ouDocSpanSub);
                }

                // Assigning a deep copy gives the property a new list instance.
                LstOuDocSpanSub = LstOuDocSpanSub.DeepClone() as List<OuDocSpanSub>;
            }
        }
        /// <summary>
        /// 保存医生排班检查
        /// </summary>
        /// <returns></returns>
        private bool DoctorScheduleSaveCheck()
        {
            // The field checks form one else-if chain, so at most one of those messages is shown,
            // the first in the order location, date, time span, limit, doctor.
            bool Flag = true;
            if (CurrentOuDayScheduleInfo.LocationId == 0)
            {

                FrmMessageRemind.Show("诊所不能为空！");
                Flag = false;
            }
            else if (CurrentOuDayScheduleInfo.ScheduleDate < DBClientService.GetServerTime().Date)
            {

                FrmMessageRemind.Show("日期已过期！");
                Flag = false;
            }
            else if (CurrentOuDayScheduleInfo.TimeSpanId == 0)
            {

                FrmMessageRemind.Show("班次不能为空！");
                Flag = false;
            }
            else if (CurrentOuDayScheduleInfo.TotalNum < 0)
            {

                FrmMessageRemind.Show("限号数不能为负数！");
                Flag = false;
            }
            else if (CurrentOuDayScheduleInfo.TotalNum == 0)
            {

                FrmMessageRemind.Show("限号数不能为空！");
                Flag = false;
            }
            else if (CurrentOuDayScheduleInfo.DoctorId == 0)
            {

                FrmMessageRemind.Show("医生不能为空！");
                Flag = false;
            }
            // The sum check sits outside the chain, so it runs even after a field check fails and
            // can add a second message. Rows of 3, 3 and 4 against a total of 11 fail here.
            if (LstOuDayScheduleDtl.Sum(t => t.TotalNum) != CurrentOuDayScheduleInfo.TotalNum)
            {

                FrmMessageRemind.Show("限号数总和和挂号号源总和不相等！");
                Flag = false;
            }

            return Flag;
        }
        /// <summary>
        /// 保存门诊周排班检查
        /// </summary>
        /// <returns></returns>
        private bool WeekDayScheduleSaveCheck()
        {
            // Same checks as the daily form except the date, since a weekly plan has only a
            // weekday.
            bool Flag = true;
            if (BsDocRegTypeInfo.LocationId == 0)
            {

                FrmMessageRemind.Show("诊所不能为空！");
                Flag = false;
            }
            else if (BsDocRegTypeInfo.TimeSpanId == 0)
            {

                FrmMessageRemind.Show("班次不能为空！");
                Flag = false;
            }
            else if (BsDocRegTypeInfo.LimitNum < 0)
            {

                FrmMessageRemind.Show("限号数不能为负数！");
                Flag = false;
            }
            else if (BsDocRegTypeInfo.LimitNum == 0)
            {

                FrmMessageRemind.Show("限号数不能为空！");
                Flag = false;
            }
            else if (BsDocRegTypeInfo.DoctorId == 0)
            {

                FrmMessageRemind.Show("医生不能为空！");
                Flag = false;
            }
            // Compares the sub-span row limits with LimitNum, independent of the chain above.
            if (LstOuDocSpanSub.Sum(t => t.SPANLimitNum) != BsDocRegTypeInfo.LimitNum)
            {

                FrmMessageRemind.Show("限号数总和和挂号号源总和不相等！");
                Flag = false;
            }

            return Flag;
        }

        /// <summary>
        /// 保存
        /// </summary>
        private void SaveSchedule(object param)
        {
            try
            {
                // Saving on every tab needs the edit right of the outpatient scheduling module.
                if (!IsCanAccessThisModule("前台咨询", "门诊排班", "编辑"))
                {
                    AlneDor.Toolkit.MessageBox.Show("你没有相关的权限,请与系统管理员联系！","系统提示");
                    return;
                }
                ReturnValue result = new ReturnValue();
                //常规门诊排班保存
                if (TabSelectedIndex == 0)
                {
                    // The operator fields and BookLimitNum are filled before validation, so the
                    // record is saved with the current location, user and server time.
                    CurrentOuDayScheduleInfo.LocationId = LocationId;
                    CurrentOuDayScheduleInfo.OperId = UserProfiles.UserID;
                    CurrentOuDayScheduleInfo.OperTime = DBClientService.GetServerTime();
                    // BookLimitNum is the sum of the row booking limits, for example 2 + 2 + 2 = 6
                    // for rows of 3, 3 and 4.
                    CurrentOuDayScheduleInfo.BookLimitNum = LstOuDayScheduleDtl.Sum(t => t.BooklimitNum);
                   
                    //保存检查
                    if (!DoctorScheduleSaveCheck()) return;
                    // Looks for a schedule on the same date for the same doctor and time span. The
                    // result counts as a clash only when the first row found is a different
                    // schedule.
                    List<OuDaySchedule> lstOuDayScheduleInfo = OuScheduleBusiness.GetOuDayScheduleByDate(CurrentOuDayScheduleInfo.ScheduleDate,
                         CurrentOuDayScheduleInfo.ScheduleDate, 0, CurrentOuDayScheduleInfo.DoctorId, CurrentOuDayScheduleInfo.TimeSpanId, 1);
                    if (lstOuDayScheduleInfo.Count > 0)
                    {
                        if (lstOuDayScheduleInfo[0].ID != CurrentOuDayScheduleInfo.ID)
                        {
                            FrmMessageRemind.Show("同一个医生同一天不能排相同班次！");
                            return;
                        }
                    }
                    // Every detail row is flagged IsModify, so all of them are sent as changed.
                    LstOuDayScheduleDtl.ForEach(t => { t.IsModify = true; });
                    // 号源在选医生之前分配的，挂号类别取所选医生的（同分配号源时）
                    if (CurrentOuDayScheduleInfo.RegTypeId == 0)
                        CurrentOuDayScheduleInfo.RegTypeId = DBClientService.GetModelByID<BsUser>(CurrentOuDayScheduleInfo.DoctorId)?.RegTypeId ?? 0;
                    // The header and its rows are saved together in one business call.
                    result = OuScheduleBusiness.SaveOuDayScheduleAndDtl(CurrentOuDayScheduleInfo, LstOuDayScheduleDtl);

                    #region 加载数据
                    if (result.ErrorCode == 0)
                    {
                        UspSchedule scheduleData = null;
                        // Returns can hold the object itself or its JSON text, and both forms are
                        // turned into a UspSchedule.
                        if (result.Returns is UspSchedule) scheduleData = result.Returns as UspSchedule;
                        else scheduleData = new SerializerReverse().Json<UspSchedule>(result.Returns.ToString());

                        // The saved header and rows replace the form's data, so later saves carry
                        // the assigned IDs.
                        CurrentOuDayScheduleInfo = scheduleData.Schedule;
                        LstOuDayScheduleDtl = scheduleData.ScheduleDtl;
                        FrmMessageRemind.Show("保存成功！");
                        GetSchedule();
                    }
                    #endregion
                    // The doctor grid is reloaded even when the save failed.
                    GetDoctorsSchedule();
                }
                //门诊周排班
                else if (TabSelectedIndex == 1)
                {
                    BsDocRegTypeInfo.LocationId = LocationId;
                    BsDocRegTypeInfo.OperId = UserProfiles.UserID;
                    BsDocRegTypeInfo.OperTime = DBClientService.GetServerTime();
                    //保存检查
                    if (!WeekDayScheduleSaveCheck()) return;
                    // The duplicate check for weekly plans uses doctor, time span and weekday
                    // among active plans only.
                    List<BsDocRegType> lstBsDocRegTypeInfo = DBClientService.GetList<BsDocRegType>("DoctorId=@0 and TimeSpanId=@1 and WeekDay=@2 and IsActive", 
                        new object[] { BsDocRegTypeInfo.DoctorId, BsDocRegTypeInfo.TimeSpanId, BsDocRegTypeInfo.WeekDay });
                    if (lstBsDocRegTypeInfo.Count > 0)
                    {
                        if (lstBsDocRegTypeInfo[0].ID != BsDocRegTypeInfo.ID)
                        {
                            FrmMessageRemind.Show("同一个医生同一天不能排相同班次！");
                            return;
                        }
                    }

                    // When no registration type is chosen the doctor's is used, or 0 when the
                    // doctor is not found.
                    if (BsDocRegTypeInfo.RegTypeId == 0)
                        BsDocRegTypeInfo.RegTypeId = DBClientService.GetModelByID<BsUser>(BsDocRegTypeInfo.DoctorId)?.RegTypeId ?? 0;
                    result = OuScheduleBusiness.SaveNewSchedule(BsDocRegTypeInfo, LstOuDocSpanSub);

                    #region 加载数据
                    if (result.ErrorCode == 0)
                    {
                        // Storing the returned ID means a repeated save is treated by the
                        // duplicate check as the same plan.
                        BsDocRegTypeInfo.ID = Convert.ToInt32(result.Returns);
                        FrmMessageRemind.Show("保存成功！");
                        GetSchedule();
                    }
                    #endregion
                    //查询排班信息
                    GetWeekDaySchedule();
                }
                //护士排班保存
                else if (TabSelectedIndex == 2)
                {
                    // The nurse tab checks only the date before saving the whole
                    // LstNursesOuDaySchedule list.
                    if (CurrentNursesScheduleInfo.ScheduleDate < DBClientService.GetServerTime().Date)
                    {
                        FrmMessageRemind.Show("日期已过期！");
                        return;

                    }
                    result = OuScheduleBusiness.SaveNursesSchedule(LstNursesOuDaySchedule);
                    #region 加载数据
                    if (result.ErrorCode == 0)
                    {
                        FrmMessageRemind.Show("保存成功！");
                        GetSchedule();
                    }
                    #endregion
                    //查询排班信息
                    GetNursesDaySchedule();
                }
            }
            catch (Exception ex)
            {
                // Any exception from the steps above ends up here and is shown with its message
                // and stack trace, and the form stays open.
                AlneDor.Client.Base.BaseForm.FrmShowError.Show("保存过程中出现错误！", ex.Message + "\r\n" + ex.StackTrace, "系统信息"); 
            }
        }
        /// <summary>
        /// 搜索医生排班
        /// </summary>
        private void SearchSchedule()
        {
            // Searching and refreshing both just reload through GetSchedule.
            GetSchedule();
        }
        /// <summary>
        /// 刷新
        /// </summary>
        private void Refresh()
        {
            // Reloads the grid with the current conditions, the same way SearchSchedule does.
            GetSchedule();
        }
        /// <summary>
        /// 重置查询条件
        /// </summary>
        private void Reset()
        {
            if (TabSelectedIndex == 0)
            {
                // Resetting a tab sets the location back to the user's own and clears that tab's
                // copy buffer, so CanPaste then reports nothing to paste.
                LocationId = UserProfiles.LocationID;
                SelectDate = DBClientService.GetServerTime();
                CopyDoctorScheduleIDArr = null;
            }
            //门诊周排班重置
            else if (TabSelectedIndex == 1)
            {
                // The weekly tab has no date filter, so its doctor filter is cleared instead.
                DoctorId = 0;
                LocationId = UserProfiles.LocationID;
                CopyWeekDayScheduleIDArr = null;
            }
            //护士排班
            else if (TabSelectedIndex == 2)
            {
                LocationId = UserProfiles.LocationID;
                SelectDate = DBClientService.GetServerTime();
                CopyNurseScheduleIDArr = null;
            }
            else if (TabSelectedIndex == 3)
            { 
                //导诊三期
                ResetAdviserSchedule(); 
            }
        }
        /// <summary>
        /// 是否可以粘贴
        /// </summary>
        private void CanPaste()
        {
            // Pasting is allowed whenever the tab's copy buffer holds IDs. No other tab is
            // checked, so on other tabs IsCopy keeps its last value.
            if (TabSelectedIndex == 0) {
                if (CopyDoctorScheduleIDArr != null) IsCopy = true;
                else IsCopy = false;
            }
            else if (TabSelectedIndex == 1)
            {
                // Weekly plans can only be pasted into the location they were copied from, which
                // CopySchedule records in LocationIdOfWeekdaySchedule.
                if (CopyWeekDayScheduleIDArr != null && LocationIdOfWeekdaySchedule == SelectedLocationSchedule.LocationID) IsCopy = true;
                else IsCopy = false;
            }
            else if (TabSelectedIndex == 2)
            {
                if (CopyNurseScheduleIDArr != null) IsCopy = true;
                else IsCopy = false;
            }
        }

        /// <summary>
        /// 复制排班
        /// </summary>
        /// <param name="param"></param>
        private void CopySchedule(object param)
        {
            // The parameter's type decides what is copied: an int is one schedule ID, and a date,
            // weekday string or weekly row copies a whole group.
            if (param == null) return;
            // 同顾问排班的复制：粘贴靠复制时已查编辑权限
            if (!IsCanAccessThisModule("前台咨询", "门诊排班", "编辑"))
            {
                AlneDor.Toolkit.MessageBox.Show("你没有相关的权限,请与系统管理员联系！", "系统提示");
                return;
            }

            if (TabSelectedIndex == 0)
            {
                // The buffer is emptied first, so a date with no schedules leaves nothing to
                // paste.
                CopyDoctorScheduleIDArr = null;
                if (param is int)
                {
                    CopyDoctorScheduleIDArr = new string[] { param.ToString() };
                }
                else if (param is DateTime)
                {
                    // All dated doctor schedules at LocationId for that day are copied. The nurse
                    // tab makes the same call with 0 as the last argument.
                    List<OuDaySchedule> tempScheduleList = OuScheduleBusiness.GetOuDayScheduleByDate(Convert.ToDateTime(param).Date, Convert.ToDateTime(param).Date, LocationId, 0, 0, 1);
                    if (tempScheduleList.Count > 0) CopyDoctorScheduleIDArr = tempScheduleList.CopyTo("ID");
                }
            }
            if (TabSelectedIndex == 1)
            {
                CopyWeekDayScheduleIDArr = null;
                // The source location is recorded with every weekly copy, so CanPaste can compare
                // it with the selected location later.
                LocationIdOfWeekdaySchedule = SelectedLocationSchedule.LocationID;
                if (param is int)
                {
                    CopyWeekDayScheduleIDArr = new string[] { param.ToString() };
                }
                else if (param is string)
                {
                    // A string is read as the weekday number, and every active plan of that
                    // weekday at the selected location is copied.
                    List<BsDocRegType>  lstBsDocRegTypeInfo = DBClientService.GetList<BsDocRegType>("WeekDay=@0 and LocationId=@1 and IsActive", 
                        new object[] { int.Parse(param.ToString()), SelectedLocationSchedule.LocationID });
                    if (lstBsDocRegTypeInfo.Count > 0) 
                        CopyWeekDayScheduleIDArr = lstBsDocRegTypeInfo.CopyTo("ID");
                }
                else if (param is AlneDor.Model.Custom.uspBsDocRegTypeQry)
                {
                    uspBsDocRegTypeQry docRegTypeInfo = param as uspBsDocRegTypeQry;
                    // A weekly grid row copies every active plan of its weekday at its own
                    // location.
                    List<BsDocRegType> lstBsDocRegTypeInfo = DBClientService.GetList<BsDocRegType>("WeekDay=@0 and LocationId=@1 and IsActive",
                        new object[] { docRegTypeInfo.WeekDay, docRegTypeInfo.LocationId });
                    if (lstBsDocRegTypeInfo.Count > 0) CopyWeekDayScheduleIDArr = lstBsDocRegTypeInfo.CopyTo("ID");
                }
            }
            if (TabSelectedIndex == 2)
            {
                // Same as tab 0, but the schedules come from the query that passes 0 as the last
                // argument.
                CopyNurseScheduleIDArr = null;
                if (param is int)
                {
                    CopyNurseScheduleIDArr = new string[] { param.ToString() };
                }
                else if (param is DateTime)
                {
                    List<OuDaySchedule> tempScheduleList = OuScheduleBusiness.GetOuDayScheduleByDate(Convert.ToDateTime(param).Date, Convert.ToDateTime(param).Date, LocationId, 0, 0, 0);
                    if (tempScheduleList.Count > 0) CopyNurseScheduleIDArr = tempScheduleList.CopyTo("ID");
                }
            }
        }
    }
}
