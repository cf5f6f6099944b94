using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using AlneDor.Model.Custom;
using global::Telerik.Windows.Controls;

namespace AlneDor.Toolkit.Telerik.Windows.Controls
{
    /// <summary>
    /// 某日门诊预约时段：当日按刻度划分的时段（日程未设时为 08:00-18:00、半小时），已有挂号占用的时段，
    /// 其余可预约的时段，以及当前要新增或修改的预约时段（EmptyClinicAppointment）
    /// </summary>
    public class ClinicAppointmentCollection
    {
        private readonly TimeSpan DayStartTime = new TimeSpan(8, 0, 0);
        private readonly TimeSpan DayEndTime = new TimeSpan(18, 0, 0);
        private readonly TimeSpan SlotLength = new TimeSpan(0, 30, 0);

        /// <summary>
        /// 今日、无挂号的时段
        /// </summary>
        public ClinicAppointmentCollection()
            : this(null, DateTime.Today, new List<uspOuHosInfoEx>(), true, 0, false, null)
        {
        }

        /// <summary>
        /// 按某日的挂号生成时段
        /// </summary>
        /// <param name="categories">日程控件的预约分类</param>
        /// <param name="selectRegTime">日期</param>
        /// <param name="lstOuHosInfoEx">当日的挂号</param>
        /// <param name="isNewAppointment">是否新增预约；否则修改 ouHosInfoId 的挂号</param>
        /// <param name="ouHosInfoId">修改的挂号编号，新增为 0</param>
        /// <param name="isPreReg">是否预约挂号</param>
        /// <param name="selectedFullDate">已选时段，形如 "yyyy-MM-dd HH:mm-HH:mm"</param>
        /// <param name="dayView">日程的起止时间与时间刻度（系统参数），未设的用默认</param>
        public ClinicAppointmentCollection(ObservableCollection<Category> categories, DateTime selectRegTime, List<uspOuHosInfoEx> lstOuHosInfoEx,
            bool isNewAppointment, int ouHosInfoId, bool isPreReg, string selectedFullDate, DayViewDefinition dayView = null)
        {
            if (dayView != null && dayView.DayEndTime > dayView.DayStartTime && dayView.TimeSlotLength > TimeSpan.Zero)
            {
                DayStartTime = dayView.DayStartTime;
                DayEndTime = dayView.DayEndTime;
                SlotLength = dayView.TimeSlotLength;
            }
            DateTime day = selectRegTime.Date;

            // 已有挂号占用的时段
            List<ClinicAppointment> booked = new List<ClinicAppointment>();
            ClinicAppointment edited = null;
            foreach (uspOuHosInfoEx item in lstOuHosInfoEx ?? new List<uspOuHosInfoEx>())
            {
                ClinicAppointment appointment = new ClinicAppointment { Doctor = item.DoctorID };
                appointment.Start = ParseTime(day, item.TimeBegin, item.RegTime);
                appointment.End = ParseTime(day, item.TimeEnd, appointment.Start.Add(SlotLength));
                booked.Add(appointment);
                if (!isNewAppointment && item.ID == ouHosInfoId)
                    edited = appointment;
            }

            // 当日按刻度的时段，未被挂号占用的可预约
            List<ClinicAppointment> abled = new List<ClinicAppointment>();
            for (TimeSpan time = DayStartTime; time < DayEndTime; time = time.Add(SlotLength))
            {
                DateTime start = day.Add(time);
                DateTime end = start.Add(SlotLength);
                if (!booked.Any(t => t.Start < end && t.End > start))
                    abled.Add(new ClinicAppointment { Start = start, End = end });
            }

            AbledDateTimeSpanList = abled;
            SourceList = abled.Concat(booked).OrderBy(t => t.Start).ToList();
            UnbookedCount = abled.Count;

            // 修改时为原挂号的时段；新增时为仍可预约、未过去的已选时段，否则为第一个可预约时段（今日则在此刻之后）
            if (edited != null)
            {
                EmptyClinicAppointment = new ClinicAppointment { Start = edited.Start, End = edited.End, Doctor = edited.Doctor };
            }
            else
            {
                DateTime start, end;
                if (TryParseFullDate(selectedFullDate, day, out start, out end) && (!isNewAppointment || (end > DateTime.Now && abled.Any(t => t.Start == start))))
                    EmptyClinicAppointment = new ClinicAppointment { Start = start, End = end };
                else
                {
                    ClinicAppointment first = abled.FirstOrDefault(t => t.Start >= DateTime.Now) ?? abled.FirstOrDefault();
                    DateTime firstStart = first != null ? first.Start : day.Add(DayStartTime);
                    EmptyClinicAppointment = new ClinicAppointment { Start = firstStart, End = firstStart.Add(SlotLength) };
                }
            }
        }

        /// <summary>
        /// 当日全部时段（可预约的与已挂号的），按开始时间排列
        /// </summary>
        public List<ClinicAppointment> SourceList { get; private set; }

        /// <summary>
        /// 可预约的时段
        /// </summary>
        public List<ClinicAppointment> AbledDateTimeSpanList { get; private set; }

        /// <summary>
        /// 可预约的时段数
        /// </summary>
        public int UnbookedCount { get; private set; }

        /// <summary>
        /// 当前要新增或修改的预约时段
        /// </summary>
        public ClinicAppointment EmptyClinicAppointment { get; private set; }

        /// <summary>
        /// day 加上 "HH:mm" 形式的时间；无法解析时取 fallback
        /// </summary>
        private static DateTime ParseTime(DateTime day, string time, DateTime fallback)
        {
            TimeSpan value;
            if (!string.IsNullOrEmpty(time) && TimeSpan.TryParse(time, CultureInfo.InvariantCulture, out value))
                return day.Add(value);
            return fallback;
        }

        /// <summary>
        /// 解析 "yyyy-MM-dd HH:mm-HH:mm"，日期须为 day
        /// </summary>
        private static bool TryParseFullDate(string fullDate, DateTime day, out DateTime start, out DateTime end)
        {
            start = end = DateTime.MinValue;
            if (string.IsNullOrEmpty(fullDate))
                return false;
            string[] parts = fullDate.Split(' ');
            DateTime date;
            if (parts.Length != 2 || !DateTime.TryParse(parts[0], out date) || date.Date != day)
                return false;
            string[] times = parts[1].Split('-');
            if (times.Length != 2)
                return false;
            start = ParseTime(day, times[0], DateTime.MinValue);
            end = ParseTime(day, times[1], DateTime.MinValue);
            return start != DateTime.MinValue && end > start;
        }
    }
}
