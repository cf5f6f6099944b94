/*
 * Lists home-health orders and filters them in memory. LoadData fetches the full list from the
 * service on a background task into _allOuOrderInfo, then binds a collection built from it as
 * OrderInfoQry. Search only narrows that cached list and does not query the service again. Adding
 * and modifying open the order edit window modally, and a reload comes through the topic that
 * window's view model publishes on unload. Revoking saves the selected order as inactive and
 * removes it from both lists, and choosing a province or region fills the next level's lists on
 * background tasks.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;
using AlneDor.Client.Base;
using AlneDor.Config;
using Service = AlneDor.Config.Service;
using AlneDor.Model;
using AlneDor.Model.EnumDefine;
using AlneDor.Model.Parameter;
using AlneDor.MvvmFrame.Auxiliary;
using AlneDor.Utilities;
using System.Threading.Tasks;
using AlneDor.Framework.Services;

namespace AlneDor.ViewModel.HomeHealth
{
    /// <summary>
    /// 描述：订单管理模块
    /// 日期：2021-10-26
    /// </summary>
    public class FrmOrderManageViewModel : ViewModelBase
    {
        #region 字段

        /// <summary>
        /// The grid's selected order. Modify and Delete act on it and require a non-zero ID.
        /// </summary>
        private OuOrderInfo _currentOrderInfo;
        /// <summary>
        /// What the grid shows: the whole cache after a load, or a filtered copy after Search.
        /// </summary>
        private ObservableCollection<OuOrderInfo> _orderInfoQry;
        private List<BsAreaRegion> _regionList;
        private List<BsArea> _areaList;
        private bool _isBusy;
        private string _searchPatName;
        private string _searchBillNo;
        private string _searchMobile;
        private int _searchItem;
        private int _searchOper;
        private int _searchProvince;
        private int _searchRegion;
        private int _searchArea;
        private int _searchOrderState;
        private int _searchOrderLive;
        /// <summary>
        /// Both dates start at construction time, so a first Search without changing them keeps
        /// only orders whose service date is today.
        /// </summary>
        private DateTime _searchTimeBegin = DateTime.Now;
        private DateTime _searchTimeEnd = DateTime.Now;
        #endregion

        #region 构造函数
        /// <summary>
        /// 描述：构造函数
        /// </summary>
        public FrmOrderManageViewModel()
        {
            // Subscribing before the first load means the reload topic is handled from
            // construction on.
            InitSubscribe();
            InitControl();
            LoadData();
        }

        #endregion

        #region 初始化方法
        /// <summary>
        /// 初始化消息订阅
        /// </summary>
        private void InitSubscribe()
        {
            EventAggregatorInstance.Subscribe<object>(this, "FrmOrderManageAddViewModel-刷新列表", obj =>
            {
                // Any message on the topic triggers a full reload from the service. The search
                // fields keep their values, but OrderInfoQry shows the unfiltered list again.
                LoadData();
            });
        }

        /// <summary>
        /// 描述：initial method.
        /// </summary>
        protected override void InitControl()
        {
            base.InitControl();
        }

        /// <summary>
        /// 描述：初始化交互命令
        /// </summary>
        protected override void InitCommand()
        {
            base.InitCommand();
            ProvinceSelectionCommand = new ViewModelCommand(obj => SetRegion());
            RegionSelectionCommand = new ViewModelCommand(obj => SetArea());
            ResetCommand = new ViewModelCommand(obj => Refresh());
           
        }

        /// <summary>
        /// 描述：initial load method.
        /// </summary>
        protected override void LoadData()
        {
            DispatcherHelper.Initialize();
            Task.Factory.StartNew(() =>
            {
                // The cache is replaced on the worker thread. On the first load it is the empty
                // list from the field initializer until this completes, so a Search run earlier
                // shows nothing.
                _allOuOrderInfo = Service.ServicesHomeHealth.GetOrderInfoList();
                // The bound collection is built inside the callback given to CheckBeginInvokeOnUI,
                // with the fetched list passed as its argument.
                DispatcherHelper.CheckBeginInvokeOnUI<List<OuOrderInfo>>(data =>

                {
                    OrderInfoQry = new ObservableCollection<OuOrderInfo>(data);

                }, _allOuOrderInfo);

            });
        }

        /// <summary>
        /// 描述：刷新
        /// 日期：2021/10/26
        /// </summary>
        protected override void Refresh()
        {
            // Clears the filters and then refetches everything. ClearParameter leaves the date
            // range as it is.
            ClearParameter();
            LoadData();
        }

        /// <summary>
        /// 描述：查询
        /// 日期：2021/10/26
        /// </summary>
        protected override void Search()
        {
            // Filtering starts from the cached list. Each FindAll returns a new list, so the cache
            // itself is never narrowed.
            List<OuOrderInfo> orderInfo = _allOuOrderInfo;
            //服务日期
            if (SearchTimeBegin.Date > SearchTimeEnd.Date)
            {
                // Reached when the begin date is later than the end date, for example begin on the
                // 5th and end on the 3rd. OrderInfoQry keeps its current rows.
                FrmMessageRemind.Show("开始日期大于结束日期！");
                return;
            }
            // Inclusive at both ends and by date only: with begin and end on the same day, every
            // order of that day is kept, whatever its time.
            orderInfo = orderInfo.FindAll(t => t.ServiceTime.Date >= SearchTimeBegin.Date &&
                                              t.ServiceTime.Date <= SearchTimeEnd.Date);
            //订单号
            if (!string.IsNullOrWhiteSpace(SearchBillNo))
            {
                // Blank or whitespace text skips a filter, but a non-blank value must equal the
                // field exactly. Case matters and spaces are not trimmed, so "A01 " does not match
                // "A01".
                orderInfo = orderInfo.FindAll(t => t.BillNo == SearchBillNo);
            }
            //新生婴儿
            if (!string.IsNullOrWhiteSpace(SearchPatName))
            {
                orderInfo = orderInfo.FindAll(t => t.PatName == SearchPatName);
            }
            //服务区域（县区）
            if (SearchArea != 0)
            {
                // For each numeric condition zero means no filter, and any other value must match
                // exactly. The filters combine as AND: area 12 with operator 3 keeps only orders
                // that have both.
                orderInfo = orderInfo.FindAll(t => t.AreaId == SearchArea);
            }
            //联系电话
            if (!string.IsNullOrWhiteSpace(SearchMobile))
            {
                orderInfo = orderInfo.FindAll(t => t.Mobile == SearchMobile);
            }
            //经手人
            if (SearchOper != 0)
            {
                orderInfo = orderInfo.FindAll(t => t.OperId == SearchOper);
            }
            //住所
            if (SearchOrderLive != 0)
            {
                orderInfo = orderInfo.FindAll(t => t.OrderLive == SearchOrderLive);
            }
            //服务状态
            if (SearchOrderState != 0)
            {
                // SearchOrderState is compared with the order's OrderStart field.
                orderInfo = orderInfo.FindAll(t => t.OrderStart == SearchOrderState);
            }
            //省、市/市辖行政区
            if (SearchProvince != 0)
            {
                // Province and region come after area, but every filter is an exact AND, so the
                // order in which they run does not change the result.
                orderInfo = orderInfo.FindAll(t => t.ProvinceId == SearchProvince);
            }
            //区、市/市辖行政区
            if (SearchRegion != 0)
            {
                orderInfo = orderInfo.FindAll(t => t.RegionId ==SearchRegion);
            }
            // A new collection replaces the old one, so the grid receives one property change
            // instead of per-item updates.
            OrderInfoQry = new ObservableCollection<OuOrderInfo>(orderInfo);
        }

        /// <summary>
        /// 描述：清空查询参数
        /// </summary>
        private void ClearParameter()
        {
            // Resets every text and numeric condition to its no-filter value. The two dates stay
            // as chosen.
            SearchArea = 0;
            SearchBillNo = string.Empty;
            SearchItem = 0;
            SearchMobile = string.Empty;
            SearchOper = 0;
            SearchOrderLive = 0;
            SearchOrderState = 0;
            SearchPatName = string.Empty;
            SearchProvince =0;
            SearchRegion = 0;
        }

        /// <summary>
        /// 描述：新增
        /// 日期：2021/10/26
        /// </summary>
        protected override void AddNew()
        {
            // A null window ends the action without a message. Otherwise ShowDialog blocks until
            // the edit window closes.
            var frmWindow = RoleModuleTreeHelper.SelectWindow("FrmOrderManageAdd");
            if (frmWindow == null)
            {
                return;
            }
            frmWindow.ShowDialog();
        }

        /// <summary>
        /// 描述：修改
        /// </summary>
        protected override void Modify()
        {
            // ID 0 is treated like no selection.
            if (CurrentOrderInfo != null && CurrentOrderInfo.ID != 0)
            {
                // The selected order is passed along with the window name. After the window
                // closes, the list reloads only through the subscribed topic.
                var frmWindow = RoleModuleTreeHelper.SelectWindow("FrmOrderManageAdd", CurrentOrderInfo);
                if (frmWindow == null)
                {
                    return;
                }
                frmWindow.ShowDialog();

            }
            else
            {
                FrmMessageRemind.Show("请选择项目！");
            }
        }

        /// <summary>
        /// 描述：撤销
        /// </summary>
        protected override void Delete()
        {
            if (CurrentOrderInfo != null && CurrentOrderInfo.ID != 0)
            {
                bool? iResult = FrmMessageBox.ShowDialog("撤销订单之后无法退回，是否继续？", "系统提示");
                // Only an explicit yes continues. False or null from the dialog leaves the order
                // unchanged.
                if (iResult.HasValue == true && iResult.Value == true)
                {

                    // Revoking is a save with IsActive false, not a delete. The edit window's Save
                    // sets the flag back to true.
                    CurrentOrderInfo.IsActive = false;
                    var retDs = Service.ServicesHomeHealth.SaveOrderInfo(CurrentOrderInfo);
                    FrmMessageRemind.Show(Errors.GetErrorMessage(retDs.ErrorCode));
                    if (retDs.ErrorCode == 1)
                    {
                        // The row is removed locally only on success, so no reload is needed.
                        // It leaves the cache as well, so the next search does not list it again.
                        // The cache goes first: leaving the grid clears the grid's selection, and with it CurrentOrderInfo.
                        _allOuOrderInfo.Remove(CurrentOrderInfo);
                        OrderInfoQry.Remove(CurrentOrderInfo);
                        CurrentOrderInfo = null;
                    }
                }
            }
            else
            {
                FrmMessageRemind.Show("请选择项目！");
            }

        }
        #endregion

        #region 辅助方法
        //获取二级菜单
        private void SetRegion()
        {
            // The worker sets IsBusy and RegionList from a background thread. The continuation
            // clears IsBusy after success or exception alike.
            Task.Factory.StartNew(() =>
            {
                IsBusy = true;
                // Uses the province chosen in the search bar. SearchRegion and SearchArea keep
                // their values when the province changes.
                var data = Service.DBClientService.GetList<BsAreaRegion>("ProvId=@0", SearchProvince);
                RegionList = data;
            }).ContinueWith(newTask =>
            {
                IsBusy = false;
            });
        }
        //获取三级菜单
        private  void SetArea()
        {
            Task.Factory.StartNew(() =>
            {
                IsBusy = true;
                // Areas are looked up by SearchRegion, one level below SetRegion.
                var data = Service.DBClientService.GetList<BsArea>("RegionId=@0", SearchRegion);
                AreaList = data;
            }).ContinueWith(newTask =>
            {
                IsBusy = false;
            });
        } 
        #endregion

        #region 属性
        /// <summary>
        /// 描述：省级选择命令
        /// 日期：2021/10/26
        /// </summary>
        public ICommand ProvinceSelectionCommand { get; private set; }

        /// <summary>
        /// 描述：二级选择命令
        /// 日期：2021/10/26
        /// </summary>
        public ICommand RegionSelectionCommand { get; private set; }

        /// <summary>
        /// 描述：清空数据命令
        /// 日期：2021/10/26
        /// </summary>
        public ICommand ResetCommand { get; private set; }

        /// <summary>
        /// 描述：订单
        /// 日期：2021/10/26
        /// </summary>
        public OuOrderInfo CurrentOrderInfo
        {
            get { return _currentOrderInfo; }
            set
            {
                SetProperty(ref _currentOrderInfo, value);
            }
        }

        /// <summary>
        /// 描述：订单
        /// 日期：2021/10/26
        /// </summary>
          public ObservableCollection<OuOrderInfo> OrderInfoQry
        {
            get { return _orderInfoQry; }
            set
            {
                SetProperty(ref _orderInfoQry, value);
            }
        }

        /// <summary>
        /// 描述：二级菜单属性
        /// </summary>
        public List<BsAreaRegion> RegionList
        {
            get { return _regionList; }
            set { SetProperty(ref _regionList, value); }
        }

        /// <summary>
        /// 描述：三级菜单属性
        /// </summary>
        public List<BsArea> AreaList
        {
            get
            { return _areaList; }
            set { SetProperty(ref _areaList, value); }
        }

        /// <summary>
        /// 描述：工作状态
        /// </summary>
        public bool IsBusy
        {
            get { return _isBusy; }
            set { SetProperty(ref _isBusy, value); }
        }

        /// <summary>
        /// 描述：服务日期-开始日期
        /// </summary>
        public DateTime SearchTimeBegin
        {
            get { return _searchTimeBegin; }
            set { SetProperty(ref _searchTimeBegin, value); }
        }

        /// <summary>
        /// 描述：服务日期-结束日期
        /// </summary>
        public DateTime SearchTimeEnd
        {
            get { return _searchTimeEnd; }
            set { SetProperty(ref _searchTimeEnd, value); }
        }

        /// <summary>
        /// 描述：查询条件-姓名
        /// </summary>
        public string SearchPatName
        {
            get { return _searchPatName; }
            set { SetProperty(ref _searchPatName, value); }
        }

        /// <summary>
        /// 描述：查询条件-订单号
        /// </summary>
        public string SearchBillNo
        {
            get { return _searchBillNo; }
            set { SetProperty(ref _searchBillNo, value); }
        }

        /// <summary>
        /// 描述：查询条件-联系电话
        /// </summary>
        public string SearchMobile
        {
            get { return _searchMobile; }
            set { SetProperty(ref _searchMobile, value); }
        }

        /// <summary>
        /// 描述：查询条件-项目
        /// </summary>
        public int SearchItem
        {
            get { return _searchItem; }
            set { SetProperty(ref _searchItem, value); }
        }

        /// <summary>
        /// 描述：查询条件-经手人
        /// </summary>
        public int SearchOper
        {
            get { return _searchOper; }
            set { SetProperty(ref _searchOper, value); }
        }

        /// <summary>
        /// 描述：查询条件-省
        /// </summary>
        public int SearchProvince
        {
            get { return _searchProvince; }
            set { SetProperty(ref _searchProvince, value); }
        }

        /// <summary>
        /// 描述：查询条件-市
        /// </summary>
        public int SearchRegion
        {
            get { return _searchRegion; }
            set { SetProperty(ref _searchRegion, value); }
        }

        /// <summary>
        /// 描述：查询条件-县区
        /// </summary>
        public int SearchArea
        {
            get { return _searchArea; }
            set { SetProperty(ref _searchArea, value); }
        }

        /// <summary>
        /// 描述：查询条件-服务状态
        /// </summary>
        public int SearchOrderState
        {
            get { return _searchOrderState; }
            set { SetProperty(ref _searchOrderState, value); }
        }

        /// <summary>
        /// 描述：查询条件-住所
        /// </summary>
        public int SearchOrderLive
        {
            get { return _searchOrderLive; }
            set { SetProperty(ref _searchOrderLive, value); }
        }
        #endregion

        #region 全局变量
        /// <summary>
        /// Full result of the last LoadData. Search reads it, Delete removes a revoked order from
        /// it, and each reload replaces it.
        /// </summary>
        private List<OuOrderInfo> _allOuOrderInfo = new List<OuOrderInfo>();

        #endregion
    }
}
