using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using AlneDor.Client.Base;
using AlneDor.Client.Base.BaseForm;
using AlneDor.Config;
using AlneDor.Config.Service;
using AlneDor.Model;
using AlneDor.Model.Custom;
using AlneDor.Model.Parameter;
using AlneDor.MvvmFrame.Auxiliary;
using AlneDor.Reports;
using AlneDor.Toolkit;
using Microsoft.Reporting.WinForms;
using Microsoft.Win32;
using OuPatientBusiness = AlneDor.Config.Business.OuPatientBusiness;

namespace AlneDor.ViewModel.OuPatient
{
    /// <summary>
    /// 病人全部信息：属性、命令与各页数据加载
    /// </summary>
    public partial class FrmPatientAllInfoViewModel
    {
        #region 字段
        private bool _isWindow;
        private bool _CanCancel;
        /// <summary>当前病人的报告文件是否正在下载</summary>
        private bool CurPatDownLoading;
        /// <summary>修改病人资料</summary>
        public Action action;
        /// <summary>复制文件的取消标记</summary>
        private System.Threading.CancellationTokenSource CancelTokenSourceCopy;
        /// <summary>修改就诊病历</summary>
        public Action<IdToothCaseHistory> action_1;
        #endregion

        #region 属性
        /// <summary>是否可修改</summary>
        public bool ModifyIsEnabled
        {
            get { return _modifyIsEnabled; }
            set { SetProperty(ref _modifyIsEnabled, value); }
        }

        /// <summary>是否可打印</summary>
        public bool CanPrint
        {
            get { return _canPrint; }
            set { SetProperty(ref _canPrint, value); }
        }

        /// <summary>是否显示敏感信息（Visible/Collapsed）</summary>
        public string CanSeeIllness
        {
            get { return _canSeeIllness; }
            set { SetProperty(ref _canSeeIllness, value); }
        }

        /// <summary>体检记录</summary>
        public ObservableCollection<TJRecordsInfo> TJRecords
        {
            get { return _tjRecords; }
        }

        /// <summary>会员卡充值记录</summary>
        public ObservableCollection<RechargeRecords> VIPCardList
        {
            get { return _vipCardList; }
        }

        /// <summary>当前页签，切换即加载该页数据</summary>
        public int SelectedIndex
        {
            get { return _selectedIndex; }
            set
            {
                SetProperty(ref _selectedIndex, value);
                if (CurrentPatient != null)
                    RefreshTabItemData();
            }
        }

        /// <summary>体检总检信息</summary>
        public uspTjTotalSummary CurrentTjTotalSummary
        {
            get { return _tjTotalSummary; }
            set { SetProperty(ref _tjTotalSummary, value); }
        }

        /// <summary>体检项目结果</summary>
        public List<uspTjItemRecordResult> CurrentLstTjItemRecordResult
        {
            get { return _lstTjItemRecordResult; }
            set { SetProperty(ref _lstTjItemRecordResult, value); }
        }

        /// <summary>回访记录</summary>
        public List<UspFollowPatientQry> LstFollowPatient
        {
            get { return _lstFollowPatient; }
            set { SetProperty(ref _lstFollowPatient, value); }
        }

        /// <summary>收费单据（全部）</summary>
        public List<UspPatInvoiceInfo> TempUspPatInvoiceInfo
        {
            get { return _tempUspPatInvoiceInfo; }
            set { SetProperty(ref _tempUspPatInvoiceInfo, value); }
        }

        /// <summary>收费单据（显示）</summary>
        public List<UspPatInvoiceInfo> LstUspPatInvoiceInfo
        {
            get { return _lstUspPatInvoiceInfo; }
            set { SetProperty(ref _lstUspPatInvoiceInfo, value); }
        }

        /// <summary>单据发票项目汇总</summary>
        public List<uspOuInvoiceInvItemGoupSumQry> LstUspOuInvoiceInvItemGoupSumQry
        {
            get { return _lstUspOuInvoiceInvItemGoupSumQry; }
            set { SetProperty(ref _lstUspOuInvoiceInvItemGoupSumQry, value); }
        }

