/*
 * Backs a WPF screen for sending messages to one patient or to batches of patients, holding each
 * patient's details, message templates, batch selections and scheduled send tasks as bindable
 * properties. SubscribeInit registers handlers on several event aggregators, so that other screens
 * can push a follow-up record, a patient, a search-result row or a booking row. Each handler fills
 * PatientID, PatientName, the phone, age and sex fields and a fresh CurrentOuCommunicateLog, then
 * starts _bwGetData if it is idle and calls SetBatchSendMessageType. ButtonDeleteClickExcute
 * removes scheduled tasks or their queued messages, and CheckSaveLstBsTjItem validates
 * TimingSendTask and LstTempTimingMessage together.
 */
using System;
using System.Linq;
using System.Windows;
using System.Xml.Linq;
using System.Windows.Controls;
using System.Collections.Generic;
using System.Collections.ObjectModel;

using AlneDor.MvvmFrame.Auxiliary;
using AlneDor.Model;
using AlneDor.Model.Custom;
using AlneDor.Model.Parameter;
using AlneDor.Client.Base;
using AlneDor.Reports;
using AlneDor.Utilities;
using AlneDor.Framework.Services;
using VoiceRecorder.Audio;
using DBService = AlneDor.Config.Service;

namespace AlneDor.ViewModel.OuPatient
{
    /// <summary>
    /// 短信外呼视图逻辑类
    /// </summary>
    public partial class FrmSendMessageAndAegisViewModel : ViewModelBase
    {

        #region 字段
        /// <summary>
        /// 科室医生列表
        /// </summary>
        private System.Collections.Generic.List<BsUser> _lstBsDoctor;

        /// <summary>
        /// 性别
        /// </summary>
        private string _patientSex;
        /// <summary>
        /// 年龄
        /// </summary>
        private string _patientAgeString;
        /// <summary>
        /// 病人手机号
        /// </summary>
        private string _patientPhone;

        /// <summary>
        /// 外呼管理设置短信模板
        /// </summary>
        private List<TempateBsInformation> _lstInformationTmp;

        #endregion

        #region 属性
        /// <summary>
        /// 当前门诊病人通讯日志
        /// </summary>
        public OuCommunicateLog CurrentOuCommunicateLog
        {
            // Returns the log being composed for the single patient; every subscription handler
            // replaces it whole with a newly built OuCommunicateLog rather than editing the
            // existing instance.
            get { return _currentOuCommunicateLog; }
            set { this.SetProperty(ref _currentOuCommunicateLog, value); }
        }
        /// <summary>
        /// 当前批量发送门诊病人通讯日志
        /// </summary>
        public OuCommunicateLog BatchCurrentOuCommunicateLog
        {
            // Kept separate from CurrentOuCommunicateLog, so the log used for batch sending and
            // the one for the single selected patient can differ.
            get { return _batchCurrentOuCommunicateLog; }
            set { this.SetProperty(ref _batchCurrentOuCommunicateLog, value); }
        }
        /// <summary>
        /// 当前门诊病人的历史短信
        /// </summary>
        public List<OuCommunicateLog> LstHistorySMS
        {
            get { return _lstHistorySMS; }
            set { this.SetProperty(ref _lstHistorySMS, value); }
        }

