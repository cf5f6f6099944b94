/*
 * Holds plain search-condition objects, one class per statistics or report query, each with a date
 * range plus the filters that query needs, such as department, doctor, patient, member level or
 * card type. Every property is a field-backed getter and setter with no validation, so callers
 * fill an object in and pass it on to whatever runs the query. Nothing here checks that BeginTime
 * precedes EndTime or that an id is non-zero. Unassigned DateTime values stay DateTime.MinValue,
 * ints stay 0, and strings stay null except the few initialized to string.Empty.
 * ReceptionSearchConditions is the only class with behaviour: it derives from ObservableObject,
 * routes four setters through SetProperty, and implements ICleanup by unsubscribing itself from an
 * event aggregator.
 */
using System;
using AlneDor.MvvmFrame.Auxiliary;

namespace AlneDor.ViewModel.Presenter
{
    public partial class DataAnalysisViewModel : ViewModelBase
    {
    }

    #region 挂号登记统计业务操作类
    /// <summary>
    /// Conditions for charge statistics, combining an invoice number, a free-text patient search
    /// string, a resolved patient id and name, a pay way, an arrears id, a date range and a
    /// department; the classes in this file share no base type, so a member added here appears in
    /// no other class.
    /// </summary>
    public class ChargeStatisticsSearchConditions
    {
        /// <summary>
        /// Starts as string.Empty rather than null, so string methods called on InvoNo before it is
        /// ever assigned do not throw; _patSearchCondition and _patName follow the same rule, while
        /// _payWayName and _locationName start as null.
        /// </summary>
        private string _invoNo = string.Empty;


        public string InvoNo
        {
            get { return _invoNo; }
            set
            {
                // Stores the value exactly as given, with no trimming and no change notification,
                // so assigning null here overrides the empty-string default and a reader sees null
                // again.
                _invoNo = value;
     
            }
        }

        /// <summary>
        /// Free-text patient filter held apart from PatId and PatName; setting one of them never
        /// updates the others, so a caller that resolves the text to a patient must assign PatId
        /// and PatName itself.
        /// </summary>
        private string _patSearchCondition = string.Empty;


        public string PatSearchCondition
        {
            get { return _patSearchCondition; }
            set
            {
                _patSearchCondition = value;
                
            }
        }

        /// <summary>
        /// An int with no separate "not set" flag, so 0 is the only way a reader can tell that no
        /// patient was chosen.
        /// </summary>
        private int _patId;

        public int PatId
        {
            get { return _patId; }
            set
            {
                _patId = value;
              
            }
        }

        private string _patName = string.Empty;


        public string PatName
        {
            get { return _patName; }
            set
            {
                _patName = value;
               
            }
        }

        /// <summary>
        /// PayWayId and PayWayName are stored independently; changing the id leaves the old name in
        /// place unless the caller also assigns PayWayName.
        /// </summary>
        private int _payWayId;

        public int PayWayId
        {
            get { return _payWayId; }
            set
            {
                _payWayId = value;
              
            }
        }


        /// <summary>
        /// Has no initializer, so PayWayName reads null until assigned, unlike the three string
        /// fields above it.
        /// </summary>
        private string _payWayName;

        public string PayWayName
        {
            get { return _payWayName; }
            set { _payWayName = value; }
        }

        /// <summary>
        /// Arrears filter id; an unassigned object reads 0 here.
        /// </summary>
        private int _arrearsId;
        public int ArrearsId
        {
            get { return _arrearsId; }
            set { _arrearsId = value; }
        }


        /// <summary>
        /// Defaults to DateTime.MinValue; neither setter compares BeginTime with EndTime, so an end
        /// earlier than the begin is stored as given.
        /// </summary>
        private DateTime _beginTime;


        /// <summary>
        /// 开始时间
        /// </summary>
        public DateTime BeginTime
        {
            get { return _beginTime; }
            set { _beginTime = value; }
        }


        private DateTime _endTime;


