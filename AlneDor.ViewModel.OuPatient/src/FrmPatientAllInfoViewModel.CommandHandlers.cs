/*
 * Command handlers for a patient detail view: they react to tab changes, double-clicks and buttons
 * by loading patient data, printing reports and opening related dialogs. Most tab data is loaded
 * lazily through loader delegates started with BeginInvoke, and every such call passes LoaderDone
 * as the callback so that background errors reach the UI thread. The lists filled by those loaders
 * stay cached until the unloaded handler sets them to null, so the null-or-empty check in the tab
 * handler is what decides whether a tab reloads. Printing needs CurrentItem, which only the tab
 * handler sets, and uses SelectedIndex to pick the report. Dialogs are opened by first publishing
 * a message through the event aggregator and then calling ShowDialog.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.IO;
using System.Windows.Media.Imaging;
using Microsoft.Reporting.WinForms;

using AlneDor.MvvmFrame.Auxiliary;
using AlneDor.Model;
using AlneDor.Config;
using AlneDor.Client.Base;
using AlneDor.Reports;

using AlneDor.Config.Business;
using AlneDor.Model.Custom;
using AlneDor.ViewModel.OuPatient.Common;
using AlneDor.Model.Parameter;

namespace AlneDor.ViewModel.OuPatient
{
    /// <summary>
    /// FrmPatientAllInfo 窗体
    /// </summary>
    public partial class FrmPatientAllInfoViewModel : ViewModelBase
    {
        /// <summary>
        /// Each command property has a private setter that assigns the backing field directly,
        /// without SetProperty, so the view is not notified if a command is swapped after it has
        /// been bound.
        /// </summary>
        public ICommand UpLoadFileCommand
        {
            get { return _upLoadFileCommand; }
            private set { _upLoadFileCommand = value; }
        }

        public ICommand DeleteServerFileCommand
        {
            get { return _deleteServerFileCommand; }
            private set { _deleteServerFileCommand = value; }
        }

        public ICommand RefreshFileListCommand
        {
            get { return _refreshFileListCommand; }
            private set { _refreshFileListCommand = value; }
        }

        public ICommand InputCommand
        {
            get { return _inputCommand; }
            private set { _inputCommand = value; }
        }

        public ICommand ListBoxDropCommand
        {
            get { return _listBoxDropCommand; }
            private set { _listBoxDropCommand = value; }
        }

        public ICommand GetPurchaseOrderDtlCommand
        {
            get { return _getPurchaseOrderDtlCommand; }
            private set { _getPurchaseOrderDtlCommand = value; }
        }

        public ICommand SaveOrderStatusCommand
        {
            get { return _saveOrderStatusCommand; }
            private set { _saveOrderStatusCommand = value; }
        }

        public ICommand OuIsShowCommand
        {
            get { return _ouIsShowCommand; }
            private set { _ouIsShowCommand = value; }
        }

        /// <summary>
        /// 图片路径列表
        /// </summary>
        public List<ToothImageSource> LstToothImageSource
        {
            get { return _lstToothImageSource; }
            // SetProperty raises change notification, which lets the image tab show a fresh list
            // each time it assigns a new instance.
            set { this.SetProperty(ref _lstToothImageSource, value); }
        }
        /// <summary>
        /// 图片双击事件，打开大图查看
        /// </summary>
        /// <param name="parameter"></param>
        public void ImageMouseDoubleClickExecute(object parameter)
        {
            // A null parameter does nothing, and no window is created.
            if (parameter != null)
            {
                // The viewer is an 800x600 topmost modal window centred on screen; ShowDialog
                // blocks until the user closes it.
                Window window = new Window()
                {
                    Width = 800,
                    Height = 600,
                    WindowStartupLocation = WindowStartupLocation.CenterScreen,
                    Topmost = true
                };
                if (parameter is ToothImageSource)
                {
                    // EndsWith here is case-sensitive, so a path ending in ".JPG" or ".png" gets
                    // no content and the window opens empty.
                    if ((parameter as ToothImageSource).ImgPath.EndsWith(".jpg"))
                    {
                        window.Content = new Border() { Child = new System.Windows.Controls.Image { Source = (parameter as ToothImageSource).BitmapImageSource } };
                    }
                }
                else if(parameter is AlneDor.Model.Custom.ToothImageSource)
                {
                    if ((parameter as AlneDor.Model.Custom.ToothImageSource).ImgPath.EndsWith(".jpg"))
                    {
                        window.Content = new Border() { Child = new System.Windows.Controls.Image { Source = (parameter as AlneDor.Model.Custom.ToothImageSource).BitmapImageSource } };
                    }
                }
                window.ShowInTaskbar = false;
                window.ShowDialog();
            }
        }
        /// <summary>
        /// 用户控件加载完成事件
        /// </summary>
        /// <param name="parameter"></param>
        private void UserControlLoadedExecute(object parameter)
        {
            // With no current patient, the control takes itself out of its parent, which must be a
            // Panel or the cast returns null. If the parameter is not a UserControl,
            // LoadUspBsPatient still runs even with no patient.
            if (CurrentPatient == null && parameter is UserControl)
            {
                UserControl currentUserControl = parameter as UserControl;
                (currentUserControl.Parent as System.Windows.Controls.Panel).Children.Remove(currentUserControl);
                FrmMessageRemind.Show("请先选择病人!");
                return;
            }
            LoadUspBsPatient();
        }
        /// <summary>
        /// 用户控件卸载事件
        /// </summary>
        /// <param name="parameter"></param>
        private void UserControlUnLoadedExecute(object parameter)
        {
            // Clearing these lists makes the next tab selection find them null, so
            // TabSelectionChangedExecute starts its loaders again instead of showing the previous
            // patient's cached data.
            LstUspPatInvoiceInfo = null;
            LstUspOuInvoiceDtl = null;
            LstUspOuInvoiceInvItemGoupSumQry = null;
            LstIdToothCaseHistory = null;
            LstRptWorkSheet = null;
            LstUspPatBookDtlQry = null;
            LstFollowPatient = null;
            LstIdToothCaseHistory = null;
        }

        private void NewItemClickExecute(object parameter)
        {
        }

        private void DeleteClickExecute(object parameter)
        {
        }

        /// <summary>
        /// 选择TabControl下方的Tab改变事件
        /// </summary>
        /// <param name="parameter"></param>
        private void TabSelectionChangedExecute(object parameter)
        {
            // CurrentItem is set only here, and PrintExecute and PrintPatientCardCommandExecute do
            // nothing while it is null, so printing needs at least one tab selection first.
            if (parameter != null && parameter is TabControl)
            {
                TabControl currentTabControl = parameter as TabControl;
                if (currentTabControl.SelectedItem is TabItem)
                {
                    TabItem currentTabItem = CurrentItem = (currentTabControl.SelectedItem as TabItem);
                    // Tabs are matched by their header text, so renaming a header in the view
                    // silently falls through to the default case.
                    switch (currentTabItem.Header.ToString())
                    {
                        case "病人资料":
                            CanPrint = true;
                            ModifyIsEnabled = true;
                            LoadUspBsPatient();
                            break;
                        case "就诊病历":
                            CanPrint = true;
                            ModifyIsEnabled = true;
                            // A loader starts only when its list is null or empty, so returning to
                            // a tab already loaded shows cached rows until the control unloads.
                            if (LstIdToothCaseHistory == null || LstIdToothCaseHistory.Count <= 0)
                                hostotyCordLoader.BeginInvoke(LoaderDone, hostotyCordLoader);
                            break;
                        case "预约情况":
                            CanPrint = true;
                            ModifyIsEnabled = false;
                            if (LstUspPatBookDtlQry == null || LstUspPatBookDtlQry.Count <= 0)
                                patBookDtlLoader.BeginInvoke(LoaderDone, patBookDtlLoader);
                            break;
                        case "收费情况":
                            CanPrint = true;
                            ModifyIsEnabled = false;
                            MenuId = 17;
                            if (LstUspPatInvoiceInfo == null || LstUspPatInvoiceInfo.Count <= 0)
                                patInvInfoLoader.BeginInvoke(LoaderDone, patInvInfoLoader);
                            break;
                        case "加工单":
                            CanPrint = true;
                            ModifyIsEnabled = false;
                            if (LstRptWorkSheet == null || LstRptWorkSheet.Count <= 0)
                                workSheetLoader.BeginInvoke(LoaderDone, workSheetLoader);
                            break;
                        case "治疗图片":
                            CanPrint = true;
                            ModifyIsEnabled = false;
                            // The image tab reloads on every selection and runs the query on the
                            // calling thread. Setting an empty list first means that if the query
                            // or a file read below throws, the view shows no images rather than
                            // the previous set.
                            LstToothImageSource = new List<ToothImageSource>();
                            List<ToothImageSource> toothImageSources = new List<ToothImageSource>();
                            List<ToothImage> toothImages = AlneDor.Config.Service.DBClientService.GetList<ToothImage>("PatID = @0", CurrentPatient.PatId);
                            foreach (ToothImage toothImage in toothImages)
                            {
                                ToothImageSource toothImageSource = new ToothImageSource();
                                BitmapImage bitmapImage = null;
                                Uri uri = new Uri(toothImage.ImageTypePath);
                                string bitmapImagePath = AppDomain.CurrentDomain.BaseDirectory + uri.LocalPath;
                                if (File.Exists(bitmapImagePath))
                                {
                                    MemoryStream memoryStream = null;
                                    // Reading every byte up front and decoding from a MemoryStream
                                    // means the BitmapImage keeps no handle on the file on disk.
                                    byte[] imageBuffer = File.ReadAllBytes(bitmapImagePath);
                                    memoryStream = new MemoryStream(imageBuffer);
                                    bitmapImage = new BitmapImage();
                                    bitmapImage.BeginInit();
                                    bitmapImage.StreamSource = memoryStream;
                                    bitmapImage.EndInit();
                                }
                                else if (toothImage.ImageTypePath.Contains("http"))
                                    bitmapImage = new BitmapImage(new Uri(toothImage.ImageTypePath));
                                toothImageSource.BitmapImageSource = bitmapImage;
                                toothImageSource.ImgPath = toothImage.ImageTypePath;
                                toothImageSources.Add(toothImageSource);
                            }
                            LstToothImageSource = toothImageSources;
                            break;
                        case "回访情况":
                            CanPrint = true;
                            ModifyIsEnabled = false;
                            if (LstFollowPatient == null || LstFollowPatient.Count <= 0)
                                followLoader.BeginInvoke(LoaderDone, followLoader);
                            break;
                        case "历史病历":

                            // Any other element of LayoutRootContent3 is left as is; the history
                            // view is added each time this tab is selected, and CanPrint and
                            // ModifyIsEnabled keep whatever values the previous tab set.
                            object layoutRoot = Application.Current.MainWindow.FindName("LayoutRootContent3");
                            if (layoutRoot != null && layoutRoot is System.Windows.Controls.Panel)
                            {
                                (layoutRoot as System.Windows.Controls.Panel).Children.Add(RoleModuleTreeHelper.SelectFrameworkElement("AlneDor.Client.OuPatient.FrmBeforeHistory"));
                            }
                            // The patient ID is published only after the history element has been
                            // added to the main window panel.
                            CollectPat collectPat = new CollectPat();
                            collectPat.PatID = CurrentPatient.PatId;
                            SelfEventAggregator.Publish(collectPat);
                            break;
                        default:
                            break;
                    }
                }
            }
        }

        public void ToothCaseHistotyMouseDoubleClickExecute(object paramater)
        {
            if (paramater is IdToothCaseHistory)
            {
                IdToothCaseHistory idToothCaseHistory = paramater as IdToothCaseHistory;
                int mzregID = idToothCaseHistory.ToothHistory.ID;
                // A visit ID of zero or less does nothing and shows no message.
                if (mzregID > 0)
                {
                    ToothEmr toothEmr = AlneDor.Config.Service.DBClientService.GetList<ToothEmr>("MzRegId = @0", mzregID).FirstOrDefault();
                    List<ToothCaseHistory> caseHistories = AlneDor.Config.Service.DBClientService.GetList<ToothCaseHistory>("MzRegId = @0 ", mzregID);

                    {
                        List<ToothCaseHistory> liToothCaseHistories = new List<ToothCaseHistory>();
                        // When no EMR record exists, the raw case-history rows are shown, and
                        // IsSimple is true only when there are none.
                        if (toothEmr == null && caseHistories.Count >= 0)
                        {
                            if(caseHistories.Count==0)
                                IsSimple = true;
                            else
                                IsSimple = false;
                            LstToothCaseHistory = caseHistories;
                        }
                        else
                        {
                            // When an EMR record exists, its main complaint, history and advice
                            // fields are copied into a single synthetic ToothCaseHistory row, and
                            // IsSimple is set to true regardless of how many case-history rows
                            // exist.
                            ToothCaseHistory temp = new ToothCaseHistory();
                            temp.MainInform = toothEmr.MainInform;
                            temp.SickHist = toothEmr.SickHist;
                            temp.AdviceNotice = toothEmr.AdviceNotice;
                            temp.ID = toothEmr.ID;
                            liToothCaseHistories.Add(temp);                               
                            LstToothCaseHistory = liToothCaseHistories;
                            IsSimple = true;
                        }
                    }
                    // The nurse and doctor names come from the visit's OuHosInfo. A visit with no
                    // nurse or doctor assigned leaves that name null.
                    var currentMzForDoDtl = AlneDor.Config.Service.DBClientService.GetModelByID<OuHosInfo>(mzregID);
                    BsUser nurse = AlneDor.Config.Service.DBClientService.GetModelByID<BsUser>(currentMzForDoDtl.NurseID);
                    BsUser doctor = AlneDor.Config.Service.DBClientService.GetModelByID<BsUser>(currentMzForDoDtl.DoctorId);
                    _nurseName = nurse != null ? nurse.Name : null;
                    _doctorName = doctor != null ? doctor.Name : null;
                    // Because && binds tighter than ||, the message shows when the list is null,
                    // or when it is empty and no EMR record was found.
                    if (LstToothCaseHistory == null || LstToothCaseHistory.Count == 0 && toothEmr == null)
                        FrmMessageRemind.Show("该次就诊没有病历！");
                }

            }
        }

        /// <summary>
        /// 点击费用明细
        /// </summary>
        /// <param name="paramater"></param>
        private void PatInvoiceClickExecute(object paramater)
        {
            // The grouped totals, the detail rows and the amount are cleared before invItemLoader
            // starts, so the previous invoice's figures are not shown while the new ones load in
            // the background.
            LstUspOuInvoiceInvItemGoupSumQry = null;
            LstUspOuInvoiceDtl = null;
            AllAmount = 0.00;
            invItemLoader.BeginInvoke(LoaderDone, invItemLoader);
        }

        /// <summary>
        /// 打印单据
        /// </summary>
        /// <param name="parameter"></param>
        private void PrintExecute(object parameter)
        {
            // Printing is skipped entirely until a tab has been selected. SelectedIndex then picks
            // the report; indexes other than 0, 3, 4 and 5 print nothing.
            if (CurrentItem!=null)
            {
                List<ReportParameter> Params = new List<ReportParameter>();
                // ClinicName is used by the reports printed directly here; index 4 goes through
                // ButtonPrintExecute, which does not receive these parameters.
                Params.Add(new ReportParameter("ClinicName", UserProfiles.LocationName));         
                switch (SelectedIndex)
                {
                    case 0:
                        if (UspBsPatient != null)
                        {
                            List<uspBsPatient> p = new List<uspBsPatient>();
                            p.Add(UspBsPatient);
                            ReportHelper.PrintPreview("PatientDtl", p, Params);
                        }
                        else
                        {
                            FrmMessageRemind.Show("请选择病人！");
                        }
                        break;
                    case 3:
                        if (LstUspPatBookDtlQry != null)
                        {
                            ReportHelper.PrintPreview("PatientBooking", LstUspPatBookDtlQry, Params);
                        }
                        break;
                    case 4:
                        // The invoice must exist, have a positive ID and not be cancelled. If it
                        // qualifies but its grouped totals are still empty, nothing prints and no
                        // message appears.
                        if (CurrentPatInvoice != null && CurrentPatInvoice.InvoId > 0 && !CurrentPatInvoice.IsCancel)
                        {
                            if (LstUspOuInvoiceInvItemGoupSumQry != null && LstUspOuInvoiceInvItemGoupSumQry.Count > 0)
                            {
                                ButtonPrintExecute(null);
                            }
                        }
                        else
                        {
                            FrmMessageRemind.Show("请选择收费单据！");
                        }
                        break;
                    case 5:
                        if (LstFollowPatient != null && LstFollowPatient.Count > 0)
                        {
                            ReportHelper.PrintPreview("PatientFollow", LstFollowPatient, Params);
                        }
                        break;
                }
            }
            
        }

        /// <summary>
        /// 按照费用查询日期查找费用信息
        /// </summary>
        /// <param name="parameter"></param>
        private void SearchClick(object parameter)
        {
            // Equal start and end times are accepted; only a start later than the end is rejected,
            // and nothing is loaded in that case.
            if (BeginTime > EndTime)
            {
                FrmMessageRemind.Show("开始时间不能大于结束时间！");
                return;
            }
            searchPatInvInfoLoader.BeginInvoke(LoaderDone, searchPatInvInfoLoader);
        }

        /// <summary>
        /// 后台加载结束：加载出错时提示错误
        /// </summary>
        private void LoaderDone(IAsyncResult ar)
        {
            // AsyncState is the Action that was started with BeginInvoke; calling EndInvoke on it
            // rethrows any exception raised on the worker thread. Without this the error would be
            // lost.
            try
            {
                ((Action)ar.AsyncState).EndInvoke(ar);
            }
            catch (Exception ex)
            {
                // The error dialog is marshalled to the UI thread, because this callback runs on
                // the worker thread.
                DispatcherHelper.CheckBeginInvokeOnUI(() => AlneDor.Client.Base.BaseForm.FrmShowError.Show(ex));
            }
        }

        /// <summary>
        /// 修改按钮点之后触发
        /// </summary>
        /// <param name="parameter"></param>
        private void ModifyPatientClickExecute(object parameter)
        {
            // Index 0 edits the patient, index 1 edits the selected medical record, and any other
            // index does nothing.
            switch (SelectedIndex)
            {
                case 0:
                    // The action delegate is invoked first; the patient ID is published to
                    // NewRegViewModel only afterwards, and only when it is positive.
                    if (action != null)
                    {
                        action();//修改
                        if (UspBsPatient.ID > 0)
                            SelfEventAggregator.Publish(UspBsPatient.ID, typeof(NewRegViewModel));
                    }
                    break;
                case 1:
                    if (parameter != null)
                        ModifyMedicalRecordExecute(parameter);
                    else
                        FrmMessageRemind.Show("请选择一项就诊病历！");
                    break;
            }
        }

        /// <summary>
        /// 打印就诊卡
        /// </summary>
        /// <param name="parameter"></param>
        private void PrintPatientCardCommandExecute(object parameter)
        {
            if (CurrentItem != null)
            {
                if (UspBsPatient != null)
                {
                    List<ReportParameter> reportParams = new List<ReportParameter>();
                    // The patient card is printed with its own parameter list, which has an "age"
                    // label and no ClinicName.
                    reportParams.Add(new ReportParameter("age", "Age:"));
                    List<uspBsPatient> p = new List<uspBsPatient>();
                    p.Add(UspBsPatient);
                    ReportHelper.PrintPreview("PatientCard", p, reportParams);
                }
                else
                {
                    FrmMessageRemind.Show("请选择病人！");
                }
            }
        }
        private void PrintEmrCommandExecute(object parameter)
        {
            if (CurrentPatient != null)
            {
                // The parameter must be a uspPatVisitRecord. Its visit ID and patient ID load the
                // full EMR, and a null result ends the command without a message.
                var currentModel = parameter as uspPatVisitRecord;
                if (currentModel == null)
                {
                    FrmMessageRemind.Show("请选择一项就诊病历！");
                    return;
                }
                AdEmr currentAdEmr = new AdEmr();
                currentAdEmr = AlneDor.Config.Service.OuClinicDiagnosis.LoadAllDocPatient(currentModel.PatOuHosInfo.ID, currentModel.PatOuHosInfo.PatID);
                if (currentAdEmr == null)
                    return;
                PrintHelper.ButtonPrintEmrExecute("AmmLiteEmr", CurrentPatient, currentAdEmr);
            }
            else
            {
                FrmMessageRemind.Show("请选择病人！");
            }
        }

        #region 自定义函数
        /// <summary>
        /// 打开新增预约挂号窗体
        /// </summary>
        /// <param name="parameter"></param>
        private void OpenNewBookingExecute(object parameter)
        {
            if (UspBsPatient!=null)
            {
                var window = RoleModuleTreeHelper.SelectWindow("AlneDor.Client.OuPatient.FrmNewEditBooking", true);
                if (window == null) return;
                // The patient ID is published before ShowDialog because ShowDialog blocks until
                // the dialog closes; publishing afterwards would reach the booking view model too
                // late.
                this.EventAggregatorInstance.Publish(UspBsPatient.ID, "FrmPatientAllInfoViewModel-FrmNewBookingViewModel-新增预约挂号");                
                window.ShowDialog();
            }

        }
        /// <summary>
        /// 打开跟随情况
        /// </summary>
        /// <param name="parameter"></param>
        private void OpenNewFollowExecute(object parameter)
        {
            if (UspBsPatient != null)
            {
                // A patient with no visit record for the current location cannot get a follow-up,
                // and the message below explains why.
                OuHosInfo ouHosInfo = OuPatientBusiness.GetOuHosInfoByID(UspBsPatient.ID, UserProfiles.LocationID);
                if (ouHosInfo != null)
                {
                    FollowPatient followPatient = new FollowPatient()
                    {
                        FollowTime = AlneDor.Config.Service.DBClientService.GetServerTime().Date,
                        PatID = ouHosInfo.PatId,
                        PatientName = ouHosInfo.Name,
                        MzRegID = ouHosInfo.ID,
                        OperID = UserProfiles.UserID,
                        OperTime = AlneDor.Config.Service.DBClientService.GetServerTime().Date
                    };
                    var window = RoleModuleTreeHelper.SelectWindow("FrmElereCord_1", "OpenNewFollow");
                    if (window != null)
                    {
                        this.EventAggregatorInstance.Publish(followPatient, "ReciprocalViewModel-NewFollowInfo");
                        window.ShowDialog();
                        // After the modal dialog closes, the follow-up list is reloaded here on
                        // the calling thread instead of through followLoader, so a newly saved
                        // follow-up shows at once.
                        LstFollowPatient = AlneDor.Config.Service.OuClinicDiagnosis.GetFollowPatientQry(UspBsPatient.ID);
                    }
                }
                else
                    FrmMessageRemind.Show("没有就诊信息或该病人信息被删除，不可以新增回访！");
            }
        }
        /// <summary>
        /// 打开病历信息
        /// </summary>
        /// <param name="parameter"></param>
        private void OpenNewRecordExecute(object parameter)
        {
            if (UspBsPatient != null)
            {
                // Only the patient-ID publish is supplied here; when it runs and how the window
                // opens are up to OpenNewRecordAction.
                OpenNewRecordAction(() =>
                {
                    EventAggregatorInstance.Publish(UspBsPatient.ID, "FrmElectRecordsViewModel-OpenNewRecord-PatID");
                });
            }
        }
       
        
        /// <summary>
        /// 打开加工单界面
        /// </summary>
        /// <param name="parameter"></param>
        private void OpenNewAssemblyExecute(object parameter)
        {
            if (UspBsPatient != null)
            {
                // As with follow-ups, a work sheet needs a visit record at the current location.
                // The ID is published before the modal dialog opens so the sheet view model
                // receives it.
                OuHosInfo ouHosInfo = AlneDor.Config.Business.OuPatientBusiness.GetOuHosInfoByID(UspBsPatient.ID, AlneDor.Config.UserProfiles.LocationID);
                if (ouHosInfo != null)
                {
                    var window = RoleModuleTreeHelper.SelectWindow("FrmElereCord_1", "OpenNewAssembly");
                    if (window != null)
                    {
                        EventAggregatorInstance.Publish(UspBsPatient.ID, "FrmWorkSheetViewModel-OpenNewAssembly-PatID");
                        window.ShowDialog();
                    }
                }
                else
                    FrmMessageRemind.Show("没有就诊信息或该病人信息被删除，不可以新增加工单！");
            }
        }
        /// <summary>
        /// 打开收费界面
        /// </summary>
        /// <param name="parameter"></param>
        private void OpenNewChargeExecute(object parameter)
        {
            if (UspBsPatient != null)
            {
                // Charging follows the same pattern: it needs a visit record at the current
                // location, and the patient ID is published before the dialog blocks.
                OuHosInfo ouHosInfo = AlneDor.Config.Business.OuPatientBusiness.GetOuHosInfoByID(UspBsPatient.ID, AlneDor.Config.UserProfiles.LocationID);
                if (ouHosInfo != null)
                {
                    var window = RoleModuleTreeHelper.SelectWindow("FrmElereCord_1", "OpenNewCharge");
                    if (window != null)
                    {
                        EventAggregatorInstance.Publish(UspBsPatient.ID, "FrmSimplifiedChargeViewModel-OpenNewCharge-PatID");
                        window.ShowDialog();
                    }
                }
                else
                    FrmMessageRemind.Show("没有就诊信息或该病人信息被删除，无法收费！");
            }
        }
        #endregion

        /// <summary>
        /// 收费单打印函数
        /// </summary>
        /// <param name="parameter"></param>        
        private void ButtonPrintExecute(object parameter)
        {            
            // CurrentPatInvoice must not be null. The invoice details are reloaded from the server
            // on every print, replacing whatever the background loader filled in earlier.
            LstUspOuInvoiceDtl = AlneDor.Config.Service.OuCharge.LoadRecipeChargeInfo2(CurrentPatInvoice.InvoId);
            PrintHelper.ButtonPrintExecute(CurrentPatInvoice.InvoNo, CurrentPatient, LstUspOuInvoiceDtl);
        }
        private List<ReportParameter> GetReportParameter1(OuInvoice invoice)
        {
            List<ReportParameter> paramList = new List<ReportParameter>();
            // The cash amount is looked up by the invoice ID and the pay-way name, then passed on
            // as text.
            var cashier = AlneDor.Config.Service.OuCharge.GetAmountByInvoIDPayWayName(invoice.ID, "现金");
            paramList.Add(new ReportParameter("Cash", cashier.ToString()));
            paramList.Add(new ReportParameter("Memo", invoice.Remark));
            paramList.Add(new ReportParameter("RegTime", invoice.InvoTime.ToString()));
            paramList.Add(new ReportParameter("Address", AlneDor.Config.UserProfiles.LocationAddress));
            paramList.Add(new ReportParameter("Telephone", AlneDor.Config.UserProfiles.LocationTelephone));
            paramList.Add(new ReportParameter("Sex", CurrentPatient.Sex));
            paramList.Add(new ReportParameter("OuHosTime", CurrentPatient.RegTime.ToString()));
            // VIP card number, level name and recharge balance are added only when the invoice has
            // a card ID above zero; the card and its level are each loaded by ID.
            if (invoice.VipCardID > 0)
            {
                var vipCard = AlneDor.Config.Service.DBClientService.GetModelByID<VipCard>(invoice.VipCardID);
                paramList.Add(new ReportParameter("VipCardNo", vipCard.CardNo));
                paramList.Add(new ReportParameter("VipLevel", AlneDor.Config.Service.DBClientService.GetModelByID<BsVipLevel>(vipCard.VipLevelID).Name));
                paramList.Add(new ReportParameter("VipBalance", AlneDor.Config.Business.OuPatientBusiness.GetRechargeBalanceByVipCardID(vipCard.ID).ToString()));
            }
            return paramList;
        }


        private List<ReportParameter> GetReportParameter(OuInvoice invoice, string reportFileName)
        {
            List<ReportParameter> paramList = new List<ReportParameter> ();
            paramList.Add(new ReportParameter("ClinicName", AlneDor.Config.UserProfiles.LocationName));
            // Logo bytes are Base64-encoded because report parameters carry strings. The logo goes
            // only to "CashierNewA4" or names containing "CashierNew241x", and only when the
            // location has a logo.
            if (AlneDor.Config.UserProfiles.HospitalLogo != null && (reportFileName == "CashierNewA4" ||reportFileName.Contains("CashierNew241x")))
            {
                paramList.Add(new ReportParameter("Logo", Convert.ToBase64String(AlneDor.Config.UserProfiles.HospitalLogo)));
            }
            // Only the exact 241x120 and 241x139 layouts get the QR code and its print flag. So
            // "CashierNew241x139" gets both logo and QR, while "CashierNewA4" gets the logo only.
            if (reportFileName == "CashierNew241x120" || reportFileName == "CashierNew241x139")
            {
                TwoDimensionCodeHelper two = new TwoDimensionCodeHelper(CurrentPatient.PatId);
                paramList.Add(new ReportParameter("PhotoQRcode", two.GetCodeString()));
                paramList.Add(new ReportParameter("IsPut", two.GetIsPrintCode().ToString()));
            }
            paramList.Add(new ReportParameter("Memo", invoice.Remark));
            paramList.Add(new ReportParameter("RegTime", invoice.InvoTime.ToString()));
            paramList.Add(new ReportParameter("Address", AlneDor.Config.UserProfiles.LocationAddress));
            paramList.Add(new ReportParameter("Telephone", AlneDor.Config.UserProfiles.LocationTelephone));
            // VIP details follow the same rule as in GetReportParameter1: they are added only for
            // a positive card ID, with the level name and balance looked up from that card.
            if (invoice.VipCardID > 0)
            {
                var vipCard = AlneDor.Config.Service.DBClientService.GetModelByID<VipCard>(invoice.VipCardID);
                paramList.Add(new ReportParameter("VipCardNo", vipCard.CardNo));
                paramList.Add(new ReportParameter("VipLevel", AlneDor.Config.Service.DBClientService.GetModelByID<BsVipLevel>(vipCard.VipLevelID).Name));
                paramList.Add(new ReportParameter("VipBalance", AlneDor.Config.Business.OuPatientBusiness.GetRechargeBalanceByVipCardID(vipCard.ID).ToString()));
            }
            return paramList;
        }
    }
}
