/*
 * Turns search criteria into rendered reports for the data analysis screens: it sorts and redraws
 * the charge summary, queries and filters overdue follow-up patients, fills in preset date ranges
 * for the active sub-tab, and builds the daily settlement and reception reports. Data usually goes
 * from a DataAnalysis query into an "all" list, then into a copied and filtered display list, and
 * then to ReportShow or ReportShow1 with a named ReportDataSource, ReportParameters and a report
 * picked from printType by its title. The criteria objects (the *SC properties and their backing
 * fields) are shared state: search methods read them, filter methods read them, and print methods
 * read them again. The follow-up and reception filter steps need the matching search to have
 * filled the all-list first, and they return early while it is null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using AlneDor.Client.Base;
using AlneDor.MvvmFrame.Auxiliary;
using AlneDor.Model;
using AlneDor.Client.Base.BaseControl;
using AlneDor.Config.Common;
using AlneDor.Model.Custom;
using Microsoft.Reporting.WinForms;
using AlneDor.Model.SystemManage;
using AlneDor.Config;
using AlneDor.Model.OuSystem;
using AlneDor.Framework.Services;
using AlneDor.Model.Parameter;
using AlneDor.Config.Service;
using System.Windows.Controls.Primitives;
using System.Drawing.Printing;
using System.Drawing.Imaging;

namespace AlneDor.ViewModel.Presenter
{
    /// <summary>
    /// 数据分析Model
    /// </summary>
    public partial class DataAnalysisViewModel : ViewModelBase
    {
        #region 私有方法
        /// <summary>
        /// 排序操作
        /// </summary>
        /// <param name="parameter"></param>
        private void SelectedChangeExcute(object parameter)
        {
            // A parameter that is not a string becomes null and matches none of the three
            // branches, so the call does nothing.
            string strParameter = parameter as string;
            // Sort "1" runs only while its own checkbox is checked, and orders by Totality from
            // highest to lowest. Sorts "2" and "3" run on every call with their parameter,
            // whatever their checkbox state.
            if (strParameter == "1" && this.IsChecedone == true)
            {
                // Each sort also filters again by the selected LocationId (0 keeps all), so rows from other
                // locations are dropped from the list for good. The other two sort checkboxes are
                // cleared so only one order shows as active.
                this._lstSChargeSummary = this._lstSChargeSummary.Where(m => this._chargeSummarySC.LocationId == 0 || m.LocationId == this._chargeSummarySC.LocationId).OrderByDescending(z => z.Totality).ToList();
                IsChecedtwo = false;
                IsChecedthree = false;
                this.PrintChargeSummary();
            }
            if (strParameter == "2")
            {
                // This is the only ascending order: names sort alphabetically. The other two put
                // the largest value first, e.g. Totality values 5, 9, 2 become 9, 5, 2.
                this._lstSChargeSummary = this._lstSChargeSummary.Where(m => this._chargeSummarySC.LocationId == 0 || m.LocationId == this._chargeSummarySC.LocationId).OrderBy(z => z.Name).ToList();
                IsChecedone = false;
                IsChecedthree = false;
                this.PrintChargeSummary();
            }
            if (strParameter == "3")
            {
                // Orders by Price, highest first. The list is replaced in place, so a later sort
                // starts from this already filtered list.
                this._lstSChargeSummary = this._lstSChargeSummary.Where(m => this._chargeSummarySC.LocationId == 0 || m.LocationId == this._chargeSummarySC.LocationId).OrderByDescending(z => z.Price).ToList();
                IsChecedone = false;
                IsChecedtwo = false;
                this.PrintChargeSummary();
            }
            
        }
        /// <summary>
        /// 报表打印
        /// </summary>
        private void PrintChargeSummary()
        {
            // A null list becomes an empty one, so the report gets a collection and can draw with
            // no rows.
            if (_lstSChargeSummary == null)
                _lstSChargeSummary = new List<uspChargeSummary>();
            // "ChargeSummary" has to match a dataset name in the report definition chosen below,
            // or the report cannot bind its rows.
            ReportDataSource rds = new ReportDataSource("ChargeSummary", _lstSChargeSummary);
            List<ReportParameter> lstReportParameter = new List<ReportParameter>();
            // Date drops the time of day, so a BeginTime of 14:30 goes to the report as that day
            // at midnight. The text format follows the current culture.
            lstReportParameter.Add(new ReportParameter("BeginTime", _chargeSummarySC.BeginTime.Date.ToString()));
            lstReportParameter.Add(new ReportParameter("EndTime", _chargeSummarySC.EndTime.Date.ToString()));
            // LocationId 0 stands for all locations. In that case the report gets no LocationName
            // parameter at all, not an empty one.
            if (this._chargeSummarySC.LocationId != 0)
            {
                lstReportParameter.Add(new ReportParameter("LocationName", _chargeSummarySC.LocationName));
            }
            // The report to show is looked up in printType by its Chinese title. That key must
            // exist there.
            ReportShow(AlneDor.Config.Common.Common.printType["收费摘要报表"], rds, lstReportParameter);
        }
        /// <summary>
        /// 切换报表显示
        /// </summary>
        /// <param name="para"></param>
        private void ChargeSummaryReportChangedExcute(object para)
        {
            // Any argument that is not a Panel is ignored.
            if (para is Panel)
            {
                // Gathers every CheckBox under the panel, however deeply it is nested, so the
                // report choice can be read from whichever box is checked.
                List<Visual> lstVisual = AlneDor.Config.Common.ControlHelper.GetDescendantByType((Panel)para, typeof(System.Windows.Controls.CheckBox));
                foreach (Visual item in lstVisual)
                {
                    CheckBox cb = (CheckBox)item;
                    // IsChecked is a nullable bool. GetValueOrDefault gives false for both
                    // unchecked and indeterminate, so only a box that is truly checked passes.
                    if (cb.IsChecked.GetValueOrDefault() && cb.IsChecked.HasValue)
                    {
                        // Tag has to hold an integer as text, because int.Parse throws on anything
                        // else. If more than one box is checked, the report is redrawn once per
                        // box and the last box's Tag is the SelectedIndex that stays.
                        ChargeSummarySC.SelectedIndex = int.Parse(cb.Tag.ToString());
                        this.PrintChargeSummary();
                    }
                }
            }
        }
        /// <summary>
        /// Called on key-down from an item picker. If the sender is a BsItemControl with a selected
        /// item, that item's ID becomes the charge summary item filter and FilterChargeSummary runs
        /// again. Any other sender, or no selection, leaves the filter as it was.
        /// </summary>
        private void BsItem_KeyDownEvent(AlneDor.MvvmFrame.Auxiliary.EventInformation<RoutedEventArgs> eventInfo)
        {
            if (eventInfo != null && eventInfo.Sender != null && eventInfo.Sender is BsItemControl)
            {
                BsItemControl ctr = eventInfo.Sender as BsItemControl;
                if (ctr.SelectBsItemInfo != null)
                {
                    _chargeSummarySC.ItemId = ctr.SelectBsItemInfo.ID;
                    FilterChargeSummary();
                }
            }
        }
        /// <summary>
        /// 医生未到分析
        /// </summary>
        private void SearchFollowPatient()
        {
            // Only the dates are compared, so a begin and end on the same day is accepted. If the
            // range is reversed, a message is shown and the lists and report from earlier searches
            // stay unchanged.
            if (_followPatientSC.BeginTime.Date > _followPatientSC.EndTime.Date)
            {
                FrmMessageRemind.Show("结束时间必须在开始时间之后！", "系统提示");
            }
            else
            {
                // Without Global.CanSeeIllness, rows flagged IsHideIllness are removed right after
                // the query. They never reach _lstAllFollowPatient, so later filtering cannot
                // bring them back.
                if (Global.CanSeeIllness)
                {
                    // If the user may pick a location, the query passes 0 and FilterFollowPatient
                    // narrows by location later. Otherwise the query itself is limited to the
                    // criteria's LocationId.
                    if (this.CanSelectLocation)
                    {
                        // The upper bound passed is the day after EndTime. For example, an end on
                        // the 10th sends the 11th, so the whole end day lies before the bound.
                        _lstAllFollowPatient = DataAnalysis.GetFollowPatient(this._followPatientSC.BeginTime,
                         this._followPatientSC.EndTime.AddDays(1), 0);
                    }
                    else
                    {
                        _lstAllFollowPatient = DataAnalysis.GetFollowPatient(this._followPatientSC.BeginTime,
                          this._followPatientSC.EndTime.AddDays(1), this._followPatientSC.LocationId);
                    }

                }
                else
                {
                    if (this.CanSelectLocation)
                    {
                        _lstAllFollowPatient = DataAnalysis.GetFollowPatient(this._followPatientSC.BeginTime,
                         this._followPatientSC.EndTime.AddDays(1), 0).Where(t => t.IsHideIllness == false).ToList();
                    }
                    else
                    {
                        _lstAllFollowPatient = DataAnalysis.GetFollowPatient(this._followPatientSC.BeginTime,
                          this._followPatientSC.EndTime.AddDays(1), this._followPatientSC.LocationId).Where(t => t.IsHideIllness == false).ToList();
                    }
                }
                // This runs only after a successful query. If the result is null,
                // FilterFollowPatient returns at once and no report is drawn.
                FilterFollowPatient();
            }
        }
        //过滤操作
        public void FilterFollowPatient()
        {
            // Both the query result and the location list are required, because the location name
            // lookup below uses LstBsLocation. If either is null, nothing is filtered or printed.
            if (_lstAllFollowPatient == null || LstBsLocation == null)
                return;
            // Filtering works on a deep copy, so each run starts again from the full query result.
            // A wider location or doctor choice can then bring rows back without a new query.
            _lstSCFollowPatient = _lstAllFollowPatient.DeepClone() as List<uspFollowPatient>;
            // Location narrowing applies only when the user may choose a location and has picked a
            // specific one. Otherwise the query has already limited the location, or all locations
            // are wanted.
            if (this.CanSelectLocation && FollowPatientSC.LocationId > 0)
            {
                // The selected ID has to be present in LstBsLocation, because Find returns null
                // for a missing ID and reading Name would then throw. The name is saved for the
                // report's LocationName parameter.
                FollowPatientSC.LocationName = LstBsLocation.Find(m => m.ID == this._followPatientSC.LocationId).Name;
                
                this._lstSCFollowPatient = this._lstSCFollowPatient.Where(m => m.LocationID == this._followPatientSC.LocationId).ToList();
            }
            // A DoctorId of 0 or less keeps every doctor.
            if (this._followPatientSC.DoctorId > 0)
            {
                this._lstSCFollowPatient = this._lstSCFollowPatient.Where(m => m.DoctorID == this._followPatientSC.DoctorId).ToList();
            }
            this.PrintFollowPatient();
        }
        #endregion
        #region 报表打印
        private void PrintFollowPatient()
        {
            // A null list becomes an empty one, so the report still draws with no rows.
            if (_lstSCFollowPatient == null)
                _lstSCFollowPatient = new List<uspFollowPatient>();
            ReportDataSource rds = new ReportDataSource("FollowPatient", _lstSCFollowPatient);
            List<ReportParameter> lstReportParameter = new List<ReportParameter>();
            // Unlike the charge summary, BeginTime keeps its time of day here, while EndTime is
            // cut down to the date.
            lstReportParameter.Add(new ReportParameter("BeginTime", _followPatientSC.BeginTime.ToString()));
            lstReportParameter.Add(new ReportParameter("EndTime", _followPatientSC.EndTime.Date.ToString()));
            // The LocationName parameter is sent only for a specific location. It carries whatever
            // name FilterFollowPatient stored last.
            if (this._followPatientSC.LocationId != 0)
            {
                lstReportParameter.Add(new ReportParameter("LocationName", _followPatientSC.LocationName));
            }
            // Shows the report titled as overdue patients who did not come, looked up by that key
            // in printType.
            ReportShow(AlneDor.Config.Common.Common.printType["逾期未到病人"], rds, lstReportParameter);
        }
        #endregion
        #region 日期选择
        /// <summary>
        /// Sets the BeginTime of the criteria object for the current SubTabItemIndex from a preset
        /// label. It then sets EndTime to dtNow on all fourteen criteria objects, whichever tab is
        /// active. Indices without a case, such as 4, 14 or 15, and index 12, which is listed but
        /// empty, keep their BeginTime. They still get the new EndTime.
        /// </summary>
        private void SelectedDatePickChanged(object parameter)
        {
            if (parameter != null && parameter is ComboBoxItem)
            {
                ComboBoxItem item = parameter as ComboBoxItem;
                if (item != null && item != null)
                {
                    // The item's text is matched against fixed Chinese labels. Any other text
                    // falls to default, and only the EndTime reset below takes effect.
                    string content = item.Content.ToString();
                    switch (content)
                    {
                        // "Today": the begin is dtNow itself, with its time of day unchanged.
                        case "今天":
                            switch (this.SubTabItemIndex)
                            {
                                case 1:
                                    this.ChargeStatisticsSC.BeginTime = dtNow;
                                    break;
                                case 2:
                                    this.CarrearagePatSC.BeginTime = dtNow;
                                    break;
                                case 3:
                                    this.CNewReturnPatSC.BeginTime = dtNow;
                                    break;
                                case 5:
                                    this.ChargeFeezyAmountSC.BeginTime = dtNow;
                                    break;
                                case 6:
                                    this.CemberBalanceSC.BeginTime = dtNow;
                                    break;
                                case 7:
                                    this.WorkloadStatisticsSC.BeginTime = dtNow;
                                    break;
                                case 8:
                                    this.PatientSourceSC.BeginTime = dtNow;
                                    break;
                                case 9:
                                    this.ChargeSummarySC.BeginTime = dtNow;
                                    break;
                                case 10:
                                    this.FollowPatientSC.BeginTime = dtNow;
                                    break;
                                case 11:
                                    this.ReceptionSC.BeginTime = dtNow;
                                    break;
                                case 12:
                                    break;
                                case 13:
                                    this.HuStockSC.BeginTime = dtNow;
                                    break;
                                case 16:
                                    this.CemberOuChargeSC.BeginTime = dtNow;
                                    break;
                                case 17:
                                    this.CemberSpeReport.BeginTime = dtNow;
                                    break;
                                case 18:
                                    this.MzregStatisticsSC.BeginTime = dtNow;
                                    break;
                            }
                            break;
                        // "Yesterday": the begin is one day before dtNow, with the same time of
                        // day.
                        case "昨天":
                            switch (this.SubTabItemIndex)
                            {
                                case 1:
                                    this.ChargeStatisticsSC.BeginTime = dtNow.AddDays(-1);
                                    break;
                                case 2:
                                    this.CarrearagePatSC.BeginTime = dtNow.AddDays(-1);
                                    break;
                                case 3:
                                    this.CNewReturnPatSC.BeginTime = dtNow.AddDays(-1);
                                    break;
                                case 5:
                                    this.ChargeFeezyAmountSC.BeginTime = dtNow.AddDays(-1);
                                    break;
                                case 6:
                                    this.CemberBalanceSC.BeginTime = dtNow.AddDays(-1);
                                    break;
                                case 7:
                                    this.WorkloadStatisticsSC.BeginTime = dtNow.AddDays(-1);
                                    break;
                                case 8:
                                    this.PatientSourceSC.BeginTime = dtNow.AddDays(-1);
                                    break;
                                case 9:
                                    this.ChargeSummarySC.BeginTime = dtNow.AddDays(-1);
                                    break;
                                case 10:
                                    this.FollowPatientSC.BeginTime = dtNow.AddDays(-1);
                                    break;
                                case 11:
                                    this.ReceptionSC.BeginTime = dtNow.AddDays(-1);
                                    break;
                                case 12:
                                    break;
                                case 13:
                                    this.HuStockSC.BeginTime = dtNow.AddDays(-1);
                                    break;
                                case 16:
                                    this.CemberOuChargeSC.BeginTime = dtNow.AddDays(-1);
                                    break;
                                case 17:
                                    this.CemberSpeReport.BeginTime = dtNow.AddDays(-1);
                                    break;
                                case 18:
                                    this.MzregStatisticsSC.BeginTime = dtNow.AddDays(-1);
                                    break;
                            }
                            break;
                        // "This week": the begin moves back by as many days as GetDayOfWeek
                        // returns for today's weekday. When it returns 0, the begin is dtNow.
                        case "本周":
                            DayOfWeek dw = dtNow.DayOfWeek;
                            int dayOfWeek = this.GetDayOfWeek(dw);
                            switch (this.SubTabItemIndex)
                            {
                                case 1:
                                    this.ChargeStatisticsSC.BeginTime = dtNow.AddDays(-dayOfWeek);
                                    break;
                                case 2:
                                    this.CarrearagePatSC.BeginTime = dtNow.AddDays(-dayOfWeek);
                                    break;
                                case 3:
                                    this.CNewReturnPatSC.BeginTime = dtNow.AddDays(-dayOfWeek);
                                    break;
                                case 5:
                                    this.ChargeFeezyAmountSC.BeginTime = dtNow.AddDays(-dayOfWeek);
                                    break;
                                case 6:
                                    this.CemberBalanceSC.BeginTime = dtNow.AddDays(-dayOfWeek);
                                    break;
                                case 7:
                                    this.WorkloadStatisticsSC.BeginTime = dtNow.AddDays(-dayOfWeek);
                                    break;
                                case 8:
                                    this.PatientSourceSC.BeginTime = dtNow.AddDays(-dayOfWeek);
                                    break;
                                case 9:
                                    this.ChargeSummarySC.BeginTime = dtNow.AddDays(-dayOfWeek);
                                    break;
                                case 10:
                                    this.FollowPatientSC.BeginTime = dtNow.AddDays(-dayOfWeek);
                                    break;
                                case 11:
                                    this.ReceptionSC.BeginTime = dtNow.AddDays(-dayOfWeek);
                                    break;
                                case 12:
                                    break;
                                case 13:
                                    this.HuStockSC.BeginTime = dtNow.AddDays(-dayOfWeek);
                                    break;
                                case 16:
                                    this.CemberOuChargeSC.BeginTime = dtNow.AddDays(-dayOfWeek);
                                    break;
                                case 17:
                                    this.CemberSpeReport.BeginTime = dtNow.AddDays(-dayOfWeek);
                                    break;
                                case 18:
                                    this.MzregStatisticsSC.BeginTime = dtNow.AddDays(-dayOfWeek);
                                    break;
                            }
                            break;
                        case "本月":
                            // "This month": going back Day - 1 days lands on the first of the
                            // month. For example, on the 17th, day is 16 and the begin is the 1st.
                            // The time of day comes from dtNow.
                            int day = dtNow.Day - 1;
                            switch (this.SubTabItemIndex)
                            {
                                case 1:
                                    this.ChargeStatisticsSC.BeginTime = dtNow.AddDays(-day);
                                    break;
                                case 2:
                                    this.CarrearagePatSC.BeginTime = dtNow.AddDays(-day);
                                    break;
                                case 3:
                                    this.CNewReturnPatSC.BeginTime = dtNow.AddDays(-day);
                                    break;
                                case 5:
                                    this.ChargeFeezyAmountSC.BeginTime = dtNow.AddDays(-day);
                                    break;
                                case 6:
                                    this.CemberBalanceSC.BeginTime = dtNow.AddDays(-day);
                                    break;
                                case 7:
                                    this.WorkloadStatisticsSC.BeginTime = dtNow.AddDays(-day);
                                    break;
                                case 8:
                                    this.PatientSourceSC.BeginTime = dtNow.AddDays(-day);
                                    break;
                                case 9:
                                    this.ChargeSummarySC.BeginTime = dtNow.AddDays(-day);
                                    break;
                                case 10:
                                    this.FollowPatientSC.BeginTime = dtNow.AddDays(-day);
                                    break;
                                case 11:
                                    this.ReceptionSC.BeginTime = dtNow.AddDays(-day);
                                    break;
                                case 12:
                                    break;
                                case 13:
                                    this.HuStockSC.BeginTime = dtNow.AddDays(-day);
                                    break;
                                case 16:
                                    this.CemberOuChargeSC.BeginTime = dtNow.AddDays(-day);
                                    break;
                                case 17:
                                    this.CemberSpeReport.BeginTime = dtNow.AddDays(-day);
                                    break;
                                case 18:
                                    this.MzregStatisticsSC.BeginTime = dtNow.AddDays(-day);
                                    break;
                            }
                            break;
                        case "本季":
                            // "This quarter": the month is mapped to the first month of its
                            // quarter, e.g. 8 becomes 7, 11 becomes 10 and 2 becomes 1.
                            int Quarter = dtNow.Month;
                            if (Quarter >= 1 && Quarter < 4)
                                Quarter = 1;
                            else if (Quarter >= 4 && Quarter < 7)
                                Quarter = 4;
                            else if (Quarter >= 7 && Quarter < 10)
                                Quarter = 7;
                            else if (Quarter >= 10 && Quarter <= 12)
                                Quarter = 10;

                            // The quarter start is built as text in year-month-1 form and parsed.
                            // Unlike the today, yesterday, week and month presets, it is fixed at
                            // midnight.
                            DateTime QuarterFirstDay = DateTime.Parse(dtNow.Year.ToString() + "-" + Quarter + "-1 00:00:00");
                            switch (this.SubTabItemIndex)
                            {
                                case 1:
                                    this.ChargeStatisticsSC.BeginTime = QuarterFirstDay;
                                    break;
                                case 2:
                                    this.CarrearagePatSC.BeginTime = QuarterFirstDay;
                                    break;
                                case 3:
                                    this.CNewReturnPatSC.BeginTime = QuarterFirstDay;
                                    break;
                                case 5:
                                    this.ChargeFeezyAmountSC.BeginTime = QuarterFirstDay;
                                    break;
                                case 6:
                                    this.CemberBalanceSC.BeginTime = QuarterFirstDay;
                                    break;
                                case 7:
                                    this.WorkloadStatisticsSC.BeginTime = QuarterFirstDay;
                                    break;
                                case 8:
                                    this.PatientSourceSC.BeginTime = QuarterFirstDay;
                                    break;
                                case 9:
                                    this.ChargeSummarySC.BeginTime = QuarterFirstDay;
                                    break;
                                case 10:
                                    this.FollowPatientSC.BeginTime = QuarterFirstDay;
                                    break;
                                case 11:
                                    this.ReceptionSC.BeginTime = QuarterFirstDay;
                                    break;
                                case 12:
                                    break;
                                case 13:
                                    this.HuStockSC.BeginTime = QuarterFirstDay;
                                    break;
                                case 16:
                                    this.CemberOuChargeSC.BeginTime = QuarterFirstDay;
                                    break;
                                case 17:
                                    this.CemberSpeReport.BeginTime = QuarterFirstDay;
                                    break;
                                case 18:
                                    this.MzregStatisticsSC.BeginTime = QuarterFirstDay;
                                    break;
                            }
                            break;
                        case "本年":
                            // "This year": January 1 of dtNow's year at midnight, built from text
                            // just like the quarter start.
                            DateTime YearFirstDay = Convert.ToDateTime(dtNow.Year.ToString() + "-1-1 00:00:00");
                            switch (this.SubTabItemIndex)
                            {
                                case 1:
                                    this.ChargeStatisticsSC.BeginTime = YearFirstDay;
                                    break;
                                case 2:
                                    this.CarrearagePatSC.BeginTime = YearFirstDay;
                                    break;
                                case 3:
                                    this.CNewReturnPatSC.BeginTime = YearFirstDay;
                                    break;
                                case 5:
                                    this.ChargeFeezyAmountSC.BeginTime = YearFirstDay;
                                    break;
                                case 6:
                                    this.CemberBalanceSC.BeginTime = YearFirstDay;
                                    break;
                                case 7:
                                    this.WorkloadStatisticsSC.BeginTime = YearFirstDay;
                                    break;
                                case 8:
                                    this.PatientSourceSC.BeginTime = YearFirstDay;
                                    break;
                                case 9:
                                    this.ChargeSummarySC.BeginTime = YearFirstDay;
                                    break;
                                case 10:
                                    this.FollowPatientSC.BeginTime = YearFirstDay;
                                    break;
                                case 11:
                                    this.ReceptionSC.BeginTime = YearFirstDay;
                                    break;
                                case 12:
                                    break;
                                case 13:
                                    this.HuStockSC.BeginTime = YearFirstDay;
                                    break;
                                case 16:
                                    this.CemberOuChargeSC.BeginTime = YearFirstDay;
                                    break;
                                case 17:
                                    this.CemberSpeReport.BeginTime = YearFirstDay;
                                    break;
                                case 18:
                                    this.MzregStatisticsSC.BeginTime = YearFirstDay;
                                    break;
                            }
                            break;
                        default:
                            break;
                    }//switch
                }//if
                // EndTime moves to dtNow on every criteria object, not only the active tab's. A
                // preset chosen on one tab therefore also changes the end bound of every other
                // tab.
                this.ChargeStatisticsSC.EndTime = dtNow;
                this.CarrearagePatSC.EndTime = dtNow;
                this.CNewReturnPatSC.EndTime = dtNow;
                this.ChargeFeezyAmountSC.EndTime = dtNow;
                this.CemberBalanceSC.EndTime = dtNow;
                this.WorkloadStatisticsSC.EndTime = dtNow;
                this.PatientSourceSC.EndTime = dtNow;
                this.ChargeSummarySC.EndTime = dtNow;
                this.FollowPatientSC.EndTime = dtNow;
                this.HuStockSC.EndTime = dtNow;
                this.ReceptionSC.EndTime = dtNow;
                this.CemberOuChargeSC.EndTime = dtNow;
                this.CemberSpeReport.EndTime = dtNow;
                this.MzregStatisticsSC.EndTime = dtNow;

                // Each property is assigned to itself so its setter runs again. The begin and end
                // times above were changed inside these objects without going through these
                // setters.
                this.ChargeStatisticsSC=this.ChargeStatisticsSC;
                this.CarrearagePatSC = this.CarrearagePatSC;
                this.CNewReturnPatSC = this.CNewReturnPatSC;
                this.ChargeFeezyAmountSC = this.ChargeFeezyAmountSC;
                this.CemberBalanceSC = this.CemberBalanceSC;
                this.WorkloadStatisticsSC = this.WorkloadStatisticsSC;
                this.PatientSourceSC = this.PatientSourceSC;
                this.ChargeSummarySC = this.ChargeSummarySC;
                this.FollowPatientSC = this.FollowPatientSC;
                this.ReceptionSC = this.ReceptionSC;
                this.HuStockSC = this.HuStockSC;
                this.CemberOuChargeSC = this.CemberOuChargeSC ;
                this.CemberSpeReport = this.CemberSpeReport;
                this.MzregStatisticsSC = this.MzregStatisticsSC;
            }
        }
        #endregion
        #region 综合报表统计
        /// <summary>
        /// 日结数据打印内部
        /// </summary>
        private void SearchDaliyReport()
        {
            // The header comes from the logged-in user's location and user name plus the chosen
            // report date. The date is turned into text with its time part included.
            List<ReportParameter> lstParameter = new List<ReportParameter>();
            lstParameter.Add(new ReportParameter("ClinicName", UserProfiles.LocationName));
            lstParameter.Add(new ReportParameter("OperName", UserProfiles.UserName));
            lstParameter.Add(new ReportParameter("ReportDate", _dateOfDaliyReport.ToString()));            
            // The payment-method totals come back as a single object. They are wrapped in a
            // one-item list to serve as the DaliySubReport dataset. If the query returns null,
            // that list holds one null entry.
            PayWayAccountOfDaliyReport subData= DataAnalysis.GetPayWayCountOfDaliyReport(UserProfiles.LocationID, _dateOfDaliyReport);
            _lstSubDateOfDaliyReport = new List<PayWayAccountOfDaliyReport>();
            _lstSubDateOfDaliyReport.Add(subData);
            
            // The item and ancillary revenue lists use the same location and date as the totals
            // above. A null result from either is replaced with an empty list below, so the report
            // still renders.
            this._lstDateOfDaliyReport = DataAnalysis.GetInvItemOfDaliyReport(UserProfiles.LocationID, _dateOfDaliyReport);
            this._lstAncillaryDateOfDaliyReport = DataAnalysis.GetAncillaryRevenue(UserProfiles.LocationID, _dateOfDaliyReport);
            if (_lstDateOfDaliyReport == null)
            {
                _lstDateOfDaliyReport = new List<InvItemOfDaliyReport>();
            }
            if (_lstAncillaryDateOfDaliyReport  == null)
            {
                _lstAncillaryDateOfDaliyReport = new List<AncillaryRevenue>();
            }
            // Three named datasets go to ReportShow1 together. Each name has to match a dataset in
            // the daily settlement report definition.
            List<ReportDataSource> rds = new List<ReportDataSource>();
            ReportDataSource rds1 = new ReportDataSource("DaliyReport", _lstDateOfDaliyReport);
            ReportDataSource rds2 = new ReportDataSource("AncillaryRevenue", _lstAncillaryDateOfDaliyReport);  
            ReportDataSource rds3 = new ReportDataSource("DaliySubReport", _lstSubDateOfDaliyReport);
            rds.Add(rds1);
            rds.Add(rds2);
            rds.Add(rds3); 
            this.ReportShow1(AlneDor.Config.Common.Common.printType["日结数据统计报表"], rds, lstParameter);
        }
        #endregion
        #region 诊区操作工作量统计
        /// <summary>
        /// 综合报表统计
        /// </summary>
        private void SearchReceptionReport()
        {
            // The query uses the workload statistics criteria for location and dates, not
            // ReceptionSC. The result becomes the unfiltered source for FilterReceptionReport.
            this._lstAllReceptionReport = DataAnalysis.GetReceptionReport(_workloadStatisticsSC.LocationId,
                 _workloadStatisticsSC.BeginTime, _workloadStatisticsSC.EndTime);
            FilterReceptionReport();
        }
        /// <summary>
        /// 查找诊区操作工作量统计
        /// </summary>
        private void FilterReceptionReport()
        {
            // SelectedIndex 1 leaves _lstReceptionReport as it was. Index 2 filters by
            // ReceptionSC's doctor. Every other index filters by the workload criteria's doctor.
            // No report is drawn here, and a null source list makes cases 2 and default return
            // without a change.
            switch (this.ReceptionSC.SelectedIndex)
            {
                case 1:
                    break;
                case 2:
                    if (_lstAllReceptionReport == null)
                        return;
                    // A deep copy keeps _lstAllReceptionReport whole, so a later doctor change can
                    // widen the result again without a new query.
                    this._lstReceptionReport = _lstAllReceptionReport.DeepClone() as List<ReceptionReport>;
                    // A DoctorId of 0 or less keeps all doctors.
                    if (this._receptionSC.DoctorId > 0)
                    {
                        this._lstReceptionReport = this._lstReceptionReport.Where(m => m.DoctorId == this._receptionSC.DoctorId).ToList();
                    }
                    break;
                default:
                    if (_lstAllReceptionReport == null)
                        return;
                    this._lstReceptionReport = _lstAllReceptionReport.DeepClone() as List<ReceptionReport>;
                    if (this._workloadStatisticsSC.DoctorId > 0)
                    {
                        this._lstReceptionReport = this._lstReceptionReport.Where(m => m.DoctorId == this._workloadStatisticsSC.DoctorId).ToList();
                    }
                    break;
            }
        }
        #endregion
    }
}
