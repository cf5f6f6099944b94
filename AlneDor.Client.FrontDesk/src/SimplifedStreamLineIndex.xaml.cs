/*
 * Code-behind for a front-desk start page whose DataContext is the view model held by
 * SimpleVersionManager.Instance, so every instance of the page shares that one view model. One
 * helper builds a half-second storyboard that makes an element grow from near zero size, slide up
 * into place and fade in. The other searches the visual tree depth-first for the first descendant
 * of a given type. The storyboard is returned unstarted, so the caller must begin it.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using AlneDor.ViewModel.FrontDesk;

namespace AlneDor.Client.FrontDesk
{
    /// <summary>
    /// 导诊台首页面
    /// </summary>
    public partial class SimplifedStreamLineIndex : UserControl
    {
        /// <summary>
        /// Taken from the shared manager, not created here, so state on it outlives this control.
        /// </summary>
        private SimplifedStreamLineIndexViewModel _ViewModel;

        public SimplifedStreamLineIndex()
        {
            this.InitializeComponent();
             _ViewModel 
             = SimpleVersionManager.Instance.SimplifedStreamLineIndexViewModel;
           this.DataContext
             =this._ViewModel
             ;
        }
        private Storyboard FrameworkElementOpenAnimation(FrameworkElement element)
        {
            // A centred origin makes the scale animation grow from the middle of the element
            // instead of its top-left corner.
            element.RenderTransformOrigin = new Point(0.5, 0.5);

            // Every animation below runs from 0 to this 500 ms.
            TimeSpan duration = new TimeSpan(0, 0, 0, 0, 500);
            // The order of the children matters: the property paths address Children[0] as the
            // ScaleTransform and Children[3] as the TranslateTransform, so inserting or reordering
            // transforms breaks them. Skew and rotate stay at identity.
            TransformGroup vToTransformGroup = new TransformGroup();
            ScaleTransform scaleTransform = new ScaleTransform();
            SkewTransform skewTransform = new SkewTransform();
            RotateTransform rotateTransform = new RotateTransform();
            TranslateTransform translateTransform = new TranslateTransform();
            vToTransformGroup.Children.Add(scaleTransform);
            vToTransformGroup.Children.Add(skewTransform);
            vToTransformGroup.Children.Add(rotateTransform);
            vToTransformGroup.Children.Add(translateTransform);
            // This replaces any RenderTransform the element already had.
            element.RenderTransform = vToTransformGroup;

            Storyboard okStoryBoard = new Storyboard();
            // Y offset goes from 537 to 0 with exponential ease-out, so the element starts 537
            // units below its layout position and covers most of the distance early in the 500 ms.
            DoubleAnimationUsingKeyFrames animation = new DoubleAnimationUsingKeyFrames();
            animation.BeginTime = new TimeSpan(0);
            EasingDoubleKeyFrame tKeyFrameOK = new EasingDoubleKeyFrame();
            tKeyFrameOK.KeyTime = KeyTime.FromTimeSpan(new TimeSpan(0));
            tKeyFrameOK.Value = 537;
            EasingDoubleKeyFrame tKeyFrameCancel = new EasingDoubleKeyFrame();
            tKeyFrameCancel.KeyTime = KeyTime.FromTimeSpan(duration);
            tKeyFrameCancel.Value = 0;
            tKeyFrameCancel.EasingFunction = new ExponentialEase { EasingMode = EasingMode.EaseOut };
            animation.KeyFrames.Add(tKeyFrameOK);
            animation.KeyFrames.Add(tKeyFrameCancel);
            Storyboard.SetTarget(animation, element);
            Storyboard.SetTargetProperty(animation, new PropertyPath("(UIElement.RenderTransform).(TransformGroup.Children)[3].(TranslateTransform.Y)"));

            // Width scale runs from 0.1 to 1 with the same ease.
            DoubleAnimationUsingKeyFrames doubleAnimation = new DoubleAnimationUsingKeyFrames();
            doubleAnimation.BeginTime = new TimeSpan(0);
            EasingDoubleKeyFrame dKeyFrameOK = new EasingDoubleKeyFrame();
            dKeyFrameOK.KeyTime = KeyTime.FromTimeSpan(new TimeSpan(0));
            dKeyFrameOK.Value = 0.1;
            EasingDoubleKeyFrame dKeyFrameCancel = new EasingDoubleKeyFrame();
            dKeyFrameCancel.KeyTime = KeyTime.FromTimeSpan(duration);
            dKeyFrameCancel.Value = 1;
            dKeyFrameCancel.EasingFunction = new ExponentialEase { EasingMode = EasingMode.EaseOut };
            doubleAnimation.KeyFrames.Add(dKeyFrameOK);
            doubleAnimation.KeyFrames.Add(dKeyFrameCancel);
            Storyboard.SetTarget(doubleAnimation, element);
            Storyboard.SetTargetProperty(doubleAnimation, new PropertyPath("(UIElement.RenderTransform).(TransformGroup.Children)[0].(ScaleTransform.ScaleX)"));

            // Height scale starts smaller, at 0.05, so the element opens a little more vertically
            // than horizontally.
            DoubleAnimationUsingKeyFrames doubleAnimation1 = new DoubleAnimationUsingKeyFrames();
            doubleAnimation1.BeginTime = new TimeSpan(0);
            EasingDoubleKeyFrame dKeyFrameOK1 = new EasingDoubleKeyFrame();
            dKeyFrameOK1.KeyTime = KeyTime.FromTimeSpan(new TimeSpan(0));
            dKeyFrameOK1.Value = 0.05;
            EasingDoubleKeyFrame dKeyFrameCancel1 = new EasingDoubleKeyFrame();
            dKeyFrameCancel1.KeyTime = KeyTime.FromTimeSpan(duration);
            dKeyFrameCancel1.Value = 1;
            dKeyFrameCancel1.EasingFunction = new ExponentialEase { EasingMode = EasingMode.EaseOut };
            doubleAnimation1.KeyFrames.Add(dKeyFrameOK1);
            doubleAnimation1.KeyFrames.Add(dKeyFrameCancel1);
            Storyboard.SetTarget(doubleAnimation1, element);
            Storyboard.SetTargetProperty(doubleAnimation1, new PropertyPath("(UIElement.RenderTransform).(TransformGroup.Children)[0].(ScaleTransform.ScaleY)"));

            // Opacity rises from fully transparent to opaque over the same span.
            DoubleAnimationUsingKeyFrames opacityAnimation = new DoubleAnimationUsingKeyFrames();
            opacityAnimation.BeginTime = new TimeSpan(0);
            EasingDoubleKeyFrame oKeyFrameOK = new EasingDoubleKeyFrame();
            oKeyFrameOK.KeyTime = KeyTime.FromTimeSpan(new TimeSpan(0));
            oKeyFrameOK.Value = 0;
            EasingDoubleKeyFrame oKeyFrameCancel = new EasingDoubleKeyFrame();
            oKeyFrameCancel.KeyTime = KeyTime.FromTimeSpan(duration);
            oKeyFrameCancel.Value = 1;
            oKeyFrameCancel.EasingFunction = new ExponentialEase { EasingMode = EasingMode.EaseOut };
            opacityAnimation.KeyFrames.Add(oKeyFrameOK);
            opacityAnimation.KeyFrames.Add(oKeyFrameCancel);
            Storyboard.SetTarget(opacityAnimation, element);
            Storyboard.SetTargetProperty(opacityAnimation, new PropertyPath("(UIElement.Opacity)"));

            // All four animations start at time zero and end at 500 ms, so they run together.
            okStoryBoard.Children.Add(animation);
            okStoryBoard.Children.Add(doubleAnimation);
            okStoryBoard.Children.Add(doubleAnimation1);
            okStoryBoard.Children.Add(opacityAnimation);
            return okStoryBoard;
        }

        /// <summary> 
        /// 在可视化树中查找子对象。 
        /// </summary> 
        /// <typeparam name="T"></typeparam> 
        /// <param name="obj">在其中搜索子对象的父可视化对象。</param> 
        /// <returns>匹配的对象（如果找到）)；否则为 null。</returns> 
        private T FindVisualChild<T>(DependencyObject obj) where T : DependencyObject
        {
            // Pre-order depth-first search: each child is tested before its own descendants, so a
            // match under an earlier child wins over a later sibling. It returns null when nothing
            // matches, including when obj has no children.
            for (int i = 0, count = VisualTreeHelper.GetChildrenCount(obj); i < count; i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(obj, i);
                if (child != null && child is T) return (T)child;
                // The recursion descends before moving on to the next sibling.
                T childOfChild = FindVisualChild<T>(child);
                if (childOfChild != null) return childOfChild;
            }
            return null;
        }


    }
}
