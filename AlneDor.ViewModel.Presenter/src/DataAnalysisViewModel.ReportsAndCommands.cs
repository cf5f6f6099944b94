/*
 * Builds the parameters and data sources for the reception, stock and visit-statistics reports. It
 * also wires every UI command to its handler, and routes tab selections, by header text, to search
 * or filter methods. Stock data moves in three steps. SearchStockReport fills the master _lstAll*
 * lists, FilterStockReport copies them and narrows the copies to the chosen warehouse, and
 * PrintStockReport binds one copy to the report chosen by a radio button's Tag. The number passed
 * to ReportShow or ReportShow1 matches the SubTabItemIndex that SubTabSelectionChangedExecute sets
 * for the same tab. DoRequest and GetResponseCallBackConfirm share the request and response
 * fields, and hand the response text to the background worker bw.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Net;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Microsoft.Reporting.WinForms;
using AlneDor.Client.Base;
using AlneDor.Config;
using AlneDor.Config.Common;
using AlneDor.Config.Service;
using AlneDor.Framework.Services;
using AlneDor.Model;
using AlneDor.Model.Custom;
using AlneDor.MvvmFrame.Auxiliary;

namespace AlneDor.ViewModel.Presenter
{
    /// <summary>
    /// 数据分析ViewModel
    /// </summary>
    public partial class DataAnalysisViewModel : ViewModelBase
    {
        #region 前台报表
        /// <summary>
        /// 打印前台报表
        /// </summary>
        private void PrintReceptionReport()
        {
            // An empty list is put in place of null, so the data source below always receives a
            // list object even when no reception rows have been loaded.
            if (_lstReceptionReport == null)
                _lstReceptionReport = new List<ReceptionReport>();

            // The location and time range come from the workload-statistics criteria.
            // DateTime.ToString() uses the current culture's default date-and-time format.
            var ls = new List<ReportParameter>();
            ls.Add(new ReportParameter("LocationName", _workloadStatisticsSC.LocationName));
            ls.Add(new ReportParameter("BeginTime", _workloadStatisticsSC.BeginTime.ToString()));
            ls.Add(new ReportParameter("EndTime", _workloadStatisticsSC.EndTime.ToString()));

            List<ReportDataSource> lstDataSource = new List<ReportDataSource>();



            // The name "ReceptionReport" is the key the report definition uses to bind this list
            // to one of its datasets.
            lstDataSource.Add(new ReportDataSource("ReceptionReport", _lstReceptionReport));

            // 11 is the same index SubTabSelectionChangedExecute gives the reception tab.
            // ReportShow1 takes a list of data sources, where ReportShow takes a single one.
            ReportShow1(11, lstDataSource, ls, null);
        }

        private void SearcReceptionDaliy()
        {
            // SelectedIndex comes from the checked radio button's Tag in
            // ReceptionReportChangedExcute. 1 selects the daily report and 2 the reception report;
            // any other value changes no flags and runs no search.
            switch (ReceptionSC.SelectedIndex)
            {
                case 1:
                    _receptionSC.IsDaliyEnable = true;
                    _receptionSC.IsReceptionEnable = false;
                    // Location choice is allowed only when CanSelectLocation is true and reception
                    // mode is on, so in daily mode it always ends up false.
                    _receptionSC.CanSelectLocation = CanSelectLocation && _receptionSC.IsReceptionEnable;
                    SearchDaliyReport();
                    break;
                case 2:
                    _receptionSC.IsDaliyEnable = false;
                    _receptionSC.IsReceptionEnable = true;
                    _receptionSC.CanSelectLocation = CanSelectLocation && _receptionSC.IsReceptionEnable;
                    SearchReceptionReport();
                    break;
            }
        }
        private void ReceptionReportChangedExcute(object para)
        {
            if (para is Panel)
            {
                // Collects every RadioButton below the panel. Each checked one sets the index and
                // reruns the search.
                List<Visual> lst = ControlHelper.GetDescendantByType((para as Panel), typeof(RadioButton));

                foreach (Visual uc in lst)
                {
                    RadioButton rb1 = (RadioButton)uc;
                    if (rb1.IsChecked == true)
                    {
                        // int.Parse throws a FormatException if the Tag text is not an integer,
                        // and ToString throws if Tag is null.
                        ReceptionSC.SelectedIndex = int.Parse(rb1.Tag.ToString());
                        SearcReceptionDaliy();
                    }
                }
            }
        }
        #endregion

        #region 库存报表

        /// <summary>
        /// 查询所有数据
        /// </summary>
        public void SearchStockReport()
        {
            // Comparing only the Date parts ignores time of day. For example, 10:00 to 09:00 on
            // the same day passes this check.
            if (_huStockSC.BeginTime.Date > _huStockSC.EndTime.Date)
            {
                FrmMessageRemind.Show("结束时间必须在开始时间之后！", "系统提示");
                return;
            }
            // All five lists are queried with the same range and kept as unfiltered master copies.
            // FilterStockReport can then change the warehouse without querying again.
            _lstAllHuStore = DataAnalysis.GetHuStore(_huStockSC.BeginTime, _huStockSC.EndTime);
            _lstAllHuOut = DataAnalysis.GetHuOut(_huStockSC.BeginTime, _huStockSC.EndTime);
            _lstAllHuStoreDetailed = DataAnalysis.GetHuStoreDetailed(_huStockSC.BeginTime, _huStockSC.EndTime);
            _lstAllHuOutDetailed = DataAnalysis.GetHuOutDetailed(_huStockSC.BeginTime, _huStockSC.EndTime);
            _lstAllStockOperStatist = DataAnalysis.GetStockOperStatist(_huStockSC.BeginTime, _huStockSC.EndTime);

            //根据仓库条件过滤查询数据
            FilterStockReport();
        }

        /// <summary>
        /// 过滤查询结果
        /// </summary>
        public void FilterStockReport()
        {
            // Returns without printing if any master list is null, or if LstBsHouse has one entry
            // or none.
            if (_lstAllHuOut == null ||
                _lstAllHuStore == null || _lstAllHuStoreDetailed == null || _lstAllHuOutDetailed == null || _lstAllStockOperStatist == null ||
                LstBsHouse == null || LstBsHouse.Count <= 1)
                return;

            // Deep clones keep the master lists untouched while the working lists are narrowed
            // below.
            _lstHuStore = (_lstAllHuStore.DeepClone() as List<uspHuStore>);
            _lstHuOut = (_lstAllHuOut.DeepClone() as List<uspHuOut>);
            _lstHuStoreDetailed = (_lstAllHuStoreDetailed.DeepClone() as List<uspHuStore>);
            _lstHuOutDetailed = (_lstAllHuOutDetailed.DeepClone() as List<uspHuOut>);
            _lstStockOperStatist = (_lstAllStockOperStatist.DeepClone() as List<uspStockOperStatist>);

            // A BsHouseID above 0 selects one warehouse; 0 or a negative value means all
            // warehouses.
            if (_huStockSC.BsHouseID > 0)
            {
                //过滤出库明细表
                _huStockSC.BsHouseName = LstBsHouse.Find(m => m.ID == _huStockSC.BsHouseID).Name;
                // The row types spell the warehouse key differently (HouseID and HouseId), so each
                // filter uses the property of its own list's type.
                _lstHuOutDetailed = _lstHuOutDetailed.Where(m => m.HouseID == _huStockSC.BsHouseID).ToList();
                _lstHuStoreDetailed = _lstHuStoreDetailed.Where(m => m.HouseId == _huStockSC.BsHouseID).ToList();
                _lstHuOut = _lstHuOut.Where(m => m.HouseID == _huStockSC.BsHouseID).ToList();
                _lstHuStore = _lstHuStore.Where(m => m.HouseId == _huStockSC.BsHouseID).ToList();
                _lstStockOperStatist = _lstStockOperStatist.Where(m => m.HouseID == _huStockSC.BsHouseID).ToList();
            }
            else
            {
                // Every working list is cloned again from its master, replacing the clones made
                // above with copies of the same content.
                _huStockSC.BsHouseName = "全部仓库";
                _lstHuOutDetailed = (_lstAllHuOutDetailed.DeepClone() as List<uspHuOut>);
                _lstHuStoreDetailed = (_lstAllHuStoreDetailed.DeepClone() as List<uspHuStore>);
                _lstHuStore = (_lstAllHuStore.DeepClone() as List<uspHuStore>);
                _lstHuOut = (_lstAllHuOut.DeepClone() as List<uspHuOut>);
                _lstStockOperStatist = (_lstAllStockOperStatist.DeepClone() as List<uspStockOperStatist>);

            }

            //打印报表
            PrintStockReport();
        }

        /// <summary>
        /// 打印所有报表
        /// </summary>
        private void PrintStockReport()
        {
            //入库明细验证数据源不为空
            if (_lstHuStore == null) _lstHuStore = new List<uspHuStore>();
            // Null lists become empty lists, so whichever one the switch picks hands the report a
            // list.
            if (_lstHuOut == null) _lstHuOut = new List<uspHuOut>();
            if (_lstHuStoreDetailed == null) _lstHuStoreDetailed = new List<uspHuStore>();

            ReportDataSource ReportDataSource;

            var ls = new List<ReportParameter>();
            // Date.ToString() prints midnight as the time, in the current culture's default
            // format.
            ls.Add(new ReportParameter("BeginTime", HuStockSC.BeginTime.Date.ToString()));
            ls.Add(new ReportParameter("EndTime", HuStockSC.EndTime.Date.ToString()));
            ls.Add(new ReportParameter("HouseName", HuStockSC.BsHouseName));

            // SelectedIndex is set from a radio button Tag. Values 1 to 4 pick a specific report,
            // and any other value, 0 included, falls to the store summary. For example, Tag "3"
            // binds _lstHuOutDetailed as "HuOutDetailed".
            switch (HuStockSC.SelectedIndex)
            {
                case 1: ReportDataSource = new ReportDataSource("HuOutSummary", _lstHuOut); break;        //出库汇总表
                case 2: ReportDataSource = new ReportDataSource("HuStoreDetailed", _lstHuStoreDetailed); break;   //入库明细表
                case 3: ReportDataSource = new ReportDataSource("HuOutDetailed", _lstHuOutDetailed); break;    //出库明细表   
                case 4: ReportDataSource = new ReportDataSource("StockOperStatist", _lstStockOperStatist); break;         //出入库统计表
                default: ReportDataSource = new ReportDataSource("HuStoreSummary", _lstHuStore); break;    //入库汇总表          
            }

            // 13 is the index SubTabSelectionChangedExecute gives the stock tab. Only one data
            // source is bound per report.
            ReportShow(13, ReportDataSource, ls, null);
        }

        /// <summary>
        /// 切换不同的库存报表
        /// </summary>
        /// <param name="para"></param>
        private void HuStockReportChangedExcute(object para)
        {
            if (para is Panel)
            {
              
                // Switching stock reports only reprints from the working lists that are already
                // filtered. It makes no new query.
                List<Visual> lst = ControlHelper.GetDescendantByType((para as Panel), typeof(RadioButton));
                
                foreach (Visual uc in lst)
                {
                    RadioButton rb1 = (RadioButton)uc;
                    if (rb1.IsChecked == true)
                    {
                        // As in the reception handler, a Tag that is null or not an integer makes
                        // this line throw.
                        HuStockSC.SelectedIndex = int.Parse(rb1.Tag.ToString());
                        PrintStockReport();
                    }
                }
            }
        }
        #endregion

        #region 就诊统计列表
        /// <summary>
        ///就诊统计
        /// </summary>
        private void SearchMzregStatistics()
        {
            // Search, filter and print form a chain; the first two steps only pass control to the
            // next one.
            FilterMzregStatistics();
        }
        /// <summary>
        /// 过滤就诊统计表
        /// </summary>
        private void FilterMzregStatistics()
        {
            PrintMzregStatistics();
        }
       /// <summary>
       /// 打印就诊统计报表
       /// </summary>
        private void PrintMzregStatistics()
        {
            List<ReportDataSource> lstDataSource = new List<ReportDataSource>();
            List<ReportParameter> lstRptPar = new List<ReportParameter>();
            // The data source takes whatever _lstHuStoreDetailed holds when this runs, and no
            // report parameters are passed.
            lstDataSource.Add(new ReportDataSource("MzregStatistics", _lstHuStoreDetailed));

            // 18 is the index SubTabSelectionChangedExecute gives the visit-statistics tab.
            ReportShow1(18, lstDataSource, lstRptPar, null);
        }
        #endregion

        /// <summary>
        /// 初始化命令
        /// </summary>
        protected override void InitCommand()
        {
            //Tab切换事件
            TabSelectionChangedCommand = new ViewModelCommand((parameter) =>
            {
                // Each command passes its binding parameter, usually the TabControl or Panel that
                // raised the event, to its handler.
                TabSelectionChangedExecute(parameter);
            });

            //Tab切换事件
            SubTabSelectionChangedCommand = new ViewModelCommand((parameter) =>
            {
                SubTabSelectionChangedExecute(parameter);
            });

            //查询条件改变
            SearchConditionChangedCommand = new ViewModelCommand((parameter) =>
            {
                SearchConditionChanged(parameter);
            });

            //科室改变
            LocationSelectChangedCommand = new ViewModelCommand((parameter) =>
            {
                GetDoctorList(parameter);
            });

            //打印命令
            PrintCommand = new ViewModelCommand((parameter) =>
            {
                Print();
            });
            //SelectedTimeChangedCommand 
            SelectedTimeChangedCommand = new ViewModelCommand((parameter) =>
            {
                SelectedTimeChanged(parameter);
            });

            //病人搜索
            SearchPatientCommand = new ViewModelCommand(obj =>
            {
                // The as cast yields null when the parameter is not an
                // EventInformation<EventArgs>, so SearchPatient then receives null.
                SearchPatient(obj as EventInformation<EventArgs>);
            });

            //就诊优先病人搜索
            QuickSearchPatientCommand = new ViewModelCommand(obj =>
            {
                QuickSearchPatient(obj as EventInformation<EventArgs>);
            });

            //弹出框改变
            TimeConditionChangedCommand = new ViewModelCommand((parameter) =>
            {
                // A change in the time condition reruns the full charge-statistics query.
                SearchChargeStatistics();
            });

            //其他条件改变
            OtherConditionChangedCommand = new ViewModelCommand((parameter) =>
            {
                // Other condition changes only re-filter the charge data already loaded, without
                // querying again.
                FilterChargeStatistics();
            });

            //欠费页面下病人查询
            SearchArrearPatientCommand = new ViewModelCommand(obj =>
            {
                SearchArrearPatient(obj as EventInformation<EventArgs>);
            });

            //欠费页面下医师查询
            SelectDoctorCommand = new ViewModelCommand((parameter) =>
            {
                FilterArrear();
            });

            //回访病人满意度统计
            SelectFollowDoctorCommand = new ViewModelCommand((parameter) =>
            {
                FilterFollowPatient();
            });

            //收回欠款统计
            SelectRecoveryArrearsDocCommand = new ViewModelCommand((parameter) =>
            {
                FilterRecoveryArrears();
            });

            //常用报表--工作量统计
            WorkloadReportChangedCommand = new ViewModelCommand((parameter) =>
            {
                WorkloadReportChangedExcute(parameter);
            });

            //查询条件改变
            HuStockReportChangedCommand = new ViewModelCommand((parameter) =>
            {
                // Switching between stock reports goes through the radio-button handler, which
                // reprints without querying again.
                HuStockReportChangedExcute(parameter);
            });

            //库房改变
            GetDoctorListCommand = new ViewModelCommand((parameter) =>
            {
                SetBsUsersListExcute();
            });

            //工作量报表-统计科室选择框改变
            WorkloadCheckBoxChangedCommand = new ViewModelCommand((parameter) =>
            {
                // A checkbox change reprints the workload report from its current data.
                PrintWorkloadStatistics();
            });

            //常用报表--病人来源统计
            PatSourceReportChangedCommand = new ViewModelCommand((parameter) =>
            {
                PatSourceReportChangedExcute(parameter);
            });

            //收入统计报表常用报表--收费项目汇总统计
            ChargeSummaryReportChangedCommand = new ViewModelCommand((parameter) =>
            {
                ChargeSummaryReportChangedExcute(parameter);
            });

            //切换查询条件的类别
            SelectedChangeCommand = new ViewModelCommand((parameter) =>
            {
                SelectedChangeExcute(parameter);
            });

            //收费项目用量报表-统计科室选择框改变
            ChargeSummaryCheckBoxChangedCommand = new ViewModelCommand((parameter) =>
            {
                PrintChargeSummary();
            });

            //收费项目用量统计-收费起始时间改变
            SelectedDatePickChangedCommand = new ViewModelCommand((parameter) =>
            {
                SelectedDatePickChanged(parameter);
            });
            //keydown事件
            BsItemKeyDownEventCommand = new RelayCommand<EventInformation<RoutedEventArgs>>(
               (eventInfo) =>
               {
                   //按键Enter
                   BsItem_KeyDownEvent(eventInfo);
               }
           );
            //欠费报表切换
            ArrearsReportChangedCommand = new ViewModelCommand((parameter) =>
            {
                ArrearsReportChangedExcute(parameter);
            });

            //前台室报表
            ReceptionReportChangedCommand = new ViewModelCommand((parameter) =>
            {
                // The Panel holding the reception radio buttons is expected as the parameter;
                // anything else is ignored by the handler.
                ReceptionReportChangedExcute(parameter);
            });
        }

        protected virtual void DoRequest(string url)
        {
            // ServicePointManager.ServerCertificateValidationCallback is process-wide, so
            // CheckValidationResult decides certificate acceptance for every later HTTPS request
            // in the application, not only this one.
            ServicePointManager.ServerCertificateValidationCallback = new System.Net.Security.RemoteCertificateValidationCallback(CheckValidationResult);

            // The request is kept in a field because GetResponseCallBackConfirm reads it to finish
            // the call. A second DoRequest before the first completes replaces it.
            request = (HttpWebRequest)WebRequest.Create(url);
            request.Timeout = 15000;
            // No request body is written before the response is requested.
            request.Method = "Post";
            // BeginGetResponse returns at once, and the callback later runs on a thread-pool
            // thread.
            request.BeginGetResponse(new AsyncCallback(GetResponseCallBackConfirm), null);
        }
        //获取某一日期是星期几
        public int GetDayOfWeek(DayOfWeek week)
        {
            // Maps Monday to 0 through Sunday to 6, unlike DayOfWeek itself, where Sunday is 0.
            // For example, Sunday gives 6 and Wednesday (3) gives 2; a value outside the enum
            // falls to default and returns 0.
            int number = 0;
            switch (week)
            {
                case DayOfWeek.Monday:
                    number = 0;
                    break;
                case DayOfWeek.Tuesday:
                    number = 1;
                    break;
                case DayOfWeek.Wednesday:
                    number = 2;
                    break;
                case DayOfWeek.Thursday:
                    number = 3;
                    break;
                case DayOfWeek.Friday:
                    number = 4;
                    break;
                case DayOfWeek.Saturday:
                    number = 5;
                    break;
                case DayOfWeek.Sunday:
                    number = 6;
                    break;
                default:

                    break;
            }
            return number;
        }
        protected virtual void GetResponseCallBackConfirm(IAsyncResult ia)
        {
            try
            {
                //Getting the Web response.
                response = (HttpWebResponse)request.EndGetResponse(ia);

                using (System.IO.StreamReader reader = new System.IO.StreamReader(response.GetResponseStream()))
                {
                    string result = reader.ReadToEnd();
                    // If bw is still busy with an earlier result, this response text is dropped.
                    if (!bw.IsBusy)
                    {
                        bw.RunWorkerAsync(result);
                    }
                }
            }
            catch (Exception)
            {
                // The callback runs off the UI thread, so the message box is queued onto the
                // application dispatcher.
                Application.Current.Dispatcher.BeginInvoke(new Action(() => FrmMessageRemind.Show("请求失败，请稍后重试！", "系统提示")));
            }

        }

        /// <summary>
        /// Tab页切换命令
        /// </summary>
        /// <param name="parameter"></param>
        private void SelectedTimeChanged(object parameter)
        {
            // _fistLoad is cleared at the end of this method, so DispatcherHelperExecute runs only
            // on the first call.
            if (_fistLoad)
                DispatcherHelperExecute();
            if (parameter != null && parameter is TabControl)
            {
                TabControl tabC = parameter as TabControl;
                if (tabC.SelectedItem is TabItem)
                {
                    TabItem tabItem = tabC.SelectedItem as TabItem;

                    // Headers are trimmed before matching. An unknown header does nothing, and
                    // "外加工单统计" is matched but also does nothing. For example, "库存报表" runs
                    // SearchStockReport, which queries, filters and prints.
                    switch (tabItem.Header.ToString().Trim())
                    {
                        case "病人收费情况": SearchChargeStatistics(); break;
                        case "病人欠费情况": SearcArrears(); break;
                        case "初诊复诊收入": SearchCNewReturnPat(); break;
                        case "外加工单统计": break;
                        case "收费大类统计": this.SearchChargeFeezyAmount(); break;
                        case "会员卡余额": this.SearchCemberBalance(); break;
                        case "工作量统计": SearchWorkloadStatistics(); break;
                        case "病人来源": SearchPatientSource(); break;
                        case "收费项目用量汇总": SearchChargeSummary(); break;
                        case "回访病人满意度统计": SearchFollowPatient(); break;
                        case "前台报表": SearcReceptionDaliy(); break;
                        case "回收欠款统计": SearchRecoveryArrears(); break;
                        case "库存报表": SearchStockReport(); break;
                        case "会员消费情况": SearchCemberComsume(); break;
                        case "会员操作情况": SearchCemberOuCharge(); break;
                        case "会员消费统计": SearchCemberSpeReport(); break;
                        case "就诊统计":SearchMzregStatistics();break;
                    }
                }
            }
            // The flag is cleared even when the parameter is not a TabControl.
            _fistLoad = false;
        }

        /// <summary>
        /// 切换查询条件
        /// </summary>
        /// <param name="parameter"></param>
        private void SearchConditionChanged(object parameter)
        {
            if (parameter != null && parameter is TabControl)
            {
                TabControl tabC = parameter as TabControl;
                if (tabC.SelectedItem is TabItem)
                {
                    TabItem tabItem = tabC.SelectedItem as TabItem;

                    switch (tabItem.Header.ToString().Trim())
                    {
                        case "病人收费情况":
                            // Only the charge tab validates its dates here. An inverted range
                            // shows a message, and break leaves the switch without filtering.
                            if (ChargeStatisticsSC.BeginTime.Date > ChargeStatisticsSC.EndTime.Date)
                            {
                                FrmMessageRemind.Show("结束时间必须在开始时间之后！", "系统提示");
                                break;
                            }
                            FilterChargeStatistics();
                            break;
                        case "病人欠费情况": FilterArrear(); break;
                        // This tab reruns its full search rather than a filter method.
                        case "初诊复诊收入": SearchCNewReturnPat(); break;
                        case "外加工单统计": break;
                        case "收费大类统计": FilterChargeFeezyAmount(); break;
                        case "工作量统计": FilterWorkloadStatistics(); break;
                        case "病人来源": FilterPatientSource(); break;
                        case "收费项目用量汇总": FilterChargeSummary(); break;
                        case "回访病人满意度统计": FilterFollowPatient(); break;
                        case "回收欠款统计": FilterRecoveryArrears(); break;
                        // Here the reception tab goes to its filter method, while
                        // SelectedTimeChanged sends it to SearcReceptionDaliy.
                        case "前台报表": FilterReceptionReport(); break;
                        case "库存报表": FilterStockReport(); break;
                        case "就诊统计":FilterMzregStatistics();break;
                    }
                }
            }
        }

        /// <summary>
        /// Tab页切换命令
        /// </summary>
        /// <param name="parameter"></param>
        private void TabSelectionChangedExecute(object parameter)
        {
            if (parameter != null && parameter is TabControl)
            {
                TabControl tabC = parameter as TabControl;
                if (tabC.SelectedItem is TabItem)
                {
                    TabItem tabItem = tabC.SelectedItem as TabItem;

                    // The header is compared without Trim, so surrounding spaces stop it from
                    // matching.
                    switch (tabItem.Header.ToString())
                    {
                        // The common-reports tab is matched but needs no setup.
                        case "常用报表": break;
                        case "数据分析": DataAnalysisInit(); break;
                    }
                }
            }
        }

        /// <summary>
        /// 子Tab页切换命令
        /// </summary>
        /// <param name="parameter"></param>
        private void SubTabSelectionChangedExecute(object parameter)
        {
            if (parameter != null && parameter is TabControl)
            {
                TabControl tabC = parameter as TabControl;
                if (tabC.SelectedItem is TabItem)
                {
                    TabItem tabItem = tabC.SelectedItem as TabItem;

                    switch (tabItem.Header.ToString().Trim())
                    {
                        case "病人收费情况":
                            // Indices 1 to 18 identify the sub-tabs and match the numbers the
                            // print methods pass to ReportShow and ReportShow1.
                            SubTabItemIndex = 1;
                            IsCovered = false;
                            NewReportShow();
                            break;
                        case "病人欠费情况":
                            SubTabItemIndex = 2;
                            IsCovered = false;
                            NewReportShow();
                            break;
                        case "初诊复诊收入":
                            SubTabItemIndex = 3;
                            IsCovered = false;
                            NewReportShow();
                            break;
                        case "外加工单统计":
                            // This case leaves IsCovered unchanged.
                            SubTabItemIndex = 4;
                            NewReportShow();
                            break;
                        case "收费大类统计":
                            SubTabItemIndex = 5;
                            IsCovered = false;
                            NewReportShow();
                            break;
                        case "会员卡余额":
                            SubTabItemIndex = 6;
                            IsCovered = false;
                            NewReportShow();
                            break;
                        case "工作量统计":
                            SubTabItemIndex = 7;
                            IsCovered = false;
                            NewReportShow();
                            break;
                        case "病人来源":
                            SubTabItemIndex = 8;
                            IsCovered = false;
                            NewReportShow();
                            break;
                        case "收费项目用量汇总":
                            SubTabItemIndex = 9;
                            IsCovered = false;
                            NewReportShow();
                            break;
                        case "回访病人满意度统计":
                            SubTabItemIndex = 10;
                            IsCovered = false;
                            NewReportShow();
                            break;
                        case "前台报表":
                            SubTabItemIndex = 11;
                            IsCovered = false;
                            NewReportShow();
                            break;
                        case "回收欠款统计":
                            SubTabItemIndex = 12;
                            IsCovered = false;
                            NewReportShow();
                            break;
                        case "库存报表":
                            SubTabItemIndex = 13;
                            IsCovered = false;
                            NewReportShow();
                            break;
                        case "病人退费情况":
                            SubTabItemIndex = 14;
                            IsCovered = false;
                            NewReportShow();
                            break;
                        case "会员消费情况":
                            SubTabItemIndex = 15;
                            IsCovered = false;
                            NewReportShow();
                            break;
                        case "会员操作情况":
                            SubTabItemIndex = 16;
                            IsCovered = false;
                            NewReportShow();
                            break;
                        case "会员消费统计":
                            // This case sets the index but does not call NewReportShow.
                            SubTabItemIndex = 17;
                            IsCovered = false;
                            break;
                        case "就诊统计":
                            SubTabItemIndex = 18;
                            IsCovered = false;
                            NewReportShow();
                            break;
                        default:
                            // An unmatched header keeps the previous SubTabItemIndex but still
                            // clears IsCovered and refreshes the report.
                            IsCovered = false;
                            NewReportShow();
                            break;
                    }
                }
            }
        }
        /// <summary>
        /// 选中报表
        /// </summary>
        private void NewReportShow()
        {
            // Report 1 is shown with no data sources, parameters or extra argument.
            ReportShow(1, null, null, null);
        }

        /// <summary>
        /// 加载科室，医生，付款方式到列表
        /// </summary>
        /// <param name="doctor"></param>
        /// <param name="pays"></param>
        private void LoadDoctorAndPayWay(List<BsUser> doctor, List<BsPayWay> pays)
        {
            // The full doctor list is kept, and LstDoctor receives only the doctors linked to the
            // current user's location.
            _allDoctor = doctor;
            LstPayWay = pays;

            // The cache query returns the user-location links whose LocationId equals the
            // logged-in user's LocationID.
            List<BsUserLocation> lst = UtilsLocCache.GetCache<BsUserLocation>(t => t.LocationId == UserProfiles.LocationID, true).ToList<BsUserLocation>();

            // A user is added once for each matching link, so two links with the same OperId add
            // that user twice. Entries are appended to what LstDoctor already holds.
            foreach (BsUser user in _allDoctor)
            {
                foreach (BsUserLocation userloc in lst)
                {
                    if (user.ID == userloc.OperId)
                    {
                        LstDoctor.Add(user);
                    }
                }
            }

            // A "全部" entry with default field values is appended after the real doctors.
            BsUser doctor1 = new BsUser();
            doctor1.Name = "全部";
            LstDoctor.Add(doctor1);

            // The deep clone gives the follow-up list its own copy, so later changes to LstDoctor
            // do not reach LstFollowDoctor.
            LstFollowDoctor = LstDoctor.DeepClone() as ObservableCollection<BsUser>;
        }
    }
}