        /// <summary>
        /// 当前短信模板list集合
        /// </summary>
        public List<BsInformationTmp> LstInfoTemplate
        {
            get { return _lstInfoTemplate; }
            set { this.SetProperty(ref _lstInfoTemplate, value); }
        }
        /// <summary>
        /// 科室医生
        /// </summary>
        public List<BsUser> LstBsDoctor
        {
            get { return _lstBsDoctor; }
            set { this.SetProperty(ref _lstBsDoctor, value); }
        }
        /// <summary>
        /// 微信号码
        /// </summary>
        public string PhoneWX
        {
            // Filled from the patient's WebUserCode in each handler, with null turned into an
            // empty string, so bindings never receive null here.
            get { return _phoneWX; }
            set { this.SetProperty(ref _phoneWX, value); }
        }
        /// <summary>
        /// 性别
        /// </summary>
        public string PatientSex
        {
            get { return _patientSex; }
            set { this.SetProperty(ref _patientSex, value); }
        }
        /// <summary>
        /// 年龄
        /// </summary>
        public string PatientAgeString
        {
            // Always set as text; for BsPatient sources it is Age.ToString(), for the other
            // sources it is an AgeString already formatted by the source row.
            get { return _patientAgeString; }
            set { this.SetProperty(ref _patientAgeString, value); }
        }
        /// <summary>
        /// 病人手机号
        /// </summary>
        public string PatientPhone
        {
            // Receives the raw mobile or booking phone even when it fails the 11-character check,
            // so it can be null or of any length, unlike QueryPhone and the log's Phone.
            get { return _patientPhone; }
            set { this.SetProperty(ref _patientPhone, value); }
        }
        /// <summary>
        /// Exposed as a bindable int with the same get and set pattern as the other properties.
        /// </summary>
        public int TextLegth
        {
            get { return _textLegth; }
            set { this.SetProperty(ref _textLegth, value); }
        }
        /// <summary>
        /// 发送短信信息模板
        /// </summary>
        public BsInformationTmp InformationTmp
        {
            get { return _informationTmp; }
            set { this.SetProperty(ref _informationTmp, value); }
        }
        /// <summary>
        /// 默认短信信息模板
        /// </summary>
        public BsInformationTmp DefaultInformationTmp
        {
            // Held separately from InformationTmp, so the template chosen for sending can be
            // changed while this one stays fixed.
            get { return _defaultInformationTmp; }
            set { this.SetProperty(ref _defaultInformationTmp, value); }
        }
        public bool IsProcessBusy
        {
            get { return _isProcessBusy; }
            set { this.SetProperty(ref _isProcessBusy, value); }
        }
        /// <summary>
        /// 外呼管理设置短信模板列表
        /// </summary>
        public List<TempateBsInformation> LstInformationTmp
        {
            get { return _lstInformationTmp; }
            set { this.SetProperty(ref _lstInformationTmp, value); }
        }
        /// <summary>
        /// 列表模板数据
        /// </summary>
        public List<BsInformationTmp> DataGridLstInformationTmp
        {
            get { return _dataGridLstInformationTmp; }
            set { this.SetProperty(ref _dataGridLstInformationTmp, value); }
        }
        /// <summary>
        /// 临时保存数据
        /// </summary>
        public BsInformationTmp TempLstInformationTmp
        {
            get { return _tempLstInformationTmp; }
            set { this.SetProperty(ref _tempLstInformationTmp, value); }
        }
        /// <summary>
        /// 是否设置短信模板新建工具栏启用状态
        /// </summary>
        public bool IsToolEnabledByNewData
        {
            get { return _isToolEnabledByNewData; }
            set { this.SetProperty(ref _isToolEnabledByNewData, value); }
        }
        /// <summary>
        /// 是否设置短信模板修改工具栏启用状态
        /// </summary>
        public bool IsToolEnabledByUpData
        {
            get { return _isToolEnabledByUpData; }
            set { this.SetProperty(ref _isToolEnabledByUpData, value); }
        }
        /// <summary>
        /// 是否设置短信模板保存工具栏启用状态
        /// </summary>
        public bool IsToolEnabledBySaveData
        {
            get { return _isToolEnabledBySaveData; }
            set { this.SetProperty(ref _isToolEnabledBySaveData, value); }
        }
        public bool IsTempTextEnabled
        {
            get { return _isTempTextEnabled; }
            set { this.SetProperty(ref _isTempTextEnabled, value); }
        }
        /// <summary>
        /// 预约病人批量全选发送
        /// </summary>
        public bool? IsAllSelectSendIsBook
        {
            get { return _isAllSelectSendIsBook; }
            set { this.SetProperty(ref _isAllSelectSendIsBook, value); }
        }
        /// <summary>
        /// 复诊病人批量全选发送
        /// </summary>
        public bool? IsAllSelectSendIsFollow
        {
            get { return _isAllSelectSendIsFollow; }
            set { this.SetProperty(ref _isAllSelectSendIsFollow, value); }
        }
        /// <summary>
        /// 其他病人批量全选发送
        /// </summary>
        public bool? IsAllSelectSendIsOther
        {
            get { return _isAllSelectSendIsOther; }
            set { this.SetProperty(ref _isAllSelectSendIsOther, value); }
        }
        /// <summary>
        /// VIP病人批量全选发送
        /// </summary>
        public bool? IsAllSelectSendIsVip
        {
            get { return _isAllSelectSendIsVip; }
            set { this.SetProperty(ref _isAllSelectSendIsVip, value); }
        }
        /// <summary>
        /// 定时发送批量任务全选发送
        /// </summary>
        public bool? IsAllSelectSendTask
        {
            get { return _isAllSelectSendTask; }
            set { this.SetProperty(ref _isAllSelectSendTask, value); }
        }
        /// <summary>
        /// 预约短信群发选中病人
        /// </summary>
        public List<TempateUspPreRegInfoQry> SelectBookBatchSendPatient
        {
            get { return _selectBookBatchSendPatient; }
            set { this.SetProperty(ref _selectBookBatchSendPatient, value); }
        }
        /// <summary>
        /// 预约短信群发选中病人
        /// </summary>
        public List<TempateFollowPatient> SelectFollowBatchSendPatient
        {
            get { return _selectFollowBatchSendPatient; }
            set { this.SetProperty(ref _selectFollowBatchSendPatient, value); }
        }
        /// <summary>
        /// 预约短信群发选中病人
        /// </summary>
        public List<TempateBsPatient> SelectOtherBatchSendPatient
        {
            get { return _selectOtherBatchSendPatient; }
            set { this.SetProperty(ref _selectOtherBatchSendPatient, value); }
        }
        /// <summary>
        /// VIP短信群发选中病人
        /// </summary>
        public ObservableCollection<PatientTempate> SelectVipBatchSendPatient
        {
            get { return _selectVipBatchSendPatient; }
            set { this.SetProperty(ref _selectVipBatchSendPatient, value); }
        }
        /// <summary>
        /// 预约短信群发短信发送失败病人
        /// </summary>
        public List<TempateUspPreRegInfoQry> BookBatchSendFailurePatientToMsm
        {
            get { return _bookBatchSendFailurePatientToMsm; }
            set { this.SetProperty(ref _bookBatchSendFailurePatientToMsm, value); }
        }
        /// <summary>
        /// 预约短信群发微信发送失败病人
        /// </summary>
        public List<TempateUspPreRegInfoQry> BookBatchSendFailurePatientToWx
        {
            get { return _bookBatchSendFailurePatientToWx; }
            set { this.SetProperty(ref _bookBatchSendFailurePatientToWx, value); }
        }
        #endregion

