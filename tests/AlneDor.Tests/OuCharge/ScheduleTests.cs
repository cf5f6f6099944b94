using System;
using System.Collections.Generic;
using System.Linq;
using AlneDor.Model;
using AlneDor.Model.Custom;
using AlneDor.Model.Parameter;
using Proxy_AlneDor.IBusiness.OuSystem;
using Xunit;
using static AlneDor.Tests.OuCharge.OuChargeData;

namespace AlneDor.Tests.OuCharge
{
    /// <summary>
    /// 排班：医生日排班与号源明细、护士排班、医生周排班、咨询师排班（经 IOuScheduleBusiness 的代理）
    /// </summary>
    [Collection("Bridge")]
    public class ScheduleTests
    {
        readonly ProxyFor_IOuScheduleBusiness proxy = new ProxyFor_IOuScheduleBusiness();
        readonly DateTime day = DateTime.Today.AddDays(30 + new Random().Next(3000));

        static int NewUser(bool isRecipe)
        {
            return Db.Add(new BsUser { Code = NewNo(), Name = NewNo(), IsActive = true, IsRecipe = isRecipe });
        }

        [Fact]
        public void ADoctorsDayScheduleIsSavedWithItsLinesAndListed()
        {
            int doctor = NewUser(true);
            int span = Db.Add(new BsRegTimeSpan { Name = "上午", IsActive = true });
            var schedule = new OuDaySchedule { DoctorId = doctor, LocationId = 1, ScheduleDate = day, TimeSpanId = span, OperId = 1, OperTime = DateTime.Now };
            var lines = new List<OuDayScheduleDtl> { new OuDayScheduleDtl { TimeSpanSubID = 1, TotalNum = 10, BooklimitNum = 6 } };
            // 同一医生同一天在别的诊所的班
            int other = Db.Add(new BsLocation { Name = NewNo(), IsActive = true });
            Db.Add(new OuDaySchedule { DoctorId = doctor, LocationId = other, ScheduleDate = day, TimeSpanId = span, IsActive = true, OperTime = DateTime.Now });
            // 他次日的班不在这一天里
            Db.Add(new OuDaySchedule { DoctorId = doctor, LocationId = 1, ScheduleDate = day.AddDays(1), TimeSpanId = span, IsActive = true, OperTime = DateTime.Now });

            ReturnValue rv = proxy.SaveOuDayScheduleAndDtl(schedule, lines);

            Assert.True(rv.ErrorCode == 0, rv.ErrorMsg);
            UspSchedule saved = (UspSchedule)rv.Returns;
            Assert.True(saved.Schedule.ID > 0);
            Assert.Equal(saved.Schedule.ID, Db.GetList<OuDayScheduleDtl>(t => t.ID == saved.ScheduleDtl[0].ID).Single().ScheduleID);
            Assert.Equal(saved.Schedule.ID, proxy.GetOuDayScheduleByDate(day, day, 1, doctor, span, 1).Single().ID);
            // 按别的时段查不到此班
            Assert.Empty(proxy.GetOuDayScheduleByDate(day, day, 0, doctor, span + 1, 1));
            uspOuDayScheduleQry row = proxy.SearchOuDayScheduleQry(day, day, 1, doctor).Single();
            Assert.Equal("上午", row.TimeSpanName);
            Assert.Equal(0, row.BookedNum);
            // 删去的排班（停用）不再列出
            Db.Update<OuDaySchedule>(new { IsActive = false }, t => t.ID == saved.Schedule.ID);
            Assert.Empty(proxy.GetOuDayScheduleByDate(day, day, 1, doctor, span, 1));
        }