        /// <summary>
        /// 结束时间
        /// </summary>
        public DateTime EndTime
        {
            get { return _endTime; }
            set { _endTime = value; }
        }

        /// <summary>
        /// LocationId and LocationName form an id/name pair kept in step only by the caller, as
        /// with the pay-way pair.
        /// </summary>
        private int _locationId;
        /// <summary>
        /// 科室
        /// </summary>
        public int LocationId
        {
            get { return _locationId; }
            set { _locationId = value; }
        }

        private string _locationName;
        /// <summary>
        /// 科室名称
        /// </summary>
        public string LocationName
        {
            get { return _locationName; }
            set { _locationName = value; }
        }
    }
    /// <summary>
    /// 欠费查询条件
    /// </summary>
    public class CarrearagePatSearchConditions
    {

        /// <summary>
        /// Conditions for the arrears query. The patient id defaults to 0 when no patient has been
        /// picked.
        /// </summary>
        private int _patId;

        /// <summary>
        /// 患者Id
        /// </summary>
        public int PatId
        {
            get { return _patId; }
            set { _patId = value; }
        }

        /// <summary>
        /// Initialized to string.Empty, while LocationName in this class starts as null, so readers
        /// must handle both empty and null for the two string filters.
        /// </summary>
        private string _patName = string.Empty;

        /// <summary>
        /// 患者名称
        /// </summary>
        public string PatName
        {
            get { return _patName; }
            set { _patName = value; }
        }


        /// <summary>
        /// Doctor filter id, 0 until assigned.
        /// </summary>
        private int _doctorId;

        /// <summary>
        /// 医生Id
        /// </summary>
        public int DoctorId
        {
            get { return _doctorId; }
            set { _doctorId = value; }
        }


        /// <summary>
        /// DateTime.MinValue until assigned; no ordering rule against EndTime is applied.
        /// </summary>
        private DateTime _beginTime;


        /// <summary>
        /// 开始时间
        /// </summary>
        public DateTime BeginTime
        {
            get { return _beginTime; }
            set { _beginTime = value; }
        }


        private DateTime _endTime;


        /// <summary>
        /// 结束时间
        /// </summary>
        public DateTime EndTime
        {
            get { return _endTime; }
            set { _endTime = value; }
        }


        /// <summary>
        /// Department id paired with LocationName; the two are independent fields.
        /// </summary>
        private int _locationId;

        /// <summary>
        /// 科室
        /// </summary>
        public int LocationId
        {
            get { return _locationId; }
            set { _locationId = value; }
        }

        private string _locationName;

        /// <summary>
        /// 科室名称
        /// </summary>
        public string LocationName
        {
            get { return _locationName; }
            set { _locationName = value; }
        }
       
        /// <summary>
        /// Stored as a plain int with no range check, so a negative or out-of-range index is kept
        /// unchanged and left for the reader to interpret.
        /// </summary>
        private int _selectedIndex;
        /// <summary>
        /// 统计类型
        /// </summary>
        public int SelectedIndex
        {
            get { return _selectedIndex; }
            set { _selectedIndex = value; }
        }

        /// <summary>
        /// Arrears type filter, read as 0 when unset.
        /// </summary>
        private int _arrearsTypeId;
        /// <summary>
        /// 欠费类型的Id
        /// </summary>
        public int ArrearsTypeId
        {
            get { return _arrearsTypeId; }
            set { _arrearsTypeId = value; }
        }

    }

    /// <summary>
    /// 退挂账统计查询条件
    /// </summary>
    public class CNewReturnPatSearchConditions
    {
        /// <summary>
        /// Carries only a date range and a department, the same four members as
        /// CNewReturnPat001SearchConditions and ChargeFeezyAmountSearchConditions; the three are
        /// separate classes, so an edit to one is not reflected in the others.
        /// </summary>
        private DateTime _beginTime;

        /// <summary>
        /// 开始时间
        /// </summary>
        public DateTime BeginTime
        {
            get { return _beginTime; }
            set { _beginTime = value; }
        }


