/*
 * Hosts the screen for opening treatment orders on a FrmTreatmentViewModelNew, which it creates,
 * makes the DataContext and reaches through the vm field. Most handlers feed that view model, and
 * tree double-clicks and checked items from the guide dialog both end in
 * DataGridDoubleClickCommand. Going back checks for unsaved changes, releases the view model, then
 * removes the control from its parent panel. The first time tab 5 is selected, a WinForms
 * WebBrowser is hosted and opens the configured medical site with a cookie and an Authorization
 * header built from the site token. Its Navigating handler cancels same-site navigations and
 * reissues them with the same credential, unsubscribing itself first, and DocumentCompleted
 * subscribes it again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using AlneDor.Client.Base;
using AlneDor.ViewModel.OuPatient;
using AlneDor.Model;
using AlneDor.WebInterface;
using AlneDor.Config.Common;
using AlneDor.Config;
using AlneDor.Config.Service;
using System.Data;
using AlneDor.Model.Custom;
using System.Reflection;
using System.Printing;
using Microsoft.Reporting.WinForms;
using Microsoft.Win32;
using System.Runtime.InteropServices;
using AlneDor.Client.FrontDesk;
using AlneDor.Client.Treatment;

namespace AlneDor.Client.OuPatient
{
    /// <summary>
    /// 开立诊疗医嘱
    /// </summary>
    public partial class FrmNewTreatment : UserControl
    {
        /// <summary>
        /// Writes a cookie into the WinINet cookie store, which the WinForms WebBrowser uses for
        /// its requests, so a cookie set here for a URL goes with the browser's requests to that
        /// URL.
        /// </summary>
        [DllImport("wininet.dll", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern bool InternetSetCookie(string lpszUrlName, string lbszCookieName, string lpszCookieData);
        /// <summary>
        /// One browser instance serves the control's whole lifetime; it is placed into a host the
        /// first time tab 5 is selected.
        /// </summary>
        private System.Windows.Forms.WebBrowser _webBrowser1 = new System.Windows.Forms.WebBrowser();
        /// <summary>
        /// Last URL sent to or intercepted from the browser: the site URL on first load, then the
        /// URL of each navigation the Navigating handler catches.
        /// </summary>
        string _currentUrl = "";
        /// <summary>
        /// Read once when the type is first used and shared by every instance; it is both the first
        /// page loaded and the origin that IsMedicalSite compares against.
        /// </summary>
        private static readonly string MedicalSiteUrl = Utils.ReadLocalRegitFile("MedicalSiteUrl");
        /// <summary>
        /// The medical site's credential "name:value" (App.config MedicalSiteToken): the POST body
        /// and Authorization header, and split at the colon into the cookie name and value.
        /// </summary>
        private static readonly string MedicalSiteToken = Utils.ReadLocalRegitFile("MedicalSiteToken");
        /// <summary>
        /// Shared by every handler here; the constructor creates it and sets it as DataContext, so
        /// bindings and code-behind act on the same object.
        /// </summary>
        FrmTreatmentViewModelNew vm;

        public FrmNewTreatment()
        {
            InitializeComponent();

            // The view model must exist before ItemsGenre is set on it; this screen uses genre 5,
            // while FrmTreatment sets 1 on the same view model type.
            this.DataContext = vm= new FrmTreatmentViewModelNew(1);

            vm.ItemsGenre = 5;
        }

        /// <summary>
        /// 返回
        /// </summary>
        private void BtnBack_Click(object sender, RoutedEventArgs e)
        {
            //判断基本信息有没有修改
            if (this.vm.IsAllInfoChange())
            {
                var result = AlneDor.Client.Base.FrmMessageBox.ShowDialog("修改的信息未保存，是否退出", "提示");
                // A false answer keeps the user on the screen; a true or a null result falls
                // through and the screen closes.
                if (result != null && !((bool)result))
                {
                    return;
                }
            }
            // When the parent is not a Panel, nothing is released or removed and the click has no
            // effect.
            if (this.Parent is Panel)
            {
                // As on 诊室 and 门诊治疗, the view model lets go of its messages and the patient lock.
                this.vm.UserControlUnLoadedExecute();
                (this.Parent as Panel).Children.Remove(this);
            }
        }

        /// <summary>
        /// 切换诊疗项目类型
        /// </summary>
        private void tcGenre_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }

        /// <summary>
        /// 切换诊疗结果类型
        /// </summary>
        private void regResult_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }

        /// <summary>
        /// 双击树节点，显示套餐
        /// </summary>
        private void tvCombo_PreviewMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (this.DataContext is AlneDor.ViewModel.OuPatient.FrmTreatmentViewModelNew)
            {
                var treeView = sender as TreeView;

                if (treeView.SelectedValue != null)
                {
                    // NodeLv is read by reflection, so any tree item type with that property
                    // works; a value of 1 is skipped and every other level is passed to the view
                    // model.
                    var node = treeView.SelectedValue.GetType().GetProperty("NodeLv").GetValue(treeView.SelectedValue, null);

                    //根节点
                    if (node.ToString().Trim() != "1")
                    {
                        // Marking the preview event handled means handlers of the matching
                        // MouseDoubleClick see this double-click as already handled.
                        e.Handled = true;
                        var vmObj = this.DataContext as AlneDor.ViewModel.OuPatient.FrmTreatmentViewModelNew;
                        vmObj.DataGridDoubleClickCommand.Execute(treeView.SelectedValue);
                    }
                }
            }
        }

        private void miOrthodontic_Click(object sender, RoutedEventArgs e)
        {
            // Opens the template dialog modally at this control's current size, centred on screen;
            // miPlant_Click and miphysical_Click do the same with 1 and 3 in place of 2.
            FrmEmrTemplate frm = new FrmEmrTemplate(2, vm.CurrentPatient);
            frm.Width = this.ActualWidth;
            frm.Height = this.ActualHeight;
            frm.ShowInTaskbar = false;
            frm.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;
            frm.ShowDialog();
        }

        /// <summary>
        /// 重置过敏史过滤条件
        /// </summary>
        void uControl_Loaded(object sender, RoutedEventArgs e)
        {
            // The filter uses a positional parameter, so the UseType value comes only from
            // WhereArgs; both are set together to restrict MscSensitive to entries whose UseType
            // is 过敏史.
            this.MscSensitive.Where = "UseType = @0";
            this.MscSensitive.WhereArgs = new object[] { "过敏史" };
        }

        private void zhenduan_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Blank lines are dropped, so text made only of line breaks counts as empty; any real
            // line means a numbered diagnosis is already started and the click changes nothing.
            string[] strArr =zhenduan.Text.Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);

            if (strArr.Count() > 0)
            {
                return;
            }
            // The line count is 0 whenever this is reached, so the text becomes 1、 in both the
            // view model and the box.
            vm.CurrentAdEmr.Diagnosis = (strArr.Count() + 1).ToString()+"、";
            zhenduan.Text = vm.CurrentAdEmr.Diagnosis;
        }

        /// <summary>
        /// 去掉文本框中的分号
        /// </summary>
        private void TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            TextBox textBox = sender as TextBox;
            System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex(@";");

            string s = textBox.Text.Trim();
            StringBuilder strBuilder = new StringBuilder();
            // Only text with a semicolon is rewritten, and then from its trimmed form: ' a;b '
            // becomes 'ab', while text without a semicolon keeps its spaces.
            if (regex.IsMatch(s))
            {
                for (int i = 0; i < s.Length; i++)
                {
                    if (!regex.IsMatch(s[i].ToString()))
                        strBuilder.Append(s[i].ToString());
                }
                // Setting Text raises TextChanged again, but the new text has no semicolon, so the
                // second pass changes nothing; the caret is moved to the end instead of staying at
                // the start.
                textBox.Text = strBuilder.ToString();
                textBox.SelectionStart = textBox.Text.Length;
            }
        }

        private void miPlant_Click(object sender, RoutedEventArgs e)
        {
            FrmEmrTemplate frm = new FrmEmrTemplate(1, vm.CurrentPatient);
            frm.Width = this.ActualWidth;
            frm.Height = this.ActualHeight;
            frm.ShowInTaskbar = false;
            frm.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;
            frm.ShowDialog();
        }

        private void miphysical_Click(object sender, RoutedEventArgs e)
        {
            FrmEmrTemplate frm = new FrmEmrTemplate(3, vm.CurrentPatient);
            frm.Width = this.ActualWidth;
            frm.Height = this.ActualHeight;
            frm.ShowInTaskbar = false;
            frm.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;
            frm.ShowDialog();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            BsItem _listItem = null;
            // The item comes from the clicked button's DataContext, so each row's button shows the
            // BsChangTjitem names of its own BsItem.
            if ((sender as System.Windows.Controls.Button).DataContext is BsItem) { _listItem = (sender as System.Windows.Controls.Button).DataContext as BsItem; }
            string strinfo = "";
            foreach (var item in _listItem.BsChangTjitem)
            {
                strinfo = strinfo + item.Name + ", ";
            }
            if (strinfo.Trim() != "")
            {
                // Each name is followed by ', ', so the last two characters are cut: names A and B
                // give 'A, B, ' and then 'A, B'. An empty list leaves the text empty and nothing
                // is shown.
                strinfo = strinfo.Substring(0, strinfo.Length - 2);
                MessageBox.Show(strinfo, "详细信息");
                System.Windows.Window pr_frm;
                // After the message box is closed, the window looked up as FrmShowDetail is shown
                // modelessly with the same list as its DataContext.
                pr_frm = RoleModuleTreeHelper.SelectWindow("FrmShowDetail");
                pr_frm.DataContext = _listItem.BsChangTjitem;
                pr_frm.Show();
            }
        }

        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            FrmNewEditBooking BookManger = new FrmNewEditBooking(true);
            BookManger.ShowDialog();
        }

        private void CreateNew_Click(object sender, RoutedEventArgs e)
        {
            Newarchives otfirst = new Newarchives(false);
            if (this.Parent is Panel)
            {
                // This control is not removed; the new archive control is added to the same panel
                // and the view model's IsVisibility is set to Collapsed.
                vm.IsVisibility = System.Windows.Visibility.Collapsed;
                (this.Parent as Panel).Children.Add(otfirst);
            }
        }

        private void tabControl_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Tab 2 hides xrec and xrec2, and nothing here shows them again when another tab is
            // chosen.
            if (tabControl.SelectedIndex == 2)
            {
                xrec.Visibility = Visibility.Collapsed;
                xrec2.Visibility = Visibility.Collapsed;
            }
            if (tabControl.SelectedIndex == 5 && _webBrowser1.Parent == null)
            {



                // Only the first selection of tab 5, while the browser has no parent yet, adds a
                // host to grid1 and subscribes the handlers.
                System.Windows.Forms.Integration.WindowsFormsHost host = new System.Windows.Forms.Integration.WindowsFormsHost();
                host.Child = _webBrowser1;
                grid1.Children.Add(host);

                // The token is encoded as UTF-16 and these bytes are sent as the request body,
                // which makes the navigation a POST.
                UnicodeEncoding encoding = new UnicodeEncoding();
                string ls_token = MedicalSiteToken;
                //编码Token
                Byte[] byteToken = encoding.GetBytes(ls_token);

                string cookieString = MedicalSiteUrl;

                // The cookie is set before navigating so the first request already carries it. The
                // token is split at its first colon: 'sid:abc' gives cookie name 'sid' and value
                // 'abc', and a token without a colon makes Substring throw.
                InternetSetCookie(cookieString, ls_token.Substring(0, ls_token.IndexOf(':')), ls_token.Substring(ls_token.IndexOf(':') + 1));
                _webBrowser1.Navigate(cookieString, "_self", byteToken, "Authorization:" + ls_token);
                _currentUrl = cookieString;


                _webBrowser1.Navigating += new System.Windows.Forms.WebBrowserNavigatingEventHandler(_webBrowser1_Navigating);
                this._webBrowser1.DocumentCompleted += new System.Windows.Forms.WebBrowserDocumentCompletedEventHandler(this._webBrowser1_DocumentCompleted);
            }

        }

        void _webBrowser1_DocumentCompleted(object sender, System.Windows.Forms.WebBrowserDocumentCompletedEventArgs e)
        {
            // Navigating is subscribed again after every completed page; removing it first keeps
            // at most one handler.
            if (!e.Url.AbsoluteUri.Contains("javascript:viod"))
            {
                _webBrowser1.Navigating -= new System.Windows.Forms.WebBrowserNavigatingEventHandler(_webBrowser1_Navigating);
                _webBrowser1.Navigating += new System.Windows.Forms.WebBrowserNavigatingEventHandler(_webBrowser1_Navigating);

            }
            // Every completed document, including the javascript:viod cases and each frame, has
            // its encoding set to gb2312.
            _webBrowser1.Document.Encoding = "gb2312";
        }

        private static bool IsMedicalSite(Uri url)
        {
            // Compares only scheme, host and port, ignoring case, so any path or query on the
            // configured site matches; a null URL never matches.
            return url != null && Uri.Compare(url, new Uri(MedicalSiteUrl), UriComponents.SchemeAndServer,
                UriFormat.Unescaped, StringComparison.OrdinalIgnoreCase) == 0;
        }

        void _webBrowser1_Navigating(object sender, System.Windows.Forms.WebBrowserNavigatingEventArgs e)
        {
            // Other sites navigate untouched; only URLs containing javascript:viod or on the
            // medical site go on to be cancelled below.
            if (!e.Url.AbsoluteUri.Contains("javascript:viod") && !IsMedicalSite(e.Url))
            {
                return;
            }
            // For a javascript:viod URL the cancel is all that happens; a site URL is cancelled so
            // it can be reissued with the credential.
            e.Cancel = true;
            UnicodeEncoding encoding = new UnicodeEncoding();
            string ls_token = MedicalSiteToken;
            //编码Token
            Byte[] byteToken = encoding.GetBytes(ls_token);

            _currentUrl = e.Url.AbsoluteUri;
            string cookieString = e.Url.AbsoluteUri;
            if (!e.Url.AbsoluteUri.Contains("javascript:viod"))
            {
                // The handler is removed before Navigate so the reissued request is not caught and
                // cancelled here again, which would loop; DocumentCompleted attaches it again
                // after the page loads.
                _webBrowser1.Navigating -= new System.Windows.Forms.WebBrowserNavigatingEventHandler(_webBrowser1_Navigating);


                // The URL, already escaped by Uri, is used both as the cookie URL and as the
                // navigation target.
                string Str = e.Url.AbsoluteUri;

                // Same credential as the first load: a cookie for this exact URL, the token bytes
                // as POST body and the token as Authorization header.
                InternetSetCookie(Str, ls_token.Substring(0, ls_token.IndexOf(':')), ls_token.Substring(ls_token.IndexOf(':') + 1));
                _webBrowser1.Navigate(Str, "_self", byteToken, "Authorization:" + ls_token);

                _webBrowser1.Navigating -= new System.Windows.Forms.WebBrowserNavigatingEventHandler(_webBrowser1_Navigating);
                _webBrowser1.ScriptErrorsSuppressed = true;
                _webBrowser1.Document.Encoding = "gb2312";
            }
        
        }

        private void Doctor_Click(object sender, RoutedEventArgs e)
        {
          

            AlneDor.Client.SystemMaintenance.FrmAppeal appeal = new AlneDor.Client.SystemMaintenance.FrmAppeal();
            vm.LayoutDisplayContent = appeal;

        }

        private void Button_Click_2(object sender, RoutedEventArgs e)
        {
          // This local variable shadows the _currentUrl field, so the field is not updated here.
          // The diagnosis text is escaped before it goes into the query.
          string _currentUrl= string.Format(Utils.GetSystemSettingEx("BpWeb") + "/EmrService?mode=search&keyword={0}&depname={1}&doctorid={2}", Uri.EscapeDataString(vm.CurrentAdEmr.Diagnosis ?? ""), "", "");
            FrmBP frm = new FrmBP(_currentUrl);
            frm.ShowDialog();
           
        }

        private void Control_OnMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            var selectListControl = sender as System.Windows.Controls.ListBox;


            if (selectListControl != null)
            {
                // The cast uses as, so no selection or a non-BsDiagnose item reaches FrmGuide as
                // null.
                var selectModel = (selectListControl.SelectedItem as BsDiagnose);

                FrmGuide win = new FrmGuide(selectModel);

                var result = win.ShowDialog();

                // Only an explicit true result is acted on; the guide hands back its items through
                // Tag as a List<BsItem>.
                if (result != null && ((bool)result))
                {
                    if (win.Tag is List<BsItem>)
                    {
                        List<BsItem> resultList = win.Tag as List<BsItem>;

                        if (resultList != null)
                        {
                            foreach (var item in resultList)
                            {
                                // Checked items are added one at a time in list order, through the
                                // same command a tree double-click uses.
                                if (item.IsCheck)
                                {
                                    this.vm.DataGridDoubleClickCommand.Execute(item); 
                                }
                            }
                        }

                    }

                }

            }
        }

        private void Btn_treat_OnClick(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// 一键推荐
        /// </summary>
        private void txtSearch_KeyDown(object sender, KeyEventArgs e)
        {
            // Only Enter runs the query; it fetches the BsDiagnose rows whose Diagnose equals
            // SearchString, passed as a parameter, and assigns them to UsSymptom.
            if (e.Key == Key.Return)
            {
                vm.MyInfo.UsSymptom =
                    AlneDor.Config.Service.DBClientService.GetList<BsDiagnose>("Diagnose = @0", vm.SearchString);
           
            }
        }

        private void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }
        
    }

}