        /// <summary>单据收费明细</summary>
        public List<uspOuInvoiceDtlQry> LstUspOuInvoiceDtl
        {
            get { return _lstUspOuInvoiceDtl; }
            set { SetProperty(ref _lstUspOuInvoiceDtl, value); }
        }

        /// <summary>单据合计</summary>
        public double AllAmount
        {
            get { return _allAmount; }
            set { SetProperty(ref _allAmount, value); }
        }

        /// <summary>加工单</summary>
        public List<RptWorkSheet> LstRptWorkSheet
        {
            get { return _lstRptWorkSheet; }
            set { SetProperty(ref _lstRptWorkSheet, value); }
        }

        /// <summary>照片加载中</summary>
        public bool ProgressIsBusy
        {
            get { return _progressIsBusy; }
            set { SetProperty(ref _progressIsBusy, value); }
        }

        /// <summary>二维码加载中</summary>
        public bool ProgressQRcodeIsBusy
        {
            get { return _progressQRcodeIsBusy; }
            set { SetProperty(ref _progressQRcodeIsBusy, value); }
        }

        /// <summary>报告文件</summary>
        public ObservableCollection<FileTempate> FileList
        {
            get { return _fileList; }
            set { SetProperty(ref _fileList, value); }
        }

        /// <summary>下载项</summary>
        public ObservableCollection<DownloadItem> DownloadItems
        {
            get { return _downloadItems; }
            set { SetProperty(ref _downloadItems, value); }
        }

        /// <summary>是否显示下载项</summary>
        public bool IsShowDownloads
        {
            get { return _isShowDownloads; }
            set { SetProperty(ref _isShowDownloads, value); }
        }

        /// <summary>忙碌提示（提示信息、是否忙碌）</summary>
        public KeyValuePair<string, bool> BusyMessagePair
        {
            get { return _busyMessagePair; }
            set { SetProperty(ref _busyMessagePair, value); }
        }

        /// <summary>通话记录</summary>
        public List<OuCommunicateLog> LstOuCommunicateLog
        {
            get { return _lstOuCommunicateLog; }
            set { SetProperty(ref _lstOuCommunicateLog, value); }
        }

        /// <summary>录音文件</summary>
        public List<FileInfo> LstRecordFile
        {
            get { return _lstRecordFile; }
            set { SetProperty(ref _lstRecordFile, value); }
        }
        #endregion

        #region 命令
        public ICommand ImageMouseDoubleClickCommand { get; private set; }
        public ICommand UserControlLoadedCommand { get; private set; }
        public ICommand UserControlUnLoadedCommand { get; private set; }
        public ICommand SaveItemClickCommand { get; private set; }
        public ICommand NewItemClickCommand { get; private set; }
        public ICommand DeleteClickCommand { get; private set; }
        public ICommand PatInvoiceClickCommand { get; private set; }
        public ICommand CancelChargeCommand { get; private set; }
        public ICommand SearchClickCommand { get; private set; }
        public ICommand ModifyPatientCommand { get; private set; }
        public ICommand OpenNewBookingCommand { get; private set; }
        public ICommand OpenNewFollowCommand { get; private set; }
        public ICommand OpenNewRecordCommand { get; private set; }
        public ICommand OpenNewAssemblyCommand { get; private set; }
        public ICommand OpenNewChargeCommand { get; private set; }
        public ICommand RefreshTabItemDataCommand { get; private set; }
        public ICommand ItemsClickCommand { get; private set; }
        public ICommand ModifyMedicalRecordCommand { get; private set; }
        public ICommand PrintTjReportCommand { get; private set; }
        public ICommand GetDetailsCommand { get; private set; }
        public ICommand PrintGuideTipsCommand { get; private set; }
        public ICommand PlayRecordFileCommand { get; private set; }
        public ICommand GetTJItemResultDetailsCommand { get; private set; }
        public ICommand DetermineFileHandleCommand { get; private set; }
        public ICommand DownloadFileCommand { get; private set; }
        public ICommand ReDownloadFileCommand { get; private set; }
        public ICommand OpenFileCommand { get; private set; }
        public ICommand OpenRootDirectoryCommand { get; private set; }
        public ICommand DeleteFileCommand { get; private set; }
        public ICommand GetMenuCommandsCommand { get; private set; }
        public ICommand PrintPatientCardCommand { get; private set; }
        public ICommand PrintEmrCommand { get; private set; }
        public ICommand ModifyGuideTipsCommand { get; private set; }
        #endregion

