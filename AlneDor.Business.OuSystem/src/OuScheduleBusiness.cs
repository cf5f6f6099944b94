using System;
using System.Collections.Generic;
using System.Linq;
using AlneDor.Framework.Services;
using AlneDor.IBusiness.OuSystem;
using AlneDor.Model;
using AlneDor.Model.Custom;
using AlneDor.Model.Parameter;

namespace AlneDor.Business.OuSystem
{
    /// <summary>
    /// 门诊排班：医生日排班与号源明细、医生周排班、护士排班、咨询师排班
    /// 医生与护士的排班都在 OuDaySchedule 中，排班人能开处方（BsUser.IsRecipe）的为医生排班
    /// </summary>
    public class OuScheduleBusiness : IOuScheduleBusiness
    {
        private DBServiceBase _db = new DBServiceBase();

        #region 医生周排班

        /// <summary>
        /// 保存医生周排班及其各时段限号（原有时段限号先删去），Returns 为周排班 ID
        /// </summary>
        public ReturnValue SaveNewSchedule(BsDocRegType bsDocRegType, List<OuDocSpanSub> lstOuDocSpanSub)
        {
            ReturnValue rv = new ReturnValue();
            try
            {
                _db.Commit(() =>
                {
                    bsDocRegType.IsActive = true;
                    bsDocRegType.ModiTime = _db.GetServerTime();
                    bsDocRegType.IsModify = true;
                    int id = bsDocRegType.ID;
                    _db.Delete<OuDocSpanSub>(t => t.WEEKPlanID == id, false);
                    lstOuDocSpanSub.ForEach(t => t.ID = 0);
                    _db.SaveChild(bsDocRegType, lstOuDocSpanSub, "WEEKPlanID", false);
                });
                rv.ErrorCode = 0;
                rv.Returns = bsDocRegType.ID;
            }
            catch (Exception ex)
            {
                rv.ErrorCode = -1;
                rv.ErrorMsg = ex.Message;
            }
            return rv;
        }

        /// <summary>
        /// 停用医生周排班，没有该排班时返回 false
        /// </summary>
        public bool DeleteScheduleByID(int bsDocRegTypeID)
        {
            BsDocRegType docRegType = _db.GetModelByID<BsDocRegType>(bsDocRegTypeID);
            if (docRegType == null)
                return false;
            docRegType.IsActive = false;
            docRegType.ModiTime = _db.GetServerTime();
            _db.Update(docRegType);
            return true;
        }

        /// <summary>
        /// 星期几（0 为星期日）的有效医生周排班；科室、医生为 0 时不限
        /// </summary>
        public List<uspBsDocRegTypeQry> SearchBsDocRegTypeQry(int locationId, int doctorId, int weekday)
        {
            var query = from reg in _db.CreateQuery<BsDocRegType>()
                        from doctor in _db.CreateQuery<BsUser>().Where(t => t.ID == reg.DoctorId).DefaultIfEmpty()
                        from location in _db.CreateQuery<BsLocation>().Where(t => t.ID == reg.LocationId).DefaultIfEmpty()
                        from span in _db.CreateQuery<BsRegTimeSpan>().Where(t => t.ID == reg.TimeSpanId).DefaultIfEmpty()
                        where reg.IsActive && (locationId == 0 || reg.LocationId == locationId)
                            && (doctorId == 0 || reg.DoctorId == doctorId) && reg.WeekDay == weekday
                        orderby reg.TimeSpanId
                        select new uspBsDocRegTypeQry
                        {
                            ID = reg.ID,
                            DoctorName = doctor.Name,
                            LocationId = reg.LocationId,
                            LocationName = location.Name,
                            TimeSpanId = reg.TimeSpanId,
                            TimeSpanName = span.Name,
                            WeekDay = reg.WeekDay
                        };
            return query.ToList();
        }

        #endregion

        #region 医生日排班与护士排班