        private DateTime _endTime;

        /// <summary>
        /// 结束时间
        /// </summary>
        public DateTime EndTime
        {
            get { return _endTime; }
            set { _endTime = value; }
        }

        /// <summary>
        /// Department id; 0 when unassigned, with LocationName null alongside it.
        /// </summary>
        private int _locationId;

        /// <summary>
        /// 科室
        /// </summary>
        public int LocationId
        {
            get { return _locationId; }
            set { _locationId = value; }
        }

        private string _locationName;

        /// <summary>
        /// 科室名称
        /// </summary>
        public string LocationName
        {
            get { return _locationName; }
            set { _locationName = value; }
        }
    }

    /// <summary>
    /// 医生退费统计报表
    /// </summary>
    public class CNewReturnPat001SearchConditions
    {
        /// <summary>
        /// Member-for-member identical to CNewReturnPatSearchConditions yet a distinct type, so an
        /// instance of one cannot be passed where the other is expected.
        /// </summary>
        private DateTime _beginTime;

        /// <summary>
        /// 开始时间
        /// </summary>
        public DateTime BeginTime
        {
            get { return _beginTime; }
            set { _beginTime = value; }
        }


        private DateTime _endTime;

        /// <summary>
        /// 结束时间
        /// </summary>
        public DateTime EndTime
        {
            get { return _endTime; }
            set { _endTime = value; }
        }

        /// <summary>
        /// Department id, defaulting to 0.
        /// </summary>
        private int _locationId;

        /// <summary>
        /// 科室
        /// </summary>
        public int LocationId
        {
            get { return _locationId; }
            set { _locationId = value; }
        }

        private string _locationName;

        /// <summary>
        /// 科室名称
        /// </summary>
        public string LocationName
        {
            get { return _locationName; }
            set { _locationName = value; }
        }
    }

    /// <summary>
    /// Another date-range-plus-department holder with the same four members as the two classes
    /// above.
    /// </summary>
    public class ChargeFeezyAmountSearchConditions
    {
        private DateTime _beginTime;

        /// <summary>
        /// 开始时间
        /// </summary>
        public DateTime BeginTime
        {
            get { return _beginTime; }
            set { _beginTime = value; }
        }


        private DateTime _endTime;

        /// <summary>
        /// 结束时间
        /// </summary>
        public DateTime EndTime
        {
            get { return _endTime; }
            set { _endTime = value; }
        }

        /// <summary>
        /// Department id; LocationName below is not derived from it.
        /// </summary>
        private int _locationId;

        /// <summary>
        /// 科室
        /// </summary>
        public int LocationId
        {
            get { return _locationId; }
            set { _locationId = value; }
        }

        private string _locationName;

        /// <summary>
        /// 科室名称
        /// </summary>
        public string LocationName
        {
            get { return _locationName; }
            set { _locationName = value; }
        }
    }
    /// <summary>
    /// 会员储值统计条件
    /// </summary>
    public class CemberBalanceSearchConditions
    {
        /// <summary>
        /// Member balance conditions: a date range plus member level and card type ids, with no
        /// department field.
        /// </summary>
        private DateTime _beginTime;

        /// <summary>
        /// 开始时间
        /// </summary>
        public DateTime BeginTime
        {
            get { return _beginTime; }
            set { _beginTime = value; }
        }


        private DateTime _endTime;

        /// <summary>
        /// 结束时间
        /// </summary>
        public DateTime EndTime
        {
            get { return _endTime; }
            set { _endTime = value; }
        }

        /// <summary>
        /// Member level stored as an int; 0 when no level was set, and no allowed range is enforced
        /// here.
        /// </summary>
        private int _vipLevel;
        /// <summary>
        /// 会员级别
        /// </summary>
        public int VipLevel
        {
            get { return _vipLevel; }
            set { _vipLevel = value; }
        }

