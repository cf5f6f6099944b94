/*
 * Backs the consumable expiry warning screen: it loads the expiry warning rows for the storehouse
 * in HoueseID as soon as it is constructed, counts them for the grid footer, and offers the same
 * rows to a print preview and an Excel export. Search sets the list and then rebuilds the summary.
 * Print and export both refuse a missing or empty list with a message instead of running.
 * Returning to the previous window goes through a callback the view supplies.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32;
using AlneDor.Client.Base;
using AlneDor.Model;
using AlneDor.Model.Custom;
using AlneDor.Model.EnumDefine;
using AlneDor.MvvmFrame.Auxiliary;
using AlneDor.Toolkit;
using AlneDor.Utilities;

namespace AlneDor.ViewModel.HuRmSystem
{
    /// <summary>
    /// 耗材有效期查询视图模型
    /// </summary>
    public class HuLimitDateViewModel : HuRmViewModelBase
    {
        #region 变量声明

        /// <summary>
        /// 保质期结果集
        /// </summary>
        private IList<uspHuStoreExpireDateWarningQry> _lstHuStoreExpireDateWarning;

        /// <summary>
        /// 列表统计
        /// </summary>
        private DataGridSummary _dataGridSummary = new DataGridSummary();

        #endregion

        #region 属性
        /// <summary>
        /// 获取或设置保质期信息
        /// </summary>
        public IList<uspHuStoreExpireDateWarningQry> LstHuStoreExpireDateWarning
        {
            get { return _lstHuStoreExpireDateWarning; }
            set { SetProperty(ref _lstHuStoreExpireDateWarning, value, true); }
        }
        /// <summary>
        /// 获取列表统计对象
        /// </summary>
        public DataGridSummary DataGridSummary
        {
            get { return _dataGridSummary; }
            private set { SetProperty(ref _dataGridSummary, value, true); }
        }
        #endregion

        #region 构造函数

        /// <summary>
        /// The search runs during construction, so it uses whatever HoueseID holds at that point.
        /// </summary>
        public HuLimitDateViewModel()
        {
            Search();
        }
        #endregion

        #region 方法

        /// <summary>
        /// 列表统计信息
        /// </summary>
        private void GetDataGridSummary()
        {
            DataGridSummary dataGridSummary = new DataGridSummary();
            if (LstHuStoreExpireDateWarning != null)
            {
                // Only the row count is filled in; no price totals are computed for this list.
                dataGridSummary.Rows = LstHuStoreExpireDateWarning.Count();
            }
            // Assigning null first gives bound controls a separate change before the new summary,
            // as Search does for the list.
            this.DataGridSummary = null;
            this.DataGridSummary = dataGridSummary;
        }

        /// <summary>
        /// 返回按钮
        /// </summary>
        protected override void End()
        {
            // Without a callback from the view, the return button does nothing.
            if (ReturnPrewWindow != null)
            {
                ReturnPrewWindow();
            }
        }
        /// <summary>
        /// 打印操作
        /// </summary>
        protected override void Print()
        {
            // Printing needs at least one row; the report gets the rows plus the location name as
            // ClinicName.
            if (LstHuStoreExpireDateWarning != null && LstHuStoreExpireDateWarning.Count > 0)
            {
                //进入打印界面
                List<Microsoft.Reporting.WinForms.ReportParameter> Parmeters = new List<Microsoft.Reporting.WinForms.ReportParameter>();
                Parmeters.Add(new Microsoft.Reporting.WinForms.ReportParameter("ClinicName", Config.UserProfiles.LocationName));
                Reports.ReportHelper.PrintPreview("DateWarning", _lstHuStoreExpireDateWarning, Parmeters);
            }
            else
                AlneDor.Client.Base.FrmMessageRemind.Show("列表为空，无法打印！");
        }
        /// <summary>
        /// EXCEL导出信息
        /// </summary>
        protected override void Export(object parameter)
        {
            if (LstHuStoreExpireDateWarning != null && LstHuStoreExpireDateWarning.Count > 0)
            {
                // The grid to export is the command parameter; the file name is a fixed prefix
                // plus the server date as yyyyMMdd.
                DataGrid dataGrid = parameter as DataGrid;
                Config.ExcelHelper excel = new Config.ExcelHelper();
                string fileName = "有效期警报" + ServerTime.ToString("yyyyMMdd");
                excel.ExportToExcel(fileName, dataGrid);
            }
            else
                AlneDor.Client.Base.FrmMessageRemind.Show("列表为空，无法导出！");
        }

        /// <summary>
        /// 查询保质期预警信息
        /// </summary>
        protected override void Search()
        {
            LstHuStoreExpireDateWarning = null;//先置空，显示loading
            // The query is scoped to one storehouse ID, and the summary is rebuilt right after so
            // the footer matches the new rows.
            LstHuStoreExpireDateWarning = Config.Service.LoginServices.GetHuStoreExpireDateWarning(HoueseID);
            GetDataGridSummary();
        }
        #endregion
        #region 关闭窗口回调
        /// <summary>
        /// 返回上一窗口回调
        /// </summary>
        public Action ReturnPrewWindow { private get; set; }

        #endregion

    }
}
