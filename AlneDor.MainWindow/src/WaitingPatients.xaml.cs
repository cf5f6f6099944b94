/*
 * A toggle button for waiting patients whose checked state lives in one static flag shared by
 * every instance. Checking or unchecking writes the flag, each new instance copies it when loaded,
 * and filtering any item checks the control. Releasing the left mouse button on its panel raises a
 * bubbling SelectChanged event for ancestor elements to handle.
 */
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Data;
using System.Windows.Controls.Primitives;

namespace AlneDor.MainWindow
{
    public partial class WaitingPatients : ToggleButton
    {
        /// <summary>
        /// Starts false and is shared by all instances, so a toggle on one control carries over to
        /// controls loaded later.
        /// </summary>
        private static bool? globalChecked = false;
        protected override void OnChecked(RoutedEventArgs e)
        {
            base.OnChecked(e);
            globalChecked = true;
        }
        protected override void OnUnchecked(RoutedEventArgs e)
        {
            base.OnUnchecked(e);
            globalChecked = false;
        }
        /// <summary>
        /// 单击待就诊患者
        /// </summary>
        private void stackpanel_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            OnSelectChangedHandle(sender, e);
        }

        #region 路由信息

        /// <summary>
        /// 路由事件--项已选定
        /// </summary>
        public static readonly RoutedEvent SelectChangedEvent =
                EventManager.RegisterRoutedEvent("SelectChanged", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(WaitingPatients));
        /// <summary>
        /// 触发路由事件
        /// </summary>
        protected void RaiseAddRoutedEvent(RoutedEvent routedEvent)
        {
            RoutedEventArgs args = new RoutedEventArgs(routedEvent);
            RaiseEvent(args);
        }

        /// <summary>
        /// 项已选定事件
        /// </summary>
        public event RoutedEventHandler SelectChanged
        {
            add
            {
                AddHandler(SelectChangedEvent, value);
            }
            remove
            {
                RemoveHandler(SelectChangedEvent, value);
            }
        }

        #endregion
        private void OnSelectChangedHandle(object sender, RoutedEventArgs e)
        {
            RaiseAddRoutedEvent(WaitingPatients.SelectChangedEvent);
        }
        public WaitingPatients()
        {
            InitializeComponent();
            // Applied on Loaded, so the control takes the flag's value at the moment it enters the
            // visual tree rather than when it is constructed.
            this.Loaded += (s, e) =>
            {
                this.IsChecked = globalChecked;
            };
        }
        private void CollectionViewSource_Filter(object sender, FilterEventArgs e)
        {
            // The filter runs once per item, so the first item checks the control and later items
            // find true and do nothing. Setting IsChecked calls OnChecked, which writes true
            // again.
            if (globalChecked == false)
            {
                globalChecked = true;
                this.IsChecked = globalChecked;
            }
        }
    }
}
