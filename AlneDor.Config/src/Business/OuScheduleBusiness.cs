using AlneDor.IBusiness.OuSystem;
using AlneDor.Model.Custom;
using AlneDor.Model.Parameter;
using AlneDor.Model;
using Proxy_AlneDor.IBusiness.OuSystem;
using System.Collections.Generic;
using System;

namespace AlneDor.Config.Business
{
    /// <summary>
    /// 门诊排班业务（IOuScheduleBusiness）的客户端调用
    /// </summary>
    public static class OuScheduleBusiness
    {
        static readonly IOuScheduleBusiness Proxy = new ProxyFor_IOuScheduleBusiness();

        public static bool CheckBookedOfDoctor(DateTime scheduleDate, int locationId, int doctorId, int timeSpanId)
        {
            return Proxy.CheckBookedOfDoctor(scheduleDate, locationId, doctorId, timeSpanId);
        }

        public static ReturnValue DealAdviserSchedule(DateTime date, int userId, int dealType)
        {
            return Proxy.DealAdviserSchedule(date, userId, dealType);
        }

        public static bool DeleteScheduleByID(int bsDocRegTypeID)
        {
            return Proxy.DeleteScheduleByID(bsDocRegTypeID);
        }

        public static List<OuDaySchedule> GetOuDayScheduleByDate(DateTime startTime, DateTime endTime, int locationId, int doctorId, int timeSpanId, int isDoctor)
        {
            return Proxy.GetOuDayScheduleByDate(startTime, endTime, locationId, doctorId, timeSpanId, isDoctor);
        }

        public static List<OuDaySchedule> GetOuScheduleByDate(DateTime scheduleDate, int locationId, int doctorId, int timeSpanId, int isDoctor, bool isStop)
        {
            return Proxy.GetOuScheduleByDate(scheduleDate, locationId, doctorId, timeSpanId, isDoctor, isStop);
        }

        public static ReturnValue SaveAdviserSchedule(List<OuAdviserSchedule> saveList, List<int> deleteList)
        {
            return Proxy.SaveAdviserSchedule(saveList, deleteList);
        }

        public static ReturnValue SaveNewSchedule(BsDocRegType bsDocRegType, List<OuDocSpanSub> lstOuDocSpanSub)
        {
            return Proxy.SaveNewSchedule(bsDocRegType, lstOuDocSpanSub);
        }

        public static ReturnValue SaveNursesSchedule(List<OuDaySchedule> lstNursesOuDaySchedule)
        {
            return Proxy.SaveNursesSchedule(lstNursesOuDaySchedule);
        }

        public static ReturnValue SaveOuDayScheduleAndDtl(OuDaySchedule ouDayScheduleInfo, List<OuDayScheduleDtl> lstOuDayScheduleDtl)
        {
            return Proxy.SaveOuDayScheduleAndDtl(ouDayScheduleInfo, lstOuDayScheduleDtl);
        }

        public static List<OuAdviserSchedule> SearchAdviserScheduleQry(DateTime startDate, DateTime endDate, int doctorId)
        {
            return Proxy.SearchAdviserScheduleQry(startDate, endDate, doctorId);
        }

        public static List<uspBsDocRegTypeQry> SearchBsDocRegTypeQry(int locationId, int doctorId, int weekday)
        {
            return Proxy.SearchBsDocRegTypeQry(locationId, doctorId, weekday);
        }

        public static List<uspOuDayScheduleQry> SearchOuDayScheduleQry(DateTime startTime, DateTime endTime, int locationId, int doctorId)
        {
            return Proxy.SearchOuDayScheduleQry(startTime, endTime, locationId, doctorId);
        }
    }
}
