using global::Telerik.Windows.Controls;

namespace AlneDor.Toolkit.Telerik.Windows.Controls
{
    /// <summary>
    /// 门诊预约时段
    /// </summary>
    public class ClinicAppointment : Appointment
    {
        /// <summary>
        /// 医生编号
        /// </summary>
        public int Doctor { get; set; }

        /// <summary>
        /// 开始时间（HH:mm）
        /// </summary>
        public string StartShortTime
        {
            get { return Start.ToString("HH:mm"); }
        }

        /// <summary>
        /// 结束时间（HH:mm）
        /// </summary>
        public string EndShortTime
        {
            get { return End.ToString("HH:mm"); }
        }

        /// <summary>
        /// 日期与起止时间（yyyy-MM-dd HH:mm-HH:mm），即挂号界面的已选时段，由 ClinicAppointmentCollection.TryParseFullDate 读回
        /// </summary>
        public string FullDate
        {
            get { return Start.ToString("yyyy-MM-dd") + " " + StartShortTime + "-" + EndShortTime; }
        }
    }
}
