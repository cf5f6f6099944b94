/*
 * Returns the active doctors scheduled on one calendar day by joining daily schedule rows to user
 * rows on doctor ID, optionally narrowed to one location and one time span.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AlneDor.Framework.Services;
using AlneDor.IServices.OuSystem;
using AlneDor.Model;
using AlneDor.Model.Custom;
using AlneDor.Model.Parameter;

namespace AlneDor.Services.OuSystem
{
    public partial class OuPatientService : IServicesOuPatient
    {
        /// <summary>
        /// 根据日期获取门诊医生排班
        /// </summary>
        public List<uspOuDoctorQry> GetOuDoctorList(int hospitalID, DateTime scheduleDate, int timeSpanID)
        {
            // A zero hospitalID or timeSpanID turns that filter off, so hospitalID 0 with
            // timeSpanID 2 gives span-2 doctors at every location. Only the date part of
            // scheduleDate is compared. The first ToList runs the query, and the sort by doctor ID
            // descending, then time span ascending, runs in memory.
            List<uspOuDoctorQry> listp =
                    (from ouday in db.DataRepository.GetQueryable<OuDaySchedule>()
                     join bsuse in db.DataRepository.GetQueryable<BsUser>()
                     on ouday.DoctorId equals bsuse.ID
                     where (hospitalID == 0 || ouday.LocationId == hospitalID) && ouday.ScheduleDate.Date == scheduleDate.Date && (timeSpanID == 0 || ouday.TimeSpanId == timeSpanID) && ouday.IsActive && bsuse.IsActive
                     select new uspOuDoctorQry
                     {
                         // A doctor appears once per matching schedule row. IsCancel takes the
                         // schedule's IsStop flag.
                         ID = bsuse.ID,
                         OperId = bsuse.ID,
                         DepartmentID = bsuse.DepartmentID,
                         Name = bsuse.Name,
                         WeekPlanID = ouday.WeekPlanID,
                         TimeSpanId = ouday.TimeSpanId,
                         RegTypeId = ouday.RegTypeId,
                         LocationId = ouday.LocationId,
                         OuLocationId = ouday.LocationId,
                         IsCancel = ouday.IsStop
                     }).ToList().OrderByDescending( t=> t.ID).ThenBy(t => t.TimeSpanId).ToList();

            // An empty list is returned when nothing matches.
            return listp;
        }
    }
}
