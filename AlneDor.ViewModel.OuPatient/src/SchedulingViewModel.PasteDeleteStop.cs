/*
 * Handles the paste, delete, stop and month-generation commands of the scheduling screen, each
 * branching on TabSelectedIndex: 0 for daily doctor schedules, 1 for weekly doctor plans and 2 for
 * nurse schedules. Each command reads the server time once, refuses dates before the server's
 * current date, and asks the user to confirm through FrmMessageBox. It then loads records through
 * DBClientService or OuScheduleBusiness, sets their operator, time and status fields, and saves
 * them. Deleting sets IsActive to false rather than removing rows, and stopping sets IsStop. Paste
 * reads the ID arrays filled by an earlier copy and uses LstDoctorsScheduleDtl,
 * LstWeekDayScheduleDtl and LstNursesSchedule as scratch buffers that are cleared after each save,
 * and most commands end by reloading the view with GetSchedule.
 */
using System;
using System.Collections.Generic;
using AlneDor.MvvmFrame.Auxiliary;
using AlneDor.Model;
using AlneDor.Framework;
using System.Windows;
using AlneDor.Config.Service;
using AlneDor.Config.Business;
using AlneDor.Config;
using AlneDor.Client.Base;
using AlneDor.Client.Base.BaseForm;
using System.Windows.Media;
using System.Windows.Controls;
using AlneDor.Model.Custom;
using AlneDor.Model.Parameter;
using AlneDor.Config.Common;
using MessageBox = AlneDor.Toolkit.MessageBox;


