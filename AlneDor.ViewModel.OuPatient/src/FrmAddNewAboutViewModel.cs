/*
 * Lets the current user pick a time slot on a RadScheduler and save a health counselor record
 * (card number, content, slot start and end) for it. OnLoad takes the scheduler from the view,
 * hooks its AppointmentEdited event and calls SetRadSchedulerSource, which loads one day's records
 * on a background task and then, on the UI thread, rebuilds CurrentClinicAppointmentCollection and
 * places its empty appointment. SelectedFullDate is the "date start-end" text of that empty
 * appointment, and setting it writes the date and times back to the scheduler and the slot.
 * Aggregator messages supply either a record ID to edit or a clicked slot to add. SaveAbout
 * inserts when Id is 0 and updates otherwise, and unloading unsubscribes and resets the view model
 * for the next load.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AlneDor.MvvmFrame.Auxiliary;
using AlneDor.Toolkit.Telerik.Windows.Controls;
using AlneDor.ViewModel.Presenter;
using AlneDor.Client.Base;
using AlneDor.Config;
using System.Threading.Tasks;
using AlneDor.Model.Parameter;
using AlneDor.Model.Custom;
using System.Windows.Input;
using AlneDor.Config.Business;
using AlneDor.Client.Base.BaseForm;
using BaseForm = AlneDor.Client.Base.BaseForm;

namespace AlneDor.ViewModel.OuPatient
{
    public class FrmAddNewAboutViewModel : ViewModelBase
    {
        private RadScheduler _currentRadScheduler;

        /// <summary>
        /// Holds the result of the last save or update call; SaveAbout treats an ErrorCode of 0 as
        /// success.
        /// </summary>
        public ReturnValue _returnValue = new ReturnValue();
        private string _cardNo;
        private int _id = 0;
        private string _content;
        private DateTime _aboutTime;
        private string _operator;
        private DateTime _operationTime;
        private string _selectedFullDate = "";
        private ClinicAppointmentCollection _currentClinicAppointmentCollection;
        /// <summary>
        /// The day whose records are loaded into the scheduler; it starts as today.
        /// </summary>
        DateTime _selectRegTime = DateTime.Today;
        public Action CloseThisWindow;
        /// <summary>
        /// Instances are created through GetNewInstance. Commands are built first, then the
        /// aggregator subscriptions are made.
        /// </summary>
        private FrmAddNewAboutViewModel(int v = 0, bool isAddNew = true)
        {

            InitCommand();
            SubscribeInit();
           
        }

        /// <summary>
        /// MinValue means no slot has come from the add message, so SetRadSchedulerSource skips
        /// placing the empty appointment and adjusting SelectRegTime.
        /// </summary>
        private DateTime _startTime = DateTime.MinValue;

        private List<uspOuHosInfoEx> _lstOuHosInfoEx;

        public List<uspOuHosInfoEx> LstOuHosInfoEx
        {
            get => _lstOuHosInfoEx;
            set => _lstOuHosInfoEx = value;
        }

        private void SearchPatient2(EventInformation<EventArgs> eventInformation)
        {

        }



        private void OnLoad(object obj)
        {
            // The unload command calls Cleanup and sets this flag, so the next load subscribes
            // again and edit and add messages keep arriving.
            if (IsCleanupSubscribeInit) SubscribeInit();
            if (obj is RadScheduler)
            {    
                _currentRadScheduler = obj as RadScheduler;
                _currentRadScheduler.View.StartDate = SelectRegTime.Date;
                // Detaching before attaching leaves exactly one handler when the view is loaded
                // more than once.
                _currentRadScheduler.AppointmentEdited -= _currentRadScheduler_AppointmentEdited;
                _currentRadScheduler.AppointmentEdited += _currentRadScheduler_AppointmentEdited;
                SetRadSchedulerSource(_currentRadScheduler, SelectRegTime);
            }
        }
        private void SchedulerOnSelectedViewStartDateChanged(object obj)
        {
            if (obj is RadScheduler)
            {     
                _currentRadScheduler = obj as RadScheduler;
                if (_currentRadScheduler == null)
                {
                    return;
                }
                // Keeps SelectRegTime on the day the user moved to, with the time part dropped,
                // before reloading that day.
                SelectRegTime = _currentRadScheduler.View.StartDate.Date;
                SetRadSchedulerSource(_currentRadScheduler, SelectRegTime);
            }
        }
        private void SaveAbout(object obj)
        {
            // Start and end come from the empty appointment, so CurrentClinicAppointmentCollection
            // must already be built by SetRadSchedulerSource before this runs.
            var item = new OuHealthCounselor();
            item.CardNo = CardNo;
            item.Content = Content;
            item.AdviserId = UserProfiles.UserID;
            item.LocationId = UserProfiles.LocationID;
            // AboutTime and AboutStartTime both receive the slot start.
            item.AboutTime = CurrentClinicAppointmentCollection.EmptyClinicAppointment.Start;
            item.AboutStartTime = CurrentClinicAppointmentCollection.EmptyClinicAppointment.Start;
            item.AboutEndTime = CurrentClinicAppointmentCollection.EmptyClinicAppointment.End;
            item.OperatorId = UserProfiles.UserID;
            item.Operator = UserProfiles.UserName;
            item.OperionTime = DateTime.Now;
            DispatcherHelper.Initialize();
            // The insert or update and its message box run inside this action, which is handed to
            // the UI dispatcher below.
            Action<OuHealthCounselor> action = ouc =>
            {
               

                // Starts as the error text and becomes the success text only when the business
                // call returns ErrorCode 0.
                var message = "发生了错误！";
                // Id is 0 for a new record; a nonzero Id set by InitListInfo selects the update
                // path and is copied onto the item.
                if (Id == 0)
                {
                    _returnValue = OuPatientBusiness.SaveHealthCounselor(item);
                    if (_returnValue.ErrorCode == 0) message = "保存成功！";
                }
                else
                {
                    item.ID = Id;
                    _returnValue = OuPatientBusiness.UpdateHealthCounselor(item);
                    if(_returnValue.ErrorCode == 0) message = "保存成功！";
                }

                FrmMessageRemind.Show(message);
            };
            try
            {
                DispatcherHelper.CheckBeginInvokeOnUI(action, item);
            }
            catch (Exception ex)
            {
                FrmMessageRemind.Show(ex.Message);
            }



        }


        /// <summary>
        /// A null scheduler returns at once. The query runs on a thread-pool task and passes
        /// selectRegTime as both the start and the end, so it covers a single day.
        /// </summary>
        private void SetRadSchedulerSource(RadScheduler radScheduler, DateTime selectRegTime)
        {
            if (radScheduler == null)
                return;
            DispatcherHelper.Initialize();
            Task.Factory.StartNew(() =>
            {
                try
                {
                    // When Global.CanSeeIllness is false, rows flagged IsHideIllness are removed.
                    // Both branches sort by RegTime.
                    if (Global.CanSeeIllness)
                        LstOuHosInfoEx = OuPatientBusiness.GetLstOuHosInfoExOfHealth(UserProfiles.LocationID, UserProfiles.UserID, selectRegTime, selectRegTime)
                            .OrderBy(t => t.RegTime)
                            .ToList();
                    else
                        LstOuHosInfoEx = OuPatientBusiness
                            .GetLstOuHosInfoExOfHealth(UserProfiles.LocationID, UserProfiles.UserID, selectRegTime, selectRegTime)
                            .Where(t => t.IsHideIllness == false)
                            .OrderBy(t => t.RegTime)
                            .ToList();

                    // Runs on the UI thread because it touches the scheduler. The list is narrowed
                    // further to rows whose DoctorID matches the logged-in doctor before the
                    // collection is built.
                    Action<List<uspOuHosInfoEx>> action = (lst) =>
                    {
                        if (_currentRadScheduler != null)
                        {
                            lst = lst.FindAll(t => t.DoctorID == AlneDor.Config.UserProfiles.DoctorID);
                            CurrentClinicAppointmentCollection = new ClinicAppointmentCollection(_currentRadScheduler.Categories, DateTime.Today, lst, true, 0, false, SelectedFullDate);
                            // Applies only after an add message has set StartTime. On the same day
                            // with a nonzero hour, the empty slot is placed at StartTime and lasts
                            // 30 minutes, so a 9:00 click gives 9:00–9:30. A midnight start keeps
                            // the collection's own slot.
                            if (StartTime != System.DateTime.MinValue)
                            {
                                if (StartTime.Hour != 0 && SelectRegTime.Date == StartTime.Date)
                                {
                                    CurrentClinicAppointmentCollection.EmptyClinicAppointment.Start = StartTime;
                                    CurrentClinicAppointmentCollection.EmptyClinicAppointment.End = StartTime.AddMinutes(30);
                                }
                                // On the same day SelectRegTime takes the clicked time; otherwise
                                // it follows the empty slot's start.
                                if (SelectRegTime.Date == StartTime.Date)
                                    SelectRegTime = StartTime;
                                else
                                    SelectRegTime = CurrentClinicAppointmentCollection.EmptyClinicAppointment.Start;

                                _currentRadScheduler.SelectedAppointment = CurrentClinicAppointmentCollection.EmptyClinicAppointment;

                            }
                            if (CurrentClinicAppointmentCollection.EmptyClinicAppointment != null)
                                _currentRadScheduler.ScrollVerticalOffsetToTimeSpan(CurrentClinicAppointmentCollection.EmptyClinicAppointment.Start);

                            // Builds the "date start-end" text from the scheduler's view date and
                            // the slot. It is assigned only when it differs, because every
                            // assignment makes the setter parse the text and rewrite the scheduler
                            // and the slot.
                            var dtFullStr = _currentRadScheduler.View.StartDate.ToString("yyyy-MM-dd") + " " + CurrentClinicAppointmentCollection.EmptyClinicAppointment.StartShortTime + "-" +
                                            CurrentClinicAppointmentCollection.EmptyClinicAppointment.EndShortTime;
                            if (SelectedFullDate != dtFullStr)
                                SelectedFullDate = dtFullStr;
                        }
                    };
                    DispatcherHelper.CheckBeginInvokeOnUI(action, LstOuHosInfoEx);
                }
                catch (Exception ex)
                {
                    // Exceptions from the query or from building the collection are shown in the
                    // error form on the UI thread.
                    DispatcherHelper.CheckBeginInvokeOnUI(() => { BaseForm.FrmShowError.Show(ex, "FrmAddAdoutViewModel"); });

                }
                finally
                {

                }

            });
        }

        #region 初始化

        /// <summary>
        /// The edit topic carries a counselor record ID for InitListInfo. The add topic carries the
        /// clicked appointment: its day becomes SelectRegTime and its exact start becomes
        /// StartTime, which the next SetRadSchedulerSource uses to place the slot.
        /// </summary>
        private void SubscribeInit()
        {
            EventAggregatorInstance.Subscribe<int>(this, "MyaboutViewModel-编辑我的日程", HealthCounselorId =>
            {
                InitListInfo(HealthCounselorId);
            });
            EventAggregatorInstance.Subscribe<ClinicAppointment>(this, "MyaboutViewModel-新增我的日程", cl =>
            {
                SelectRegTime = cl.Start.Date;
                StartTime = cl.Start;
            });
        }

        /// <summary>
        /// An ID of 0 is ignored. Otherwise the record's card number and content are loaded, the
        /// selected day is set to the current moment rather than the record's own time, and the
        /// scheduler is reloaded.
        /// </summary>
        private void InitListInfo(int healthCounselorId)
        {
            if (healthCounselorId != 0)
            {
                Id = healthCounselorId;
                var model = OuPatientBusiness.GetHealthCounselorById(healthCounselorId);
                CardNo = model.CardNo;
                Content = model.Content;
                SelectRegTime = DateTime.Now;
                SetRadSchedulerSource(_currentRadScheduler, SelectRegTime);

            }
        }

        public static FrmAddNewAboutViewModel GetNewInstance(int v = 0, bool isAddNew = true)
        {
            return new FrmAddNewAboutViewModel(v, isAddNew);
        }
#endregion
        protected override void InitCommand()
        {

            OnLoadCommand = new ViewModelCommand(obj => { OnLoad(obj); });
            SaveAboutCommand = new ViewModelCommand(obj => { SaveAbout(obj); });
            SearchPatientCommand = new ViewModelCommand(obj => { SearchPatient2(obj as EventInformation<EventArgs>); });
            SchedulerOnSelectedViewStartDateChangedCommand = new ViewModelCommand(obj => { SchedulerOnSelectedViewStartDateChanged(obj); });
            // Publishes an empty-payload change notice, detaches the scheduler handler, cleans up
            // subscriptions and flags them for renewal on the next load. Id is reset so the next
            // save inserts.
            ControlUnLoadedCommand = new ViewModelCommand(obj =>
            {
                EventAggregatorInstance.Publish("", "FrmAddNewAboutViewModel-日程已变更");
                if (_currentRadScheduler != null)
                    _currentRadScheduler.AppointmentEdited -= _currentRadScheduler_AppointmentEdited;
                Cleanup();
                IsCleanupSubscribeInit = true;
                Id = 0;

            });

        }


        private bool _isCleanupSubscribeInit;


        /// <summary>
        /// Set to true on unload and checked in OnLoad to decide whether to subscribe again.
        /// </summary>
        public bool IsCleanupSubscribeInit
        {
            get => _isCleanupSubscribeInit;
            set => _isCleanupSubscribeInit = value;
        }


        /// <summary>
        /// After the user drags or resizes the slot, rebuilds the text from the slot's new times.
        /// The SelectedFullDate setter then pushes those times back onto the scheduler and the
        /// slot.
        /// </summary>
        private void
            _currentRadScheduler_AppointmentEdited(object sender, AppointmentEditedEventArgs e)
        {
            SelectedFullDate = _currentRadScheduler.View.StartDate.ToString("yyyy-MM-dd") + " " + CurrentClinicAppointmentCollection.EmptyClinicAppointment.StartShortTime + "-" +
                               CurrentClinicAppointmentCollection.EmptyClinicAppointment.EndShortTime;
        }

        /// <summary>
        /// A nonzero value makes SaveAbout update the existing record instead of inserting.
        /// </summary>
        public int Id
        {
            get { return _id; }
            set { SetProperty(ref _id, value, true); }
        }

        /// <summary>
        /// 卡号
        /// </summary>
        public string CardNo
        {
            get { return _cardNo; }
            set { SetProperty(ref _cardNo, value, true); }
        }

        /// <summary>
        /// 内容
        /// </summary>
        public string Content
        {
            get { return _content; }
            set { SetProperty(ref _content, value, true); }
        }


        /// <summary>
        /// 预约时间
        /// </summary>
        public DateTime AboutTime
        {
            get { return _aboutTime; }
            set { SetProperty(ref _aboutTime, value, true); }
        }


        /// <summary>
        /// 操作员姓名
        /// </summary>
        public string Operator
        {
            get { return _operator; }
            set { SetProperty(ref _operator, value, true); }
        }

        /// <summary>
        /// 操作时间
        /// </summary>
        public DateTime OperationTime
        {
            get { return _operationTime; }
            set { SetProperty(ref _operationTime, value, true); }
        }

        /// <summary>
        /// 当前医生可预约专家门诊列表实体集合
        /// </summary>
        public ClinicAppointmentCollection CurrentClinicAppointmentCollection
        {
            get { return _currentClinicAppointmentCollection; }
            set { SetProperty(ref _currentClinicAppointmentCollection, value, true); }
        }


        /// <summary>
        /// Expects text like the one built in SetRadSchedulerSource: a date, one space, then start
        /// and end joined by a hyphen. The date part may contain hyphens because only the part
        /// after the space is split on them.
        /// </summary>
        public string SelectedFullDate
        {
            get { return _selectedFullDate; }
            set
            {
                SetProperty(ref _selectedFullDate, value, false);
                string SelectedDate1 = _selectedFullDate.ToString();
                string[] strList = SelectedDate1.Split(' ');
                // A value with no space, or with no hyphen after it, makes these index reads
                // throw.
                string str = strList[1];
                string[] strs = str.Split('-');
                // Parses the date part for the scheduler's view date and joins it with each time
                // to set the slot's start and end. It needs both the scheduler and
                // CurrentClinicAppointmentCollection to exist already.
                _currentRadScheduler.View.StartDate = Convert.ToDateTime(strList[0]);
                CurrentClinicAppointmentCollection.EmptyClinicAppointment.Start = Convert.ToDateTime(strList[0] + " " + strs[0]);
                CurrentClinicAppointmentCollection.EmptyClinicAppointment.End =  Convert.ToDateTime(strList[0] + " " + strs[1]);
            }
        }

        /// <summary>
        /// A plain field with no change notification, so bindings are not refreshed when it
        /// changes.
        /// </summary>
        public DateTime SelectRegTime
        {
            get { return _selectRegTime; }
            set
            {
                _selectRegTime = value;

            }
        }


        /// <summary>
        /// Also set without notification; it is read only by SetRadSchedulerSource.
        /// </summary>
        public DateTime StartTime
        {
            get
            {
                return _startTime;
            }
            set
            {
                _startTime = value;
            }
        }

        #region 绑定事件
        /// <summary>
        /// Each command has a private setter and is assigned only in InitCommand.
        /// </summary>
        private ICommand _saveAboutCommand;

        public ICommand SaveAboutCommand
        {
            get => _saveAboutCommand;
            private set => _saveAboutCommand = value;
        }

        private ICommand _onLoadCommand;

        public ICommand OnLoadCommand
        {
            get => _onLoadCommand;
            private set => _onLoadCommand = value;
        }

        private ICommand _searchPatientCommand;

        public ICommand SearchPatientCommand
        {
            get => _searchPatientCommand;
            private set => _searchPatientCommand = value;
        }

        private ICommand _schedulerOnSelectedViewStartDateChangedCommand;

        public ICommand SchedulerOnSelectedViewStartDateChangedCommand
        {
            get => _schedulerOnSelectedViewStartDateChangedCommand;
            private set => _schedulerOnSelectedViewStartDateChangedCommand = value;
        }

        private ICommand _controlUnLoadedCommand;

        public ICommand ControlUnLoadedCommand
        {
            get => _controlUnLoadedCommand;
            private set => _controlUnLoadedCommand = value;
        }
        #endregion
    }
}
