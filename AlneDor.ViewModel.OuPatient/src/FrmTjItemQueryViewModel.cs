/*
 * A view model for querying exam item records by date range, group code and item code, with an
 * Excel export. On load it fetches BsTjItem rows on a background task and splits them into a group
 * list and a detail list on the UI thread. Double-clicking a group sets the group code and narrows
 * the detail list; double-clicking a detail item sets the item code. Search checks the dates,
 * calls SystemMaintenance.GetTjItemQuery and hides rows flagged IsHideIllness unless
 * Global.CanSeeIllness is set. It sorts the rows newest first and shows the rows that match the
 * current mode. Selecting a result row fills lstDetailItems with the non-group rows that share its
 * mzRegID.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AlneDor.MvvmFrame.Auxiliary;
using System.Windows.Input;
using AlneDor.Model;
using System.Collections.ObjectModel;
using AlneDor.Client.Base.BaseControl;
using System.Data;
using AlneDor.Config.Service;
using System.Threading.Tasks;
using AlneDor.Config;
using AlneDor.Model.Custom;
using System.Windows;
using AlneDor.Client.Base;
using System.Linq.Expressions;

namespace AlneDor.ViewModel.OuPatient
{
    /// <summary>
    /// 体检项目查询
    /// </summary>
    public class FrmTjItemQueryViewModel : ViewModelBase
    {
        private Action queryLoader;

        public FrmTjItemQueryViewModel()
        {
            Init();
        }

        /// <summary>
        /// 初始化
        /// </summary>
        private void Init()
        {
            UserControlLoadedCommand = new ViewModelCommand(UserControlLoadedExecute);
            // Search and Reset ignore the command parameter; the double-click and export commands
            // take it as the control or grid they act on.
            SearchCommand = new ViewModelCommand(parameter => SearchExecute());
            ResetCommand = new ViewModelCommand(parameter => ResetExecute());
            DataGridDoubleClickCommand = new ViewModelCommand(DataGridDoubleClickExecute);
            DataGridDoubleClickCommand1 = new ViewModelCommand(DataGridDoubleClickExecute1);
             ExportCommand = new ViewModelCommand(ExportExecute1);
            queryLoader = LoadTjItemQuery;
        }

        /// <summary>
        /// 界面加载方法
        /// </summary>
        /// <param name="obj">参数</param>
        private void UserControlLoadedExecute(object obj)
        {
            // Runs on the UI thread before the task starts, so the CheckBeginInvokeOnUI call later
            // on has a dispatcher to post to.
            DispatcherHelper.Initialize();

            Task.Factory.StartNew(() =>
            {
                try
                {
                    // Both times get the current time of day, not midnight; LoadTjItemQuery
                    // compares only the Date parts, so equal dates pass its check.
                    SearchEndTime = DateTime.Now;
                    SearchStartTime = DateTime.Now;
                    SearchTjGroupCode = string.Empty;
                    SearchTjItemCode = string.Empty;
                    List<BsTjItem> tempList =new List<BsTjItem>();
                   tempList= DBClientService.GetList<BsTjItem>("IsActive");
                    // The collections are built inside the UI callback, so the bound lists are
                    // replaced on the dispatcher thread rather than on the task thread.
                    DispatcherHelper.CheckBeginInvokeOnUI(tempBsItem =>
                    {
                        // _allBsTjItem is set only here; ResetExecute rebuilds the detail list
                        // from it, so Reset depends on this load having finished.
                        _allBsTjItem = tempList;
                        // Rows with IsGroup go to the group list and the rest go to the detail
                        // list, each sorted ascending by OrderBy; for example, groups with OrderBy
                        // 3 and 1 appear as 1 then 3.
                        LstWaitBsTjGroup = new ObservableCollection<BsTjItem>(tempList.Where(t => t.IsGroup).OrderBy(t => t.OrderBy));
                        LstDetailBsTjItem = new ObservableCollection<BsTjItem>(tempList.Where(t => !t.IsGroup).OrderBy(t => t.OrderBy));
                    }, tempList);

                }
                catch (Exception ex)
                {
                    // An exception from the fetch or the property sets is shown to the user from
                    // the background task, and the lists keep their previous contents.
                    AlneDor.Client.Base.BaseForm.FrmShowError.Show(ex);
                }

            });
        }

        #region 属性绑定数据列表及方法

        #region ICommand


        /// <summary>
        /// Excel导出
        /// </summary>
        public ICommand ExportCommand { get; private set; }

        /// <summary>
        /// 界面加载事件
        /// </summary>
        public ICommand UserControlLoadedCommand { get; private set; }

        /// <summary>
        /// 界面关闭之前事件
        /// </summary>
        public ICommand ControlUnLoadedCommand { get; private set; }

        /// <summary>
        /// 查询
        /// </summary>
        public ICommand SearchCommand { get; private set; }

        /// <summary>
        /// 重置
        /// </summary>
        public ICommand ResetCommand { get; private set; }

        /// <summary>
        /// 双击DataGrid
        /// </summary>
        public ICommand DataGridDoubleClickCommand { get; private set; }

        /// <summary>
        /// 双击DataGrid
        /// </summary>
        public ICommand DataGridDoubleClickCommand1 { get; private set; }

        #endregion ICommand

        #region Execute


        /// <summary>
        /// 查询
        /// </summary>
        private void SearchExecute()
        {
            LoadTjItemQuery();
        }

        /// <summary>
        /// 重置
        /// </summary>
        private void ResetExecute()
        {
            // Restores today's date at midnight and clears both codes, so the next search runs in
            // group mode. It also undoes any narrowing of the detail list made by a group
            // double-click, but it leaves the result grid as it is.
            SearchStartTime = DateTime.Now.Date;
            SearchEndTime = DateTime.Now.Date;
            SearchTjItemCode = "";
            SearchTjGroupCode = "";
            LstDetailBsTjItem = new ObservableCollection<BsTjItem>(_allBsTjItem.Where(t => !t.IsGroup).OrderBy(t => t.OrderBy));
        }

        /// <summary>
        /// 双击DataGrid
        /// </summary>
        /// <param name="parameter">双击的DataRow/DataGridRow</param>
        private void DataGridDoubleClickExecute(object parameter)
        {
            // Acts only when the parameter is a SearchBsTjItemControl with a selected item; any
            // other parameter is ignored.
            if (parameter != null && parameter is SearchBsTjItemControl)
            {

                SearchBsTjItemControl view = parameter as SearchBsTjItemControl;
                BsTjItem bsTjItem = view.SelectBsItemInfo;
                if (bsTjItem != null)
                {
                    SearchTjGroupCode = bsTjItem.Code;
                    // Fetches the members of the chosen group and keeps only the active ones at
                    // the user's location. It clears the item code so that the next search returns
                    // group rows.
                    List<BsTjItem> list = SystemMaintenance.GetBsTjGroupByCode(bsTjItem.Code).FindAll((t) => t.IsActive && t.LocationId == UserProfiles.LocationID);
                    LstDetailBsTjItem = new ObservableCollection<BsTjItem>(list);
                    SearchTjItemCode = "";
                }
            }

        }
        /// <summary>
        /// 双击DataGrid
        /// </summary>
        /// <param name="parameter">双击的DataRow/DataGridRow</param>
        private void DataGridDoubleClickExecute1(object parameter)
        {
            if (parameter != null && parameter is SearchBsTjItemControl)
            {

                SearchBsTjItemControl view = parameter as SearchBsTjItemControl;
                BsTjItem bsTjItem = view.SelectBsItemInfo;
                if (bsTjItem != null)
                {
                    // A non-empty item code switches LoadTjItemQuery to item mode, where isgroup
                    // is false and the grid shows non-group rows.
                    SearchTjItemCode = bsTjItem.Code;
                }
            }

        }
        /// <summary>
        /// EXCEL导出
        /// </summary>
        /// <param name="parameter"></param>
        private void ExportExecute1(object parameter)
        {
            var grid = parameter as System.Windows.Controls.DataGrid;
            ExcelHelper excelHelper = new ExcelHelper();
            // The file name is the fixed title followed by today's date in yyyyMMdd form, an
            // eight-digit stamp.
            string name = "检验项目查询" + string.Format("{0:yyyyMMdd}", DateTime.Now);
            excelHelper.ExportToExcel(name, grid);
        }

        /// <summary>
        /// 根据查询项目查询
        /// </summary>
        private void LoadTjItemQuery()
        {
            // Only the calendar days are compared; an end date on the same day as the start date
            // passes.
            if (SearchEndTime.Date < SearchStartTime.Date)
            {
                FrmMessageRemind.Show("结束时间不能小于开始时间！", "系统提醒");
                return;
            }
            // An empty item code means group mode. For example, with SearchTjItemCode "" the grid
            // gets IsGroup rows, and with a code set it gets non-group rows only.
            bool isgroup = false;
            if (SearchTjItemCode == "")
            {
                isgroup = true;
            }
            if (Global.CanSeeIllness)
            {
                alluspTjItemRecordResult = SystemMaintenance.GetTjItemQuery(SearchStartTime, SearchEndTime, SearchTjGroupCode, SearchTjItemCode, isgroup, UserProfiles.LocationID);
            }
            else
            {
                // Without the CanSeeIllness permission, rows flagged IsHideIllness are dropped
                // before they reach either the grid or the detail lookup.
                alluspTjItemRecordResult = SystemMaintenance.GetTjItemQuery(SearchStartTime, SearchEndTime, SearchTjGroupCode, SearchTjItemCode, isgroup, UserProfiles.LocationID).Where(t => !t.IsHideIllness).ToList();
            }
            // The full sorted set is kept in the field so that later selections can pull their
            // detail rows from it, and those rows also come out newest first.
            alluspTjItemRecordResult = alluspTjItemRecordResult.OrderByDescending(t => t.OperTime).ToList();
            LstDataGridBsTjItem = alluspTjItemRecordResult.Where(t => t.IsGroup == isgroup).ToList();
        }

        #endregion Execute


        #region 查询结果
        /// <summary>
        /// Holds both group and non-group rows from the last search; the grid shows only one kind
        /// at a time.
        /// </summary>
        private List<AlneDor.Model.Custom.uspTjItemRecordResult> alluspTjItemRecordResult = new List<uspTjItemRecordResult>();

        private ObservableCollection<BsTjItem> _lstWaitBsTjGroup = new ObservableCollection<BsTjItem>();

        public ObservableCollection<BsTjItem> LstWaitBsTjGroup
        {
            get { return _lstWaitBsTjGroup; }
            set { SetProperty(ref _lstWaitBsTjGroup, value); }
        }

        private ObservableCollection<BsTjItem> _lstDetailBsTjItem = new ObservableCollection<BsTjItem>();

        public ObservableCollection<BsTjItem> LstDetailBsTjItem
        {
            get { return _lstDetailBsTjItem; }
            set { SetProperty(ref _lstDetailBsTjItem, value); }
        }

        /// <summary>
        /// A plain List, so the grid updates only when the whole list is replaced through the
        /// setter, as LoadTjItemQuery does.
        /// </summary>
        private List<AlneDor.Model.Custom.uspTjItemRecordResult> _lstDataGridBsTjItem = new List<uspTjItemRecordResult>();

        public List<AlneDor.Model.Custom.uspTjItemRecordResult> LstDataGridBsTjItem
        {
            get { return _lstDataGridBsTjItem; }
            set { SetProperty(ref _lstDataGridBsTjItem, value); }
        }

        private AlneDor.Model.Custom.uspTjItemRecordResult _selceteddBsTjItem;

        /// <summary>
        /// Selected result row; its setter rebuilds lstDetailItems from alluspTjItemRecordResult.
        /// </summary>
        public AlneDor.Model.Custom.uspTjItemRecordResult selceteddBsTjItem
        {
            get { return _selceteddBsTjItem; }
            set
            {
                SetProperty(ref _selceteddBsTjItem, value);
                // Clears the current detail collection before checking anything. Selecting null,
                // or selecting in item mode, therefore leaves the detail list empty.
                lstDetailItems.Clear();
                if (_selceteddBsTjItem != null && SearchTjItemCode == "")
                {
                    // The detail list gets the non-group rows from the last search that share the
                    // selected row's mzRegID, so one group record lists its items.
                    lstDetailItems = new ObservableCollection<uspTjItemRecordResult>(alluspTjItemRecordResult.Where(t => !t.IsGroup && t.mzRegID == _selceteddBsTjItem.mzRegID));
                }
            }
        }

        private ObservableCollection<AlneDor.Model.Custom.uspTjItemRecordResult> _lstDetailItems = new ObservableCollection<uspTjItemRecordResult>();

        public ObservableCollection<AlneDor.Model.Custom.uspTjItemRecordResult> lstDetailItems
        {
            get { return _lstDetailItems; }
            set { SetProperty(ref _lstDetailItems, value); }
        }

        #endregion 查询结果

        #region 输入绑定
        private DateTime _searchStartTime;

        public DateTime SearchStartTime
        {
            get { return _searchStartTime; }
            set { SetProperty(ref _searchStartTime, value); }
        }

        private DateTime _searchEndTime;

        public DateTime SearchEndTime
        {
            get { return _searchEndTime; }
            set { SetProperty(ref _searchEndTime, value); }
        }

        /// <summary>
        /// Starts as an empty string; the double-click handlers and the reset set the group code.
        /// </summary>
        private string _searchTjGroupCode = String.Empty;

        public string SearchTjGroupCode
        {
            get { return _searchTjGroupCode; }
            set { SetProperty(ref _searchTjGroupCode, value); }
        }

        /// <summary>
        /// Starts empty, so a search before any item is chosen runs in group mode.
        /// </summary>
        private string _searchTjItemCode = String.Empty;

        public string SearchTjItemCode
        {
            get { return _searchTjItemCode; }
            set { SetProperty(ref _searchTjItemCode, value); }
        }

        /// <summary>
        /// Unfiltered list from the load, used by ResetExecute to rebuild the detail list.
        /// </summary>
        private List<BsTjItem> _allBsTjItem;
        #endregion 输入绑定
        #endregion 属性绑定数据列表及方法
    }
}
