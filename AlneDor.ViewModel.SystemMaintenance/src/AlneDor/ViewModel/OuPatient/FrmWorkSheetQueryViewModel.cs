/*
 * Queries RptWorkSheet rows for a date range and optional patient, bill, order-type,
 * emergency-type, company, doctor and status filters, shows them with a price total, and can
 * print, export or open one row. Loading the control fills the status choice list and DoctorID.
 * Search runs DoSearch off the UI thread, which checks the dates, calls OuClinicDiagnosis and
 * assigns WorkSheetList. That setter fills each row's four tooth-quadrant fields and TotalAmount,
 * and GetTotalGoodsAndPrice then sums TotalPrice. A subscribed message reruns the same search, and
 * double-clicking a row publishes it and puts the FrmWorkSheet element into LayoutDisplayContent.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Microsoft.Reporting.WinForms;
using AlneDor.Client.Base;
using AlneDor.Config;
using AlneDor.Config.Service;
using AlneDor.IServices;
using AlneDor.Model.Custom;
using AlneDor.Model.EnumDefine;
using AlneDor.MvvmFrame.Auxiliary;
using AlneDor.Reports;
using AlneDor.Toolkit;
using AlneDor.Toolkit.Extension;
using AlneDor.Utilities;
using AlneDor.ViewModel;
using AlneDor.ViewModel.OuPatient;

namespace AlneDor.ViewModel.OuPatient
{
    public class FrmWorkSheetQueryViewModel : ViewModelBase
    {
        public FrmWorkSheetQueryViewModel()
        {
            // Registers the refresh subscription as soon as the view model exists, before any
            // command has run.
            this.SubscribeInit();
        }

        /// <summary>
        /// Holds the framework element chosen after a row double-click; within this class only
        /// SelectWorkSheetMouseDoubleClick sets it.
        /// </summary>
        private object _layoutDisplayContent = null;
        private List<BsCmmonData> _workSheetTypeList = new List<BsCmmonData>();
        /// <summary>
        /// Backs WorkSheetTypeId, the status ID sent as the last argument of the query.
        /// </summary>
        private int _workSheetType = 0;
        private int _doctorID = 0;
        private List<RptWorkSheet> _workSheetList = new List<RptWorkSheet>();
        private DataTable _dtEmergencyType;
        private DateTime _searchSendTime;
        private DateTime _searchEndSendTime;
        private string _searchPatID = string.Empty;
        private string _searchBillNo = string.Empty;
        private int _searchOrderType;
        private int _searchBsCompany;
        private int _searchEmergencyType;
        private Visibility _isLoading = Visibility.Collapsed;
        private double _totalGoods;
        private double _totalPrice;

        public ICommand SelectWorkSheetMouseDoubleClickCommand { get; set; }
        public ICommand UserControlLoadedCommand { get; private set; }
        public ICommand UserControlUnLoadedCommand { get; private set; }
        public ICommand ResetCommand { get; private set; }
        /// <summary>
        /// UserControlLoaded命令委托指向的方法
        /// </summary>
        /// <param name="parameter"></param>
        private void UserControlLoadedExecute(object parameter)
        {
            try
            {
                //<所在执行科室Id>
                this.DoctorID = UserProfiles.DoctorID;
                // Each value of EnumWorkSheetStatus becomes one choice, with its integer key as ID
                // and its text as Name.
                List<KeyValuePair<int, string>> keyValueList = AlneDor.Model.EnumDefine.EumConvertor.ConvertToKeyValueList(typeof(EnumWorkSheetStatus).FullName);
                // Rebuilt as a new list so that loading the control again does not add the statuses
                // twice, and assigned through the setter so the bound list is notified.
                var typeList = new List<BsCmmonData>();
                foreach (KeyValuePair<int, string> kvp in keyValueList)
                {
                    BsCmmonData bs = new BsCmmonData()
                    {
                        ID = kvp.Key,
                        Name = kvp.Value
                    };
                    typeList.Add(bs);
                }
                WorkSheetTypeList = typeList;
            }
            catch (Exception ex)
            {

                // A failure here is only shown to the user, and the previously bound status list
                // stays in place because it is replaced only at the end.
                FrmMessageRemind.Show(ex.Message);
            }
        }



        /// <summary>
        /// 初始化命令
        /// </summary>
        protected override void InitCommand()
        {
            base.InitCommand();
            // Each command passes its parameter unchanged to the matching private method.
            this.UserControlLoadedCommand = new ViewModelCommand(this.UserControlLoadedExecute);
            this.PrintCommand = new ViewModelCommand((parameter) =>
            {
                this.PrintExecute(parameter);
            });
            this.SearchCommand = new ViewModelCommand((parameter) =>
            {
                this.SearchExecute(parameter);
            });
            SelectWorkSheetMouseDoubleClickCommand = new ViewModelCommand((parameter) =>
            {
                this.SelectWorkSheetMouseDoubleClick(parameter);
            });
            ResetCommand = new ViewModelCommand((parameter) =>
            {
                this.ResetExecute(parameter);
            });
            this.ExportCommand = new ViewModelCommand((parameter) =>
            {
                this.ExportExecute(parameter);
            });
        }
        /// <summary>
        /// 订阅消息
        /// </summary>
        private void SubscribeInit()
        {
            // Any publish under this key, whatever its payload, calls DoSearch directly rather
            // than through SearchExecute, so this path skips the BeginInvoke hand-off.
            base.EventAggregatorInstance.Subscribe<Object>(this, "修改加工单后刷新-Send", (obj) =>
                {
                    DoSearch();
                });
        }

        private void PrintExecute(object parameter)
        {
            // Printing uses the bound list itself, so it reflects the last completed search.
            if (this.WorkSheetList == null || !this.WorkSheetList.Any())
            {
                FrmMessageRemind.Show("列表为空！");
                return;
            }
            var parameters = new List<ReportParameter>();
            // The report named WorkSheetQuery receives the rows plus one parameter, ClinicName,
            // taken from the current user's location.
            parameters.Add(new ReportParameter("ClinicName", UserProfiles.LocationName));

            ReportHelper.PrintPreview("WorkSheetQuery", this.WorkSheetList, parameters);
        }

        private void SearchExecute(object parameter)
        {
            Action action = DoSearch;
            // BeginInvoke runs DoSearch on a thread-pool thread so the UI is not blocked while the
            // query runs; the command returns at once, and IsLoading, toggled inside DoSearch,
            // signals that work is in progress.
            action.BeginInvoke(null, action);
        }

        private void DoSearch()
        {
            // Only calendar dates are compared: a start of 18:00 and an end of 09:00 on the same
            // day pass, while a start one day after the end stops here, before the loading
            // indicator is shown.
            if (CheckDateTime(SearchSendTime, SearchEndSendTime))
            {
                FrmMessageRemind.Show("开始时间不能大于结束时间！");
                return;
            }

            // Shown before the query and hidden in finally, so the indicator clears even when the
            // query throws.
            IsLoading = Visibility.Visible;
            try
            {
                // Every filter is passed as it stands, including the zero and empty values that
                // ResetExecute sets.
                var mList = OuClinicDiagnosis.GetStrWhereRptWorkSheet(SearchSendTime, SearchEndSendTime, SearchPatID, SearchBillNo, SearchOrderType, SearchEmergencyType, SearchBsCompany, DoctorID, WorkSheetTypeId);
                // The total is computed after this assignment, so it sums the new rows and not the
                // previous result.
                WorkSheetList = mList;
                GetTotalGoodsAndPrice();
            }
            catch (Exception ex)
            {
                FrmMessageRemind.Show(ex.Message);
            }
            finally
            {
                IsLoading = Visibility.Collapsed;
            }
        }

        #region 判断日期
        /// <summary>
        /// Returns true when the range is invalid, meaning the begin date falls on a later calendar
        /// day than the end date; time of day is ignored, so equal dates return false.
        /// </summary>
        public bool CheckDateTime(DateTime BeginTime, DateTime EndTime)
        {
            if (BeginTime.Date > EndTime.Date)
            {
                return true;
            }
            return false;
        }
        #endregion


        public void GetTotalGoodsAndPrice()
        {
            double totalPrice = 0;
            // TotalPrice keeps fractions, whereas the setter rounds each row's TotalAmount to an
            // integer, so the sum of TotalAmount can differ from TotalPrice.
            for (int i = 0; i < WorkSheetList.Count; i++)
            {
                var info = WorkSheetList[i];
                // Adds each row's PriceIn × Amount. For example, rows priced 100 (Amount 2) and
                // 50 (Amount 1) give 250.
                totalPrice += info.PriceIn * info.Amount;
            }
            this.TotalPrice = totalPrice;
        }

        /// <summary>
        /// 重置查询条件
        /// </summary>
        /// <param name="parameter"></param>
        private void ResetExecute(object parameter)
        {
            // Text filters become empty and ID filters become zero. Both dates are set to now,
            // which gives a one-day range that passes CheckDateTime. WorkSheetTypeId keeps its
            // current value, and no search is run.
            this.SearchBillNo = string.Empty;
            this.SearchBsCompany = 0;
            this.SearchEmergencyType = 0;
            this.SearchOrderType = 0;
            this.SearchPatID = string.Empty;
            this.SearchSendTime = DateTime.Now;
            this.SearchEndSendTime = DateTime.Now;
            // Restored from the user profile, the same source UserControlLoadedExecute uses.
            this.DoctorID = UserProfiles.DoctorID;
        }
        /// <summary>
        /// Export
        /// </summary>
        /// <param name="parameter"></param>
   
        private void ExportExecute(object parameter)
        {
            // The view passes its DataGrid as the command parameter; any other parameter,
            // including null, is ignored without a message.
            if (parameter==null || !(parameter is DataGrid))
            {
                return;
            }
            DataGrid dataGrid = parameter as DataGrid;
            if (dataGrid.Items.Count == 0)
            {
                FrmMessageRemind.Show("列表中无数据！");
                return;
            }
            ExcelHelper helper = new ExcelHelper();
            // The name is the fixed prefix followed by an eight-digit year-month-day stamp, so
            // exports made on the same day get the same name.
            string fileName = string.Format("加工单查询{0}", DateTime.Now.ToString("yyyyMMdd"));
            // The grid itself, not WorkSheetList, is handed to the exporter.
            helper.ExportToExcel(fileName, dataGrid);
        }

        /// <summary>
        /// 双击查询明细的话，则选择工单后的点击事件
        /// </summary>
        private void SelectWorkSheetMouseDoubleClick(object parameter)
        {
            // Anything that is not an RptWorkSheet, including null, is ignored.
            if (null == parameter || !(parameter is RptWorkSheet))
                return;
            var info = parameter as RptWorkSheet;
            // The row is published under this key before FrmWorkSheet is selected, and that
            // element then replaces whatever LayoutDisplayContent held, with a one-element
            // argument array holding true passed along.
            EventAggregatorInstance.Publish<RptWorkSheet>(info, "FrmWorkSheet-BillNo");
            this.LayoutDisplayContent =
                RoleModuleTreeHelper.SelectFrameworkElement("FrmWorkSheet", new object[] { true });
        }

        #region Binding属性
        //显示容器
        public object LayoutDisplayContent
        {
            get
            {
                return _layoutDisplayContent;
            }
            set
            {
                SetProperty(ref _layoutDisplayContent, value);
            }
        }
        //加工单类型数据集
        public List<BsCmmonData> WorkSheetTypeList
        {
            get
            {
                return _workSheetTypeList;
            }
            set
            {
                SetProperty(ref _workSheetTypeList, value);
            }
        }
        //加工单类型Id
        public int WorkSheetTypeId
        {
            get
            {
                return _workSheetType;
            }
            set
            {
                SetProperty(ref _workSheetType, value);
            }
        }
        //所在执行科室Id
        public int DoctorID
        {
            get
            {
                return _doctorID;
            }
            set
            {
                SetProperty(ref _doctorID, value);
            }
        }
        //加工单数据集
        public List<RptWorkSheet> WorkSheetList
        {
            get
            {
                return _workSheetList;
            }
            set
            {
                // SetProperty stores the new list first; the loop below then edits those same row
                // objects in place rather than building copies.
                SetProperty(ref _workSheetList, value);
                Regex regex = new Regex(",");
                // Each row also gets TotalAmount = PriceIn × Amount through Convert.ToInt32, which
                // rounds to the nearest integer with halves going to the even neighbour: 2.5 × 3 =
                // 7.5 gives 8, and 2.5 × 5 = 12.5 gives 12. A product outside the int range throws
                // OverflowException.
                for (int i = 0; i < _workSheetList.Count; i++)
                {
                    // Splits on each single comma, so "11,12,21" yields three entries and "11,,12"
                    // yields an empty middle entry; a null ToothPosition makes Regex.Split throw
                    // ArgumentNullException.
                    List<string> toothPositions = regex.Split(_workSheetList[i].ToothPosition).ToList();
                    // The returned dictionary must contain all four quadrant keys read below, or
                    // the indexer throws KeyNotFoundException.
                    Dictionary<string, string> crossTooth = ToothsHelper.ParseCrossTooth(toothPositions);
                    _workSheetList[i].LeftTopTooth = crossTooth["ToothPositionLT"];
                    _workSheetList[i].LeftBottonTooth = crossTooth["ToothPositionLB"];
                    _workSheetList[i].RightTopTooth = crossTooth["ToothPositionRT"];
                    _workSheetList[i].RightBottonTooth = crossTooth["ToothPositionRB"];
                    //计算单项金额
                    _workSheetList[i].TotalAmount = Convert.ToInt32(_workSheetList[i].PriceIn * _workSheetList[i].Amount);
                }



            }
        }
        public DataTable DtEmergencyType
        {
            get
            {
                return _dtEmergencyType;
            }
            set
            {
                SetProperty(ref _dtEmergencyType, value);
            }
        }
        public DateTime SearchSendTime
        {
            get
            {
                return _searchSendTime;
            }
            set
            {
                SetProperty(ref _searchSendTime, value);
            }
        }
        public DateTime SearchEndSendTime
        {
            get
            {
                return _searchEndSendTime;
            }
            set
            {
                SetProperty(ref _searchEndSendTime, value);
            }
        }
        /// <summary>
        ///病历
        /// </summary>
        public string SearchPatID
        {
            get
            {
                return _searchPatID;
            }
            set
            {
                SetProperty(ref _searchPatID, value);
            }
        }
        /// <summary>
        /// 单据号
        /// </summary>
        public string SearchBillNo
        {
            get
            {
                return _searchBillNo;
            }
            set
            {
                SetProperty(ref _searchBillNo, value);
            }
        }
        /// <summary>
        /// 订单类型
        /// </summary>
        public int SearchOrderType
        {
            get
            {
                return _searchOrderType;
            }
            set
            {
                SetProperty(ref _searchOrderType, value);
            }
        }
        /// <summary>
        /// 加工公司Id
        /// </summary>
        public int SearchBsCompany
        {
            get
            {
                return _searchBsCompany;
            }
            set
            {
                SetProperty(ref _searchBsCompany, value);
            }
        }
        /// <summary>
        /// 加急类型
        /// </summary>
        public int SearchEmergencyType
        {
            get
            {
                return _searchEmergencyType;
            }
            set
            {
                SetProperty(ref _searchEmergencyType, value);
            }
        }
        /// <summary>
        /// Holds Visible only while DoSearch is running its query.
        /// </summary>
        public Visibility IsLoading
        {
            get
            {
                return _isLoading;
            }
            set
            {
                SetProperty(ref _isLoading, value);
            }
        }
        /// <summary>
        /// 总数量
        /// </summary>
        public double TotalGoods
        {
            get
            {
                return _totalGoods;
            }
            set
            {
                SetProperty(ref _totalGoods, value);
            }
        }
        /// <summary>
        /// 总价格
        /// </summary>
        public double TotalPrice
        {
            get
            {
                return _totalPrice;
            }
            set
            {
                SetProperty(ref _totalPrice, value);
            }
        }
        #endregion
    }
}
