/*
 * Turns a click on the btnPatInfo button into a bubbling OpenClick routed event raised by this
 * control, so parent elements can react to a patient-info request without knowing about the
 * button. The constructor wires the button's Click to a private handler, which raises
 * OpenClickEvent; the OpenClick CLR event only adds or removes handlers on that routed event.
 */
using System.Windows;
using System.Windows.Controls;


namespace AlneDor.Client.Base.BaseControl
{
    /// <summary>基础信息控件</summary>
    public partial class OuPatientControl : UserControl
    {
        #region 公开事件（Open）

        /// <summary>手动加载患者信息事件</summary>
        public static readonly RoutedEvent OpenClickEvent = EventManager.RegisterRoutedEvent("OpenClick", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(OuPatientControl));

        #endregion

        #region 构造

        public OuPatientControl()
        {
            // InitializeComponent must run before the subscription below, since it creates
            // btnPatInfo from the XAML.
            this.InitializeComponent();
            //监听事件
            this.btnPatInfo.Click += OnOpenClickHandle;
        }

        #endregion

        #region 方法

        #region 内部方法

        /// <summary>触发事件的内容</summary>
        /// <param name="routedEvent"></param>
        protected void RaiseAddRoutedEvent(RoutedEvent routedEvent)
        {
            // No Source is set here, so RaiseEvent uses this control as the source and listeners
            // see the control rather than the button.
            RoutedEventArgs newEventArgs = new RoutedEventArgs(routedEvent);

            this.RaiseEvent(newEventArgs);
        }

        #endregion

        #endregion

        #region 消息事件

        #region 手动加载患者信息

        /// <summary>手动加载患者信息事件</summary>
        public event RoutedEventHandler OpenClick
        {
            add
            {
                this.AddHandler(OpenClickEvent, value);
            }
            remove
            {
                this.RemoveHandler(OpenClickEvent, value);
            }
        }

        /// <summary>
        /// 手动加载患者信息事件响应
        /// </summary>
        /// <param name="sender">事件发生者</param>
        /// <param name="e">事件状态</param>
        private void OnOpenClickHandle(object sender, RoutedEventArgs e)
        {
            // The button's own Click is not handled here, so it still bubbles alongside this
            // separate OpenClick event.
            RaiseAddRoutedEvent(OpenClickEvent);
        }

        #endregion

        #endregion
    }
}
