// 替代外部控件库 Telerik 的日程控件 Telerik.Windows.Controls.RadScheduler（无包源可取）：
// 以 ListBox 列出预约，只含程序调用的成员，没有日程网格、拖动与样式。
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Controls;
using Telerik.Windows.Data;

namespace Telerik.Windows.Controls
{
    /// <summary>
    /// 日程控件：以列表显示 Appointments，选中项即 SelectedAppointment
    /// </summary>
    public class RadScheduler : ListBox
    {
        public RadScheduler()
        {
            View = new SchedulerView();
            DayViewDefinition = new DayViewDefinition();
            Appointments = new RadObservableCollection<Appointment>();
            Categories = new ObservableCollection<Category>();
            ItemsSource = Appointments;
        }

        /// <summary>
        /// 当前视图（StartDate 为显示的日期）
        /// </summary>
        public SchedulerView View { get; private set; }

        /// <summary>
        /// 日视图的起止时间与时间段长度
        /// </summary>
        public DayViewDefinition DayViewDefinition { get; private set; }

        /// <summary>
        /// 显示的预约
        /// </summary>
        public RadObservableCollection<Appointment> Appointments { get; private set; }

        /// <summary>
        /// 预约分类
        /// </summary>
        public ObservableCollection<Category> Categories { get; private set; }

        /// <summary>
        /// 选中的预约
        /// </summary>
        public Appointment SelectedAppointment
        {
            get { return SelectedItem as Appointment; }
            set { SelectedItem = value; }
        }

        /// <summary>
        /// 滚动到该时间或其后的第一个预约
        /// </summary>
        public void ScrollVerticalOffsetToTimeSpan(DateTime time)
        {
            Appointment appointment = Appointments.FirstOrDefault(t => t.Start >= time);
            if (appointment != null)
                ScrollIntoView(appointment);
        }
    }

    /// <summary>
    /// 日程控件的当前视图
    /// </summary>
    public class SchedulerView
    {
        public SchedulerView()
        {
            StartDate = DateTime.Today;
        }

        /// <summary>
        /// 视图显示的日期
        /// </summary>
        public DateTime StartDate { get; set; }
    }

    /// <summary>
    /// 日视图定义
    /// </summary>
    public class DayViewDefinition
    {
        /// <summary>
        /// 一天的开始时间
        /// </summary>
        public TimeSpan DayStartTime { get; set; }

        /// <summary>
        /// 一天的结束时间
        /// </summary>
        public TimeSpan DayEndTime { get; set; }

        /// <summary>
        /// 时间段长度
        /// </summary>
        public TimeSpan TimeSlotLength { get; set; }
    }
}
