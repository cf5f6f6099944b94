/*
 * Command handlers for an adviser scheduling screen, plus two serializable containers that group
 * weekday lists of registration-type rows by location. Each handler takes either a single
 * OuAdviserSchedule row or a DateTime meaning a whole day, and writes changes through
 * OuScheduleBusiness or DBClientService.Update. Most handlers then call RefreshAdviserSchedule.
 * The handlers share view-model state: the editable AdviserDayScheduleList, the pending
 * DelAdviserDayScheduleIDs, the CopyAdviserScheduleList clipboard with its CanAdvPaste flag, and
 * AdviserScheduleDate. Copy must run before paste, and a local delete is only persisted by a later
 * SaveAdviserSchedule.
 */
#region
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Xml.Linq;
using AlneDor.Model;
using AlneDor.Model.Custom;
using AlneDor.Model.Parameter;
using AlneDor.Config;
using AlneDor.Config.Business;
using AlneDor.Config.Service;
using AlneDor.ViewModel.Presenter;
using AlneDor.Client.Base;
using System.Windows.Controls;
using AlneDor.MvvmFrame.Auxiliary;
using AlneDor.Config.Common;
using AlneDor.Toolkit;
#endregion

namespace AlneDor.ViewModel.OuPatient
{
    //Scheduling
    public partial class SchedulingViewModel : ViewModelBase
    {
        /// <summary>
        /// Holds one location's id and name with its WeekSchedule list; the list starts empty so
        /// callers can add to it without a null check, though the setter can still replace it with
        /// null.
        /// </summary>
        [Serializable]
        public class LocationSchedule
        {
            private int _locationID;
            public int LocationID
            {
                get { return _locationID; }
                set { _locationID = value; }
            }
            private string _locationName;
            public string LocationName
            {
                get { return _locationName; }
                set { _locationName = value; }
            }
            private List<WeekSchedule> _lstWeekSchedule = new List<WeekSchedule>();
            public List<WeekSchedule> LstWeekSchedule
            {
                get { return _lstWeekSchedule; }
                set { _lstWeekSchedule = value; }
            }
        }

        //RegTypeSchedule
        [Serializable]
        public class WeekSchedule
        {
            /// <summary>
            /// Holds seven lists of uspBsDocRegTypeQry rows, one per weekday from Monday to Sunday;
            /// each list starts empty.
            /// </summary>
            private List<uspBsDocRegTypeQry> _lstMonday = new List<uspBsDocRegTypeQry>();
            public List<uspBsDocRegTypeQry> LstMonday
            {
                get { return _lstMonday; }
                set { _lstMonday = value; }
            }

            private List<uspBsDocRegTypeQry> _lstTuesday = new List<uspBsDocRegTypeQry>();
            public List<uspBsDocRegTypeQry> LstTuesday
            {
                get { return _lstTuesday; }
                set { _lstTuesday = value; }
            }

            private List<uspBsDocRegTypeQry> _lstWednesday = new List<uspBsDocRegTypeQry>();
            public List<uspBsDocRegTypeQry> LstWednesday
            {
                get { return _lstWednesday; }
                set { _lstWednesday = value; }
            }

            private List<uspBsDocRegTypeQry> _lstThursday = new List<uspBsDocRegTypeQry>();
            public List<uspBsDocRegTypeQry> LstThursday
            {
                get { return _lstThursday; }
                set { _lstThursday = value; }
            }

            private List<uspBsDocRegTypeQry> _lstFriday = new List<uspBsDocRegTypeQry>();
            public List<uspBsDocRegTypeQry> LstFriday
            {
                get { return _lstFriday; }
                set { _lstFriday = value; }
            }

            private List<uspBsDocRegTypeQry> _lstSaturday = new List<uspBsDocRegTypeQry>();
            public List<uspBsDocRegTypeQry> LstSaturday
            {
                get { return _lstSaturday; }
                set { _lstSaturday = value; }
            }

            private List<uspBsDocRegTypeQry> _lstSunday = new List<uspBsDocRegTypeQry>();
            public List<uspBsDocRegTypeQry> LstSunday
            {
                get { return _lstSunday; }
                set { _lstSunday = value; }
            }
        }

