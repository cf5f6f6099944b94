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
    }
}
