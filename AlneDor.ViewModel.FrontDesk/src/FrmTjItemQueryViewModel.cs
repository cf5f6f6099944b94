/*
 * View model for a query screen over recorded items. When the view loads, it fetches the active
 * item definitions on a worker thread and splits them into group and non-group lists on the UI
 * thread. A search checks the date range and calls SystemMaintenance.GetTjItemQuery, dropping
 * IsHideIllness rows unless Global.CanSeeIllness is set. It keeps the whole sorted result in
 * _allTjItemRecordResultList and shows only the rows at the chosen level and charge state.
 * Selecting a grid row fills DetailItemsObservableCollection from that cached result, while the
 * double-click commands set the group and item codes that drive the next search.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using AlneDor.Client.Base;
using AlneDor.Client.Base.BaseControl;
using AlneDor.Client.Base.BaseForm;
using AlneDor.Config;
using AlneDor.Config.Service;
using AlneDor.Framework.Services;
using AlneDor.Model;
using AlneDor.Model.Custom;
using AlneDor.Model.EnumDefine;
using AlneDor.MvvmFrame.Auxiliary;


namespace AlneDor.ViewModel.FrontDesk
{
    public class FrmTjItemQueryViewModel : ViewModelBase
    {
        #region 字段
        /// <summary>
        /// Holds the Value text of each EnumYesAndNo entry, added in InitControl, and is exposed as
        /// IsChageList for the charge filter choices.
        /// </summary>
        private List<string> _isChargeList=new List<string>();

        /// <summary>
        /// SearchExecute compares this with the literal texts "是" and "否"; any other value,
        /// including null, applies no charge filter.
        /// </summary>
        private string _searchIsCharge;

        private ObservableCollection<BsTjItem> _waitBsTjGroupList = new ObservableCollection<BsTjItem>();

        private ObservableCollection<BsTjItem> _detailBsTjItemList = new ObservableCollection<BsTjItem>();

        /// <summary>
        /// Grid rows, always a filtered subset of _allTjItemRecordResultList built by
        /// SearchExecute.
        /// </summary>
        private List<uspTjItemRecordResult> _dataGridBsTjItemList = new List<uspTjItemRecordResult>();

        private uspTjItemRecordResult _selceteddBsTjItem;

        private ObservableCollection<uspTjItemRecordResult> _detailItemsObservableCollection = new ObservableCollection<uspTjItemRecordResult>();

        private DateTime _searchStartTime;
        private DateTime _searchEndTime;

        private string _searchTjGroupCode=string.Empty;

        private string _searchTjItemCode = string.Empty;

        private List<BsTjItem> _allBsTjItemList;

        /// <summary>
        /// Full result of the last search, newest first and including both group and item rows; the
        /// selceteddBsTjItem setter reads it to find a row's item records.
        /// </summary>
        private List<uspTjItemRecordResult> _allTjItemRecordResultList = new List<uspTjItemRecordResult>();
        #endregion

        public FrmTjItemQueryViewModel()
        {
            // Commands are created first, then the charge choices are filled.
            Init();
            InitControl();
        }

        private void Init()
        {
            UserControlLoadedCommand = new ViewModelCommand(parameter =>
            {
                UserControlLoadedExecute(parameter);
            });

            SearchCommand = new ViewModelCommand(parameter =>
            {
                SearchExecute();
            });

            ResetCommand = new ViewModelCommand(parameter =>
            {
                ResetExecute();
            });

            TjGroupItemDoubleClickCommand = new ViewModelCommand(parameter =>
            {
                DataGridDoubleClickExecute(parameter);
            });

            TjItemDoubleClickCommand = new ViewModelCommand(parameter =>
            {
                DataGridDoubleClickExecute1(parameter);
            });

            ExportCommand = new ViewModelCommand(parameter =>
            {
                ExportExecute1(parameter);
            });
        }

        protected override void InitControl()
        {
            var isChange_= EumConvertor.ConvertToKeyValueList(typeof(EnumYesAndNo).FullName);
            isChange_.ForEach(t => {
                IsChageList.Add(t.Value);
            });

            // Assigning through the property setter hands SetProperty a new list reference instead
            // of the one filled in place above.
            IsChageList = IsChageList.DeepClone<List<string>>();
        }

        #region 命令

        public ICommand ExportCommand { get; private set; }

        public ICommand UserControlLoadedCommand { get; private set; }

        public ICommand SearchCommand { get; private set; }

        public ICommand ResetCommand { get; private set; }

        public ICommand TjGroupItemDoubleClickCommand { get; private set; }

        public ICommand TjItemDoubleClickCommand { get; private set; }
        #endregion


        #region 命令执行
        private void UserControlLoadedExecute(object obj)
        {
            // Called on the thread that raises the loaded command, before the worker task later
            // calls CheckBeginInvokeOnUI.
            DispatcherHelper.Initialize();

            Task.Factory.StartNew(() =>
            {
                try
                {
                    // Both bounds get the current time including time of day, unlike ResetExecute,
                    // which uses midnight.
                    SearchEndTime = DateTime.Now;
                    SearchStartTime = DateTime.Now;
                    SearchTjGroupCode = string.Empty;
                    SearchTjItemCode = string.Empty;

                    _allBsTjItemList = DBClientService.GetList<BsTjItem>("IsActive");

                    // The fetched list is passed in as the callback argument. For example, C
                    // (group, OrderBy 1), A (group, OrderBy 2) and B (item, OrderBy 1) give a
                    // group list of C, A and a detail list of B.
                    DispatcherHelper.CheckBeginInvokeOnUI<List<BsTjItem>>((bsTjItemList) =>
                    {

                        WaitBsTjGroupList = new ObservableCollection<BsTjItem>(bsTjItemList.Where(t => t.IsGroup).OrderBy(t => t.OrderBy));

                        DetailBsTjItemList = new ObservableCollection<BsTjItem>(bsTjItemList.Where(t => !t.IsGroup).OrderBy(t => t.OrderBy));
                    }, _allBsTjItemList);

                }
                catch (Exception e)
                {
                    // Errors from the fetch inside the task are caught here and shown instead of
                    // leaving the task unobserved.
                    FrmShowError.Show(e);
                }
            });

        }

        /// <summary>
        /// 查询
        /// </summary>
        private void SearchExecute()
        {
            // Only calendar dates are compared, so on the same day a start of 15:00 with an end of
            // 09:00 passes the check.
            if (SearchEndTime.Date < SearchStartTime.Date)
            {
                FrmMessageRemind.Show("结束时间不能小于开始时间！","系统提醒");
                return;
            }

            // With no item code, the search works at group level; with an item code, it returns
            // item-level rows.
            var isGroup = false;

            if (string.IsNullOrWhiteSpace(SearchTjItemCode))
            {
                isGroup = true;
            }

            #region 查看体检隐私项目的判断
            // Users without illness visibility lose every record flagged IsHideIllness before any
            // other filtering.
            if (Global.CanSeeIllness)
            {
                _allTjItemRecordResultList = SystemMaintenance.GetTjItemQuery(SearchStartTime, SearchEndTime, SearchTjGroupCode, SearchTjItemCode, isGroup);
            }
            else
            {
                _allTjItemRecordResultList = SystemMaintenance.GetTjItemQuery(SearchStartTime, SearchEndTime, SearchTjGroupCode, SearchTjItemCode, isGroup).Where(t => !t.IsHideIllness).ToList();
            }
            #endregion
            // Newest OperTime comes first, and both the grid and the detail collection keep this
            // order.
            _allTjItemRecordResultList = _allTjItemRecordResultList.OrderByDescending(t => t.OperTime).ToList();

            // Only rows at the searched level are shown, but the unfiltered list is kept so item
            // rows can be looked up per registration.
            DataGridBsTjItemList = _allTjItemRecordResultList.Where(t => t.IsGroup == isGroup).ToList();

            // The charge filter runs after the level filter, and FindAll builds a new list, so the
            // setter receives a new reference.
            if (SearchIsCharge == "是")
            {
                DataGridBsTjItemList = DataGridBsTjItemList.FindAll(t => t.IsCharge);
            }
            else if (SearchIsCharge == "否")
            {
                DataGridBsTjItemList = DataGridBsTjItemList.FindAll(t => !t.IsCharge);
            }
        }

        /// <summary>
        /// 清空查询条件
        /// </summary>
        private void ResetExecute()
        {
            // Dates go to today at midnight and both codes are cleared, while SearchIsCharge and
            // the current results are left unchanged.
            SearchStartTime = DateTime.Now.Date;
            SearchEndTime = DateTime.Now.Date;
            SearchTjItemCode = string.Empty;
            SearchTjGroupCode = string.Empty;
        }

        /// <summary>
        /// 选择分组项目，并清除子项项目选择
        /// </summary>
        /// <param name="parameter"></param>
        private void DataGridDoubleClickExecute(object parameter)
        {
            // The is test already fails for null, so any parameter that is not a
            // SearchBsTjItemControl is ignored.
            if (parameter==null|| !(parameter is SearchBsTjItemControl))
            {
                return;
            }

            var bsItemControl = parameter as SearchBsTjItemControl;
            if (bsItemControl.SelectBsItemInfo!=null)
            {
                // Choosing a group sets the group code and reloads the detail choices with that
                // group's items from GetBsTjGroupByCode. It also clears the item code, so the next
                // search runs at group level.
                SearchTjGroupCode = bsItemControl.SelectBsItemInfo.Code;

                List<BsTjItem> tjItemList = SystemMaintenance.GetBsTjGroupByCode(bsItemControl.SelectBsItemInfo.Code);
                DetailBsTjItemList = new ObservableCollection<BsTjItem>(tjItemList);
                SearchTjItemCode = string.Empty;
            }

            
        }

        /// <summary>
        /// 选择子项项目
        /// </summary>
        /// <param name="parameter"></param>
        private void DataGridDoubleClickExecute1(object parameter)
        {
            if (parameter == null || !(parameter is SearchBsTjItemControl))
            {
                return;
            }

            var bsItemControl = parameter as SearchBsTjItemControl;
            if (bsItemControl.SelectBsItemInfo!=null)
            {
                // Only the item code changes, and the group code stays. The next search then
                // passes both codes with isGroup false.
                SearchTjItemCode= bsItemControl.SelectBsItemInfo.Code;
            }

            
        }

        private void ExportExecute1(object parameter)
        {
            var myDataGrid = parameter as System.Windows.Controls.DataGrid;
            ExcelHelper excelHelper = new ExcelHelper();
            // The file name is fixed text followed by today's date as eight yyyyMMdd digits.
            string excelname = "检验项目查询" + string.Format("{0:yyyyMMdd}", DateTime.Now);
            // The parameter is cast with as, so anything other than a DataGrid reaches
            // ExportToExcel as null.
            excelHelper.ExportToExcel(excelname, myDataGrid);
        }
        #endregion

        #region 属性
        /// <summary>
        /// 是否收费
        /// </summary>
        public List<string> IsChageList
        {
            get
            {
                return _isChargeList;
            }
            set
            {
                SetProperty(ref _isChargeList, value);
            }
        }

        public string SearchIsCharge
        {
            get
            {
                return _searchIsCharge;
            }
            set
            {
                SetProperty(ref _searchIsCharge, value);
            }
        }

        /// <summary>
        /// 体检分组项目列表
        /// </summary>
        public ObservableCollection<BsTjItem> WaitBsTjGroupList
        {
            get
            {
                return _waitBsTjGroupList;
            }
            set
            {
                SetProperty(ref _waitBsTjGroupList, value);
            }
        }


        /// <summary>
        /// 细则查询
        /// </summary>
        public ObservableCollection<BsTjItem> DetailBsTjItemList
        {
            get
            {
                return _detailBsTjItemList;
            }
            set
            {
                SetProperty(ref _detailBsTjItemList, value);
            }
        }

        /// <summary>
        /// 体检细则列表
        /// </summary>
        public List<uspTjItemRecordResult> DataGridBsTjItemList
        {
            get
            {
                return _dataGridBsTjItemList;
            }
            set
            {
                SetProperty(ref _dataGridBsTjItemList, value);
            }
        }

        /// <summary>
        /// 选中的检验项目查询结果
        /// </summary>
        public uspTjItemRecordResult selceteddBsTjItem
        {
            get
            {
                return _selceteddBsTjItem;
            }
            set
            {
                // The old detail rows are cleared on every selection change. They are then rebuilt
                // only when a row is selected and the item code is blank.
                SetProperty(ref _selceteddBsTjItem, value);

                //清空
                DetailItemsObservableCollection.Clear();
                // This reads SearchTjItemCode as it is when the selection changes, not as it was
                // when the search ran.
                if (_selceteddBsTjItem!=null&& string.IsNullOrWhiteSpace(SearchTjItemCode))
                {
                    // Item rows sharing the selected row's mzRegID are taken from the full cached
                    // result. For example, a group row with mzRegID 7 lists every non-group record
                    // with mzRegID 7, in newest-first order.
                    DetailItemsObservableCollection = new ObservableCollection<uspTjItemRecordResult>(_allTjItemRecordResultList.Where(t=>!t.IsGroup&&t.mzRegID== _selceteddBsTjItem.mzRegID));
                }
            }
        }

        /// <summary>
        /// 勾选的分组项目对于的子项
        /// </summary>
        public ObservableCollection<uspTjItemRecordResult> DetailItemsObservableCollection
        {
            get
            {
                return _detailItemsObservableCollection;
            }
            set
            {
                SetProperty(ref _detailItemsObservableCollection, value);
            }
        }

        /// <summary>
        /// 页面开始时间
        /// </summary>
        public DateTime SearchStartTime
        {
            get { return _searchStartTime; }
            set
            {
                SetProperty(ref _searchStartTime, value);
            }
        }

        /// <summary>
        /// 页面结束时间
        /// </summary>
        public DateTime SearchEndTime
        {
            get { return _searchEndTime; }
            set
            {
                SetProperty(ref _searchEndTime, value);
            }
        }


        /// <summary>
        /// 检验分组代码
        /// </summary>
        public string SearchTjGroupCode
        {
            get
            {
                return _searchTjGroupCode;
            }
            set
            {
                SetProperty(ref _searchTjGroupCode, value);
            }
        }

        /// <summary>
        /// 检验项目代码
        /// </summary>
        public string SearchTjItemCode
        {
            get
            {
                return _searchTjItemCode;
            }
            set
            {
                SetProperty(ref _searchTjItemCode, value);
            }
        }
        #endregion 属性
    }
}
