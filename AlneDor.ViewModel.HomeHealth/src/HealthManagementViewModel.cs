/*
 * Shows web pages for the current patient inside a WebBrowser control that the view model creates
 * itself. At construction it publishes a request that carries a callback, and the callback either
 * stores the patient or shows a reminder when none is chosen. LoadCommand later subscribes to a
 * second topic that replaces the patient. Setting ConTabIndex builds the page address for that tab
 * from the patient's fields and swaps in a new browser, disposing the previous one. Script error
 * dialogs are turned off by setting the browser's Silent property through reflection.
 */
using System;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using AlneDor.Client.Base;
using AlneDor.Config;
using Service = AlneDor.Config.Service;
using AlneDor.Model;
using AlneDor.Model.Custom;
using AlneDor.MvvmFrame.Auxiliary;
using AlneDor.Utilities;
using AlneDor.WebInterface;

namespace AlneDor.ViewModel.HomeHealth
{
    /// <summary>
    /// 描述：健康管理ViewModel.
    /// </summary>
    public class HealthManagementViewModel : ViewModelBase
    {
        #region construction method.

        public HealthManagementViewModel()
        {
            Init();

            // The Action is the message payload, and the receiver calls it with the patient. A
            // null patient or ID 0 gives a five-second reminder and leaves CurrentPatient
            // unchanged.
            EventAggregatorInstance.Publish("CurrentPatient", "DicindexViewModel-最新当前病人",
            new Action<uspHisOuPatientQry>(usp =>
            {
                if (usp == null || usp.ID==0)
                {
                    FrmMessageRemind.Show(string.Format("您尚未选择病人！"), new TimeSpan(0, 0, 5));    
                }
                else
                {
                    // Storing the patient loads no page. Pages are built only when ConTabIndex is
                    // set.
                    CurrentPatient = usp;
                }
            }));
        }

        #endregion

        #region initial method.

        /// <summary>
        /// 描述：初始化方法.
        /// </summary>
        private void Init()
        {
            CommandInit();
           
        }

        #endregion
               
        /// <summary>
        /// 描述：初始化交互命令
        /// </summary>
        private void CommandInit()
        {
            LoadCommand = new ViewModelCommand(parameter =>
            {
                LoadExecute(parameter);
            });
            TabClick = new ViewModelCommand(parameter =>
            {
                SelectTabIndex(parameter);
            });
        }

        #region interact method

        /// <summary>
        /// 描述：选择分页时加载数据 2020/2/27
        /// </summary>
        /// <param name="parameter">
        /// 分页控件 2020/2/27
        /// </param>
        private void SelectTabIndex(object parameter)
        {
            // Moving to 1 and back to 0 forces selection changes even when tab 0 was already
            // selected. Anything bound to the selection runs again, and tab 0 ends up selected.
            var tab = parameter as TabControl;
            tab.SelectedIndex = 0;
            tab.SelectedIndex = 1;
            tab.SelectedIndex = 0;
        }

        /// <summary>
        /// 描述：加载方法.
        /// </summary>
        /// <param name="parameter"></param>
        private void LoadExecute(object parameter)
        {
            // The subscription is made only when LoadCommand runs, so that topic is not handled
            // before then.
            SubscribeInit();
        }

        #endregion

        #region subscribe
        /// <summary>
        /// 描述：初始化消息刷新
        /// </summary>
        private void SubscribeInit()
        {
            EventAggregatorInstance.Subscribe<uspHisOuPatientQry>(this, "FrmInputResultViewModel-当前病人",
            currentPatient =>
            {
                // Replaces the patient without reloading the page. The new patient is used on the
                // next ConTabIndex change.
                CurrentPatient = currentPatient;
            });

        }

        #endregion

        #region command


        /// <summary>
        /// 描述：加载命令.
        /// </summary>
        public ICommand LoadCommand { get; private set; }


        /// <summary>
        /// Runs the object overload of SelectTabIndex with the command parameter, which must be the
        /// TabControl.
        /// </summary>
        public ICommand TabClick { get; private set; }
        #endregion

        #region property

        /// <summary>
        /// Backing field for ConTabIndex. SelectTabIndex reads it directly to choose the page.
        /// </summary>
        int _conTabIndex = 0;

        private uspHisOuPatientQry _currentPatient;


        /// <summary>
        /// 描述：患者对象.
        /// </summary>
        public uspHisOuPatientQry CurrentPatient
        {
            get { return _currentPatient; }
            set
            {
                SetProperty(ref _currentPatient, value);
            }
        }

        /// <summary>
        /// Browser shown by the view. ShowInNewBrowser replaces it on each page load and disposes
        /// the previous instance.
        /// </summary>
        private WebBrowser _wbBrower;

        /// <summary>
        /// 描述：浏览器控件.
        /// </summary>
        public WebBrowser WbBrower
        {
            get { return _wbBrower; }
            private set { SetProperty(ref _wbBrower, value); }
        }

