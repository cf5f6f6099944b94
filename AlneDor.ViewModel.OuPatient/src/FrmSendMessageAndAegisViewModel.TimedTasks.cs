/*
 * Runs the timed SMS part of the outpatient messaging view model. It wires UI commands to their
 * handlers, keeps the search date and age ranges consistent, and manages timed send tasks together
 * with their patient message rows. Tasks come from the database into LstTimingSendTask, and each
 * task's messages are wrapped as TempTimingMessage rows, each with a selection flag, in
 * LstTempTimingMessage. Handlers edit these rows, save a task with its rows in one call, and send
 * the selected rows through the outpatient service. Most handlers end by reassigning a deep-cloned
 * copy of the list they changed, rather than keeping the edited list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

using AlneDor.Model;
using AlneDor.Model.Custom;
using AlneDor.Model.Parameter;
using AlneDor.Utilities;
using AlneDor.MvvmFrame.Auxiliary;
using AlneDor.Client.Base;
using AlneDor.Client.Base.BaseForm;
using AlneDor.Framework.Services;
using AlneDor.Config.Service;
using System.Threading.Tasks;
using AlneDor.Config;
using System.Configuration;

namespace AlneDor.ViewModel.OuPatient
{
    public partial class FrmSendMessageAndAegisViewModel : ViewModelBase
    {
        #region 函数
        /// <summary>
        /// Binds every command property to its handler. Some lambdas pass the command parameter on,
        /// while others ignore it and call a parameterless handler. Call this before the view
        /// executes any command, because each property is only assigned here.
        /// </summary>
        private void Init()
        {
            SaveSmsOuCommunicateLogCommand = new ViewModelCommand(obj => { SaveSmsOuCommunicateLog(obj); });
            SaveWxOuCommunicateLogCommand = new ViewModelCommand(obj => { SaveWxOuCommunicateLog(obj); });
            QueryHistoryLogCommand = new ViewModelCommand(obj => { QueryHistoryLog(); });
            LoadedDoBackgroundThreadCommand = new ViewModelCommand(obj => LoadedDoBackgroundThread(obj));
            InfoTemplateTreeViewDoubleClickCommand = new ViewModelCommand(obj => InfoTemplateTreeViewDoubleClick(obj));
            InfoTemplateTreeViewSelectedItemChangedCommand = new ViewModelCommand(obj => InfoTemplateTreeViewSelectedItemChanged(obj));
            InfoTemplateDataGridSelectedItemChangedCommand = new ViewModelCommand(obj => InfoTemplateDataGridSelectedItemChanged(obj));
            InfoTemplateDataGridDeleteItemCommand = new ViewModelCommand(obj => InfoTemplateDataGridDeleteItem(obj));
            SaveInformationTmpCommand = new ViewModelCommand(obj => SaveInformationTmp(obj));
            SaveInformationTmpByDefaultChangeCommand = new ViewModelCommand(obj => SaveInformationTmpByDefaultChange(obj));
            InformationTmpTreeViewSelectedItemChangedCommand = new ViewModelCommand(obj => InformationTmpTreeViewSelectedItemChanged(obj));
            MessageTypeChangedCommand = new ViewModelCommand(obj => MessageTypeChanged(obj));
            SaveBookBatchInfoOuCommunicateLogCommand = new ViewModelCommand(obj => { SaveBookBatchInfoOuCommunicateLogExecute(obj); });
            CbSelectSendCommand = new ViewModelCommand(obj => { CbSelectSendExecute(obj); });
            CbAllSelectSendCommand = new ViewModelCommand(obj => { CbAllSelectSendExecute(obj); });
            StartAgeChangedCommand = new ViewModelCommand(parameter => { StartAgeChanged(); });
            EndAgeChangedCommand = new ViewModelCommand(parameter => { EndAgeChanged(); });

            ButtonDeleteClickCommand = new ViewModelCommand(parameter => { ButtonDeleteClickExcute(parameter); });
            SaveTaskCommand = new ViewModelCommand(p => SaveTaskExcute());
            DataGridSelectedCellsChangedCommand = new ViewModelCommand(parameter => { DataGridSelectedCellsChangedExcute(parameter); });
            NewTaskCommand = new ViewModelCommand(p => NewTaskExcute());

            CbAllSelectSendTaskCommand = new ViewModelCommand(obj => { CbAllSelectSendTaskExecute(); });
            CbSelectSendTaskCommand = new ViewModelCommand(parameter => { CbSelectSendTaskExecute(parameter); });
            ImportPatientCommand = new ViewModelCommand(obj => { ImportPatientExecute(); });
            StartTaskCommand = new ViewModelCommand(parameter => { StartTaskExecute(parameter); });
            AllResetCommand = new ViewModelCommand(parameter => { AllResetExecute(); });

            //查询
            QueryBookPatientByTimeCommand = new ViewModelCommand(obj => QueryBookPatientByTimeExecute());
            QueryFollowPatientByTimeCommand = new ViewModelCommand(obj => QueryFollowPatientByTimeExecute());
            QueryOtherPatientByTimeCommand = new ViewModelCommand(obj => QueryOtherPatientByTimeExecute());
            QueryVipPatientByTimeCommand = new ViewModelCommand(parameter => QueryVipPatientByTimeExecute());
            SelectedSearchPStartDateChangedCommand = new ViewModelCommand(parameter => SelectedSearchPStartDateChanged());
            SelectedSearchPEndDateChangedCommand = new ViewModelCommand(parameter => SelectedSearchPEndDateChanged());
            SearchPStartAgeChangedCommand = new ViewModelCommand(parameter => SearchPStartAgeChanged());
            SearchPEndAgeChangedCommand = new ViewModelCommand(parameter => SearchPEndAgeChanged());
            SendtimeCommand = new ViewModelCommand(obj => { SendtimeExecute(obj); });
        }
     
        /// <summary>
        /// Keeps the search range ordered after the start date changes, comparing dates only. If
        /// the start date moves past the end, the end date follows it when the start is in the
        /// future, and otherwise becomes today's server date. For example, with end Mar 1 and
        /// server date Mar 10, a start of Mar 5 sets the end to Mar 10, while a start of Mar 12
        /// sets the end to Mar 12.
        /// </summary>
        private void SelectedSearchPStartDateChanged()
        {
            DateTime serverTime = DBClientService.GetServerTime().Date;

            if (SearchPStartDate.Date > SearchPEndDate.Date && SearchPStartDate.Date > serverTime)
            {
                SearchPEndDate = SearchPStartDate;
            }
            else if (SearchPStartDate.Date > SearchPEndDate.Date && SearchPStartDate.Date <= serverTime)
            {
                SearchPEndDate = serverTime;
            }
        }

        /// <summary>
        /// Mirrors the start-date rule for the end date. If the end falls before the start and lies
        /// in the future, the start becomes today's server date; if the end lies today or earlier,
        /// the start becomes equal to the end. If the range is already ordered, nothing changes.
        /// </summary>
        private void SelectedSearchPEndDateChanged()
        {
            DateTime serverTime = DBClientService.GetServerTime().Date;

            if (SearchPEndDate.Date < SearchPStartDate.Date && SearchPEndDate.Date > serverTime)
            {
                SearchPStartDate = serverTime;
            }
            else if (SearchPEndDate.Date < SearchPStartDate.Date && SearchPEndDate.Date <= serverTime)
            {
                SearchPStartDate = SearchPEndDate;
            }
        }

        /// <summary>
        /// If the start age is raised above the end age, the end age is reset to 200 rather than
        /// matched, which opens the upper bound.
        /// </summary>
        private void SearchPStartAgeChanged()
        {
            if (SearchPEndAge < SearchPStartAge)
                SearchPEndAge = 200;
        }

        /// <summary>
        /// If the end age drops below the start age, the start age is reset to 0, which opens the
        /// lower bound.
        /// </summary>
        private void SearchPEndAgeChanged()
        {
            if (SearchPEndAge < SearchPStartAge)
                SearchPStartAge = 0;
        }
        /// <summary>
        /// 定时发送消息
        /// </summary>
        /// <param name="obj"></param>
        private void SendtimeExecute(object obj)
        {
            // The result shown afterwards depends on _returnValue as it stands once Publish
            // returns. This method does not assign it.
            EventAggregatorInstance.Publish(CurrentOuCommunicateLog, "CurrentOuCommunicateLog-定时发送");
            if (_returnValue.ErrorCode == 0)
            {
                FrmMessageRemind.Show("定时发送设置成功", "提示");
            }
            else
            {
                FrmMessageRemind.Show(_returnValue.ErrorMsg, "提示");
            }
        }

        private void QueryVipPatientByTimeExecute()
        {
            // Sets the busy flag and clears earlier results before the query conditions are built.
            IsProcessBusy = true;
            PatientQryList.Clear();
            //生成查询条件
            PMPatientQuery pmp = new PMPatientQuery();
            pmp.StartTime = SearchPStartDate;
            pmp.EndTime = SearchPEndDate;
            pmp.StartAge = SearchPStartAge;
            pmp.EndAge = SearchPEndAge;
            // Maps the three sex display labels to the codes M, F and O, and maps any other text
            // to an empty code. SearchPSex and the other trimmed search fields must not be null,
            // or Trim throws.
            pmp.Sex = SearchPSex.Trim() == "男" ? "M" : SearchPSex.Trim() == "女" ? "F" : SearchPSex.Trim() == "未填" ? "O" : "";
            pmp.LevelID = SearchPVIPLvId;
            pmp.Name = SearchPPatName.Trim();
            pmp.CardNo = SearchPCardNo.Trim();
            pmp.VIPCardNo = SearchPVIPCardNo.Trim();

            //查询在后台线程运行
            DispatcherHelper.Initialize();
            Task.Factory.StartNew(() => {
            });
        }

        /// <summary>
        /// 重置
        /// </summary>
        private void AllResetExecute()
        {
            // Reloads every task from the database. When there are none, only this list is
            // replaced (with an empty one), and the selected task and its rows stay as they were.
            LstTimingSendTask = DBClientService.GetAllList<TimingSendTask>();//所有的发送任务
            if (LstTimingSendTask.Count > 0)
            {
                LstTimingSendTask = (LstTimingSendTask
                   .OrderBy(t => t.SendTime)
                   .ToList()
                   .DeepClone()) as List<TimingSendTask>; //按发送时间排序并克隆一个新的实体

                // After sorting, the first item is the task with the earliest SendTime. Its
                // messages are loaded by TaskID and wrapped as rows that all start selected.
                TimingSendTask = LstTimingSendTask.FirstOrDefault();//默认选中第一条数据
                List<TimingMessage> lstMessage = DBClientService.GetList<TimingMessage>("TaskID =@0", TimingSendTask.ID);
                LstTempTimingMessage = ChangeListToTemp(lstMessage);
                LstTempTimingMessage = (LstTempTimingMessage.DeepClone()) as List<TempTimingMessage>;
            }
        }

        /// <summary>
        /// 执行
        /// </summary>
        /// <param name="parameter"></param>
        private void StartTaskExecute(object parameter)
        {
            // TimingSendTask must be non-null here. An empty or whitespace message content stops
            // both send paths before anything is sent.
            if (string.IsNullOrWhiteSpace(TimingSendTask.MessageContent))
            {
                FrmMessageRemind.Show("发送内容不能为空！");
                return;
            }

            // A single grid row is sent only if its message already has a database ID, so rows
            // added but not yet saved (ID 0) are refused.
            if (parameter != null && parameter is TempTimingMessage)//表格单条执行
            {
                TempTimingMessage item = parameter as TempTimingMessage;
                if (item.TimingMessage.ID > 0)
                {
                    List<TempTimingMessage> lst = new List<TempTimingMessage>();
                    lst.Add(item);
                    SendMessageReturnValue(TimingSendTask, lst);
                }
                else
                    FrmMessageRemind.Show("请先保存数据，再发送！");
            }
            else if (parameter != null && parameter is TimingSendTask) //选择行执行
            {
                // When a whole task is run, the number of stored messages for it is compared with
                // the number of rows on screen. Only the counts are compared, and a mismatch asks
                // the user to save first.
                TimingSendTask item = parameter as TimingSendTask;
                //先判断是否修改tabel
                List<TimingMessage> lst = DBClientService.GetList<TimingMessage>("TaskID=@0", item.ID);
                if (lst.Count == LstTempTimingMessage.Count)
                {
                    if ((LstTempTimingMessage.Count > 0) && FrmMessageBox.ShowDialog(string.Format("本次任务将在{0}自动执行，是否立即执行本次任务？", item.SendTime.ToString("yyyy/MM/dd HH:mm")), "系统提示") == true)
                    {
                        // Only rows with IsSelectSend set are sent. The task passed on is the
                        // current TimingSendTask property, not the item that came in as the
                        // parameter.
                        List<TempTimingMessage> lstTempTimingMessage = LstTempTimingMessage.FindAll(t => t.IsSelectSend);
                        SendMessageReturnValue(TimingSendTask, lstTempTimingMessage);
                    }
                }
                else
                    FrmMessageRemind.Show("请先保存数据，再执行！");
            }
        }

        /// <summary>
        /// 定时群发信息
        /// </summary>
        /// <param name="timingSendTask"></param>
        /// <param name="lstTempTimingMessage"></param>
        private void SendMessageReturnValue(TimingSendTask timingSendTask, List<TempTimingMessage> lstTempTimingMessage)
        {
            // The busy flag stays set for the whole synchronous send and is cleared on every exit
            // path below.
            IsProcessBusy = true;
            List<TimingMessage> lstSelectMessage = ChangeTempToTimingMessage(lstTempTimingMessage);
            ReturnValue rv = AlneDor.Config.Service.OuPatient.SendLstTimingMessage(timingSendTask, lstSelectMessage);//发送消息
            if (rv.ErrorCode == 0)//发送结果
            {
                // On success the service returns the updated messages. A null or empty result ends
                // the send quietly, with no success message and no change to the rows.
                List<TimingMessage> lstAfterSendMessage = rv.Returns as List<TimingMessage>;
                if (lstAfterSendMessage == null || lstAfterSendMessage.Count == 0) { IsProcessBusy = false; return; }
                List<TempTimingMessage> lstTemp = ChangeListToTemp(lstAfterSendMessage);
                // Merges the returned messages back into the on-screen rows by ID before the
                // success notice is shown.
                ChangeLstTempTimingMessage(lstTemp);
                FrmMessageRemind.Show("发送成功！");
            }
            else
                FrmMessageRemind.Show("发送失败！");
            IsProcessBusy = false;
        }

        /// <summary>
        /// list 转 临时表
        /// </summary>
        /// <param name="lstTimingMessage"></param>
        /// <returns></returns>
        private List<TempTimingMessage> ChangeListToTemp(List<TimingMessage> lstTimingMessage)
        {
            // Wraps each message in a new row marked as selected. An empty input gives an empty
            // list, and a null input throws in the foreach.
            List<TempTimingMessage> lstTempTimingMessage = new List<TempTimingMessage>();
            TempTimingMessage model;
            foreach (TimingMessage item in lstTimingMessage)
            {
                model = new TempTimingMessage();
                model.IsSelectSend = true;
                model.TimingMessage = item;
                lstTempTimingMessage.Add(model);
            }
            return lstTempTimingMessage;
        }

        /// <summary>
        /// 更新微信任务时间戳
        /// </summary>
        private void UpdateConfig()
        {
            // Targets the configuration file of TimingSendMessage.exe in the current working
            // directory. If that file does not exist (HasFile false), nothing is written.
            string wechatDirectory = System.Environment.CurrentDirectory + "\\TimingSendMessage.exe";
            Configuration config = ConfigurationManager.OpenExeConfiguration(wechatDirectory);
            if (config.HasFile)
            {
                bool isContainsKey = false;
                foreach (string key in config.AppSettings.Settings.AllKeys)
                {
                    if (key == "UpdateTaskTimeStamp")
                        isContainsKey = true;
                }
                // The first time the key is missing, it is added with a fixed value instead of the
                // current time. Later calls overwrite it with the current Unix seconds. After each
                // save, the appSettings section is refreshed.
                if (!isContainsKey)//没有该键
                {
                    config.AppSettings.Settings.Add("UpdateTaskTimeStamp", "1456301278");
                    config.Save();
                    ConfigurationManager.RefreshSection("appSettings");
                }
                else
                {
                    int timeSp = ConvertDateTimeInt(DateTime.Now);
                    config.AppSettings.Settings["UpdateTaskTimeStamp"].Value = timeSp.ToString();
                    config.Save();
                    ConfigurationManager.RefreshSection("appSettings");
                }
            }
        }

        /// <summary>
        /// 更改
        /// </summary>
        /// <param name="lstTempTimingMessage"></param>
        private void ChangeLstTempTimingMessage(List<TempTimingMessage> lstTempTimingMessage)
        {
            // Replaces each matching row in place by TimingMessage.ID, so the grid order is kept.
            // Returned items with no matching ID are dropped, not appended.
            foreach (TempTimingMessage item in lstTempTimingMessage)
            {
                TempTimingMessage model = LstTempTimingMessage.Find(t => t.TimingMessage.ID == item.TimingMessage.ID);
                if (model != null)
                {
                    int index = LstTempTimingMessage.IndexOf(model);
                    LstTempTimingMessage.Remove(model);
                    LstTempTimingMessage.Insert(index, item);
                }
            }
            LstTempTimingMessage = (LstTempTimingMessage.DeepClone()) as List<TempTimingMessage>;
        }

        /// <summary>
        /// 临时表 转 list
        /// </summary>
        /// <param name="lstTempTimingMessage"></param>
        /// <returns></returns>
        private List<TimingMessage> ChangeTempToTimingMessage(List<TempTimingMessage> lstTempTimingMessage)
        {
            // Unwraps the rows into a list of the same message objects, in the same order,
            // dropping the selection flag.
            List<TimingMessage> lstTimingMessage = new List<TimingMessage>();
            foreach (TempTimingMessage item in lstTempTimingMessage)
            {
                lstTimingMessage.Add(item.TimingMessage);
            }
            return lstTimingMessage;
        }

        /// <summary>
        ///  将 DateTime 时间格式转换为 Unix 时间戳
        /// </summary>
        /// <param name="time">System.DateTime时间格式</param>
        /// <returns>Unix 时间戳格式</returns>
        private int ConvertDateTimeInt(System.DateTime time)
        {
            // The 1970-01-01 origin is first converted to local time, so subtracting it from a
            // local time gives seconds since the Unix epoch. The cast to int drops any fraction of
            // a second.
            DateTime originTime = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
            return (int)(time - originTime).TotalSeconds;
        }

        /// <summary>
        ///  将 Unix 时间戳(秒)格式转换为 DateTime 时间格式
        /// </summary>
        /// <param name="timeStamp">Unix 时间戳(秒)格式</param>
        /// <returns>System.DateTime时间格式</returns>
        private DateTime GetTime(string timeStamp)
        {
            DateTime originTime = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
            // Appending seven zeros multiplies the seconds by 10,000,000, which turns them into
            // 100-nanosecond ticks. For example, "60" becomes 600000000 ticks, which is one
            // minute. A non-numeric string makes long.Parse throw.
            long lTime = long.Parse(timeStamp + "0000000");
            TimeSpan toNow = new TimeSpan(lTime);
            return originTime.Add(toNow);
        }

        /// <summary>
        ///  判断是否全部发送成功
        /// </summary>
        private void CheckIsAllSended(int taskID)
        {
            // The count of rows with SendState 1 is compared against LstTimingMessage, the list
            // loaded when the task row was selected, not against the row list itself.
            List<TempTimingMessage> lstSendTimingMessage = LstTempTimingMessage.FindAll(t => t.TimingMessage.SendState == 1);
            if (lstSendTimingMessage.Count == LstTimingMessage.Count)
            {
                // When every message is sent, the stored task is marked with TaskState 1 and its
                // SendTime is moved to now. The task list is then reloaded and re-sorted so that
                // the grid reflects the change.
                TimingSendTask model = DBClientService.GetModelByID<TimingSendTask>(taskID);
                model.TaskState = 1;
                model.SendTime = DateTime.Now;
                DBClientService.Update(model);
                LstTimingSendTask = DBClientService.GetAllList<TimingSendTask>();//所有的发送任务
                LstTimingSendTask = (LstTimingSendTask
                    .OrderBy(t => t.SendTime)
                    .ToList()
                    .DeepClone()) as List<TimingSendTask>; //按发送时间排序并克隆一个新的实体
            }
        }

        /// <summary>
        ///  发送预约或者复诊提醒
        /// </summary>
        /// <param name="lstSelectedSendTimingMessage">选择发送的消息</param>
        /// <param name="isShowFailLog"></param>
        private List<TempTimingMessage> SendTaskMessage(List<TempTimingMessage> lstSelectedSendTimingMessage, bool isShowFailLog)
        {
            // Log entries from successful sends are collected here and stored in a single save
            // after the loop. A send that fails therefore adds no log.
            List<OuCommunicateLog> lstOuCommunicateLog = new List<OuCommunicateLog>();
            List<TempTimingMessage> lstSendFailTimingMessage = new List<TempTimingMessage>();

            string sendMsg;
            ReturnValue rv;
            OuCommunicateLog log;
            foreach (TempTimingMessage item in lstSelectedSendTimingMessage)
            {
                // Only numbers exactly 11 characters long after trimming and starting with "1"
                // are sent to, without the spaces. Any other number goes straight to the failure
                // list without a send attempt, and its SendState is left unchanged.
                if (item.TimingMessage.Mobile.Trim().Length == 11 && item.TimingMessage.Mobile.Trim().Substring(0, 1) == "1")
                {
                    // The content is built from the current TimingSendTask template, with this
                    // message's patient filled in. The trimmed number is the one passed to the SMS
                    // service.
                    sendMsg = GetSendTaskContent(item.TimingMessage);
                    rv = CommonServices.SendMessage(item.TimingMessage.Mobile.Trim(), sendMsg, UserProfiles.LocationName);
                    if (rv.ErrorCode == 0)
                    {
                        log = SaveSendedInfo(item.TimingMessage, sendMsg);
                        lstOuCommunicateLog.Add(log);
                        // A successful send increments SendNum, sets SendState to 1 and stamps the
                        // send time. It also flags the message as modified so that a later save
                        // writes it back.
                        item.TimingMessage.SendNum += 1;
                        item.TimingMessage.SendState = 1;
                        item.TimingMessage.SendTime = DateTime.Now;
                        item.TimingMessage.IsModify = true;
                    }
                    else
                    {
                        // A rejected send sets SendState 2 and keeps the service's error text on
                        // the message.
                        item.TimingMessage.SendState = 2;
                        item.TimingMessage.MsgError = rv.ErrorMsg;
                        item.TimingMessage.IsModify = true;
                        lstSendFailTimingMessage.Add(item);
                    }
                }
                else
                    lstSendFailTimingMessage.Add(item);
            }
            DBClientService.Save(lstOuCommunicateLog);

            // Returns the same list it received, with its items updated in place.
            return lstSelectedSendTimingMessage;
        }

        /// <summary>
        /// 组合发送消息的内容
        /// </summary>
        /// <param name="sendMsg"></param>
        /// <returns></returns>
        private string GetSendTaskContent(TimingMessage sendMsg)
        {
            // The template comes from the shared TimingSendTask, so every message in one run uses
            // the same text. Null or empty content is returned unchanged.
            string taskMsg = TimingSendTask.MessageContent;
            if (taskMsg != null && taskMsg != string.Empty)
            {
                // Fills the two bracketed placeholders from this message. For example, a template
                // with the sex placeholder and a message with Sex "M" gets 先生 in its place.
                if (taskMsg.Contains("【病人姓名】"))
                    taskMsg = taskMsg.Replace("【病人姓名】", sendMsg.PatientName);
                if (taskMsg.Contains("【病人性别】"))
                    taskMsg = taskMsg.Replace("【病人性别】", GetSexName(sendMsg.Sex));
            }
            return taskMsg;
        }

        /// <summary>
        /// 获取称谓
        /// </summary>
        /// <param name="sex"></param>
        /// <returns></returns>
        private string GetSexName(string sex)
        {
            // Returns 先生 for "M" and 女士 for "F". Any other value, including null or empty, gets
            // the generic 病人.
            string sexName = string.Empty;
            if (sex == "M")
                sexName = "先生";
            else if (sex == "F")
                sexName = "女士";
            else
                sexName = "病人";
            return sexName;
        }

        /// <summary>
        /// 保存发送的消息到沟通日志
        /// </summary>
        /// <param name="item">发送通知的患者信息</param>
        /// <param name="msgContent">发送的信息</param>
        private OuCommunicateLog SaveSendedInfo(TimingMessage item, string msgContent)
        {
            // Only builds the log entry; the caller saves it. The operation time comes from the
            // server clock, while the message itself is stamped with the local DateTime.Now.
            OuCommunicateLog log = new OuCommunicateLog();
            log.PatID = item.PatID;
            log.Name = item.PatientName;
            log.Phone = item.Mobile;
            log.Type = 0;
            log.OperId = UserProfiles.UserID;
            log.OperTime = DBClientService.GetServerTime();
            log.Comments = msgContent;
            log.NotifyType = (int)NotifyType.SMS;//短信
            return log;
        }

        /// <summary>
        /// 选择发送病人
        /// </summary>
        private void ImportPatientExecute()
        {
            // Passes the currently selected rows to the picker dialog so it can open with them,
            // and only the dialog's selected rows are taken back.
            List<TempTimingMessage> tempLstSelectedPatient = LstTempTimingMessage.FindAll(t => t.IsSelectSend);
            FrmAddSendPatient frmAddSendPatient = new FrmAddSendPatient(tempLstSelectedPatient);
            if (frmAddSendPatient.ShowDialog() == true)
            {
                List<TempTimingMessage> tempTempLstSelectedPatient = frmAddSendPatient.LstTempTimingMessage.ToList().FindAll(t => t.IsSelectSend);
                // An empty grid is replaced with the picked rows. Otherwise, picked rows whose
                // TimingMessage.ID already appears in the grid are skipped, so the grid gains only
                // new IDs.
                if (LstTempTimingMessage.Count == 0)
                {
                    LstTempTimingMessage = tempTempLstSelectedPatient;
                }
                else
                {
                    foreach (TempTimingMessage item in tempTempLstSelectedPatient)
                    {
                        TempTimingMessage model = LstTempTimingMessage.Find(t => t.TimingMessage.ID == item.TimingMessage.ID);
                        if (model == null)
                            LstTempTimingMessage.Add(item);
                    }
                }
                LstTempTimingMessage = (LstTempTimingMessage.DeepClone()) as List<TempTimingMessage>;
            }
        }

        /// <summary>
        /// 全选发送病人
        /// </summary>
        public void CbAllSelectSendTaskExecute()
        {
            // Applies the header checkbox to every row, and then reassigns a cloned list so that
            // the grid receives a new list object.
            if (IsAllSelectSendTask == true)
            {
                foreach (var item in LstTempTimingMessage)
                {
                    item.IsSelectSend = true;
                }
                LstTempTimingMessage = (LstTempTimingMessage.DeepClone()) as List<TempTimingMessage>;
            }
            else if (IsAllSelectSendTask == false)
            {
                foreach (var item in LstTempTimingMessage)
                {
                    item.IsSelectSend = false;
                }
                LstTempTimingMessage = (LstTempTimingMessage.DeepClone()) as List<TempTimingMessage>;
            }
        }

        private void CbSelectSendTaskExecute(object parameter) { }

        /// <summary>
        /// 新建任务
        /// </summary>
        private void NewTaskExcute()
        {
            // Starts a blank task with no rows. Because the list is cleared before it is cloned,
            // the new list is empty.
            TimingSendTask = new TimingSendTask();
            LstTempTimingMessage.Clear();
            LstTempTimingMessage = (LstTempTimingMessage.DeepClone()) as List<TempTimingMessage>;
        }

        /// <summary>
        /// 表格、列表选择
        /// </summary>
        /// <param name="parameter"></param>
        private void DataGridSelectedCellsChangedExcute(object parameter)
        {
            // Only a task row triggers a reload. LstTimingMessage keeps the stored messages, and
            // CheckIsAllSended later uses it as the total count.
            if (parameter != null && parameter is TimingSendTask) //选择行执行
            {
                TimingSendTask item = parameter as TimingSendTask;
                LstTimingMessage = DBClientService.GetList<TimingMessage>("TaskID =@0", item.ID);
                LstTempTimingMessage.Clear();
                LstTempTimingMessage = ChangeListToTemp(LstTimingMessage);
                LstTempTimingMessage = LstTempTimingMessage.DeepClone() as List<TempTimingMessage>;
            }
        }

        /// <summary>
        /// 保存任务
        /// </summary>
        private void SaveTaskExcute()
        {
            // Nothing is saved without a current task, or when CheckSaveLstBsTjItem returns false.
            // A task with no patient rows is not saved either, and no prompt is shown.
            if (TimingSendTask == null) return;
            if (!CheckSaveLstBsTjItem()) return;

            if (LstTempTimingMessage.Count > 0 && FrmMessageBox.ShowDialog(string.Format("任务在{0}自动执行，" + Environment.NewLine +"共计发送{1}个病人，" +  Environment.NewLine + "是否保存？", TimingSendTask.SendTime.ToString("yyyy/MM/dd HH:mm"), LstTempTimingMessage.Count), "系统提示") == true)
            {
                TimingSendTask timingSendTask = new TimingSendTask();
                // The new instance is replaced right away, so the edits below go to the bound
                // TimingSendTask object itself.
                timingSendTask = TimingSendTask;
                // Only a task not yet stored (ID 0) gets a creation date and creator. An existing
                // task keeps both.
                if (timingSendTask.ID == 0)
                {
                    timingSendTask.CreateDate = DateTime.Now;
                    timingSendTask.CreatOperID = UserProfiles.DoctorID;
                }
                timingSendTask.IsModify = true;

                List<TimingMessage> lstTimingMessage = new List<TimingMessage>();
                foreach (TempTimingMessage item in LstTempTimingMessage)
                {
                    // Every row's CreateDate is reset to now on each save, and each row is flagged
                    // as modified so that it is written.
                    item.TimingMessage.CreateDate = DateTime.Now;
                    item.TimingMessage.IsModify = true;
                    lstTimingMessage.Add(item.TimingMessage);
                }

                if (timingSendTask != null)
                {
                    // 保存发送任务
                    int iRet = DBClientService.SaveChild<TimingSendTask, TimingMessage>(timingSendTask, lstTimingMessage, "TaskID");
                    if (iRet > 0)
                    {
                        FrmMessageRemind.Show("保存成功！");

                        // The task is added to the list only if its ID is not already there. The
                        // list is then re-sorted by SendTime, cloned, and the shared send
                        // configuration is updated.
                        TimingSendTask model = LstTimingSendTask.Find(t => t.ID == timingSendTask.ID);
                        if (model == null)
                            LstTimingSendTask.Add(timingSendTask);

                        LstTimingSendTask = (LstTimingSendTask
                            .OrderBy(t => t.SendTime)
                            .ToList()
                            .DeepClone()) as List<TimingSendTask>;
                        CommonServices.UpdateConfig();
                    }
                    else
                        FrmMessageRemind.Show("保存失败！");
                }
            }
        }
        #endregion
    }
}
