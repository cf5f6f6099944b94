
namespace AlneDor.IBusiness.OuSystem
{
    /// <summary>
    /// 门诊排班业务接口
    /// </summary>
    public interface IOuScheduleBusiness
    {
        AlneDor.Model.Parameter.ReturnValue SaveNewSchedule(AlneDor.Model.BsDocRegType bsDocRegType, System.Collections.Generic.List<AlneDor.Model.OuDocSpanSub> lstOuDocSpanSub);
        bool DeleteScheduleByID(int bsDocRegTypeID);
        AlneDor.Model.Parameter.ReturnValue SaveOuDayScheduleAndDtl(AlneDor.Model.OuDaySchedule ouDayScheduleInfo, System.Collections.Generic.List<AlneDor.Model.OuDayScheduleDtl> lstOuDayScheduleDtl);
        System.Collections.Generic.List<AlneDor.Model.Custom.uspOuDayScheduleQry> SearchOuDayScheduleQry(System.DateTime startTime, System.DateTime endTime, int locationId, int doctorId);
        System.Collections.Generic.List<AlneDor.Model.Custom.uspBsDocRegTypeQry> SearchBsDocRegTypeQry(int locationId, int doctorId, int weekday);
        AlneDor.Model.Parameter.ReturnValue SaveNursesSchedule(System.Collections.Generic.List<AlneDor.Model.OuDaySchedule> lstNursesOuDaySchedule);
        System.Collections.Generic.List<AlneDor.Model.OuDaySchedule> GetOuDayScheduleByDate(System.DateTime startTime, System.DateTime endTime, int locationId, int doctorId, int timeSpanId, int isDoctor);
        System.Collections.Generic.List<AlneDor.Model.OuDaySchedule> GetOuScheduleByDate(System.DateTime scheduleDate, int locationId, int doctorId, int timeSpanId, int isDoctor, bool isStop);
        bool CheckBookedOfDoctor(System.DateTime scheduleDate, int locationId, int doctorId, int timeSpanId);
        System.Collections.Generic.List<AlneDor.Model.OuAdviserSchedule> SearchAdviserScheduleQry(System.DateTime startDate, System.DateTime endDate, int doctorId);
        AlneDor.Model.Parameter.ReturnValue SaveAdviserSchedule(System.Collections.Generic.List<AlneDor.Model.OuAdviserSchedule> saveList, System.Collections.Generic.List<int> deleteList);
        AlneDor.Model.Parameter.ReturnValue DealAdviserSchedule(System.DateTime date, int userId, int dealType);
    }
}