        [Fact]
        public void SavingAgainReplacesTheLinesLeftOut()
        {
            int doctor = NewUser(true);
            var schedule = new OuDaySchedule { DoctorId = doctor, LocationId = 1, ScheduleDate = day, TimeSpanId = 1 };
            var lines = new List<OuDayScheduleDtl> { new OuDayScheduleDtl { TimeSpanSubID = 1, TotalNum = 4 }, new OuDayScheduleDtl { TimeSpanSubID = 2, TotalNum = 4 } };
            UspSchedule first = (UspSchedule)proxy.SaveOuDayScheduleAndDtl(schedule, lines).Returns;
            // 别的班（他次日的）的号源明细不因此班的保存删去
            UspSchedule nextDay = (UspSchedule)proxy.SaveOuDayScheduleAndDtl(new OuDaySchedule { DoctorId = doctor, LocationId = 1, ScheduleDate = day.AddDays(1), TimeSpanId = 1 }, new List<OuDayScheduleDtl> { new OuDayScheduleDtl { TimeSpanSubID = 1, TotalNum = 4 } }).Returns;

            UspSchedule second = (UspSchedule)proxy.SaveOuDayScheduleAndDtl(first.Schedule, first.ScheduleDtl.Take(1).ToList()).Returns;

            Assert.Equal(first.Schedule.ID, second.Schedule.ID);
            Assert.Equal(new[] { first.ScheduleDtl[0].ID }, Db.GetList<OuDayScheduleDtl>(t => t.ScheduleID == first.Schedule.ID).Select(t => t.ID));
            Assert.Equal(new[] { nextDay.ScheduleDtl[0].ID }, Db.GetList<OuDayScheduleDtl>(t => t.ScheduleID == nextDay.Schedule.ID).Select(t => t.ID));
        }

        [Fact]
        public void DoctorAndNurseSchedulesAreKeptApartAndStopsFiltered()
        {
            int doctor = NewUser(true);
            int nurse = NewUser(false);
            proxy.SaveOuDayScheduleAndDtl(new OuDaySchedule { DoctorId = doctor, LocationId = 1, ScheduleDate = day, TimeSpanId = 1 }, new List<OuDayScheduleDtl>());
            Assert.Equal(0, proxy.SaveNursesSchedule(new List<OuDaySchedule> { new OuDaySchedule { DoctorId = nurse, LocationId = 1, ScheduleDate = day, TimeSpanId = 1, IsStop = true } }).ErrorCode);

            List<int> doctors = proxy.GetOuDayScheduleByDate(day, day, 0, 0, 0, 1).Select(t => t.DoctorId).ToList();
            List<int> nurses = proxy.GetOuDayScheduleByDate(day, day, 0, 0, 0, 0).Select(t => t.DoctorId).ToList();

            Assert.Contains(doctor, doctors);
            Assert.DoesNotContain(nurse, doctors);
            Assert.Contains(nurse, nurses);
            Assert.DoesNotContain(doctor, nurses);
            Assert.Contains(nurse, proxy.GetOuScheduleByDate(day, 1, 0, 0, 0, true).Select(t => t.DoctorId));
            Assert.DoesNotContain(nurse, proxy.GetOuScheduleByDate(day, 1, 0, 0, 0, false).Select(t => t.DoctorId));
        }

        [Fact]
        public void ABookingOnTheDoctorsSpanCountsAsBooked()
        {
            int doctor = NewUser(true);
            Assert.False(proxy.CheckBookedOfDoctor(day, 1, doctor, 2));
            Db.Add(new OuHosInfo { PatId = NewPatient().ID, DoctorId = doctor, TimeSpanId = 2, RegDept = 1, IsPreReg = true, PRERegTime = day.AddHours(9), OperTime = DateTime.Now });

            Assert.True(proxy.CheckBookedOfDoctor(day, 1, doctor, 2));
            Assert.False(proxy.CheckBookedOfDoctor(day.AddDays(1), 1, doctor, 2));
            // 前一天的同一班次也不算已约
            Assert.False(proxy.CheckBookedOfDoctor(day.AddDays(-1), 1, doctor, 2));
            // 他别的班次、别的医生同一班次都不算已约
            Assert.False(proxy.CheckBookedOfDoctor(day, 1, doctor, 3));
            Assert.False(proxy.CheckBookedOfDoctor(day, 1, NewUser(true), 2));
            // 他在别的诊所的班次不算已约
            int other = Db.Add(new BsLocation { Name = NewNo(), IsActive = true });
            Assert.False(proxy.CheckBookedOfDoctor(day, other, doctor, 2));
            // 排班列表的预约人数为该班次的预约数
            Db.Add(new OuDaySchedule { DoctorId = doctor, LocationId = 1, ScheduleDate = day, TimeSpanId = 2, IsActive = true, OperTime = DateTime.Now });
            Db.Add(new OuHosInfo { PatId = NewPatient().ID, DoctorId = doctor, TimeSpanId = 2, RegDept = 1, IsPreReg = true, PRERegTime = day.AddHours(10), OperTime = DateTime.Now });
            Assert.Equal(2, proxy.SearchOuDayScheduleQry(day, day, 1, doctor).Single().BookedNum);
        }

