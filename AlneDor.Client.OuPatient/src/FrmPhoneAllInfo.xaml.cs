/*
 * Runs a phone-call window for one outpatient: it identifies the patient, dials through the TelBox
 * device, times the call, records it into a per-patient folder and lists the recordings found
 * there. The patient is either passed in by the caller or found by a lookup of active, visible
 * patients by phone number. Init then binds the call view model and may start the timer. The timer
 * and the hang-up path share _RecordTime and _IsCalling, and dialing starts recording by calling
 * the begin-record handler directly. A second tab gets its own patient view model on first
 * selection and passes report data back through ShowReportViewer for a later print preview.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using Microsoft.Reporting.WinForms;
using AlneDor.Client.Base;
using AlneDor.Config;
using AlneDor.Config.Common;
using AlneDor.Config.Service;
using AlneDor.Framework.Services;
using AlneDor.Model;
using AlneDor.Model.Custom;
using AlneDor.Reports;
using AlneDor.ViewModel.OuPatient;
using System.Data;
using AlneDor.WebInterface;

namespace AlneDor.Client.OuPatient
{
    /// <summary>
    /// FrmPhoneAllInfo.xaml 的交互逻辑
    /// </summary>
    public partial class FrmPhoneAllInfo
    {
        /// <summary>
        /// 本次病历数据
        /// </summary>
        public uspHisOuPatientQry CurrentPatient { get { return _currentPatient; } }

        /// <summary>
        /// 录音文件位置
        /// </summary>
        private string _PatientFile = AppDomain.CurrentDomain.BaseDirectory + "PatientFile";

        /// <summary>
        /// Start instant for the elapsed time shown by timer_Tick; EnableTimer resets it, so
        /// dialing restarts the count from zero.
        /// </summary>
        private DateTime _RecordTime;
        /// <summary>
        /// Set by the dial click and cleared on hang-up; only while it is true does btnHangup_Click
        /// ask TelBox about the handset before releasing the line. It is set before CallOut runs,
        /// so it stays true even when CallOut stops with a message.
        /// </summary>
        private bool _IsCalling = false;

        /// <summary>
        /// When true, Init starts the timer as soon as the window binds, so the elapsed time counts
        /// from opening rather than from dialing.
        /// </summary>
        public bool _IsCallBack = true;
        /// <summary>
        /// This constructor leaves Init to uControl_ContentRendered but loads the recording list at
        /// once.
        /// </summary>
        public FrmPhoneAllInfo(uspHisOuPatientQry currentPatient, bool isCallBack = true)
        {
            Focusable = true;
            ShowInTaskbar = false;

            InitializeComponent();
            Owner = global::System.Windows.Application.Current.MainWindow;
            _IsCallBack = isCallBack;


            _currentPatient = currentPatient;

            btnHangup.IsEnabled = false;

            txbStatus.Text = "拨号前请先摘机";

            // GetMyFiles reads CurrentPatient.PatId, so it has to follow the assignment of
            // _currentPatient above.
            GetMyFiles();
        }
        DispatcherTimer timer;
        /// <summary>
        /// 当前病人
        /// </summary>
        private uspHisOuPatientQry _currentPatient;

        private FrmPhoneAllInfoViewModel vmFrmPhoneAllInfo;

        private FrmPatientAllInfoViewModel vmFrmPatientAllInfo;

        /// <summary>
        /// Builds the patient from a phone number and calls Init directly, so ContentRendered skips
        /// it; the recording list is not loaded by this constructor.
        /// </summary>
        public FrmPhoneAllInfo(string phone) // 电话医院
        {
            InitializeComponent();

            // Both placeholders take the same trimmed number, so a match on either the landline or
            // the mobile field counts.
            var results = DBClientService.GetList<BsPatient>("(Phone =@0 or Mobile=@1) and IsActive and !IsHide", new object[] { phone.Trim(), phone.Trim() });

            uspHisOuPatientQry patHis = null;

            if (results.Count > 0)
            {
                // When several patients share the number, the first result returned is used.
                BsPatient bsPatient = results.FirstOrDefault();

                // Age is the year difference, less one when the birthday has not yet come this year.
                // For example, born 1980-12-31 and checked in 2024-01-01 gives 43.
                int newage = System.DateTime.Now.Year - bsPatient.BirthDate.Year;
                if (System.DateTime.Now.Date < bsPatient.BirthDate.Date.AddYears(newage))
                    newage--;

                // Only id, card number, sex, name and age come from the stored record; the patient
                // type is fixed text and Mobile keeps the number as passed in, untrimmed.
                patHis = new uspHisOuPatientQry() { PatId = bsPatient.ID, CardNo = bsPatient.CardNo, Sex = bsPatient.Sex, PatientName = bsPatient.Name, Age = newage, AgeString = newage.ToString() + "岁", PatTypeName = "自费病人", Comments = "", CnBookingPurpose = "", Mobile = phone };

            }



            _currentPatient = patHis;
            Init();
        }


        /// <summary>
        /// ContentRendered calls this only when the constructor has not, so it runs once per window:
        /// the Unloaded and Loaded handlers are attached once and the timer writes to this view model.
        /// </summary>
        private void Init()
        {
            vmFrmPhoneAllInfo = new FrmPhoneAllInfoViewModel();

            vmFrmPhoneAllInfo.IsWindow = true;

            vmFrmPhoneAllInfo.CurrentPatient = CurrentPatient;

            tabItem1.DataContext = vmFrmPhoneAllInfo;

            txbPhone.Text = CurrentPatient.Mobile;

            Unloaded += new RoutedEventHandler(FrmPatientAllInfo_Unloaded);
            Loaded += new RoutedEventHandler(FrmPatientAllInfo_Loaded);
            if (_IsCallBack)
                EnableTimer();
        }
        private void FrmPatientAllInfo_Loaded(object sender, RoutedEventArgs e)
        {
            btnHangup.IsEnabled = false;
        }
        /// <summary>
        /// Stopping the timer here ends the ticks that write into the view model once the window
        /// leaves the visual tree.
        /// </summary>
        private void FrmPatientAllInfo_Unloaded(object sender, RoutedEventArgs e)
        {
            if (timer != null)
                timer.Stop();
        }
        private void btnBack_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
        /// <summary>
        /// Holds the first case history and the report parameters captured by ShowReportViewer; the
        /// default pair has a null key and a null value, which keeps the preview button inactive
        /// until then.
        /// </summary>
        KeyValuePair<ToothCaseHistory, List<ReportParameter>> kv = new KeyValuePair<ToothCaseHistory, List<ReportParameter>>();

        ReportDataSource subDataSource = new ReportDataSource();
        /// <summary>
        /// Called by the second tab's view model through the delegate set in
        /// TabControl_SelectionChanged; it stores only what btnReportViewer_Click later needs, and
        /// only the first history of the list is kept.
        /// </summary>
        private void ShowReportViewer(List<ToothCaseHistory> lstHistory, List<ReportParameter> reportParameters, ReportDataSource subDataSource)
        {
            kv = new KeyValuePair<ToothCaseHistory, List<ReportParameter>>(lstHistory.FirstOrDefault(), reportParameters);
            this.subDataSource = subDataSource;
            string reportName = "ElereCord";
            var reportSource = new ReportDataSource(reportName, lstHistory);
        }

        /// <summary>
        /// Supplies the stored sub data source for each subreport the local report asks for.
        /// </summary>
        private void LocalReport_SubreportProcessing(object sender, SubreportProcessingEventArgs e)
        {
            e.DataSources.Add(subDataSource);
        }

        private void btnReportViewer_Click(object sender, RoutedEventArgs e)
        {
            // Both parts are set only after ShowReportViewer has run with a non-empty history
            // list; before that the click does nothing.
            if (kv.Key != null && kv.Value != null)
            {
                List<ToothCaseHistory> lstHistory = new List<ToothCaseHistory>();
                lstHistory.Add(kv.Key);
                List<ReportDataSource> lstData = new List<ReportDataSource>();
                lstData.Add(subDataSource);

                ReportHelper.PrintPreview("ElereCord", lstHistory, lstData, kv.Value);
            }
        }

        /// <summary>
        /// Lets the user drag the window with the left button on any area whose mouse-down reaches
        /// the window.
        /// </summary>
        private void FrmPatientAllInfo_2_OnMouseDown(object sender, MouseButtonEventArgs e)
        {
            if (sender is Window && e.LeftButton == MouseButtonState.Pressed)
            {
                DragMove();
            }
        }
        /// <summary>
        /// The timer is created and wired once and then reused; each call only resets _RecordTime
        /// and restarts it, so repeated calls do not add extra Tick handlers.
        /// </summary>
        private void EnableTimer()
        {
            if (timer == null)
            {
                timer = new DispatcherTimer();
                timer.Interval = new TimeSpan(0, 0, 1);
                timer.Tick += new EventHandler(timer_Tick);
            }
            _RecordTime = DateTime.Now;
            timer.Start();
        }
        /// <summary>
        /// Shows the time elapsed since _RecordTime as hh:mm:ss and copies the same text into the
        /// view model's ServiceTime; for example, 75 seconds after start both read 00:01:15.
        /// </summary>
        void timer_Tick(object sender, EventArgs e)
        {
            TimeSpan timeSpan = DateTime.Now - _RecordTime;
            string t = timeSpan.TotalMinutes.ToString();

            tbTime.Text = string.Format("{0}", timeSpan.ToString(@"hh\:mm\:ss"));

            vmFrmPhoneAllInfo.OuCommunicate.ServiceTime = timeSpan.ToString(@"hh\:mm\:ss");
        }
        /// <summary>
        /// 挂机
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnHangup_Click(object sender, RoutedEventArgs e)
        {
            // Device calls are made only when a dial was started; otherwise only the buttons and
            // status text are reset.
            if (_IsCalling)
            {
                string t = "";

                // If the handset is not yet back on hook, the method returns before any state
                // changes and shows the device message, or a default prompt when that message is
                // empty.
                if (!TelBox.IsTelHangUp(ref t))
                {
                    if (t == "")
                        FrmMessageRemind.Show("请先挂机！");
                    else
                        FrmMessageRemind.Show(t);
                    return;

                }
                TelBox.HangUp();
                TelBox.StopCall();
            }

            _IsCalling = false;

            HangUp();

            // Overwrites the call-ended text just set by HangUp with the pre-dial prompt, so the
            // window is ready for the next dial.
            txbStatus.Text = "拨号前请先摘机";
        }

        /// <summary>
        /// Public so other code can end the call display; it only stops the timer and resets
        /// buttons and status, while the TelBox calls stay in btnHangup_Click.
        /// </summary>
        public void HangUp()
        {
            if (timer != null)
                timer.Stop();
            btnCallout.IsEnabled = true;
            btnHangup.IsEnabled = false;

            txbStatus.Text = "通话结束";

            btnEndRecord.IsEnabled = false;

            btnBeginRecord.IsEnabled = true;
        }

        /// <summary>
        /// Unlike timer_Tick, this prefixes the duration with a label.
        /// </summary>
        public void SetCallTime(TimeSpan timeSpan)
        {
            tbTime.Text = string.Format("通话时长：{0}", timeSpan.ToString(@"hh\:mm\:ss")); ;
        }
        /// <summary>
        /// 拨号
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnCallout_Click(object sender, RoutedEventArgs e)
        {
            // Nothing changes when the device is not working, so _IsCalling keeps its value.
            if (!TelBox.IsWorking)
            {
                FrmMessageRemind.Show("电话盒连接异常，初始化失败！", "提示");
                return;
            }

            _IsCalling = true;
            CallOut();
        }
        /// <summary>
        /// 拨号操作
        /// </summary>
        private void CallOut()
        {
            // A busy device only shows TelBox.ErrorMsg.
            if (!TelBox.IsBusy)
            {
                string t = "";
                // Dialing needs the handset lifted: a true result here means it is still on hook,
                // so only a prompt is shown.
                if (TelBox.IsTelHangUp(ref t))
                {
                    if (t == "")
                        FrmMessageRemind.Show("请先摘机，再拨号！");
                    else
                        FrmMessageRemind.Show(t);
                }
                else
                {
                    tbTime.Text = "";
                    TelBox.CallTelephone(txbPhone.Text.Trim(), ref t);
                    // A non-empty message after dialing is shown, but the window still switches to
                    // the in-call state below.
                    if (t != "")
                        FrmMessageRemind.Show(t);
                    btnHangup.IsEnabled = true;
                    btnCallout.IsEnabled = false;

                    txbStatus.Text = "正在拨打中。。。";

                    // Restarting the timer here makes the shown duration count from the dial;
                    // recording then starts through the button handler with null arguments, which
                    // it does not read.
                    EnableTimer();

                    //开始录音

                    btnBeginRecord_Click(null, null);

                }
            }
            else
            {
                FrmMessageRemind.Show(TelBox.ErrorMsg);
            }



        }

        /// <summary>
        /// Opens the full patient-info window modally for the same patient.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            FrmPatientAllInfo_2 c = new FrmPatientAllInfo_2(vmFrmPhoneAllInfo.CurrentPatient);
            c.ShowDialog();

        }

        private void uControl_ContentRendered(object sender, EventArgs e)
        {
            if (vmFrmPhoneAllInfo == null)
                Init();
        }

        /// <summary>
        /// The second tab's patient view model is built on its first selection only; a non-null
        /// DataContext on tabItem2 marks that as done.
        /// </summary>
        private void TabControl_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (sender is TabControl)
            {
                if ((sender as TabControl).SelectedIndex == 1)
                {
                    if (tabItem2.DataContext == null)
                    {
                        tabItem1.DataContext = vmFrmPhoneAllInfo;

                        vmFrmPatientAllInfo = new FrmPatientAllInfoViewModel();
                        vmFrmPatientAllInfo.IsWindow = true;

                        vmFrmPatientAllInfo.CurrentPatient = CurrentPatient;

                        tabItem2.DataContext = vmFrmPatientAllInfo;
                        // Lets that view model push report data into this window for the preview
                        // button.
                        vmFrmPatientAllInfo.ShowReportViewer = ShowReportViewer;
                    }
                }
            }
        }

        private void uControl_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
        }

        /// <summary>
        /// Every mouse move over the window activates and focuses it.
        /// </summary>
        private void uControl_MouseMove(object sender, MouseEventArgs e)
        {
            Activate();
            this.Focus();
        }


        /// <summary>
        /// 新一次随访记录
        /// </summary>
        private void OpenNewFollow(Action action = null)
        {
            // Each OpenNew method creates the record window with a mode string, runs the optional
            // action after construction but before the window is shown, then blocks in ShowDialog
            // until it closes.
            FrmElereCord_1 frmElereCord = new FrmElereCord_1("OpenNewFollow");
            if (action != null)
            {
                action();
            }

            frmElereCord.ShowDialog();
        }
        /// <summary>
        /// 病历总汇
        /// </summary>
        private void OpenNewRecord(Action action = null)
        {


            FrmElereCord_1 frmElereCord = new FrmElereCord_1("OpenNewRecord");

            if (action != null)
            {
                action();
            }

            frmElereCord.ShowDialog();
        }


        /// <summary>
        /// 新生成一次总结病历
        /// </summary>
        private void OpenNewAssembly(Action action = null)
        {

            FrmElereCord_1 frmElereCord = new FrmElereCord_1("OpenNewAssembly");

            if (action != null)
            {
                action();
            }

            frmElereCord.ShowDialog();
        }
        /// <summary>
        /// 新的计费单元
        /// </summary>
        private void OpenNewCharge(Action action = null)
        {
            FrmElereCord_1 frmElereCord = new FrmElereCord_1("OpenNewCharge");

            if (action != null)
            {
                action();

            }

            frmElereCord.ShowDialog();
        }


        /// <summary>
        /// 开始录音
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnBeginRecord_Click(object sender, RoutedEventArgs e)
        {
            // Same device guard as dialing; without it no recorder call is attempted.
            if (!TelBox.IsWorking)
            {
                FrmMessageRemind.Show("电话盒连接异常，初始化失败！", "提示");
                return;
            }
            string msg = "";
            bool success = false;

            msg = "";
            // Recordings go under the patient's id, e.g. PatId 1024 gives the
            // PatientFile\1024\RecordFile folder below the application's base directory;
            // GetMyFiles and OpenFile_OnClick build the same path.
            string recordFilePath = _PatientFile + "\\" + CurrentPatient.PatId.ToString() + "\\RecordFile";

            // On failure the buttons keep their state and the TelBox message is shown.
            if (TelBox.CallRecorder(recordFilePath, ref msg))
            {
                //开始录音
                btnEndRecord.IsEnabled = true;
                btnBeginRecord.IsEnabled = false;
            }
            else
                FrmMessageRemind.Show(msg, "提示");
        }

        /// <summary>
        /// 结束录音
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnEndRecord_Click(object sender, RoutedEventArgs e)
        {
            if (!TelBox.IsWorking)
            {
                FrmMessageRemind.Show("电话盒连接异常，初始化失败！", "提示");
                return;
            }
            if (TelBox.StopCallRecorder())
            {
                btnEndRecord.IsEnabled = false;
                btnBeginRecord.IsEnabled = true;
            }

            // The list is refreshed even when stopping fails, so files written so far appear.
            GetMyFiles();
        }

        /// <summary>
        /// 打开文件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OpenFile_OnClick(object sender, RoutedEventArgs e)
        {
            // The button's Tag must carry the FileInfo of a listed recording.
            Button btn = sender as Button;
            FileInfo fileInfo = btn.Tag as FileInfo;

            // The full path is rebuilt from the patient folder and the file name, and
            // Process.Start opens it with the program registered for its file type.
            string filePath = _PatientFile + "\\" + CurrentPatient.PatId.ToString() + "\\RecordFile\\" + fileInfo.Name;

            //播放录音文件
            System.Diagnostics.Process.Start(filePath);
        }

        /// <summary>
        /// 查询文件列表
        /// </summary>
        private void GetMyFiles()
        {
            // Lists the patient's recording folder newest first by creation time and drops names
            // containing .tmpe$.
            List<FileInfo> fileInfos = FileHelper.GetFileList(_PatientFile + "\\" + CurrentPatient.PatId.ToString() + "\\RecordFile").OrderByDescending(t => t.CreationTime).ToList().FindAll(t => !t.Name.Contains(".tmpe$"));

            // Replacing ItemsSource with a new list redraws the recording list each time this
            // runs.
            list.ItemsSource = fileInfos;
        }

        /// <summary>
        /// Reloads the recording list on demand.
        /// </summary>
        private void MenuItem_Click(object sender, RoutedEventArgs e)
        {
            GetMyFiles();
        }
    }
}