        #region 初始化
        /// <summary>
        /// 收费类型等基础资料
        /// </summary>
        private void LoadResource()
        {
            _lstBsInvMzItem = Config.Common.UtilsLocCache.GetCache<BsInvMzItem>(t => t.IsActive);
        }
        #endregion

        #region 各页数据
        /// <summary>病人资料与照片、二维码</summary>
        private void LoadUspBsPatient()
        {
            if (CurrentPatient == null)
                return;
            UspBsPatient = AlneDor.Config.Service.OuPatient.GetUspBsPatient(CurrentPatient.PatId, UserProfiles.LocationID);
            if (UspBsPatient != null)
            {
                TaskAsyncGetPhoto();
                TaskAsyncGetPhotoQRcode();
            }
        }

        /// <summary>就诊记录</summary>
        private void GeLstHistoryVisitRecord()
        {
            if (CurrentPatient != null)
                LstHistoryVisitRecord = OuPatientBusiness.GetLstVistRecordByPatID(CurrentPatient.PatId);
        }

        /// <summary>体检记录</summary>
        private void GetTJRecords()
        {
            if (CurrentPatient == null)
                return;
            _tjRecords = new ObservableCollection<TJRecordsInfo>(OuPatientBusiness.GetTJRecordsByPatID(CurrentPatient.PatId)
                .Select(t => new TJRecordsInfo { TJTotalSummaryInfo = t }));
            RaisePropertyChanged("TJRecords");
        }

        /// <summary>预约记录</summary>
        private void GetBookingList()
        {
            if (CurrentPatient == null)
                return;
            LstUspPatBookDtlQry = GetPatBookDtl(CurrentPatient.PatId);
        }

        /// <summary>预约记录（后台加载）</summary>
        private void LoadUspPatBookDtlQry()
        {
            List<UspPatBookDtlQry> list = GetPatBookDtl(CurrentPatient.PatId);
            DispatcherHelper.CheckBeginInvokeOnUI(() => LstUspPatBookDtlQry = list);
        }

        /// <summary>病人的预约（预约日期、时段、医生）</summary>
        private static List<UspPatBookDtlQry> GetPatBookDtl(int patId)
        {
            return DBClientService.GetList<OuHosInfo>("PatId = @0 and IsPreReg and IsCancel = 0 and !IsHide", patId)
                .OrderByDescending(t => t.PRERegTime)
                .Select(t => new UspPatBookDtlQry
                {
                    PreRegTime = t.PRERegTime,
                    PreRegTimeSpan = t.TimeBegin + "-" + t.TimeEnd,
                    DoctorName = t.DoctorId > 0 ? Config.Common.UtilsLocCache.GetCacheByID<BsUser>(t.DoctorId).Name : string.Empty
                }).ToList();
        }

        /// <summary>收费单据</summary>
        private void LoadUspPatInvoiceInfo()
        {
            List<UspPatInvoiceInfo> list = OuCharge.GetPatInvoiceInfoByPatId(CurrentPatient.PatId, UserProfiles.LocationID).OrderByDescending(t => t.InvoiceOperTime).ToList();
            DispatcherHelper.CheckBeginInvokeOnUI(() =>
            {
                TempUspPatInvoiceInfo = list;
                LstUspPatInvoiceInfo = list;
            });
        }