        /// <summary>
        /// Removes a row from the in-memory day list only; nothing is written until
        /// SaveAdviserSchedule runs. A row counts as removable only with no bookings (BookTotal
        /// &lt;= 0) and no last booking time (DateTime.MinValue). Any other param is ignored.
        /// </summary>
        private void DeleteAdviserDaySchedule(object param)
        {
            if (param is OuAdviserSchedule)
            {
                OuAdviserSchedule sche = param as OuAdviserSchedule;
                if (sche.BookTotal <= 0 && sche.BookLastTime == DateTime.MinValue)
                {
                    // Only rows already stored (ID > 0) are queued for deletion on save; unsaved
                    // rows are simply dropped from the list.
                    if (sche.ID > 0)
                        DelAdviserDayScheduleIDs.Add(sche.ID);
                    AdviserDayScheduleList.Remove(sche);
                    // Renumbers the remaining rows so SortNO stays contiguous: removing the second
                    // of rows 1,2,3 leaves 1,3, which become 1,2.
                    for (int i = 0; i < AdviserDayScheduleList.Count; i++)
                    {
                        AdviserDayScheduleList[i].SortNO = i + 1;
                    }
                    // Assigns a fresh collection ordered by the new SortNO, so the bound property
                    // gets a new instance in the same order as the list.
                    AdviserDayScheduleList = AdviserDayScheduleList = new ObservableCollection<OuAdviserSchedule>(AdviserDayScheduleList.OrderBy(t => t.SortNO).ToList());
                }
            }
            
        }

        /// <summary>
        /// Sends the current day list together with the queued delete IDs in one call. The guard
        /// lets an emptied list still save when deletions are pending, but it skips the call
        /// entirely when the list itself is null.
        /// </summary>
        private void SaveAdviserSchedule()
        {
            //有专家排班或待删除的排班  才能保存
            if (AdviserDayScheduleList != null && (AdviserDayScheduleList.Count > 0 || (DelAdviserDayScheduleIDs != null && DelAdviserDayScheduleIDs.Count > 0)))
            {
                List<OuAdviserSchedule> newSource = AdviserDayScheduleList.ToList();

                // Every row is stamped with the selected day's date part, the current user and
                // IsModify before sending.
                newSource.ForEach(t =>
                {
                    t.ScheduleDate = AdviserScheduleDate.Date;
                    t.OperId = UserProfiles.UserID;
                    t.IsModify = true;
                });


                ReturnValue rv = OuScheduleBusiness.SaveAdviserSchedule(newSource, DelAdviserDayScheduleIDs);
                FrmMessageRemind.Show(rv.ErrorMsg);
                // Reloads from the store after showing the business layer's message, whether the
                // save succeeded or not.
                GetAdviserSchedule();
            }
        }

