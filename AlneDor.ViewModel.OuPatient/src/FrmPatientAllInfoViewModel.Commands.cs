/*
 * Connects the patient detail view to its actions and to messages from other modules. Init builds
 * one command per view action, most of them forwarding the command parameter to a handler method,
 * and stores the Load* methods in loader fields. SubscribeInit registers with several event
 * aggregators. Through these, booking, index, quick-entry and patient-query modules can swap the
 * current patient, and a tooth-chart module can hand over report parameters. Other code can also
 * ask for the selected case-history ID. Several handlers read CurrentPatient.PatId, so a patient
 * must be set before those actions run. The CurrentPatInvoice setter derives CanCancel by looking
 * the invoice up each time it is assigned.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Media.Imaging;

using AlneDor.Config;
using AlneDor.IServices.OuSystem;
using AlneDor.MvvmFrame.Auxiliary;
using AlneDor.Model;
using AlneDor.Model.Custom;
using AlneDor.Model.Parameter;
using AlneDor.Reports;
using AlneDor.Client.Base;
using AlneDor.Client.Base.BaseForm;
using System.Windows.Documents;
using System.Windows.Threading;
using AlneDor.Config.Service;

using Microsoft.Reporting.WinForms;

using Oraycn.MFile;
using System.Windows.Controls.Primitives;
using System.Windows.Markup;
using System.Net.Ftp;
using System.Threading.Tasks;
using System.Net.Sockets;
using System.Net.NetworkInformation;

namespace AlneDor.ViewModel.OuPatient
{
    public partial class FrmPatientAllInfoViewModel : ViewModelBase
    {
        #region --初始化命令--

        /// <summary>
        /// Creates every command the view binds to and fills the loader fields. Commands are only
        /// assigned here, so this must run before the view invokes any of them. Most commands wrap
        /// their handler in a lambda that forwards the command parameter. The loaded and unloaded
        /// commands take the handler method groups directly.
        /// </summary>
        void Init()
        {
            //图片双击事件
            this.ImageMouseDoubleClickCommand = new ViewModelCommand((parameter) =>
            {
                this.ImageMouseDoubleClickExecute(parameter);
            });
            //加载视图命令
            this.UserControlLoadedCommand = new ViewModelCommand(this.UserControlLoadedExecute);
            //卸载视图命令
            this.UserControlUnLoadedCommand = new ViewModelCommand(this.UserControlUnLoadedExecute);
            //保存
            this.SaveItemClickCommand = new ViewModelCommand(parameter =>
            {
                // The command parameter is ignored, because Save takes no argument.
                Save();
            });
            //新增
            this.NewItemClickCommand = new ViewModelCommand((parameter) =>
            {
                NewItemClickExecute(parameter);
            });
            //删除
            this.DeleteClickCommand = new ViewModelCommand((parameter) =>
            {
                DeleteClickExecute(parameter);
            });
            //打印记录单
            this.PrintCommand = new ViewModelCommand((parameter) =>
            {
                PrintExecute(parameter);
            });
            //电子发票
            this.PatInvoiceClickCommand = new ViewModelCommand((parameter) =>
            {
                PatInvoiceClickExecute(parameter);
            });
            //退号 - 退费
            CancelChargeCommand = new ViewModelCommand(parameter =>
            {
                CancelCharge();
            });
            //检索
            this.SearchClickCommand = new ViewModelCommand(parameter =>
            {
                SearchClick(parameter);
            });
            //修改病人信息
            ModifyPatientCommand = new ViewModelCommand(parameter =>
            {
                ModifyPatientClickExecute(parameter);
            });

            // Stores the load methods as delegates in the loader fields, so other code can run a
            // loader through its field instead of naming the method. Each one is a method group,
            // so no loading happens here.
            workSheetLoader = LoadWorkSheetData;
            hostotyCordLoader = LoadHostotyCord;
            patInvInfoLoader = LoadUspPatInvoiceInfo;
            invItemLoader = LoadUspOuInvoiceInvItemGoupSumQry;
            patBookDtlLoader = LoadUspPatBookDtlQry;
            followLoader = LoadFollowPatient;
            historyRecordLoader = LoadTjRecord;
            searchPatInvInfoLoader = LoadUspSearchPatInvInfoLoader;
            phoneCallLoader = PhoneCallLoader;

            //打开新的预约
            this.OpenNewBookingCommand = new ViewModelCommand((parameter) =>
            {
                this.OpenNewBookingExecute(parameter);
            });
            //打开新的随访
            this.OpenNewFollowCommand = new ViewModelCommand((parameter) =>
            {
                this.OpenNewFollowExecute(parameter);
            });
            //打开新的病历
            this.OpenNewRecordCommand = new ViewModelCommand((parameter) =>
            {
                this.OpenNewRecordExecute(parameter);
            });
            //打开新的报道
            this.OpenNewAssemblyCommand = new ViewModelCommand((parameter) =>
            {
                this.OpenNewAssemblyExecute(parameter);
            });
            //打开新的划价收费
            this.OpenNewChargeCommand = new ViewModelCommand((parameter) =>
            {
                this.OpenNewChargeExecute(parameter);
            });
            //刷新分页数据
            this.RefreshTabItemDataCommand = new ViewModelCommand((parameter) =>
            {
                this.RefreshTabItemData();
            });
            //门诊日志
            this.ItemsClickCommand = new ViewModelCommand((parameter) => 
            {
                this.ItemsClickExecute(parameter);
            });
            //体检病史
            this.ModifyMedicalRecordCommand = new ViewModelCommand((parameter) =>
            { 
                ModifyMedicalRecordExecute(parameter);
            });
            //体检检索
            this.SearchCommand = new ViewModelCommand((parameter) =>
            {
                // This is separate from SearchClickCommand above; it routes to Search, which
                // handles the invoice tab.
                this.Search(parameter);
            });
            //体检报告
            this.PrintTjReportCommand = new ViewModelCommand((parameter) =>
            {
                this.PrintTjReport(parameter);
            });
            //显示消费详情
            this.GetDetailsCommand = new ViewModelCommand((parameter) =>
            {
                this.GetVIPConsumingRecords(parameter);
            });
            //打印导检单
            this.PrintGuideTipsCommand = new ViewModelCommand((parameter) =>
            {
                this.PrintGuideTips(parameter);
            });
            //播放录音文件
            this.PlayRecordFileCommand = new ViewModelCommand((parameter) =>
            {
                this.PlayRecordFile(parameter);
            });
            //获取体检项目结果
            this.GetTJItemResultDetailsCommand = new ViewModelCommand((parameter) =>
            {
                this.GetTJItemRecordResultList(parameter);
            });
            //文件处理命令
            this.DetermineFileHandleCommand = new ViewModelCommand((parameter) =>
            {
                this.DetermineFileHandle(parameter);
            });
            //下载文件
            this.DownloadFileCommand = new ViewModelCommand((parameter) =>
            {
                this.DownloadFile(parameter);
            });
            //重新下载文件
            this.ReDownloadFileCommand = new ViewModelCommand((parameter) =>
            {
                this.ReDownloadFile(parameter);
            });
            //打开文件
            this.OpenFileCommand = new ViewModelCommand((parameter) =>
            {
                this.OpenFile(parameter);
            });
            //打开所在根目录
            this.OpenRootDirectoryCommand = new ViewModelCommand((parameter) =>
            {
                this.OpenRootDirectory(parameter);
            });
            //删除本地文件
            this.DeleteFileCommand = new ViewModelCommand((parameter) =>
            {
                this.DeleteFile(parameter);
            });
            //根据文件类型生成表单3菜单
            this.GetMenuCommandsCommand = new ViewModelCommand((parameter) =>
            {
                this.GetMenuCommands(parameter);
            });
            //上传文件
            this.UpLoadFileCommand = new ViewModelCommand((parameter) =>
            {
                this.UpLoadFile(parameter);
            });
            //删除服务器上的文件
            this.DeleteServerFileCommand = new ViewModelCommand((parameter) =>
            {
                this.DeleteServerFile(parameter);
            });
            //刷新文件列表数据
            this.RefreshFileListCommand = new ViewModelCommand((parameter) =>
            {
                this.RefreshFileList();
            });
            //导入文件
            this.InputCommand = new ViewModelCommand((parameter) =>
            {
                this.Input();
            });
            //拖放文件
            this.ListBoxDropCommand = new RelayCommand<EventInformation<RoutedEventArgs>>((eventInfo) =>
            {
                this.ListBoxDrop(eventInfo);
            });
            //打印患者标签
            this.PrintPatientCardCommand = new ViewModelCommand((parameter) =>
            {
                this.PrintPatientCardCommandExecute(parameter);
            });
            //打印病历
            this.PrintEmrCommand = new ViewModelCommand((parameter) =>
            {
                this.PrintEmrCommandExecute(parameter);
            });
            //获取进销存订单详细
            GetPurchaseOrderDtlCommand = new ViewModelCommand(parameter =>
            {
                GetPurchaseOrderDtl(parameter);
            });
            //保存订单回执状态
            SaveOrderStatusCommand = new ViewModelCommand(parameter =>
            {
                SaveOrderStatus(parameter);
            });
            //修改导检单
            ModifyGuideTipsCommand = new ViewModelCommand(parameter =>
            {
                ModifyGuideTips(parameter);
            });
            //是否显示历史记录
            OuIsShowCommand = new ViewModelCommand(parameter =>
            {
                // The parameter is ignored; toggling the history option only reloads the visit
                // history list through GeLstHistoryVisitRecord.
                OuIsShowExecute();
            });
        }
        void OuIsShowExecute()
        {
            GeLstHistoryVisitRecord();
        }
        /// <summary>
        /// 修改导检单
        /// </summary>
        /// <param name="parameter"></param>
        void ModifyGuideTips(object parameter)
        {
            // Only a uspTjTotalSummary row opens the editor; any other parameter, including null,
            // does nothing.
            if (parameter != null && parameter is uspTjTotalSummary)
            {
                int mzRegID = (parameter as uspTjTotalSummary).MZRegID;
                // The editor window is looked up by its full type name, and a null result skips
                // the dialog without any message.
                Window window = RoleModuleTreeHelper.SelectWindow("AlneDor.Client.OuPatient.PatientQuery.ModifyGuideTips");
                if (window != null)
                {
                    window.Topmost = true;
                    // The registration ID is published before ShowDialog because ShowDialog blocks
                    // until the window closes. Publishing first means anything subscribed to
                    // ModifyGuideTips-MzRegID receives the ID before the user starts editing.
                    base.EventAggregatorInstance.Publish(mzRegID, "ModifyGuideTips-MzRegID");
                    window.ShowDialog();
                }
            }
        }
        /// <summary>
        /// 删除服务器上的文件
        /// </summary>
        /// <param name="parameter"></param>
        void DeleteServerFile(object parameter)
        {
            // Deletes a report file from the FTP server. A parameter that is not a FileTempate, or
            // one with a blank Name, is ignored without a message.
            if (parameter is FileTempate)
            {
                FileTempate fileTempate = parameter as FileTempate;
                if (!string.IsNullOrWhiteSpace(fileTempate.Name))
                {
                    // A new FTPHelper is built on every call from the global FTP address and
                    // credentials.
                    FTPHelper fTPHelper = new FTPHelper(new Uri(Global.FtpAddress), Global.FtpUser, Global.FtpPWD);
                    // The remote folder is per patient: PatId 1024 gives
                    // bin/PatientFile/1024/ReportFile/. CurrentPatient must therefore be set
                    // before this runs.
                    string ftpDirPath = string.Format("bin/PatientFile/{0}/ReportFile/", CurrentPatient.PatId.ToString());
                    // Existence is checked first, so a missing file gets a message instead of a
                    // delete attempt. After DeleteFile returns, the file list is refreshed so the
                    // entry disappears.
                    if (fTPHelper.FtpFileExist(ftpDirPath, fileTempate.Name))
                    {
                        fTPHelper.DeleteFile(ftpDirPath, fileTempate.Name);
                        FrmMessageRemind.Show("删除成功！");
                        this.RefreshFileList();
                    }
                    else
                    {
                        FrmMessageRemind.Show("服务器不存在该文件，无法删除！");
                    }
                }
            }
        }
        /// <summary>
        /// 上传文件
        /// </summary>
        /// <param name="parameter"></param>
        void UpLoadFile(object parameter)
        {
            // Both FilePath and Name must be non-blank, otherwise nothing happens.
            if (parameter is FileTempate)
            {
                FileTempate fileTempate = parameter as FileTempate;
                if (!string.IsNullOrWhiteSpace(fileTempate.FilePath) && !string.IsNullOrWhiteSpace(fileTempate.Name))
                {
                    // The local path joins folder and name with a backslash, for example FilePath
                    // C:\Docs and Name a.pdf give C:\Docs\a.pdf. This method transfers nothing
                    // itself; it hands the path, the name and the patient ID to the FrmUpLoad
                    // dialog, which is shown modally on top.
                    Window window = new FrmUpLoad(fileTempate.FilePath + "\\" + fileTempate.Name, fileTempate.Name, CurrentPatient.PatId)
                    {
                        Topmost = true
                    };
                    window.ShowDialog();
                }
            }
        }

        /// <summary>
        /// 播放录音文件
        /// </summary>
        /// <param name="parameter"></param>
        void PlayRecordFile(object parameter)
        {
            // The parameter must be a FileInfo. Only its Name is used, so the file is reopened
            // from the current patient's RecordFile folder, the same folder GetLstOuCommunicateLog
            // lists.
            FileInfo file = parameter as FileInfo;
            string name = (_PatientFile) + "\\" + CurrentPatient.PatId.ToString() + "\\RecordFile\\" + file.Name;
            // Process.Start with a file path opens the file through the shell's association for
            // its extension.
            System.Diagnostics.Process.Start(name);
        }

        /// <summary>
        /// 获取数据库服务器日志
        /// </summary>
        /// <param name="patID"></param>
        void GetLstOuCommunicateLog(int patID)
        {
            // Loads two lists for the communication tab: the server-side log for the patient,
            // highest ID first, and the local recordings under the patient's RecordFile folder,
            // newest creation time first.
            LstOuCommunicateLog = OuCharge.GetPatientCommunicateLog(patID).OrderByDescending(t => t.ID).ToList();
            // Files whose names contain .tmpe$ are removed after sorting, so they never appear in
            // the recordings list.
            LstRecordFile = AlneDor.Config.Common.FileHelper.GetFileList(_PatientFile + "\\" + patID.ToString() + "\\RecordFile").OrderByDescending(t => t.CreationTime).ToList().FindAll(t => !t.Name.Contains(".tmpe$"));
        }

        /// <summary>
        /// 打印体检报告
        /// </summary>
        /// <param name="parameter"></param>
        void PrintTjReport(object parameter)
        {
            // The checks run in order: an unfinished summary (IsTjOver false) is refused before
            // Global.CanPrintTjReport is examined. A user without the permission therefore still
            // sees the unfinished message first.
            if (parameter is uspTjTotalSummary)
            {
                var selectedTjSummary = parameter as uspTjTotalSummary;
                if (!selectedTjSummary.IsTjOver)
                {
                    FrmMessageRemind.Show("没有总检无法打印！");
                }
                else if (!Global.CanPrintTjReport)
                {
                    FrmMessageRemind.Show("您没有总检权限，无法打印报告！");
                }
                else
                {
                    // The summary and the item results are reloaded by MZRegID instead of being
                    // taken from the selected row. Group rows (IsGroup) are filtered out, so only
                    // item rows reach the report data source.
                    CurrentTjTotalSummary = AlneDor.Config.Business.OuPatientBusiness.GetTjTotalSummary(selectedTjSummary.MZRegID);
                    CurrentLstTjItemRecordResult = AlneDor.Config.Business.OuPatientBusiness.GetTjItemRecordResult(selectedTjSummary.MZRegID).FindAll(t => !t.IsGroup);
                    // The parameter names must match those declared in the TjResultReport
                    // definition. RegTime and ZjOperTime go through ToString, so they print in the
                    // current culture's format.
                    List<Microsoft.Reporting.WinForms.ReportParameter> list = new List<Microsoft.Reporting.WinForms.ReportParameter>();
                    list.Add(new Microsoft.Reporting.WinForms.ReportParameter("CardNo", CurrentTjTotalSummary.CardNo));
                    list.Add(new Microsoft.Reporting.WinForms.ReportParameter("PatientName", CurrentTjTotalSummary.PatientName));
                    list.Add(new Microsoft.Reporting.WinForms.ReportParameter("AgeString", CurrentTjTotalSummary.AgeString));
                    list.Add(new Microsoft.Reporting.WinForms.ReportParameter("Sex", CurrentTjTotalSummary.Sex));
                    list.Add(new Microsoft.Reporting.WinForms.ReportParameter("LocationName", AlneDor.Config.UserProfiles.LocationName));
                    list.Add(new Microsoft.Reporting.WinForms.ReportParameter("RegTime", CurrentTjTotalSummary.RegTime.ToString()));
                    list.Add(new Microsoft.Reporting.WinForms.ReportParameter("ZjSummary", CurrentTjTotalSummary.ZjSummary));
                    list.Add(new Microsoft.Reporting.WinForms.ReportParameter("ZjDoctorName", CurrentTjTotalSummary.ZjDoctorName));
                    list.Add(new Microsoft.Reporting.WinForms.ReportParameter("PreventingSuggestion", CurrentTjTotalSummary.PreventingSuggestion));
                    list.Add(new Microsoft.Reporting.WinForms.ReportParameter("TotalDiagnosis", CurrentTjTotalSummary.TotalDiagnosis));
                    list.Add(new Microsoft.Reporting.WinForms.ReportParameter("ZjOperTime", CurrentTjTotalSummary.ZjOperTime.ToString()));
                    ReportHelper.PrintPreview("TjResultReport", CurrentLstTjItemRecordResult, list);


                }
            }

        }

        /// <summary>
        /// 检索
        /// </summary>
        /// <param name="parameter"></param>
        public void Search(object parameter)
        {
            // Only the tab at SelectedIndex 4 is searchable; any other tab, or a null
            // CurrentPatient, makes this do nothing. When tab 4 is active the parameter must be
            // the search TextBox, because its Text is read.
            TextBox txtCondition = (parameter as TextBox);
            if (CurrentPatient != null)
            {
                switch (this.SelectedIndex)
                {
                    case 4:
                        {
                            // The invoice list is fetched once and cached in
                            // TempUspPatInvoiceInfo, newest InvoiceOperTime first, and later
                            // searches filter that cache. An empty cache counts as not loaded, so
                            // it is fetched again on every search.
                            if (this.TempUspPatInvoiceInfo == null || this.TempUspPatInvoiceInfo.Count == 0)
                            {
                                var lstTempUspPatInvoiceInfo = OuCharge.GetPatInvoiceInfoByPatId(CurrentPatient.PatId, AlneDor.Config.UserProfiles.LocationID);
                                this.TempUspPatInvoiceInfo = lstTempUspPatInvoiceInfo.OrderByDescending(t => t.InvoiceOperTime).ToList();
                            }
                            // Empty text restores the whole cached list.
                            if ((txtCondition.Text.Length == 0 || txtCondition.Text == ""))
                            {
                                LstUspPatInvoiceInfo = this.TempUspPatInvoiceInfo;
                            }
                            else
                            {
                                // Filtering is a case-sensitive substring match on ItemName; for
                                // example, the text abc keeps only rows whose ItemName contains
                                // abc.
                                LstUspPatInvoiceInfo = this.TempUspPatInvoiceInfo.Where(t => t.ItemName.Contains(txtCondition.Text.ToString())).ToList();
                            }
                            break;
                        }
                }

            }
        }

        #endregion

        /// <summary>
        /// Registers the handlers through which other modules drive this view: a refresh request,
        /// new registrations, three patient-switch sources, the tooth chart and an ID query. The
        /// index-module action is published before it is subscribed.
        /// </summary>
        void SubscribeInit()
        {
            //预约挂号结束的消息，刷新病人详细信息
            base.EventAggregatorInstance.Subscribe<string>("", "FrmPatientAllInfoViewModel-保存后刷新病人详情模块", para =>
            {
                DispatcherHelper.Initialize();
                Task.Factory.StartNew(() =>
                {
                    // The try/catch covers only the hand-off of RefreshTabItemData to the
                    // dispatcher. Any exception it catches is shown through FrmShowError instead
                    // of being lost inside the task.
                    try
                    {
                        DispatcherHelper.CheckBeginInvokeOnUI(RefreshTabItemData);
                    }
                    catch (Exception ex)
                    {
                        FrmShowError.Show(ex);
                    }
                });
            });
            #region --快速预约挂号--
            // New-registration messages carry a patient ID. The basic patient record is reloaded
            // for the user's current location, and the photo is fetched only when a record comes
            // back.
            IEventAggregator bookRegEventAggregator = AggregateMediator.Instance.GetEventAggregator(typeof(NewRegViewModel));
            bookRegEventAggregator.Subscribe<int>(this, patID =>
            {
                UspBsPatient = AlneDor.Config.Service.OuPatient.GetUspBsPatient(patID, AlneDor.Config.UserProfiles.LocationID);
                if (UspBsPatient != null)
                    TaskAsyncGetPhoto();
            });
            #endregion

            #region --集成化入口--
            // Shared patient-switch logic. When the view is hosted as a window (IsWindow true),
            // the message is ignored. Otherwise the unload handler runs with a null parameter
            // before CurrentPatient is replaced and the first tab is selected.
            Action<uspHisOuPatientQry> isIndexStreamlineAction = usp =>
            {
                if (IsWindow == false)
                {
                    this.UserControlUnLoadedExecute(null);
                    CurrentPatient = usp;
                    SelectedIndex = 0;
                }
            };
            // The action itself is the payload published to the index view model's
            // latest-current-patient topic. The same action is also subscribed to this model's
            // current-patient topic, so both routes end in the same switch.
            base.EventAggregatorInstance.Publish("CurrentPatient", "DicindexViewModel-最新当前病人", isIndexStreamlineAction);
            base.EventAggregatorInstance.Subscribe<uspHisOuPatientQry>(this, "FrmPatientAllInfoViewModel-当前病人", isIndexStreamlineAction);

            #endregion

            #region --简化入口模块--
            // The simplified entry and the patient-query handler below repeat this switch body
            // inline instead of reusing isIndexStreamlineAction. Any change to the switch logic
            // has to be made in all three places.
            IEventAggregator simplifedStreamLineEventAggregator = AggregateMediator.Instance.GetEventAggregator("AlneDor.ViewModel.FrontDesk.SimplifedStreamLineIndexViewModel");
            simplifedStreamLineEventAggregator.Subscribe<uspHisOuPatientQry>(this, usp =>
            {
                if (IsWindow == false)
                {
                    this.UserControlUnLoadedExecute(null);
                    CurrentPatient = usp;

                    SelectedIndex = 0;
                }
            });
            #endregion

            #region --门诊病人查询--

            IEventAggregator patQueryEventAggregator = AggregateMediator.Instance.GetEventAggregator("AlneDor.ViewModel.FrontDesk.FrmPatientQueryViewModel");
            patQueryEventAggregator.Subscribe<uspHisOuPatientQry>(this, usp =>
            {
                if (IsWindow == false)
                {
                    this.UserControlUnLoadedExecute(null);
                    CurrentPatient = usp;

                    SelectedIndex = 0;
                }
            });
            #endregion



            #region --牙位图消息模块--

            // Turns a tooth case history into report parameters. Its ToothPosition text is split
            // into four strings, one per code group, and patient and clinic fields are added.
            IEventAggregator toothPictureEventAggregator = AggregateMediator.Instance.GetEventAggregator(typeof(ToothPictureViewModel));
            toothPictureEventAggregator.Subscribe<ToothCaseHistory>(this, tooCaseHistory =>
            {
                if (tooCaseHistory != null)
                {

                    string ltString = "";
                    string rtString = "";
                    string lbString = "";
                    string rbString = "";
                    string aasd = "";
                    aasd = tooCaseHistory.ToothPosition.ToString();
                    // An empty position leaves all four strings empty.
                    if (aasd == "")
                    {
                        ltString = "";
                        rtString = "";
                        lbString = "";
                        rbString = "";
                    }
                    else
                    {
                        // A single code lands unpadded in its group: 11–18 in ltString, 21–28 in
                        // rtString, 41–48 in lbString and 31–38 in rbString. Note that lb takes
                        // the 4x codes and rb takes the 3x codes.
                        if (aasd == "11" || aasd == "12" || aasd == "13" || aasd == "14" || aasd == "15" || aasd == "16" || aasd == "17" || aasd == "18")
                        {
                            ltString = aasd;
                        }
                        else if (aasd == "21" || aasd == "22" || aasd == "23" || aasd == "24" || aasd == "25" || aasd == "26" || aasd == "27" || aasd == "28")
                        {
                            rtString = aasd;
                        }
                        else if (aasd == "41" || aasd == "42" || aasd == "43" || aasd == "44" || aasd == "45" || aasd == "46" || aasd == "47" || aasd == "48")
                        {
                            lbString = aasd;
                        }
                        else if (aasd == "31" || aasd == "32" || aasd == "33" || aasd == "34" || aasd == "35" || aasd == "36" || aasd == "37" || aasd == "38")
                        {
                            rbString = aasd;
                        }
                        else
                        {
                            // Anything else is treated as a comma-separated list. The list is
                            // sorted, then each recognised code is appended to its group followed
                            // by two spaces. For example, 23,11,12 gives ltString "11  12  " and
                            // rtString "23  ". Entries with surrounding spaces, or codes outside
                            // these ranges, match no group and are dropped.
                            string[] arrString = aasd.Split(',');
                            Array.Sort(arrString);
                            foreach (string arr in arrString)
                            {
                                if (arr == "11" || arr == "12" || arr == "13" || arr == "14" || arr == "15" || arr == "16" || arr == "17" || arr == "18")
                                {
                                    ltString = ltString + arr.ToString() + "  ";
                                }
                                if (arr == "21" || arr == "22" || arr == "23" || arr == "24" || arr == "25" || arr == "26" || arr == "27" || arr == "28")
                                {
                                    rtString = rtString + arr.ToString() + "  ";
                                }
                                if (arr == "31" || arr == "32" || arr == "33" || arr == "34" || arr == "35" || arr == "36" || arr == "37" || arr == "38")
                                {
                                    rbString = rbString + arr.ToString() + "  ";
                                }
                                if (arr == "41" || arr == "42" || arr == "43" || arr == "44" || arr == "45" || arr == "46" || arr == "47" || arr == "48")
                                {
                                    lbString = lbString + arr.ToString() + "  ";
                                }
                            }
                        }
                    }

                    // Every patient field goes through ToString, so CurrentPatient and each of
                    // these fields must be non-null when a tooth message arrives.
                    List<Microsoft.Reporting.WinForms.ReportParameter> list = new List<ReportParameter>();
                    list.Add(new Microsoft.Reporting.WinForms.ReportParameter("CardNo", CurrentPatient.CardNo.ToString()));
                    list.Add(new Microsoft.Reporting.WinForms.ReportParameter("PatientName", CurrentPatient.PatientName.ToString()));
                    list.Add(new Microsoft.Reporting.WinForms.ReportParameter("AgeString", CurrentPatient.AgeString.ToString()));
                    list.Add(new Microsoft.Reporting.WinForms.ReportParameter("Sex", CurrentPatient.Sex.ToString()));
                    list.Add(new Microsoft.Reporting.WinForms.ReportParameter("PatTypeName", CurrentPatient.PatTypeName.ToString()));
                    list.Add(new Microsoft.Reporting.WinForms.ReportParameter("Mobile", CurrentPatient.Mobile.ToString()));
                    list.Add(new Microsoft.Reporting.WinForms.ReportParameter("ToothPositionLT", ltString.ToString()));
                    list.Add(new Microsoft.Reporting.WinForms.ReportParameter("ToothPositionRT", rtString.ToString()));
                    list.Add(new Microsoft.Reporting.WinForms.ReportParameter("ToothPositionLB", lbString.ToString()));
                    list.Add(new Microsoft.Reporting.WinForms.ReportParameter("ToothPositionRB", rbString.ToString()));
                    list.Add(new Microsoft.Reporting.WinForms.ReportParameter("ClinicName", AlneDor.Config.UserProfiles.LocationName));
                    // The incoming history and its parameter list are stored together as one pair,
                    // which raises change notification through SetProperty.
                    KeyValueToothCaseHistory = new KeyValuePair<ToothCaseHistory, List<ReportParameter>>(tooCaseHistory, list);
                }
            });
            #endregion

            #region --因为体检病历导检单信息需要用到就诊记录ID为参数的病例系统树，所以在体检模块甚至其他地方用得到，写成方法在此实现--

            // Answers ID requests. A caller sending MzRegID gets the selected case history's
            // ToothHistory.ID when one is selected and the ID is positive. Any other key, no
            // selection, or an ID of 0 or less returns 0, so callers must treat 0 as none.
            base.EventAggregatorInstance.Subscribe<string, int>(this, "FrmPatientAllInfoViewModel-MzRegID", new Func<string, int>(str =>
            {
                if (str == "MzRegID")
                {
                    if (SelectedIdToothCaseHistory != null && SelectedIdToothCaseHistory.ToothHistory.ID > 0)
                    {
                        return SelectedIdToothCaseHistory.ToothHistory.ID;
                    }
                }
                return 0;
            }));
            #endregion
        }

        /// <summary>
        /// Keeps a WebBrowser control instance on the view model, with change notification.
        /// </summary>
        public WebBrowser WbBrower
        {
            get { return _wbBrower; }
            set { SetProperty<WebBrowser>(ref _wbBrower, value); }
        }

        #region --病历界面的电子病历是否发生变化--
        /// <summary>
        /// 病历界面的电子病历是否发生变化
        /// </summary>
        public string IsChangeElereCord
        {
            get { return _isChangeElereCord; }
            set { SetProperty<string>(ref _isChangeElereCord, value); }
        }
        #endregion

        /// <summary>
        /// A plain field-backed property with no change notification. When it is true, the three
        /// patient-switch handlers in SubscribeInit ignore incoming patients.
        /// </summary>
        public bool IsWindow
        {
            get { return _isWindow; }
            set { _isWindow = value; }
        }


        /// <summary>
        /// The setter assigns the field without SetProperty, so replacing the patient raises no
        /// change notification. The switch handlers set SelectedIndex right after assigning it.
        /// </summary>
        public uspHisOuPatientQry CurrentPatient
        {
            get { return _currentPatient; }
            set { _currentPatient = value; }
        }

        /// <summary>
        /// 病人基础信息
        /// </summary>
        public uspBsPatient UspBsPatient
        {
            get { return _uspBsPatient; }
            set { SetProperty<uspBsPatient>(ref _uspBsPatient, value); }
        }

        /// <summary>
        /// 就诊记录列表
        /// </summary>
        public List<uspPatVisitRecord> LstHistoryVisitRecord
        {
            get { return _lstHistoryVisitRecord; }
            set { SetProperty<List<uspPatVisitRecord>>(ref _lstHistoryVisitRecord, value); }
        }

        /// <summary>
        /// 现场照片
        /// </summary>
        public BitmapImage Photo
        {
            get { return _btmImg; }
            set { SetProperty<BitmapImage>(ref _btmImg, value); }
        }

        /// <summary>
        /// 二维码照片
        /// </summary>
        public BitmapImage PhotoQRcode
        {
            get { return _btmImgQRcode; }
            set { SetProperty<BitmapImage>(ref _btmImgQRcode, value); }
        }


        /// <summary>
        /// 循证病例树描述文本
        /// </summary>
        public List<IdToothCaseHistory> LstIdToothCaseHistory
        {
            get { return _lstidToothCaseHistory; }
            // This setter and the LstToothCaseHistory setter pass an extra false to SetProperty,
            // unlike the other setters in this file.
            set { SetProperty<List<IdToothCaseHistory>>(ref _lstidToothCaseHistory, value, false); }
        }

        /// <summary>
        /// 病人就诊的机构信息
        /// </summary>
        public OuHosInfo CurrentOuHosInfo
        {
            get { return _currentOuHosInfo; }
            set { SetProperty<OuHosInfo>(ref _currentOuHosInfo, value); }
        }

        /// <summary>
        /// 牙位图病例结果
        /// </summary>
        public KeyValuePair<ToothCaseHistory, List<ReportParameter>> KeyValueToothCaseHistory
        {
            get { return _keyValueToothCaseHistory; }
            set { SetProperty<KeyValuePair<ToothCaseHistory, List<ReportParameter>>>(ref _keyValueToothCaseHistory, value); }
        }

        /// <summary>
        /// 牙位图病例集合
        /// </summary>
        public List<ToothCaseHistory> LstToothCaseHistory
        {
            get { return _lstToothCaseHistory; }
            set { SetProperty<List<ToothCaseHistory>>(ref _lstToothCaseHistory, value, false); }
        }

        /// <summary>
        /// 当前选择的病例结果id
        /// </summary>
        public IdToothCaseHistory SelectedIdToothCaseHistory
        {
            get { return _selectedIdToothCaseHistory; }
            set { SetProperty<IdToothCaseHistory>(ref _selectedIdToothCaseHistory, value); }
        }

        /// <summary>
        /// 当前日期预约挂号记录
        /// </summary>
        public List<UspPatBookDtlQry> LstUspPatBookDtlQry
        {
            get { return _lstUspPatBookDtlQry; }
            set { SetProperty<List<UspPatBookDtlQry>>(ref _lstUspPatBookDtlQry, value); }
        }

        /// <summary>
        /// 当前日期挂号记录集合
        /// </summary>
        public List<uspPatVisitRecord> BookingDtlList
        {
            get { return _bookingDtlList; }
            set { SetProperty<List<AlneDor.Model.Custom.uspPatVisitRecord>>(ref _bookingDtlList, value); }
        }
        
        /// <summary>
        /// 当前发票是否可退
        /// </summary>
        public bool CanCancel
        {
            // The setter is private, and only the CurrentPatInvoice setter assigns it, without
            // raising change notification.
            get { return _CanCancel; }
            private set { _CanCancel = value; }
        }

        /// <summary>
        /// 当前发票
        /// </summary>
        public UspPatInvoiceInfo CurrentPatInvoice
        {
            get { return _currentPatInvoice; }
            set
            {
                // SetProperty runs first, and the invoice lookup below always follows, even when
                // the same invoice is assigned again.
                SetProperty(ref _currentPatInvoice, value);

                // Clearing the selection sets CanCancel to false.
                if (_currentPatInvoice == null)
                {
                    CanCancel = false;
                    return;
                }
                // Each assignment reads the OuInvoice row by InvoId and keeps it in _invoice. The
                // row is expected to exist, because its IsCancel is read next.
                _invoice = DBClientService.GetModelByID<OuInvoice>(CurrentPatInvoice.InvoId);
                // A cancelled invoice sets CanCancel to false; only an existing, uncancelled
                // invoice sets it to true.
                if (_invoice.IsCancel)
                {
                    CanCancel = false;
                    return;
                }
                CanCancel = true;
            }
        }
    }
}