namespace AlneDor.ViewModel.OuPatient
{
    /// <summary>
    ///　名称：排班管理
    /// 创建时间：2017-08-30
    /// </summary>
    public partial class SchedulingViewModel : ViewModelBase
    {
        #region 排班的增，删，改，停操作方法
        /// <summary>
        /// 复制粘贴排班
        /// </summary>
        /// <param name="Param"></param>
        private void PasteSchedule(object param)
        {
            // A null parameter does nothing at all: no message is shown and the view is not
            // reloaded.
            if (param == null) return;
            // This freshly built value is what the final success check reads when no save ran, for
            // instance when the parameter type does not match the selected tab and every block
            // below is skipped.
            ReturnValue returnValue = new ReturnValue();
            ReturnValue failedValue = null;
            // Server time rather than the local clock drives both the past-date check and OperTime
            // on every pasted record, so all records written by one paste share a single
            // timestamp.
            DateTime now = DBClientService.GetServerTime();
            
            if (TabSelectedIndex == 0)//门诊排班->号表维护
            {
                // The daily tab pastes onto a calendar date; a parameter of any other type skips
                // this block and falls through to the final message and reload.
                if (param is DateTime)
                {
                    // CopyDoctorScheduleIDArr holds, as strings, the IDs of the daily schedules
                    // chosen by the last copy; null means nothing has been copied yet.
                    if (CopyDoctorScheduleIDArr != null)
                    {
                        DateTime date = Convert.ToDateTime(param);
                        // Only the date part of now is compared, so pasting onto today is allowed
                        // while any earlier day is refused.
                        if (date < now.Date)
                        {
                            FrmMessageRemind.Show("所选日期已过期！");
                            return;
                        }
                        // Answering anything but yes returns without a message or reload.
                        bool? msg = FrmMessageBox.ShowDialog(string.Format("是否粘贴到【{0}】？", date.ToShortDateString()), "系统提示");
                        if (msg == true)
                        {
                            foreach (string ScheduleID in CopyDoctorScheduleIDArr)
                            {
                                #region 门诊排班
                                // The loaded source record is reused as the target: its ID, date
                                // and operator fields are overwritten below before it is passed to
                                // the save.
                                OuDaySchedule ouDaySchedule = DBClientService.GetModelByID<OuDaySchedule>(int.Parse(ScheduleID));
                                // Looks for a schedule of the same doctor and time span already on
                                // the target date; the final argument 1 matches the other doctor
                                // queries in this file, while the nurse queries pass 0.
                                List<OuDaySchedule> models = OuScheduleBusiness.GetOuDayScheduleByDate(date, date, 0, ouDaySchedule.DoctorId, ouDaySchedule.TimeSpanId, 1);
                                if (models.Count > 0)
                                {
                                    BsUser doctor = DBClientService.GetModelByID<BsUser>(ouDaySchedule.DoctorId);
                                    BsRegTimeSpan timeSpan = DBClientService.GetModelByID<BsRegTimeSpan>(ouDaySchedule.TimeSpanId);
                                    // Each clash gets its own prompt, and answering no skips only
                                    // this schedule while the loop goes on with the next ID.
                                    msg = FrmMessageBox.ShowDialog(string.Format("是否覆盖【{0}】医生【{1}】的排班？", doctor.Name, timeSpan.Name), "系统提示");
                                    if (msg == true)
                                    {
                                        // Taking the existing record's ID points the save at that
                                        // record instead of adding a second schedule for the same
                                        // doctor, time span and date.
                                        ouDaySchedule.ID = models[0].ID;
                                        ouDaySchedule.ScheduleDate = date;
                                        ouDaySchedule.OperId = UserProfiles.UserID;
                                        ouDaySchedule.OperTime = now;
                                        // Details are read by the source schedule's ID, since
                                        // ouDaySchedule no longer carries it after the line above.
                                        List<OuDayScheduleDtl> dtlModels = DBClientService.GetList<OuDayScheduleDtl>("ScheduleID = @0", int.Parse(ScheduleID));
                                        foreach (OuDayScheduleDtl dtlModel in dtlModels)
                                        {
                                            // Zeroing ID and ScheduleID hands the copied details
                                            // to the save as new rows rather than as the source
                                            // schedule's existing rows.
                                            dtlModel.ID = 0;
                                            dtlModel.ScheduleID = 0;
                                            LstDoctorsScheduleDtl.Add(dtlModel);
                                        }
                                    }
                                    else continue;
                                }
                                else
                                {
                                    // With no clash, ID 0 makes the record a new schedule on the
                                    // target date.
                                    ouDaySchedule.ID = 0;
                                    ouDaySchedule.ScheduleDate = date;
                                    ouDaySchedule.OperId = UserProfiles.UserID;
                                    ouDaySchedule.OperTime = now;
                                    // Details are copied the same way as in the overwrite branch,
                                    // again by the source ID.
                                    List<OuDayScheduleDtl> dtlModels = DBClientService.GetList<OuDayScheduleDtl>("ScheduleID = @0", int.Parse(ScheduleID));
                                    foreach (OuDayScheduleDtl dtlModel in dtlModels)
                                    {
                                        dtlModel.ID = 0;
                                        dtlModel.ScheduleID = 0;
                                        LstDoctorsScheduleDtl.Add(dtlModel);
                                    } 
                                }
                                // Any failed save is kept in failedValue, so the final message
                                // reports a failure if any schedule failed to paste.
                                returnValue = OuScheduleBusiness.SaveOuDayScheduleAndDtl(ouDaySchedule, LstDoctorsScheduleDtl);
                                if (returnValue.ErrorCode != 0) failedValue = returnValue;
                                #endregion 门诊排班
                                // Clearing after each save keeps one schedule's details from being
                                // sent with the next; the continue above skips this line, but
                                // nothing was added to the list in that case.
                                LstDoctorsScheduleDtl.Clear();
                            }
                        }
                        else return;
                    }
                    else
                    {
                        FrmMessageRemind.Show("请先复制所需内容！");
                        return;
                    }
                }
            }
            // The weekly tab pastes onto a day of the week, passed as its number in text form,
            // such as "3" for Wednesday.
            if (TabSelectedIndex == 1)//门诊排班->周表维护 
            {
                if (param is string)
                {
                    // CopyWeekDayScheduleIDArr holds the copied week-plan IDs as strings; null
                    // means nothing has been copied.
                    if (CopyWeekDayScheduleIDArr != null)
                    {
                        // int.Parse throws on text that is not a whole number; the number is shown
                        // through ChangeWeekDay, so 0 reads as Sunday.
                        int weekday = int.Parse(param.ToString());
                        bool? msg = FrmMessageBox.ShowDialog(string.Format("是否粘贴到【星期{0}】？", ChangeWeekDay(weekday)), "系统提示");
                        if (msg == true)
                        {
                            foreach (string WEEKPlanID in CopyWeekDayScheduleIDArr)
                            {
                                #region 周排班
                                BsDocRegType bsDocRegType = DBClientService.GetModelByID<BsDocRegType>(int.Parse(WEEKPlanID));
                                // A selected LocationID of 0 turns the clinic check off, so plans
                                // from any clinic may be pasted.
                                if (SelectedLocationSchedule.LocationID != 0)
                                {
                                    if (bsDocRegType.LocationId != SelectedLocationSchedule.LocationID)
                                    {
                                        // Returning here ends the whole paste: plans saved in
                                        // earlier iterations stay saved, and neither the result
                                        // message nor GetSchedule follows.
                                        FrmMessageRemind.Show("不能夸诊所粘贴！");
                                        return;
                                    }
                                }
                                // Only active plans count as a clash; matching uses the copied
                                // plan's own LocationId together with the target weekday.
                                List<BsDocRegType> bsDocRegTypeModels = DBClientService.GetList<BsDocRegType>("DoctorId=@0 and TimeSpanId=@1 and WeekDay=@2 and LocationId=@3 and IsActive", bsDocRegType.DoctorId, bsDocRegType.TimeSpanId, weekday, bsDocRegType.LocationId);
                                if (bsDocRegTypeModels.Count > 0)
                                {
                                    BsUser doctor = DBClientService.GetModelByID<BsUser>(bsDocRegType.DoctorId);
                                    BsRegTimeSpan timeSpan = DBClientService.GetModelByID<BsRegTimeSpan>(bsDocRegType.TimeSpanId);
                                    msg = FrmMessageBox.ShowDialog(string.Format("是否覆盖【{0}】医生【{1}】的排班？", doctor.Name, timeSpan.Name), "系统提示");
                                    if (msg == true)
                                    {
                                        // Taking the existing plan's ID makes the save overwrite
                                        // that plan, and WeekDay moves the copy onto the target
                                        // day.
                                        bsDocRegType.ID = bsDocRegTypeModels[0].ID;
                                        bsDocRegType.WeekDay = weekday;
                                        bsDocRegType.OperId = UserProfiles.UserID;
                                        bsDocRegType.OperTime = now;
                                        // Sub-rows are read by the source plan ID and zeroed so
                                        // they go to the save as new rows.
                                        List<OuDocSpanSub> dtlModels = DBClientService.GetList<OuDocSpanSub>("WEEKPlanID=@0", int.Parse(WEEKPlanID));
                                        foreach (OuDocSpanSub dtlModel in dtlModels)
                                        {
                                            dtlModel.ID = 0;
                                            dtlModel.WEEKPlanID = 0;
                                            LstWeekDayScheduleDtl.Add(dtlModel);
                                        }
                                    }
                                    else continue;
                                }
                                else
                                {
                                    // With no clash, ID 0 makes the copied plan a new plan on the
                                    // target weekday.
                                    bsDocRegType.ID = 0;
                                    bsDocRegType.WeekDay = weekday;
                                    bsDocRegType.OperId = UserProfiles.UserID;
                                    bsDocRegType.OperTime = now;
                                    List<OuDocSpanSub> dtlModels = DBClientService.GetList<OuDocSpanSub>("WEEKPlanID=@0", int.Parse(WEEKPlanID));
                                    foreach (OuDocSpanSub dtlModel in dtlModels)
                                    {
                                        dtlModel.ID = 0;
                                        dtlModel.WEEKPlanID = 0;
                                        LstWeekDayScheduleDtl.Add(dtlModel);
                                    }
                                }
                                // Each plan is saved on its own, so a failure affects only that
                                // plan and is kept in failedValue.
                                returnValue = OuScheduleBusiness.SaveNewSchedule(bsDocRegType, LstWeekDayScheduleDtl);
                                if (returnValue.ErrorCode != 0) failedValue = returnValue;
                                #endregion 周排班
                                // Clearing keeps one plan's sub-rows from being sent with the next
                                // plan.
                                LstWeekDayScheduleDtl.Clear();
                            }
                        }
                        else return;
                    }
                    else
                    {
                        FrmMessageRemind.Show("请先复制所需内容！");
                        return;
                    }
                }
            }
            if (TabSelectedIndex == 2)//门诊排班->护士排班
            {
                #region 护士排班 
                // The nurse tab also pastes onto a date, and parameters of other types skip this
                // block.
                if (param is DateTime)
                {
                    if (CopyNurseScheduleIDArr != null)
                    {
                        DateTime date = Convert.ToDateTime(param);
                        // The same past-date rule as the daily tab applies, using the server date.
                        if (date < now.Date)
                        {
                            FrmMessageRemind.Show("所选日期已过期！");
                            return;
                        }
                        bool? msg = FrmMessageBox.ShowDialog(string.Format("是否粘贴到【{0}】？", date.ToShortDateString()), "系统提示");
                        if (msg == true)
                        {
                            foreach (string ScheduleID in CopyNurseScheduleIDArr)
                            {
                                OuDaySchedule ouDaySchedule = DBClientService.GetModelByID<OuDaySchedule>(int.Parse(ScheduleID));
                                // Checks for a schedule with the same DoctorId and TimeSpanId on
                                // the target date, with 0 as the last argument as in the other
                                // nurse queries.
                                List<OuDaySchedule> models = OuScheduleBusiness.GetOuDayScheduleByDate(date, date, 0, ouDaySchedule.DoctorId, ouDaySchedule.TimeSpanId, 0);
                                // When such a schedule exists nothing is saved for this ID and no
                                // prompt is shown, so nurse pastes never overwrite an existing
                                // record.
                                if (models.Count > 0)
                                {
                                }
                                else
                                {
                                    ouDaySchedule.ID = 0;
                                    // This is the same value as date above, converted again from
                                    // the parameter.
                                    ouDaySchedule.ScheduleDate = Convert.ToDateTime(param);
                                    ouDaySchedule.OperId = UserProfiles.UserID;
                                    ouDaySchedule.OperTime = now;
                                    // LstNursesSchedule acts as a one-item buffer: each record is
                                    // saved alone and the list cleared, so failures are tracked
                                    // per record.
                                    LstNursesSchedule.Add(ouDaySchedule);
                                    returnValue = OuScheduleBusiness.SaveNursesSchedule(LstNursesSchedule);
                                    if (returnValue.ErrorCode != 0) failedValue = returnValue;
                                    LstNursesSchedule.Clear();
                                }
                            }
                        }
                        else return;
                    }
                    else
                    {
                        FrmMessageRemind.Show("请先复制所需内容！");
                        return;
                    }
                }
                #endregion
            }
            // For example, with three pasted schedules where the second save fails and the third
            // succeeds, returnValue holds the third result and this line restores the second, so
            // the failure message is shown.
            if (failedValue != null) returnValue = failedValue;
            if (returnValue.ErrorCode == 0)
                FrmMessageRemind.Show("复制成功！");
            else
                FrmMessageRemind.Show("复制失败！");
            // The view is reloaded after every paste that gets this far, whether it succeeded or
            // failed.
            GetSchedule();
        }
        /// <summary>
        /// 周几输入改变事件
        /// </summary>
        /// <param name="param"></param>
        private void WeekDaySelectionChanged(object param)
        {
            // The week-day value is read first so that the reload runs after WeekDay has been set.
            GetSelectWeekDayValue(param);
            GetSchedule();
        }
        private void GetSelectWeekDayValue(object parameter)
        {
            // A parameter that is not a Panel leaves WeekDay unchanged.
            if (parameter is Panel)
            {
                List<Visual> RadioButtonList = ControlHelper.GetDescendantByType(parameter as Panel, typeof(RadioButton));
                RadioButton radio;
                foreach (Visual visual in RadioButtonList)
                {
                    radio = visual as RadioButton;
                    // Each checked button overwrites WeekDay, so if several are checked the last
                    // one found wins and if none is checked WeekDay keeps its old value; the Tag
                    // must hold integer text such as "5", or int.Parse throws.
                    if (radio.IsChecked == true)
                        WeekDay = int.Parse(radio.Tag.ToString());
                }
            }
        }
        /// <summary>
        /// 生成一个月的排班
        /// </summary>
        /// <param name="param"></param>
        private bool CreateOuDaySchedule(object param)
        {
            try
            {
                // Edit rights are checked before any lookup or prompt; without them the user is
                // told and false is returned.
                if (!IsCanAccessThisModule("前台咨询", "门诊排班", "编辑"))
                {
                    MessageBox.Show("你没有相关的权限,请与系统管理员联系！", "系统提示");
                    return false;
                }
                // LocationId 0 stands for all clinics and here only changes the prompt text;
                // otherwise the clinic's name is looked up.
                string location = "所有诊所";
                if (LocationId != 0)
                {
                    BsLocation model = DBClientService.GetModelByID<BsLocation>(LocationId);
                    location = model.Name;
                }
                // The prompt names the clinic and the year and month taken from SelectDate.
                bool? msg = FrmMessageBox.ShowDialog(string.Format("是否生成【{0}】【{1}年{2}月】的排班？", location, SelectDate.Year, SelectDate.Date.Month), "系统提示");
                if (msg == true)
                {
                    // LstOuDaySchedule is replaced with an empty list before the background worker
                    // is started.
                    LstOuDaySchedule = new List<OuDaySchedule>();
                    // If bwGenerateSchedule is still running no new run starts, yet true is still
                    // returned.
                    if (!bwGenerateSchedule.IsBusy)
                        bwGenerateSchedule.RunWorkerAsync();
                    return true;
                }
                return false;
            }
            catch (Exception ex)
            {
                // Exceptions from the lookups or prompts are shown with their stack trace and
                // reported as false; errors raised while the worker runs do not reach this catch,
                // because RunWorkerAsync returns before the work is done.
                FrmShowError.Show("生成过程中出现错误！", ex.Message + "\r\n" + ex.StackTrace, "系统信息");
                return false;
            }
        }
        /// <summary>
        /// 作废
        /// </summary>
        /// <param name="param"></param>
        private void DeleteSchedule(object param)
        {
            // Deleting needs the delete or void right, checked before the parameter is even looked
            // at.
            if (!IsCanAccessThisModule("前台咨询", "门诊排班", "删除/作废"))
            {
                MessageBox.Show("你没有相关的权限,请与系统管理员联系！", "系统提示");
                return;
            }
            if (param == null) return;
            // Server time is the reference for every past-date check and for DeleteTime or
            // ModiTime on all records touched by this call.
            DateTime now = DBClientService.GetServerTime();
            DateTime date = DateTime.MinValue;

            // flag holds the result of the one save or update that runs and picks the final
            // message.
            bool flag = false;
            // isDay tells a whole-day delete, where the parameter is a date, from a single-row
            // delete, where it is a grid row.
            bool isDay = false;
            if (TabSelectedIndex == 0)//门诊排班->号表维护
            {
                #region 门诊排班
                uspOuDayScheduleQry ouDayScheduleQry = null;
                // A single row is refused if its date has passed or if BookedNum is above 0; a row
                // with even one booking cannot be deleted.
                if (param is uspOuDayScheduleQry)
                {
                    if ((param as uspOuDayScheduleQry).ScheduleDate < now.Date)
                    {
                        FrmMessageRemind.Show("该排班信息已过期不允许删除！", "系统提示");
                        return;
                    }
                    if ((param as uspOuDayScheduleQry).BookedNum > 0)
                    {
                        FrmMessageRemind.Show("该排班信息已被预约不允许删除！", "系统提示");
                        return;
                    }
                    ouDayScheduleQry = param as uspOuDayScheduleQry;
                }
                else if (param is DateTime)
                {
                    // A date parameter means deleting every doctor schedule on that day, subject
                    // to the same past-date rule.
                    date = Convert.ToDateTime(param);
                    if (date < now.Date)
                    {
                        FrmMessageRemind.Show("该排班信息已过期不允许删除！", "系统提示");
                        return;
                    }
                    isDay = true;
                }
                if (isDay)
                {
                    bool? msg = FrmMessageBox.ShowDialog(string.Format("确定删除【{0}】【{1}】这天所有医生的排班？", GetLocationName(LocationId), date.ToShortDateString()), "系统提示");
                    if (msg == true)
                    {
                        List<OuDaySchedule> ouDayScheduleModels = new List<OuDaySchedule>();
                        // LocationId 0 widens the day delete to every clinic; the last argument 1
                        // selects doctor schedules.
                        if (LocationId != 0)
                            ouDayScheduleModels = OuScheduleBusiness.GetOuDayScheduleByDate(date, date, LocationId, 0, 0, 1);
                        else
                            ouDayScheduleModels = OuScheduleBusiness.GetOuDayScheduleByDate(date, date, 0, 0, 0, 1);
                        // Rows that CheckBookedOfDoctor reports as booked are left unmarked and
                        // keep IsActive; the rest get the delete operator, the delete time,
                        // IsActive false and IsModify true.
                        foreach (var item in ouDayScheduleModels)
                        {
                            OuDaySchedule model = item;
                            //判断有预约的排班不允许删除
                            if (OuScheduleBusiness.CheckBookedOfDoctor(model.ScheduleDate, model.LocationId, model.DoctorId, model.TimeSpanId))
                                continue;
                            model.DeletedOperID = UserProfiles.UserID;
                            model.DeleteTime = now;
                            model.IsActive = false;
                            model.IsModify = true;
                        }
                        // The whole fetched list is handed to Save, including the booked rows
                        // skipped above, which were not given IsModify.
                        flag = DBClientService.Save(ouDayScheduleModels, true);
                    }
                    else return;
                }
                else
                {
                    bool? msg = FrmMessageBox.ShowDialog(string.Format("确定删除【{0}】【{1}】医生【{2}】的排班？", ouDayScheduleQry.ScheduleDate.ToShortDateString(), ouDayScheduleQry.DoctorName, ouDayScheduleQry.TimeSpanName), "系统提示");
                    if (msg == true)
                    {
                        // The record is reloaded by ID rather than built from the grid row, and
                        // only its delete fields are changed before Update.
                        OuDaySchedule ouDaySchedule = DBClientService.GetModelByID<OuDaySchedule>(ouDayScheduleQry.ID);
                        ouDaySchedule.DeletedOperID = UserProfiles.UserID;
                        ouDaySchedule.DeleteTime = now;
                        ouDaySchedule.IsActive = false;
                        flag = DBClientService.Update(ouDaySchedule);
                    }
                    else return;
                }
                #endregion 门诊排班
            }
            if (TabSelectedIndex == 1)//门诊排班->周表维护 
            {
                #region 周排班
                // Week plans are deactivated with ModiOperId and ModiTime rather than the
                // DeletedOperID and DeleteTime used for daily schedules, and no past-date or
                // booking check applies to them.
                if (param is uspBsDocRegTypeQry)
                {
                    uspBsDocRegTypeQry DocRegTypeSpanQry = param as uspBsDocRegTypeQry;
                    bool? msg = FrmMessageBox.ShowDialog(string.Format("确定删除【{0}】医生【星期{1}】【{2}】的周排班", DocRegTypeSpanQry.DoctorName, ChangeWeekDay(DocRegTypeSpanQry.WeekDay), DocRegTypeSpanQry.TimeSpanName), "系统提示");
                    if (msg == true)
                    {
                        BsDocRegType DocRegType = DBClientService.GetModelByID<BsDocRegType>(DocRegTypeSpanQry.ID);
                        DocRegType.IsActive = false;
                        DocRegType.ModiOperId = UserProfiles.UserID;
                        DocRegType.ModiTime = now;
                        flag = DBClientService.Update(DocRegType);
                    }
                    else return;
                }
                // A weekday number as text deletes every active plan of the selected clinic on
                // that weekday; this is a separate if, but one parameter cannot match both types.
                if (param is string)
                {
                    List<BsDocRegType> lis = DBClientService.GetList<BsDocRegType>("LocationId=@0 and WeekDay=@1 and IsActive", SelectedLocationSchedule.LocationID, int.Parse(param.ToString()));
                    // Only a null list stops here; an empty list still reaches the prompt and the
                    // save.
                    if (lis == null) return;
                    bool? msg = FrmMessageBox.ShowDialog(string.Format("确定删除【{0}】诊所【星期{1}】所有医生的周排班", SelectedLocationSchedule.LocationName, ChangeWeekDay(int.Parse(param.ToString()))), "系统提示");
                    if (msg == true)
                    {
                        foreach (var item in lis)
                        {
                            item.IsActive = false;
                            item.ModiOperId = UserProfiles.UserID;
                            item.ModiTime = now;
                            item.IsModify = true;
                        }
                        flag = DBClientService.Save(lis, true);
                    }
                    else return;
                }
                #endregion 周排班
            }
            // Nurse deletes follow the same single-row and whole-day paths as the daily tab, but
            // without any booking checks.
            if (TabSelectedIndex == 2)//门诊排班->护士排班
            {
                #region 护士排班
                uspNursesScheduleQry nursesScheduleQry = null;
                if (param is uspNursesScheduleQry)
                {
                    // A nurse row is refused only when its date has passed.
                    if ((param as uspNursesScheduleQry).ScheduleDate < now.Date)
                    {
                        FrmMessageRemind.Show("该排班信息已过期不允许删除！", "系统提示");
                        return;
                    }
                    nursesScheduleQry = param as uspNursesScheduleQry;
                }
                else if (param is DateTime)
                {
                    date = Convert.ToDateTime(param);
                    if (date < now.Date)
                    {
                        FrmMessageRemind.Show("该排班信息已过期不允许删除！", "系统提示");
                        return;
                    }
                    isDay = true;
                }
                if (isDay)
                {
                    bool? msg = FrmMessageBox.ShowDialog(string.Format("确定删除【{0}】【{1}】这天所有护士的排班？", GetLocationName(LocationId), date.ToShortDateString()), "系统提示");
                    if (msg == true)
                    {
                        List<OuDaySchedule> ouDayScheduleModels = new List<OuDaySchedule>();
                        // The last argument 0 selects nurse schedules; LocationId 0 again means
                        // every clinic.
                        if (LocationId != 0)
                            ouDayScheduleModels = OuScheduleBusiness.GetOuDayScheduleByDate(date, date, LocationId, 0, 0, 0);
                        else
                            ouDayScheduleModels = OuScheduleBusiness.GetOuDayScheduleByDate(date, date, 0, 0, 0, 0);
                        foreach (var item in ouDayScheduleModels)
                        {
                            OuDaySchedule model = item;
                            model.DeletedOperID = UserProfiles.UserID;
                            model.DeleteTime = now;
                            model.IsActive = false;
                            model.IsModify = true;
                        }
                        flag = DBClientService.Save(ouDayScheduleModels, true);
                    }
                    else return;
                }
                else
                {
                    bool? msg = FrmMessageBox.ShowDialog(string.Format("确定删除【{0}】【{1}】护士【{2}】的排班？", nursesScheduleQry.ScheduleDate.ToShortDateString(), nursesScheduleQry.NurseName, nursesScheduleQry.TimeSpanName), "系统提示");
                    if (msg == true)
                    {
                        OuDaySchedule ouDaySchedule = DBClientService.GetModelByID<OuDaySchedule>(nursesScheduleQry.ID);
                        ouDaySchedule.DeletedOperID = UserProfiles.UserID;
                        ouDaySchedule.DeleteTime = now;
                        ouDaySchedule.IsActive = false;
                        flag = DBClientService.Update(ouDaySchedule);
                    }
                    else return;
                }
                #endregion
            }
            // flag stays false when no branch matched the parameter type, so such a call still
            // ends with the failure message and a reload.
            if (flag)
                FrmMessageRemind.Show("删除成功！");
            else
                FrmMessageRemind.Show("删除失败！");
            GetSchedule();
        }
        /// <summary>
        /// 删除指定诊所所指定星期的所有医生的周排班
        /// </summary>
        /// <param name="param"></param>
        private void DeleteLWeekDaySchedulOfLocation(object param)
        {
            // The same delete right as DeleteSchedule is checked, outside the try, so only later
            // steps have their errors caught.
            if (!IsCanAccessThisModule("前台咨询", "门诊排班", "删除/作废"))
            {
                MessageBox.Show("你没有相关的权限,请与系统管理员联系！", "系统提示");
                return;
            }
            try
            {
                if (param == null) return;
                // Only a week-plan row is accepted, and its own LocationId and WeekDay choose what
                // to delete, not the clinic selected on screen.
                if (param is uspBsDocRegTypeQry)
                {
                    uspBsDocRegTypeQry uspBsDocRegTypeQry = param as uspBsDocRegTypeQry;
                    bool? msg = FrmMessageBox.ShowDialog(string.Format("确定删除【{0}】诊所【星期{1}】所有医生的周排班", uspBsDocRegTypeQry.LocationName, ChangeWeekDay(uspBsDocRegTypeQry.WeekDay)), "系统提示");
                    if (msg == true)
                    {
                        // There is no IsActive filter here, so plans that are already inactive are
                        // fetched and written again as well.
                        List<BsDocRegType> lis = DBClientService.GetList<BsDocRegType>("LocationId=@0 and WeekDay=@1", uspBsDocRegTypeQry.LocationId, uspBsDocRegTypeQry.WeekDay);
                        foreach (var item in lis)
                        {
                            item.IsActive = false;
                            item.ModiOperId = UserProfiles.UserID;
                            // Server time is fetched once per plan, so each iteration makes a
                            // server call and plans in one delete may get slightly different
                            // ModiTime values.
                            item.ModiTime = DBClientService.GetServerTime();
                            item.IsModify = true;
                        }
                        if (DBClientService.Save(lis, true))
                            FrmMessageRemind.Show("删除成功！");
                        else
                            FrmMessageRemind.Show("删除失败！");
                        // The result message and reload happen only after confirmation; cancelling
                        // or passing another type returns silently.
                        GetSchedule();
                    }
                    else return;
                }
                else return;

            }
            catch (Exception ex)
            {
                 // Any exception from the query or the save is shown with its stack trace and the
                 // method returns normally.
                 FrmShowError.Show("删除过程中出现错误！", ex.Message + "\r\n" + ex.StackTrace, "系统信息");
            }
        }