        /// <summary>按开始、结束时间筛选收费单据</summary>
        private void LoadUspSearchPatInvInfoLoader()
        {
            if (TempUspPatInvoiceInfo == null || TempUspPatInvoiceInfo.Count == 0)
                TempUspPatInvoiceInfo = OuCharge.GetPatInvoiceInfoByPatId(CurrentPatient.PatId, UserProfiles.LocationID).OrderByDescending(t => t.InvoiceOperTime).ToList();
            List<UspPatInvoiceInfo> list = TempUspPatInvoiceInfo.FindAll(t => t.InvoiceOperTime >= BeginTime.Date && t.InvoiceOperTime < EndTime.Date.AddDays(1));
            DispatcherHelper.CheckBeginInvokeOnUI(() => LstUspPatInvoiceInfo = list);
        }

        /// <summary>选中单据的收费明细与发票项目汇总</summary>
        private void LoadUspOuInvoiceInvItemGoupSumQry()
        {
            if (CurrentPatInvoice == null)
                return;
            List<uspOuInvoiceDtlQry> dtls = OuCharge.LoadRecipeChargeInfo2(CurrentPatInvoice.InvoId);
            List<uspOuInvoiceInvItemGoupSumQry> sums = dtls.GroupBy(t => t.FeeName)
                .Select(g => new uspOuInvoiceInvItemGoupSumQry { Name = g.Key, Amount = g.Sum(t => t.Amount), AmountPay = g.Sum(t => t.AmountPay) }).ToList();
            DispatcherHelper.CheckBeginInvokeOnUI(() =>
            {
                LstUspOuInvoiceDtl = dtls;
                LstUspOuInvoiceInvItemGoupSumQry = sums;
                AllAmount = dtls.Sum(t => t.Amount);
            });
        }

        /// <summary>加工单</summary>
        private void LoadWorkSheetData()
        {
            List<RptWorkSheet> list = OuClinicDiagnosis.GetStrWhereRptWorkSheet(DateTime.MinValue, DateTime.MaxValue, CurrentPatient.PatId.ToString(), string.Empty, 0, 0, 0, 0, 0);
            DispatcherHelper.CheckBeginInvokeOnUI(() => LstRptWorkSheet = list);
        }

        /// <summary>就诊病历：病人的各次就诊</summary>
        private void LoadHostotyCord()
        {
            List<IdToothCaseHistory> list = DBClientService.GetList<OuHosInfo>("PatId = @0 and IsCancel = 0", CurrentPatient.PatId)
                .OrderByDescending(t => t.RegTime)
                .Select(t => new IdToothCaseHistory { ToothHistory = t }).ToList();
            DispatcherHelper.CheckBeginInvokeOnUI(() => LstIdToothCaseHistory = list);
        }

        /// <summary>回访记录</summary>
        private void LoadFollowPatient()
        {
            List<UspFollowPatientQry> list = OuClinicDiagnosis.GetFollowPatientQry(CurrentPatient.PatId);
            DispatcherHelper.CheckBeginInvokeOnUI(() => LstFollowPatient = list);
        }

        /// <summary>体检记录（后台加载）</summary>
        private void LoadTjRecord()
        {
            DispatcherHelper.CheckBeginInvokeOnUI(GetTJRecords);
        }

        /// <summary>通话记录与录音</summary>
        private void PhoneCallLoader()
        {
            DispatcherHelper.CheckBeginInvokeOnUI(() => GetLstOuCommunicateLog(CurrentPatient.PatId));
        }

        /// <summary>会员卡</summary>
        private void GetVIPCardList()
        {
            _vipCardList = new ObservableCollection<RechargeRecords>(AlneDor.Config.Service.OuPatient.GetLstVipCardByPatIDOrVipCardID(CurrentPatient.PatId, 0)
                .Select(t => new RechargeRecords { VIPCardInfo = t }));
            RaisePropertyChanged("VIPCardList");
        }

        /// <summary>会员卡消费详情</summary>
        private void GetVIPConsumingRecords(object parameter)
        {
            if (parameter is RechargeRecords)
                Rfl_SetSelectedItem(parameter);
        }

        /// <summary>体检项目结果</summary>
        private void GetTJItemRecordResultList(object parameter)
        {
            if (parameter is TJRecordsInfo)
                TJRecords_SetSelectedItem(parameter);
        }

