/*
 * Code-behind for a WPF outpatient list page that binds to a shared view model and reacts to
 * clicks and mouse movement on patient rows. Buttons and menu items carry their patient record in
 * Tag, and each handler casts it back to uspHisOuPatientQry before opening a modal details or
 * phone dialog. The phone handler opens its dialog only when TelBox reports that it is working and
 * not busy. Three mouse-enter handlers scroll their lists two lines when the pointer is near the
 * bottom edge, and they use FindVisualChild to reach each list's inner ScrollViewer.
 * FrameworkElementOpenAnimation builds an unstarted scale, slide and fade storyboard for any
 * element passed to it.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Input;
using System.Windows.Media;
using AlneDor.Model.Custom;
using AlneDor.Client.Base;
using System.Windows.Controls.Primitives;
using AlneDor.Config;


namespace AlneDor.Client.OuPatient
{
    /// <summary>
    /// SimplifedStreamLineIndex.xaml 的交互逻辑
    /// </summary>

    public partial class SimplifedStreamLineIndex
    {
        #region 声明
        AlneDor.ViewModel.OuPatient.SimplifedStreamLineIndexViewModel _ViewModel = null;
        private Storyboard layoutRootContentStoryboard = null;
        #endregion
        #region 构造
        public SimplifedStreamLineIndex()
        {
            this.InitializeComponent();
            // The view model is read from the SimpleVersionManager singleton rather than created
            // here, so every instance of this page shows and changes the same view model state.
            this._ViewModel = AlneDor.ViewModel.OuPatient.SimpleVersionManager.Instance.SimplifedStreamLineIndexViewModel;
            this.DataContext = _ViewModel;
        }

        #endregion
        /// <summary>
        /// 界面动画(展开/折叠)
        /// </summary>
        /// <param name="element"></param>
        /// <returns></returns>
        private Storyboard FrameworkElementOpenAnimation(FrameworkElement element)
        {
            //设置动画的基点为对象的中间点
            element.RenderTransformOrigin = new Point(.5, .5);

            //动画持续时间
            TimeSpan span = new TimeSpan(0, 0, 0, 0, 500);

            //变换组
            TransformGroup group = new TransformGroup();
            //缩放
            ScaleTransform scale = new ScaleTransform();
            //倾斜
            SkewTransform skew = new SkewTransform();
            //旋转
            RotateTransform rotate = new RotateTransform();
            //位移
            TranslateTransform translate = new TranslateTransform();
            // The property paths below address these children by index: [0] is the scale and [3]
            // is the translate. Reordering these Add calls would point the animations at the wrong
            // transform.
            group.Children.Add(scale);
            group.Children.Add(skew);
            group.Children.Add(rotate);
            group.Children.Add(translate);

            // This replaces any RenderTransform the element already had.
            element.RenderTransform = group;

            //动画故事本
            Storyboard sb = new Storyboard();

            #region 上下移动轨迹，从下到上
            // The element slides up from 537 units below its resting place to 0.
            DoubleAnimationUsingKeyFrames doubley = new DoubleAnimationUsingKeyFrames();
            doubley.BeginTime = new TimeSpan(0);
            doubley.KeyFrames.Add(
                new EasingDoubleKeyFrame
                {
                    KeyTime = KeyTime.FromTimeSpan(new TimeSpan(0)),
                    Value = 537
                });
            // Exponential ease-out puts most of the movement near the start and slows it toward
            // the 500 ms end.
            doubley.KeyFrames.Add(
                new EasingDoubleKeyFrame
                {
                    KeyTime = KeyTime.FromTimeSpan(span),
                    Value = 0,
                    EasingFunction = new ExponentialEase { EasingMode = EasingMode.EaseOut }
                });

            Storyboard.SetTarget(doubley, element);
            Storyboard.SetTargetProperty(doubley,
                new PropertyPath("(UIElement.RenderTransform).(TransformGroup.Children)[3].(TranslateTransform.Y)"));
            #endregion

            #region X轴缩放
            // Width grows from 10% to full size.
            DoubleAnimationUsingKeyFrames doublescalex = new DoubleAnimationUsingKeyFrames();
            doublescalex.BeginTime = new TimeSpan(0);
            doublescalex.KeyFrames.Add(
                new EasingDoubleKeyFrame
                {
                    KeyTime = KeyTime.FromTimeSpan(new TimeSpan(0)),
                    Value = .1
                });
            doublescalex.KeyFrames.Add(
                new EasingDoubleKeyFrame
                {
                    KeyTime = KeyTime.FromTimeSpan(span),
                    Value = 1,
                    EasingFunction = new ExponentialEase { EasingMode = EasingMode.EaseOut }
                });

            Storyboard.SetTarget(doublescalex, element);
            Storyboard.SetTargetProperty(doublescalex,
                new PropertyPath("(UIElement.RenderTransform).(TransformGroup.Children)[0].(ScaleTransform.ScaleX)"));
            #endregion

            #region Y轴缩放
            // Height starts at 5%, half the starting width factor of 0.1, so the element opens
            // more strongly in the vertical direction.
            DoubleAnimationUsingKeyFrames doublescaley = new DoubleAnimationUsingKeyFrames();
            doublescaley.BeginTime = new TimeSpan(0);
            doublescaley.KeyFrames.Add(
                new EasingDoubleKeyFrame
                {
                    KeyTime = KeyTime.FromTimeSpan(new TimeSpan(0)),
                    Value = .05
                });
            doublescaley.KeyFrames.Add(
                new EasingDoubleKeyFrame
                {
                    KeyTime = KeyTime.FromTimeSpan(span),
                    Value = 1,
                    EasingFunction = new ExponentialEase { EasingMode = EasingMode.EaseOut }
                });

            Storyboard.SetTarget(doublescaley, element);
            Storyboard.SetTargetProperty(doublescaley,
                new PropertyPath("(UIElement.RenderTransform).(TransformGroup.Children)[0].(ScaleTransform.ScaleY)"));
            #endregion

            #region 透明度
            // The element fades in from fully transparent to opaque.
            DoubleAnimationUsingKeyFrames doubleopacity = new DoubleAnimationUsingKeyFrames();
            doubleopacity.BeginTime = new TimeSpan(0);
            doubleopacity.KeyFrames.Add(
                new EasingDoubleKeyFrame
                {
                    KeyTime = KeyTime.FromTimeSpan(new TimeSpan(0)),
                    Value = 0
                });
            doubleopacity.KeyFrames.Add(
                new EasingDoubleKeyFrame
                {
                    KeyTime = KeyTime.FromTimeSpan(span),
                    Value = 1,
                    EasingFunction = new ExponentialEase { EasingMode = EasingMode.EaseOut }
                });

            Storyboard.SetTarget(doubleopacity, element);
            Storyboard.SetTargetProperty(doubleopacity, new PropertyPath("(UIElement.Opacity)"));
            #endregion

            //把动画添加到动画故事本
            sb.Children.Add(doubley);
            // All four animations have BeginTime 0 and end at the same 500 ms key time, so they
            // run together. The storyboard is returned without being started, so the caller must
            // Begin it.
            sb.Children.Add(doublescalex);
            sb.Children.Add(doublescaley);
            sb.Children.Add(doubleopacity);

            return sb;
        }

        #region 右键-患者详细信息查询

        /// <summary>
        /// 右键--患者详细信息查询
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MenuItem_Click(object sender, RoutedEventArgs e)
        {
            // The sender must be a MenuItem. Otherwise item is null and reading Tag throws a
            // NullReferenceException.
            MenuItem item = sender as MenuItem;

            FrmPatientAllInfo_2 frmPatientAllInfo =
                new FrmPatientAllInfo_2(item.Tag as uspHisOuPatientQry);
            // ShowDialog blocks this handler until the details window is closed.
            frmPatientAllInfo.ShowDialog();
        }
        /// <summary>
        /// 按钮----患者详细信息查询
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Details_Click(object sender, RoutedEventArgs e)
        {
            // This path matches the menu handler, but the patient row comes from a Button's Tag.
            Button item = sender as Button;

            FrmPatientAllInfo_2 frmPatientAllInfo =
                new FrmPatientAllInfo_2(item.Tag as uspHisOuPatientQry);
            frmPatientAllInfo.ShowDialog();
        }
        #endregion

        #region 按钮，拨打电话
        private void Phone_Click(object sender, RoutedEventArgs e)
        {
            Button btn = sender as Button;
            var modPatient = btn.Tag as uspHisOuPatientQry;
            // If the phone box is not working, the user gets an error prompt and the busy check is
            // never reached.
            if (TelBox.IsWorking == false)
            {
                AlneDor.Client.Base.FrmMessageRemind.Show("电话盒连接异常，初始化失败！", "提示");
                return;
            }
            // The call dialog opens only when the box is idle. A busy box gives a retry prompt
            // instead.
            if (false == TelBox.IsBusy)
            {
                FrmPhoneAllInfo frmCallVoice = new FrmPhoneAllInfo(modPatient,false);
                frmCallVoice.ShowDialog();
            }
            else
                AlneDor.Client.Base.FrmMessageRemind.Show("电话机繁忙中，请稍候再拨打！", "提示");
        }
       
        
        #endregion

        #region 通用获取子模型
        /// <summary>
        /// 获取子模型
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="obj"></param>
        /// <returns></returns>
        private T FindVisualChild<T>(DependencyObject obj) where T : DependencyObject
        {
            // The search is depth-first. Each child is tested, then its whole subtree is searched
            // before its next sibling, so the result is the first match in that order and not
            // always the shallowest one.
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(obj); i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(obj, i);
                if (child != null && child is T)
                    return (T)child;
                T childOfChild = FindVisualChild<T>(child);
                if (childOfChild != null)
                    return childOfChild;
            }
            // Null means no descendant of type T was found. The mouse handlers call LineDown on
            // the result without checking for null.
            return null;
        }
        #endregion

        #region 鼠标
        /// <summary>
        /// 下滑
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TodPat_MouseEnter(object sender, MouseEventArgs e)
        {
            // This finds the ScrollViewer inside the first list's template.
            var scroll = FindVisualChild<ScrollViewer>(WaitPatientItemsControl);
            var point = e.GetPosition(WaitPatientItemsControl).Y;
            var maxHeight = WaitPatientItemsControl.MaxHeight;
            // The pointer's Y position is measured from the top of the list. For example, with
            // MaxHeight 400 the list scrolls when Y is above 350. If MaxHeight is left at its
            // default of infinity, the test is never true.
            if (point > maxHeight - 50)
            {
                scroll.LineDown(); 
                scroll.LineDown();
            }
                
        }
        /// <summary>
        /// 下滑
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OldPat_MouseEnter(object sender, MouseEventArgs e)
        {
            // This is the same bottom-edge auto-scroll, applied to the second list.
            var scroll = FindVisualChild<ScrollViewer>(WaitPatientItemsControl2);
            var point = e.GetPosition(WaitPatientItemsControl2).Y;
            var maxHeight = WaitPatientItemsControl2.MaxHeight;
            if (point > maxHeight - 50)
            {
                scroll.LineDown();
                scroll.LineDown();
            }
                
        }

        private void SeaPat_MouseEnter(object sender, MouseEventArgs e)
        {
            // This is the same bottom-edge auto-scroll, applied to the third list.
            var scroll = FindVisualChild<ScrollViewer>(WaitPatientItemsControl3);
            var point = e.GetPosition(WaitPatientItemsControl3).Y;
            var maxHeight = WaitPatientItemsControl3.MaxHeight;
            if (point > maxHeight - 50)
            {
                // Two LineDown calls move the list two lines each time the pointer enters the
                // bottom band.
                scroll.LineDown(); scroll.LineDown();
            }
        }
        #endregion

        #region 患者状态为已收费不允许进行收费
        //患者状态为已收费不允许进行收费
        
        /// <summary>
        /// 就诊确认是否允许收费
        /// </summary>
        private void OpenCharge_OnClick(object sender, RoutedEventArgs e)
        {

            var curBtn = sender as Button;
            // A sender that is not a Button ends the handler silently.
            if (curBtn == null) return;
            uspHisOuPatientQry pat = curBtn.Tag as uspHisOuPatientQry;

            // A Tag that does not hold a patient record also ends the handler silently.
            if (pat == null) return;
            // Only the Paid status produces a warning here. For any other status the handler
            // returns without doing anything further.
            if (pat.PatientStatus == (int) Enums.HisOuPatientStatus.Paid )
            {
                AlneDor.Client.Base.FrmMessageRemind.Show("已收费的病人不能在收费！", "提示");
                return;
            }
        }

        #endregion
    }
}
