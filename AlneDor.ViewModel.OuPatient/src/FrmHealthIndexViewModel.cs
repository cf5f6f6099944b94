/*
 * Runs the view model for a home screen that lists today's waiting patients and a dated list of
 * earlier patients, and offers commands to filter both, call a patient by voice, delete or cancel
 * a visit, open a quick-menu page and open a text-message window. The constructor subscribes to
 * messages, builds the quick menu and the commands, and then starts two background workers that
 * fill the two lists. Both lists are replaced as a whole by the loaders and by the search filters,
 * so each search narrows whatever the last load or search left. Patient selection and deletion are
 * announced to other view models through EventAggregatorInstance topics, and one subscription
 * reloads the waiting list when another part publishes that a patient finished the summary check.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using AlneDor.MvvmFrame.Auxiliary;
using AlneDor.IBusiness.OuSystem;
using AlneDor.Config;
using AlneDor.Config.Service;
using System.Windows.Input;
using System.ComponentModel;
using AlneDor.Model.Custom;
using AlneDor.Client.Base;
using AlneDor.Config.Common;
using AlneDor.WebInterface;
using AlneDor.Model;
using System.Windows;
using System.IO;
using AlneDor.Model.Parameter;


namespace AlneDor.ViewModel.OuPatient
{
    public class FrmHealthIndexViewModel : ViewModelBase
    {
        #region
        /// <summary>
        /// Plain setter with no change notification. bwGetOldPatientList_DoWork reads it to pick
        /// the date range, and SearchOldRegisterPatientListEx filters only when it is 1 or 2.
        /// </summary>
        int _searchSelectedIndex = 0;
        public int SearchSelectedIndex
        {
            get { return _searchSelectedIndex; }
            set { _searchSelectedIndex = value; }
        }


         /// <summary>
         /// Starts at 1, so by default both the waiting-list loader and its search drop patients
         /// whose PatientStatus is 4 or who are already charged.
         /// </summary>
         int _patShowTypeIndex=1;
        public int PatShowTypeIndex
        {
            get { return _patShowTypeIndex; }
            set
            {
                SetProperty(ref _patShowTypeIndex, value);
            }
        }

        /// <summary>
        /// Bound to the sidebar state. It becomes false when a quick-menu page opens and true again
        /// when that page unloads. The subscription in InitSubscribe also sets it.
        /// </summary>
        bool _tryExpandedSidebar = true;
        public bool TryExpandedSidebar
        {
            get
            {
                return _tryExpandedSidebar;
            }
            set
            {
                SetProperty(ref _tryExpandedSidebar, value);
            }
        }


        #endregion
        #region 字段

        /// <summary>
        /// 当前病人
        /// </summary>
        uspHisOuPatientQry _currentPatient;
        bool _exec = false;

        /// <summary>
        /// 新的未就诊病人
        /// </summary>
        List<uspHisOuPatientQry> _uspHisOuPatientQry = null;

        List<uspHisOuPatientQry> _lstOldOuHosPatient = null;
        /// <summary>
        /// Each worker gets its DoWork handler once, in the constructor, and every later
        /// RunWorkerAsync reuses it. Callers check IsBusy first because RunWorkerAsync throws
        /// InvalidOperationException while the worker is still running, so a request made during a
        /// load is dropped.
        /// </summary>
        System.ComponentModel.BackgroundWorker bwGetPatientList = new System.ComponentModel.BackgroundWorker() { WorkerReportsProgress = false, WorkerSupportsCancellation = true };
        System.ComponentModel.BackgroundWorker bwGetOldPatientList = new System.ComponentModel.BackgroundWorker() { WorkerReportsProgress = false, WorkerSupportsCancellation = true };
        object _layoutDisplayContent = null;
        List<DisplayModule> _lstDisplayModule;
        #endregion

        #region 属性

        /// <summary>
        /// 当前病人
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
        /// 新的未就诊病人
        /// </summary>
        public List<uspHisOuPatientQry> UspHisOuPatientQry
        {
            get { return _uspHisOuPatientQry; }
            set
            {
                SetProperty(ref _uspHisOuPatientQry, value);
            }
        }

        /// <summary>
        /// 老的已就诊病人
        /// </summary>
        public List<uspHisOuPatientQry> LstOldOuHosPatient
        {
            get { return _lstOldOuHosPatient; }
            set
            {
                SetProperty(ref _lstOldOuHosPatient, value);
            }
        }




        /// <summary>
        /// Holds the FrameworkElement opened from the quick menu. It stays null until
        /// OpenBoundaryClickExecute finds a page.
        /// </summary>
        public object LayoutDisplayContent
        {
            get
            {
                return _layoutDisplayContent;
            }
            set
            {
                SetProperty(ref _layoutDisplayContent, value);
            }
        }

        /// <summary>
        /// 设置的快捷菜单
        /// </summary>
        public List<DisplayModule> LstDisplayModule
        {
            get
            {
                return _lstDisplayModule;
            }
            set
            {
                SetProperty(ref _lstDisplayModule, value);
            }
        }

        // <summary>
        /// 要搜索的集合
        /// </summary>
        List<uspHisOuPatientQry> _lstSearchPatient = new List<uspHisOuPatientQry>();

        /// <summary>
        /// Starts as an empty list. SearchPatientExecute replaces it with every registration of the
        /// patient whose ID the search control reports.
        /// </summary>
        public List<uspHisOuPatientQry> LstSearchPatient
        {
            get { return _lstSearchPatient; }
            set
            {
                SetProperty(ref _lstSearchPatient, value);
            }
        }

        #endregion

        #region 命令
        public ICommand PatientAssignmentMouseDoubleClickCommand { get; private set; }

        public ICommand SearchPatientCommand { get; private set; }

        public ICommand SearchRegisterPatientListCommand { get; private set; }

        public ICommand SearchOldRegisterPatientListCommand { get; private set; }

        public ICommand VoiceClickCommand { get; private set; }
        public ICommand DelectNewPatientCommand { get; private set; }
        public ICommand SendShortMessageCommand { get; private set; }
        public ICommand OpenBoundaryClickCommand { get; private set; }

        #endregion

        #region 构造方法

        /// <summary>
        /// The subscriptions and commands are in place before the workers start. Each worker's
        /// handler is attached right before its first run, because starting a worker with no DoWork
        /// handler would do nothing.
        /// </summary>
        public FrmHealthIndexViewModel()
        {
            //订阅
            InitSubscribe();

            //字段初始化
            Init();
            //初始化命令
            InitCommand();

            bwGetPatientList.DoWork += new DoWorkEventHandler(bwGetPatientList_DoWork);
            if (!bwGetPatientList.IsBusy)
                bwGetPatientList.RunWorkerAsync();

            //加载老的就诊病人
            bwGetOldPatientList.DoWork += new DoWorkEventHandler(bwGetOldPatientList_DoWork);
            if (!bwGetOldPatientList.IsBusy)
                bwGetOldPatientList.RunWorkerAsync();
        }


        #endregion

        #region 初始化

        private void Init()
        {
            // Takes the first authority entry whose key ID or title matches. When there is none,
            // GetListDisplayModule receives null instead of a module list.
            var homeValue = UserProfiles.CurrentAuthority.FirstOrDefault(u => u.Key.ID == "A12" || u.Key.Title == "健康顾问");

            LstDisplayModule = RoleModuleTreeHelper.GetListDisplayModule(homeValue == null ? null : homeValue.Value.ToList());
        }

        private void InitCommand()
        {
            PatientAssignmentMouseDoubleClickCommand = new ViewModelCommand(obj => PatientAssignmentMouseDoubleClickExecute(obj));
            SearchPatientCommand = new ViewModelCommand(obj => SearchPatientExecute(obj));
            SearchRegisterPatientListCommand = new ViewModelCommand(obj => SearchRegisterPatientListEx(obj));
            SearchOldRegisterPatientListCommand = new ViewModelCommand(obj => SearchOldRegisterPatientListEx(obj));
            VoiceClickCommand = new ViewModelCommand(obj => VoiceClickEx(obj));
            DelectNewPatientCommand = new ViewModelCommand(obj => DelectNewPatientEx(obj));
            SendShortMessageCommand = new ViewModelCommand(obj => SendShortMessageEx(obj));
            // The parameter is cast with as, so anything that is not a DisplayModule arrives as
            // null and is ignored by the null check in OpenBoundaryClickExecute.
            OpenBoundaryClickCommand =
               new ViewModelCommand((parameter) =>
               {
                   OpenBoundaryClickExecute(parameter as DisplayModule);
               });
        }

        private void InitSubscribe()
        {
            //总捡完成，发送短信
            EventAggregatorInstance.Subscribe<string>(this, "P2p通知健问病人已完成总捡", (pat) =>
            {
                if (!bwGetPatientList.IsBusy)
                    bwGetPatientList.RunWorkerAsync();
            });

            // Only the exact text "Close" collapses the sidebar. Any other value, null included,
            // expands it.
            EventAggregatorInstance.Subscribe<string>(this, "MyaboutViewModel-CloseTryExpandedSidebar", (str) =>
            {
                if (str == "Close")
                {
                    TryExpandedSidebar = false;
                }
                else
                {
                    TryExpandedSidebar = true;
                }
            });
        }
        #endregion

        #region 命令执行

        /// <summary>
        /// 就诊病人列表双击选择病人
        /// </summary>
        /// <param name="obj"></param>
        private void PatientAssignmentMouseDoubleClickExecute(object obj)
        {
            if (obj is uspHisOuPatientQry)
            {
                var t = obj as uspHisOuPatientQry;
                if (t == null) return;
                // Only a uspHisOuPatientQry sets the current patient. Publishing it afterwards
                // lets other view models switch to the same patient; double-clicking anything else
                // does nothing.
                CurrentPatient = t;
                //发布选择病人变更
                EventAggregatorInstance.Publish<uspHisOuPatientQry>(CurrentPatient, "MyaboutViewModel-选择病人变更");
            }
        }
        /// <summary>
        /// 搜索挂号病人列表
        /// </summary>
        /// <param name="obj"></param>
        private void SearchRegisterPatientListEx(object obj)
        {
            if (obj == null)
                return;
            // Trimming makes a condition of only spaces count as empty, which reloads the whole
            // list instead of filtering it.
            string condition = obj.ToString().Trim();
            if (condition == "")
            {
                if (!bwGetPatientList.IsBusy)
                    bwGetPatientList.RunWorkerAsync();
            }
            else if (this.UspHisOuPatientQry != null)
            {
                // The filter runs over the list already shown (none before the first load
                // returns), so successive searches narrow it further. An empty search string
                // reloads the full list.
                this.UspHisOuPatientQry = this.UspHisOuPatientQry.FindAll(delegate(uspHisOuPatientQry hos)
                {
                    // A patient matches by prefix. The pinyin and wubi codes are compared with the
                    // lowercased condition, while the card number, name and mobile are compared as
                    // typed. For example, "zs" matches PyCode "zsan", and "ZS" matches it too once
                    // lowercased, but "ZS" never matches a card number that starts with "zs".
                    return (hos.PyCode != null && hos.PyCode.StartsWith(condition.ToLower())) || (hos.WbCode != null && hos.WbCode.StartsWith(condition.ToLower())) || (hos.CardNo != null && hos.CardNo.StartsWith(condition)) || (hos.PatientName != null && hos.PatientName.StartsWith(condition)) || (hos.Mobile != null && hos.Mobile.StartsWith(condition));
                });
                // The filtered list gets the same status and charge rule as the loader, so a
                // search never brings back patients that the default view hides.
                if (this.PatShowTypeIndex == 1)
                {
                    this.UspHisOuPatientQry = this.UspHisOuPatientQry.FindAll(t => t.PatientStatus != 4 && !t.IsCharge);
                }
				// Only searched lists pass through TodayPatientSort. bwGetPatientList_DoWork keeps
				// the order the service returns.
				UspHisOuPatientQry = TodayPatientSort(UspHisOuPatientQry);	
                _exec = false;
            }
        }
        
        /// <summary>
        /// 搜索老的就诊病人列表
        /// </summary>
        /// <param name="obj"></param>
        private void SearchOldRegisterPatientListEx(object obj)
        {
            if (obj == null)
                return;
            string condition = obj.ToString().Trim();
            if (condition == "")
            {
                if (!bwGetOldPatientList.IsBusy)
                    bwGetOldPatientList.RunWorkerAsync();
            }
            else
            {

                // With index 0, a non-empty condition leaves the list unchanged. Only indices 1
                // and 2 filter or reload.
                if (this.SearchSelectedIndex == 1)
                {

                    // A list that still has entries is narrowed in memory with the same prefix
                    // rule as the waiting-list search. An empty list starts the worker with the
                    // condition as its argument, but bwGetOldPatientList_DoWork does not read
                    // e.Argument, so that reload uses the date range alone.
                    if (LstOldOuHosPatient.Count > 0)
                    {
                        this.LstOldOuHosPatient = this.LstOldOuHosPatient.FindAll(delegate(uspHisOuPatientQry hos)
                        {
                            return (hos.PyCode != null && hos.PyCode.StartsWith(condition.ToLower())) || (hos.WbCode != null && hos.WbCode.StartsWith(condition.ToLower())) || (hos.CardNo != null && hos.CardNo.StartsWith(condition)) || hos.PatientName.StartsWith(condition) || (hos.Mobile != null && hos.Mobile.StartsWith(condition));
                        });
                    }
                    else
                    {
                        if (!bwGetOldPatientList.IsBusy)
                            bwGetOldPatientList.RunWorkerAsync(condition);
                    }
                }
                else
                    if (this.SearchSelectedIndex == 2)
                    {
                        // Index 2 behaves like index 1 here, but when it reloads,
                        // bwGetOldPatientList_DoWork keeps its default range from the start of the
                        // previous day.
                        if (LstOldOuHosPatient.Count > 0)
                        {
                            this.LstOldOuHosPatient = this.LstOldOuHosPatient.FindAll(delegate(uspHisOuPatientQry hos)
                            {
                                return (hos.PyCode != null && hos.PyCode.StartsWith(condition.ToLower())) || (hos.WbCode != null && hos.WbCode.StartsWith(condition.ToLower())) || (hos.CardNo != null && hos.CardNo.StartsWith(condition)) || hos.PatientName.StartsWith(condition) || (hos.Mobile != null && hos.Mobile.StartsWith(condition));
                            });
                        }
                        else
                        {
                            if (!bwGetOldPatientList.IsBusy)
                                bwGetOldPatientList.RunWorkerAsync(condition);
                        }
                    }
            }
        }

        /// <summary>
        /// 打开菜单
        /// </summary>
        /// <param name="obj"></param>
        private void OpenBoundaryClickExecute(DisplayModule parameter)
        {
            // Does nothing when there is no module or the module has no Instance.
            if (parameter == null) return;

            if (parameter.Instance == null) return;

            DisplayModule item = parameter;

            // Resolves the page by EntityName. When the page's DataContext is a ViewModelBase, it
            // receives the menu id and help address before the page is shown.
            var ft = RoleModuleTreeHelper.SelectFrameworkElement(item.EntityName);

            //实例化成功
            if (ft != null)
            {
                if (ft.DataContext is ViewModelBase)
                {
                    (ft.DataContext as ViewModelBase).MenuId = item.MenuId;
                    (ft.DataContext as ViewModelBase).HelpAddress = item.HelpAddress;
                }

                LayoutDisplayContent = ft;

                // The Unloaded handler expands the sidebar again once the page leaves the visual
                // tree. The sidebar is collapsed only after the handler is attached.
                ft.Unloaded += (s, e) =>
                {
                    TryExpandedSidebar = true;
                };

                TryExpandedSidebar = false;
            }
            else
            {
                FrmMessageRemind.Show("对不起,此页面不存在！", "系统提示");
            }

        }

        /// <summary>
        /// 语音叫号
        /// </summary>
        /// <param name="parameter"></param>
        private void VoiceClickEx(object parameter)
        {
            // Publishes the ID on the called-patient topic first. It then builds a VBScript that
            // creates SAPI.SpVoice at rate -2 (slower than the default 0) and speaks the sentence
            // three times. The script is written to the application folder, launched, and deleted
            // after two seconds. Finally the OuHosInfo row is marked IsVoice and the ID is
            // published again.
            if (parameter != null && parameter is uspHisOuPatientQry)
            {
                try
                {
                    var item = parameter as uspHisOuPatientQry;
                    EventAggregatorInstance.Publish<int>(item.ID, "删除被叫号病人");
                    StringBuilder sb = new StringBuilder();
                    sb.AppendLine("dim objSV ");
                    sb.AppendLine("Set objSV =CreateObject(\"SAPI.SpVoice\")");
                    sb.AppendLine("objSV.Rate = -2 ");
                    sb.Append("objSV.Speak \" ");
                    // Each pass appends the same sentence and a run of spaces, so the three
                    // repetitions are spoken with a pause between them.
                    for (int i = 0; i < 3; i++)
                    {
                        //请 病人 到 诊室 就诊
                        sb.Append(string.Format("请 {0} 到 {1}就诊                               ", EscapeVbsText(item.PatientName), EscapeVbsText(UserProfiles.LocationPlace)));
                    }
                    sb.Append("\"");
                    // Encoding.Unicode writes UTF-16 with a byte order mark. Windows Script Host
                    // reads that format, so the Chinese names and place text reach the speech
                    // engine intact.
                    System.IO.File.WriteAllText(AppDomain.CurrentDomain.BaseDirectory + "系统语音.vbs", sb.ToString(), Encoding.Unicode);

                    // Starting a .vbs path relies on the shell's file association to run it. The
                    // two-second Sleep blocks the calling thread so the script can open the file
                    // before it is deleted.
                    System.Diagnostics.Process.Start(AppDomain.CurrentDomain.BaseDirectory + "系统语音.vbs");
                    System.Threading.Thread.Sleep(2000);
                    System.IO.File.Delete(AppDomain.CurrentDomain.BaseDirectory + "系统语音.vbs");
                    // Marking IsVoice happens only after the script runs. A patient whose
                    // OuHosInfo row is not found is still called aloud but not marked.
                    OuHosInfo ohi = DBClientService.GetModelByID<OuHosInfo>(item.ID);
                    if (ohi != null)
                    {
                        ohi.IsVoice = true;
                        DBClientService.Update(ohi);
                        EventAggregatorInstance.Publish<int>(item.ID, "删除被叫号病人");
                    }
                }
                catch (Exception ex)
                {
                    // Every voice call uses the same file name, so a second call within the
                    // two-second window can find the file in use. Only that IOException message,
                    // matched on its text, produces a prompt. Any other exception ends the call
                    // silently.
                    if(ex.Message.Contains("因此该进程无法访问此文件"))
                    {
                        FrmMessageRemind.Show("系统反应不了，请慢点");
                    }
                }
            }
        }

        /// <summary>
        /// 转义语音脚本中的文本
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
        private static string EscapeVbsText(string text)
        {
            // The text sits inside a VBScript string literal, so double quotes are doubled; for
            // example, A"B becomes A""B. CR and LF become spaces because a line break would end
            // the Speak statement. Null passes through, and string.Format then renders it as
            // empty.
            if (text == null) return text;
            return text.Replace("\"", "\"\"").Replace("\r", " ").Replace("\n", " ");
        }

        //删除/作废/重发
        private void DelectNewPatientEx(object parameter)
        {
            if (parameter is uspHisOuPatientQry)
            {
                DateTime serverDate = DBClientService.GetServerTime();
                uspHisOuPatientQry item = parameter as uspHisOuPatientQry;
                var ohi = DBClientService.GetModelByID<OuHosInfo>(item.ID);
                // When RegTime holds DateTime.MinValue, the prompt shows the pre-registration date
                // instead.
                DateTime regTime = item.RegTime == DateTime.MinValue ? item.PreRegTime : item.RegTime;

                // Only an explicit true continues. ReturnMessage then selects the action: "1"
                // deletes the visit through the service and "2" cancels it by updating the record.
                // Any other value does nothing.
                bool? Choose = FrmDelectMessage.ShowDialog(string.Format("确定删除病人【{0}】{1}【{2}】此次就诊记录？", item.PatientName,Environment.NewLine,regTime.ToString("yyyy-MM-dd")), "系统提示", false);
                if (Choose != null && Choose.Value)
                {
                    if (FrmDelectMessage.ReturnMessage == "1")
                    {
                        // An ErrorCode of 0 counts as success. Any other code shows the failure
                        // notice and publishes nothing.
                        ReturnValue result = AlneDor.Config.Service.OuPatient.DelectOuHosInfo(ohi.ID, UserProfiles.UserID);
                        if (result.ErrorCode == 0)
                        {
                            FrmMessageRemind.Show("删除成功！");
                            //重新查询待候诊病人
                            SearchRegisterPatientListEx("");
                            if (CurrentPatient != null)
                            {
                                if (CurrentPatient.ID == ohi.ID)
                                    CurrentPatient = null;
                            }
                            EventAggregatorInstance.Publish<int>(ohi.ID, "BookingViewModel-删除病人");
                            EventAggregatorInstance.Publish<int>(ohi.ID, "SimplifedStreamLineIndexViewModel-删除病人");
                            EventAggregatorInstance.Publish<int>(ohi.ID, "FrmSimplifiedRegPatientViewModel-删除病人");
                            //删除新版首页数据
                            EventAggregatorInstance.Publish<int>(ohi.ID, "FrmNewBookingViewModel-刷新FrmQueueSystemViewModel病人");

                        }
                        else
                        {
                            FrmMessageRemind.Show("删除失败！");
                        }
                    }

                    if (FrmDelectMessage.ReturnMessage == "2")
                    {
                        // A visit with PatientStatus 4 or one already charged cannot be cancelled.
                        // The notice mentions the recycle bin only when the IsDisplayRecycle
                        // setting is "true". The return also skips the reload at the end of the
                        // method.
                        if (item.PatientStatus == 4) 
                        {
                            if (Utils.GetSystemSettingEx("IsDisplayRecycle") == "true")
                                FrmMessageRemind.Show("已就诊的病人不允许直接作废，只允许放入回收站！", "提示");
                            else
                                FrmMessageRemind.Show("已就诊的病人不允许直接作废！", "提示");
                            return;
                        }
                        if (item.IsCharge)
                        {
                            if (Utils.GetSystemSettingEx("IsDisplayRecycle") == "true")
                                FrmMessageRemind.Show("已收费的病人不允许直接作废，只允许放入回收站！","提示");
                            else
                                FrmMessageRemind.Show("已收费的病人不允许直接作废！","提示");
                            return;
                        }
                        // Cancelling keeps the record and stamps IsCancel, the server time and the
                        // operator. A deleted visit, by contrast, goes through the service call.
                        ohi.IsCancel = 1;
                        ohi.CancelTime = DBClientService.GetServerTime();
                        ohi.CancelOperId = UserProfiles.UserID;
                        if (DBClientService.Update(ohi))
                        {
                            FrmMessageRemind.Show("作废成功！");
                            //重新查询待候诊病人
                            SearchRegisterPatientListEx("");
                            if (CurrentPatient != null)
                            {
                                if (CurrentPatient.ID == ohi.ID)
                                    CurrentPatient = null;
                            }
                            EventAggregatorInstance.Publish<int>(ohi.ID, "BookingViewModel-删除病人");
                            EventAggregatorInstance.Publish<int>(ohi.ID, "SimplifedStreamLineIndexViewModel-删除病人");
                            EventAggregatorInstance.Publish<int>(ohi.ID, "FrmSimplifiedRegPatientViewModel-删除病人");
                            //删除新版首页数据
                            EventAggregatorInstance.Publish<int>(ohi.ID, "FrmNewBookingViewModel-刷新FrmQueueSystemViewModel病人");
                        }
                        else
                        {
                            FrmMessageRemind.Show("作废失败，请重试！");
                        }

                    }
                }
            }
            // Reloads the waiting list on every path except the two refusals above, including when
            // the dialog was dismissed or the parameter was not a patient.
            SearchRegisterPatientListEx("");
        }

        /// <summary>
        /// 发送短信
        /// </summary>
        /// <param name="obj"></param>
        private void SendShortMessageEx(object obj)
        {
            // The permission check runs first, so the notice appears even when no patient is
            // passed.
            if (!SendMessageCheck()) return;
            if (obj != null)
            {
                var fram = RoleModuleTreeHelper.SelectWindow("FrmSendMessageAndAegis", new object[] { true });
                if (fram != null)
                {
                    // The patient is published after the window is created and before ShowDialog
                    // blocks this method.
                    EventAggregatorInstance.Publish<Object>(obj, "FrmSendMessageAndAegisViewModel-发送短信");
                    fram.ShowDialog();
                }
            }
        }

        /// <summary>
        /// 选择病人
        /// </summary>
        /// <param name="obj"></param>
        private void SearchPatientExecute(object obj)
        {
            //Key 值改变
            if (obj is EventInformation<EventArgs>)
            {
                //Argument
                EventInformation<EventArgs> e = obj as EventInformation<EventArgs>;
                // Reacts only to an int-valued RoutedPropertyChangedEventArgs, taking NewValue as
                // the patient ID. When Global.CanSeeIllness is false, registrations flagged
                // IsHideIllness are removed.
                if (e != null && e.EventArgs is RoutedPropertyChangedEventArgs<Int32>)
                {
                    RoutedPropertyChangedEventArgs<Int32> re = e.EventArgs as RoutedPropertyChangedEventArgs<Int32>;
                    int patId = re.NewValue;
                    if (Global.CanSeeIllness)
                    {
                        this.LstSearchPatient = OuClinicDiagnosis.GetAllRegisterListByPatID(patId);
                    }
                    else
                    {
                        this.LstSearchPatient = (from t in OuClinicDiagnosis.GetAllRegisterListByPatID(patId) where !t.IsHideIllness select t).ToList();
                    }

                }
            }
        }

        #endregion

        /// <summary>
        /// 异步获取新病人记录
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void bwGetPatientList_DoWork(object sender, DoWorkEventArgs e)
        {
            // The server time is used only to pick today's summary-check results below. For user
            // code "999999", the service is called with user ID 0 and the list is not prefiltered.
            // For other users, charged visits and status 4 are dropped.
            DateTime dt = DBClientService.GetServerTime();
            if (UserProfiles.UserCode == "999999")
                this.UspHisOuPatientQry = OuClinicDiagnosis.GetAllRegisterList(UserProfiles.LocationID, 0, Global.CanSeeIllness, "");
            else
                this.UspHisOuPatientQry = OuClinicDiagnosis.GetAllRegisterList(UserProfiles.LocationID, UserProfiles.UserID, Global.CanSeeIllness, "").FindAll(t => t.IsCharge == false && t.PatientStatus != 4);


            // Applies the status and charge rule a second time, which matters only for the
            // "999999" case, whose list was not prefiltered.
            if (this.PatShowTypeIndex == 1)
            {
                this.UspHisOuPatientQry = this.UspHisOuPatientQry.FindAll(t => t.PatientStatus != 4 && !t.IsCharge);
            }

            // Selects the first waiting patient, or null when the list is empty.
            this.CurrentPatient = this.UspHisOuPatientQry.FirstOrDefault();


            // Finds records advised by this user whose AdviserStatus is not 6, that have IsTjOver
            // set and a ZjOperTime on today's server date. One reminder per record is shown, each
            // kept for one hour.
            var toadyTjPaitent = DBClientService.GetList<OuHosInfo>("AdviserID =@0", new object[] { UserProfiles.UserID }).FindAll(t => t.AdviserStatus != 6 && t.IsTjOver && t.ZjOperTime.Date == dt.Date);
            if (toadyTjPaitent.Count > 0)
            {
                toadyTjPaitent.ForEach(delegate(OuHosInfo item)
                {
                    string pat = string.Format("病人【{0}】已通过总捡！", item.Name);
                    FrmMessageRemind.Show(pat, new System.TimeSpan(1, 0, 0));
                });
            }
        }

        /// <summary>
        /// 异步获取老病人记录
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void bwGetOldPatientList_DoWork(object sender, DoWorkEventArgs e)
        {
            DateTime serverDate = DBClientService.GetServerTime();
            // Any index other than 0 or 1, such as 2, keeps the range from the start of the
            // previous day to the start of today.
            DateTime starDate = serverDate.AddDays(-1).Date;
            DateTime endDate = serverDate.Date;
            // Index 0 widens the range to 7 days back and index 1 to 31 days back. For example, on
            // the 10th, index 0 starts on the 3rd. Both the start and the end come from server
            // time.
            switch (SearchSelectedIndex)
            {
                case 0://7天内
                    starDate = serverDate.AddDays(-7).Date;
                    break;
                case 1://一个月内
                    starDate = serverDate.AddDays(-31).Date;
                    break;
            }
            GetOldPatByDate(starDate, endDate);
        }

        /// <summary>
        /// 根据时间段获取老病人的数据
        /// </summary>
        /// <param name="startDate">开始时间</param>
        /// <param name="endDate">结束时间</param>
        private void GetOldPatByDate(DateTime startDate, DateTime endDate)
        {
            // Replaces LstOldOuHosPatient as a whole. Without Global.CanSeeIllness, records
            // flagged IsHideIllness are left out.
            if (Global.CanSeeIllness)
            {
                LstOldOuHosPatient = OuClinicDiagnosis.SearchOuPatientQryByDate(startDate, endDate
                , UserProfiles.DoctorID, UserProfiles.LocationID, UserProfiles.UserName);
            }
            else
            {
                LstOldOuHosPatient = (from t in OuClinicDiagnosis.SearchOuPatientQryByDate(startDate, endDate
                    , UserProfiles.DoctorID, UserProfiles.LocationID, UserProfiles.UserName)
                                      where !t.IsHideIllness
                                      select t).ToList();
            }

        }
		
		/// <summary>
        /// 待就诊列表排序
        /// </summary>
        /// <param name="list">列表数据</param>
        /// <returns></returns>
        public List<uspHisOuPatientQry> TodayPatientSort(List<uspHisOuPatientQry> list)
        {
            //排序
            list =
                list.OrderBy(t => t.SortNo)//叫号顺序优先
                .ThenBy(t => t.IsCharge)//未缴费
                .ThenBy(t => t.TimeSpanId) //时段
                .ThenByDescending(t => t.IsPreReg) //预约
                .ThenBy(t => t.BeginTime) //时段
                .ThenBy(t => t.OperTime)//时间
                .ToList();
            // The sort keys apply in order: SortNo, uncharged before charged, TimeSpanId,
            // pre-registered before not, BeginTime, OperTime. For example, two patients with equal
            // SortNo are ordered uncharged first. The result is a new list, and ties keep their
            // input order.
            return list;
        }

        #region 验证
        /// <summary>
        /// 检查发送短信权限
        /// </summary>
        /// <returns></returns>
        private bool SendMessageCheck()
        {
            // Returns true only when the IsEnableWebInterface setting equals "1". Otherwise it
            // shows the notice and returns false.
            bool flag = true;

            if (Utils.GetSystemSetting("IsEnableWebInterface") != "1")
            {
                FrmMessageRemind.Show("您尚未开通发送短信的功能，如需开通请联系客服。");
                flag = false;
            }
            return flag;
        }
        #endregion
    }
}
