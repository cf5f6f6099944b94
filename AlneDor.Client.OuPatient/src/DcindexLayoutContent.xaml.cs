/*
 * Hosts the outpatient workspace's module screens inside the LayoutRootContent panel and switches
 * between them as menu items are clicked. Each screen is a child of that panel. A click hides
 * every child, then either reveals the one already created for that menu entry or builds and adds
 * a new one. Each time content is revealed, the panel plays one shared open animation built in the
 * constructor. When no child is left visible, the layout handler brings back the last one added.
 * Two other buttons open a patient details dialog or replace all screens with a consultation
 * screen.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using AlneDor.Client.Base;
using AlneDor.Config;
using AlneDor.ViewModel.OuPatient;
using AlneDor.Model.Custom;
using AlneDor.MvvmFrame.Auxiliary;
using AlneDor.IServices.OuSystem;
using AlneDor.Model;
using System.Windows.Threading;
using AlneDor.ViewModel.FrontDesk;
namespace AlneDor.Client.OuPatient
{
    public partial class DcindexLayoutContent : UserControl
    {
        /// <summary>
        /// Shared view model taken from the front-desk ViewModelManager, so this control reads the
        /// same CurrentPatient as any other holder of that instance.
        /// </summary>
        DcindexViewModel _ViewModel;
        /// <summary>
        /// Built once against LayoutRootContent and restarted by each Begin call. It animates the
        /// panel rather than a single child, so every reveal replays the same slide, scale and
        /// fade.
        /// </summary>
        Storyboard layoutRootContentStoryboard = null;
        public DcindexLayoutContent()
        {
            InitializeComponent();
            // Must follow InitializeComponent, because LayoutRootContent is only assigned there.
            // The call also replaces the panel's RenderTransform with the group that the
            // storyboard targets.
            layoutRootContentStoryboard = FrameworkElementOpenAnimation(LayoutRootContent);
            _ViewModel = AlneDor.ViewModel.FrontDesk.ViewModelManager.Instance.DcindexViewModel;
            this.DataContext = _ViewModel;
        }
        /// <summary>
        /// Opens the module for the clicked menu item. It reuses the first hosted screen that
        /// matches by type name, full type name or the MenuId it was opened for, and creates one only if none
        /// matches.
        /// </summary>
        private void RadioButton_Click_2(object sender, RoutedEventArgs e)
        {
            try
            {
                if (sender is FrameworkElement)
                {
                    FrameworkElement fe = sender as FrameworkElement;
                    // Only menu items whose DataContext is a module paired with its import list
                    // are handled; any other sender does nothing.
                    if (fe.DataContext is KeyValuePair<DisplayModule, ObservableCollection<DisplayImportInfo>>)//进入功能菜单
                    {
                        DisplayModule dm = ((KeyValuePair<DisplayModule, ObservableCollection<DisplayImportInfo>>)fe.DataContext).Key;
                        UIElement ff = null; bool isget = false;
                        int all = LayoutRootContent.Children.Count;
                        // Every child is collapsed, including those after a match, so at most one
                        // screen ends up visible. Once isget is set, no further children are
                        // tested, so only the first match is shown.
                        for (int num = 0; num < all; num++)//遍历 LayoutRootContent 所有children元素  判断是否是已有的界面菜单
                        {
                            UIElement uie = LayoutRootContent.Children[num];
                            uie.Visibility = Visibility.Collapsed;
                            if (!isget)
                            {
                                if (uie is FrameworkElement)
                                {
                                    FrameworkElement temp = uie as FrameworkElement;
                                    if (temp.GetType().Name == dm.EntityName || temp.GetType().FullName == dm.EntityName || Equals(temp.Tag, dm.MenuId))//加入  界面打开时记下的 MenuId == dm.MenuId判断
                                    {
                                        //显示
                                        LayoutRootContent.Opacity = 0.0;
                                        uie.Visibility = Visibility.Visible;
                                        // Restarts the shared storyboard from its first keyframes;
                                        // the opacity of 0 set just above keeps the panel
                                        // transparent until then.
                                        layoutRootContentStoryboard.Begin();
                                        ff = uie;
                                        isget = true;
                                    }
                                }
                            }
                        }
                        // A reused screen keeps its state. Nothing below runs for it, so its view
                        // model's MenuId and HelpAddress stay as they were set when it was
                        // created.
                        if (ff != null)
                        {
                            return;
                        }
                        // Creates the screen from the module's EntityName. A null result leaves
                        // all children collapsed, and LayoutRootContent_LayoutUpdated then shows
                        // the last one added, which is what the message below refers to.
                        FrameworkElement element = RoleModuleTreeHelper.SelectFrameworkElement(dm.EntityName);
                        if (element != null)
                        {
                            if (element.DataContext is ViewModelBase)
                            {
                                ViewModelBase mv = element.DataContext as ViewModelBase;
                                // Only view models deriving from ViewModelBase receive the menu's
                                // MenuId and HelpAddress; other screens are still hosted and
                                // matched later through Tag.
                                mv.MenuId = dm.MenuId;
                                mv.HelpAddress = dm.HelpAddress;
                            }
                            // The screen keeps its own MenuId, so the test above finds it on later
                            // clicks even when its type name differs from EntityName and its view
                            // model is shared with another module.
                            element.Tag = dm.MenuId;
                            LayoutRootContent.Opacity = 0.0;
                            LayoutRootContent.Children.Add(element);
                            layoutRootContentStoryboard.Begin();
                        }
                        else
                        {
                            FrmMessageRemind.Show("页面不存在，我们将转到最近打开的界面中！","系统提示");
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure while matching, creating or adding a screen is shown in the error
                // form instead of propagating. Screens the loop already collapsed stay collapsed
                // until the layout handler restores one.
                AlneDor.Client.Base.BaseForm.FrmShowError.Show(ex);
            }
        }
        /// <summary>
        /// 选项菜单
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void RadioButton_Click_1(object sender, RoutedEventArgs e)
        {
            // Removes every hosted screen, so each one unloads and the next menu click has to
            // create its screen anew. With no children left, the layout handler has nothing to
            // reveal.
            LayoutRootContent.Children.Clear();
        }

        /// <summary>
        /// 被宿主移走（切换模块）时也移走其中的界面，使它们随后卸载（解锁病人、退订消息）；
        /// 卸载事件先到本界面再到其中的界面
        /// </summary>
        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            // While this control still has a parent, the hosted screens are kept, so they survive
            // an unload that does not detach it.
            if (Parent == null)
                LayoutRootContent.Children.Clear();
        }

        /// <summary>
        /// Runs after every layout pass. When children exist but none is visible, the last child in
        /// the panel is made visible and animated. Example: if screens A, B and C are all collapsed
        /// after a failed creation, C is shown.
        /// </summary>
        private void LayoutRootContent_LayoutUpdated(object sender, EventArgs e)
        {
            if (LayoutRootContent.Children.Count > 0)
            {
                int num = LayoutRootContent.Children.Count;
                bool all = true;
                for (int i = 0; i < num; i++)
                {
                    UIElement uie = LayoutRootContent.Children[i];
                    if (uie.Visibility == Visibility.Visible)
                    {
                        all = false;
                        break;
                    }
                }
                if (all && num > 0)
                {
                    UIElement uie = LayoutRootContent.Children[num - 1];
                    if (uie.Visibility != Visibility.Visible)
                    {
                        LayoutRootContent.Opacity = 0.0;
                        uie.Visibility = Visibility.Visible;
                        layoutRootContentStoryboard.Begin();
                    }
                }
            }
        }

        /// <summary>
        /// Acts only on a change to visible. stackpanelIcon then grows vertically from 0 to full
        /// height over 600 ms, anchored at its bottom edge by the origin (0.5, 1).
        /// </summary>
        private void UserControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            bool oldV = (bool)e.OldValue, newV = (bool)e.NewValue;
            if (oldV != newV && newV)
            {
                TimeSpan duration = new TimeSpan(0, 0, 0, 0, 600);
                // A new ScaleTransform is installed on each show, replacing the previous one, so
                // the animation always starts from ScaleY 0.
                ScaleTransform MyTransform = new ScaleTransform();
                stackpanelIcon.RenderTransform = MyTransform;
                stackpanelIcon.RenderTransformOrigin = new Point(0.5, 1);
                DoubleAnimation myDoubleTransformAnim1 = new DoubleAnimation
                {
                    From = 0.0,
                    To = 1.0,
                    Duration = duration
                };
                AnimationClock myTransformAnimClock = myDoubleTransformAnim1.CreateClock();
                MyTransform.ApplyAnimationClock(ScaleTransform.ScaleYProperty, myTransformAnimClock);
            }
        }

        /// <summary>
        /// Exposes the hosting panel's own collection, so adding or removing through Children
        /// changes LayoutRootContent directly. The attribute makes the designer serialize the items
        /// rather than the property.
        /// </summary>
        [System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content)]
        public UIElementCollection Children
        {
            [System.Runtime.TargetedPatchingOptOut("图像性能关键的位置")]
            get
            {
                return LayoutRootContent.Children;
            }
        }

        /// <summary>
        /// Builds the 500 ms open effect for element. The element moves up from a Y offset of 537
        /// to 0, scales about its centre from 0.1 wide and 0.05 tall to full size, and fades from 0
        /// to 1, all with exponential ease-out. Ease-out front-loads the change, so most of the
        /// movement is done well before the 250 ms midpoint.
        /// </summary>
        Storyboard FrameworkElementOpenAnimation(FrameworkElement element)
        {
            element.RenderTransformOrigin = new System.Windows.Point(0.5, 0.5);
            TimeSpan duration = new TimeSpan(0, 0, 0, 0, 500);
            // The order of these four children fixes the indexes used in the property paths below:
            // [0] is the scale and [3] the translate. Reordering or inserting children here breaks
            // the targeting.
            TransformGroup group = new TransformGroup();
            ScaleTransform ste = new ScaleTransform();
            SkewTransform skt = new SkewTransform();
            RotateTransform rt = new RotateTransform();
            TranslateTransform trt = new TranslateTransform();
            group.Children.Add(ste);
            group.Children.Add(skt);
            group.Children.Add(rt);
            group.Children.Add(trt);
            // Overwrites any RenderTransform the element already had.
            element.RenderTransform = group;

            Storyboard storyBoard = new Storyboard();
            #region 动画1
            DoubleAnimationUsingKeyFrames doubleTransFormAnimYUsing = new DoubleAnimationUsingKeyFrames() { BeginTime = new TimeSpan(0) };
            EasingDoubleKeyFrame keyframe1 = new EasingDoubleKeyFrame() { KeyTime = KeyTime.FromTimeSpan(new TimeSpan(0)), Value = 537 };
            EasingDoubleKeyFrame keyframe2 = new EasingDoubleKeyFrame()
            {
                KeyTime = KeyTime.FromTimeSpan(duration),
                Value = 0,
                EasingFunction = new ExponentialEase() { EasingMode = EasingMode.EaseOut }
            };
           
            doubleTransFormAnimYUsing.KeyFrames.Add(keyframe1);
            doubleTransFormAnimYUsing.KeyFrames.Add(keyframe2);
            Storyboard.SetTarget(doubleTransFormAnimYUsing, element);
            Storyboard.SetTargetProperty(doubleTransFormAnimYUsing, new PropertyPath("(UIElement.RenderTransform).(TransformGroup.Children)[3].(TranslateTransform.Y)"));
            #endregion 动画1

            #region 动画2
            DoubleAnimationUsingKeyFrames doubleTransFormAnimX = new DoubleAnimationUsingKeyFrames() { BeginTime = new TimeSpan(0) };
            EasingDoubleKeyFrame keyframe3 = new EasingDoubleKeyFrame() { KeyTime = KeyTime.FromTimeSpan(new TimeSpan(0)), Value = 0.1 };
            EasingDoubleKeyFrame keyframe4 = new EasingDoubleKeyFrame()
            {
                KeyTime = KeyTime.FromTimeSpan(duration),
                Value = 1,
                EasingFunction = new ExponentialEase() { EasingMode = EasingMode.EaseOut }
            };
            doubleTransFormAnimX.KeyFrames.Add(keyframe3);
            doubleTransFormAnimX.KeyFrames.Add(keyframe4);

            Storyboard.SetTarget(doubleTransFormAnimX, element);
            Storyboard.SetTargetProperty(doubleTransFormAnimX, new PropertyPath("(UIElement.RenderTransform).(TransformGroup.Children)[0].(ScaleTransform.ScaleX)"));
            #endregion 动画2

            #region 动画3
            DoubleAnimationUsingKeyFrames doubleTransFormAnimY = new DoubleAnimationUsingKeyFrames() { BeginTime = new TimeSpan(0) };
            EasingDoubleKeyFrame keyframe5 = new EasingDoubleKeyFrame() { KeyTime = KeyTime.FromTimeSpan(new TimeSpan(0)), Value = 0.05 };
            EasingDoubleKeyFrame keyframe6 = new EasingDoubleKeyFrame()
            {
                KeyTime = KeyTime.FromTimeSpan(duration),
                Value = 1,
                EasingFunction = new ExponentialEase() { EasingMode = EasingMode.EaseOut }
            };
            doubleTransFormAnimY.KeyFrames.Add(keyframe5);
            doubleTransFormAnimY.KeyFrames.Add(keyframe6);
            Storyboard.SetTarget(doubleTransFormAnimY, element);
            Storyboard.SetTargetProperty(doubleTransFormAnimY, new PropertyPath("(UIElement.RenderTransform).(TransformGroup.Children)[0].(ScaleTransform.ScaleY)"));
            #endregion 动画3

            #region 动画4
            DoubleAnimationUsingKeyFrames doubleTransFormAnimOpac = new DoubleAnimationUsingKeyFrames() { BeginTime = new TimeSpan(0) };
            EasingDoubleKeyFrame keyframe77 = new EasingDoubleKeyFrame() { KeyTime = KeyTime.FromTimeSpan(new TimeSpan(0)), Value = 0.0 };
            EasingDoubleKeyFrame keyframe88 = new EasingDoubleKeyFrame()
            {
                KeyTime = KeyTime.FromTimeSpan(duration),
                Value = 1,
                EasingFunction = new ExponentialEase() { EasingMode = EasingMode.EaseOut }
            };
            doubleTransFormAnimOpac.KeyFrames.Add(keyframe77);
            doubleTransFormAnimOpac.KeyFrames.Add(keyframe88);
            Storyboard.SetTarget(doubleTransFormAnimOpac, element);
            Storyboard.SetTargetProperty(doubleTransFormAnimOpac, new PropertyPath("(UIElement.Opacity)"));
            #endregion 动画4

            // All four animations start at BeginTime 0 and end at 500 ms, so they run in parallel
            // and the storyboard lasts 500 ms.
            storyBoard.Children.Add(doubleTransFormAnimYUsing);
            storyBoard.Children.Add(doubleTransFormAnimX);
            storyBoard.Children.Add(doubleTransFormAnimY);
            storyBoard.Children.Add(doubleTransFormAnimOpac);
            return storyBoard;
        }

        private void btnPatInfo_Click(object sender, RoutedEventArgs e)
        {
            // An ID of 0 is accepted; only a missing patient or a negative ID is rejected. Without a
            // 门诊工作首页 patient, the patient picked in 门诊首页 is taken (as the other 门诊就诊 screens do).
            var pat = _ViewModel.CurrentPatient;
            // pat is tested right after Publish, so a patient counts only if the callback has
            // assigned it by then.
            if (pat == null)
                EventAggregator.Default.Publish<string, uspHisOuPatientQry>("GetPatient_TreatmentIndex", "GetTreatmentSelectedPatient", usp => pat = usp);
            if (pat != null && pat.ID >= 0)
            {
                // ShowDialog blocks until the details window is closed.
                FrmPatientAllInfo_2 frm = new FrmPatientAllInfo_2(pat);
                frm.ShowDialog();
            }
            else
            {
                FrmMessageRemind.Show("请先选择病人！", "系统提示");
            }
        }
        private void btnFrmConsultation_Click(object sender, RoutedEventArgs e)
        {
            bool isAbleConversationFunction = false;
            // Video consultation is off in Debug mode regardless of the setting. Otherwise the
            // system setting IsEnableConversation must be exactly "1".
            if (!Framework.Services.AppSettings.Debug && AlneDor.Config.Common.Utils.GetSystemSettingEx("IsEnableConversation") == "1")
            {
                isAbleConversationFunction = true;
            }

            if (isAbleConversationFunction)
            {
                // A patient whose PatId text is blank after trimming is treated the same as no
                // patient.
                if (_ViewModel.CurrentPatient == null || _ViewModel.CurrentPatient.PatId.ToString().Trim() == string.Empty)
                {
                    FrmMessageRemind.Show("请选择病人！");
                    return;
                }
                else if (!AlneDor.Config.ChatEngine.IsActive || AlneDor.Config.ChatEngine.RapidPassiveEngine.BasicOutter == null)
                {
                    // Both the chat engine's active flag and its BasicOutter must be set before a
                    // consultation can open.
                    FrmMessageRemind.Show("系统与远程诊断服务器连接异常！请稍候再试，如不能解决请退出重新登陆！");
                    return;
                }
                else
                {
                    // Clearing unloads every open module screen. The consultation screen is added
                    // without a Tag, so later menu clicks never match it; they only collapse it.
                    LayoutRootContent.Children.Clear();
                    LayoutRootContent.Children.Add(new FrmConsultation(_ViewModel.CurrentPatient.PatId.ToString(), ""));
                }
            }
            else
            {
                FrmMessageRemind.Show("没有启用视频会诊！");
            }
        }
    }
}