        [Fact]
        public void ABookingInTheRecycleBinDoesNotCountAsBooked()
        {
            int doctor = NewUser(true);
            Db.Add(new OuHosInfo { PatId = NewPatient().ID, DoctorId = doctor, TimeSpanId = 2, RegDept = 1, IsPreReg = true, IsHide = true, PRERegTime = day.AddHours(9), OperTime = DateTime.Now });
            // 退号的预约也不算
            Db.Add(new OuHosInfo { PatId = NewPatient().ID, DoctorId = doctor, TimeSpanId = 3, RegDept = 1, IsPreReg = true, IsCancel = 1, PRERegTime = day.AddHours(9), OperTime = DateTime.Now });

            Assert.False(proxy.CheckBookedOfDoctor(day, 1, doctor, 2));
            Assert.False(proxy.CheckBookedOfDoctor(day, 1, doctor, 3));
        }

        [Fact]
        public void AWeekScheduleIsSavedListedByWeekDayAndStopped()
        {
            int doctor = NewUser(true);
            int locationId = Db.Add(new BsLocation { Name = NewNo(), IsActive = true });
            var week = new BsDocRegType { DoctorId = doctor, LocationId = locationId, WeekDay = 0, TimeSpanId = 1, LimitNum = 8 };
            var spans = new List<OuDocSpanSub> { new OuDocSpanSub { TimeSPANSubID = 1, SPANLimitNum = 8, SubLimitNum = 5 } };

            ReturnValue rv = proxy.SaveNewSchedule(week, spans);

            Assert.True(rv.ErrorCode == 0, rv.ErrorMsg);
            int id = Convert.ToInt32(rv.Returns);
            Assert.Equal(8, Db.GetList<OuDocSpanSub>(t => t.WEEKPlanID == id).Single().SPANLimitNum);
            // 改了号源行再存：只留新的号源行
            week.ID = id;
            Assert.Equal(0, proxy.SaveNewSchedule(week, new List<OuDocSpanSub> { new OuDocSpanSub { TimeSPANSubID = 2, SPANLimitNum = 6, SubLimitNum = 3 } }).ErrorCode);
            Assert.Equal(6, Db.GetList<OuDocSpanSub>(t => t.WEEKPlanID == id).Single().SPANLimitNum);
            // 他在别的诊所同一星期几的排班不列在这个诊所
            Db.Add(new BsDocRegType { DoctorId = doctor, LocationId = Db.Add(new BsLocation { Name = NewNo(), IsActive = true }), WeekDay = 0, TimeSpanId = 1, LimitNum = 4, IsActive = true });
            Assert.Equal(id, proxy.SearchBsDocRegTypeQry(locationId, 0, 0).Single().ID);
            Assert.Empty(proxy.SearchBsDocRegTypeQry(locationId, 0, 1));
            // 按别的医生查不到
            Assert.Empty(proxy.SearchBsDocRegTypeQry(locationId, NewUser(true), 0));
            Assert.True(proxy.DeleteScheduleByID(id));
            Assert.Empty(proxy.SearchBsDocRegTypeQry(locationId, 0, 0));
            Assert.False(proxy.DeleteScheduleByID(-1));
        }

