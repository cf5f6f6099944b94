/*
 * Drives a weekly work-summary screen: it lists stored weekly reports for a date range and
 * operator, loads one into an embedded EMREditor control, creates new ones from a template, saves
 * them, approves them and prints them. The load command must run first, because it captures the
 * editor that AddNew, Cancel, Print, save and the list double-click all use. emrID records which
 * stored report the editor holds, with 0 meaning an unsaved one. The ButtonEnabled flags gate
 * saving and approval as documents are opened, created or cancelled. Each save and approval ends
 * with Search, so the list refreshes.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;

using AlneDor.MvvmFrame.Auxiliary;
using AlneDor.Client.Base;
using AlneDor.Client.Base.BaseControl;
using AlneDor.IBusiness.OuSystem;
using AlneDor.Config;
using AlneDor.Model;
using AlneDor.Model.Custom;
using AlneDor.Config.Service;
using AxEHREDITORLib;
using Business = AlneDor.Config.Business;

namespace AlneDor.ViewModel.OuPatient
{
    public class FrmMyWeekSummaryViewModel : ViewModelBase
    {
        #region ************ 局部变量 *********

        /// <summary>
        /// Rows of the weekly-report list; Search replaces the whole list on each query.
        /// </summary>
        private List<uspWeeklyEmrQry> _lstWeekly;
        /// <summary>
        /// Stays null until UserControlLoadedExecute receives the editor control, so every method
        /// that touches it depends on the load command having run.
        /// </summary>
        private EMREditor emrEditor = null;
        /// <summary>
        /// Id of the stored InEMR now in the editor; 0 makes the next save insert a new record
        /// instead of updating one.
        /// </summary>
        private int emrID = 0;
        /// <summary>
        /// Both dates start at the current moment, so the first search covers only today.
        /// </summary>
        private DateTime _beginDate = DateTime.Now;
        private DateTime _endDate = DateTime.Now;
        /// <summary>
        /// Operator filter that Search passes to GetWeeklyList; the load command sets it from the
        /// user's authority.
        /// </summary>
        public int _operId;
        #endregion ********* 局部变量 **********

        #region ************ 属性绑定 *********

        public List<uspWeeklyEmrQry> LstWeekly
        {
            get { return _lstWeekly; }
            set { SetProperty(ref _lstWeekly, value); }
        }

        public DateTime BeginDate
        {
            get { return _beginDate; }
            set { SetProperty(ref _beginDate, value); }
        }

        public DateTime EndDate
        {
            get { return _endDate; }
            set { SetProperty(ref _endDate, value); }
        }
        public int OperId
        {
            get { return _operId; }
            set { SetProperty(ref _operId, value); }
        }
        #endregion ********* 属性绑定 **********
        #region ************* 命令绑定 **********
        public ICommand UserControlLoadedCommand
        {
            get;
            private set;
        }

        public ICommand UserControlUnLoadedCommand
        {
            get;
            private set;
        }
        public ICommand WeeklyMouseDoubleClickCommand
        {
            get;
            private set;
        }

        public ICommand WeeklySaveCommand
        {
            get;
            private set;
        }

        #endregion ********* 命令绑定 **********

        #region ************ 构造方法 *********
        /// <summary>
        /// Commands are created before anything else, so the view can bind to them as soon as the
        /// view model exists.
        /// </summary>
        public FrmMyWeekSummaryViewModel()
        {
            Init();
            SubscribeInit();
        }
        #endregion ********* 构造方法 **********

        #region ************ 私有方法 *********
        private void Init()
        {
            UserControlLoadedCommand = new ViewModelCommand(parameter =>
            {
                UserControlLoadedExecute(parameter);
            });
            UserControlUnLoadedCommand = new ViewModelCommand(parameter =>
            {
                UserControlUnLoadedExecute(parameter);
            });

            WeeklyMouseDoubleClickCommand = new ViewModelCommand(parameter =>
            {
                WeeklyMouseDoubleClickExecute(parameter);
            });

            WeeklySaveCommand = new ViewModelCommand(parameter =>
            {
                WeeklySaveExecute(parameter);
            });
        }

        private void SubscribeInit()
        {

        }

        //窗体加载
        private void UserControlLoadedExecute(object parameter)
        {
            // Nothing happens, including the first search, unless the command parameter is the
            // editor control.
            if (parameter != null && parameter is EMREditor)
            {
                emrEditor = (parameter as EMREditor);
                this.ButtonEnabled.Save = false;
                // Users without the authority get their own user id as the filter and no search
                // button; users with it get 0 as the filter and the search button enabled.
                if (!IsCanAccessThisModule(
                    FuctionAccess.Authority, false))
                {
                    this.ButtonEnabled.Audit = false;
                    this.ButtonEnabled.Search = false;
                    OperId = UserProfiles.UserID;
                }
                else
                {
                    this.ButtonEnabled.Audit = false;
                    this.ButtonEnabled.Search = true;
                    OperId = 0;
                }

                // The initial list is loaded only after OperId is set, so the query uses the right
                // operator filter.
                Search();
            }
        }
        //窗体卸载
        private void UserControlUnLoadedExecute(object parameter)
        {

        }
        /// <summary>
        /// Starts a new report: clearing emrID makes the next save an insert.
        /// </summary>
        protected override void AddNew()
        {
            emrID = 0;
            // The same three-step editor setup (these two UniversalBoolFunction calls, then
            // document status 1) runs before every FileNew in this class.
            emrEditor.UniversalBoolFunction("XXXXXX-XXXXXX-XXXXXX-XXXXXX", "", 98, 2010100958);
            if (emrEditor.UniversalBoolFunction("", "", 4, 0))
                emrEditor.ViewToolbar();
            emrEditor.SetDocumentStatus(1);
            // FileNew clears the editor first, so if the template file can't be fetched (null) the
            // user is left with a blank document.
            emrEditor.FileNew();
            byte[] b = CommonServices.GetFileStream("每周工作总结表.emt");
            if (b != null)
            {
                emrEditor.FileOpen(b);
            }
            // While a new report is being written, Add is off and Save is on until the save
            // completes.
            this.ButtonEnabled.Audit = false;
            this.ButtonEnabled.Save = true;
            this.ButtonEnabled.Add = false;
        }

        /// <summary>
        /// 保存
        /// </summary>
        /// <param name="parameter"></param>
        private void WeeklySaveExecute(object parameter)
        {
            // 保存只在新增后或打开自己的周报时可用（ButtonEnabled.Save，界面的按钮不随它变）
            if (!this.ButtonEnabled.Save) return;
            // Server time, not local time, is used for both the release and operation times.
            DateTime sTime = DBClientService.GetServerTime();
            if (emrID > 0)
            {
                InEMR eMR = DBClientService.GetModelByID<InEMR>(emrID);
                // The template's date field holds a marker for which week the report belongs to;
                // each marker shifts the release time by whole weeks from now.
                string iTime = emrEditor.GetFieldObjectValue("日期时间");
                if (iTime == "[上周]")
                {
                    // Example: with server time Wednesday 10:00, "[上周]" stores the previous
                    // Wednesday 10:00.
                    eMR.RealeaseTime = sTime.AddDays(-7);
                }
                else if (iTime == "[本周]")
                {
                    eMR.RealeaseTime = sTime;
                }
                else if (iTime == "[下周]")
                {
                    eMR.RealeaseTime = sTime.AddDays(7);
                }
                // An existing report keeps its stored release time when the field matches none of
                // the three markers; only content and operation time are always rewritten.
                eMR.Content = emrEditor.GetBinary();

                eMR.OperTime = sTime;
                DBClientService.Update(eMR);
                // After a save, Save is switched off again, so a second save needs the report to
                // be reopened by its author or a new one to be added.
                this.ButtonEnabled.Add = true;
                this.ButtonEnabled.Save = false;
                this.ButtonEnabled.Cancel = true;
                FrmMessageRemind.Show("修改周报成功！");
            }
            else
            {
                // 模板无周次时发布时间为本周（列表按发布时间查询）
                InEMR eMR = new InEMR { RealeaseTime = sTime };
                string iTime = emrEditor.GetFieldObjectValue("日期时间");
                if (iTime == "[上周]")
                {
                    eMR.RealeaseTime = sTime.AddDays(-7);
                }
                else if (iTime == "[本周]")
                {
                    eMR.RealeaseTime = sTime;
                }
                else if (iTime == "[下周]")
                {
                    eMR.RealeaseTime = sTime.AddDays(7);
                }
                // New reports are stored unapproved and tagged with the current user and location
                // as their author.
                eMR.CatalogId = 3;
                eMR.HospId = 0;
                eMR.OperId = UserProfiles.UserID;
                eMR.OperTime = sTime;
                eMR.Content = emrEditor.GetBinary();
                eMR.LocationId = UserProfiles.LocationID;
                eMR.IsAuth = false;
                int eMrID = DBClientService.Add<InEMR>(eMR);
                // The new id ties the editor to the stored report (保存 is off until it is opened
                // again by its author).
                emrID = eMrID;
                this.ButtonEnabled.Add = true;
                this.ButtonEnabled.Save = false;
                this.ButtonEnabled.Cancel = true;
                FrmMessageRemind.Show("新增周报成功！");
            }
            // Refreshes the list so the inserted or updated report appears with its new release
            // time.
            Search();

        }

        /// <summary>
        /// 搜索
        /// </summary>
        protected override void Search()
        {
            // When the range is reversed, both dates reset to now and no query runs; the old list
            // stays displayed.
            if (BeginDate.Date > EndDate.Date)
            {
                FrmMessageRemind.Show("开始时间不能大于结束时间！");
                BeginDate = DateTime.Now;
                EndDate = BeginDate;
            }
            else
            {
                // Example: BeginDate 3 March 14:00 and EndDate 5 March 09:00 query from 3 March
                // 00:00 to 6 March 00:00, so the whole end day is covered regardless of the time
                // parts.
                LstWeekly = Business.OuPatientBusiness.GetWeeklyList(BeginDate.Date, EndDate.AddDays(1).Date,this.OperId);
            }
        }

        /// <summary>
        /// Drops whatever is in the editor and loads a blank template, leaving Save and Audit off.
        /// </summary>
        protected override void Cancel()
        {

            this.ButtonEnabled.Add = true;
            this.ButtonEnabled.Save = false;
            this.ButtonEnabled.Cancel = true;
            this.ButtonEnabled.Audit = false;
            emrEditor.UniversalBoolFunction("XXXXXX-XXXXXX-XXXXXX-XXXXXX", "", 98, 2010100958);
            if (emrEditor.UniversalBoolFunction("", "", 4, 0))
                emrEditor.ViewToolbar();
            emrEditor.SetDocumentStatus(1);
            emrEditor.FileNew();
            byte[] b = CommonServices.GetFileStream("空白模板.emt");
            if (b != null)
            {
                emrEditor.FileOpen(b);
            }

            // With emrID back at 0 and Save off, nothing is written until AddNew or a reopened
            // report of the user's own turns Save back on.
            emrID = 0;

        }
        /// <summary>
        /// 设置控件状态
        /// </summary>
        /// <param name="toolBarStatus"></param>
        protected override void SetControlStatus(ToolbarStatus toolBarStatus)
        {

        }

        /// <summary>
        /// 列表双击
        /// </summary>
        /// <param name="parameter"></param>
        protected void WeeklyMouseDoubleClickExecute(object parameter)
        {
            // Only a list row of type uspWeeklyEmrQry is handled; other parameters are ignored.
            if (parameter != null && parameter is uspWeeklyEmrQry)
            {
                uspWeeklyEmrQry uspWeekly = parameter as uspWeeklyEmrQry;
                // Authorised users may approve, and Add is switched off while they review; the
                // approval flag is then cleared again for rows already approved.
                if (!IsCanAccessThisModule(
                    FuctionAccess.Authority, false))
                {
                    this.ButtonEnabled.Audit = false;
                }
                else
                {
                    this.ButtonEnabled.Audit = true;
                    this.ButtonEnabled.Add = false;
                }
                // An approved report cannot be approved again.
                if (uspWeekly.IsAuth)
                {
                    this.ButtonEnabled.Audit = false;
                }

                // Only the report's author can save changes to it; anyone else opens it read-only
                // as far as this command is concerned.
                if (uspWeekly.OperId == UserProfiles.UserID)
                    this.ButtonEnabled.Save = true;
                else
                    this.ButtonEnabled.Save = false;
                // The list row supplies only the id; the full record, including its binary
                // content, is loaded from the database.
                InEMR eMR = DBClientService.GetModelByID<InEMR>(uspWeekly.ID);
                emrID = uspWeekly.ID;
                emrEditor.UniversalBoolFunction("XXXXXX-XXXXXX-XXXXXX-XXXXXX", "", 98, 2010100958);
                if (emrEditor.UniversalBoolFunction("", "", 4, 0))
                    emrEditor.ViewToolbar();
                emrEditor.SetDocumentStatus(1);
                emrEditor.FileNew();
                // The stored binary content replaces the freshly cleared document.
                emrEditor.FileOpen(eMR.Content);
            }
        }

        /// <summary>
        /// 审核
        /// </summary>
        protected override bool Audit()
        {
            // 审核只在有审核权限者打开未审核的周报时可用（ButtonEnabled.Audit，界面的按钮不随它变）
            if (!this.ButtonEnabled.Audit) return false;
            // Approval needs a stored report in the editor; with emrID 0 nothing is written. Both
            // paths return false.
            if (emrID > 0)
            {
                InEMR eMR = DBClientService.GetModelByID<InEMR>(emrID);
                eMR.IsAuth = true;
                eMR.AuthOperId = UserProfiles.UserID;
                eMR.AuthOperTime = DBClientService.GetServerTime();
                DBClientService.Update(eMR);
                FrmMessageRemind.Show("审核成功！");
                // Approval is turned off right after success, so the same report can't be approved
                // twice without reopening it.
                this.ButtonEnabled.Audit = false;
                Search();
            }
            return false;
        }

        protected override void Print()
        {
            // The document status is switched to 2 only for the print call and then set back to 1,
            // the status every other editor path uses.
            emrEditor.SetDocumentStatus(2);
            emrEditor.Print(0);
            emrEditor.SetDocumentStatus(1);
        }
        /// <summary>
        /// 读取模板文件
        /// </summary>
        /// <param name="tmpFiles"></param>
        private byte[] GetTempContent(string tmpFiles)
        {
            // Returns null for a missing path, the same signal the template loaders test for.
            if (!File.Exists(tmpFiles))
                return null;
            // FileShare.ReadWrite lets the file be read while another process has it open for
            // writing; the whole file is read into one array sized from its length.
            FileStream fileStream = new FileStream(tmpFiles, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
            byte[] fileData = new byte[fileStream.Length];
            fileStream.Read(fileData, 0, (int)fileStream.Length);
            fileStream.Close();
            return fileData;
        }
        #endregion ********** 私有方法 *********
    }
}
