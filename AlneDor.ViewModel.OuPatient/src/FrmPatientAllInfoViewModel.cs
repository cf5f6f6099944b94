/*
 * Backs a patient overview window in which each tab index loads a different set of records for the
 * current patient, such as profile, visit records, exam records, bookings, charges, files,
 * membership recharges, phone calls and purchase orders. RefreshTabItemData picks the loader for
 * the selected tab and sets the visibility, print and modify flags that the view binds to. Slow
 * lookups such as the patient photo and QR code run on a background task and hand their results
 * back through DispatcherHelper, so bound properties and busy flags are only set on the UI thread.
 * Opening a visit record for editing publishes the registration id through the event aggregator
 * and reloads the visit list after the dialog closes.
 */
using Microsoft.Reporting.WinForms;
using Oraycn.MFile;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using AlneDor.Client.Base;
using AlneDor.Config;
using AlneDor.Config.Common;
using AlneDor.Model;
using AlneDor.Model.Custom;
using AlneDor.Model.Parameter;
using AlneDor.MvvmFrame.Auxiliary;
using AlneDor.Reports;
using AlneDor.Toolkit;
using AlneDor.ViewModel.Presenter;
using AlneDor.WebInterface;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace AlneDor.ViewModel.OuPatient
{
    public partial class FrmPatientAllInfoViewModel : ViewModelBase
    {
        private TabItem CurrentItem;
        /// <summary>
        /// Loader delegates that tabs start with BeginInvoke, passing LoaderDone as the completion
        /// callback and the delegate itself as the async state, so that callback can tell which
        /// loader finished.
        /// </summary>
        private Action workSheetLoader, hostotyCordLoader, patInvInfoLoader, invItemLoader, patBookDtlLoader,
            followLoader, searchPatInvInfoLoader, historyRecordLoader, phoneCallLoader;
        /// <summary>
        /// Folder path for patient files, built by plain string concatenation onto the application
        /// base directory.
        /// </summary>
        private string _PatientFile = AppDomain.CurrentDomain.BaseDirectory + "PatientFile";
        private List<ToggleButton> lstToothBtn = new List<ToggleButton>();
        private List<string> lstTooths = new List<string>();

        private List<ToothImageSource> _lstToothImageSource;
        private WebBrowser _wbBrower;

        private string _isChangeElereCord;
        private uspHisOuPatientQry _currentPatient;
        /// <summary>
        /// 病人信息
        /// </summary>
        private uspBsPatient _uspBsPatient;
        private BitmapImage _btmImg;
        private BitmapImage _btmImgQRcode;
        private OuHosInfo _currentOuHosInfo;
        #region 病历

        private KeyValuePair<ToothCaseHistory, List<ReportParameter>> _keyValueToothCaseHistory;
        /// <summary>
        ///  病历
        /// </summary>
        private List<ToothCaseHistory> _lstToothCaseHistory;

        /// <summary>
        /// Public delegate slot for a report viewer: it receives the case histories, their report
        /// parameters and a report data source, and the subscriber decides how they are shown.
        /// </summary>
        public Action<List<Model.ToothCaseHistory>, List<ReportParameter>, ReportDataSource> ShowReportViewer;

        private IdToothCaseHistory _selectedIdToothCaseHistory;
        #endregion

        #region 将医嘱单与费用明细显示在病历记录中
        /// <summary>
        ///  医嘱单
        /// </summary>
        private List<UspPatBookDtlQry> _lstUspPatBookDtlQry;

        /// <summary>
        /// 费用明细
        /// </summary>
        private UspPatInvoiceInfo _currentPatInvoice;

        /// <summary>
        /// 发票信息
        /// </summary>
        private List<UspPatInvoiceInfo> _lstUspPatInvoiceInfo, _tempUspPatInvoiceInfo;

        /// <summary>
        /// 发票项目
        /// </summary>
        private List<uspOuInvoiceInvItemGoupSumQry> _lstUspOuInvoiceInvItemGoupSumQry;

        private double _allAmount, _amount;
        #endregion

        #region 收费信息

        /// <summary>
        /// 收费信息，按项目
        /// </summary>
        private List<uspOuInvoiceDtlQry> _lstUspOuInvoiceDtl;

        /// <summary>
        /// 发票项目
        /// </summary>
        private List<uspOuInvoiceInvItemGoupSumQry> _lstInvoiceInvItemGoupSumQry;

        /// <summary>
        /// 工单信息
        /// </summary>
        private List<RptWorkSheet> _lstRptWorkSheet;

        /// <summary>
        /// Public slots that each take an Action argument, one per kind of new record (booking,
        /// follow-up, record, assembly, charge).
        /// </summary>
        public Action<Action> OpenNewBookingAction, OpenNewFollowAction, OpenNewRecordAction, OpenNewAssemblyAction, OpenNewChargeAction;
        #endregion

        #region 回访信息
        private List<UspFollowPatientQry> _lstFollowPatient;
        #endregion

        //获得病人医生和护士信息
        private string _nurseName;
        private string _doctorName;

        #region 处方信息
        private bool _progressQRcodeIsBusy;
        private bool _progressIsBusy;
        private bool _modifyIsEnabled;
        #endregion

        private string _patientMobile;
        /// <summary>
        /// 病人列表
        /// </summary>
        private List<UspMedicalRecord> _lstPMMedicalRecord;

        private List<RptWorkSheet> _lstOderByTooths;

        private double _worksheetAmount;
        private Visibility _modifyIsVisible;

        private Visibility _printIsVisible;

        private string _canSeeIllness;

        #region 采购订单

        private WebBrowser _purchaseWebBrowser;

        #endregion

        private ICommand _command1, _command2, _command3, _command4, _command5, _command6, _command7, _command8,
            _command9, _command10, _command11, _command12, _command13, _command14, _command15, _command16,
            _command17, _command18, _command19, _command20, _command21, _command22, _command23, _command24,
            _command25, _command26, _command27, _command28, _command29, _command30, _command31, _command32,
            _command33, _command34, _command35, _command36, _command37, _command38, _command39, _command40,
            _command41, _command42, _command43, _command44, _command45, _command46, _command47;
        private bool _isFirstLoad;
        private bool _isLoading;
        private Action _refreshAction;
        private Action<IdToothCaseHistory> _selectedCaseHistoryChanged;
        private List<KeyValuePair<int, string>> _lstKeyValue;
        private uspTjTotalSummary _tjTotalSummary;
        private List<uspTjItemRecordResult> _lstTjItemRecordResult;

        /// <summary>
        /// Set by ItemsClickExecute: true when the visit has no case-history rows, or when a single
        /// summary built from the EMR row replaces them; false only when case-history rows exist
        /// and there is no EMR row.
        /// </summary>
        public bool IsSimple = false;
        /// <summary>
        ///  病历详情
        /// </summary>
        private List<ToothCaseHistory> _toothCaseHistoryInfo = new List<ToothCaseHistory>();
        /// <summary>
        ///  病历病历序列
        /// </summary>
        private List<RptToothPosition> _lstSub = new List<RptToothPosition>();

        private List<uspPatVisitRecord> _lstHistoryVisitRecord = new List<uspPatVisitRecord>();
        private List<IdToothCaseHistory> _lstidToothCaseHistory = new List<IdToothCaseHistory>();
        private List<uspPatVisitRecord> _bookingDtlList = new List<uspPatVisitRecord>();
        /// <summary>
        /// 当前收费发票记录
        /// </summary>
        private OuInvoice _invoice = new OuInvoice();
        /// <summary>
        /// 查看处方是否弹出
        /// </summary>
        private bool _ouIsShow = false;

        private List<BsInvMzItem> _lstBsInvMzItem = new List<BsInvMzItem>();
        private bool _canPrint = true;
        bool _popupIsOpen = false;
        private Action _copyFileCancelAction = null;
        /// <summary>
        /// Starts at 0, which RefreshTabItemData maps to the customer profile tab.
        /// </summary>
        private int _selectedIndex = 0;
        /// <summary>
        /// Default query window covers the 30 days before construction; both bounds are fixed when
        /// the object is created, not when a query runs.
        /// </summary>
        private DateTime _beginTime = DateTime.Now.AddDays(-30);
        private DateTime _endTime = DateTime.Now;
        private List<UspTjRecord> _lstUspTjRecord = new List<UspTjRecord>();
        private string _invoNo = "";
        private ObservableCollection<TJRecordsInfo> _tjRecords = new ObservableCollection<TJRecordsInfo>();
        /// <summary>
        /// 充值记录列表
        /// </summary>
        private ObservableCollection<RechargeRecords> _vipCardList = new ObservableCollection<RechargeRecords>();
        private List<FileInfo> _lstRecordFile = new List<System.IO.FileInfo>();
        private List<OuCommunicateLog> _lstOuCommunicateLog = new List<OuCommunicateLog>();
        /// <summary>
        /// 录音文件集合
        /// </summary>
        private ObservableCollection<FileTempate> _fileList = new ObservableCollection<FileTempate>();
        /// <summary>
        /// Busy message paired with its on/off flag; starts as an empty message with the flag off.
        /// </summary>
        private KeyValuePair<string, bool> _busyMessagePair = new KeyValuePair<string, bool>(string.Empty, false);
        private bool _isShowDownloads = false;
        /// <summary>
        /// 下载项集合
        /// </summary>
        private ObservableCollection<DownloadItem> _downloadItems = new ObservableCollection<DownloadItem>();
        private List<CommandInfo> _menuCommandList = new List<CommandInfo>();
        private bool IsOpenForm = true;
        private ObservableCollection<PurchaseOrder> _purchaseOrders = new ObservableCollection<PurchaseOrder>();

        /// <summary>
        /// Event aggregator obtained from the shared mediator, keyed by this view model's type, so
        /// it is separate from base.EventAggregatorInstance.
        /// </summary>
        private IEventAggregator SelfEventAggregator = AggregateMediator.Instance.GetEventAggregator(typeof(FrmPatientAllInfoViewModel));
        public FrmPatientAllInfoViewModel()
        {
            Init();
            SubscribeInit();
            LoadResource();
        }

        /// <summary>
        /// Shows the busy indicator, then loads the patient's photo on a worker thread.
        /// UspBsPatient must already be set; if it is not, reading its ID throws inside the task
        /// and the catch block reports it.
        /// </summary>
        public void TaskAsyncGetPhoto()
        {
            ProgressIsBusy = true;
            var task = Task.Factory.StartNew(() =>
            {
                try
                {
                    // Photos are filtered on the patient ID through the @0 placeholder; any number
                    // of rows may come back, and only the first is used.
                    List<BsPatientPhoto> photo = AlneDor.Config.Service.DBClientService.GetList<BsPatientPhoto>("PatientId = @0", UspBsPatient.ID);
                    if (photo.Count > 0)
                    {
                        // When no photo row exists, PatientPhoto is left unchanged, so a value
                        // loaded earlier still drives the UI update below.
                        UspBsPatient.PatientPhoto = photo.FirstOrDefault().Photo;
                    }

                    // Converting the bytes and setting Photo happen on the UI thread, because
                    // Photo is a bound property holding a BitmapImage.
                    DispatcherHelper.CheckBeginInvokeOnUI(
                     () =>
                     {

                         if (UspBsPatient.PatientPhoto != null)
                             Photo = AlneDor.Config.Common.FileHelper.ByteArrayToBitmapImage(UspBsPatient.PatientPhoto);
                         else
                             Photo = null;
                         ProgressIsBusy = false;
                     }
                    );
                }
                catch (Exception ex)
                {
                    // The busy flag is cleared on both the success path and the failure path;
                    // otherwise the indicator would stay on after an error.
                    DispatcherHelper.CheckBeginInvokeOnUI(() =>
                    {
                        ProgressIsBusy = false;
                        AlneDor.Client.Base.BaseForm.FrmShowError.Show(ex);
                    });
                }
            });
        }
        /// <summary>
        /// Requests a temporary QR code for the patient's web account and shows it as PhotoQRcode.
        /// The busy flag is cleared on every path: in the result callback, in the fallthrough after
        /// the checks, or in the catch block.
        /// </summary>
        public void TaskAsyncGetPhotoQRcode()
        {
            ProgressQRcodeIsBusy = true;
            DispatcherHelper.Initialize();
            var task = Task.Factory.StartNew(() =>
            {
                try
                {
                    // The web interface is only called when the system setting is exactly "1"; any
                    // other value goes straight to the fallthrough that clears the busy flag.
                    if (Utils.GetSystemSetting("IsEnableWebInterface") == "1")
                    {
                        UserInterface w = new UserInterface();
                        if (UspBsPatient != null)
                        {
                            // Only the empty string is excluded here, so a null WebUserCode still
                            // passes this check and is sent with the request.
                            if (UspBsPatient.WebUserCode != "")
                            {
                                ReturnValue result = w.TempQRcode(UspBsPatient.WebUserCode, 604800);
                                // The service result goes to the UI thread as an argument of the
                                // callback, so the image is built and assigned there.
                                DispatcherHelper.CheckBeginInvokeOnUI((ReturnValue qRcode) =>
                                {
                                    if (qRcode != null)
                                    {
                                        // An ErrorCode of 0 counts as success, and Returns is then
                                        // used as the text encoded in the QR image; any other code
                                        // or a null result clears the image.
                                        if (qRcode.ErrorCode == 0)
                                        {
                                            // The QR bitmap is produced at 185 by 185 and then
                                            // converted to a BitmapImage the view can bind to.
                                            System.Drawing.Bitmap qRcodeImage = Config.QRCode.CreateQuickMark(qRcode.Returns.ToString(), 185, 185);
                                            PhotoQRcode = FileHelper.BitmapToBitmapImage(qRcodeImage);
                                        }
                                        else
                                        {
                                            PhotoQRcode = null;
                                        }
                                    }
                                    else
                                    {
                                        PhotoQRcode = null;

                                    }
                                    ProgressQRcodeIsBusy = false;
                                }, result);
                                // Returning here skips the fallthrough clear below, because the
                                // queued callback already turns the busy flag off.
                                return;
                            }
                        }
                    }
                    // No code was requested, so nothing else clears the busy indicator.
                    DispatcherHelper.CheckBeginInvokeOnUI(() => ProgressQRcodeIsBusy = false);
                }
                catch (Exception ex)
                {
                    DispatcherHelper.CheckBeginInvokeOnUI(() =>
                    {
                        ProgressQRcodeIsBusy = false;
                        AlneDor.Client.Base.BaseForm.FrmShowError.Show(ex);
                    });
                }
            });
        }

        /// <summary>
        /// Creates a WebBrowser with script error dialogs suppressed, navigates it to a fixed page
        /// and publishes it through WbBrower. WbBrower is assigned last, so if any earlier step
        /// throws, the exception is caught and the previous browser stays in place.
        /// </summary>
        private void DataAnalysisInit()
        {
            try
            {
                string url = "http://www.kuaidi100.com/frame/index.html";
                WebBrowser wb = new WebBrowser();
                // The Navigating handler must be attached before Navigate is called, so the first
                // navigation already runs silent.
                SuppressScriptErrors(wb, true);
                wb.Navigate(url);
                WbBrower = wb;
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// 隐藏浏览器Js脚本错误
        /// </summary>
        /// <param name="webBrowser"></param>
        /// <param name="hide"></param>
        private void SuppressScriptErrors(WebBrowser webBrowser, bool hide)
        {
            // On every navigation, reads the WPF control's private COM browser field by reflection
            // and sets that object's Silent property, which suppresses its script error dialogs.
            webBrowser.Navigating += (s, se) =>
            {
                FieldInfo fiComWebBrowser = typeof(WebBrowser).GetField("_axIWebBrowser2", BindingFlags.Instance | BindingFlags.NonPublic);
                // If the private field cannot be found, the handler does nothing and script errors
                // are not suppressed.
                if (fiComWebBrowser == null) return;
                object objComWebBrowser = fiComWebBrowser.GetValue(webBrowser);
                // The COM object may not exist yet during the first navigation, so the lookup is
                // retried once on the dispatcher; if it is still null then, nothing is set.
                if (objComWebBrowser == null)
                    webBrowser.Dispatcher.BeginInvoke(new Action(delegate
                    {
                        objComWebBrowser = fiComWebBrowser.GetValue(webBrowser);
                        if (objComWebBrowser == null) return;
                        objComWebBrowser.GetType().InvokeMember("Silent", BindingFlags.SetProperty, null, objComWebBrowser, new object[] { hide });
                    }));
                else objComWebBrowser.GetType().InvokeMember("Silent", BindingFlags.SetProperty, null, objComWebBrowser, new object[] { hide });
            };
        }

        private void RefreshTabItemData()
        {
            // Maps the selected tab index to its loader. Each case also sets CanSeeIllness to
            // "Visible" or "Collapsed" from a module permission check. Tabs 5, 6, 7 and 9 leave
            // CanPrint and ModifyIsEnabled as the previous tab left them.
            switch (SelectedIndex.ToString())
            {
                case "0"://客户档案
                    CanSeeIllness = base.IsCanAccessThisModule("前台咨询", "居民健康档案", "客人资料")
                    ? "Visible"
                    : "Collapsed";
                    this.CanPrint = true;
                    // 看不到该页内容的角色也不能从修改打开它
                    this.ModifyIsEnabled = CanSeeIllness == "Visible";
                    LoadUspBsPatient();
                    break;
                case "1"://门诊医嘱
                    CanSeeIllness = base.IsCanAccessThisModule("前台咨询", "居民健康档案", "就诊情况")
                    ? "Visible"
                    : "Collapsed";
                    this.CanPrint = true;
                    // 看不到该页内容的角色也不能从修改打开它
                    this.ModifyIsEnabled = CanSeeIllness == "Visible";
                    GeLstHistoryVisitRecord();
                    break;
                case "2"://体检管理
                    CanSeeIllness = base.IsCanAccessThisModule("前台咨询", "居民健康档案", "体检情况")
                    ? "Visible"
                    : "Collapsed";
                    this.CanPrint = true;
                    // Exam records stay editable whether or not the detail section is visible.
                    this.ModifyIsEnabled = true;
                    GetTJRecords();
                    break;
                case "3"://预约记录
                    CanSeeIllness = base.IsCanAccessThisModule("前台咨询", "居民健康档案", "预约情况")
                    ? "Visible"
                    : "Collapsed";
                    this.CanPrint = true;
                    this.ModifyIsEnabled = false;
                    GetBookingList();
                    break;
                case "4"://收费记录
                    CanSeeIllness = base.IsCanAccessThisModule("前台咨询", "居民健康档案", "收费情况")
                    ? "Visible"
                    : "Collapsed";
                    this.CanPrint = true;
                    this.ModifyIsEnabled = false;
                    // MenuId is set before the charge loader starts, so the loader runs with menu
                    // 17 in place.
                    this.MenuId = 17;
                    patInvInfoLoader.BeginInvoke(LoaderDone, patInvInfoLoader);
                    break;
                case "5":
                    CanSeeIllness = base.IsCanAccessThisModule("前台咨询", "居民健康档案", "报告文件")
                    ? "Visible"
                    : "Collapsed";
                    // Needs CurrentPatient to be set; the file list is looked up by both patient
                    // id and name.
                    GetFileList(CurrentPatient.PatId, CurrentPatient.PatientName);
                    break;
                case "6":
                    CanSeeIllness = base.IsCanAccessThisModule("前台咨询", "居民健康档案", "会员情况")
                    ? "Visible"
                    : "Collapsed";
                    GetVIPCardList();
                    break;
                case "7":
                    CanSeeIllness = base.IsCanAccessThisModule("前台咨询", "居民健康档案", "通话情况")
                    ? "Visible"
                    : "Collapsed";
                    
                    phoneCallLoader.BeginInvoke(LoaderDone, phoneCallLoader);

                    break;
                // Tab 8 changes no state and loads nothing.
                case "8":
                    break;
                case "9":
                    CanSeeIllness = base.IsCanAccessThisModule("前台咨询", "居民健康档案", "采购计划")
                    ? "Visible"
                    : "Collapsed";
                    GetPurchaseOrders();
                    GetPurchaseWebBrowser();
                    break;
                // Tab 10 only builds the browser; CanSeeIllness keeps the value set by the
                // previous tab.
                case "10":
                    DataAnalysisInit();
                    break;
            }
        }
        #region 病历

        /// <summary>
        /// Loads the case history for a clicked medical record. It also loads the nurse and doctor
        /// names for that visit. It acts only on a UspMedicalRecord whose MainToothEmr has a
        /// positive MzRegId, and MainToothEmr must not be null.
        /// </summary>
        private void ItemsClickExecute(object parameter)
        {
            if (parameter != null && parameter is UspMedicalRecord)
            {
                UspMedicalRecord model = parameter as UspMedicalRecord;
                int mzRegId = model.MainToothEmr.MzRegId;
                if (mzRegId > 0)
                {
                    // Takes the first EMR row for the registration, if any, and also loads every
                    // case-history row for it; both results decide which list is shown.
                    ToothEmr _currentEmr = AlneDor.Config.Service.DBClientService.GetList<ToothEmr>("MzRegId = @0", mzRegId).FirstOrDefault();
                    //病历部分，将病历记录和医嘱单融合在一起
                    List<ToothCaseHistory> _groupEmrLst = AlneDor.Config.Service.DBClientService.GetList<ToothCaseHistory>("MzRegId = @0 ", mzRegId);
                    bool test = true;
                    if (test == true)
                    {
                        List<ToothCaseHistory> _histrytLst = new List<ToothCaseHistory>();
                        // With no EMR row, the case-history rows are shown as they are. For
                        // example, 0 rows gives an empty list, IsSimple true and the message
                        // below.
                        if (_currentEmr == null && _groupEmrLst.Count >= 0)
                        {
                            if (_groupEmrLst.Count == 0)
                                IsSimple = true;
                            else
                                IsSimple = false;
                            LstToothCaseHistory = _groupEmrLst;
                        }
                        else
                        {
                            // With an EMR row, a single ToothCaseHistory is built from its
                            // complaint, history, advice and ID, and it replaces the loaded
                            // case-history rows.
                            ToothCaseHistory _bean = new ToothCaseHistory();
                            //进程综合征
                            _bean.MainInform = _currentEmr.MainInform;
                            //现病史
                            _bean.SickHist = _currentEmr.SickHist;
                            //医嘱
                            _bean.AdviceNotice = _currentEmr.AdviceNotice;
                            //ID
                            _bean.ID = _currentEmr.ID;
                            _histrytLst.Add(_bean);
                            LstToothCaseHistory = _histrytLst;
                            IsSimple = true;
                        }
                    }

                    // Needs an OuHosInfo row for the registration id, because its NurseID and
                    // DoctorId are read without a null check; a missing user only leaves the
                    // matching name null.
                    OuHosInfo hosInfo = AlneDor.Config.Service.DBClientService.GetModelByID<OuHosInfo>(mzRegId);
                    AlneDor.Model.BsUser nurse = AlneDor.Config.Service.DBClientService.GetModelByID<AlneDor.Model.BsUser>(hosInfo.NurseID);
                    AlneDor.Model.BsUser doctor = AlneDor.Config.Service.DBClientService.GetModelByID<AlneDor.Model.BsUser>(hosInfo.DoctorId);
                    _nurseName = nurse != null ? nurse.Name : null;
                    _doctorName = doctor != null ? doctor.Name : null;
                    // The message appears only when no EMR row exists and no case-history rows
                    // were found; the EMR branch always leaves one item in the list.
                    if (LstToothCaseHistory == null || (LstToothCaseHistory.Count == 0 && _currentEmr == null))
                        FrmMessageRemind.Show("该次就诊没有病历！");
                }
            }
        }
        #endregion
        /// <summary>
        /// 修改医疗历史拒录
        /// </summary>
        /// <param name="parameter"></param>
        private void ModifyMedicalRecordExecute(object parameter)
        {
            // Acts only on a uspPatVisitRecord and uses the id of its visit registration.
            if (parameter != null && parameter is uspPatVisitRecord)
            {
                int mzRegId = (parameter as uspPatVisitRecord).PatOuHosInfo.ID;
                // When SelectWindow returns null, nothing is published and the list is not
                // reloaded.
                Window w = RoleModuleTreeHelper.SelectWindow("FrmElereCord_1", true);
                if (w != null)
                {
                    // The registration id is published before ShowDialog, so the editing window
                    // receives it before it is shown.
                    base.EventAggregatorInstance.Publish<int>(mzRegId, "FrmNewTreatment-MzRegID");
                    w.ShowDialog();
                    // ShowDialog blocks until the editor closes, so the visit list is reloaded
                    // only after any edits are saved.
                    GeLstHistoryVisitRecord();
                }
            }
        }
    }
}
