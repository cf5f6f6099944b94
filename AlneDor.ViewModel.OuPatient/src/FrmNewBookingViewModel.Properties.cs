/*
 * Holds the bindable state and commands of the new-booking view model, and links the patient form
 * to a RadScheduler day view that shows a doctor's bookable slots. Most properties store their
 * value through SetProperty, but several setters start further work: a new registration date
 * reloads advisers, a new doctor moves the department and reassigns Ouhosinfo (which recomputes
 * BMI), and a new slot text moves the scheduler and reloads the doctors on duty. OnLoad stores the
 * scheduler that the slot-related members read, and
 * GetSelectDateBookingPatientAndSetRadSchedulerSource rebuilds its appointments and writes the
 * empty slot back into SelectedFullDate. SetOuHosInfo loads an existing registration into all of
 * this state in one pass.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AlneDor.MvvmFrame.Auxiliary;
using System.Windows.Input;
using AlneDor.Model;
using System.Threading.Tasks;
using System.Collections.ObjectModel;
using AlneDor.Model.Custom;
using AlneDor.Config.Service;
using System.Windows.Controls;
using AlneDor.Config;
using AlneDor.Toolkit.Telerik.Windows.Controls;
using Telerik.Windows.Data;
using AlneDor.Model.Parameter;
using AlneDor.Config.Common;
using AlneDor.WebInterface;
using AlneDor.ViewModel.Presenter;
using System.Windows;
using System.Windows.Forms;
using AlneDor.Framework.Services;
namespace AlneDor.ViewModel.OuPatient
{
    public partial class FrmNewBookingViewModel : ViewModelBase
    {
        /// <summary>
        /// 当前预约信息，为了全局显示用
        /// </summary>
        public ClinicAppointmentCollection CurrentClinicAppointmentCollection
        {
            get { return _currentClinicAppointmentCollection; }

            set { this.SetProperty(ref _currentClinicAppointmentCollection, value); }
        }

        #region 属性
        public DateTime SelectRegTime
        {
            get
            {
                return _selectRegTime;
            }
            set
            {
                this.SetProperty(ref _selectRegTime, value);
                // DateTime.MinValue stands for "no date", so clearing the date does not trigger an
                // adviser lookup.
                if (value != DateTime.MinValue)
                {
                    GetAdviserList();
                }
            }
        }
        public int SelectDoctorId
        {
            get
            {
                return _selectDoctorId;
            }
            set
            {
                this.SetProperty(ref _selectDoctorId, value);
                // A doctor not in LstuspOuDoctorQry leaves the department as it is.
                uspOuDoctorQry doctor = LstuspOuDoctorQry.FirstOrDefault(t => t.ID == _selectDoctorId);
                if (doctor != null) Ouhosinfo.DepartmentID = doctor.DepartmentID;
                // Reassigning Ouhosinfo with a deep clone runs its setter, so the department
                // change is published and BMI is recomputed through CountBmiCommandExecute.
                Ouhosinfo = Ouhosinfo.DeepClone() as OuHosInfo;
            }
        }
        public int RegTypeID { get { return _regTypeId; } set { this.SetProperty(ref _regTypeId, value); } }
        public bool AgeMustInput { get; set; }
        /// <summary>
        /// 手机是否必录
        /// </summary>
        public bool PhoneMustInput { get; set; }

        /// <summary>
        /// Every assignment recomputes BMI by running CountBmiCommandExecute right after the value
        /// is stored.
        /// </summary>
        public OuHosInfo Ouhosinfo { get { return _ouHosInfo; } set { this.SetProperty(ref _ouHosInfo, value); CountBmiCommandExecute(null); } }

        /// <summary>
        /// 手机/座机
        /// </summary>
        public string TemMobileOrPhone { get { return _temMobileOrPhone; } set { this.SetProperty(ref _temMobileOrPhone, value); } }

        /// <summary>
        /// 身份证号
        /// </summary>
        public string IdCardNo { get { return _idCardNo; } set { this.SetProperty(ref _idCardNo, value); } }

        public int Age { get { return _age; } set { this.SetProperty(ref _age, value); } }

        public int Months { get { return _months; } set { this.SetProperty(ref _months, value); } }

        public int Days { get { return _days; } set { this.SetProperty(ref _days, value); } }

        /// <summary>
        /// 出生日期
        /// </summary>
        public DateTime BirthDate { get { return _birthDate; } set { this.SetProperty(ref _birthDate, value, notifyUpdated: false); } }

        public string SelectedFullDate
        {
            get
            {
                return _selectedFullDate;
            }
            set
            {
                // The value must have the form "yyyy-MM-dd HH:mm-HH:mm"; without a space and a
                // hyphen after it the indexing below throws, and this setter also needs
                // _currentRadScheduler and CurrentClinicAppointmentCollection to be set.
                this.SetProperty(ref _selectedFullDate, value, notifyUpdated: false);
                string str = _selectedFullDate.ToString();
                // Splitting "D 09:00-09:30" on the space gives the day D and "09:00-09:30";
                // splitting the second part on '-' gives "09:00" and "09:30".
                string[] strs1 = str.Split(' ');
                string[] strs2 = strs1[1].Split('-');
                // Each target is compared first and written only when it differs, so an unchanged
                // value causes no reassignment of the scheduler view or the empty appointment.
                if (_currentRadScheduler.View.StartDate != Convert.ToDateTime(strs1[0]))
                    _currentRadScheduler.View.StartDate = Convert.ToDateTime(strs1[0]);
                if (CurrentClinicAppointmentCollection.EmptyClinicAppointment.Start != Convert.ToDateTime(strs1[0] + " " + strs2[0]))
                    CurrentClinicAppointmentCollection.EmptyClinicAppointment.Start = Convert.ToDateTime(strs1[0] + " " + strs2[0]);
                if (CurrentClinicAppointmentCollection.EmptyClinicAppointment.End != Convert.ToDateTime(strs1[0] + " " + strs2[1]))
                    CurrentClinicAppointmentCollection.EmptyClinicAppointment.End = Convert.ToDateTime(strs1[0] + " " + strs2[1]);
                DateTime result;
                // Cutting at the last '-' keeps the hyphens of the date and drops only the end
                // time, so "D 09:00-09:30" parses to the slot start D 09:00.
                if (DateTime.TryParse(_selectedFullDate.Substring(0, _selectedFullDate.LastIndexOf('-')), out result))
                {
                    int timeSpanID = Config.Common.Utils.GetTimeSpanID(result);
                    // Doctors are looked up for the slot start plus five minutes, together with
                    // the time-span ID that Utils derives from the start.
                    GetOuDoctorList(UserProfiles.LocationID, result.AddMinutes(5), timeSpanID);
                }
            }
        }

        /// <summary>
        /// 选择性别为男
        /// </summary>
        public bool Male { get { return _male; } set { this.SetProperty(ref _male, value); if (SetItems != null && Genre == 2) { SetItems(); } } }

        /// <summary>
        /// 选择性别为女
        /// </summary>
        public bool Female { get { return _female; } set { this.SetProperty(ref _female, value); if (SetItems != null && Genre == 2) { SetItems(); } } }

        /// <summary>
        /// Unlike Male and Female, this setter reruns SetItems whatever the Genre value is.
        /// </summary>
        public bool Other { get { return _other; } set { this.SetProperty(ref _other, value); if (SetItems != null) { SetItems(); } } }

        public BsPatient BsPatientInfo { get { return _bsPatientInfo; } set { this.SetProperty(ref _bsPatientInfo, value); } }

        private string AgeString { get; set; }

        /// <summary>
        /// 无号预约
        /// </summary>
        public bool OldReg { get { return _OldReg; } set { this.SetProperty(ref _OldReg, value); } }

        public string SearchConditionOldReg { get { return _searchConditionOldReg; } set { this.SetProperty(ref _searchConditionOldReg, value); } }

        public string SearchCondition { get { return _searchCondition; } set { this.SetProperty(ref _searchCondition, value); } }

        /// <summary>
        /// 病历模板父节点Id
        /// </summary>
        public int CaseHistoryType
        {
            get { return _caseHistoryType; }
            set
            {
                this.SetProperty(ref _caseHistoryType, value);
                // Each new parent ID builds a fresh filter dictionary keyed "ParentID", so the
                // template child list is filtered by that node.
                CaseHistoryTypeFilters = new Dictionary<string, object>() { { "ParentID", value } };
            }
        }

        /// <summary>
        /// 病历模板子节点数据
        /// </summary>
        public Dictionary<string, object> CaseHistoryTypeFilters
        {
            get { return _caseHistoryTypeFilters; }
            set
            {
                this.SetProperty(ref _caseHistoryTypeFilters, value);
            }
        }

        /// <summary>
        /// 当前患者的欠款
        /// </summary>
        public double CurrentArrears
        {
            get { return _currentArrears; }

            set { this.SetProperty(ref _currentArrears, value); }
        }

        public bool UiIsExpanded
        {
            get
            {
                return _uiIsExpanded;
            }
            set
            {
                this.SetProperty(ref _uiIsExpanded, value);
                // The flag is saved to the app config under "MoreInfo" as "1" or "0", since
                // Convert.ToInt32 turns true into 1 and false into 0.
                Config.Common.Utils.UpdateAppConfig("MoreInfo", Convert.ToInt32(UiIsExpanded).ToString());
                // The expanded layout drops the top margin; the collapsed one keeps 10 units at
                // the top.
                if (UiIsExpanded)
                    UiMargin = new Thickness(0, 0, 0, 0);
                else
                    UiMargin = new Thickness(0, 10, 0, 0);
            }
        }

        public Thickness UiMargin
        {
            get { return _uiMargin; }
            set { SetProperty(ref _uiMargin, value); }
        }

        public List<uspOuDoctorQry> LstuspOuDoctorQry
        {
            get { return _lstuspOuDoctorQry; }

            set { this.SetProperty(ref _lstuspOuDoctorQry, value); }
        }

        public List<BsUser> LstBsUserNurse
        {
            get { return _lstBsUserNurse; }

            set { this.SetProperty(ref _lstBsUserNurse, value); }
        }

        public List<BsObjective> LstBsObjective
        {
            get { return _lstBsObjective; }

            set { this.SetProperty(ref _lstBsObjective, value); }
        }

        public DateTime StartTime
        {
            get { return _startTime; }

            // The setter writes the field directly, so no change notification is raised for
            // StartTime.
            set { _startTime = value; }
        }

        public VipCard CurrentVipCard
        {
            get
            {
                return _currentVipCard;
            }
            set
            {
                // The field is set without SetProperty; VipLevelName and VipDiscount are plain
                // auto-properties too, so none of these three raises a notification here.
                _currentVipCard = value;
                if (value != null && value.ID > 0)
                {
                    GetVIPItemList(value.ID);
                    // A Discount of 95 is shown as "95%".
                    VipDiscount = _currentVipCard.Discount.ToString() + "%";
                    VipLevelName = UtilsLocCache.GetCacheByID<BsVipLevel>(_currentVipCard.VipLevelID).Name;
                }
                else if (VIPItemList.Count > 0)
                {
                    // Only a card that is null or has an ID of zero or less reaches this branch,
                    // and the display is cleared only when items were loaded before; VIPItemList
                    // must not be null for the Count check.
                    VIPItemList = new List<VipReckoningCharge>();
                    VipLevelName = "";
                    VipDiscount = "";
                }
            }
        }

        public string VipLevelName { get; set; }

        public string VipDiscount { get; set; }

        public object LayoutDisplayContent
        {
            get { return _layoutDisplayContent; }
            set { this.SetProperty(ref _layoutDisplayContent, value); }
        }

        public ObservableCollection<uspAdviserQry> AdviserList
        {
            get { return _adviserList; }

            set { this.SetProperty(ref _adviserList, value); }
        }

        public int Genre
        {
            get { return _genre; }

            // Changing the item category reruns SetItems, as does ItemsType below, so the item
            // list follows both selectors.
            set { this.SetProperty(ref _genre, value); if (SetItems != null) { SetItems(); } }
        }
        public int ItemsType
        {
            get { return _itemsType; }

            set { this.SetProperty(ref _itemsType, value); if (SetItems != null) { SetItems(); } }
        }
        public bool IsDownLoad
        {
            get { return _isDownLoad; }

            set { this.SetProperty(ref _isDownLoad, value); }
        }
        public List<BsItem> ItemsList
        {
            get { return _itemsList; }

            set { this.SetProperty(ref _itemsList, value); }
        }

        public List<ItemsTreeNodeTempate> CurItemsTreeNode
        {
            get { return _curItemsTreeNode; }

            set { this.SetProperty(ref _curItemsTreeNode, value); }
        }
        public ObservableCollection<UspOuRecipeDtl> UspOuRecipeDtlList
        {
            get { return _uspOuRecipeDtlList; }

            set { this.SetProperty(ref _uspOuRecipeDtlList, value); }
        }
        public double BeforeAmount
        {
            get { return _beforeAmount; }

            set { this.SetProperty(ref _beforeAmount, value); }
        }
        public double ActualAmount
        {
            get { return _actualAmount; }

            set { this.SetProperty(ref _actualAmount, value); }
        }

        public List<VipReckoningCharge> VIPItemList
        {
            get { return _vipItemList; }

            set { this.SetProperty(ref _vipItemList, value); }
        }
        #endregion

        #region Command

        /// <summary>
        /// Commands have private setters, so only this class can assign them.
        /// </summary>
        public ICommand OnLoadCommand { get; private set; }
        public ICommand SchedulerOnSelectedViewStartDateChangedCommand { get; private set; }
        public ICommand AgeChangedCommand { get; private set; }
        public ICommand BirthDateSelectionChangedCommand { get; private set; }

        public ICommand ResetCommand { get; private set; }
        public ICommand CloseThisWindowCommand { get; private set; }

        public ICommand CheckTelephoneCommand { get; private set; }
        public ICommand SearchPatientNameCommand { get; private set; }
        public ICommand BookingCommand { get; private set; }
        public ICommand SearchPatientCommand { get; private set; }
        public ICommand SearchVipCardCommand { get; private set; }
        public ICommand BsDoctorSelectionChangedCommand { get; private set; }
        public ICommand OpenPatientInfoCommand { get; private set; }
        public ICommand ControlUnLoadedCommand { get; private set; }
        public ICommand RadioDictClickCommand { get; private set; }

        public ICommand RadioGropClickCommand { get; private set; }

        public ICommand DataGridDoubleClickCommand { get; private set; }

        public ICommand ButtonDeleteClickCommand { get; private set; }

        public ICommand DataGridCellEditEndingCommand { get; private set; }

        public ICommand PrintGuideTipsCommand { get; private set; }
        public ICommand OpenPatientDetailsCommand { get; private set; }
        public ICommand OpenVIPManagementCommand { get; private set; }
        public ICommand SelectionAdviserChangedCommand { get; private set; }
        public ICommand CountBmiCommand { get; private set; }

        public ICommand IdCardNoLostFocusCommand { get; private set; }
        #endregion

        private void SetViewDefinitionAndDoctor()
        {
            // The begin time is cut to its whole hour, so a setting of "08:30" starts the day at
            // 08:00, while the end time is used exactly as parsed.
            _currentRadScheduler.DayViewDefinition.DayStartTime = new TimeSpan(TimeSpan.Parse(Config.Common.Utils.GetSystemSettingEx("SchedulerBeginTime")).Hours, 0, 0);
            _currentRadScheduler.DayViewDefinition.DayEndTime = TimeSpan.Parse(Config.Common.Utils.GetSystemSettingEx("SchedulerEndTime"));
            // SchedulerMinScale is read as whole minutes, so "15" gives 15-minute slots; a value
            // that cannot be parsed throws here.
            _currentRadScheduler.DayViewDefinition.TimeSlotLength = new TimeSpan(0, Convert.ToInt32(Config.Common.Utils.GetSystemSettingEx("SchedulerMinScale")), 0);
        }

        /// <summary>
        /// 初始化加载时执行的方法
        /// </summary>
        /// <param name="obj"></param>
        private void OnLoad(object obj)
        {
            // When IsCleanupSubscribeInit is set, SubscribeInit runs again before the scheduler is
            // wired up.
            if (IsCleanupSubscribeInit)
                SubscribeInit();
            if (obj is RadScheduler)
            {
                _currentRadScheduler = obj as RadScheduler;
                // The view is moved to the day of SelectRegTime before the appointments for that
                // day and doctor are loaded.
                _currentRadScheduler.View.StartDate = SelectRegTime.Date;
                _currentRadScheduler.AppointmentEdited += _currentRadScheduler_AppointmentEdited;
                GetSelectDateBookingPatientAndSetRadSchedulerSource(_currentRadScheduler, SelectRegTime, SelectDoctorId);
                SetViewDefinitionAndDoctor();
            }
        }
        private void _currentRadScheduler_AppointmentEdited(object sender, AppointmentEditedEventArgs e)
        {
            // The slot text is rebuilt from the view day and the empty appointment's short times
            // and assigned only on a real change, because the SelectedFullDate setter moves the
            // view and reloads the doctors.
            if (SelectedFullDate !=
                _currentRadScheduler.View.StartDate.ToString("yyyy-MM-dd") + " " +
                CurrentClinicAppointmentCollection.EmptyClinicAppointment.StartShortTime +
                "-" + CurrentClinicAppointmentCollection.EmptyClinicAppointment.EndShortTime)
            {
                SelectedFullDate = _currentRadScheduler.View.StartDate.ToString("yyyy-MM-dd") + " " +
                 CurrentClinicAppointmentCollection.EmptyClinicAppointment.StartShortTime +
                "-" + CurrentClinicAppointmentCollection.EmptyClinicAppointment.EndShortTime;
            }
        }
        private void SchedulerOnSelectedViewStartDateChanged(object obj)
        {
            // The command parameter is the scheduler; any other object ends the handler without
            // reloading.
            _currentRadScheduler = obj as RadScheduler;
            if (_currentRadScheduler == null)
                return;
            // Setting SelectRegTime reloads the advisers through its setter before the
            // appointments for the new day are fetched.
            SelectRegTime = _currentRadScheduler.View.StartDate.Date;
            GetSelectDateBookingPatientAndSetRadSchedulerSource(_currentRadScheduler, SelectRegTime, SelectDoctorId);
        }
        private void CloseThisWindowEx(object obj)
        {
            // The close action runs only if a handler has been attached to CloseThisWindow.
            if (CloseThisWindow != null)
            {
                CloseThisWindow();
            }
        }
        private void BsDoctorSelectionChanged(object obj)
        {
            if (_currentRadScheduler == null)
                return;
            // A doctor ID of 0 skips the schedule reload, but GetItems still runs so the item list
            // follows the selection.
            if (this.SelectDoctorId != 0)
                GetSelectDateBookingPatientAndSetRadSchedulerSource(_currentRadScheduler, this.SelectRegTime, this.SelectDoctorId);
            //切换医生 获取该医生的项目列表
            GetItems();
        }

        /// <summary>
        /// 加载当前出诊医师可选择的时间段统计信息和所有已预约时段
        /// </summary>
        /// <param name="radScheduler"></param>
        private void GetSelectDateBookingPatientAndSetRadSchedulerSource(RadScheduler radScheduler, DateTime selectRegTime, int doctorId)
        {
            if (radScheduler == null)
            { return; }
            DispatcherHelper.Initialize();
            // The location is read once here, and the lambdas below use this value.
            int locationId = UserProfiles.LocationID;
            Task task = Task.Factory.StartNew(() =>
            {
                // The whole load runs through DispatcherHelper.CheckBeginInvokeOnUI, so the
                // RadScheduler and the bound properties are changed by the UI dispatcher and not
                // on the task's worker thread.
                DispatcherHelper.CheckBeginInvokeOnUI(() =>
                {
                    GC.Collect();
                    ClinicInterface clinicInterface = new ClinicInterface();                                           
                    int returnValue = clinicInterface.WeiXinPreSubscribAdministrate(doctorId, locationId);
                    // The collection is built from that doctor's registrations on the chosen day;
                    // the fourth argument is true when the current registration is new (ID 0) or
                    // belongs to another doctor.
                    ClinicAppointmentCollection clinicAppointmentCollection = new ClinicAppointmentCollection(radScheduler.Categories, selectRegTime, Config.Business.OuPatientBusiness.GetLstOuHosInfoEx(locationId, doctorId, selectRegTime.Date, selectRegTime.Date), Ouhosinfo.ID == 0 || Ouhosinfo.DoctorId != doctorId, Ouhosinfo.ID, false, SelectedFullDate, radScheduler.DayViewDefinition);
                    CurrentClinicAppointmentCollection = clinicAppointmentCollection;
                    // BeginInit and EndInit bracket the clear and the adds so the scheduler gets
                    // the new appointments as one batch.
                    radScheduler.Appointments.BeginInit();
                    radScheduler.Appointments.Clear();
                    // A return value of 1 shows SourceList; any other value shows
                    // AbledDateTimeSpanList and may warn about remaining capacity.
                    if (returnValue == 1)
                        foreach (var item in clinicAppointmentCollection.SourceList)
                        {
                             radScheduler.Appointments.Add(item);
                        }                                     
                    else
                    {
                        foreach (var item in clinicAppointmentCollection.AbledDateTimeSpanList)
                        {
                            radScheduler.Appointments.Add(item);
                        }

                        // No unbooked slots gives the "no slot available" message; with a hospital
                        // threshold of 5 and 3 slots left, the remaining count 3 is shown instead.
                        if (clinicAppointmentCollection.UnbookedCount == 0)
                        {
                            System.Windows.MessageBox.Show("当前出诊医生无可用挂号时段");
                        }
                        else if (clinicAppointmentCollection.UnbookedCount < UserProfiles.CurHospitalInfo.ThresholdToRemindSurplusClinic)
                        {
                            System.Windows.MessageBox.Show("当前出诊医生剩余可预约次数：" + clinicAppointmentCollection.UnbookedCount);
                        }
                    }
                    radScheduler.Appointments.EndInit();
                    // The slot to be filed is shown as "yyyy-MM-dd HH:mm-HH:mm" and assigned only
                    // when it differs, so the setter reloads the doctors for it. The slot's own day
                    // is used, as View.StartDate is not moved when the view model sets the date.
                    ClinicAppointment empty = clinicAppointmentCollection.EmptyClinicAppointment;
                    if (empty != null && SelectedFullDate != empty.FullDate)
                        SelectedFullDate = empty.FullDate;
                });
            });
        }
        private string GetSex()
        {
            // Male is checked first, so it wins if both flags are set; with neither set the code
            // is "O".
            if (Male) return "M";
            else if (Female) return "F";
            else return "O";
        }
        /// <summary>
        /// 获取平台用户编号
        /// </summary>
        /// <param name="name"></param>
        /// <param name="sex"></param>
        /// <param name="birtdate"></param>
        /// <param name="phone"></param>
        /// <returns></returns>
        private string GetWebUserCode(string name, string sex, string birtdate, string phone)
        {
            string userCode = string.Empty;
            UserInterface userInterface = new UserInterface();
            // The result of the registration call is also kept in the shared _returnValue field,
            // where later code can read its error details.
            _returnValue = userInterface.UserRegister(name, sex, birtdate, phone);
            if (_returnValue.ErrorCode == 0)
            {
                // Only ErrorCode 0 yields a user code; any other code leaves the empty string,
                // which callers have to treat as failure.
                userCode = _returnValue.Returns.ToString();
            }
            return userCode;
        }

        private void ToDayOuHosPatientListSetOuHosInfo(int param)
        {
            // The form is reset first so nothing from a previous patient survives the load.
            ResetCommandClick(null);
            SetOuHosInfo(param);
        }
        private void SetOuHosInfo(int mzRegID)
        {
            GetPatientChargeInfo(mzRegID);
            // The server's date, not the local clock, decides whether the registration counts as
            // today's.
            DateTime noewDateTime = DBClientService.GetServerTime().Date;

            Ouhosinfo = DBClientService.GetModelByID<OuHosInfo>(mzRegID);
            // The patient is looked up by the PatId of the loaded registration, so that
            // registration must exist for this line to succeed.
            BsPatientInfo = DBClientService.GetModelByID<BsPatient>(Ouhosinfo.PatId);
            CheckVipCard(BsPatientInfo.ID);

            // The mobile number is used only when its trimmed value has 11 characters and starts
            // with "1"; otherwise the landline field is shown.
            if (BsPatientInfo.Mobile.Trim() != string.Empty && BsPatientInfo.Mobile.Trim().Length == 11 && BsPatientInfo.Mobile.Trim().Substring(0, 1) == "1")
            {
                TemMobileOrPhone = BsPatientInfo.Mobile;
            }
            else
            {
                TemMobileOrPhone = BsPatientInfo.Phone;
            }
            IdCardNo = BsPatientInfo.IdCardNo;
            // Name and sex are copied from the patient record so the registration shows the
            // current patient data.
            Ouhosinfo.Name = BsPatientInfo.Name;
            Ouhosinfo.Sex = BsPatientInfo.Sex;
            SetBirthDate(BsPatientInfo.BirthDate);
            SetSex();
            if (SetBabyClick != null)
                SetBabyClick();
            // A registration dated today uses RegTime; otherwise PRERegTime is used, falling back
            // to RegTime when it holds DateTime.MinValue. The setter then reloads the advisers.
            if (Ouhosinfo.RegTime.Date == noewDateTime)
                SelectRegTime = Ouhosinfo.RegTime;
            else
                SelectRegTime = Ouhosinfo.PRERegTime == DateTime.MinValue ? Ouhosinfo.RegTime : Ouhosinfo.PRERegTime;
            // This setter updates the department and replaces Ouhosinfo with a clone, so later
            // reads see the clone.
            SelectDoctorId = Ouhosinfo.DoctorId;
            // The schedule is reloaded with the restored date and doctor; it is skipped while no
            // scheduler has been loaded.
            GetSelectDateBookingPatientAndSetRadSchedulerSource(_currentRadScheduler, SelectRegTime, SelectDoctorId);
            // The flag is cleared once the existing registration has been loaded.
            _CanLoadExistPatient = false;
        }
    }
}