        /// <summary>
        /// Card type id, independent of VipLevel; both can be set at once or left at 0.
        /// </summary>
        private int _vipCardID;
        /// <summary>
        /// 会员卡类型
        /// </summary>
        public int VipCardID
        {
            get { return _vipCardID; }
            set { _vipCardID = value; }
        }
    }
    /// <summary>
    /// 储值消费查询
    /// </summary>
    public class CemberOuChargeSearchConditions
    {
        /// <summary>
        /// Stored-value consumption conditions: date range, an operation type, a doctor and a
        /// member level.
        /// </summary>
        private DateTime _beginTime;

        /// <summary>
        /// 开始时间
        /// </summary>
        public DateTime BeginTime
        {
            get { return _beginTime; }
            set { _beginTime = value; }
        }


        private DateTime _endTime;

        /// <summary>
        /// 结束时间
        /// </summary>
        public DateTime EndTime
        {
            get { return _endTime; }
            set { _endTime = value; }
        }

        /// <summary>
        /// Operation type kept as a bare int; this class defines no set of allowed values, so any
        /// int is stored.
        /// </summary>
        private int _operType;

        /// <summary>
        /// 操作类型
        /// </summary>
        public int OperType
        {
            get { return _operType; }
            set { _operType = value; }
        }

        /// <summary>
        /// Doctor filter id, 0 until assigned.
        /// </summary>
        private int _doctorId;

        /// <summary>
        /// 医生ID
        /// </summary>
        public int DoctorId
        {
            get { return _doctorId; }
            set { _doctorId = value; }
        }

        /// <summary>
        /// Member level, stored as given with no range check.
        /// </summary>
        private int _vipLevel;

        /// <summary>
        /// 会员级别
        /// </summary>
        public int VipLevel
        {
            get { return _vipLevel; }
            set { _vipLevel = value; }
        }
    }

    /// <summary>
    /// Report conditions combining a date range, card type, member level and a patient source
    /// string.
    /// </summary>
    public class CemberSpeReportConditions
    {
        private DateTime _beginTime;

        /// <summary>
        /// 开始时间
        /// </summary>
        public DateTime BeginTime
        {
            get { return _beginTime; }
            set { _beginTime = value; }
        }


        private DateTime _endTime;

        /// <summary>
        /// 结束时间
        /// </summary>
        public DateTime EndTime
        {
            get { return _endTime; }
            set { _endTime = value; }
        }

        private int _vipCardID;
        /// <summary>
        /// 会员卡类型
        /// </summary>
        public int VipCardID
        {
            get { return _vipCardID; }
            set { _vipCardID = value; }
        }

        private int _vipLevel;
        /// <summary>
        /// 会员级别
        /// </summary>
        public int VipLevel
        {
            get { return _vipLevel; }
            set { _vipLevel = value; }
        }

        /// <summary>
        /// PatientSource is a string, unlike the int ids around it, and reads null until assigned.
        /// </summary>
        private string _patientSource;
        /// <summary>
        /// 患者来源
        /// </summary>
        public string PatientSource
        {
            get { return _patientSource; }
            set { _patientSource = value; }
        }

    }

    #endregion

    #region 工作总务统计者

    /// <summary>
    /// 工作量统计查询条件
    /// </summary>
    public class WorkloadStatisticsSearchConditions
    {
        /// <summary>
        /// Workload statistics conditions: date range, a selected index, a detail switch,
        /// department and doctor.
        /// </summary>
        private DateTime _beginTime;

        /// <summary>
        /// 开始时间
        /// </summary>
        public DateTime BeginTime
        {
            get { return _beginTime; }
            set { _beginTime = value; }
        }


        private DateTime _endTime;

        /// <summary>
        /// 结束时间
        /// </summary>
        public DateTime EndTime
        {
            get { return _endTime; }
            set { _endTime = value; }
        }

        /// <summary>
        /// Index stored without bounds checking; the value kept is whatever the caller assigned.
        /// </summary>
        private int _selectedIndex;
        public int SelectedIndex
        {
            get { return _selectedIndex; }
            set { _selectedIndex = value; }
        }

