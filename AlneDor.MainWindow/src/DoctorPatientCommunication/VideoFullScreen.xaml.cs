/*
 * Plays a video full screen inside a host panel and hides its control bars while the mouse rests.
 * A one-second progress timer, started when the play toggle is checked, copies the media position
 * into the time text and the slider. Dragging the slider only updates the shared ts field and the
 * text, and releasing the mouse seeks to ts. Closing works by removing a control from its parent
 * Panel: this control for most exits, or the nearest enclosing UserControl for the back button.
 * Two mouse timers seed and then poll the pointer position, and both control grids collapse after
 * about three seconds without movement.
 */
namespace AlneDor.MainWindow.DoctorPatientCommunication
{
    #region 命名空间
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Media.Animation;
    using System.Windows.Threading;
    using AlneDor.Model.Custom;
    #endregion

    /// <summary>
    /// 视频播放全屏界面类
    /// </summary>
    public partial class VideoFullScreen : UserControl
    {
        #region 视频播放功能相关信息定义

        /// <summary>
        /// 计时器
        /// </summary>
        DispatcherTimer tmrProgress = new DispatcherTimer();

        /// <summary>
        /// 播放进度调节共用时间段
        /// </summary>
        TimeSpan ts = new TimeSpan();

        #endregion

        #region 控件鼠标移动后显示，不动后隐藏的功能

        /// <summary>
        /// Last sampled mouse position relative to this control, truncated to int; timer2_Tick
        /// compares each new sample against these values.
        /// </summary>
        int x, y;
        /// <summary>
        /// timer seeds x and y once, because it stops itself on its first tick; timer2 keeps
        /// polling the pointer until the control unloads.
        /// </summary>
        DispatcherTimer timer = new DispatcherTimer();
        DispatcherTimer timer2 = new DispatcherTimer();
        //鼠标静止开始时间
        DateTime start;
        /// <summary>
        /// True until a poll finds the pointer unchanged; it makes start be stamped only at the
        /// first still sample, so the rest time keeps growing instead of being reset on every poll.
        /// </summary>
        bool mouseMoving = true;
        #endregion
        #region 事件/私有方法
        /// <summary>
        /// 点击退出全屏
        /// </summary>
        private void gridManager_MouseUp(object sender, MouseButtonEventArgs e)
        {
            // Removing the control from its Panel is how full screen ends; the Unloaded handler
            // then stops the timers and the media.
            if (this.Parent is Panel)
            {
                (this.Parent as Panel).Children.Remove(this);
            }
        }
        /// <summary>
        /// 退出全屏
        /// </summary>
        private void btnPrevious_Click(object sender, RoutedEventArgs e)
        {
            if (this.Parent is Panel)
            {
                (this.Parent as Panel).Children.Remove(this);
            }
        }


        /// <summary>
        /// 点击返回
        /// </summary>
        private void btnBack_Click(object sender, RoutedEventArgs e)
        {
            if (this.Parent is FrameworkElement)
            {
                // The search starts at the parent, so this control is skipped and the enclosing
                // page is the one closed.
                UserControl _uControl = SearchParentIsUserControl(this.Parent as FrameworkElement);
                if (_uControl != null)
                {
                    // If the found UserControl is not hosted in a Panel, nothing is removed and
                    // the button has no effect.
                    if (_uControl.Parent is Panel)
                    {
                        (_uControl.Parent as Panel).Children.Remove(_uControl);
                    }
                }
            }
        }