        /// <summary>
        /// 保存医生日排班及号源明细（不在列表中的原有明细删去），Returns 为保存后的排班与明细（UspSchedule）
        /// </summary>
        public ReturnValue SaveOuDayScheduleAndDtl(OuDaySchedule ouDayScheduleInfo, List<OuDayScheduleDtl> lstOuDayScheduleDtl)
        {
            ReturnValue rv = new ReturnValue();
            try
            {
                _db.Commit(() =>
                {
                    ouDayScheduleInfo.IsActive = true;
                    ouDayScheduleInfo.IsModify = true;
                    int id = ouDayScheduleInfo.ID;
                    List<int> keepIds = lstOuDayScheduleDtl.Where(t => t.ID > 0).Select(t => t.ID).ToList();
                    _db.Delete<OuDayScheduleDtl>(t => t.ScheduleID == id && !keepIds.Contains(t.ID), false);
                    lstOuDayScheduleDtl.ForEach(t => t.IsModify = true);
                    _db.SaveChild(ouDayScheduleInfo, lstOuDayScheduleDtl, "ScheduleID", false);
                });
                rv.ErrorCode = 0;
                rv.Returns = new UspSchedule { ID = ouDayScheduleInfo.ID, Schedule = ouDayScheduleInfo, ScheduleDtl = lstOuDayScheduleDtl };
            }
            catch (Exception ex)
            {
                rv.ErrorCode = -1;
                rv.ErrorMsg = ex.Message;
            }
            return rv;
        }

        /// <summary>
        /// 保存护士排班
        /// </summary>
        public ReturnValue SaveNursesSchedule(List<OuDaySchedule> lstNursesOuDaySchedule)
        {
            ReturnValue rv = new ReturnValue();
            try
            {
                lstNursesOuDaySchedule.ForEach(t => { t.IsActive = true; t.IsModify = true; });
                _db.Save(lstNursesOuDaySchedule, true);
                rv.ErrorCode = 0;
            }
            catch (Exception ex)
            {
                rv.ErrorCode = -1;
                rv.ErrorMsg = ex.Message;
            }
            return rv;
        }

        /// <summary>
        /// 有效的日排班：isDoctor 为 1 时取医生的，为 0 时取护士的
        /// </summary>
        private IQueryable<OuDaySchedule> DayScheduleQuery(int locationId, int doctorId, int timeSpanId, int isDoctor)
        {
            bool recipe = isDoctor == 1;
            IQueryable<BsUser> users = _db.CreateQuery<BsUser>().Where(t => t.IsRecipe == recipe);
            return _db.CreateQuery<OuDaySchedule>().Where(t => t.IsActive && (locationId == 0 || t.LocationId == locationId)
                && (doctorId == 0 || t.DoctorId == doctorId) && (timeSpanId == 0 || t.TimeSpanId == timeSpanId)
                && users.Any(u => u.ID == t.DoctorId));
        }

        /// <summary>
        /// 日期段内（含两端日期）的有效日排班；各条件为 0 时不限
        /// </summary>
        public List<OuDaySchedule> GetOuDayScheduleByDate(DateTime startTime, DateTime endTime, int locationId, int doctorId, int timeSpanId, int isDoctor)
        {
            DateTime start = startTime.Date;
            DateTime end = endTime.Date.AddDays(1);
            return DayScheduleQuery(locationId, doctorId, timeSpanId, isDoctor)
                .Where(t => t.ScheduleDate >= start && t.ScheduleDate < end).OrderBy(t => t.ScheduleDate).ThenBy(t => t.TimeSpanId).ToList();
        }

        /// <summary>
        /// 某天停班或未停班的有效日排班；各条件为 0 时不限
        /// </summary>
        public List<OuDaySchedule> GetOuScheduleByDate(DateTime scheduleDate, int locationId, int doctorId, int timeSpanId, int isDoctor, bool isStop)
        {
            return GetOuDayScheduleByDate(scheduleDate, scheduleDate, locationId, doctorId, timeSpanId, isDoctor).FindAll(t => t.IsStop == isStop);
        }

        /// <summary>
        /// 预约：预约日期为该天、未退号且不在回收站的预约就诊记录
        /// </summary>
        private IQueryable<OuHosInfo> BookingQuery(DateTime scheduleDate, int locationId, int doctorId, int timeSpanId)
        {
            DateTime start = scheduleDate.Date;
            DateTime end = start.AddDays(1);
            return _db.CreateQuery<OuHosInfo>().Where(t => t.IsPreReg && t.IsCancel == 0 && !t.IsHide && t.PRERegTime >= start && t.PRERegTime < end
                && t.DoctorId == doctorId && t.TimeSpanId == timeSpanId && (locationId == 0 || t.RegDept == locationId));
        }

        /// <summary>
        /// 医生该天该班次是否已有预约
        /// </summary>
        public bool CheckBookedOfDoctor(DateTime scheduleDate, int locationId, int doctorId, int timeSpanId)
        {
            return BookingQuery(scheduleDate, locationId, doctorId, timeSpanId).Any();
        }

