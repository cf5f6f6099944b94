/*
 * Runs the overall health-check (总检) screen for one outpatient visit. A patient comes in through
 * the subscribed selection event or through the startup requests in SubscribeInit, and each newly
 * selected visit runs GetTjSummaryList. That method loads the department summaries, the stored
 * TjDisease rows and the OuHosInfo record, then fills in a default summary text, time and doctor.
 * Double-clicking a suggestion appends a TjDisease, and the item-class filter reloads the
 * suggestions. Save and Complete write CurrentOuHosInfo together with TjDiseaseList, while
 * printing needs a completed record and builds report parameters from a freshly fetched summary.
 */
using System.Collections.Generic;
using AlneDor.Client.Base;
using AlneDor.Config;
using AlneDor.Config.Business;
using AlneDor.Config.Common;
using AlneDor.Config.Service;
using AlneDor.Framework.Services;
using AlneDor.Model;
using AlneDor.Model.Custom;
using AlneDor.Model.Parameter;
using AlneDor.MvvmFrame.Auxiliary;
using AlneDor.Reports;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Linq;
using System;

namespace AlneDor.ViewModel.Treatment
{
    public class FrmTotalInspectionViewModel : ViewModelBase
    {
        /// <summary>
        /// The click parameter must convert to an int class ID, because ItemClassFilterClickExecute
        /// passes it to Convert.ToInt32.
        /// </summary>
        public ICommand ItemClassFilterClickCommand { get; private set; }

        public ICommand TjSuggestionDoubleClickCommand { get; private set; }

        public ICommand CompleteCommand { get; private set; }

        public ICommand CancelCompleteCommand { get; private set; }

        public ICommand UserControlLoadedCommand { get; private set; }

        public ICommand PrintCommand { get; private set; }

        /// <summary>
        /// 总检报告单头数据
        /// </summary>
        public uspTjTotalSummary CurrentTjTotalSummary { get; set; }

        /// <summary>
        /// 总检报告汇总结果数据
        /// </summary>
        public List<uspTjItemRecordResult> CurrentLstTjItemRecordResult { get; set; }

        /// <summary>
        /// Visit record whose ZjSummary, ZjOperTime, ZjDoctorID and IsTjOver this screen edits.
        /// GetTjSummaryList loads it, and it is replaced after each save or edit. Complete, cancel
        /// and print dereference it without a null check, so they expect a patient to have been
        /// loaded first.
        /// </summary>
        private OuHosInfo _currentOuHosInfo;
        /// <summary>
        /// 当前门诊挂号信息
        /// </summary>
        public OuHosInfo CurrentOuHosInfo
        {
            get { return _currentOuHosInfo; }
            set { SetProperty(ref _currentOuHosInfo, value); }
        }

        private uspHisOuPatientQry _currentPatient;
        /// <summary>
        /// 当前门诊病人信息
        /// </summary>
        public uspHisOuPatientQry CurrentPatient
        {
            get { return _currentPatient; }
            set { SetProperty(ref _currentPatient, value); }
        }

        /// <summary>
        /// Loaded once in Init from the local cache, active entries only. It is not refreshed
        /// afterwards.
        /// </summary>
        private List<BsTjItemClass> _bsTjItemClassList = new List<BsTjItemClass>();
        /// <summary>
        /// 项目分类列表
        /// </summary>
        public List<BsTjItemClass> BsTjItemClassList
        {
            get { return _bsTjItemClassList; }
            set { SetProperty(ref _bsTjItemClassList, value); }
        }

        /// <summary>
        /// Complete and Save both refuse to proceed while any entry here has IsOver false.
        /// </summary>
        private List<TjSummary> _lepartmentSummaryList = new List<TjSummary>();
        /// <summary>
        /// 科室小结列表
        /// </summary>
        public List<TjSummary> DepartmentSummaryList
        {
            get { return _lepartmentSummaryList; }
            set { SetProperty(ref _lepartmentSummaryList, value); }
        }