        /// <summary>
        /// 递归寻找父容器是UserControl的容
        /// </summary>        
        /// <param name="fe">容器控件</param>
        /// <returns></returns>
        private UserControl SearchParentIsUserControl(FrameworkElement fe)
        {
            // Walks Parent links upward and returns the first UserControl, including fe itself; it
            // returns null when the chain ends or reaches a parent that is not a FrameworkElement.
            if (fe is UserControl)
            {
                return fe as UserControl;
            }
            else if (fe.Parent != null && fe.Parent is FrameworkElement)
            {
                return SearchParentIsUserControl(fe.Parent as FrameworkElement);
            }
            return null;
        }
        #endregion
        #region 构造函数
        /// <summary>
        /// 构造函数
        /// </summary>
        public VideoFullScreen()
        {
            InitializeComponent();

            #region 视频播放功能相关信息
            // Replaces the timer created by the field initializer; ticks every second to refresh
            // the position display.
            tmrProgress = new DispatcherTimer();
            tmrProgress.Interval = new TimeSpan(0, 0, 1);
            tmrProgress.Tick += new EventHandler(SetDisplayMessage);
            // The media is primed and the mouse timers start in the constructor, before Loaded, so
            // the mouse timers run even before the control is shown.
            SetImageForMediaElement();
            DetermineWhetherMouseMoveInit();
            #endregion

            #region 视频播放功能相关信息
            // 加载事件
            this.Loaded += (sender, e) =>
            {
                // Checking the toggle raises its Checked handler, which starts the progress timer
                // and playback when the control appears.
                tbtnPlayOrPause.IsChecked = true;
            };

            // 卸载事件
            this.Unloaded += (sender, e) =>
            {
                if (tmrProgress.IsEnabled)
                {
                    tmrProgress.Stop();
                }
                videoScreenMediaElement.Stop();

                // 停止鼠标移动检测定时器
                if (timer.IsEnabled)
                {
                    timer.Stop();
                }
                if (timer2.IsEnabled)
                {
                    timer2.Stop();
                }
            };

            #endregion
        }
        #endregion

        #region 视频播放功能相关信息
        /// <summary>
        /// 对媒体控件进行初始化
        /// </summary>
        public void SetImageForMediaElement()
        {
            // Play followed by Pause makes the element open its source and show a frame, and
            // resetting Position rewinds to the start so playback later begins from zero.
            videoScreenMediaElement.Play();
            videoScreenMediaElement.Pause();
            videoScreenMediaElement.Position = TimeSpan.Zero;
        }

        /// <summary>
        /// 用于设置当前显示时间与总时间
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SetDisplayMessage(object sender, EventArgs e)
        {
            // NaturalDuration has no TimeSpan until the media has opened, so ticks before that do
            // nothing.
            if (videoScreenMediaElement.NaturalDuration.HasTimeSpan)
            {
                //媒体的当前位置
                TimeSpan ts = videoScreenMediaElement.Position;
                // TotalHours is cast rather than Hours, so long media is not wrapped at 24 hours;
                // for example, 3725 seconds gives "01:02:05".
                string strCurrentPosition = string.Format("{0:00}:{1:00}:{2:00}", (int)ts.TotalHours, ts.Minutes, ts.Seconds);
                TimeSpan tsAll = videoScreenMediaElement.NaturalDuration.TimeSpan;
                string strMediaDuration = string.Format("{0:00}:{1:00}:{2:00}", (int)tsAll.TotalHours, tsAll.Minutes, tsAll.Seconds);
                currentPositionTime.Text = strCurrentPosition;

                // Setting Value raises ValueChanged, which rewrites ts and the text with the same
                // position, so ts follows playback between drags.
                playProgressSlider.Value = videoScreenMediaElement.Position.TotalSeconds;
            }
        }

        /// <summary>
        /// 获得总时间
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void videoScreenMediaElement_MediaOpened(object sender, RoutedEventArgs e)
        {
            playProgressSlider.Minimum = 0;
            // Maximum is in seconds to match the Value units written by SetDisplayMessage.
            playProgressSlider.Maximum = videoScreenMediaElement.NaturalDuration.TimeSpan.TotalSeconds;
            TimeSpan tsall = videoScreenMediaElement.NaturalDuration.TimeSpan;
            string strMediaDura = string.Format("{0:00}:{1:00}:{2:00}", (int)tsall.TotalHours, tsall.Minutes, tsall.Seconds);
            // The leading slash lets the total read after the current time, for example
            // "00:01:10/00:05:00".
            videoAllTime.Text = "/" + strMediaDura;
            currentPositionTime.Text = "00:00:00";
        }

        /// <summary>
        /// 拖动按钮使播放进度发生变化
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void playProgressSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // ValueChanged also fires on each timer update, so no seek happens here; the seek
            // waits for the mouse release.
            ts = TimeSpan.FromSeconds(e.NewValue);
            string strCurrentPositionValue = string.Format("{0:00}:{1:00}:{2:00}", (int)ts.TotalHours, ts.Minutes, ts.Seconds);
            currentPositionTime.Text = strCurrentPositionValue;
        }