        /// <summary>
        /// 日期段内医生的日排班，带医生、班次名称与预约人数
        /// </summary>
        public List<uspOuDayScheduleQry> SearchOuDayScheduleQry(DateTime startTime, DateTime endTime, int locationId, int doctorId)
        {
            List<OuDaySchedule> schedules = GetOuDayScheduleByDate(startTime, endTime, locationId, doctorId, 0, 1);
            List<int> userIds = schedules.Select(t => t.DoctorId).Distinct().ToList();
            List<int> spanIds = schedules.Select(t => t.TimeSpanId).Distinct().ToList();
            Dictionary<int, string> users = _db.GetList<BsUser>(t => userIds.Contains(t.ID)).ToDictionary(t => t.ID, t => t.Name);
            Dictionary<int, string> spans = _db.GetList<BsRegTimeSpan>(t => spanIds.Contains(t.ID)).ToDictionary(t => t.ID, t => t.Name);
            return schedules.Select(t => new uspOuDayScheduleQry
            {
                ID = t.ID,
                DoctorName = users.ContainsKey(t.DoctorId) ? users[t.DoctorId] : null,
                ScheduleDate = t.ScheduleDate,
                TimeSpanId = t.TimeSpanId,
                TimeSpanName = spans.ContainsKey(t.TimeSpanId) ? spans[t.TimeSpanId] : null,
                IsStop = t.IsStop,
                BookedNum = BookingQuery(t.ScheduleDate, t.LocationId, t.DoctorId, t.TimeSpanId).Count()
            }).ToList();
        }

        #endregion

        #region 咨询师排班

        /// <summary>
        /// 日期段内（含两端日期）的咨询师排班；doctorId 为 0 时不限
        /// </summary>
        public List<OuAdviserSchedule> SearchAdviserScheduleQry(DateTime startDate, DateTime endDate, int doctorId)
        {
            DateTime start = startDate.Date;
            DateTime end = endDate.Date.AddDays(1);
            return _db.CreateQuery<OuAdviserSchedule>().Where(t => t.ScheduleDate >= start && t.ScheduleDate < end && (doctorId == 0 || t.AdviserId == doctorId))
                .OrderBy(t => t.ScheduleDate).ThenBy(t => t.SortNO).ToList();
        }

        /// <summary>
        /// 保存咨询师排班，并删去 deleteList 中的排班
        /// </summary>
        public ReturnValue SaveAdviserSchedule(List<OuAdviserSchedule> saveList, List<int> deleteList)
        {
            ReturnValue rv = new ReturnValue();
            try
            {
                _db.Commit(() =>
                {
                    _db.Delete<OuAdviserSchedule>(t => deleteList.Contains(t.ID), false);
                    saveList.ForEach(t => t.IsModify = true);
                    _db.Save(saveList, false);
                });
                rv.ErrorCode = 0;
                rv.ErrorMsg = "保存成功！";
            }
            catch (Exception ex)
            {
                rv.ErrorCode = -1;
                rv.ErrorMsg = ex.Message;
            }
            return rv;
        }

        /// <summary>
        /// 处理某天全部咨询师排班：dealType 1 删除（有接待的保留），2 停班，3 重新排班
        /// </summary>
        public ReturnValue DealAdviserSchedule(DateTime date, int userId, int dealType)
        {
            ReturnValue rv = new ReturnValue();
            try
            {
                List<OuAdviserSchedule> schedules = SearchAdviserScheduleQry(date, date, 0);
                if (dealType == 1)
                {
                    _db.Delete(schedules.FindAll(t => t.BookTotal == 0), true);
                    rv.ErrorMsg = "删除成功！";
                }
                else
                {
                    schedules.ForEach(t =>
                    {
                        t.IsStop = dealType == 2;
                        if (dealType == 2)
                            t.StopOperId = userId;
                        else
                            t.OperId = userId;
                        t.IsModify = true;
                    });
                    _db.Save(schedules, true);
                    rv.ErrorMsg = dealType == 2 ? "停班成功！" : "重新排班成功！";
                }
                rv.ErrorCode = 0;
            }
            catch (Exception ex)
            {
                rv.ErrorCode = -1;
                rv.ErrorMsg = ex.Message;
            }
            return rv;
        }

        #endregion
    }
}