        private List<TjSuggestion> _tjSuggestionList = new List<TjSuggestion>();
        /// <summary>
        /// 总检建议集合
        /// </summary>
        public List<TjSuggestion> TjSuggestionList
        {
            get { return _tjSuggestionList; }
            set { SetProperty(ref _tjSuggestionList, value); }
        }

        /// <summary>
        /// Diseases for the current visit. They are loaded by MzRegID in GetTjSummaryList, appended
        /// by double-click, and saved together with CurrentOuHosInfo.
        /// </summary>
        private List<TjDisease> _tjDiseaseList = new List<TjDisease>();
        /// <summary>
        /// 总检疾病集合
        /// </summary>
        public List<TjDisease> TjDiseaseList
        {
            get { return _tjDiseaseList; }
            set { SetProperty(ref _tjDiseaseList, value); }
        }

        #region 初始化数据及事件
        /// <summary>
        /// 构造函数
        /// </summary>
        public FrmTotalInspectionViewModel()
        {
            SubscribeInit();
            InitCommand();
            Init();
        }        

        protected override void InitCommand()
        {
            base.InitCommand();
            UserControlLoadedCommand = new ViewModelCommand(parameter => UserControlLoadedExecute(parameter));
            ItemClassFilterClickCommand = new ViewModelCommand(obj => ItemClassFilterClickExecute(obj));
            TjSuggestionDoubleClickCommand = new ViewModelCommand(obj => TjSuggestionDoubleClickExecute(obj));
            CompleteCommand = new ViewModelCommand(obj => CompleteExcute());
            CancelCompleteCommand = new ViewModelCommand(obj => CancelCompleteExcute());
            PrintCommand = new ViewModelCommand(obj => PrintReport());
        }
        private void Init()
        {
            BsTjItemClassList = UtilsLocCache.GetCache<BsTjItemClass>(t => t.IsActive, true);
        }

        private void SubscribeInit()
        {
            // Clears the patient only when the deleted PatId matches the current one. The loaded
            // lists and CurrentOuHosInfo keep their values.
            EventAggregatorInstance.Subscribe<int>(this, "DicindexViewModel-删除病人", (patId) =>
            {
                if (CurrentPatient != null)
                {
                    if (CurrentPatient.PatId == patId)
                    {
                        CurrentPatient = null;
                    }
                }

            });
            // 订阅病人信息选中
            Action<uspHisOuPatientQry> uspHisOuPatientQryAction = ((uspHisOuPatientQry) =>
            {
                // A null selection, or the same visit ID again, is ignored, so repeated broadcasts
                // of the current patient do not reload everything. The comparison uses ID (the
                // visit), not PatId.
                if (uspHisOuPatientQry == null || (CurrentPatient != null && CurrentPatient.ID == uspHisOuPatientQry.ID))
                {
                    return;
                }
                CurrentPatient = uspHisOuPatientQry;
                GetTjSummaryList(uspHisOuPatientQry.ID);

            });
            EventAggregatorInstance.Subscribe<uspHisOuPatientQry>(this, "FrmTotalInspectionViewModel-当前病人", uspHisOuPatientQryAction);
            // This asks 门诊工作首页, then the treatment index, for its currently selected patient and
            // passes in the same callback, so a patient picked before this screen was built is
            // still picked up.
            EventAggregatorInstance.Publish<string, uspHisOuPatientQry>("CurrentPatient", "DicindexViewModel-最新当前病人", uspHisOuPatientQryAction);
            // This second answer is applied only if no patient has been set yet, so a patient
            // already returned by the first request is kept.
            EventAggregatorInstance.Publish<string, uspHisOuPatientQry>("GetPatient_TreatmentIndex", "GetTreatmentSelectedPatient", p => { if (CurrentPatient == null) uspHisOuPatientQryAction(p); });
        }
        