        /// <summary>
        /// Turns a weekday number into the Chinese numeral shown after 星期 in prompts: 1 to 6 map to
        /// 一 through 六 and 0 maps to 日, as in .NET DayOfWeek where Sunday is 0. Any other number,
        /// such as 7, gives an empty string, so the prompt shows 星期 with no day.
        /// </summary>
        private string ChangeWeekDay(int weekday)
        {
            string str = "";
            switch (weekday)
            {
                case 1:
                    str = "一";
                    break;
                case 2:
                    str = "二";
                    break;
                case 3:
                    str = "三";
                    break;
                case 4:
                    str = "四";
                    break;
                case 5:
                    str = "五";
                    break;
                case 6:
                    str = "六";
                    break;
                case 0:
                    str = "日";
                    break;
                default:
                    break;
            }
            return str;
        }
        /// <summary>
        /// 停诊
        /// </summary>
        /// <param name="param"></param>
        private void StopOuDaySchedule(object param)
        {
            // Unlike delete, stopping checks no access right; a null parameter returns silently.
            if (param == null) return;
            DateTime now = DBClientService.GetServerTime();
            DateTime date = DateTime.MinValue;
            bool flag = false;
            bool isDay = false;
            // status fills the final message, giving 停诊 on the daily tab and 停班 on the nurse tab.
            string status = "";
            // Only tabs 0 and 2 are handled; on tab 1 status stays empty, flag stays false, and
            // the failure message is shown before the reload.
            if (TabSelectedIndex == 0)//门诊排班->号表维护
            {
                status = "诊";
                uspOuDayScheduleQry ouDayScheduleQry = null;
                if (param is uspOuDayScheduleQry)
                {
                    if ((param as uspOuDayScheduleQry).ScheduleDate < now.Date)
                    {
                        FrmMessageRemind.Show("该排班信息已过期不允许停诊！", "系统提示");
                        return;
                    }
                    // A row that is already stopped is refused, and no booking check is made, so a
                    // booked schedule can be stopped.
                    if ((param as uspOuDayScheduleQry).IsStop)
                    {
                        FrmMessageRemind.Show("该排班信息已处于停诊状态！", "系统提示");
                        return;
                    }
                    ouDayScheduleQry = param as uspOuDayScheduleQry;
                }
                else if (param is DateTime)
                {
                    date = Convert.ToDateTime(param);
                    if (date < now.Date)
                    {
                        FrmMessageRemind.Show("该排班信息已过期不允许停诊！", "系统提示");
                        return;
                    }
                    isDay = true;
                }
                if (isDay == false)
                {
                    bool? msg = FrmMessageBox.ShowDialog(string.Format("确定对【{0}】【{1}】医生【{2}】的排班进行停诊处理？", ouDayScheduleQry.ScheduleDate.ToShortDateString(), ouDayScheduleQry.DoctorName, ouDayScheduleQry.TimeSpanName), "系统提示");
                    if (msg == true)
                    {
                        // Stopping sets only StopOperID and IsStop on the reloaded record; no stop
                        // time is written and IsActive is left as it is.
                        OuDaySchedule ouDaySchedule = DBClientService.GetModelByID<OuDaySchedule>(ouDayScheduleQry.ID);
                        ouDaySchedule.StopOperID = UserProfiles.UserID;
                        ouDaySchedule.IsStop = true;
                        flag = DBClientService.Update(ouDaySchedule);
                    }
                    else return;
                }
                else
                {
                    bool? msg = FrmMessageBox.ShowDialog(string.Format("确定对【{0}】【{1}】这天所有医生排班进行停诊处理？", GetLocationName(LocationId), date.ToShortDateString()), "系统提示");
                    if (msg == true)
                    {
                        List<OuDaySchedule> ouDayScheduleModels = new List<OuDaySchedule>();
                        // The day stop fetches through GetOuScheduleByDate, a different call from
                        // the delete's GetOuDayScheduleByDate, passing 1 for doctor schedules and
                        // false as the last argument.
                        if (LocationId != 0)
                            ouDayScheduleModels = OuScheduleBusiness.GetOuScheduleByDate(date, LocationId, 0, 0, 1, false);
                        else
                            ouDayScheduleModels = OuScheduleBusiness.GetOuScheduleByDate(date, 0, 0, 0, 1, false);
                        // No IsStop check is made in this loop; every fetched row is marked
                        // stopped and flagged with IsModify for the save.
                        foreach (var item in ouDayScheduleModels)
                        {
                            OuDaySchedule model = item;
                            model.StopOperID = UserProfiles.UserID;
                            model.IsStop = true;
                            model.IsModify = true;
                        }
                        flag = DBClientService.Save(ouDayScheduleModels, true);
                    }
                    else return;
                }
            }
            if (TabSelectedIndex == 2)//门诊排班->护士排班
            {
                status = "班";
                uspNursesScheduleQry nursesScheduleQry = null;
                if (param is uspNursesScheduleQry)
                {
                    if ((param as uspNursesScheduleQry).ScheduleDate < now.Date)
                    {
                        FrmMessageRemind.Show("该排班信息已过期不允许停班！", "系统提示");
                        return;
                    }
                    // A nurse row follows the same rules as a doctor row: past dates and rows
                    // already stopped are refused.
                    if ((param as uspNursesScheduleQry).IsStop)
                    {
                        FrmMessageRemind.Show("该排班信息已处于停班状态！", "系统提示");
                        return;
                    }
                    nursesScheduleQry = param as uspNursesScheduleQry;
                }
                else if (param is DateTime)
                {
                    date = Convert.ToDateTime(param);
                    if (date < now.Date)
                    {
                        FrmMessageRemind.Show("该排班信息已过期不允许停班！", "系统提示");
                        return;
                    }
                    isDay = true;
                }
                if (isDay == false)
                {
                    bool? msg = FrmMessageBox.ShowDialog(string.Format("确定对【{0}】【{1}】护士【{2}】的排班进行停班处理？", nursesScheduleQry.ScheduleDate.ToShortDateString(), nursesScheduleQry.NurseName, nursesScheduleQry.TimeSpanName), "系统提示");
                    if (msg == true)
                    {
                        OuDaySchedule ouDaySchedule = DBClientService.GetModelByID<OuDaySchedule>(nursesScheduleQry.ID);
                        ouDaySchedule.StopOperID = UserProfiles.UserID;
                        ouDaySchedule.IsStop = true;
                        flag = DBClientService.Update(ouDaySchedule);
                    }
                    else return;
                }
                else
                {
                    bool? msg = FrmMessageBox.ShowDialog(string.Format("确定对【{0}】【{1}】这天所有护士排班进行停班处理？", GetLocationName(LocationId), date.ToShortDateString()), "系统提示");
                    if (msg == true)
                    {
                        List<OuDaySchedule> ouDayScheduleModels = new List<OuDaySchedule>();
                        // The last argument 0 selects nurse schedules, and LocationId 0 covers
                        // every clinic.
                        if (LocationId != 0)
                            ouDayScheduleModels = OuScheduleBusiness.GetOuScheduleByDate(date, LocationId, 0, 0, 0, false);
                        else
                            ouDayScheduleModels = OuScheduleBusiness.GetOuScheduleByDate(date, 0, 0, 0, 0, false);
                        foreach (var item in ouDayScheduleModels)
                        {
                            OuDaySchedule model = item;
                            model.StopOperID = UserProfiles.UserID;
                            model.IsStop = true;
                            model.IsModify = true;
                        }
                        flag = DBClientService.Save(ouDayScheduleModels, true);
                    }
                    else return;
                }
            }
            // Example: a successful stop on the nurse tab shows 停班处理成功！, built from status.
            if (flag)
                FrmMessageRemind.Show(string.Format("停{0}处理成功！", status));
            else
                FrmMessageRemind.Show(string.Format("停{0}处理失败！", status));
            // The view is reloaded after every stop that reached a save, whatever its result.
            GetSchedule();
        }
        #endregion 排班的增，删，改，停操作方法
    }
}