        /// <summary>
        /// Defaults to false, so an object that was never configured asks for no detail rows.
        /// </summary>
        private bool _isShowDtl;
        /// <summary>
        /// 是否显示明细
        /// </summary>
        public bool IsShowDtl
        {
            get { return _isShowDtl; }
            set { _isShowDtl = value; }
        }

        /// <summary>
        /// Department id paired with LocationName; both are set by the caller independently.
        /// </summary>
        private int _locationId;
        /// <summary>
        /// 科室
        /// </summary>
        public int LocationId
        {
            get { return _locationId; }
            set { _locationId = value; }
        }

        private string _locationName;
        /// <summary>
        /// 科室名称
        /// </summary>
        public string LocationName
        {
            get { return _locationName; }
            set { _locationName = value; }
        }

        /// <summary>
        /// Doctor filter id, read as 0 when no doctor is chosen.
        /// </summary>
        private int _doctorId;

        /// <summary>
        /// 医生Id
        /// </summary>
        public int DoctorId
        {
            get { return _doctorId; }
            set { _doctorId = value; }
        }
       

    }


    /// <summary>
    /// 收费日结,挂号日结条件
    /// </summary>
    public class ReceptionSearchConditions : ObservableObject, ICleanup
    {
        /// <summary>
        /// Unlike the panel flags and LocationId below, the date setters assign the field directly
        /// without calling SetProperty.
        /// </summary>
        private DateTime _beginTime;

        /// <summary>
        /// 开始时间
        /// </summary>
        public DateTime BeginTime
        {
            get { return _beginTime; }
            set { _beginTime = value; }
        }

        private DateTime _endTime;

        /// <summary>
        /// 结束时间
        /// </summary>
        public DateTime EndTime
        {
            get { return _endTime; }
            set { _endTime = value; }
        }

        /// <summary>
        /// Plain assignment with no SetProperty call and no range check.
        /// </summary>
        private int _selectedIndex;
        public int SelectedIndex
        {
            get { return _selectedIndex; }
            set { _selectedIndex = value; }
        }

        /// <summary>
        /// Assigned directly, while LocationId goes through SetProperty, so a name change and an id
        /// change take different paths in the setter.
        /// </summary>
        private string _locationName;
        /// <summary>
        /// 科室名称
        /// </summary>
        public string LocationName
        {
            get { return _locationName; }
            set { _locationName = value; }
        }

        /// <summary>
        /// One of four properties here whose setter calls the base class's SetProperty instead of
        /// assigning the field.
        /// </summary>
        private bool _isDaliyEnable;

        /// <summary>
        /// 是否显示收费日结面板
        /// </summary>
       
        public bool IsDaliyEnable
        {
            get { return _isDaliyEnable; }
            set
            {
                // Passes the backing field by ref so SetProperty can write it; the same third
                // argument, true, is used in all four SetProperty calls in this class.
                SetProperty<bool>(ref _isDaliyEnable, value, true);
            }
        }

        /// <summary>
        /// Flag for the registration daily-settlement panel, set through SetProperty like
        /// IsDaliyEnable.
        /// </summary>
        private bool _isReceptionEnable;
        /// <summary>
        /// 是否显示挂号日结面板
        /// </summary>
        public bool IsReceptionEnable
        {
            get { return _isReceptionEnable; }
            set
            {
                SetProperty<bool>(ref _isReceptionEnable, value, true);
            }
        }

        /// <summary>
        /// Controls whether the department selector can be used; defaults to false, so it is off
        /// until a caller sets it.
        /// </summary>
        private bool _canSelectLocation;

        /// <summary>
        /// 科室选择按钮是否可选
        /// </summary>
        public bool CanSelectLocation
        {
            get { return _canSelectLocation; }
            set
            {
                SetProperty<bool>(ref _canSelectLocation, value, true);
            }
        }

