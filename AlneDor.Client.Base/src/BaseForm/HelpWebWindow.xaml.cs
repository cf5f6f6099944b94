/*
 * A help window hosts a WPF WebBrowser that navigates whenever the UriFromString dependency
 * property changes, so callers set that property rather than driving the browser directly. Once
 * the window has loaded, a Navigating handler turns on silent mode in the browser's underlying COM
 * object before each navigation, which keeps script error dialogs from appearing. The custom title
 * bar buttons close, minimize or toggle the window between maximized and normal, a left mouse
 * press drags it, and each state change swaps the geometry of the maximize button's icon.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using AxEHREDITORLib;
using System.Reflection;
using System.Windows.Interop;


namespace AlneDor.Client.Base.BaseForm
{
    /// <summary>
    /// HelpWebWindow.xaml 的交互逻辑
    /// </summary>
    public partial class HelpWebWindow : Window
    {
        public HelpWebWindow()
        {
            //上
            this.Top = 3;
            // The window opens three device-independent units from the top-left corner of the
            // screen.
            this.Left = 3;
            InitializeComponent();
            this.Loaded += new RoutedEventHandler(HelpWebWindow_Loaded);
            // Set after InitializeComponent so it overrides any height from the XAML, making the
            // window as tall as the work area, which excludes the taskbar.
            this.Height = System.Windows.SystemParameters.WorkArea.Height;
        }


        void HelpWebWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // Passing true turns silent mode on; the handler attached here acts on every later
            // navigation, not just the first.
            SuppressScriptErrors(webBrowser, true);
        }

        /// <summary>
        /// 网页脚本错误处理
        /// </summary>
        /// <param name="webBrowser"></param>
        private void SuppressScriptErrors(WebBrowser webBrowser, bool hide)
        {
            webBrowser.Navigating += (s, e) =>
            {
                //fix for IE 'ENABLE JAVASCRIPT DEBUGGING' or 'DISABLE JAVASCRIPT DEBUGGING' 
                FieldInfo fiComWebBrowser = typeof(WebBrowser).GetField("_axIWebBrowser2", BindingFlags.Instance | BindingFlags.NonPublic);
                // The non-public field that holds the browser's ActiveX interface is read by
                // reflection; if the field is missing or not yet set, the navigation goes ahead
                // without changing silent mode.
                if (fiComWebBrowser == null) return;
                object objComWebBrowser = fiComWebBrowser.GetValue(webBrowser);
                if (objComWebBrowser == null) return;
                // Setting Silent on the COM object through late binding suppresses script error
                // dialogs for the page being loaded.
                objComWebBrowser.GetType().InvokeMember("Silent", BindingFlags.SetProperty, null, objComWebBrowser, new object[] { hide });
            };
        }


        #region 依赖属性

        public static readonly DependencyProperty UriFromStringProperty = DependencyProperty.Register("UriFromString", typeof(string), typeof(HelpWebWindow), new FrameworkPropertyMetadata(OnUriFromStringChanged));

        public string UriFromString
        {
            get { return (string)GetValue(UriFromStringProperty); }
            set { SetValue(UriFromStringProperty, value); }
        }

        private static void OnUriFromStringChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            HelpWebWindow control = (HelpWebWindow)d;
            string oldValue = (string)e.OldValue;
            string newValue = (string)e.NewValue;
            control.OnUriFromStringChanged(oldValue, newValue);
        }

        protected virtual void OnUriFromStringChanged(string oldValue, string newValue)
        {
            if (oldValue != newValue)
            {
                try
                {
                    // An address that Navigate rejects throws, and the exception is discarded, so
                    // the browser just stays on its current page.
                    webBrowser.Navigate(newValue);
                }
                catch (Exception)
                {
                }

            }
        }

        #endregion

        #region 窗元右上角按钮单击事件

        private void WindowClose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void WindowMini_Click(object sender, RoutedEventArgs e)
        {
            this.WindowState = WindowState.Minimized;
        }

        private void WindowMaxOrNormal_Click(object sender, RoutedEventArgs e)
        {
            // Only the maximized and normal states toggle; a minimized window is left as it is.
            if (this.WindowState == WindowState.Maximized)
            {
                this.WindowState = WindowState.Normal;
            }
            else if(this.WindowState == WindowState.Normal)
            {
                this.WindowState = WindowState.Maximized;
            }
        }

        private void Window_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove throws unless the left button is down, which is why the button state is
            // checked first.
            if ( sender is Window && e.LeftButton == MouseButtonState.Pressed)
            {
                this.DragMove();
            }
        }

        #endregion


        #region 窗体状态更改
        /// <summary>
        /// 窗体状态更改
        /// </summary>
        private void Window_StateChanged(object sender, EventArgs e)
        {
            // Each state gets its own icon path; minimizing keeps whichever icon was last set.
            if (this.WindowState == WindowState.Maximized)
            {
                PathMaxOrNormal.Data = System.Windows.Media.Geometry.Parse("F1M306.166,417.9937L302.332,417.9937L302.332,412.8717L295.5,412.8717L295.5,410.7067L306.166,410.7067z M299.332,423.3057L288.666,423.3057L288.666,415.2597L299.332,415.2597z M309.166,408.3197L292.5,408.3197L292.5,412.8717L285.666,412.8717L285.666,425.6927L302.332,425.6927L302.332,420.3807L309.166,420.3807z");
            }
            else if (this.WindowState == WindowState.Normal)
            {
                PathMaxOrNormal.Data = System.Windows.Media.Geometry.Parse("F1M451.5,292.72L465.5,292.72L465.5,304.22L451.5,304.22z M467,287.22L450,287.22C449.172,287.22,448.5,287.891,448.5,288.72L448.5,305.72C448.5,306.548,449.172,307.22,450,307.22L467,307.22C467.828,307.22,468.5,306.548,468.5,305.72L468.5,288.72C468.5,287.891,467.828,287.22,467,287.22");

            }

        }
        #endregion

}
}
