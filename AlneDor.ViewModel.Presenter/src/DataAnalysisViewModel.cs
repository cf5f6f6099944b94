/*
 * Holds the state that a statistics and data-analysis screen binds to. It keeps one
 * search-condition object per report, the lookup lists (pay ways, locations, users, doctors,
 * houses, VIP operation types, arrears states), the command properties wired to view events, and
 * two delegates that pass Microsoft.Reporting ReportDataSource and ReportParameter values to
 * whatever displays the report. Every property setter stores its value through
 * ViewModelBase.SetProperty. A few setters add side effects that link the state together. Clearing
 * SearchText to an empty string resets VipCardInfo, assigning LstBsLocation calls
 * SetBsUsersListExcute, and setting CanSelectLocation to false copies the user's location name
 * into nine search-condition objects, which only has an effect once LstBsLocation has been filled.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using AlneDor.MvvmFrame.Auxiliary;
using AlneDor.Client.Base;
using System.Windows.Controls;
using System.Windows.Input;
using AlneDor.Model;
using AlneDor.Config;
using System.Windows;
using Microsoft.Reporting.WinForms;
using AlneDor.Toolkit;
using AlneDor.Utilities;
using AlneDor.Model.Custom;

namespace AlneDor.ViewModel.Presenter
{
    public partial class DataAnalysisViewModel : ViewModelBase
    {
        /// <summary>
        /// 用来打印报表用的WebBrowser
        /// </summary>
        private WebBrowser _wbBrower;

        #region 私有变量
        /// <summary>
        /// Holds uspRefundStatistic rows under the same "All" naming used by the reception-report
        /// and cancel-arrears list pairs below.
        /// </summary>
        private List<AlneDor.Model.Custom.uspRefundStatistic> _lstAllRefundStatistic;

        /// <summary>
        /// 所有医生
        /// </summary>
        private List<AlneDor.Model.BsUser> _allDoctor;

        /// <summary>
        /// These three flags back IsChecedone, IsChecedtwo and IsChecedthree and are independent:
        /// none of the setters clears the others, so more than one can be true at once.
        /// </summary>
        private Boolean _isCheckedone;

        private Boolean _isCheckedthree;

        private Boolean _isCheckedtwo;

        /// <summary>
        /// 是否存在覆盖的问题
        /// </summary>
        private Boolean _isCovered;
        #endregion
        #region 界面实体类
        /// <summary>
        /// 本月每日报表
        /// </summary>
        private List<PayWayAccountOfDaliyReport> _lstSubDateOfDaliyReport;
        /// <summary>
        /// 本月每日报表
        /// </summary>
        private List<InvItemOfDaliyReport> _lstDateOfDaliyReport;
        /// <summary>
        /// 本月每日辅诊报表
        /// </summary>
        private List<AncillaryRevenue> _lstAncillaryDateOfDaliyReport;

        /// <summary>
        /// 接待统计数据
        /// </summary>
        private List<ReceptionReport> _lstAllReceptionReport;
        /// <summary>
        /// 接待统计
        /// </summary>
        private List<ReceptionReport> _lstReceptionReport;

        /// <summary>
        /// Declared alongside _lstCancelArrears with the same row type, uspCancelArrears; they are
        /// separate list fields, so assigning one leaves the other untouched.
        /// </summary>
        private List<uspCancelArrears> _lstAllCancelArrears;

        private List<uspCancelArrears> _lstCancelArrears;

        /// <summary>
        /// 欠缴费类型
        /// </summary>
        private List<BsInvMzItem> _lstArrearsType;
        #endregion

        #region 快捷命令相关属性
        /// <summary>
        /// 快捷命令相关属性
        /// </summary>
        public ICommand PrintCommand { get; set; }

        #endregion

        #region 普通命令相关属性
      
        #endregion

        #region 统计查询命令相关属性
        /// <summary>
        /// 病人查询统计界面病人列表查询
        /// </summary>
        public ICommand SearchPatientCommand { get; private set; }
        /// <summary>
        /// 欠费统计查询回车
        /// </summary>
        public ICommand QuickSearchPatientCommand { get; private set; }
        /// <summary>
        /// 欠费返还列表查询
        /// </summary>
        public ICommand RecoveryArrearsSearchPatCommand { get; private set; }
        /// <summary>
        /// 历史欠费列表查询
        /// </summary>
        public ICommand SearchArrearPatientCommand { get; private set; }

        /// <summary>
        /// Like the other query commands in this region, this has a private setter, so only code
        /// inside this class can assign it; the commands later in the region with public setters
        /// can also be replaced from outside.
        /// </summary>
        public ICommand UserControlLoadedCommand { get; private set; } 

        public ICommand UserControlUnLoadedCommand { get; private set; }

        /// <summary>
        /// 医生工作量统计表列改变
        /// </summary>
        public ICommand WorkloadReportChangedCommand { get; private set; }

        /// <summary>
        /// 历史欠费统计表列改变
        /// </summary>
        public ICommand ArrearsReportChangedCommand { get; private set; }

        /// <summary>
        /// 医生工作量检查选房间改变
        /// </summary>
        public ICommand WorkloadCheckBoxChangedCommand { get; private set; }

        /// <summary>
        /// 老库药品查询统计表列改变
        /// </summary>
        public ICommand HuStockReportChangedCommand { get; private set; } 

        /// <summary>
        /// 根据科室获取医生列表
        /// </summary>
        public ICommand GetDoctorListCommand { get; private set; }

        /// <summary>
        /// 病人来源统计表类表改变
        /// </summary>
        public ICommand PatSourceReportChangedCommand { get; private set; } 
        /// <summary>
        /// 收费记录日期控件结束时间大于开始时间限制
        /// </summary>
        public ICommand SelectedTimeChangedCommand { get; private set; }

        /// <summary>
        /// 日结汇总xml勾选框改变事件
        /// </summary>
        public ICommand ChargeSummaryCheckBoxChangedCommand { get; private set; }

        /// <summary>
        /// 日结汇总统计表列改变
        /// </summary>
        public ICommand ChargeSummaryReportChangedCommand { get; private set; } 

        /// <summary>
        /// 发药统计列表选中状态事件
        /// </summary>
        public ICommand SelectedChangeCommand { get; private set; }

        /// <summary>
        /// 病人查询统计界面全民模块与lis模块互换事件
        /// </summary>
        public ICommand TabSelectionChangedCommand { get; private set; }

        /// <summary>
        /// 病人查询统计界面子模块互换事件
        /// </summary>
        public ICommand SubTabSelectionChangedCommand { get; private set; }

        /// <summary>
        /// 在小窗口修改查询条件
        /// </summary>
        public ICommand TimeConditionChangedCommand { get; set; }

        /// <summary>
        /// 改变是否带药或是否传出至医保条件
        /// </summary>
        public ICommand OtherConditionChangedCommand { get; set; }

        /// <summary>
        /// 选择医生
        /// </summary>
        public ICommand SelectDoctorCommand { get; set; }

        /// <summary>
        /// 选择医生
        /// </summary>
        public ICommand SelectFollowDoctorCommand { get; set; }

        /// <summary>
        /// 选择收款员
        /// </summary>
        public ICommand SelectRecoveryArrearsDocCommand { get; set; }

        /// <summary>
        /// 改变查询条件
        /// </summary>
        public ICommand SearchConditionChangedCommand { get; set; }

        /// <summary>
        /// 修改科室事件
        /// </summary> 
        public ICommand LocationSelectChangedCommand { get; set; }

        /// <summary>
        /// 随访科室改变
        /// </summary>
        public ICommand FollowLocationSelectChangedCommand { get; set; } 

        /// <summary>
        /// 日历控件选日期改变后查询医生
        /// </summary>
        public ICommand SelectedDatePickChangedCommand { get; set; }

        /// <summary>
        /// 患者接待审计选列表改变
        /// </summary>
        public ICommand ReceptionReportChangedCommand { get; set; }
        #endregion

        /// <summary>
        /// 页面功能菜单卡片预览鼠标键盘事件
        /// </summary>
        public RelayCommand<EventInformation<RoutedEventArgs>> BsItemKeyDownEventCommand { get; set; }

        #region 属性
        /// <summary>
        /// 初始化值
        /// </summary>
        public Boolean IsEnabled
        {
            // The setter only stores the value and has no further side effect, unlike
            // CanSelectLocation and LstBsLocation below.
            set
            {
                SetProperty(ref _isEnabled, value);
            }
            get { return _isEnabled; }
        }

        /// <summary>
        /// Exposes _isCheckedone; bindings must use the spelling IsChecedone, which differs from
        /// the field name.
        /// </summary>
        public Boolean IsChecedone
        {
            set
            {
                SetProperty(ref _isCheckedone, value);
            }
            get { return _isCheckedone; }
        }
        public Boolean IsChecedthree
        {
            set
            {
                SetProperty(ref _isCheckedthree, value);
            }
            get { return _isCheckedthree; }
        }
        public Boolean IsChecedtwo
        {
            set
            {
                SetProperty(ref _isCheckedtwo, value);
            }
            get { return _isCheckedtwo; }
        }
        /// <summary>
        /// 是否存在覆盖的问题
        /// </summary>
        public Boolean IsCovered
        {
            set { SetProperty(ref _isCovered, value); }
            get { return _isCovered; }
        }

        /// <summary>
        /// 允许修稿科室选择
        /// </summary>
        public Boolean CanSelectLocation
        {
            // Setting true only stores the flag. Setting false also locks the location shown in
            // the search conditions to the current user's own location, so the user sees that
            // location's name even though they cannot pick another.
            set
            {
                SetProperty(ref _canSelectLocation, value);
                // The copy runs only when the new value is false and LstBsLocation is already
                // assigned. If CanSelectLocation is set false before the location list arrives,
                // nothing is copied, and assigning LstBsLocation later does not redo it.
                if (!value && LstBsLocation != null)
                {
                    // List.Find returns the first location whose ID equals
                    // UserProfiles.LocationID, or null if none match. Example: with LocationID 12
                    // and locations with IDs 3, 12 and 12, the first ID-12 entry supplies the
                    // name. With no ID 12, the null check skips all nine assignments.
                    AlneDor.Model.BsLocation bsLocation = LstBsLocation.Find(m => m.ID == UserProfiles.LocationID);
                    if (bsLocation != null)
                    {
                        // All nine search-condition objects must be non-null here.
                        // CemberBalanceSC, CemberOuChargeSC, CemberSpeReport, PatientSourceSC,
                        // HuStockSC and ReceptionSC are not included, so their LocationName values
                        // are left as they were.
                        ChargeStatisticsSC.LocationName = bsLocation.Name;
                        CarrearagePatSC.LocationName = bsLocation.Name;
                        CNewReturnPatSC.LocationName = bsLocation.Name;
                        ChargeFeezyAmountSC.LocationName = bsLocation.Name;
                        WorkloadStatisticsSC.LocationName = bsLocation.Name;
                        ChargeSummarySC.LocationName = bsLocation.Name;
                        FollowPatientSC.LocationName = bsLocation.Name;
                        RefundStatisticSC.LocationName = bsLocation.Name;
                        MzregStatisticsSC.LocationName = bsLocation.Name;
                    }
                }
            }
            get { return _canSelectLocation; }
        }
        /// <summary>
        /// Starts false. The copy in the setter runs after SetProperty on every assignment of
        /// false, so reassigning false after LstBsLocation is filled applies the location name
        /// again.
        /// </summary>
        Boolean _canSelectLocation = false;

        /// <summary>
        /// 子tab控件的当前tab
        /// </summary>
        public int SubTabItemIndex
        {
            set
            {
                SetProperty(ref _subTabItemIndex, value);
            }
            get { return _subTabItemIndex; }
        }

        /// <summary>
        /// 汇总
        /// </summary>
        public ChargeStatisticsSearchConditions ChargeStatisticsSC
        {
            get
            {
                return _chargeStatisticsSC;
            }
            set
            {
                // This and most other search-condition setters pass false as the third SetProperty
                // argument; how that flag changes the update is decided inside
                // ViewModelBase.SetProperty.
                SetProperty(ref _chargeStatisticsSC, value,false);
            }
        }

        /// <summary>
        /// 欠费
        /// </summary>
        public CarrearagePatSearchConditions CarrearagePatSC
        {
            get
            {
                return _carrearagePatSC;
            }
            set
            {
                SetProperty(ref _carrearagePatSC, value, false);
            }
        }


        /// <summary>
        /// 新/复诊量
        /// </summary>
        public CNewReturnPat001SearchConditions CNewReturnPatSC
        {
            get
            {
                return _CNewReturnPatSC;
            }
            set
            {
                SetProperty(ref _CNewReturnPatSC, value, false);
            }
        }

        /// <summary>
        /// 明细
        /// </summary>
        public ChargeFeezyAmountSearchConditions ChargeFeezyAmountSC
        {
            get
            {
                return _chargeFeezyAmountSC;
            }
            set
            {
                SetProperty(ref _chargeFeezyAmountSC, value, false);
            }
        }

        /// <summary>
        /// 会员账户余额
        /// </summary>
        public CemberBalanceSearchConditions CemberBalanceSC
        {
            get
            {
                return _cemberBalanceSC;
            }
            set
            {
                SetProperty(ref _cemberBalanceSC, value, false);
            }
        }

        /// <summary>
        /// 会员账户消费明细
        /// </summary>
        public CemberOuChargeSearchConditions CemberOuChargeSC
        {
            get
            {
                return _cemberOuChargeSC;
            }
            set
            {
                SetProperty(ref _cemberOuChargeSC, value, false);
            }
        }

        /// <summary>
        /// 科室会员充值统计
        /// </summary>
        public CemberSpeReportConditions CemberSpeReport
        {
            get
            {
                return _cemberSpeReport;
            }
            set
            {
                SetProperty(ref _cemberSpeReport, value, false);
            }
        }

        /// <summary>
        /// 通用查询文本
        /// </summary>
        public String SearchText
        {
            get
            {
                return _searchText;
            }
            set
            {
                SetProperty(ref _searchText, value, false);
                // Only an exact empty string triggers the reset; null or whitespace leaves
                // VipCardInfo as it is. A fresh VipCard is assigned through the VipCardInfo setter
                // rather than by clearing fields of the old one, so bindings to VipCardInfo get a
                // new object.
                if (SearchText == string.Empty)
                    VipCardInfo = new AlneDor.Model.VipCard();
            }
        }

        /// <summary>
        /// 日结汇总
        /// </summary>
        public ChargeSummarySearchConditions ChargeSummarySC
        {
            get
            {
                return _chargeSummarySC;
            }
            set
            {
                SetProperty(ref _chargeSummarySC, value, false);
            }
        }

        /// <summary>
        /// 病人来源
        /// </summary>
        public SearchPatientSourceSearchConditions PatientSourceSC
        {
            get
            {
                return _patientSourceSC;
            }
            set
            {
                SetProperty(ref _patientSourceSC, value, false);
            }
        }

        /// <summary>
        /// 随访病人
        /// </summary>
        public FollowPatientSearchConditions FollowPatientSC
        {
            get
            {
                return _followPatientSC;
            }
            set
            {
                SetProperty(ref _followPatientSC, value, false);
            }
        }
        /// <summary>
        /// 药房库存查询
        /// </summary>
        public HuOutSearchConditions HuStockSC
        {
            get
            {
                return _huStockSC;
            }
            set
            {
                SetProperty(ref _huStockSC, value, false);
            }
        }

        /// <summary>
        /// 日结日期
        /// </summary>
        public DateTime DateOfDaliyReport
        {
            get
            {
                return _dateOfDaliyReport;
            }
            set
            {
                SetProperty(ref _dateOfDaliyReport, value);
            }
        }

        /// <summary>
        /// 发药统计
        /// </summary>
        public RefundStatisticSearchConditions RefundStatisticSC
        {
            get
            {
                return _refundStatisticSC;
            }
            set
            {
                // RefundStatisticSC and MzregStatisticsSC use the two-argument SetProperty call,
                // unlike the other search-condition properties above, which pass false.
                SetProperty(ref _refundStatisticSC, value);
            }
        }
        /// <summary>
        /// 挂号统计
        /// </summary>
        public MzregStatisticsSearchConditions MzregStatisticsSC
        {
            get
            {
                return _mzregStatisticsSC;
            }
            set
            {
                SetProperty(ref _mzregStatisticsSC, value);
            }
        }

        /// <summary>
        /// 医生工作量
        /// </summary>
        public WorkloadStatisticsSearchConditions WorkloadStatisticsSC
        {
            get
            {
                return _workloadStatisticsSC;
            }
            set
            {
                SetProperty(ref _workloadStatisticsSC, value, false);
            }
        }

        /// <summary>
        /// 接待审计
        /// </summary>
        public ReceptionSearchConditions ReceptionSC
        {
            get
            {
                return _receptionSC;
            }
            set
            {
                SetProperty(ref _receptionSC, value, false);
            }
        }

        /// <summary>
        /// 欠费状态
        /// </summary>
        public List<KeyValuePair<int, string>> HasArrears
        {
            // Being a List, adding or removing pairs in place does not notify bindings; a changed
            // set of arrears states has to be assigned as a new list for the view to pick it up.
            get
            {
                return _hasArrears;
            }
            set
            {
                SetProperty(ref _hasArrears, value);
            }
        }
        /// <summary>
        /// 支付方式
        /// </summary>
        public List<BsPayWay> LstPayWay
        {
            get
            {
                return _lstPayWay;
            }
            set
            {
                SetProperty(ref _lstPayWay, value);
            }
        }
        /// <summary>
        /// VIP操作类型
        /// </summary>
        public List<AlneDor.Model.Custom.BsCmmonData> LstVipOperType
        {
            get
            {
                return _lstVipOperType;
            }
            set
            {
                SetProperty(ref _lstVipOperType, value);
            }
        }
        /// <summary>
        /// 医生列表
        /// </summary>
        public ObservableCollection<BsUser> LstDoctor
        {
            // Unlike the List-based lookups, this is an ObservableCollection, so adding or
            // removing doctors in place notifies bound views without reassigning the property.
            get
            {
                return _lstDoctor;
            }
            set
            {
                SetProperty(ref _lstDoctor, value);
            }
        }

        /// <summary>
        /// 随访医生列表
        /// </summary>
        public ObservableCollection<BsUser> LstFollowDoctor
        {
            get
            {
                return _lstFollowDoctor;
            }
            // Kept separate from LstDoctor so the follow-up doctor choice can differ from the
            // doctor list of the other reports.
            set
            {
                SetProperty(ref _lstFollowDoctor, value);
            }
        }

        /// <summary>
        /// 科室列表
        /// </summary>
        public List<BsLocation> LstBsLocation
        {
            get
            {
                return _lstBsLocation;
            }
            // The value is stored first so that SetBsUsersListExcute, called next, reads the new
            // list through LstBsLocation.
            set
            {
                SetProperty(ref _lstBsLocation, value);
                // Called on every assignment, including null and a list equal to the current one,
                // because the call does not depend on whether SetProperty saw a change.
                SetBsUsersListExcute();
            }
        }


        /// <summary>
        /// 中心用户
        /// </summary>
        public List<BsUser> BsUsers
        {
            get
            {
                return _bsUsers;
            }
            // Assigning users here has no side effect; any link to locations comes through
            // SetBsUsersListExcute when LstBsLocation is set.
            set
            {
                SetProperty(ref _bsUsers, value);
            }
        }

        /// <summary>
        /// 调拨科室列表
        /// </summary>
        public List<BsHouse> LstBsHouse
        {
            get
            {
                return _lstBsHouse;
            }
            set
            {
                SetProperty(ref _lstBsHouse, value);
            }
        }
        /// <summary>
        /// VIP信息
        /// </summary>
        public VipCard VipCardInfo
        {
            // Besides direct assignment, SearchText replaces this with an empty VipCard whenever
            // the search text is cleared to string.Empty.
            set
            {
                SetProperty(ref _vipCard, value);
            }
            get { return _vipCard; }
        }

        /// <summary>
        /// VIP卡使用信息
        /// </summary>
        public VipCard VipCardExe
        {
            // Stored separately from VipCardInfo, so resetting VipCardInfo through SearchText
            // leaves this value unchanged.
            set
            {
                SetProperty(ref _vipCardExe, value);
            }
            get { return _vipCardExe; }
        }
        #endregion

        /// <summary>
        /// 报表
        /// </summary>
        public Action<int, List<ReportDataSource>, List<ReportParameter>, System.Collections.IEnumerable> ReportShow1 { get; set; }

        /// <summary>
        /// Exposes _wbBrower as a bindable property, so the view can hand its WebBrowser control to
        /// the view model by assignment; until then it holds null.
        /// </summary>
        public WebBrowser WbBrower
        {
            get
            {
                return _wbBrower;
            }
            set
            {
                SetProperty(ref _wbBrower, value);
            }
        }

        /// <summary>
        /// 报表
        /// </summary>
        public Action<int, ReportDataSource, List<ReportParameter>, System.Collections.IEnumerable> ReportShow { get; set; }


    }
}