        /// <summary>采购订单</summary>
        private void GetPurchaseOrders()
        {
            _purchaseOrders = new ObservableCollection<PurchaseOrder>(DBClientService.GetAllList<PurchaseOrder>());
        }

        /// <summary>采购页面</summary>
        private void GetPurchaseWebBrowser()
        {
            if (_purchaseWebBrowser == null)
                _purchaseWebBrowser = new WebBrowser();
        }

        /// <summary>订单明细</summary>
        private void GetPurchaseOrderDtl(object parameter)
        {
            if (parameter is PurchaseOrder)
                _purchaseOrders = new ObservableCollection<PurchaseOrder>(new[] { DBClientService.GetModelByID<PurchaseOrder>((parameter as PurchaseOrder).ID) });
        }

        /// <summary>保存订单回执状态</summary>
        private void SaveOrderStatus(object parameter)
        {
            PurchaseOrder order = parameter as PurchaseOrder;
            if (order == null)
                return;
            order.IsModify = true;
            if (DBClientService.Update(order))
                FrmMessageRemind.Show("保存成功！");
        }
        #endregion

        #region 收费
        /// <summary>
        /// 退号、退费：作废选中的收费单据
        /// </summary>
        private void CancelCharge()
        {
            if (!CanCancel || CurrentPatInvoice == null)
            {
                FrmMessageRemind.Show("请选择未作废的收费单据！");
                return;
            }
            if (FrmMessageBox.ShowDialog(string.Format("您确定要作废病人【{0}】的{1}收费单据吗？", CurrentPatient.PatientName, _invoice.InvoNo), "系统提示") != true)
                return;
            PMCancelCharge parameter = new PMCancelCharge
            {
                HospitalID = UserProfiles.HospitalID,
                LocationID = UserProfiles.LocationID,
                CancelOperID = UserProfiles.UserID,
                CancelMemo = "作废",
                OuInvoiceInfo = _invoice,
                RealTimeReduction = Config.Common.Utils.GetSystemSettingEx("IsRealTimeReduction") == "1"
            };
            ReturnValue result = OuCharge.CancelChargeNew(parameter);
            if (result.ErrorCode == 0)
            {
                FrmMessageRemind.Show("作废成功");
                TempUspPatInvoiceInfo = null;
                CurrentPatInvoice = null;
                patInvInfoLoader.BeginInvoke(LoaderDone, patInvInfoLoader);
            }
            else
                FrmMessageRemind.Show("作废失败" + result.ErrorMsg);
        }
        #endregion

        #region 打印
        /// <summary>
        /// 打印体检导检单
        /// </summary>
        private void PrintGuideTips(object parameter)
        {
            uspTjTotalSummary summary = parameter as uspTjTotalSummary;
            if (summary == null)
                return;
            List<PrintGuideTips> list = OuClinicDiagnosis.GetTreatmentPlanByHosID(summary.MZRegID).Where(t => t.LsRepType == 3)
                .Select(t =>
                {
                    BsTjItem bsTj = Config.Common.UtilsLocCache.GetCacheEntity<BsTjItem>(o => o.Code == t.Code);
                    return new PrintGuideTips
                    {
                        TJItemName = t.Name,
                        TJLocationName = t.TjLocationName,
                        GuideTips = bsTj != null ? bsTj.GuideTips : " ",
                        OrderBy = bsTj != null ? bsTj.OrderBy : 0
                    };
                }).ToList();
            if (list.Count == 0)
                return;
            List<ReportParameter> param = new List<ReportParameter>();
            param.Add(new ReportParameter("LocationName", UserProfiles.LocationName));
            param.Add(new ReportParameter("PatientName", summary.PatientName));
            param.Add(new ReportParameter("Age", summary.AgeString));
            param.Add(new ReportParameter("Sex", summary.Sex));
            param.Add(new ReportParameter("CardNo", summary.CardNo));
            param.Add(new ReportParameter("TJDate", summary.RegTime.ToString("yyyy-MM-dd")));
            ReportHelper.PrintPreview("TJGuideTips", list, param);
        }
        #endregion