        /// <summary>
        /// 描述：当前标签页索引.
        /// </summary>
        public int ConTabIndex
        {
            get { return _conTabIndex; }
            set
            {
                // The field must be updated before the call below, because SelectTabIndex switches
                // on _conTabIndex rather than on an argument.
                SetProperty(ref _conTabIndex, value);

                // CurrentPatient is typed uspHisOuPatientQry, so overload resolution picks the
                // page-building method, not the object overload that cycles a TabControl.
                SelectTabIndex(CurrentPatient);
            }
        }

        #region 选择
        public void SelectTabIndex(uspHisOuPatientQry currentPatient)
        {
            // Index 0 and index 1 each build their own page address. Any other index leaves the
            // browser as it is.
            switch (_conTabIndex)
            {
                case 0:
                    {
                        // Any failure while building the URL or navigating, including a null
                        // currentPatient, is shown as a reminder, and WbBrower keeps its previous page.
                        try
                        {
                            // The patient name and mobile are URL-encoded before being formatted
                            // into the query string.
                            string url = string.Format("http://clouddev.yun.example/html/evaluate.html?name={0}&sex={1}&age={2}&uid={3}&mobile={4}",
                            UrlText(currentPatient.PatientName), currentPatient.Sex, currentPatient.Age, currentPatient.ID, UrlText(currentPatient.Mobile));
                            // A new WebBrowser is created on each switch, and the view presumably
                            // binds to WbBrower to pick it up.
                            ShowInNewBrowser(url);
                            // Refresh acts on the browser that ShowInNewBrowser just created,
                            // because WbBrower already points at it.
                            WbBrower.Refresh();
                        }
                        catch (System.Exception ex)
                        {
                            FrmMessageRemind.Show(currentPatient == null ? "您尚未选择病人！" : ex.Message, new TimeSpan(0, 0, 5));
                        }
                    }
                    break;
                case 1:
                    {
                        try
                        {
                            // This lookup uses CurrentPatient rather than the parameter. A null
                            // CurrentPatient throws into the catch below, which shows the
                            // no-patient reminder.
                            var hos = Service.DBClientService.GetModelByID<OuHosInfo>(CurrentPatient.ID);
                            // Name and mobile are escaped, and the other values are formatted as
                            // they are. reportid is fixed at 1, and the date comes from the server
                            // clock as yyyy-MM-dd rather than the local clock.
                            string url = string.Format("http://clouddev.yun.example/html/report.html?name={0}&sex={1}&age={2}&user_id={3}&reportid={4}&mobile={5}&company=示例健康科技有限公司&unum=YOUR_UNUM&date={6}",
                                UrlText(currentPatient.PatientName), currentPatient.Sex, currentPatient.Age, currentPatient.ID, 1, UrlText(currentPatient.Mobile), Service.DBClientService.GetServerTime().ToString("yyyy-MM-dd"));
                            ShowInNewBrowser(url);
                        }
                        catch (System.Exception ex)
                        {
                            FrmMessageRemind.Show(currentPatient == null || CurrentPatient == null ? "您尚未选择病人！" : ex.Message, new TimeSpan(0, 0, 5));
                        }
                    }
                    break;
                default:
                    break;
            }

        }

        /// <summary>
        /// 新建浏览器打开 url，替换并释放原来的浏览器
        /// </summary>
        private void ShowInNewBrowser(string url)
        {
            // The new control navigates first and has its script errors silenced right after. The
            // old control is disposed only once WbBrower has been switched, so the property never
            // points at a disposed control.
            WebBrowser wb = new WebBrowser();
            wb.Navigate(url);
            SuppressScriptErrors(wb, true);
            WebBrowser oldWb = WbBrower;
            WbBrower = wb;
            if (oldWb != null)
                oldWb.Dispose();
        }

        /// <summary>
        /// 地址参数：转义后的文本，null 作空串
        /// </summary>
        private static string UrlText(string value)
        {
            // Null becomes an empty value. Example: "A B&C" becomes "A%20B%26C", so an ampersand
            // in the text cannot start a new query parameter.
            return Uri.EscapeDataString(value ?? string.Empty);
        }

        /// <summary>
        /// 隐藏 装置上js错误
        /// </summary>
        /// <param name="wb"></param>
        /// <param name="Hide"></param>
        private void SuppressScriptErrors(WebBrowser wb, bool Hide)
        {
            // Reads the private field of the WPF WebBrowser that holds the underlying COM browser.
            // If the field or its value is missing, the method returns without changing anything.
            FieldInfo fiComWebBrowser = typeof(WebBrowser).GetField("_axIWebBrowser2", BindingFlags.Instance | BindingFlags.NonPublic);
            if (fiComWebBrowser == null)
                return;
            object objComWebBrowser = fiComWebBrowser.GetValue(wb);
            if (objComWebBrowser == null)
                return;
            // Late-bound property set on the COM object: Silent true stops the browser from
            // showing script error dialogs.
            objComWebBrowser.GetType().InvokeMember("Silent", BindingFlags.SetProperty, null, objComWebBrowser, new object[] { Hide });
        } 
        #endregion
            #endregion
        }
    }
