/*
 * Shows a web page in a WPF WebBrowser and hides its script error dialogs by setting Silent on the
 * underlying browser object through reflection.
 */
using System;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace AlneDor.Client.Treatment
{
    /// <summary>
    /// FrmWebShow.xaml 的交互逻辑
    /// </summary>
    public partial class FrmWebShow : Window
    {
        public FrmWebShow(string info)
        {
            InitializeComponent();
            // info must be an absolute URI string; the Uri constructor throws on a relative or
            // malformed one.
            webBro.Navigate(new Uri(info));
            SuppressScriptErrors(webBro, true);
        }

        private void BtnBack_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
        private void FrmAssist_OnMouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
                this.DragMove();
        }

        public void SuppressScriptErrors(WebBrowser wb, bool Hide)
        {
            // Reads WPF's private field that holds the ActiveX browser; if the field is missing or
            // not yet created, the method returns without effect.
            FieldInfo fi = typeof(WebBrowser).GetField("_axIWebBrowser2", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
            if (fi == null) return;
            object obj = fi.GetValue(wb);
            if (obj == null) return;
            obj.GetType().InvokeMember("Silent", System.Reflection.BindingFlags.SetProperty, null, obj, new object[] { Hide });
        }

        private void webBro_Navigated(object sender, System.Windows.Navigation.NavigationEventArgs e)
        {
            // Applied again after every navigation, so Silent takes effect once the browser object
            // exists even if the constructor's call found null.
            SuppressScriptErrors(webBro, true);
        }
    }
}