        private void UserControlLoadedExecute(object parameter)
        {
            // With no patient, the view removes itself from its parent Panel and asks the user to
            // pick one. If the parent is not a Panel, nothing is removed and no message appears.
            if (CurrentPatient == null)
            {
                if (parameter is FrameworkElement)
                {
                    FrameworkElement frameworkElement = parameter as FrameworkElement;
                    if (frameworkElement.Parent is Panel)
                    {
                        (frameworkElement.Parent as Panel).Children.Remove(frameworkElement);
                        FrmMessageRemind.Show("请先选择病人！", "系统提示");
                    }
                }
            }
            if (CurrentPatient != null)
            {
                // Data is reloaded on every load, so the screen reflects the latest summaries even
                // when the patient has not changed.
                GetTjSummaryList(CurrentPatient.ID);
            }
        }

        /// <summary>
        /// 取消完成
        /// </summary>
        private void CancelCompleteExcute()
        {
            // CheckJudgeUserRights returns true when access is denied, so true here means stop.
            if (CheckJudgeUserRights())
            {
                return;
            }
            // The record is re-read from the database instead of using the bound object. Only
            // IsTjOver changes, and any unsaved edits on screen are not written. If the update
            // fails, nothing is shown and CurrentOuHosInfo stays as it was.
            OuHosInfo ouHosInfo = DBClientService.GetModelByID<OuHosInfo>(CurrentOuHosInfo.ID);
            ouHosInfo.IsTjOver = false;
            bool isSuccess = DBClientService.Update(ouHosInfo);
            if (isSuccess)
            {
                // Tells the today's-patient list to refresh so the completion state shown there
                // changes.
                EventAggregatorInstance.Publish(string.Empty, "FrmTotalInspectionViewModel-今日病人");
                CurrentOuHosInfo = ouHosInfo;
            }
        }
        /// <summary>
        /// 完成
        /// </summary>
        private void CompleteExcute()
        {
            if (CheckJudgeUserRights())
            {
                return;
            }
            // Every department summary must be finished (IsOver true) before the visit can be
            // closed.
            if (DepartmentSummaryList.Any(t => t.IsOver == false))
            {
                FrmMessageRemind.Show("有科室未完成小结，不允许完成总检！");
                return;
            }
            // The flag is set on the bound object before saving. If the save fails, it is set back
            // to its previous value.
            bool isTjOver = CurrentOuHosInfo.IsTjOver;
            CurrentOuHosInfo.IsTjOver = true;
            ReturnValue retVal = OuPatientBusiness.SaveTjTotalResult(CurrentOuHosInfo, TjDiseaseList);
            if (retVal.ErrorCode == 0)
            {
                FrmMessageRemind.Show("保存成功！");
                // Reassigning a deep clone hands the setter a different object. Reassigning the
                // same reference would not count as a change.
                CurrentOuHosInfo = CurrentOuHosInfo.DeepClone() as OuHosInfo;
                EventAggregatorInstance.Publish(string.Empty, "FrmTotalInspectionViewModel-今日病人");
            }
            else
            {
                CurrentOuHosInfo.IsTjOver = isTjOver;
                FrmMessageRemind.Show(retVal.ErrorMsg);
            }
        }


        /// <summary>
        /// 保存总检结果
        /// </summary>
        protected override bool Save()
        {
            // Returns false only for the rights and unfinished-summary checks. Once
            // SaveTjTotalResult has been called it returns true, whether the save succeeded or
            // failed.
            if (CheckJudgeUserRights())
            {
                return false;
            }
            if (DepartmentSummaryList.Any(t => t.IsOver == false))
            {
                FrmMessageRemind.Show("有科室未完成小结，不允许保存！");
                return false;
            }
            // Unlike CompleteExcute, this save leaves IsTjOver at whatever value the record
            // already holds.
            ReturnValue retVal = OuPatientBusiness.SaveTjTotalResult(CurrentOuHosInfo, TjDiseaseList);
            if (retVal.ErrorCode == 0)
            {
                FrmMessageRemind.Show("保存成功！");
            }
            else
            {
                FrmMessageRemind.Show(retVal.ErrorMsg);
            }
            return true;
        }

