// 替代外部控件库 Telerik 日程控件的 Appointment、Resource、Category（无包源可取）：只含程序调用的成员。
using System;
using System.ComponentModel;

namespace Telerik.Windows.Controls
{
    /// <summary>
    /// 预约：一段起止时间
    /// </summary>
    public class Appointment : INotifyPropertyChanged
    {
        private DateTime _start;
        private DateTime _end;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// 开始时间
        /// </summary>
        public DateTime Start
        {
            get { return _start; }
            set { _start = value; OnPropertyChanged("Start"); }
        }

        /// <summary>
        /// 结束时间
        /// </summary>
        public DateTime End
        {
            get { return _end; }
            set { _end = value; OnPropertyChanged("End"); }
        }

        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// 列表中显示为 "HH:mm-HH:mm"
        /// </summary>
        public override string ToString()
        {
            return Start.ToString("HH:mm") + "-" + End.ToString("HH:mm");
        }
    }

    /// <summary>
    /// 日程资源（医生、诊室）
    /// </summary>
    [Serializable]
    public class Resource
    {
        /// <summary>
        /// 资源名称
        /// </summary>
        public string ResourceName { get; set; }
    }

    /// <summary>
    /// 预约分类
    /// </summary>
    public class Category
    {
    }
}
