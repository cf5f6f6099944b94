/*
 * Runs the data analysis screen. A view model runs the queries and hands report data back through
 * two callbacks set in the constructor. This control then loads the matching local report into its
 * single reportViewer. ShowReportViewer and ShowReportViewer1 reset the viewer, pick the report
 * file from the data source name, and attach the data, parameters and subreport data before
 * rendering. The subreport list is kept in a field because the SubreportProcessing handler reads
 * it later, during rendering. Export reads the data already in the viewer, checks per tab that it
 * is not empty, renders it to Excel and saves it, while key handlers clear patient, card or item
 * criteria and rerun the matching query.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Microsoft.Reporting.WinForms;
using System.Diagnostics;
using System.IO;
using Microsoft.Win32;
using AlneDor.Client.Base;
using AlneDor.ViewModel.Presenter;
using AlneDor.Reports;
using AlneDor.Model.Custom;
using AlneDor.Model;

namespace AlneDor.MainWindow
{
    /// <summary>
    /// DataAnalysis.xaml 的交互逻辑
    /// </summary>
    public partial class DataAnalysis : UserControl
    {
        /// <summary>
        /// Created in the constructor and also set as DataContext, so bindings and these handlers
        /// work on the same instance.
        /// </summary>
        private DataAnalysisViewModel _viewModel;
        /// <summary>
        /// Starts as an empty list, so the subreport handler adds nothing until a report with
        /// detail data is shown. Each call that passes detailDataSource replaces it.
        /// </summary>
        List<ReportDataSource> _subDataSource = new List<ReportDataSource>(); //子报表
        public DataAnalysis()
        {
            // Must run first because it creates reportViewer, itemControl and cobPatientSource,
            // which the lines below and every handler use.
            InitializeComponent();
            _viewModel = new DataAnalysisViewModel();
            // The view model calls these delegates to show results: ReportShow passes one data
            // source and ReportShow1 passes a list of them.
            _viewModel.ReportShow = ShowReportViewer;
            _viewModel.ReportShow1 = ShowReportViewer1;
            DataContext = _viewModel;
            InitItemControl(); //初始化项目控件
            // The condition text holds the @0 placeholder, and WhereArgs carries its single value
            // separately.
            cobPatientSource.Where = "UseType = @0";
            cobPatientSource.WhereArgs = new object[] {
                "病人来源"
            };
        }
        /// <summary>
        /// 显示一个报表
        /// </summary>
        /// <param name="index"></param>
        /// <param name="dataSourse"></param>
        /// <param name="reportParameters"></param>
        /// <param name="detailDataSource">可以为null</param>
        private void ShowReportViewer(int index, ReportDataSource dataSourse, List<ReportParameter> reportParameters, IEnumerable detailDataSource)
        {
            // With the default isReset, the viewer is reset here. This clears the previous report
            // definition, data sources and parameters before the new report loads. The index does
            // not change which viewer comes back.
            ReportViewer rv = SelectReportViewer(index);
            if (rv == null)
                return;
            if (dataSourse != null)
            {
                // The data source name doubles as the report file key, so it must match a report
                // file that ReportHelper can locate. Clearing first stops data from the last
                // report from staying beside the new one.
                rv.LocalReport.ReportPath = ReportHelper.GetReportFilePath(dataSourse.Name);
                rv.LocalReport.DataSources.Clear();
                rv.LocalReport.DataSources.Add(dataSourse);
            }
            else
            {
                // With no data, the viewer still loads the ChargeFeezyAmountMain report, but with
                // no data sources attached.
                rv.LocalReport.ReportPath = ReportHelper.GetReportFilePath("ChargeFeezyAmountMain");
                rv.LocalReport.DataSources.Clear();
            }
            if (reportParameters != null)
            {
                // Set after ReportPath because the parameters have to match those declared in the
                // report definition just loaded.
                rv.LocalReport.SetParameters(reportParameters);
            }
            if (detailDataSource != null)
            {
                // Stored in the field rather than used here because SubreportProcessing fires
                // later, once per subreport, while RefreshReport renders.
                _subDataSource = detailDataSource as List<ReportDataSource>;

                rv.LocalReport.SubreportProcessing += LocalReport_SubreportProcessing;
            }
            // Print layout at page width, after which RefreshReport renders with everything set
            // above.
            rv.SetDisplayMode(DisplayMode.PrintLayout);
            rv.ZoomMode = ZoomMode.PageWidth;
            rv.ZoomPercent = 100;
            rv.RefreshReport();
        }
        /// <summary>
        /// Follows the same sequence as ShowReportViewer but attaches several data sources to one
        /// report.
        /// </summary>
        private void ShowReportViewer1(int index, List<ReportDataSource> dataSourse, List<ReportParameter> reportParameters, IEnumerable detailDataSource)
        {
            ReportViewer rv = SelectReportViewer(index);
            if (rv == null)
                return;
            if (dataSourse != null)
            {
                // The report file is named after the first data source, so a non-null list must
                // hold at least one item; an empty list fails on index 0. Every item, the first
                // included, is then attached.
                rv.LocalReport.ReportPath = ReportHelper.GetReportFilePath(dataSourse[0].Name);
                rv.LocalReport.DataSources.Clear();
                foreach (ReportDataSource item in dataSourse)
                {
                    rv.LocalReport.DataSources.Add(item);
                }
            }
            else
            {
                rv.LocalReport.ReportPath = ReportHelper.GetReportFilePath("ChargeFeezyAmountMain");
                rv.LocalReport.DataSources.Clear();
            }
            if (reportParameters != null)
            {
                rv.LocalReport.SetParameters(reportParameters);
            }
            if (detailDataSource != null)
            {
                _subDataSource = detailDataSource as List<ReportDataSource>;

                rv.LocalReport.SubreportProcessing += LocalReport_SubreportProcessing;
            }
            rv.SetDisplayMode(DisplayMode.PrintLayout);
            rv.ZoomMode = ZoomMode.PageWidth;
            rv.ZoomPercent = 100;
            rv.RefreshReport();
        }
        /// <summary>
        /// Every index returns the same reportViewer. Export passes isReset false so the data
        /// already loaded stays in place for reading.
        /// </summary>
        private ReportViewer SelectReportViewer(int index, bool isReset = true)
        {
            if (isReset)
                this.reportViewer.Reset();
            return this.reportViewer;
        }
        /// <summary>
        /// Each subreport request receives every stored data source, whichever subreport is asking.
        /// </summary>
        private void LocalReport_SubreportProcessing(object sender, SubreportProcessingEventArgs e)
        {
            foreach (ReportDataSource dataSource in _subDataSource)
            {
                e.DataSources.Add(dataSource);
            }
        }
        private void txtCardNo_KeyUp(object sender, KeyEventArgs e)
        {
            // Acts only once the field has been emptied with Backspace or Delete. Typing, or
            // deleting while text remains, leaves the criteria alone.
            if (txtCardNo.IsTextEmpty()
                && (e.Key == Key.Back || e.Key == Key.Delete))
            {
                // A zero id and an empty name remove the patient criterion, and the statistics
                // query reruns without it.
                _viewModel.ChargeStatisticsSC.PatId = 0;
                _viewModel.ChargeStatisticsSC.PatName = "";
                //查询患者的表格数据
                _viewModel.FilterChargeStatistics();
            }
        }

        private void txtPat_KeyUp(object sender, KeyEventArgs e)
        {
            if (txtPat.IsTextEmpty()
                && (e.Key == Key.Back || e.Key == Key.Delete))
            {
                // Same reset as the card number field, applied to the arrears patient criteria and
                // the arrears query.
                _viewModel.CarrearagePatSC.PatId = 0;
                _viewModel.CarrearagePatSC.PatName = "";
                //查询患者的表格数据
                _viewModel.FilterArrear();
            }
        }
        /// <summary>
        ///  导出
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ExportButton_Click(object sender, RoutedEventArgs e)
        {
            // false skips Reset, which would drop the data sources this export reads. Nothing is
            // exported when the viewer holds no data.
            ReportViewer rv = SelectReportViewer(_viewModel.SubTabItemIndex, false);
            if (rv == null
                || rv.LocalReport.DataSources == null
                || rv.LocalReport.DataSources.Count == 0)
                return;
            // The suggested file name is the current local time, so repeated exports propose
            // different names.
            string timeStamp = GetTimeStamp();
            SaveFileDialog dialog = new SaveFileDialog();
            dialog.Filter = "Excel|*.xls";
            dialog.AddExtension = true;
            dialog.OverwritePrompt = true;
            dialog.CheckPathExists = true;
            dialog.FileName = timeStamp;
            // Only the first data source is checked, together with the current tab index and that
            // source's name.
            object o = rv.LocalReport.DataSources[0].Value;
            if (!IsDataNull(_viewModel.SubTabItemIndex, o, rv.LocalReport.DataSources[0].Name)) return;
            Warning[] warnings;
            string[] streamids;
            string mimeType, encoding, extension;

            // The report is rendered to Excel bytes before the dialog opens, so cancelling the
            // dialog throws away rendering already done.
            byte[] bytes = rv.LocalReport.Render("Excel", null, out mimeType, out encoding, out extension, out streamids, out warnings);
            if (dialog.ShowDialog().Value)
            {
                string fileName = dialog.FileName;
                rv.LocalReport.ListRenderingExtensions();
                // FileMode.Create replaces an existing file, and the dialog has already asked the
                // user to confirm overwriting.
                using (FileStream fs = new FileStream(fileName, FileMode.Create))
                {
                    fs.Write(bytes, 0, bytes.Length);
                }
                if (FrmMessageBox.ShowDialog("成功导出Excel文件！\r\n" + fileName + "\r\n要现在打开文件吗？", "系统提示") == true)
                {
                    // Opens the saved file with whatever program the system associates with .xls.
                    Process.Start(fileName);
                }
            }
        }
        /// <summary>
        /// 检验查询数据源是否null
        /// </summary>
        /// <param name="index"></param>
        /// <param name="obj"></param>
        /// <param name="TypeName"></param>
        /// <returns></returns>
        public bool IsDataNull(int index, object obj, string TypeName)
        {
            // Returns false after warning the user when the list for this tab is null or empty,
            // and true otherwise, so true means the export may go on. obj must be the list type
            // that the branch expects for this index and name, because each branch casts directly.
            // Indexes without a case, such as 0 or 4, return true.
            switch (index)
            {
                case 1://统计
                    List<uspChargeStatistics> l = (List<uspChargeStatistics>)obj;
                    if (l == null || l.Count == 0)
                    {
                        FrmMessageRemind.Show("数据为空，无法导出！", "系统提示");
                        return false;
                    }
                    break;
                case 2://欠费
                    // Tab 2 shows several reports, told apart by data source name. A name not
                    // listed here is not checked and passes.
                    if (TypeName == "CarrearagePat")
                    {
                        List<uspCarrearagePat> carrearagePat = (List<uspCarrearagePat>)obj;
                        if (carrearagePat == null || carrearagePat.Count == 0)
                        {
                            FrmMessageRemind.Show("数据为空，无法导出！", "系统提示");
                            return false;
                        }
                    }
                    else if (TypeName == "RecoveryArrears")
                    {
                        List<uspRecoveryArrears> recoveryArrears = (List<uspRecoveryArrears>)obj;
                        if (recoveryArrears == null || recoveryArrears.Count == 0)
                        {
                            FrmMessageRemind.Show("数据为空，无法导出！", "系统提示");
                            return false;
                        }
                    }
                    else if (TypeName == "CancelArrears")
                    {
                        List<uspCancelArrears> cancelArrears = (List<uspCancelArrears>)obj;
                        if (cancelArrears == null || cancelArrears.Count == 0)
                        {
                            FrmMessageRemind.Show("数据为空，无法导出！", "系统提示");
                            return false;
                        }
                    }
                    else if (TypeName == "CountArrearsByType")
                    {
                        // CountArrearsByType data uses the same row type as CarrearagePat.
                        List<uspCarrearagePat> carrearagePatType = (List<uspCarrearagePat>)obj;
                        if (carrearagePatType == null || carrearagePatType.Count == 0)
                        {
                            FrmMessageRemind.Show("数据为空，无法导出！", "系统提示");
                            return false;
                        }
                    }
                    break;
                case 3://在院病人
                    List<uspCNewReturnPat> CNewReturnPat = (List<uspCNewReturnPat>)obj;
                    if (CNewReturnPat == null || CNewReturnPat.Count == 0)
                    {
                        FrmMessageRemind.Show("数据为空，无法导出！", "系统提示");
                        return false;
                    }
                    break;
                case 5://收款统计
                    List<uspChargeFeezyAmount> uspChargeFeezyAmount = (List<uspChargeFeezyAmount>)obj;
                    if (uspChargeFeezyAmount == null || uspChargeFeezyAmount.Count == 0)
                    {
                        FrmMessageRemind.Show("数据为空，无法导出！", "系统提示");
                        return false;
                    }
                    break;
                case 6://一卡通收费统计
                    List<uspCemberBalance> uspCemberBalance = (List<uspCemberBalance>)obj;
                    if (uspCemberBalance == null || uspCemberBalance.Count == 0)
                    {
                        FrmMessageRemind.Show("数据为空，无法导出！", "系统提示");
                        return false;
                    }
                    break;
                case 7://患者类别
                    // Any name other than PatCategory or ReceptionReport is treated as nurse
                    // charge data.
                    if (TypeName == "PatCategory")
                    {
                        List<uspPatCategory> uspPatCategory = (List<uspPatCategory>)obj;
                        if (uspPatCategory == null || uspPatCategory.Count == 0)
                        {
                            FrmMessageRemind.Show("数据为空，无法导出！", "系统提示");
                            return false;
                        }
                    }
                    else if (TypeName == "ReceptionReport")
                    {
                        List<ReceptionReport> ReceptionReport = (List<ReceptionReport>)obj;
                        if (ReceptionReport == null || ReceptionReport.Count == 0)
                        {
                            FrmMessageRemind.Show("数据为空，无法导出！", "系统提示");
                            return false;
                        }
                    }
                    else
                    {
                        List<uspSCChargeByNurse> ReportByNure = (List<uspSCChargeByNurse>)obj;
                        if (ReportByNure == null || ReportByNure.Count == 0)
                        {
                            FrmMessageRemind.Show("数据为空，无法导出！", "系统提示");
                            return false;
                        }
                    }
                    break;
                case 8://患者来源
                    // Any name other than PatientSourceAnalyse is treated as patient source data.
                    if (TypeName == "PatientSourceAnalyse")
                    {
                        List<uspPatientSourceAnalyse> uspPatientSourceAnalyse = (List<uspPatientSourceAnalyse>)obj;
                        if (uspPatientSourceAnalyse == null || uspPatientSourceAnalyse.Count == 0)
                        {
                            FrmMessageRemind.Show("数据为空，无法导出！", "系统提示");
                            return false;
                        }
                    }
                    else
                    {
                        List<uspPatientSource> uspPatientSource = (List<uspPatientSource>)obj;
                        if (uspPatientSource == null || uspPatientSource.Count == 0)
                        {
                            FrmMessageRemind.Show("数据为空，无法导出！", "系统提示");
                            return false;
                        }
                    }
                    break;
                case 9: //科室收入统计
                    List<uspChargeSummary> uspChargeSummary = (List<uspChargeSummary>)obj;
                    if (uspChargeSummary == null || uspChargeSummary.Count == 0)
                    {
                        FrmMessageRemind.Show("数据为空，无法导出！", "系统提示");
                        return false;
                    }
                    break;
                case 10: //病人随访
                    List<uspFollowPatient> uspFollowPatient = (List<uspFollowPatient>)obj;
                    if (uspFollowPatient == null || uspFollowPatient.Count == 0)
                    {
                        FrmMessageRemind.Show("数据为空，无法导出！", "系统提示"); return false;
                    }
                    break;
                case 11://挂号报表
                    // Tabs 11, 15 and 16 check only the named source, and any other data source on
                    // them passes unchecked.
                    if (TypeName == "ReceptionReport")
                    {
                        List<ReceptionReport> ReceptionReportbyLoc =
                            (List<ReceptionReport>)obj;
                        if (ReceptionReportbyLoc == null || ReceptionReportbyLoc.Count == 0)
                        {
                            FrmMessageRemind.Show("数据为空，无法导出！", "系统提示");
                            return false;
                        }
                    }
                    break;
                case 15:
                    //一卡通消费记录
                    if (TypeName == "CemberConsume")
                    {
                        List<uspCemberComsume> uspCemberComsume = (List<uspCemberComsume>)obj;
                        if (uspCemberComsume == null || uspCemberComsume.Count == 0)
                        {
                            FrmMessageRemind.Show("数据为空，无法导出！", "系统提示"); return false;
                        }
                    }
                    break;
                case 16:
                    //一卡通门诊收费明细
                    if (TypeName == "CemberOuCharge")
                    {
                        List<uspCemberOuCharge> uspCemberOuCharge = (List<uspCemberOuCharge>)obj;
                        if (uspCemberOuCharge == null || uspCemberOuCharge.Count == 0)
                        {
                            FrmMessageRemind.Show("数据为空，无法导出！", "系统提示"); return false;
                        }
                    }
                    break;
            }
            return true;
        }
        private string GetTimeStamp()
        {
            string timeStamp = string.Empty;
            DateTime time = DateTime.Now;
            // Year, then month, day, hour, minute and second padded to two digits, so month 3
            // becomes "03" and a four-digit year gives a 14-digit stamp.
            timeStamp += time.Year.ToString() +
                time.Month.ToString("00") +
                time.Day.ToString("00") +
                time.Hour.ToString("00") +
                time.Minute.ToString("00") +
                time.Second.ToString("00");
            return timeStamp;
        }

        private void Print_Click(object sender, RoutedEventArgs e)
        {
            // Prints whatever report the viewer currently holds, without resetting it.
            this.reportViewer.PrintDialog();
        }

        private void txtCardNo4_KeyUp(object sender, KeyEventArgs e)
        {
            if (txtCardNo4.IsTextEmpty()
                && (e.Key == Key.Back || e.Key == Key.Delete))
            {
                // Clearing the card number sets its id to 0 and reruns the card report query.
                _viewModel.CemberSpeReport.VipCardID = 0;
                _viewModel.SearchCemberSpeReport();
            }
        }
        /// <summary>
        /// This handler checks txtCardNo5 and resets the card with a new
        /// VipCard.
        /// </summary>
        private void txtCardNo5_KeyUp(object sender, KeyEventArgs e)
        {
            if (txtCardNo5.IsTextEmpty()
                && (e.Key == Key.Back || e.Key == Key.Delete))
            {
                // VipCardExe is replaced with a new object rather than edited, then the outpatient
                // charge query reruns.
                _viewModel.VipCardExe = new VipCard();
                _viewModel.SearchCemberOuCharge();

            }
        }
        private void txtCardNo5x_KeyUp(object sender, KeyEventArgs e)
        {
            // Checks whether txtCardNo5 is empty, then clears the balance criterion's card id and
            // reruns the balance query.
            if (txtCardNo5.IsTextEmpty()
                && (e.Key == Key.Back || e.Key == Key.Delete))
            {
                _viewModel.CemberBalanceSC.VipCardID = 0;
                _viewModel.SearchCemberBalance();

            }
        }
        private void itemControl_KeyUp(object sender, KeyEventArgs e)
        {
            // Acts only while an item is selected. TextChanged makes the control re-check its
            // selection against the edited text, and only if no item is left selected is the item
            // filter removed and the summary query rerun.
            if ((e.Key == Key.Delete || e.Key == Key.Back) && _viewModel.ChargeSummarySC.ItemId>0)
            {
                this.itemControl.TextChanged();
                if (this.itemControl.SelectBsItemInfo == null)
                {
                    _viewModel.ChargeSummarySC.ItemId = 0;
                    _viewModel.FilterChargeSummary();
                }
            }
        }
        private void TabControl_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // SelectionChanged bubbles up from child selectors, such as combo boxes inside the
            // tabs. Those events are marked handled here, while the TabControl's own tab changes
            // pass on.
            if (!(e.Source is TabControl))
            {
                e.Handled = true;
            }
        }
        private void InitItemControl()
        {
            // Configures the item picker before use, starting with no selected item.
            this.itemControl.LsInOut = 0;
            this.itemControl.LsRpType = "1.2.3.9";
            this.itemControl.Name = "itemControl";
            this.itemControl.SelectBsItemInfo = null;
            this.itemControl.IsFiltOnlyForSys = true;
        }
    }
}