        #region 方法
        /// <summary>
        /// 检测保存集合里对象状态
        /// </summary>
        /// <returns></returns>
        private bool CheckSaveLstBsTjItem()
        {
            // Every check runs even after one fails, so the user can see several reminders at
            // once; e.g. a blank name and a past SendTime show two messages and the method returns
            // false.
            bool result = true;
            if (string.IsNullOrWhiteSpace(TimingSendTask.Name))
            {
                FrmMessageRemind.Show("任务名称不能为空！");
                result = false;
            }

            // Compared with DateTime.Now at validation time, so a time only seconds ahead passes
            // here and may already be past when the task runs.
            if (TimingSendTask.SendTime < DateTime.Now)
            {
                FrmMessageRemind.Show("发送时间必须大于当前时间！");
                result = false;
            }
            // TaskType 0 is treated as no type chosen; any nonzero value passes.
            if (TimingSendTask.TaskType == 0)
            {
                FrmMessageRemind.Show("任务类型不能为空！");
                result = false;
            }
            if ((string.IsNullOrWhiteSpace(TimingSendTask.MessageContent)))
            {
                FrmMessageRemind.Show("发送内容不能为空！");
                result = false;
            }
            // A null list and an empty list both fail, so at least one imported patient is
            // required before saving.
            if (LstTempTimingMessage == null || LstTempTimingMessage.Count == 0)
            {
                FrmMessageRemind.Show("请导入要发送的病人！");
                result = false;
            }
            return result;
        }
        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="parameter"></param>
        private void ButtonDeleteClickExcute(object parameter)
        {
            // The parameter may be a whole scheduled task or a single queued message; the two type
            // checks are independent, and any other type does nothing.
            if (parameter != null && parameter is AlneDor.Model.TimingSendTask)
            {
                var tempObj = parameter as TimingSendTask;
                // The delete call runs only after the user confirms in the dialog; cancelling
                // leaves both the database and the list untouched.
                if (tempObj != null && FrmMessageBox.ShowDialog(string.Format("您确定要删除任务【{0}】？", tempObj.Name), "系统提示") == true)
                {
                    // The task is removed from the list only when the database delete succeeds,
                    // so the list keeps matching the stored data.
                    var returnValue = DBService.CommonServices.DelectTask(tempObj);
                    // ErrorCode 0 is the only result treated as success; any other code keeps the
                    // task in the list and shows a failure message.
                    if (returnValue.ErrorCode == 0)
                    {
                        LstTimingSendTask.Remove(tempObj);
                        FrmMessageRemind.Show("删除成功！");
                    }
                    else
                        FrmMessageRemind.Show("删除失败！");
                    // Runs whether or not the delete succeeded: the list is reordered by SendTime
                    // and reassigned, and the earliest task becomes the selection.
                    LstTimingSendTask = LstTimingSendTask.OrderBy(t => t.SendTime).ToList().DeepClone() as List<TimingSendTask>;
                    // FirstOrDefault yields null when the last task was just removed, so
                    // DataGridSelectedCellsChangedExcute can receive null.
                    TimingSendTask = LstTimingSendTask.FirstOrDefault();
                    DataGridSelectedCellsChangedExcute(TimingSendTask);
                }
            }
            if (parameter != null && parameter is AlneDor.Model.Custom.TempTimingMessage)
            {
                var timingMessage = (parameter as AlneDor.Model.Custom.TempTimingMessage).TimingMessage;
                // An ID above zero marks a message that is already stored; zero or less marks one
                // only imported into the list, which is removed without any database call or
                // confirmation.
                if (timingMessage.ID > 0)
                {
                    if (FrmMessageBox.ShowDialog("您确定要删除本条信息？", "系统提示") == true)
                    {
                        // The list entry is removed after this call whatever the call returns,
                        // since its result is not checked.
                        DBService.DBClientService.DeleteModelByID<TimingMessage>(timingMessage.ID);
                        // Matches by ID, which is unique for stored rows.
                        var temp = LstTempTimingMessage.FindAll(w => w.TimingMessage.ID == timingMessage.ID).FirstOrDefault();
                        if (temp != null)
                        {
                            LstTempTimingMessage.Remove(temp);
                            // The list is reassigned after the in-place Remove, so the property
                            // receives a new value and not just the changed contents.
                            LstTempTimingMessage = LstTempTimingMessage.DeepClone() as List<TempTimingMessage>;
                        }
                    }
                }
                else
                {
                    // Unsaved messages have no usable ID to match on, so the entry is found by
                    // reference identity with the message passed in.
                    var temp = LstTempTimingMessage.FindAll(w => ReferenceEquals(w.TimingMessage, timingMessage)).FirstOrDefault();
                    if (temp != null)
                    {
                        LstTempTimingMessage.Remove(temp);
                        LstTempTimingMessage = LstTempTimingMessage.DeepClone() as List<TempTimingMessage>;
                    }
                }
            }
        }
        #endregion
        private void SubscribeInit()
        {
            // This aggregator is looked up by a view model's full type name as a string, and the
            // one below by a second name; both handlers have the same body for FollowPatient
            // events.
            IEventAggregator eventAggregator = AggregateMediator.Instance.GetEventAggregator("AlneDor.ViewModel.FrontDesk.ReciprocalViewModel");
            eventAggregator.Subscribe<FollowPatient>(this, (followPatient) =>
            {
                // Keeps the follow-up record so later steps can use it; the handlers for other
                // event sources clear this field to null instead.
                _followPatient = followPatient;
                // The command is cleared while fields change and rebuilt in the finally block, so
                // it is restored even if a database lookup throws.
                MessageTypeChangedCommand = null;
                try
                {
                    // The follow-up record only carries the registration ID, so the name, phone,
                    // age and sex are read from the OuHosInfo row; when no row is found, nothing
                    // else changes.
                    OuHosInfo curOuHosInfo = DBService.DBClientService.GetModelByID<OuHosInfo>(followPatient.MzRegID);
                    if (curOuHosInfo != null)
                    {
                        PatientName = curOuHosInfo.Name;
                        PatientID = curOuHosInfo.PatId;
                        OuCommunicateLog result = new OuCommunicateLog();
                        result.Name = curOuHosInfo.Name;
                        // Only a value of exactly 11 characters is kept; a null BookingTel becomes
                        // "", length 0, and a 12-character value also yields "".
                        result.Phone = (curOuHosInfo.BookingTel ?? "").Length == 11 ? curOuHosInfo.BookingTel : "";
                        QueryPhone = (curOuHosInfo.BookingTel ?? "").Length == 11 ? curOuHosInfo.BookingTel : "";
                        PhoneWX = DBService.DBClientService.GetModelByID<BsPatient>(curOuHosInfo.PatId).WebUserCode ?? "";
                        PatientPhone = curOuHosInfo.BookingTel;
                        PatientAgeString = curOuHosInfo.AgeString;
                        PatientSex = curOuHosInfo.Sex;
                        // Follow-up sources write Type 1, general patient sources Type 0 and
                        // booking sources Type 2; the type is passed to GetCommunicateLogComments
                        // along with the source object.
                        result.Type = 1;
                        result.PatID = curOuHosInfo.PatId;
                        result.Comments = GetCommunicateLogComments(result.Type, followPatient, null, null);
                        CurrentOuCommunicateLog = result;
                        // When the worker is already running, this event does not start another
                        // run; the run already under way continues.
                        if (!_bwGetData.IsBusy)
                            _bwGetData.RunWorkerAsync();
                        // Follow-up sources pass (1, 1, 2), general patient sources (0, 2, 3) and
                        // booking sources (2, 0, 0).
                        SetBatchSendMessageType(1, 1, 2);
                    }
                }
                finally
                {
                    MessageTypeChangedCommand = new ViewModelCommand((param) => { MessageTypeChanged(param); });
                }
            });
            IEventAggregator eventAggregator002 = AggregateMediator.Instance.GetEventAggregator("AlneDor.ViewModel.FrontDesk.NewReciprocalViewModel");
            eventAggregator002.Subscribe<FollowPatient>(this, (followPatient) =>
                {
                    _followPatient = followPatient;
                    MessageTypeChangedCommand = null;
                    try
                    {
                        OuHosInfo curOuHosInfo = DBService.DBClientService.GetModelByID<OuHosInfo>(followPatient.MzRegID);
                        if (curOuHosInfo != null)
                        {
                            PatientName = curOuHosInfo.Name;
                            PatientID = curOuHosInfo.PatId;
                            OuCommunicateLog result = new OuCommunicateLog();
                            result.Name = curOuHosInfo.Name;
                            result.Phone = (curOuHosInfo.BookingTel ?? "").Length == 11 ? curOuHosInfo.BookingTel : "";
                            QueryPhone = (curOuHosInfo.BookingTel ?? "").Length == 11 ? curOuHosInfo.BookingTel : "";
                            PhoneWX = DBService.DBClientService.GetModelByID<BsPatient>(curOuHosInfo.PatId).WebUserCode ?? "";
                            PatientPhone = curOuHosInfo.BookingTel;
                            PatientAgeString = curOuHosInfo.AgeString;
                            PatientSex = curOuHosInfo.Sex;
                            result.Type = 1;
                            result.PatID = curOuHosInfo.PatId;
                            result.Comments = GetCommunicateLogComments(result.Type, followPatient, null, null);
                            CurrentOuCommunicateLog = result;
                            if (!_bwGetData.IsBusy)
                                _bwGetData.RunWorkerAsync();
                            SetBatchSendMessageType(1, 1, 2);
                        }
                    }
                    finally
                    {
                        MessageTypeChangedCommand = new ViewModelCommand((param) => { MessageTypeChanged(param); });
                    }
                });

            // Unlike the string-keyed lookups above, this aggregator is found by Type and carries
            // plain objects, which are dispatched by their runtime type below.
            IEventAggregator eventAggregator003 = AggregateMediator.Instance.GetEventAggregator(typeof(BookingViewModel));
            eventAggregator003.Subscribe<object>(this, (obj) =>
            {
                // Cleared first, so a follow-up record left from an earlier event does not carry
                // over; only the FollowPatient branch sets it again.
                _followPatient = null;
                MessageTypeChangedCommand = null;
                try
                {
                    // Types are compared exactly with GetType, so a subclass of any listed type
                    // matches no branch, and only the command reset takes effect.
                    if (obj.GetType() == typeof(FollowPatient))
                    {
                        FollowPatient patient = obj as FollowPatient;
                        _followPatient = patient;
                        OuHosInfo curOuHosInfo = DBService.DBClientService.GetModelByID<OuHosInfo>(patient.MzRegID);
                        if (curOuHosInfo != null)
                        {
                            PatientName = curOuHosInfo.Name;
                            PatientID = curOuHosInfo.PatId;
                            OuCommunicateLog result = new OuCommunicateLog();
                            result.Name = curOuHosInfo.Name;
                            result.Phone = (curOuHosInfo.BookingTel ?? "").Length == 11 ? curOuHosInfo.BookingTel : "";
                            QueryPhone = (curOuHosInfo.BookingTel ?? "").Length == 11 ? curOuHosInfo.BookingTel : "";
                            PhoneWX = DBService.DBClientService.GetModelByID<BsPatient>(curOuHosInfo.PatId).WebUserCode ?? "";
                            PatientPhone = curOuHosInfo.BookingTel;
                            PatientAgeString = curOuHosInfo.AgeString;
                            PatientSex = curOuHosInfo.Sex;
                            result.Type = 1;
                            result.PatID = curOuHosInfo.PatId;
                            // Same sequence as the follow-up subscriptions, so this event gives
                            // the same Type 1 log, note and batch settings.
                            result.Comments = GetCommunicateLogComments(result.Type, patient, null, null);
                            CurrentOuCommunicateLog = result;

                            if (!_bwGetData.IsBusy)
                                _bwGetData.RunWorkerAsync();
                            SetBatchSendMessageType(1, 1, 2);
                        }
                    }
                    else if (obj.GetType() == typeof(BsPatient))
                    {
                        BsPatient patient = obj as BsPatient;
                        if (patient != null)
                        {
                            PatientID = patient.ID;
                            PatientName = patient.Name;
                            OuCommunicateLog result = new OuCommunicateLog();
                            result.Name = patient.Name;
                            // A null Mobile counts as no phone, like the search-result path in
                            // SetCurrentOuCommunicateLog, which substitutes a placeholder for null.
                            result.Phone = (patient.Mobile ?? "").Length == 11 ? patient.Mobile : "";
                            QueryPhone = (patient.Mobile ?? "").Length == 11 ? patient.Mobile : "";
                            PhoneWX = DBService.DBClientService.GetModelByID<BsPatient>(patient.ID).WebUserCode ?? "";
                            PatientPhone = patient.Mobile;
                            // Age is converted with ToString, so the result depends on the Age
                            // type and the current culture, unlike the preformatted AgeString of
                            // the other sources.
                            PatientAgeString = patient.Age.ToString();
                            PatientSex = patient.Sex;
                            result.Type = 0;
                            result.PatID = patient.ID;
                            // General patient logs carry no note, so Comments is empty rather than
                            // built by GetCommunicateLogComments.
                            result.Comments = "";

                            CurrentOuCommunicateLog = result;

                            if (!_bwGetData.IsBusy)
                                _bwGetData.RunWorkerAsync();
                            SetBatchSendMessageType(0, 2, 3);
                        }
                    }
                    else if (obj.GetType() == typeof(AlneDor.Model.Custom.uspHisOuPatientQry))
                    {
                        AlneDor.Model.Custom.uspHisOuPatientQry patient = obj as AlneDor.Model.Custom.uspHisOuPatientQry;
                        if (patient != null)
                        {
                            PatientID = patient.PatId;
                            PatientName = patient.PatientName;
                            // PatientID and PatientName are set first because
                            // SetCurrentOuCommunicateLog fills only the log and the contact
                            // fields.
                            SetCurrentOuCommunicateLog(patient);

                            if (!_bwGetData.IsBusy)
                                _bwGetData.RunWorkerAsync();
                            SetBatchSendMessageType(0, 2, 3);
                        }
                    }
                }
                finally
                {
                    MessageTypeChangedCommand = new ViewModelCommand((param) => { MessageTypeChanged(param); });
                }


            });
            //普通患者查询订阅
            IEventAggregator eventAggregator009 = AggregateMediator.Instance.GetEventAggregator("AlneDor.ViewModel.FrontDesk.SimplifedStreamLineIndexViewModel");
            // Accepts only uspHisOuPatientQry rows; any other object leads only to clearing
            // _followPatient and rebuilding the command.
            eventAggregator009.Subscribe<object>(this, (obj) =>
            {
                _followPatient = null;
                MessageTypeChangedCommand = null;
                try
                {
                    if (obj.GetType() == typeof(AlneDor.Model.Custom.uspHisOuPatientQry))
                    {
                        AlneDor.Model.Custom.uspHisOuPatientQry patient = obj as AlneDor.Model.Custom.uspHisOuPatientQry;
                        if (patient != null)
                        {
                            PatientID = patient.PatId;
                            PatientName = patient.PatientName;
                            SetCurrentOuCommunicateLog(patient);

                            if (!_bwGetData.IsBusy)
                                _bwGetData.RunWorkerAsync();
                            SetBatchSendMessageType(0, 2, 3);
                        }
                    }

                }
                finally
                {
                    MessageTypeChangedCommand = new ViewModelCommand((param) => { MessageTypeChanged(param); });
                }


            });
            //发送短信数据
            EventAggregatorInstance.Subscribe<object>(this, "FrmSendMessageAndAegisViewModel-发送短信", (obj) =>
            {
                _followPatient = null;
                MessageTypeChangedCommand = null;
                try
                {
                    if (obj.GetType() == typeof(AlneDor.Model.Custom.uspHisOuPatientQry))
                    {
                        AlneDor.Model.Custom.uspHisOuPatientQry patient = obj as AlneDor.Model.Custom.uspHisOuPatientQry;
                        if (patient != null)
                        {
                            PatientID = patient.PatId;
                            PatientName = patient.PatientName;
                            SetCurrentOuCommunicateLog(patient);

                            if (!_bwGetData.IsBusy)
                                _bwGetData.RunWorkerAsync();
                            SetBatchSendMessageType(0, 2, 3);
                        }
                    }
                }
                finally
                {
                    MessageTypeChangedCommand = new ViewModelCommand((param) => { MessageTypeChanged(param); });
                }
            });
            //预约页面发来的数据
            IEventAggregator eventAggregator004 = AggregateMediator.Instance.GetEventAggregator(typeof(FrmAppointmentCalendarViewModel));
            eventAggregator004.Subscribe<object>(this, (obj) =>
            {
                _followPatient = null;
                MessageTypeChangedCommand = null;
                try
                {
                    // Only booking rows are handled here; the booking time, time span and doctor
                    // are copied into a UspPatBookDtlQry so GetCommunicateLogComments can build
                    // the Type 2 note.
                    if (obj.GetType() == typeof(AlneDor.Model.Custom.UspPreRegInfoQry))
                    {
                        AlneDor.Model.Custom.UspPreRegInfoQry patient = obj as AlneDor.Model.Custom.UspPreRegInfoQry;
                        if (patient != null)
                        {
                            PatientID = patient.PatID;
                            PatientName = patient.PatName;
                            OuCommunicateLog result = new OuCommunicateLog();
                            result.Name = PatientName;
                            result.Phone = (patient.Mobile ?? "").Length == 11 ? patient.Mobile : "";
                            QueryPhone = (patient.Mobile ?? "").Length == 11 ? patient.Mobile : "";
                            PhoneWX = DBService.DBClientService.GetModelByID<BsPatient>(patient.PatID).WebUserCode ?? "";
                            PatientPhone = patient.Mobile;
                            PatientAgeString = patient.AgeString;
                            PatientSex = patient.PatSex;
                            result.Type = 2;
                            result.PatID = patient.PatID;
                            UspPatBookDtlQry bookDetai = new UspPatBookDtlQry()
                            {
                                PreRegTime = patient.PreRegTime,
                                PreRegTimeSpan = patient.PreRegTimeSpan,
                                DoctorName = patient.DoctorName,
                            };
                            result.Comments = GetCommunicateLogComments(result.Type, null, bookDetai, null);
                            CurrentOuCommunicateLog = result;
                            if (!_bwGetData.IsBusy)
                                _bwGetData.RunWorkerAsync();
                            SetBatchSendMessageType(2, 0, 0);
                        }
                    }
                }
                finally
                {
                    MessageTypeChangedCommand = new ViewModelCommand((param) => { MessageTypeChanged(param); });
                }
            });
            //病案页面过来的数据
            EventAggregatorInstance.Subscribe<BsPatient>(this, "FrmSendMessageAndAegisViewModel-CurrentBsPatientInfo", (currentBsPatientInfo) =>
            {
                // This handler and the next one neither clear MessageTypeChangedCommand nor reset
                // _followPatient, so both keep their earlier values.
                if (currentBsPatientInfo != null)
                {
                    PatientID = currentBsPatientInfo.ID;
                    PatientName = currentBsPatientInfo.Name;
                    OuCommunicateLog result = new OuCommunicateLog();
                    result.Name = currentBsPatientInfo.Name;
                    result.Phone = (currentBsPatientInfo.Mobile ?? "").Length == 11 ? currentBsPatientInfo.Mobile : "";
                    // QueryPhone takes Mobile as it is, without the 11-character check applied to
                    // result.Phone just above.
                    QueryPhone = currentBsPatientInfo.Mobile;
                    PatientAgeString = currentBsPatientInfo.Age.ToString();
                    PatientSex = currentBsPatientInfo.Sex;
                    PatientPhone = currentBsPatientInfo.Mobile;
                    // WebUserCode is read from the incoming patient object itself, with no
                    // database lookup as in the other handlers.
                    PhoneWX = currentBsPatientInfo.WebUserCode ?? "";
                    result.Type = 0;
                    result.PatID = PatientID;
                    result.Comments = "";
                    CurrentOuCommunicateLog = result;
                    if (!_bwGetData.IsBusy)
                        _bwGetData.RunWorkerAsync();
                    SetBatchSendMessageType(0, 2, 3);
                }
            });
            //表头查询过来的数据
            EventAggregatorInstance.Subscribe<AlneDor.Model.Custom.uspHisOuPatientQry>(this, "MainViewModel-CurrentBsPatientInfo", (currentBsPatientInfo) =>
            {
                if (currentBsPatientInfo != null)
                {
                    PatientID = currentBsPatientInfo.PatId;
                    PatientName = currentBsPatientInfo.PatientName;
                    OuCommunicateLog result = new OuCommunicateLog();
                    result.Name = currentBsPatientInfo.PatientName;
                    result.Phone = (currentBsPatientInfo.Mobile ?? "").Length == 11 ? currentBsPatientInfo.Mobile : "";
                    // As in the handler above, QueryPhone gets the unchecked Mobile value.
                    QueryPhone = currentBsPatientInfo.Mobile;
                    PatientAgeString = currentBsPatientInfo.AgeString;
                    PatientSex = currentBsPatientInfo.Sex;
                    PatientPhone = currentBsPatientInfo.Mobile;
                    PhoneWX = DBService.DBClientService.GetModelByID<BsPatient>(currentBsPatientInfo.PatId).WebUserCode ?? "";
                    result.PatID = currentBsPatientInfo.PatId;
                    // Although the row type matches the search-result handlers, which write Type
                    // 0, this channel writes Type 2 and builds a booking note from PreRegTime,
                    // TimeSpanSubName and DoctorName.
                    result.Type = 2;
                    UspPatBookDtlQry bookDetai = new UspPatBookDtlQry()
                    {
                        PreRegTime = currentBsPatientInfo.PreRegTime,
                        PreRegTimeSpan = currentBsPatientInfo.TimeSpanSubName,
                        DoctorName = currentBsPatientInfo.DoctorName,
                    };
                    result.Comments = GetCommunicateLogComments(result.Type, null, bookDetai, null);
                    CurrentOuCommunicateLog = result;

                    if (!_bwGetData.IsBusy)
                        _bwGetData.RunWorkerAsync();
                    SetBatchSendMessageType(2, 0, 0);
                }
            });
        }
        private void SetCurrentOuCommunicateLog(AlneDor.Model.Custom.uspHisOuPatientQry uspHisOuPatientQry)
        {
            // A null Mobile becomes a single space, length 1, so Phone and QueryPhone both become
            // ""; a value of exactly 11 characters is kept.
            string tempStr = uspHisOuPatientQry.Mobile??" ";
            OuCommunicateLog result = new OuCommunicateLog();
            result.Name = uspHisOuPatientQry.PatientName;
            result.Phone = tempStr.Length == 11 ? tempStr : "";
            QueryPhone = tempStr.Length == 11 ? tempStr : "";
            PhoneWX = DBService.DBClientService.GetModelByID<BsPatient>(uspHisOuPatientQry.PatId).WebUserCode ?? "";
            // Takes the original Mobile, not tempStr, so PatientPhone is null when Mobile is null
            // instead of a space.
            PatientPhone = uspHisOuPatientQry.Mobile;
            PatientAgeString = uspHisOuPatientQry.AgeString;
            PatientSex = uspHisOuPatientQry.Sex;
            result.Type = 0;
            result.PatID = uspHisOuPatientQry.PatId;
            result.Comments = "";
            // PatientID and PatientName are left unchanged here, so they must be set before or
            // after this call.
            CurrentOuCommunicateLog = result;
        }
        /// <summary>
        /// Same as SetCurrentOuCommunicateLog but for booking rows. It still writes Type 0 and an
        /// empty note; a null Mobile counts as no phone.
        /// </summary>
        private void SetCurrentOuCommunicateLog2(AlneDor.Model.Custom.UspPreRegInfoQry uspPreRegInfoQry)
        {
            // PatientID and PatientName are left unchanged here as well, and no booking detail
            // goes into the log even though the row carries booking data.
            OuCommunicateLog result = new OuCommunicateLog();
            result.Name = uspPreRegInfoQry.PatName;
            result.Phone = (uspPreRegInfoQry.Mobile ?? "").Length == 11 ? uspPreRegInfoQry.Mobile : "";
            QueryPhone = (uspPreRegInfoQry.Mobile ?? "").Length == 11 ? uspPreRegInfoQry.Mobile : "";
            PhoneWX = DBService.DBClientService.GetModelByID<BsPatient>(uspPreRegInfoQry.PatID).WebUserCode ?? "";
            PatientPhone = uspPreRegInfoQry.Mobile;
            PatientAgeString = uspPreRegInfoQry.AgeString;
            PatientSex = uspPreRegInfoQry.PatSex;
            result.Type = 0;
            result.PatID = uspPreRegInfoQry.PatID;
            result.Comments = "";
            CurrentOuCommunicateLog = result;
        }
    }
}