        //删除排班
        private void DeleteAdviserSchedule(object param)
        {
            // Requires the delete/void permission; without it the handler shows a message and
            // returns before doing anything.
            if(!base.IsCanAccessThisModule("前台咨询", "门诊排班", "删除/作废"))
            {
                MessageBox.Show("你没有相关的权限,请与系统管理员联系！", "系统提示");
                return;
            }
            if (param is OuAdviserSchedule)
            {
                OuAdviserSchedule sche = param as OuAdviserSchedule;
                var user = AlneDor.Config.Common.UtilsLocCache.GetCacheByID<BsUser>(sche.AdviserId);
                // Uses the same no-bookings test as the local delete; rows with bookings are
                // offered a stop instead of a delete.
                if (sche.BookTotal <= 0 && sche.BookLastTime == DateTime.MinValue)
                {
                    bool? alert = FrmMessageBox.ShowDialog(string.Format("确定删除【{0}】医生【{1}】的排班？", user.Name, sche.ScheduleDate.ToString("yyyy-MM-dd")), "系统提示");
                    if (alert == true)
                    {
                        //遍历 序号更正为连贯     
                        List<OuAdviserSchedule> newSource = OuScheduleBusiness.SearchAdviserScheduleQry(sche.ScheduleDate, sche.ScheduleDate, 0);
                        //剔除被删除的那一项
                        foreach (OuAdviserSchedule item in newSource)
                        {
                            if (item.ID == sche.ID)
                            {
                                // The break right after Remove is required, because continuing a
                                // foreach over a modified List throws InvalidOperationException.
                                newSource.Remove(item);
                                break;
                            }
                        }
                        //重新排序
                        if (newSource.Count > 0)
                        {
                            // Gives the surviving rows SortNO 1..n; deleting SortNO 2 out of 1,2,3
                            // turns 1,3 into 1,2.
                            for (int i = 0; i < newSource.Count; i++)
                            {
                                newSource[i].SortNO = i + 1;
                            }
                            newSource.ForEach(t =>
                            {
                                t.OperId = UserProfiles.UserID;
                                t.IsModify = true;
                            });
                        }
                        //则更新！！！！
                        ReturnValue rv = OuScheduleBusiness.SaveAdviserSchedule(newSource, new List<int> { sche.ID });
                        if (rv.ErrorCode == 0)
                            FrmMessageRemind.Show("删除成功！");
                        else
                            FrmMessageRemind.Show("删除出错！");
                    }
                    // Refreshes whether the user confirmed or cancelled.
                    RefreshAdviserSchedule();

                }
                else
                {
                    // A booked row is stopped rather than deleted: IsStop is set and the row is
                    // written directly with DBClientService.Update.
                    bool? alert = FrmMessageBox.ShowDialog(string.Format("确定删除【{0}】医生已有【{1}】的接待个数，不能删除，是否作停班处理？", user.Name, sche.BookTotal), "系统提示");
                    if (alert == true)
                    {
                        sche.IsStop = true;
                        sche.IsModify = true;
                        if (DBClientService.Update(sche))
                            FrmMessageRemind.Show("停班成功！");
                        else
                            FrmMessageRemind.Show("停班出错！");
                    }
                    RefreshAdviserSchedule();
                }
            }
            else if (param is DateTime)
            {
                // For a whole day, the work is delegated to DealAdviserSchedule with code 1. In
                // this file, codes 1, 2 and 3 go with delete, stop and restart respectively.
                DateTime sche = Convert.ToDateTime(param);
                bool? alert = FrmMessageBox.ShowDialog(string.Format("确定删除【{0}】全日排班（除有接待个数外）？", sche.ToString("yyyy-MM-dd")), "系统提示");
                if (alert == true)
                {
                    ReturnValue rv = OuScheduleBusiness.DealAdviserSchedule(sche, UserProfiles.UserID, 1);
                    FrmMessageRemind.Show(rv.ErrorMsg);
                }
                RefreshAdviserSchedule();
            }
        }

        //停班
        private void StopAdviserSchedule(object param)
        {
            // Stop needs the edit permission rather than the delete permission.
            if(!base.IsCanAccessThisModule("前台咨询", "门诊排班", "编辑"))
            {
                MessageBox.Show("你没有相关的权限,请与系统管理员联系！", "系统提示");
                return;
            }
            if (param is OuAdviserSchedule)
            {
                OuAdviserSchedule sche = param as OuAdviserSchedule;
                // An already-stopped row is skipped silently: no dialog and no refresh.
                if (!sche.IsStop)
                {
                    var user = AlneDor.Config.Common.UtilsLocCache.GetCacheByID<BsUser>(sche.AdviserId);
                    bool? alert = FrmMessageBox.ShowDialog(string.Format("确定对【{0}】医生【{1}】的排班作停班处理？", user.Name, sche.ScheduleDate.ToString("yyyy-MM-dd")), "系统提示");
                    if (alert == true)
                    {
                        // Records the stopping user in StopOperId; restart writes OperId instead.
                        sche.StopOperId = UserProfiles.UserID;
                        sche.IsStop = true;
                        sche.IsModify = true;
                        if (DBClientService.Update(sche))
                            FrmMessageRemind.Show("停班成功！");
                        else
                            FrmMessageRemind.Show("停班出错！");
                    }
                    RefreshAdviserSchedule();
                }
            }
            else if (param is DateTime)
            {
                DateTime sche = Convert.ToDateTime(param);
                bool? alert = FrmMessageBox.ShowDialog(string.Format("确定对【{0}】全日排班作停班处理？", sche.ToString("yyyy-MM-dd")), "系统提示");
                if (alert == true)
                {
                    // Whole-day stop uses code 2, and the business layer's message is shown as
                    // returned.
                    ReturnValue rv = OuScheduleBusiness.DealAdviserSchedule(sche, UserProfiles.UserID, 2);
                    FrmMessageRemind.Show(rv.ErrorMsg);
                }
                RefreshAdviserSchedule();
            }
        }

