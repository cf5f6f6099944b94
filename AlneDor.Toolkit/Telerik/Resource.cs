using System;

namespace AlneDor.Toolkit.Telerik.Windows.Controls
{
    /// <summary>
    /// 日程资源：医生或诊室
    /// </summary>
    [Serializable]
    public class Resource : global::Telerik.Windows.Controls.Resource
    {
        /// <summary>
        /// 医生姓名
        /// </summary>
        public string DoctorName { get; set; }

        /// <summary>
        /// 诊室名称
        /// </summary>
        public string DiagRoomName { get; set; }
    }
}
