/*
 * A caller-notification window is created only through the static Show, which fills in the message
 * text and caption, sets the patient (which records the phone number), starts an asynchronous
 * append of the message to a log file and shows the window without blocking. DataContext is the
 * window itself, so the XAML binds straight to its dependency properties and commands. Two
 * EventAggregator subscriptions connect it to the telephony side: one closes the window whose
 * phone number matches a patient message, the other writes a missed-call status. The commands open
 * the log file, open a patient information window or reject the call.
 */
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Input;
using AlneDor.Config;
using AlneDor.Model.Custom;
using AlneDor.MvvmFrame.Auxiliary;
using AlneDor.Utilities;

namespace AlneDor.Client.Base
{
    /// <summary>
    /// 来电提醒窗口
    /// </summary>
    public partial class PhoneMessageRemindWindow : Window
    {
        #region 静态字段&构造函数
        /// <summary>
        /// 类型
        /// </summary>
        private static readonly System.Type _selfType = typeof(PhoneMessageRemindWindow);

        /// <summary>
        /// 构造.
        /// </summary>
        private PhoneMessageRemindWindow()
        {
            InitializeComponent();
            // Binding to the window itself lets the XAML reach MessageBoxText, Caption,
            // VisibilityEffect, TryClose and the commands without a separate view model.
            this.DataContext = this;
            // Commands must exist before the window is shown, because bindings read them only once
            // unless change notification is raised.
            Init();
        }

        /// <summary>
        /// 显示来电消息提醒
        /// </summary>
        /// <param name="currentPatient">当前患者信息</param>
        public static void Show(uspHisOuPatientQry currentPatient)
        {
            PhoneMessageRemindWindow msgRemindWindow = new PhoneMessageRemindWindow();
            // The text is set before AsyncTaskSaveMessageLog runs because that method logs the
            // current text.
            msgRemindWindow.MessageBoxText = $"病人【{currentPatient.PatientName}】\n号码【{currentPatient.Mobile}】\n状态【来电中。。。】";
            msgRemindWindow.Caption = "来电提示";
            // Setting the patient also sets _phone through the change callback, which the
            // subscriptions and later status texts rely on.
            msgRemindWindow.CurrentPatient = currentPatient;
            msgRemindWindow.AsyncTaskSaveMessageLog();
            msgRemindWindow.Show();
        }
        #endregion

        #region 公共属性
        /// <summary>
        /// 消息文本.
        /// </summary>
        public string MessageBoxText
        {
            get { return (string)GetValue(MessageBoxTextProperty); }
            set { SetValue(MessageBoxTextProperty, value); }
        }
        /// <summary>
        /// Static fields initialize in textual order, so _selfType has to be declared above these
        /// registrations or they would receive a null owner type.
        /// </summary>
        public static readonly DependencyProperty MessageBoxTextProperty = DependencyProperty.Register("MessageBoxText", typeof(string), _selfType, new UIPropertyMetadata(string.Empty));

        /// <summary>
        /// 抬头.
        /// </summary>
        public string Caption
        {
            get { return (string)GetValue(CaptionProperty); }
            set { SetValue(CaptionProperty, value); }
        }
        public static readonly DependencyProperty CaptionProperty = DependencyProperty.Register("Caption", typeof(string), _selfType, new UIPropertyMetadata(string.Empty));

        /// <summary>
        /// 当前患者信息
        /// </summary>
        public uspHisOuPatientQry CurrentPatient
        {
            get { return (uspHisOuPatientQry)GetValue(CurrentPatientProperty); }
            set { SetValue(CurrentPatientProperty, value); }
        }
        public static readonly DependencyProperty CurrentPatientProperty = DependencyProperty.Register("CurrentPatient", typeof(uspHisOuPatientQry), _selfType, new UIPropertyMetadata(null, new PropertyChangedCallback(OnCurrentPatientChanged)));

        /// <summary>
        /// 当前患者信息改变事件
        /// </summary>
        private static void OnCurrentPatientChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            if (obj is PhoneMessageRemindWindow win)
            {
                win.OnCurrentPatientChanged(e.OldValue, e.NewValue);
            }
        }

        /// <summary>
        /// 当前患者信息改变事件
        /// </summary>
        private void OnCurrentPatientChanged(object oldValue, object newValue)
        {
            if (oldValue != newValue && newValue != null)
            {
                // A null patient leaves the previous phone number in place.
                _phone = (newValue as uspHisOuPatientQry).Mobile;
            }
        }

        /// <summary>
        /// 可见性效果
        /// </summary>
        public Visibility VisibilityEffect
        {
            get { return (Visibility)GetValue(VisibilityEffectProperty); }
            set { SetValue(VisibilityEffectProperty, value); }
        }
        public static readonly DependencyProperty VisibilityEffectProperty = DependencyProperty.Register("VisibilityEffect", typeof(Visibility), _selfType, new PropertyMetadata(Visibility.Visible));

