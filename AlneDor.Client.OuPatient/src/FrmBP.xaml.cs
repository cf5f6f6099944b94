/*
 * A window that hosts a WinForms WebBrowser and sends the configured credential with requests to
 * the first page's site. The constructor stores the token as a WinINet cookie and navigates with
 * it as a UTF-16 POST body and an Authorization header. Each later navigation is cancelled by the
 * Navigating handler and, if it stays on the first page's scheme, host and port, is repeated with
 * the same cookie, body and header. The handler is detached during that repeat and attached again
 * when a document completes, so the repeat itself is not intercepted. Navigations to other sites
 * go through unchanged.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using System.Runtime.InteropServices;
using AlneDor.Client.Base;
using AlneDor.WebInterface;

namespace AlneDor.Client.OuPatient
{
    public partial class FrmBP : Window
    {
        /// <summary>
        /// WinINet's InternetSetCookie stores a cookie for the given URL in the store that the
        /// WinForms WebBrowser control uses, so the page's requests carry it.
        /// </summary>
        [DllImport("wininet.dll", SetLastError = true, CharSet = CharSet.Auto)]
        public extern static bool InternetSetCookie(string lpszUrlName, string lbszCookieName, string lpszCookieData);

        private string _currentUrl = "";
        /// <summary>
        /// The site's credential "name:value" (App.config BpWebToken): the POST body and
        /// Authorization header, and split at the colon into the cookie name and value.
        /// </summary>
        private static readonly string BpWebToken = AlneDor.Config.Common.Utils.ReadLocalRegitFile("BpWebToken");
        /// <summary>
        /// Set once from the first address. It stays null when that address is not absolute, and
        /// then IsSameSite is false for every later navigation, so all of them go through without
        /// the credential.
        /// </summary>
        private Uri _siteUri;
        private System.Windows.Forms.WebBrowser _webBrowser1 = new System.Windows.Forms.WebBrowser();
        public FrmBP(object obj)
        {
            InitializeComponent();

            //define a host for wpf winform

            System.Windows.Forms.Integration.WindowsFormsHost host = new System.Windows.Forms.Integration.WindowsFormsHost();

            host.Child = _webBrowser1;

            //add the host to the wpf grid

            this.grid1.Children.Add(host);

            System.Text.UnicodeEncoding ue = new UnicodeEncoding();

            string http_10_authorization = BpWebToken;
            // UnicodeEncoding writes UTF-16 little-endian at two bytes per character, so a
            // five-character token gives a ten-byte body.
            byte[] post1Bytes = ue.GetBytes(http_10_authorization);
            // An absolute address keeps the escapes it already has, so a query value the caller
            // escaped (a keyword holding & or #) stays one value; other text is escaped here.
            Uri given;
            string url = Uri.TryCreate(obj.ToString(), UriKind.Absolute, out given) ? given.AbsoluteUri : System.Uri.EscapeUriString(obj.ToString());
            Uri.TryCreate(url, UriKind.Absolute, out _siteUri);
            // The cookie name is the text before the first colon and its value is the rest; a
            // token with no colon makes IndexOf return -1 and Substring throw.
            InternetSetCookie(url, http_10_authorization.Substring(0, http_10_authorization.IndexOf(':')), http_10_authorization.Substring(http_10_authorization.IndexOf(':') + 1));
            _webBrowser1.Navigate(url, "_self", post1Bytes, "Authorization:" + http_10_authorization);
            _currentUrl = url;
            _webBrowser1.Navigating += _webBrowser1_Navigating;
            _webBrowser1.DocumentCompleted += _webBrowser1_DocumentCompleted;
            WindowStartupLocation = WindowStartupLocation.CenterScreen;
        }

        void _webBrowser1_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            if (!e.Url.AbsoluteUri.Contains("javascript:void"))
            {
                // Removing before adding keeps exactly one subscription, whether the handler is
                // still attached or was detached by the Navigating handler; a javascript:void page
                // leaves the subscription as it is.
                _webBrowser1.Navigating -= _webBrowser1_Navigating;
                _webBrowser1.Navigating += _webBrowser1_Navigating;
            }
            // The document's encoding is forced to gb2312 after every completed page.
            _webBrowser1.Document.Encoding = "gb2312"; 
        }

        void _webBrowser1_Navigating(object sender, WebBrowserNavigatingEventArgs e)
        {
            // Every navigation starts cancelled; only cross-site targets are let through below,
            // and javascript:void targets stay cancelled.
            e.Cancel = true;
            System.Text.UnicodeEncoding ue = new UnicodeEncoding();

            string http_10_authorization = BpWebToken;
            byte[] post1Bytes = ue.GetBytes(http_10_authorization);
            _currentUrl = e.Url.AbsoluteUri;
            if (!e.Url.AbsoluteUri.Contains("javascript:void"))
            {
                // A target with another scheme, host or port loads as is, without the cookie, body
                // or header.
                if (!IsSameSite(e.Url))
                {
                    e.Cancel = false;
                    return;
                }
                // Detaching before Navigate keeps the repeated navigation from being cancelled and
                // repeated again by this handler; DocumentCompleted attaches it again.
                _webBrowser1.Navigating -= _webBrowser1_Navigating;
                string url = e.Url.AbsoluteUri;
                InternetSetCookie(url, http_10_authorization.Substring(0, http_10_authorization.IndexOf(':')), http_10_authorization.Substring(http_10_authorization.IndexOf(':') + 1));
                _webBrowser1.Navigate(url, "_self", post1Bytes, "Authorization:" + http_10_authorization);
                _webBrowser1.Navigating -= _webBrowser1_Navigating;
                // Script error dialogs are turned off from the first repeated navigation on.
                _webBrowser1.ScriptErrorsSuppressed = true;
                _webBrowser1.Document.Encoding = "gb2312";
            }
        }

        private bool IsSameSite(Uri target)
        {
            // Compares scheme, host and port without regard to case, so two pages of one site that
            // differ only in path or query match, while a different scheme or port does not.
            return _siteUri != null && target != null && target.IsAbsoluteUri
                && Uri.Compare(_siteUri, target, UriComponents.SchemeAndServer, UriFormat.Unescaped, StringComparison.OrdinalIgnoreCase) == 0;
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void Window_MouseDown(object sender, MouseButtonEventArgs e)
        {

            if (sender is Window)
            {
                // Begin dragging the window 
                if (e.LeftButton == MouseButtonState.Pressed)
                {
                    this.DragMove();
                }
            }
        }

        /// <summary>
        /// Attaches a handler that, on each navigation of a WPF WebBrowser, reads its non-public
        /// _axIWebBrowser2 field and sets the COM object's Silent property to hide; if the field or
        /// its value is missing, nothing is set.
        /// </summary>
        private void SuppressScriptErrors(System.Windows.Controls.WebBrowser webBrowser, bool hide)
        {
            webBrowser.Navigating+=
                delegate(object s, System.Windows.Navigation.NavigatingCancelEventArgs e)
                {
                    var fiComWebBrowser = typeof(System.Windows.Controls.WebBrowser).GetField("_axIWebBrowser2", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
                    if (fiComWebBrowser == null)
                        return;

                    object objComWebBrowser = fiComWebBrowser.GetValue(webBrowser);
                    if (objComWebBrowser == null)
                        return;

                    objComWebBrowser.GetType().InvokeMember("Silent", System.Reflection.BindingFlags.SetProperty, null, objComWebBrowser, new object[] { hide });
                };
        }

    }
}