        /// <summary>
        /// 检测按钮 总检(审核/维护)
        /// </summary>
        /// <returns></returns> 
		public bool CheckJudgeUserRights()
        {
            // Checks the module path 门诊就诊 / 总检 / 审核/维护 and inverts the answer, so callers get true
            // when access is missing.
            if (IsCanAccessThisModule("门诊就诊", "总检", "审核/维护") == false)
            {
                return true;
            }
            return false;
        }
        #endregion

        #region 总检建议双击事件
        private void TjSuggestionDoubleClickExecute(object parameter)
        {
            if (!(parameter is TjSuggestion))
            {
                return;
            }
            TjSuggestion tjSuggestion = parameter as TjSuggestion;
            // A suggestion is added at most once per SID. A repeated double-click adds nothing,
            // but the clones below still run. MzRegId is the visit ID and PatID the patient ID,
            // both taken from CurrentPatient, while TjLocationID comes from the user's profile.
            if (!TjDiseaseList.Any(t => t.SID == tjSuggestion.ID))
            {
                TjDiseaseList.Add(new TjDisease
                {
                    MzRegId = CurrentPatient.ID,
                    Flag = tjSuggestion.Flag,
                    PatID = CurrentPatient.PatId,
                    SID = tjSuggestion.ID,
                    TjLocationID = UserProfiles.TjLocationID
                });
            }
            // List.Add raises no change notification, so the list is replaced with a cloned copy
            // to give the setter a new reference.
            TjDiseaseList = TjDiseaseList.DeepClone() as List<TjDisease>;
            CurrentOuHosInfo = CurrentOuHosInfo.DeepClone() as OuHosInfo;
        }
        #endregion

        #region 项目类型过滤
        private void ItemClassFilterClickExecute(object parameter)
        {
            // The suggestions shown are only those in the clicked item class, read afresh so that
            // 诊断建议维护's latest 启用 and new entries count. The parameter must convert to an int.
            TjSuggestionList = UtilsLocCache.GetCache<TjSuggestion>(t => t.IsActive && t.ClassId == Convert.ToInt32(parameter), false);
        }
        #endregion

        #region 科室小结公用方法

        /// <summary>
        /// 科室小结公用方法
        /// </summary>
        /// <param name="tjSummaryByMzRegID">门诊Id</param>
        private void GetTjSummaryList(int tjSummaryByMzRegID)
        {
            // All three reads are keyed by the same visit ID, so the summaries, diseases and
            // record always belong together.
            DepartmentSummaryList = OuPatientBusiness.GetTjSummaryByMzRegID(tjSummaryByMzRegID);
            TjDiseaseList = DBClientService.GetList<TjDisease>("MzRegID= @0", new object[] { tjSummaryByMzRegID });
            OuHosInfo ouHosInfo = DBClientService.GetModelByID<OuHosInfo>(tjSummaryByMzRegID);

            // Every department's summary is used, joined by new lines. For example, departments
            // A and B give "A:" + newline + A's summary, then a newline and "B:" + newline + B's
            // summary. With no departments ZjSummary is left as it was.
            if (string.IsNullOrWhiteSpace(ouHosInfo.ZjSummary) && DepartmentSummaryList.Count > 0)
            {
                ouHosInfo.ZjSummary = string.Join(Environment.NewLine, DepartmentSummaryList.Select(GetTjSummary));
            }
            // DateTime.MinValue is treated as "not yet set", and the server's time fills it rather
            // than the local clock.
            if (ouHosInfo.ZjOperTime == DateTime.MinValue)
            {
                ouHosInfo.ZjOperTime = DBClientService.GetServerTime();
            }
            // A doctor ID of 0 is treated as unset, and the logged-in user becomes the summarising
            // doctor.
            if (ouHosInfo.ZjDoctorID == 0)
            {
                ouHosInfo.ZjDoctorID = UserProfiles.UserID;
            }
            // Assigned once, after all defaults are filled, so the view receives the completed
            // record in one change.
            CurrentOuHosInfo = ouHosInfo;
        }

