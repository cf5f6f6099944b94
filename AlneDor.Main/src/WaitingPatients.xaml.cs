/*
 * A toggle button for waiting patients that turns a left mouse button release on its stack panel
 * into the bubbling SelectChanged routed event. Ancestor elements can then react without holding a
 * direct reference to this control.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;

namespace AlneDor.Main
{
    public partial class WaitingPatients : System.Windows.Controls.Primitives.ToggleButton
    {
        /// <summary>
        /// 切换选择病人
        /// </summary>
        public static readonly RoutedEvent SelectChangedEvent =
                           EventManager.RegisterRoutedEvent("SelectChanged", RoutingStrategy.Bubble, typeof(RoutedEventHandler)
                          , typeof(WaitingPatients));

        public WaitingPatients()
        {

            //首页的未候诊病人


            InitializeComponent();


        }

        /// <summary>
        /// The original sender and mouse arguments are not passed on; the raised event carries only
        /// this control as its source.
        /// </summary>
        private void stackpanel_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            OnSelectChangedHandle(sender, e);
        }
        protected void RaiseAddRoutedEvent(RoutedEvent routedEvent)
        {
            RoutedEventArgs args = new RoutedEventArgs(routedEvent);
            RaiseEvent(args);
        }
        /// <summary>
        /// 选择改变事件
        /// </summary>
        public event RoutedEventHandler SelectChanged
        {
            add { AddHandler(SelectChangedEvent, value); }
            remove { RemoveHandler(SelectChangedEvent, value); }
        }

        /// <summary>
        /// 触发选择改变事件
        /// </summary>
        private void OnSelectChangedHandle(object sender, RoutedEventArgs e)
        {
            // Because the event bubbles, handlers attached through SelectChanged, or through
            // AddHandler on any ancestor, receive it.
            this.RaiseAddRoutedEvent(WaitingPatients.SelectChangedEvent);
        }
    }
}
