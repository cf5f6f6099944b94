/*
 * Lets the user pick a date plus a begin and end time from hour and minute combo boxes, and keeps
 * these in step with one string, SelectedFullDate, shaped "yyyy-MM-dd HH:mm-HH:mm". The
 * constructor fills the hour and minute lists from system settings. ComboBox_LostFocus rebuilds
 * SelectedFullDate from the controls. The property's change callback raises SelectedDateChanged
 * and parses the string back into SelectedDate, BeginTime and EndTime, whose setters write into
 * the date picker and combo boxes. Setting SelectedFullDate from outside therefore also refreshes
 * the controls.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using AlneDor.Config.Common;

namespace AlneDor.Client.Base.BaseControl
{
    /// <summary>
    /// PreRedayDatePicker.xaml 的交互逻辑
    /// </summary>
    public partial class PreRedayDatePicker : UserControl
    {
        private string _beginTime;
        private string _endTime;
        private DateTime _selectedDate;
        private string _selectedFullDate;
        /// <summary>
        /// Bubbling routed event raised whenever SelectedFullDateProperty changes value.
        /// </summary>
        public static readonly RoutedEvent SelectedDateChangedEvent =
            EventManager.RegisterRoutedEvent("SelectedDateChanged", RoutingStrategy.Bubble,
                typeof(EventHandler<SelectionChangedEventArgs>), typeof(PreRedayDatePicker));

        /// <summary>
        /// WPF runs the callback only when the new value differs from the old, so assigning the
        /// same string again neither raises the event nor re-parses.
        /// </summary>
        public static readonly DependencyProperty SelectedFullDateProperty =
            DependencyProperty.Register("SelectedFullDate", typeof(string), typeof(PreRedayDatePicker),
            new PropertyMetadata(OnSelectedDateChanged));

        public event RoutedEventHandler SelectedDateChanged
        {
            add { AddHandler(SelectedDateChangedEvent, value); }
            remove { RemoveHandler(SelectedDateChangedEvent, value); }
        }

        private ObservableCollection<string> _minuTimes = new ObservableCollection<string>();
        public ObservableCollection<string> MinuTimes
        {
            get { return _minuTimes; }
            set { _minuTimes = value; }
        }

        private ObservableCollection<string> _housTimes = new ObservableCollection<string>();
        public ObservableCollection<string> HousTimes
        {
            get { return _housTimes; }
            set { _housTimes = value; }
        }

        public PreRedayDatePicker()
        {
            InitializeComponent();
            cbbHous.KeyUp += new KeyEventHandler(ComboBox_KeyUp);
            cbbMinu.KeyUp += new KeyEventHandler(ComboBox_KeyUp);


            //预约时间
            int SchedulerBeginTime = int.Parse((Utils.GetSystemSettingEx("SchedulerBeginTime").ToString()).Split(':')[0]);
            // Only the hour before ':' of each setting is kept, so a begin of 08:30 gives 08 as
            // the first hour.
            int SchedulerEndTime = int.Parse((Utils.GetSystemSettingEx("SchedulerEndTime").ToString()).Split(':')[0]);
            // A step of zero makes the division below throw DivideByZeroException; a step that
            // does not divide 60, such as 7, gives 00 to 49.
            int SchedulerMinScale = int.Parse(Utils.GetSystemSettingEx("SchedulerMinScale"));

            //预约间隔时间
            int account = 60 / SchedulerMinScale;
            // The end hour is excluded: begin 8 and end 18 give 08 through 17.
            for (int i = SchedulerBeginTime; i < SchedulerEndTime; i++)
            {
                HousTimes.Add(i.ToString().PadLeft(2, '0'));
            }

            // With a step of 15, account is 4 and the minutes are 00, 15, 30, 45.
            for (int i = 0; i < account; i++)
            {
                MinuTimes.Add((i * SchedulerMinScale).ToString().PadLeft(2, '0'));
            }
            // Begin and end combo boxes bind the same collections, so a change to HousTimes or
            // MinuTimes shows in both.
            cbbHous.ItemsSource = HousTimes;
            cbbMinu.ItemsSource = MinuTimes;

            cbbHous1.ItemsSource = HousTimes;
            cbbMinu1.ItemsSource = MinuTimes;    
        }

        //时间框焦点变化事件
        private void ComboBox_LostFocus(object sender, RoutedEventArgs e)
        {
            // A date equal to DateTime.MinValue counts as no date; otherwise an empty hour
            // defaults to "1".
            if (dpTime.SelectedDate == DateTime.MinValue)
                SelectedDate = DateTime.MinValue;
            else
            {
                if (cbbHous.Text.ToString() == "")
                    cbbHous.Text = "1";
            }
            if (cbbMinu.Text.ToString() == "")
                cbbMinu.Text = "00";
            // A null picker date leaves SelectedDate as it was, at first DateTime.MinValue.
            if (dpTime.SelectedDate != null)
                SelectedDate = (DateTime)dpTime.SelectedDate;
            BeginTime = cbbHous.Text.ToString() + ":" + cbbMinu.Text.ToString();
            // The end boxes get no defaults, so empty ones give ":" as EndTime.
            EndTime = cbbHous1.Text.ToString() + ":" + cbbMinu1.Text.ToString();

            // Assigning the string runs the property callback, which raises SelectedDateChanged
            // and parses it back into the same values.
            SelectedFullDate = SelectedDate.Date.ToString("yyyy-MM-dd") + " " + BeginTime + "-" + EndTime;
        }

        private void ComboBox_KeyUp(object sender, KeyEventArgs e)        
        {
            // Enter moves keyboard focus to the next element; every key is marked handled.
            if (e.Key == Key.Enter)
            {
                TraversalRequest tRequest = new TraversalRequest(FocusNavigationDirection.Next);              
                UIElement keyboardFocus = Keyboard.FocusedElement as UIElement;
                if (keyboardFocus != null)
                {
                    keyboardFocus.MoveFocus(tRequest);               
                }
            }
            e.Handled = true;
        }
        //开始时间
        public string BeginTime
        {
            get { return _beginTime; }
            set
            {
                _beginTime = value;
                // A value without ':' throws IndexOutOfRangeException at index 1.
                string[] tem_time = _beginTime.Split(':');
                cbbHous.Text = tem_time[0];
                cbbMinu.Text = tem_time[1];
            }
        }
        //结束时间
        public string EndTime
        {
            get { return _endTime; }
            set
            {
                _endTime = value;
                string[] tem_time = _endTime.Split(':');
                cbbHous1.Text = tem_time[0];
                cbbMinu1.Text = tem_time[1];
            }
        }
        //选择的日期
        public DateTime SelectedDate
        {
            get { return _selectedDate; }
            set
            {
                _selectedDate = value;
                dpTime.SelectedDate = _selectedDate;
            }
        }

        /// <summary>
        /// 选择的完整日期-时间
        /// </summary>
        public string SelectedFullDate
        {
            get { return (string)GetValue(SelectedFullDateProperty); }
            set { SetValue(SelectedFullDateProperty, value); }
        }

        private static void OnSelectedDateChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            PreRedayDatePicker p = d as PreRedayDatePicker;
            if (p != null)
            {
                // The event fires before parsing, so for a string set from outside, handlers may
                // still see earlier SelectedDate, BeginTime and EndTime; a null or empty string
                // raises the event and changes nothing else.
                p.OnSelectedDateChanged(e.OldValue, e.NewValue);
                if (e.NewValue == null || e.NewValue.ToString() == "")
                    return;
                string[] tem_date;
                string[] tem_time;
                string temp_str = e.NewValue.ToString();
                // Expects a date, a space, then begin and end joined by '-'; a value without a
                // space throws on tem_date[1].
                tem_date = temp_str.Split(' ');

                string _tem_time = tem_date[1];
                tem_time = _tem_time.Split('-');
                p.SelectedDate = Convert.ToDateTime(tem_date[0]);
                p.BeginTime = tem_time[0];
                p.EndTime = tem_time[1];
            }
        }

        private void OnSelectedDateChanged(object oldValue, object newValue)
        {
            // Old and new values are null, so handlers must read SelectedFullDate.
            RoutedPropertyChangedEventArgs<SelectionChangedEventArgs> e = new RoutedPropertyChangedEventArgs<SelectionChangedEventArgs>(null, null, SelectedDateChangedEvent);
            this.RaiseEvent(e);
        }

        private void cbbYear_GotFocus(object sender, RoutedEventArgs e)
        {
            // Marks the focus event handled so it stops bubbling to parent elements.
            e.Handled = true;
        }
    }
}