        [Fact]
        public void TheWeekListShowsEveryDayUnderItsColumnWithThePlansID()
        {
            int doctor = NewUser(true);
            int locationId = Db.Add(new BsLocation { Name = NewNo(), IsActive = true });
            int tuesday = Db.Add(new BsDocRegType { DoctorId = doctor, LocationId = locationId, WeekDay = 2, TimeSpanId = 1, RegTypeId = 1, LimitNum = 8, IsActive = true });
            Db.Add(new BsDocRegType { DoctorId = doctor, LocationId = locationId, WeekDay = 7, TimeSpanId = 1, RegTypeId = 1, LimitNum = 5, IsActive = true });
            // 删去的（IsActive 为 false）周一排班不列
            Db.Add(new BsDocRegType { DoctorId = doctor, LocationId = locationId, WeekDay = 1, TimeSpanId = 1, RegTypeId = 1, LimitNum = 3, IsActive = false });

            // 周排班界面：未选星期时 WeekDay 为 -1
            uspGetDocRegTypeQry row = AlneDor.Config.Service.OuPatient.GetUspGetDocRegType(locationId, 0, doctor, 0, -1, true).Single();

            Assert.Equal(tuesday, row.ID);
            Assert.Equal("", row.MDInfo);
            Assert.Equal("1/8", row.TDInfo);
            Assert.Equal("", row.TUDInfo);
            Assert.Equal("1/5", row.SUDInfo);
            // 选了星期时只列这天排了的：周二有，周一没有
            Assert.Equal(tuesday, AlneDor.Config.Service.OuPatient.GetUspGetDocRegType(locationId, 0, doctor, 0, 2, true).Single().ID);
            Assert.Empty(AlneDor.Config.Service.OuPatient.GetUspGetDocRegType(locationId, 0, doctor, 0, 1, true));
            // 选了时段时只列这个时段的排班
            Db.Add(new BsDocRegType { DoctorId = doctor, LocationId = locationId, WeekDay = 3, TimeSpanId = 2, RegTypeId = 1, LimitNum = 4, IsActive = true });
            Assert.Equal(tuesday, AlneDor.Config.Service.OuPatient.GetUspGetDocRegType(locationId, 1, doctor, 0, -1, true).Single().ID);
        }

        [Fact]
        public void AnAdvisersDayIsStoppedResumedAndClearedExceptBookedRows()
        {
            int adviser = NewUser(true);
            var booked = new OuAdviserSchedule { AdviserId = adviser, ScheduleDate = day, SortNO = 1, BookTotal = 2 };
            var free = new OuAdviserSchedule { AdviserId = adviser, ScheduleDate = day, SortNO = 2 };
            var spare = new OuAdviserSchedule { AdviserId = adviser, ScheduleDate = day, SortNO = 3 };
            // 次日的排班不在这一天里
            var nextDay = new OuAdviserSchedule { AdviserId = adviser, ScheduleDate = day.AddDays(1), SortNO = 1 };
            Assert.Equal(0, proxy.SaveAdviserSchedule(new List<OuAdviserSchedule> { booked, free, spare, nextDay }, new List<int>()).ErrorCode);
            // 保存时删去删除列表中的排班（界面只删无预约的）
            Assert.Equal(0, proxy.SaveAdviserSchedule(new List<OuAdviserSchedule>(), new List<int> { spare.ID }).ErrorCode);
            Assert.Equal(2, proxy.SearchAdviserScheduleQry(day, day, adviser).Count);
            // 按别的咨询师查不到
            Assert.Empty(proxy.SearchAdviserScheduleQry(day, day, NewUser(true)));

            Assert.Equal("停班成功！", proxy.DealAdviserSchedule(day, 1, 2).ErrorMsg);
            Assert.True(proxy.SearchAdviserScheduleQry(day, day, adviser).All(t => t.IsStop));
            proxy.DealAdviserSchedule(day, 1, 3);
            Assert.True(proxy.SearchAdviserScheduleQry(day, day, adviser).All(t => !t.IsStop));
            proxy.DealAdviserSchedule(day, 1, 1);

            Assert.Equal(new[] { 2 }, proxy.SearchAdviserScheduleQry(day, day, adviser).Select(t => t.BookTotal));
        }
    }
}
