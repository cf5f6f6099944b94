using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using global::Telerik.Windows.Controls;

namespace AlneDor.Toolkit.Telerik.Windows.Controls
{
    /// <summary>
    /// 日程控件：Appointments 中的预约的开始或结束时间变了之后引发 AppointmentEdited
    /// </summary>
    public class RadScheduler : global::Telerik.Windows.Controls.RadScheduler
    {
        /// <summary>
        /// 关注中的预约及其上次的起止时间
        /// </summary>
        private readonly Dictionary<Appointment, Tuple<DateTime, DateTime>> _watched = new Dictionary<Appointment, Tuple<DateTime, DateTime>>();

        public RadScheduler()
        {
            Appointments.CollectionChanged += Appointments_CollectionChanged;
        }

        /// <summary>
        /// 预约的时间被修改后引发
        /// </summary>
        public event EventHandler<AppointmentEditedEventArgs> AppointmentEdited;

        /// <summary>
        /// 重新关注当前所有预约的属性变化（批量修改后只有一次重置通知，故整体重来）
        /// </summary>
        private void Appointments_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            foreach (Appointment appointment in _watched.Keys)
                appointment.PropertyChanged -= Appointment_PropertyChanged;
            _watched.Clear();
            foreach (Appointment appointment in Appointments)
            {
                if (_watched.ContainsKey(appointment))
                    continue;
                appointment.PropertyChanged += Appointment_PropertyChanged;
                _watched.Add(appointment, Tuple.Create(appointment.Start, appointment.End));
            }
        }

        private void Appointment_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            Appointment appointment = (Appointment)sender;
            Tuple<DateTime, DateTime> last = _watched[appointment];
            if (last.Item1 == appointment.Start && last.Item2 == appointment.End)
                return;
            _watched[appointment] = Tuple.Create(appointment.Start, appointment.End);
            if (AppointmentEdited != null)
                AppointmentEdited(this, new AppointmentEditedEventArgs(appointment));
        }
    }

    /// <summary>
    /// 预约修改事件的参数
    /// </summary>
    public class AppointmentEditedEventArgs : EventArgs
    {
        public AppointmentEditedEventArgs(Appointment appointment)
        {
            Appointment = appointment;
        }

        /// <summary>
        /// 被修改的预约
        /// </summary>
        public Appointment Appointment { get; private set; }
    }
}
