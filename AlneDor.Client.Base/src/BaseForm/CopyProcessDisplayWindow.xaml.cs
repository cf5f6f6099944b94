/*
 * Runs a topmost copy-progress window owned by the application's main window. It listens on the
 * event aggregator topic "CopyProcessDisplayWindow-CopyDynamic". Each message is turned into a new
 * CopyDisplayInfo that replaces the single item in CopyDisplayInfoes, which the view shows. The
 * cancel command closes the window. The closed command unsubscribes from the aggregator and
 * publishes a cancel string. CopyDisplayInfo derives the progress percentage, the remaining
 * seconds and a bytes-per-second rate from its byte counts.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using AlneDor.MvvmFrame.Auxiliary;
using AlneDor.Client.Base.BaseForm.ViewModel;

namespace AlneDor.Client.Base.BaseForm
{
    /// <summary>
    /// CopyProcessDisplayWindow.xaml 的交互逻辑
    /// </summary>
    public partial class CopyProcessDisplayWindow : Window
    {
        public CopyProcessDisplayWindow()
        {
            this.InitSubscribes();
            // The command properties raise no change notification, so they are created before the
            // XAML is loaded and bound.
            this.InitCommands();           
            this.Topmost = true;
            this.InitializeComponent();
            // Setting Owner keeps this window tied to the main window, on top of it and minimised
            // with it.
            this.Owner = Application.Current.MainWindow;
        }

        #region 属性
        /// <summary>
        /// 文件复制的地址信息
        /// </summary>
        public static readonly DependencyProperty FileCopyAddressesProperty =
             DependencyProperty.Register("FileCopyAddresses", typeof(KeyValuePair<string, string>),
             typeof(CopyProcessDisplayWindow), new PropertyMetadata(OnFileCopyAddressesChanged));
        private static void OnFileCopyAddressesChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
        }

        private void OnFileCopyAddressesChanged(object oldValue, object newValue)
        {
            if (AlneDor.Toolkit.MessageBox.Show("你确认要更改文件/文件夹路径吗？", "系统提示！", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.Yes) == MessageBoxResult.Yes)
            {
            }
        }

        /// <summary>
        /// 复制文件的地址信息。
        /// </summary>
        /// <value>
        /// 键：目标地址
        /// 值：源地址
        /// </value>
        public KeyValuePair<string, string> FileCopyAddresses
        {
            get
            {
                return (KeyValuePair<string, string>)this.GetValue(FileCopyAddressesProperty);
            }
            set
            {
                SetValue(FileCopyAddressesProperty, value);
            }
        }
        #endregion
        /// <summary>
        /// 初始化
        /// </summary>
        private void InitCommands()
        {
            this.CancelCopyCommand = new ViewModelCommand(
                parameter =>
                {
                    this.CancelCopyExecute();
                }
                );
            this.ClosedCommand = new ViewModelCommand(
                parameter =>
                {
                    this.ClosedExecute();
                }
                );
           
        }
        /// <summary>
        /// 初始化订阅事件
        /// </summary>
        private void InitSubscribes()
        {
            // The message layout is [0] long total bytes, [1] long copied bytes, [2] double speed,
            // [3] string file name and [4] int file count. The casts unbox, so each slot must hold
            // exactly that boxed type; for example, an int in slot 0 throws InvalidCastException.
            EventAggregator.Default.Subscribe<object[]>(this, "CopyProcessDisplayWindow-CopyDynamic",
             (objectArray) =>
             {
                 CopyDisplayInfo copyDisplayInfo = new CopyDisplayInfo()
                 {
                     TotalBytes = (long)objectArray[0],
                     CopyBytes = (long)objectArray[1],
                     Speed = (double)objectArray[2],
                     CurrentFileName = (string)objectArray[3],
                     FileCount=(int)objectArray[4]
                 };
                 // This relies on the collection being seeded with one element; an empty
                 // collection set through CopyDisplayInfoes makes this index throw.
                 // CopyDisplayInfo raises no property notifications, so replacing the whole item
                 // is what makes the collection raise a Replace change the view can see.
                 this.CopyDisplayInfoes[0] = copyDisplayInfo;
             }
             );
        }
        /// <summary>
        /// 复制集合
        /// </summary>
        private ObservableCollection<CopyDisplayInfo> _copyDisplayInfoes = new ObservableCollection<CopyDisplayInfo>() { new CopyDisplayInfo() };
        /// <summary>
        /// The setter raises no notification, so bindings already made keep showing the previous
        /// collection.
        /// </summary>
        public ObservableCollection<CopyDisplayInfo> CopyDisplayInfoes
        {
            get
            {
                return this._copyDisplayInfoes;
            }
            set
            {
                this._copyDisplayInfoes = value;
            }
        }


        /// <summary>
        /// 取消复制事件
        /// </summary>
        public ICommand CancelCopyCommand { get; private set; }

        //关闭前事件
        public ICommand ClosedCommand { get; private set; }


        /// <summary>
        /// 执行取消复制方法
        /// </summary>
        private void CancelCopyExecute()
        {
            // Closing does not unsubscribe by itself; that happens in ClosedExecute.
            this.Close();
        }
        //关闭前方法
        private void ClosedExecute()
        {
            // The window unsubscribes first, so no more progress messages reach it before the
            // cancel string is published.
            EventAggregator.Default.Unsubscribe(this);
            EventAggregator.Default.Publish<string>("CancelCopyDynamic", "DoctorPatientCommunicationViewModel-CancelCopyDynamic");

        }

        #region 属性
        /// <summary>
        /// 复制显示信息
        /// </summary>
        public class CopyDisplayInfo
        {

            /// <summary>
            /// InitSpeed 锁对象
            /// </summary>
            static object _syncObject = new object();

            private int fileCount;
            /// <summary>
            /// 文件个数
            /// </summary>
            public int FileCount
            {
                get { return this.fileCount; }
                set { this.fileCount = value; }
            }
            private long totalBytes;
            /// <summary>
            /// 复制总字节数
            /// </summary>
            public long TotalBytes
            {
                get { return this.totalBytes; }
                set { this.totalBytes = value; }
            }
            private long currentCopyBytes;
            /// <summary>
            /// 复制字节数
            /// </summary>
            public long CopyBytes
            {
                get { return this.currentCopyBytes; }
                set { this.currentCopyBytes = value; }
            }
            /// <summary>
            /// 进度（只读属性）
            /// </summary>
            public double Progress
            {
                get
                {
                    // The cast to double comes before the multiplication, so there is no integer
                    // truncation or long overflow. For example, TotalBytes 200 and CopyBytes 50
                    // give 50*100/200 = 25.0. A TotalBytes of zero or less yields 0 instead of NaN
                    // or infinity.
                    if (this.TotalBytes > 0)
                        return (double)this.CopyBytes * 100 / this.TotalBytes;
                    else
                        return 0;
                }
            }
            private double speed;
            /// <summary>
            /// 速度，单位秒 byte/s
            /// </summary>
            public double Speed
            {
                get { return this.speed; }
                set { this.speed = value; }
            }

            private string currentFileName;
            /// <summary>
            /// 当前复制的文件名
            /// </summary>
            public string CurrentFileName
            {
                get { return this.currentFileName; }
                set { this.currentFileName = value; }
            }

            /// <summary>
            /// 总共剩余时间秒
            /// </summary>
            public double SurplusTime
            {
                get
                {
                    return this.InitSurplusTime();
                }
            }
            
            /// <summary>
            /// 上次计算速率时已复制的字节数
            /// </summary>
            private long copyBytes = 0;

            /// <summary>
            /// 初始化剩余时间
            /// </summary>
            public double InitSurplusTime()
            {
              
                // When speed is zero or negative, a very large number of seconds is returned
                // rather than dividing by zero.
                if (this.Speed <= 0)
                {
                    return 10000000000000000;
                }
                // Worked example: total 1000, copied 400, speed 200 gives 600/200 = 3 seconds. The
                // long is divided by a double, so fractions are kept.
                long waitCopyBytes = this.TotalBytes - this.CopyBytes;

                return waitCopyBytes / this.Speed;
            }
            /// <summary>
            /// 计算复制速率
            /// </summary>
            public void InitSpeed(int milliseconds)
            {
                // A non-positive interval returns early and leaves Speed unchanged.
                if (milliseconds <= 0) return; //毫秒要大于0
                // The lock object is static, so calls on every CopyDisplayInfo instance share it
                // and run one at a time.
                lock (_syncObject)
                {
                    // This measures the bytes copied since the previous call. Example: previous
                    // 1000, now 6000, interval 500 ms gives 5000*1000/500 = 10000 bytes/s. On a
                    // fresh instance the previous count is 0, so the first call measures from
                    // zero.
                    long copySizeOfMilliseconds = this.CopyBytes - this.copyBytes;
                    this.Speed = copySizeOfMilliseconds * 1000.0 / milliseconds;
                    // The current count is stored so the next call measures only newly copied
                    // bytes.
                    this.copyBytes = this.CopyBytes;
                }
            }
            
          
        }

        #endregion

    }
}