        //重新排班
        private void ReStartAdviserSchedule(object param)
        {
            if(!base.IsCanAccessThisModule("前台咨询", "门诊排班", "编辑"))
            {
                MessageBox.Show("你没有相关的权限,请与系统管理员联系！", "系统提示");
                return;
            }
            if (param is OuAdviserSchedule)
            {
                OuAdviserSchedule sche = param as OuAdviserSchedule;
                // Restart mirrors stop and acts only on stopped rows; an active row is ignored
                // without a refresh.
                if (sche.IsStop)
                {
                    var user = AlneDor.Config.Common.UtilsLocCache.GetCacheByID<BsUser>(sche.AdviserId);
                    bool? alert = FrmMessageBox.ShowDialog(string.Format("确定对【{0}】医生【{1}】的排班作重新排班处理？", user.Name, sche.ScheduleDate.ToString("yyyy-MM-dd")), "系统提示");
                    if (alert == true)
                    {
                        sche.OperId = UserProfiles.UserID;
                        sche.IsStop = false;
                        sche.IsModify = true;
                        if (DBClientService.Update(sche))
                            FrmMessageRemind.Show("重新排班成功！");
                        else
                            FrmMessageRemind.Show("重新排班出错！");
                    }
                    RefreshAdviserSchedule();
                }
            }
            else if (param is DateTime)
            {
                DateTime sche = Convert.ToDateTime(param);
                bool? alert = FrmMessageBox.ShowDialog(string.Format("确定对【{0}】全日排班作重新排班处理？", sche.ToString("yyyy-MM-dd")), "系统提示");
                if (alert == true)
                {
                    // Whole-day restart uses code 3.
                    ReturnValue rv = OuScheduleBusiness.DealAdviserSchedule(sche, UserProfiles.UserID, 3);
                    FrmMessageRemind.Show(rv.ErrorMsg);
                }
                RefreshAdviserSchedule();
            }
        }

        //复制
        private void CopyAdviserSchedule(object param)
        {
            // Fills the clipboard and enables paste. A single row is stored as the same object,
            // not a copy, so later edits to it show up at paste time. A day replaces the clipboard
            // with that date's stored rows.
            if(!base.IsCanAccessThisModule("前台咨询", "门诊排班", "编辑"))
            {
                MessageBox.Show("你没有相关的权限,请与系统管理员联系！", "系统提示");
                return;
            }
            if (param is OuAdviserSchedule)
            {
                CopyAdviserScheduleList.Clear();
                CopyAdviserScheduleList.Add(param as OuAdviserSchedule);
                CanAdvPaste = true;
            }
            else if (param is DateTime)
            {
                CopyAdviserScheduleList.Clear();
                DateTime point = Convert.ToDateTime(param);
                CopyAdviserScheduleList = OuScheduleBusiness.SearchAdviserScheduleQry(point, point, 0);
                CanAdvPaste = true;
            }
        }