        /// <summary>
        /// The only id property in this class routed through SetProperty; DoctorId below assigns
        /// its field directly.
        /// </summary>
        private int _locationId;
        /// <summary>
        /// 科室
        /// </summary>
        public int LocationId
        {
            get { return _locationId; }
            set
            {
                SetProperty<int>(ref _locationId, value, true);
            }
        }

        /// <summary>
        /// Set by direct assignment, bypassing SetProperty.
        /// </summary>
        private int _doctorId;

        /// <summary>
        /// 医生Id
        /// </summary>
        public int DoctorId
        {
            get { return _doctorId; }
            set { _doctorId = value; }
        }

        /// <summary>
        /// Null until assigned; the EventAggregatorInstance getter substitutes a default whenever
        /// this is null.
        /// </summary>
        private IEventAggregator _eventAggregatorInstance;

        /// <summary>
        /// 清理资源.
        /// </summary>
        public virtual void Cleanup()
        {
            // Reads the property rather than the field, so it unsubscribes from whichever
            // aggregator the property resolves to at the moment Cleanup runs; if the field is
            // changed between registering this object and cleanup, the call goes to a different
            // aggregator. Virtual so a subclass can add its own cleanup.
            EventAggregatorInstance.Unsubscribe(this);
        }

        /// <summary>
        /// Protected, so only this class and its subclasses can replace the aggregator; assigning
        /// null makes the getter fall back to the default again.
        /// </summary>
        protected IEventAggregator EventAggregatorInstance
        {
            // With the field unset, the getter returns EventAggregator.Default; once a specific
            // instance is assigned, that instance is returned instead.
            get { return _eventAggregatorInstance ?? EventAggregator.Default; }
            set { _eventAggregatorInstance = value; }
        }

        
    }

    /// <summary>
    /// 病例患者来源
    /// </summary>
    public class SearchPatientSourceSearchConditions
    {
        /// <summary>
        /// Conditions holding only a date range and a selected index; no department, doctor or
        /// patient filters.
        /// </summary>
        private DateTime _beginTime;

        /// <summary>
        /// 开始时间
        /// </summary>
        public DateTime BeginTime
        {
            get { return _beginTime; }
            set { _beginTime = value; }
        }


        private DateTime _endTime;

        /// <summary>
        /// 结束时间
        /// </summary>
        public DateTime EndTime
        {
            get { return _endTime; }
            set { _endTime = value; }
        }

        /// <summary>
        /// Index kept as assigned, with no bounds check.
        /// </summary>
        private int _selectedIndex;
        public int SelectedIndex
        {
            get { return _selectedIndex; }
            set { _selectedIndex = value; }
        }



    }

    /// <summary>
    /// Charge summary conditions: date range, selected index, department and an item id.
    /// </summary>
    public class ChargeSummarySearchConditions
    {
        private DateTime _beginTime;

        /// <summary>
        /// 开始时间
        /// </summary>
        public DateTime BeginTime
        {
            get { return _beginTime; }
            set { _beginTime = value; }
        }


        private DateTime _endTime;

        /// <summary>
        /// 结束时间
        /// </summary>
        public DateTime EndTime
        {
            get { return _endTime; }
            set { _endTime = value; }
        }

        /// <summary>
        /// Stored without range checking.
        /// </summary>
        private int _selectedIndex;
        public int SelectedIndex
        {
            get { return _selectedIndex; }
            set { _selectedIndex = value; }
        }

        /// <summary>
        /// Department id; LocationName is independent of it.
        /// </summary>
        private int _locationId;
        /// <summary>
        /// 科室
        /// </summary>
        public int LocationId
        {
            get { return _locationId; }
            set { _locationId = value; }
        }

        private string _locationName;
        /// <summary>
        /// 科室名称
        /// </summary>
        public string LocationName
        {
            get { return _locationName; }
            set { _locationName = value; }
        }

        /// <summary>
        /// Item filter id; 0 when no item is selected.
        /// </summary>
        private int _itemId;

        /// <summary>
        /// 项目Id
        /// </summary>
        public int ItemId
        {
            get { return _itemId; }
            set { _itemId = value; }
        }

    }