        #region 报告文件
        /// <summary>病人的报告文件（服务器与本地）</summary>
        private void GetFileList(int patID, string patName)
        {
            BusyMessagePair = new KeyValuePair<string, bool>("正在检取报告文件，请稍后...", true);
            DispatcherHelper.Initialize();
            GetFileInfoList(patID, patName);
        }

        private void RefreshFileList()
        {
            if (CurrentPatient != null)
                GetFileList(CurrentPatient.PatId, CurrentPatient.PatientName);
        }

        /// <summary>
        /// 报告文件列表项：本地文件为已下载，服务器文件为未下载
        /// </summary>
        private FileTempate SetFileInfo(FileInfo info, FileType type, bool isLocalFile, string fileLink, string filePath = "")
        {
            return SetFileInfo(info.Name, info.CreationTime, info.LastWriteTime, info.Length, type, isLocalFile, fileLink, filePath);
        }

        private FileTempate SetFileInfo(string name, DateTime creationTime, DateTime lastWriteTime, long length, FileType type, bool isLocalFile, string fileLink, string filePath = "")
        {
            return new FileTempate
            {
                Name = name,
                CreationTime = creationTime,
                LastWriteTime = lastWriteTime,
                FileSize = length >= 1024 * 1024 ? (length / 1024.0 / 1024.0).ToString("0.00") + "MB" : (length / 1024.0).ToString("0.00") + "KB",
                Status = (int)type,
                IsLocalFile = isLocalFile,
                FileLink = fileLink,
                FilePath = filePath,
                CommandList = GetCommandList(type, isLocalFile)
            };
        }

        /// <summary>文件右键菜单</summary>
        private List<CommandInfo> GetCommandList(FileType type, bool isLocalFile)
        {
            bool local = type == FileType.Local;
            return new List<CommandInfo>
            {
                new CommandInfo { CmdName = "下载", Command = DownloadFileCommand, IsCmdEditable = !local && !isLocalFile },
                new CommandInfo { CmdName = "打开", Command = OpenFileCommand, IsCmdEditable = local },
                new CommandInfo { CmdName = "打开文件位置", Command = OpenRootDirectoryCommand, IsCmdEditable = local },
                new CommandInfo { CmdName = "重新下载", Command = ReDownloadFileCommand, IsCmdEditable = local && !isLocalFile },
                new CommandInfo { CmdName = "删除", Command = DeleteFileCommand, IsCmdEditable = local },
                new CommandInfo { CmdName = "删除服务器文件", Command = DeleteServerFileCommand, IsCmdEditable = !isLocalFile },
                new CommandInfo { CmdName = "上传", Command = UpLoadFileCommand, IsCmdEditable = local && isLocalFile }
            };
        }

        /// <summary>按文件取右键菜单</summary>
        private void GetMenuCommands(object parameter)
        {
            FileTempate file = parameter as FileTempate;
            if (file != null)
                _menuCommandList = file.CommandList = GetCommandList((FileType)file.Status, file.IsLocalFile);
        }

        /// <summary>双击：已下载的打开，未下载的下载</summary>
        private void DetermineFileHandle(object parameter)
        {
            FileTempate file = parameter as FileTempate;
            if (file == null)
                return;
            if (file.Status == (int)FileType.Local)
                OpenFile(file);
            else
                DownloadFile(file);
        }