        /// <summary>
        /// 循环科室信息
        /// </summary>
        /// <param name="tjSummary"></param>
        /// <returns></returns>
        private string GetTjSummary(TjSummary tjSummary)
        {
            // Each line starts with the location's cached Name. GetCacheByID must find the
            // TjLocationID, or reading Name throws.
            var tjLocation = UtilsLocCache.GetCacheByID<BsTjLocation>(tjSummary.TjLocationID).Name;
            var tjSummaryStr = tjSummary.Summary;
            return string.Format("{0}{1}{2}{3}", tjLocation, ":", Environment.NewLine, tjSummaryStr);
        }
        #endregion

        #region 打印

        /// <summary>
        /// 打印报告
        /// </summary>
        private void PrintReport()
        {
            // Checks run in order: the visit must be completed, then the user needs the
            // IsTjSummary profile flag.
            if (CurrentOuHosInfo.IsTjOver == false)
            {
                FrmMessageRemind.Show("请先完成总检！");
                return;
            }
            if (UserProfiles.IsTjSummary == false)
            {
                FrmMessageRemind.Show("您没有总检权限，无法预览报告！");
                return;
            }
            //获取基本信息
            CurrentTjTotalSummary = OuPatientBusiness.GetTjTotalSummary(CurrentPatient.ID);
            // The report data is fetched afresh by visit ID rather than taken from the screen's
            // lists. Rows with IsGroup true are then dropped, keeping individual item results.
            CurrentLstTjItemRecordResult = OuPatientBusiness.GetTjItemRecordResult(CurrentPatient.ID);
            //不取组合号
            CurrentLstTjItemRecordResult = CurrentLstTjItemRecordResult.FindAll(t => t.IsGroup == false);
            
            var parameters = new List<Microsoft.Reporting.WinForms.ReportParameter>();
            parameters.Add(new Microsoft.Reporting.WinForms.ReportParameter("CardNo", CurrentTjTotalSummary.CardNo));
            parameters.Add(new Microsoft.Reporting.WinForms.ReportParameter("PatientName", CurrentTjTotalSummary.PatientName));
            parameters.Add(new Microsoft.Reporting.WinForms.ReportParameter("AgeString", CurrentTjTotalSummary.AgeString));
            parameters.Add(new Microsoft.Reporting.WinForms.ReportParameter("Sex", CurrentTjTotalSummary.Sex));
            parameters.Add(new Microsoft.Reporting.WinForms.ReportParameter("LocationName", UserProfiles.LocationName));
            // RegTime and ZjOperTime are turned into text with the current culture's default
            // DateTime format.
            parameters.Add(new Microsoft.Reporting.WinForms.ReportParameter("RegTime", CurrentTjTotalSummary.RegTime.ToString()));
            parameters.Add(new Microsoft.Reporting.WinForms.ReportParameter("ZjSummary", CurrentTjTotalSummary.ZjSummary));
            parameters.Add(new Microsoft.Reporting.WinForms.ReportParameter("ZjDoctorName", CurrentTjTotalSummary.ZjDoctorName));
            parameters.Add(new Microsoft.Reporting.WinForms.ReportParameter("PreventingSuggestion", CurrentTjTotalSummary.PreventingSuggestion));
            parameters.Add(new Microsoft.Reporting.WinForms.ReportParameter("TotalDiagnosis", CurrentTjTotalSummary.TotalDiagnosis));
            parameters.Add(new Microsoft.Reporting.WinForms.ReportParameter("ZjOperTime", CurrentTjTotalSummary.ZjOperTime.ToString()));

            // Opens a preview of the TjResultReportAddColor report, using the filtered item
            // results as its data and the eleven parameters above.
            ReportHelper.PrintPreview("TjResultReportAddColor", CurrentLstTjItemRecordResult, parameters);
        }
        #endregion
    }
}