        //粘贴
        private void PasteAdviserSchedule(object param)
        {
            // Merges the clipboard into the target day's stored rows and saves them. Only DateTime
            // targets are handled.
            if (param is DateTime)
            {
                if (CopyAdviserScheduleList != null && CopyAdviserScheduleList.Count > 0)
                {
                    DateTime scheduledate = Convert.ToDateTime(param);
                    // Dates before today are rejected and return without a refresh; today itself
                    // is allowed.
                    if (scheduledate < DateTime.Now.Date)
                    {
                        FrmMessageRemind.Show("所选日期已过期！");
                        return;
                    }
                    bool? alert = FrmMessageBox.ShowDialog(string.Format("是否粘贴到【{0}】？", scheduledate.ToShortDateString()), "系统提示");
                    if (alert == true)
                    {
                        // The target day's existing rows, ordered by SortNO, form the base list
                        // that copied rows are merged into.
                        List<OuAdviserSchedule> pasteList = OuScheduleBusiness.SearchAdviserScheduleQry(scheduledate, scheduledate, 0).OrderBy(t => t.SortNO).ToList();
                        List<OuAdviserSchedule> newList = new List<OuAdviserSchedule>();
                        if (pasteList.Count > 0)
                        {
                            // Each declined overwrite adds one to offset, pushing later insert
                            // positions back by one. For example, copied SortNO 2 after one
                            // refusal goes to index 2, the third slot.
                            int offset = 0;//偏移量   若用户选择不覆盖已有排班   则需记录偏移数量
                            foreach (OuAdviserSchedule item in CopyAdviserScheduleList)
                            {
                                OuAdviserSchedule old = pasteList.Find(t => t.ScheduleDate == scheduledate && t.AdviserId == item.AdviserId);
                                if (old != null)
                                {
                                    BsUser user = AlneDor.Config.Common.UtilsLocCache.GetCacheByID<BsUser>(item.AdviserId);
                                    // Only affects the prompt text: the rest/attend state is
                                    // mentioned only when the existing row and the copied row
                                    // differ.
                                    bool IsSameInsertStop = (old.IsStop == item.IsStop);
                                    alert = FrmMessageBox.ShowDialog(string.Format("是否覆盖【{0}】序号【{1}】{2}的排班为序号【{3}】{4}？", user.Name, old.SortNO, IsSameInsertStop ? "" : (old.IsStop ? "休息" : "出勤"), item.SortNO, IsSameInsertStop ? "" : item.IsStop ? "且【休息】" : "且【出勤】"), "系统提示");
                                    if (alert == true)
                                    { //覆盖
                                        // On overwrite, the existing row keeps its ID and is moved
                                        // to the copied SortNO plus offset. It is appended when
                                        // that index would pass the end: with 3 rows left, SortNO
                                        // 5 and offset 0, 3 < 5 so it is appended.
                                        pasteList.Remove(old);
                                        old.SortNO = item.SortNO;
                                        old.IsStop = item.IsStop;
                                        if (pasteList.Count < (item.SortNO + offset))
                                            pasteList.Add(old);
                                        else
                                            pasteList.Insert(item.SortNO + offset - 1, old);
                                    }
                                    else
                                    {//不覆盖
                                        offset++;
                                    }
                                }
                                else
                                { //需要插入或添加
                                    // Copied rows for advisers not yet scheduled that day are
                                    // inserted only after every match has been handled, using the
                                    // final offset.
                                    newList.Add(item);
                                }
                            }
                            foreach (OuAdviserSchedule item in newList)
                            {
                                OuAdviserSchedule detail = item;
                                // New objects take only AdviserId, SortNO and IsStop, so the
                                // source row's ID and other fields are not carried to the target
                                // day.
                                OuAdviserSchedule temp = new OuAdviserSchedule();
                                temp.AdviserId = detail.AdviserId;
                                temp.SortNO = detail.SortNO;
                                temp.IsStop = detail.IsStop;
                                // Uses the same insert rule: with 4 rows, SortNO 2 and offset 1, 4
                                // < 3 is false, so the row is inserted at index 2.
                                if (pasteList.Count < (detail.SortNO + offset))
                                    pasteList.Add(temp);
                                else
                                    pasteList.Insert(detail.SortNO + offset - 1, temp);
                            }
                        }
                        else
                        {
                            // When the target day has no rows, every copied row is appended as a
                            // new object in clipboard order.
                            foreach (OuAdviserSchedule item in CopyAdviserScheduleList)
                            {
                                OuAdviserSchedule detail = item;
                                OuAdviserSchedule temp = new OuAdviserSchedule();
                                temp.AdviserId = detail.AdviserId;
                                temp.SortNO = detail.SortNO;
                                temp.IsStop = detail.IsStop;
                                pasteList.Add(temp);
                            }
                        }
                        // Final renumbering to 1..n removes any gaps or duplicate SortNO values
                        // left by the inserts and appends.
                        for (int i = 0; i < pasteList.Count; i++)
                        {
                            pasteList[i].SortNO = i + 1;
                        }
                        pasteList.ForEach(t =>
                        {
                            // Because this assignment sits inside the loop, AdviserScheduleDate
                            // changes only when pasteList has at least one row.
                            AdviserScheduleDate = scheduledate;//重排序后  粘贴会发生新值 原方法不能实现多次粘贴  故加此行代码
                            t.ScheduleDate = scheduledate;
                            t.OperId = UserProfiles.UserID;
                            t.IsModify = true;
                        });
                        // The empty delete list means pasting never removes rows; overwritten rows
                        // are saved under their existing IDs.
                        ReturnValue rv = OuScheduleBusiness.SaveAdviserSchedule(pasteList, new List<int>());
                        if (rv.ErrorCode == 0)
                        {
                            FrmMessageRemind.Show("粘贴完成！");
                        }
                        else
                        {
                            FrmMessageRemind.Show("粘贴出错！");
                        }
                    }
                }
                else
                {
                    FrmMessageRemind.Show("请先复制所需内容！");
                }
                // Runs for every DateTime target that gets past the date check, including an empty
                // clipboard, a cancel, or a completed save.
                RefreshAdviserSchedule();
            }
        }
    }
}