        /// <summary>下载服务器上的报告文件</summary>
        private void DownloadFile(object parameter)
        {
            FileTempate file = parameter as FileTempate;
            if (file == null || file.IsLocalFile || file.Status == (int)FileType.Local)
                return;
            string serverPath = file.FileLink + @"\" + file.Name;
            string localDirectory = _PatientFile + @"\" + CurrentPatient.PatId + @"\ReportFile";
            Directory.CreateDirectory(localDirectory);
            DownloadItem downloadItem = new DownloadItem(serverPath, localDirectory + @"\" + file.Name, AsyncTaskDownFileToStream, null);
            if (DownloadItems.Any(t => t == downloadItem))
                return;
            Global.CacheDownloadItems.Add(new KeyValuePair<int, DownloadItem>(CurrentPatient.PatId, downloadItem));
            DownloadItems.Add(downloadItem);
            IsShowDownloads = true;
            downloadItem.Start();
        }

        /// <summary>删除本地文件后重新下载</summary>
        private void ReDownloadFile(object parameter)
        {
            FileTempate file = parameter as FileTempate;
            if (file == null || file.IsLocalFile)
                return;
            string localPath = file.FilePath + @"\" + file.Name;
            if (File.Exists(localPath))
                File.Delete(localPath);
            file.Status = (int)FileType.Server;
            file.FilePath = string.Empty;
            DownloadFile(file);
        }

        /// <summary>在后台下载</summary>
        private void AsyncTaskDownFileToStream(string url, string path, Func<bool> cancelAction, Func<bool> pauseAction, Action<int, long, long> progressAction, Action<bool, string> completeAction)
        {
            Task.Factory.StartNew(() => DownloadFile(url, path, cancelAction, pauseAction, progressAction, completeAction));
        }

        /// <summary>去掉指定文件的下载项</summary>
        private void DeleteDownloadItem(string serverPath, string fileName)
        {
            DownloadItem item = DownloadItems.FirstOrDefault(p => p.DownloadFilePath.Contains(serverPath) && p.Name.EndsWith(fileName));
            if (item == null)
                return;
            Global.CacheDownloadItems.RemoveAll(p => p.Value == item);
            DownloadItems.Remove(item);
        }

        /// <summary>打开文件</summary>
        private void OpenFile(object parameter)
        {
            FileTempate file = parameter as FileTempate;
            if (file == null)
                return;
            string path = file.FilePath + @"\" + file.Name;
            if (File.Exists(path))
                Process.Start(path);
            else
            {
                FrmMessageRemind.Show("此文件不存在，可能已被删除或移动到其他位置！");
                RefreshFileList();
            }
        }

        /// <summary>打开文件所在目录</summary>
        private void OpenRootDirectory(object parameter)
        {
            FileTempate file = parameter as FileTempate;
            if (file == null)
                return;
            if (File.Exists(file.FilePath + @"\" + file.Name))
                Process.Start("Explorer.exe", @"/select," + file.FilePath + @"\" + file.Name);
            else if (Directory.Exists(file.FilePath))
                Process.Start(file.FilePath);
            else
                FrmMessageRemind.Show("文件夹不存在！");
        }

        /// <summary>删除本地文件</summary>
        private void DeleteFile(object parameter)
        {
            FileTempate file = parameter as FileTempate;
            if (file == null)
                return;
            string path = file.FilePath + @"\" + file.Name;
            if (File.Exists(path))
                File.Delete(path);
            DeleteDownloadItem(file.FileLink, file.Name);
            RefreshFileList();
        }

        /// <summary>导入文件到病人报告目录</summary>
        private void Input()
        {
            OpenFileDialog dialog = new OpenFileDialog { Filter = "所有文件 (*.*)|*.*", RestoreDirectory = true };
            if (dialog.ShowDialog() != true)
                return;
            string directory = _PatientFile + string.Format(@"\{0}\ReportFile", CurrentPatient.PatId);
            Directory.CreateDirectory(directory);
            File.Copy(dialog.FileName, directory + @"\" + dialog.SafeFileName, true);
            RefreshFileList();
        }

        /// <summary>拖入文件到病人报告目录</summary>
        private void ListBoxDrop(EventInformation<RoutedEventArgs> eventInfo)
        {
            DragEventArgs e = eventInfo.EventArgs as DragEventArgs;
            if (e == null || !e.Data.GetDataPresent(DataFormats.FileDrop))
                return;
            string[] paths = e.Data.GetData(DataFormats.FileDrop) as string[];
            string directory = _PatientFile + string.Format(@"\{0}\ReportFile", CurrentPatient.PatId);
            Directory.CreateDirectory(directory);
            foreach (string path in paths.Where(File.Exists))
                File.Copy(path, directory + @"\" + Path.GetFileName(path), true);
            RefreshFileList();
        }
        #endregion
    }
}