        /// <summary>
        /// 出现可调进度
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void playProgressSlider_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            // Seeks once per mouse release; dragging to 90 sets ts to 00:01:30 and the release
            // jumps there.
            videoScreenMediaElement.Position = ts;
        }

        /// <summary>
        /// 播放结束后停止并退出全屏
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void videoScreenMediaElement_MediaEnded(object sender, RoutedEventArgs e)
        {
            // Unchecking the toggle pauses through its Unchecked handler before Stop rewinds the
            // media.
            tbtnPlayOrPause.IsChecked = false;
            videoScreenMediaElement.Stop();

            if (this.Parent is Panel)
            {
                (this.Parent as Panel).Children.Remove(this);
            }
        }

        /// <summary>
        /// 播放停止
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void stop_Click(object sender, RoutedEventArgs e)
        {
            // Stop rewinds to the start; unchecking the toggle keeps the play button in step with
            // it.
            tbtnPlayOrPause.IsChecked = false;
            videoScreenMediaElement.Stop();
        }

        /// <summary>
        /// 播放视频
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void play_Checked(object sender, RoutedEventArgs e)
        {
            // The guard avoids restarting a running timer; pausing does not stop it, so it keeps
            // ticking while paused.
            if (!tmrProgress.IsEnabled)
            {
                tmrProgress.Start();
            }
            videoScreenMediaElement.Play();
        }

        /// <summary>
        /// 视频暂停
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void pause_Unchecked(object sender, RoutedEventArgs e)
        {
            videoScreenMediaElement.Pause();
        }
        #endregion

        #region 控件鼠标移动后显示，不动后隐藏的功能
        /// <summary>
        /// 初始化鼠标移动检测定时器，鼠标静止3秒后隐藏全屏状态的控件
        /// </summary>
        private void DetermineWhetherMouseMoveInit()
        {
            // Fires once after 100 ms to record the starting pointer position.
            timer.Tick += new EventHandler(timer_Tick);//事件处理程序
            timer.Interval = new TimeSpan(0, 0, 0, 0, 100);//定时器作用间隔
            timer.Start();//开始执行定时器

            //显示定时器
            timer2.Tick += new EventHandler(timer2_Tick);
            // Polls every 200 ms, so controls reappear within about 200 ms of movement.
            timer2.Interval = new TimeSpan(0, 0, 0, 0, 200);
            timer2.Start();
        }

        /// <summary>
        /// 记录鼠标初始位置
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void timer_Tick(object sender, EventArgs e)
        {
            // Stopping on the first tick makes this timer one-shot; its only job is to seed x and
            // y.
            timer.Stop();
            //获取鼠标当前位置，且赋值
            x = (int)Mouse.GetPosition(this).X;
            y = (int)Mouse.GetPosition(this).Y;
        }

        /// <summary>
        /// 显示定时器（过时后鼠标还没移动就隐藏）
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void timer2_Tick(object sender, EventArgs e)
        {
            //不停实时获取鼠标当前位置
            int top = (int)Mouse.GetPosition(this).X;
            // Here top holds the X coordinate and left holds the Y coordinate, and they are
            // compared with x and y in that order.
            int left = (int)Mouse.GetPosition(this).Y;

            //鼠标停止，只记录一次静止开始时间
            if (x == top && y == left && mouseMoving)
            {
                // Stamped once when a rest begins; later still polls skip this because mouseMoving
                // is now false.
                start = DateTime.Now;
                mouseMoving = false;
            }

            //鼠标不静止
            if (x != top || y != left)
            {
                // Movement saves the new position and restarts the rest clock.
                x = top;
                y = left;
                start = DateTime.Now;//鼠标移动后秒数变为0
                mouseMoving = true;
            }
            if (mouseMoving)
            {
                gridManager.Visibility = Visibility.Visible;
                gridManager1.Visibility = Visibility.Visible;
            }



            //鼠标静止的时长
            TimeSpan end = DateTime.Now.Subtract(start);
            //3秒过后执行条件语句内代码
            if (end.Seconds >= 3)
            {
                bool IsFocus = true;

                if (IsFocus)
                {
                    gridManager.Visibility = Visibility.Collapsed;
                    gridManager1.Visibility = Visibility.Collapsed;

                }
            }
        }
        #endregion
    }
}
