/*
 * Loads the expiry-date warning rows for the current house from a login service call as soon as
 * the view model is built, and keeps a row-count summary beside them. Search fills the list first
 * and then rebuilds the summary from it. Print and Export both stop with a message when the list
 * is null or empty. End hands control back through a callback that the caller sets.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Linq;
using Microsoft.Reporting.WinForms;
using AlneDor.Client.Base;
using AlneDor.Config;
using AlneDor.Model.Custom;
using AlneDor.Reports;
using AlneDor.Utilities;
using AlneDor.Config.Service;

namespace AlneDor.ViewModel.HuRmSystem
{
    /// <summary>
    /// 有效期警报
    /// </summary>
    public class FrmValidityAlertViewModel : HuRmViewModelBase
    {

        /// <summary>
        /// 有效期警报列表
        /// </summary>
        private List<uspHuStoreExpireDateWarningQry> _huStoreExpireDatelist;

        public List<uspHuStoreExpireDateWarningQry> HuStoreExpireDateList
        {
            get { return _huStoreExpireDatelist; }
            set { SetProperty(ref _huStoreExpireDatelist, value); }
        }

        private DataGridSummary _dataGridSummary = new DataGridSummary();
        /// <summary>
        /// 列表合计信息
        /// </summary>
        public DataGridSummary DataGridSummary
        {
            get { return _dataGridSummary; }
            private set { SetProperty(ref _dataGridSummary, value); }
        }

        /// <summary>
        /// 返回上一界面 方法名
        /// </summary>
        public Action ReturnPrewWindow { private get; set; }

        /// <summary>
        /// 构造方法
        /// </summary>
        public FrmValidityAlertViewModel()
            : base()
        {
            // The first query runs during construction, so the list holds data as soon as the
            // object exists.
            Search();
        }

        protected override void Print()
        {
            if (HuStoreExpireDateList == null || HuStoreExpireDateList.Count <= INT_0)
            {
                FrmMessageRemind.Show("列表为空，无法打印！");
                return;
            }
            List<ReportParameter> paraList = new List<ReportParameter>();
            paraList.Add(new ReportParameter("ClinicName", UserProfiles.LocationName));
            // The rows go to the "DateWarning" report, with the location name passed as its
            // ClinicName parameter.
            ReportHelper.PrintPreview("DateWarning", HuStoreExpireDateList, paraList);
        }

        protected override void Export(object parameter)
        {
            if (HuStoreExpireDateList == null || HuStoreExpireDateList.Count <= INT_0)
            {
                FrmMessageRemind.Show("列表为空，无法导出！");
                return;
            }
            // If the command parameter is not a DataGrid, the cast yields null and that null is
            // passed on to the exporter.
            DataGrid grid = parameter as DataGrid;
            ExcelHelper excel = new ExcelHelper();
            // The export title ends with the server time as eight digits: year, then month, then
            // day.
            string title = string.Format("有效期警报 {0:yyyyMMdd}", ServerTime);
            excel.ExportToExcel(title, grid);
        }

        protected override void Search()
        {
            // The list is reset to null before the new result is assigned, so the property passes
            // through a distinct value on every search.
            HuStoreExpireDateList = null;
            HuStoreExpireDateList = LoginServices.GetHuStoreExpireDateWarning(HoueseID);
            GetDataGridSummary();
        }

        /// <summary>
        /// 列表统计信息
        /// </summary>
        private void GetDataGridSummary()
        {
            DataGridSummary datasummary = new DataGridSummary();
            // When the service returns null, Rows keeps its default value in the new summary.
            if (HuStoreExpireDateList != null)
            {
                datasummary.Rows = HuStoreExpireDateList.Count();
            }

            // This uses the same reset-then-assign pattern as Search, so the summary property also
            // changes on every rebuild.
            DataGridSummary = null;
            DataGridSummary = datasummary;
        }

        protected override void End()
        {
            // When no callback has been set, End does nothing.
            if (ReturnPrewWindow != null)
            {
                ReturnPrewWindow();
            }
        }

    }//Class_end
}