    /// <summary>
    /// Follow-up conditions: date range, department, doctor, a selected index and a follow-up
    /// total.
    /// </summary>
    public class FollowPatientSearchConditions
    {
        private DateTime _beginTime;

        /// <summary>
        /// 开始时间
        /// </summary>
        public DateTime BeginTime
        {
            get { return _beginTime; }
            set { _beginTime = value; }
        }


        private DateTime _endTime;

        /// <summary>
        /// 结束时间
        /// </summary>
        public DateTime EndTime
        {
            get { return _endTime; }
            set { _endTime = value; }
        }


        private int _locationId;
        /// <summary>
        /// 科室
        /// </summary>
        public int LocationId
        {
            get { return _locationId; }
            set { _locationId = value; }
        }

        private string _locationName;
        /// <summary>
        /// 科室名称
        /// </summary>
        public string LocationName
        {
            get { return _locationName; }
            set { _locationName = value; }
        }

        private int _doctorId;

        /// <summary>
        /// 医生Id
        /// </summary>
        public int DoctorId
        {
            get { return _doctorId; }
            set { _doctorId = value; }
        }

        /// <summary>
        /// Doctor name kept apart from DoctorId; setting one does not update the other.
        /// </summary>
        private string _doctorName;

        /// <summary>
        /// 医生名称
        /// </summary>
        public string DoctorName
        {
            get { return _doctorName; }
            set { _doctorName = value; }
        }



        /// <summary>
        /// Statistics type as a bare int; no range check is applied.
        /// </summary>
        private int _selectedIndex;

        
        /// <summary>
        /// 统计类型
        /// </summary>
        public int SelectedIndex
        {
            get { return _selectedIndex; }
            set { _selectedIndex = value; }
        }

        /// <summary>
        /// A string rather than a number, so any text assigned is stored unchanged and no
        /// arithmetic is done here.
        /// </summary>
        private string _followTotal;

        /// <summary>
        /// 随访总数
        /// </summary>
        public string FollowTotal
        {
            get { return _followTotal; }
            set { _followTotal = value; }
        }
        

    }

    /// <summary>
    /// Conditions with a date range, a tab index and BsHouseID/BsHouseName where the other classes
    /// use LocationId/LocationName, so code that reads LocationId elsewhere will not find these
    /// members by that name.
    /// </summary>
    public class HuOutSearchConditions
    {
        private DateTime _beginTime;

        /// <summary>
        /// 开始时间
        /// </summary>
        public DateTime BeginTime
        {
            get { return _beginTime; }
            set { _beginTime = value; }
        }


        private DateTime _endTime;

        /// <summary>
        /// 结束时间
        /// </summary>
        public DateTime EndTime
        {
            get { return _endTime; }
            set { _endTime = value; }
        }

        private int _selectedIndex;
        /// <summary>
        /// 选项卡索引
        /// </summary>
        public int SelectedIndex
        {
            get { return _selectedIndex; }
            set { _selectedIndex = value; }
        }

        /// <summary>
        /// Id paired with BsHouseName; the two are set independently and default to 0 and null.
        /// </summary>
        private int _bsHouseID;

        /// <summary>
        /// 科室
        /// </summary>
        public int BsHouseID
        {
            get { return _bsHouseID; }
            set { _bsHouseID = value; }
        }

        private string _bsHouseName;
        /// <summary>
        /// 科室名称
        /// </summary>
        public string BsHouseName
        {
            get { return _bsHouseName; }
            set { _bsHouseName = value; }
        }



    }

    /// <summary>
    /// Refund statistics conditions; same members as MzregStatisticsSearchConditions, with PatID
    /// spelled differently from the PatId used in earlier classes.
    /// </summary>
    public class RefundStatisticSearchConditions
    {

        private DateTime _beginTime;

        /// <summary>
        /// 开始时间
        /// </summary>
        public DateTime BeginTime
        {
            get { return _beginTime; }
            set { _beginTime = value; }
        }