        /// <summary>
        /// 尝试关闭窗口
        /// </summary>
        public bool TryClose
        {
            get { return (bool)GetValue(TryCloseProperty); }
            set
            {
                SetValue(TryCloseProperty, value);
                // Resetting to false straight away means the next assignment of true is again a
                // change, so every request to close shows up as a fresh transition.
                SetValue(TryCloseProperty, false);
            }
        }
        public static readonly DependencyProperty TryCloseProperty = DependencyProperty.Register("TryClose", typeof(bool), _selfType, new PropertyMetadata(false));
                
        /// <summary>
        /// 来电电话
        /// </summary>
        public string _phone = null;

        /// <summary>
        /// 历史信息\病历
        /// </summary>
        public ICommand HistoricalInformationMouseLeftButtonUpCommand { get; private set; }

        /// <summary>
        /// 查看详细
        /// </summary>
        public ICommand ViewDetailsMouseLeftButtonUpCommand { get; private set; }

        /// <summary>
        /// 拒绝接听
        /// </summary>
        public ICommand RefuseOperateCommand { get; private set; }
        #endregion

        #region 公共方法
        /// <summary>
        /// 初始化.
        /// </summary>
        private void Init()
        {
            InitCommands();
            InitSubscribe();
        }

        /// <summary>
        /// 初始化命令
        /// </summary>
        private void InitCommands()
        {
            this.HistoricalInformationMouseLeftButtonUpCommand = new ViewModelCommand((parameter) =>
            {
                this.HistoricalInformationMouseLeftButtonUpExecute();
            });

            this.ViewDetailsMouseLeftButtonUpCommand = new ViewModelCommand((parameter) =>
            {
                this.ViewDetailsMouseLeftButtonUpExecute();
            });


            this.RefuseOperateCommand = new ViewModelCommand((parameter) =>
            {
                this.RefuseOperateExecute();
            });
        }

        /// <summary>
        /// 初始化方法
        /// </summary>
        private void InitSubscribe()
        {
            EventAggregator.Default.Subscribe<uspHisOuPatientQry>(this, "PhoneMessageRemindWindow-CloseWindow", (uspHisOuPatientQry uspHisOuPatientQry) =>
            {
                // Several reminder windows can be open at once; only the one whose number matches
                // the message's Mobile closes.
                if (uspHisOuPatientQry.Mobile == _phone)
                {
                    this.TryClose = true;
                }
            });

            EventAggregator.Default.Subscribe<string>(this, "PhoneMessageRemindWindow-MissedCalls", (content) =>
            {
                // Only the window whose number equals TelBox.CallBackNumbers shows the missed-call
                // status.
                if (_phone == TelBox.CallBackNumbers)
                {
                    SetStatus(content);
                }
            });
        }

        /// <summary>
        /// 异步保存来电消息日志
        /// </summary>
        private void AsyncTaskSaveMessageLog()
        {
            // The text is copied on the UI thread first, because a dependency property cannot be
            // read from the background task.
            string messageBoxText = MessageBoxText;
            var task = System.Threading.Tasks.Task.Factory.StartNew(() =>
            {
                // Each entry is a timestamp in yyyy-MM-dd HH:mm:ss form, a colon, the message text
                // and a line break, appended to PhoneMessageLog.log in the application directory.
                new Document().SaveLog($"{ System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")}:{ messageBoxText} {System.Environment.NewLine}", System.AppDomain.CurrentDomain.BaseDirectory + "PhoneMessageLog.log");
            });
        }

        /// <summary>
        /// 历史信息\病历操作
        /// </summary>
        private void HistoricalInformationMouseLeftButtonUpExecute()
        {
            // Starts the log file that AsyncTaskSaveMessageLog writes, passing the application
            // directory as arguments.
            Process.Start(AppDomain.CurrentDomain.BaseDirectory + "\\PhoneMessageLog.log", AppDomain.CurrentDomain.BaseDirectory);
        }

        /// <summary>
        /// 查看详细操作
        /// </summary>
        private void ViewDetailsMouseLeftButtonUpExecute()
        {
            Window window = RoleModuleTreeHelper.SelectWindow("FrmPatientAllInfo_2");
            // When SelectWindow returns null nothing opens; otherwise the window is shown modally
            // and blocks until it closes.
            if (window != null)
            {
                window.ShowDialog();
            }
        }

        /// <summary>
        /// 拒绝接听操作
        /// </summary>
        private void RefuseOperateExecute()
        {
            TelBox.RefuseCallin();
            // Builds the same text layout as SetStatus, with a fixed rejected status.
            MessageBoxText = $"病人【{CurrentPatient.PatientName}】\n号码【{_phone}】\n状态【已拒接】";
            VisibilityEffect = Visibility.Collapsed;
        }

        public void SetStatus(string status)
        {
            // Reads CurrentPatient, so it must be called after Show has set the patient.
            MessageBoxText = $"病人【{CurrentPatient.PatientName}】\n号码【{_phone}】\n状态【{status}】";
            VisibilityEffect = Visibility.Collapsed;
        }
        #endregion
    }
}
