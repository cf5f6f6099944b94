/*
 * Runs the 加工单 query screen. The user sets date, patient, bill number, order type, company,
 * urgency, doctor and status filters, and DoSearch runs OuClinicDiagnosis.GetStrWhereRptWorkSheet
 * in a background task. Results arrive through the WorkSheetList setter, which splits each row's
 * ToothPosition into four quadrant fields and computes TotalAmount. GetTotalGoodsAndPrice then
 * sums TotalPrice. A search also reruns whenever the "修改加工单后刷新-Send" event fires. Rows can be
 * printed, exported from the DataGrid to Excel, or double-clicked to publish the row and switch
 * the layout to FrmWorkSheet.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using AlneDor.Client.Base;
using AlneDor.Client.CommonActive;
using AlneDor.Config;
using AlneDor.Config.Service;
using AlneDor.Framework.Services;
using AlneDor.Model;
using AlneDor.Model.Custom;
using AlneDor.Model.EnumDefine;
using AlneDor.MvvmFrame.Auxiliary;
using AlneDor.Reports;

namespace AlneDor.ViewModel.Treatment
{
    public class FrmWorkSheetQueryViewModel : ViewModelBase
    {
        /// <summary>
        /// Set by a row double-click to the FrmWorkSheet element, which replaces what this area
        /// displays.
        /// </summary>
        object _layoutDisplayContent = null;
        /// <summary>
        /// 布局内容
        /// </summary>
        public object LayoutDisplayContent
        {
            get { return _layoutDisplayContent; }
            set { SetProperty(ref _layoutDisplayContent, value); }
        }

        /// <summary>
        /// 类型列表
        /// </summary>
        List<BsCmmonData> _workSheetTypeList = new List<BsCmmonData>();
        public List<BsCmmonData> WorkSheetTypeList
        {
            get { return _workSheetTypeList; }
            set { SetProperty(ref _workSheetTypeList, value); }
        }

        /// <summary>
        /// 加工单类型
        /// </summary>
        int _workSheetType = 0;       
        /// <summary>
        /// Starts at 0 and is passed as the last query argument. The list it selects from uses
        /// EnumWorkSheetStatus keys as IDs.
        /// </summary>
        public int WorkSheetTypeId
        {
            get { return _workSheetType; }
            set { SetProperty(ref _workSheetType, value); }
        }

        /// <summary>
        /// 出牙科室
        /// </summary>
        private int _doctorID = 0;
        /// <summary>
        /// Filled from UserProfiles.DoctorID on load and on reset, and passed to the query.
        /// </summary>
        public int DoctorID
        {
            get { return _doctorID; }
            set { SetProperty(ref _doctorID, value); }
        }

      
        /// <summary>
        /// 加工单查询结果列表
        /// </summary>
        private List<RptWorkSheet> _workSheetList = new List<RptWorkSheet>();
        public List<RptWorkSheet> WorkSheetList
        {
            get
            {
                return _workSheetList;
            }
            set
            {
                // The new list is stored first, then the loop below edits its rows in place. The
                // view therefore receives the same row objects whose quadrant and total fields are
                // filled afterwards.
                SetProperty(ref _workSheetList, value); 
                
                #region 分开多牙位 并记录牙位上下左右
                Regex regex = new Regex(",");
                for (int i = 0; i < _workSheetList.Count; i++)
                {
                    // Splitting on "," turns, for example, "11,21" into two entries.
                    // ParseCrossTooth must return all four keys ToothPositionLT, LB, RT and RB,
                    // because the dictionary indexer throws on a missing key.
                    List<string> toothPositionList = regex.Split(_workSheetList[i].ToothPosition).ToList();
                    Dictionary<string, string> toothDic = ToothsHelper.ParseCrossTooth(toothPositionList);
                    _workSheetList[i].LeftTopTooth = toothDic["ToothPositionLT"];
                    _workSheetList[i].LeftBottonTooth = toothDic["ToothPositionLB"];
                    _workSheetList[i].RightTopTooth = toothDic["ToothPositionRT"];
                    _workSheetList[i].RightBottonTooth = toothDic["ToothPositionRB"];
                    // Convert.ToInt32 rounds half to even. A PriceIn of 12.5 with Amount 1 gives
                    // 12, and 13.5 gives 14. TotalPrice sums the unrounded products instead.
                    _workSheetList[i].TotalAmount = Convert.ToInt32(_workSheetList[i].PriceIn * _workSheetList[i].Amount);
                }
                #endregion
            }
        }

        /// <summary>
        /// 查询订单类型（加工单： 送件开始日期）
        /// </summary>
        DateTime _searchSendTime;
        /// <summary>
        /// Holds default(DateTime) until reset or set by the view. Only its date part is compared
        /// with the end date, but the full value goes to the query.
        /// </summary>
        public DateTime SearchSendTime
        {
            get { return _searchSendTime; }
            set { SetProperty(ref _searchSendTime, value); }
        }

        /// <summary>
        /// 查询订单类型（加工单：送件结束日期）
        /// </summary>
        DateTime _searchEndSendTime;
        public DateTime SearchEndSendTime
        {
            get { return _searchEndSendTime; }
            set { SetProperty(ref _searchEndSendTime, value); }
        }
        string _searchPatID = string.Empty;
        /// <summary>
        /// 查询订单类型（加工单：病历号）
        /// </summary>
        public string SearchPatID
        {
            get { return _searchPatID; }
            set { SetProperty(ref _searchPatID, value); }
        }

        string _searchBillNo = string.Empty;
        /// <summary>
        /// 查询订单类型（加工单：加工单号）
        /// </summary>
        public string SearchBillNo
        {
            get { return _searchBillNo; }
            set { SetProperty(ref _searchBillNo, value); }
        }

        int _searchOrderType;
        /// <summary>
        /// 查询订单类型（加工单：加工单类型）
        /// </summary>
        public int SearchOrderType
        {
            get { return _searchOrderType; }
            set { SetProperty(ref _searchOrderType, value); }
        }

        int _searchBsCompany;
        /// <summary>
        /// 查询订单类型（加工单：加工厂商）
        /// </summary>
        public int SearchBsCompany
        {
            get { return _searchBsCompany; }
            set { SetProperty(ref _searchBsCompany, value); }
        }

        int _searchEmergencyType;
        /// <summary>
        /// 查询订单类型（加工单：紧急程度）
        /// </summary>
        public int SearchEmergencyType
        {
            get { return _searchEmergencyType; }
            set { SetProperty(ref _searchEmergencyType, value); }
        }

        /// <summary>
        /// Made Visible when a search starts and collapsed in DoSearch's finally, so a failed
        /// search also hides it.
        /// </summary>
        Visibility _isLoading = Visibility.Collapsed;
        /// <summary>
        /// 搜索png是否隐藏
        /// </summary>
        public Visibility IsLoading
        {
            get { return _isLoading; }
            set { SetProperty(ref _isLoading, value); }
        }

        /// <summary>
        /// 总价
        /// </summary>
        private double _totalPrice;
        public double TotalPrice 
        {
            get { return _totalPrice; }
            set { SetProperty(ref _totalPrice, value); }
        }

         public FrmWorkSheetQueryViewModel()
        {
            SubscribeInit();
        }

        /// <summary>
        /// 加工单查询界面，双击选中一个加工单信息，返回给送技加工界面
        /// </summary>
        public ICommand SelectWorkSheetMouseDoubleClickCommand { get; set; }

        /// <summary>
        /// 控件加载时触发
        /// </summary>
        public ICommand UserControlLoadedCommand { get; private set; }

        /// <summary>
        /// 重置
        /// </summary>
        public ICommand ResetCommand { get; private set; }
        protected override void InitCommand()
        {
            base.InitCommand();
            UserControlLoadedCommand = new ViewModelCommand(UserControlLoadedExecute);
            PrintCommand = new ViewModelCommand(parameter => PrintExecute(parameter));
            SearchCommand = new ViewModelCommand(parameter => SearchExecute(parameter));
            SelectWorkSheetMouseDoubleClickCommand = new ViewModelCommand(parameter =>SelectWorkSheetMouseDoubleClickExecute(parameter));
            ResetCommand = new ViewModelCommand(parameter => ResetExecute(parameter));
            ExportCommand = new ViewModelCommand(parameter => ExportExecute(parameter));
        }

        private void SubscribeInit()
        {
            // The payload is ignored. The search reruns with whatever filters are currently set,
            // including the date check.
            EventAggregatorInstance.Subscribe<object>(this, "修改加工单后刷新-Send", (obj) =>
            {
                DoSearch();
            });
        }

        /// <summary>
        /// 控件Loading时执行函数
        /// </summary>
        /// <param name="parameter"></param>
        private void UserControlLoadedExecute(object parameter)
        {
            // Any failure while building the status list is shown as a message instead of being
            // thrown to the view.
            try
            {
                DoctorID = UserProfiles.DoctorID;
                // Each enum member becomes one BsCmmonData, with its key as ID and its text as
                // Name.
                List<KeyValuePair<int, string>> workSheetStatusList = EumConvertor.ConvertToKeyValueList(typeof(EnumWorkSheetStatus).FullName);
                // The status list is rebuilt from the enum on each load, so repeated
                // loads do not add duplicates.
                var typeList = new List<BsCmmonData>();
                foreach (var workSheetStatus in workSheetStatusList)
                {
                    BsCmmonData item = new BsCmmonData { ID = workSheetStatus.Key, Name = workSheetStatus.Value };
                    typeList.Add(item);
                }
                WorkSheetTypeList = typeList;
            }
            catch (Exception ex)
            {
                FrmMessageRemind.Show(ex.Message);
            }
        }

        private void PrintExecute(object parameter)
        {
            // Printing needs at least one result row, and a null list is treated as empty.
            if (WorkSheetList == null || !WorkSheetList.Any())
            {
                FrmMessageRemind.Show("列表为空！");
                return;
            }
            var parameters = new List<Microsoft.Reporting.WinForms.ReportParameter>();
            parameters.Add(new Microsoft.Reporting.WinForms.ReportParameter("ClinicName", UserProfiles.LocationName));
            // The WorkSheetQuery report gets the current rows as its data and the clinic name as
            // its only parameter.
            ReportHelper.PrintPreview("WorkSheetQuery", WorkSheetList, parameters);
        }

        private void SearchExecute(object parameter)
        {
            //搜索
            // DoSearch fetches the data on a thread-pool thread so the UI stays responsive. Its property
            // updates and message boxes happen on the UI thread.
            DoSearch();
        }

        /// <summary>
        /// 执行搜索
        /// </summary>
        private void DoSearch()
        {
            // CheckDateTime compares whole days. A start on day 5 with an end on day 4 is refused,
            // while the same day with a later start time passes.
            if (CheckDateTime(SearchSendTime, SearchEndSendTime))
            {
                FrmMessageRemind.Show("开始时间不能大于结束时间！");
                return;
            }


            IsLoading = Visibility.Visible;
            // The lambda reads the filter properties when the task runs, not when the command
            // fires.
            Task.Factory.StartNew(() => OuClinicDiagnosis.GetStrWhereRptWorkSheet(SearchSendTime, SearchEndSendTime, SearchPatID, SearchBillNo, SearchOrderType, SearchEmergencyType, SearchBsCompany, DoctorID, WorkSheetTypeId))
                .ContinueWith(t => Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    try
                    {
                        WorkSheetList = t.Result;
                        GetTotalGoodsAndPrice();
                    }
                    catch (Exception ex)
                    {
                        FrmMessageRemind.Show(ex.GetBaseException().Message);
                    }
                    finally
                    {
                        IsLoading = Visibility.Collapsed;
                    }
                })));
        }
        
 
        #region 辅助函数
        /// <summary>
        /// 检查日期
        /// </summary>
        /// <param name="BeginTime">起始日期</param>
        /// <param name="EndTime">结束日期</param>
        /// <returns>起始日期大于结束日期返回true,反之为false</returns>
        public bool CheckDateTime(DateTime BeginTime, DateTime EndTime) 
        {
            // Only the Date parts are compared, so times of day never make the range invalid.
            if (BeginTime.Date > EndTime.Date)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 计算总价
        /// </summary>
        public void GetTotalGoodsAndPrice() 
        {
            // Sums PriceIn × Amount. For example, rows priced 100 with amount 2
            // and 50 with amount 1 give 250. An empty list gives 0.
            double total =0;
            for (int i = 0; i < WorkSheetList.Count; i++)
			{
			    var tempItem = WorkSheetList[i];
                // Uses the raw double products, so the sum can differ from adding up the rounded
                // TotalAmount values.
                total = total + tempItem.PriceIn * tempItem.Amount;
			}
            TotalPrice = total;
        }
        #endregion

        /// <summary>
        /// 重置
        /// </summary>
        /// <param name="parameter">Dep参数</param>
        private void ResetExecute(object parameter)
        {
            // Both dates become the current moment, giving a one-day range. WorkSheetTypeId and
            // the current results are left unchanged.
            SearchBillNo = string.Empty;
            SearchBsCompany = 0;
            SearchEmergencyType = 0;
            SearchOrderType = 0;
            SearchPatID = string.Empty;
            SearchSendTime = DateTime.Now;
            SearchEndSendTime = DateTime.Now;
            DoctorID = UserProfiles.DoctorID;
        }

        /// <summary>
        /// 导出报表
        /// </summary>
        /// <param name="parameter">Dep参数</param>
        private void ExportExecute(object parameter)
        {
            // Only a DataGrid is accepted. The export reads the grid's Items, not WorkSheetList.
            if (parameter == null || !(parameter is DataGrid))
            {
                return;
            }
            var dataGrid = parameter as DataGrid;
            if (dataGrid.Items.Count == 0)
            {
                FrmMessageRemind.Show("列表中无数据！");
                return;
            }
            ExcelHelper excelHelp = new ExcelHelper();
            // The file name is "加工单查询" followed by today's date in yyyyMMdd form.
            string strFileName = string.Format("加工单查询{0}", DateTime.Now.ToString("yyyyMMdd"));
            excelHelp.ExportToExcel(strFileName, dataGrid);
        }

        /// <summary>
        /// 双击一个一行返回给送技加工界面
        /// </summary>
        /// <param name="parameter">Dep参数</param>
        private void SelectWorkSheetMouseDoubleClickExecute(object parameter)
        {
            if (parameter == null || !(parameter is RptWorkSheet))
            {
                return;
            }
            var rptWorkSheet = parameter as RptWorkSheet;
            // The row is published on "FrmWorkSheet-BillNo" first, then this view's layout content
            // is replaced by the FrmWorkSheet element.
            EventAggregatorInstance.Publish(rptWorkSheet, "FrmWorkSheet-BillNo");
            LayoutDisplayContent = RoleModuleTreeHelper.SelectFrameworkElement("FrmWorkSheet", true);
        }
    }

}