        private DateTime _endTime;

        /// <summary>
        /// 结束时间
        /// </summary>
        public DateTime EndTime
        {
            get { return _endTime; }
            set { _endTime = value; }
        }

        private int _selectedIndex;
        /// <summary>
        /// 选项卡索引
        /// </summary>
        public int SelectedIndex
        {
            get { return _selectedIndex; }
            set { _selectedIndex = value; }
        }

        private int _locationId;
        /// <summary>
        /// 科室
        /// </summary>
        public int LocationId
        {
            get { return _locationId; }
            set { _locationId = value; }
        }

        private string _locationName;
        /// <summary>
        /// 科室名称
        /// </summary>
        public string LocationName
        {
            get { return _locationName; }
            set { _locationName = value; }
        }

        /// <summary>
        /// Patient id filter, 0 when no patient is chosen; PatName is not derived from it.
        /// </summary>
        private int _patID;
        /// <summary>
        /// 患者Id
        /// </summary>
        public int PatID
        {
            get { return _patID; }
            set { _patID = value; }
        }

        private string _patName;
        /// <summary>
        /// 患者名称
        /// </summary>
        public string PatName
        {
            get { return _patName; }
            set { _patName = value; }
        }

        /// <summary>
        /// Doctor id and DoctorName below are separate fields kept in step by the caller.
        /// </summary>
        private int _doctorId;

        /// <summary>
        /// 医生Id
        /// </summary>
        public int DoctorId
        {
            get { return _doctorId; }
            set { _doctorId = value; }
        }

        private string _doctorName;

        /// <summary>
        /// 医生名称
        /// </summary>
        public string DoctorName
        {
            get { return _doctorName; }
            set { _doctorName = value; }
        }

    }

    /// <summary>
    /// Registration statistics conditions with exactly the members of
    /// RefundStatisticSearchConditions, but a separate type, so neither can stand in for the other.
    /// </summary>
    public class MzregStatisticsSearchConditions
    {
        private DateTime _beginTime;

        /// <summary>
        /// 开始时间
        /// </summary>
        public DateTime BeginTime
        {
            get { return _beginTime; }
            set { _beginTime = value; }
        }


        private DateTime _endTime;

        /// <summary>
        /// 结束时间
        /// </summary>
        public DateTime EndTime
        {
            get { return _endTime; }
            set { _endTime = value; }
        }

        /// <summary>
        /// Tab index stored as assigned with no bounds check.
        /// </summary>
        private int _selectedIndex;
        /// <summary>
        /// 选项卡索引
        /// </summary>
        public int SelectedIndex
        {
            get { return _selectedIndex; }
            set { _selectedIndex = value; }
        }

        private int _locationId;
        /// <summary>
        /// 科室
        /// </summary>
        public int LocationId
        {
            get { return _locationId; }
            set { _locationId = value; }
        }

        private string _locationName;
        /// <summary>
        /// 科室名称
        /// </summary>
        public string LocationName
        {
            get { return _locationName; }
            set { _locationName = value; }
        }

        /// <summary>
        /// Patient id, 0 until assigned; PatName starts as null here, not string.Empty.
        /// </summary>
        private int _patID;
        /// <summary>
        /// 患者Id
        /// </summary>
        public int PatID
        {
            get { return _patID; }
            set { _patID = value; }
        }

        private string _patName;
        /// <summary>
        /// 患者名称
        /// </summary>
        public string PatName
        {
            get { return _patName; }
            set { _patName = value; }
        }

        /// <summary>
        /// Doctor id filter; 0 means no doctor was set.
        /// </summary>
        private int _doctorId;

        /// <summary>
        /// 医生Id
        /// </summary>
        public int DoctorId
        {
            get { return _doctorId; }
            set { _doctorId = value; }
        }

        private string _doctorName;

        /// <summary>
        /// 医生名称
        /// </summary>
        public string DoctorName
        {
            get { return _doctorName; }
            set { _doctorName = value; }
        }

    }

    #endregion
}
