/*
 * Sets up the 西医诊疗 screen's view model: permission-gated navigation, subscriptions for patient
 * switching, combo-box option lists, the loaded and unloaded handlers, suggestion picking and the
 * 体检 load and save. Every path that switches patient loads the visit by registration id, loads its
 * EMR, runs GetUserRole, snapshots a baseline with UpdateOldInfo, then runs SetWine,
 * LoadPatientRecipe and GetAllLstRecord. IsAllInfoChange compares the live EMR and visit objects
 * with that baseline, so the order GetUserRole then UpdateOldInfo matters. The background worker
 * bw sets up the screen's commands and is started only when it is not busy. Health-check data is
 * fetched on a task, and its collections are built on the UI thread.
 */
#region 引用

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Reporting.WinForms;
using AlneDor.Client.Base;
using AlneDor.Config;
using Service = AlneDor.Config.Service;
using AlneDor.Framework.Services;
using AlneDor.Model;
using AlneDor.Model.Parameter;
using AlneDor.Model.Custom;
using AlneDor.MvvmFrame.Auxiliary;
using AlneDor.Toolkit;
using VoiceRecorder.Audio;
using AlneDor.Reports;
using DrameTix.API.Models;
using OuHosInfo = AlneDor.Model.OuHosInfo;
using Oraycn.MCapture;
using Oraycn.MFile;
using System.Windows.Threading;
using AlneDor.Utilities;

#endregion

namespace AlneDor.ViewModel.OuPatient
{
    /// <summary>
    /// 西医诊疗编辑界面
    /// </summary>
    public partial class FrmTreatmentViewModelNew : ViewModelBase
    {
        #region 方法
        /// <summary>
        /// 项目字典
        /// </summary>
        private void RadioDictClickExecute()
        {
            // Opens the dictionary maintenance screen in the layout area only when the user has
            // the 打开 right on 项目字典维护 under 系统维护; otherwise only a message is shown.
            if (!IsCanAccessThisModule("系统维护", "项目字典维护", "打开"))
                AlneDor.Toolkit.MessageBox.Show("你没有权限使用此功能,请与系统管理员联系！");
            else
                LayoutDisplayContent = RoleModuleTreeHelper.SelectFrameworkElement("AlneDor.Client.SystemMaintenance.FrmDictionaryMaintain");
        }

        /// <summary>
        /// 组包模块
        /// </summary>
        private void RadioGropClickExecute()
        {
            // Loads this user's function rights for the group-package window, using the enum
            // members' GetHashCode values as numeric ids, and keeps them in
            // _lstUspWindowOperFunction.
            _lstUspWindowOperFunction = Service.CommonServices.GetUspWindowOperFunction(WindowOperFunction.项目组包窗口.GetHashCode(), UserProfiles.UserID);
            // At least one right whose FunctionId equals 查看 is needed to open the group-package
            // screen.
            if (_lstUspWindowOperFunction.Where(t => t.FunctionId == OperFunction.查看.GetHashCode()).ToArray().Length > 0)
            {
                LayoutDisplayContent = RoleModuleTreeHelper.SelectFrameworkElement("AlneDor.Client.SystemMaintenance.FrmGroupPackage");
            }
            else
            {
                FrmMessageRemind.Show("你没有权限使用该项目功能,请与系统管理员联系！");
            }
        }

        /// <summary>
        /// 更新上次保存时的病人信息
        /// </summary>
        private void UpdateOldInfo()
        {
            // Deep copies are needed because the live objects are edited in place; a plain
            // reference would always compare equal to itself.
            OldInfoClone = CurrentPatient.DeepClone() as uspHisOuPatientQry;
            OldPAdemr = CurrentAdEmr.DeepClone() as AdEmr;
            oldCurrentAdEmrvisits = CurrentAdEmrvisits.DeepClone() as AdEmrVisits;
            // Clearing these flags makes the freshly loaded state count as unchanged.
            WestHerbIsChange = false;
            addChangeitem = false;
        }

        /// <summary>
        /// 判断当前病人的信息是否发生变化
        /// </summary>
        private bool InfoIsChange<T>(T last,T old)
        {
            // If either object is null, the method reports no change.
            if (old!=null && last!=null)
            {
                //循环对比
                foreach (var oldProperty in old.GetType().GetProperties())
                {
                    // Pairs each property of old's runtime type with the property of the same name
                    // on last's runtime type, and compares their values with object.Equals.
                    foreach (var lastProperty in last.GetType().GetProperties())
                    {
                        if (oldProperty.Name == lastProperty.Name)
                        {
                            var lastValue = oldProperty.GetValue(last, null);
                            var oldValue = lastProperty.GetValue(old, null);
                            if (!Equals(lastValue, oldValue))
                            {
                                // Returns at the first differing pair, so later properties are not
                                // read.
                                return true;
                            }
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// 判断病人在这次选择过程中的所有信息是否发生变化
        /// </summary>
        public bool IsAllInfoChange()
        {
            // Checks the EMR, the western-herb flag and the visit record. OldInfoClone is not part
            // of this check.
            if (InfoIsChange(CurrentAdEmr, OldPAdemr) || WestHerbIsChange || InfoIsChange(oldCurrentAdEmrvisits, CurrentAdEmrvisits))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 事件订阅初始化
        /// </summary>
        private void SubscribeInit()
        {
            // Message 1 on 移除控件 makes the view visible again; other values are ignored.
            EventAggregatorInstance.Subscribe<int>(this, "移除控件", i =>
            {
                if (i == 1)
                    IsVisibility = Visibility.Visible;
            });

            // When another screen deletes a patient, the current one is dropped only if its PatId
            // matches.
            EventAggregatorInstance.Subscribe<int>(this, "DicindexViewModel-删除病人", PatId =>
            {
                if (CurrentPatient != null)
                {
                    if (CurrentPatient.PatId == PatId)
                    {
                        CurrentPatient = null;
                    }
                }
            });


            EventAggregatorInstance.Subscribe<int>(this, "FrmNewTreatment-MzRegID", mzRegID =>
            {
                // The patient is reloaded when there is none or the registration id differs, so
                // repeating the same id has no effect.
                if (CurrentPatient == null || CurrentPatient.ID != mzRegID)
                {
                    CurrentPatient = Service.OuClinicDiagnosis.GetOuPatientQry(mzRegID);
                    CurrentAdEmr = Service.OuClinicDiagnosis.LoadAllDocPatient(CurrentPatient.ID, CurrentPatient.PatId);
                    GetUserRole();
                    // As the selection callback: the unsaved-change baseline and the 饮酒 choice follow the loaded visit.
                    UpdateOldInfo();
                    SetWine();
                    LoadPatientRecipe();
                    GetAllLstRecord();
                }
            });

            // Shared patient-selection callback: it ignores null and the already-loaded visit ID,
            // so re-selecting the same visit reloads nothing.
            Action<uspHisOuPatientQry> ac = usp =>
            {
                if (usp == null || (CurrentPatient != null && CurrentPatient.ID == usp.ID))
                    return;
                // isnoset is false only while CurrentPatient is assigned from the lookup, and is
                // set back to true right after.
                isnoset = false;
                CurrentPatient = Service.OuClinicDiagnosis.GetOuPatientQry(usp.ID);
                isnoset = true;
                if (CurrentPatient != null)
                {
                    CurrentAdEmr = Service.OuClinicDiagnosis.LoadAllDocPatient(CurrentPatient.ID, CurrentPatient.PatId);
                    GetUserRole();
                    UpdateOldInfo();

                    // Treatment records for this visit are matched by MzRegId and ordered by
                    // DocLevType before they are exposed.
                    List<OuTreatmentRecord> lstTreatmentRecord = Service.DBClientService.GetList<OuTreatmentRecord>("MzRegId=@0", new object[] { CurrentPatient.ID });
                    LstTreatmentRecord = lstTreatmentRecord.OrderBy(t => t.DocLevType).ToList();
                    SetWine();
                    LoadPatientRecipe();
                    GetAllLstRecord();
                }

            };

            // The cross-screen hooks below are wired only when Flag is 1; the
            // FrmTreatmentViewModelNew-CurrentPatient subscription at the end is wired for every
            // Flag.
            if (Flag == 1)
            {

                // Sends the selection callback ac as the payload of 最新当前病人, keyed by
                // CurrentPatient.
                EventAggregatorInstance.Publish("CurrentPatient", "DicindexViewModel-最新当前病人", ac);
                // Asks for the patient selected on the treatment index. The reply goes through ac
                // only when no patient is loaded yet, so an existing selection is kept.
                EventAggregatorInstance.Publish<string, uspHisOuPatientQry>("GetPatient_TreatmentIndex", "GetTreatmentSelectedPatient", usp => { if (CurrentPatient == null) ac(usp); });
                // A later 门诊首页 pick also starts the worker that sets up the screen's commands, as
                // the 门诊工作首页 switch below does.
                EventAggregatorInstance.Subscribe<uspHisOuPatientQry>(this, "TreatmentSelectedPatient", usp =>
                {
                    // The old reference is kept so the worker starts only when ac actually
                    // replaced the patient; a repeated ID returns early and leaves CurrentPatient
                    // as it was.
                    var before = CurrentPatient;
                    ac(usp);
                    if (CurrentPatient != null && CurrentPatient != before && !bw.IsBusy) bw.RunWorkerAsync();
                });

                // Switch request from the charge-info screen. Returning CurrentPatient means the
                // switch was refused and the current visit stays; null means it was accepted or
                // there was nothing to do.
                EventAggregatorInstance.Subscribe<uspHisOuPatientQry, uspHisOuPatientQry>(this, "FrmChargeinfoViewModel-切换时提示信息", usp =>
                {
                    if (usp == null || (CurrentPatient != null && CurrentPatient.ID == usp.ID))
                        return null;
                    // With unsaved EMR, herb or visit changes, the user must confirm before the
                    // switch; answering no keeps the current patient.
                    if (IsAllInfoChange())
                    {
                        if (FrmMessageBox.ShowDialog("信息未保存，是否继续？", "提示") == false)
                        {
                            return CurrentPatient;
                        }
                    }
                    isnoset = false;
                    CurrentPatient = Service.OuClinicDiagnosis.GetOuPatientQry(usp.ID);
                    isnoset = true;
                    if (CurrentPatient != null)
                    {
                        CurrentAdEmr = Service.OuClinicDiagnosis.LoadAllDocPatient(CurrentPatient.ID, CurrentPatient.PatId);
                        // As in the selection callback: GetUserRole replaces CurrentAdEmrvisits,
                        // which UpdateOldInfo clones, so it runs first.
                        if (Flag == 1)
                            GetUserRole();
                        UpdateOldInfo();
                        List<OuTreatmentRecord> lstTreatmentRecord = Service.DBClientService.GetList<OuTreatmentRecord>("MzRegId=@0", new object[] { CurrentPatient.ID });
                        LstTreatmentRecord = lstTreatmentRecord.OrderBy(t => t.DocLevType).ToList();

                        SetWine();

                        LoadPatientRecipe();
                        GetAllLstRecord();
                        // The invoice-detail grid is editable only with the AccessInvoiceDtl
                        // right, and that right is checked only when this call starts the worker.
                        if (!bw.IsBusy)
                        {
                            bw.RunWorkerAsync();
                            if (IsCanAccessThisModule(FuctionAccess.AccessInvoiceDtl, true))
                                DgInvoiceDtlIsReadOnly = false;
                            else
                                DgInvoiceDtlIsReadOnly = true;
                        }
                        // Gives the active tab an empty starter row: tab 0 gets a western recipe
                        // if its list is null or empty, tab 1 a Chinese herb recipe; other tabs
                        // are left alone.
                        switch (NewTreatmentTabIndex)
                        {
                            case 0:
                                if (WesternHerbList == null || WesternHerbList.Count == 0)
                                    AddWMedicineExecute();
                                break;
                            case 1:
                                if (ChineseHerbList == null || ChineseHerbList.Count == 0)
                                    AddChineseHerbRecipe();
                                break;
                        }
                    }
                    return null;
                });
            }

            // Other screens can push a patient here directly; it goes through the same
            // duplicate-ID guard in ac.
            EventAggregatorInstance.Subscribe<uspHisOuPatientQry>(this, "FrmTreatmentViewModelNew-CurrentPatient", ac);

            EventAggregatorInstance.Subscribe<int>(this, "FrmChargeinfoViewModel-要刷新的项目ID", itemId =>
            {
            });

            EventAggregatorInstance.Subscribe<string>(this, "FrmChargeinfoViewModel-刷新收费项目", n =>
            {
            });
        }

        /// <summary>
        /// 打印按钮是否显示
        /// </summary>
        private void PrintBtnVisibility()
        {
            // Tab 1 only shows the print button. Tab 0 shows it and selects the second EMR print
            // option. Any other tab hides it and selects the first option.
            switch (ConTabIndex)
            {
                case 1:
                    PritnBtnShow = true;
                    break;
                case 0:
                    IsPrintEmr = false;
                    IsPrintEmr1 = true;
                    PritnBtnShow = true;
                    break;
                default:
                    IsPrintEmr = true;
                    IsPrintEmr1 = false;
                    PritnBtnShow = false;
                    break;
            }
        }

        /// <summary>
        /// 初始化ComboBox
        /// </summary>
        private void InitComboBox()
        {
            // The lists are cleared first so repeated calls do not duplicate the 火候, 煎法 and 煎药方式
            // options; the keys 1 to n are the stored values.
            FireList.Clear();
            FireList.Add(new KeyValuePair<int, string>(1, "文火"));
            FireList.Add(new KeyValuePair<int, string>(2, "中火"));
            FireList.Add(new KeyValuePair<int, string>(3, "武火"));

            CookSelfList.Clear();
            CookSelfList.Add(new KeyValuePair<int, string>(1, "代煎"));
            CookSelfList.Add(new KeyValuePair<int, string>(2, "自煎"));

            CookTypeList.Clear();
            CookTypeList.Add(new KeyValuePair<int, string>(1, "先煎"));
            CookTypeList.Add(new KeyValuePair<int, string>(2, "后下"));
            CookTypeList.Add(new KeyValuePair<int, string>(3, "包煎"));
            CookTypeList.Add(new KeyValuePair<int, string>(4, "另煎"));
            CookTypeList.Add(new KeyValuePair<int, string>(5, "烊化"));
            CookTypeList.Add(new KeyValuePair<int, string>(6, "冲服"));

            // Unlike the lists above, the sampling-type list is appended to without being cleared.
            LstSamlingType.Add(new KeyValuePair<int, string>(1, "护士采"));
            LstSamlingType.Add(new KeyValuePair<int, string>(2, "自采"));

            string[] sArray, sArrayUterus;
            if (!string.IsNullOrWhiteSpace(CurrentAdEmr.Cervical))
            {
                // Cervical is stored as two parts separated by ';'. For example, "a;b;" splits
                // into "a", "b" and a trailing empty part.
                sArray = CurrentAdEmr.Cervical.Split(';');
                _strCervical1 = sArray[0];
                _strCervical2 = sArray[1];
            }
            if (!string.IsNullOrWhiteSpace(CurrentAdEmr.Uterus))
            {
                // Uterus is stored as four parts: the first goes to _strUterus1, the second to the
                // text field _txtUterus, then _strUterus2 and _strUterus3.
                sArrayUterus = CurrentAdEmr.Uterus.Split(';');
                _strUterus1 = sArrayUterus[0];
                _txtUterus = sArrayUterus[1];
                _strUterus2 = sArrayUterus[2];
                _strUterus3 = sArrayUterus[3];
            }
            // An empty Uterus is rebuilt from the current field values in the same four-part,
            // ';'-terminated form, so a later split finds every position.
            if (string.IsNullOrEmpty(CurrentAdEmr.Uterus))
                CurrentAdEmr.Uterus = _strUterus1 + ";" + _txtUterus + ";" + StrUterus2 + ";" + StrUterus3 + ";";
            if (string.IsNullOrEmpty(CurrentAdEmr.Cervical))
                CurrentAdEmr.Cervical = _strCervical1 + ";" + _strCervical2 + ";";
        }

        /// <summary>
        /// 加载
        /// </summary>
        private void UserControlLoadedExecute(object parameter)
        {

            // The warning appears only when the view itself triggered the load (a FrameworkElement
            // parameter), Flag is 1 and no patient is selected; otherwise the role, the worker and
            // the grid rights are set up.
            if (CurrentPatient == null && parameter is FrameworkElement && Flag == 1)
            {
                AlneDor.Toolkit.MessageBox.Show("您尚未选择病人！", "温馨提示");
            }
            else
            {
                if (Flag == 1)
                    GetUserRole();
                // A 门诊首页 pick may have started the worker already.
                if (!bw.IsBusy) bw.RunWorkerAsync();
                if (IsCanAccessThisModule(FuctionAccess.AccessInvoiceDtl, true))
                    DgInvoiceDtlIsReadOnly = false;
                else
                    DgInvoiceDtlIsReadOnly = true;
            }

            // Keeps only active 体检 items of the user's location. This load and the diagnosis
            // record types are set whether or not a patient is chosen.
            LstBsTjItemAll = Service.DBClientService.GetAllList<BsTjItem>().FindAll(t => t.IsActive && t.LocationId == UserProfiles.LocationID);
            //诊断病历类型
            LstCheckType = Global.LstCheckType;
            // Defaults the selected record type to the first entry when the global list is not
            // empty.
            if (LstCheckType.Count > 0)
                SelectedType = LstCheckType.FirstOrDefault();
        }


        /// <summary>
        /// 给责任医生,当前医生赋值
        /// </summary>
        private void GetUserRole()
        {
            if (CurrentPatient != null)
            {
                // Visit details are looked up by HosId equal to the visit ID; when none exist a
                // blank AdEmrVisits is used, so CurrentAdEmrvisits is not left null for the
                // snapshot.
                CurrentAdEmrvisits = Service.DBClientService.GetList<AdEmrVisits>("HosId=@0", new object[] { CurrentPatient.ID }).FirstOrDefault();
                if (CurrentAdEmrvisits == null)
                {
                    CurrentAdEmrvisits = new AdEmrVisits();
                }

                // Index is chosen by the first match in this order: the visit's own doctor gets 1,
                // then sport 2, TCM 3, psychology 4 and dietitian 5. For example, a TCM doctor who
                // is also a dietitian gets 3.
                if (CurrentPatient.DoctorId == UserProfiles.UserID)
                {
                    Index = 1;
                }
                else if (UserProfiles.IsSportDoctor)
                {
                    Index = 2;
                }
                else if (UserProfiles.IsTCMDoctor)
                {
                    Index = 3;
                }
                else if (UserProfiles.IsPsyDocDoctor)
                {
                    Index = 4;
                }
                else if (UserProfiles.IsDietitianDoc)
                {
                    Index = 5;
                }
                else
                {
                    // Otherwise the user gets 6 only when listed among the visit's participants
                    // and allowed to write recipes. If nothing matches, Index keeps its previous
                    // value.
                    var p = Service.DBClientService.GetModelByID<OuHosInfo>(CurrentPatient.ID);
                    if (p != null)
                    {
                        if (p.Participants != null)
                        {
                            // Participants is a comma-separated list of user names, matched by
                            // whole name; index 6 further needs IsRecipe on the user record.
                            if (p.Participants.Split(',').Any(n => n.Trim() == UserProfiles.UserName))
                            {
                                var user = Service.DBClientService.GetModelByID<BsUser>(UserProfiles.UserID);
                                if (user != null)
                                {
                                    if (user.IsRecipe)
                                    {
                                        Index = 6;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 窗体释放时候
        /// </summary>
        public void UserControlUnLoadedExecute()
        {
            // Empties the treatment, physiotherapy and check lists, resets the plan and the EMR,
            // and releases the patient lock held by this screen.
            TreatmentDtl.Clear();
            PhysiotherapyDtl.Clear();
            CheckDtl.Clear();
            AllTreatmentDtl.Clear();
            TreatmentPlanInfo = new PMTreatmentPlan();
            Cleanup();
            CurrentAdEmr = new AdEmr();
            UnLockPatient();
        }

        /// <summary>
        /// 初始打印
        /// </summary>
        private void ButtonPrintClickExecute1(object parameter)
        {
            // Printing runs only for item genres 4 and 5. The OuHosInfo row is found by the
            // visit's MzRegNo, and its ID is passed to the RxReport print.
            if (CurrentPatient != null && (ItemsGenre == 4 || ItemsGenre == 5))
            {
                int htsID = Service.DBClientService.GetList<OuHosInfo>("MzregNo=@0", new object[] { CurrentPatient.MzRegNo }).FirstOrDefault().ID;
                PrintHelper.ButtonPrintExecute("RxReport", htsID, CurrentPatient, new List<uspOuInvoiceDtlQry>(), ItemsGenre, true);
            }
        }

        /// <summary>
        /// 双击事件
        /// </summary>
        private void TjSuggestionDoubleClick(object parameter)
        {
            // Double-clicking a suggestion fills the EMR fields that are empty, or appends the
            // suggestion text on a new line after the trimmed current text.
            if (parameter is TjSuggestion)
            {
                TjSuggestion tjSuggestion = parameter as TjSuggestion;
                if (CurrentAdEmr != null)
                {
                    if (string.IsNullOrWhiteSpace(CurrentAdEmr.Diagnosis))
                    {
                        CurrentAdEmr.Diagnosis = tjSuggestion.Name;
                    }
                    else
                    {
                        // The append is skipped when the result would reach 200 characters. For
                        // example, "abc" plus a two-character Windows newline plus "de" is 7, so
                        // it is appended.
                        if ((CurrentAdEmr.Diagnosis.Trim() + Environment.NewLine + tjSuggestion.Name).Length < 200)
                        {
                            CurrentAdEmr.Diagnosis = CurrentAdEmr.Diagnosis.Trim() + Environment.NewLine + tjSuggestion.Name;
                        }
                    }

                    if (string.IsNullOrWhiteSpace(CurrentAdEmr.Treatment))
                    {

                        CurrentAdEmr.Treatment = tjSuggestion.Suggestion;
                    }
                    else
                    {
                        // Treatment, like PresentHistory below, allows up to 499 characters, while
                        // Diagnosis and Complaint stop below 200.
                        if ((CurrentAdEmr.Treatment.Trim() + Environment.NewLine + tjSuggestion.Suggestion).Length < 500)
                        {
                            CurrentAdEmr.Treatment = CurrentAdEmr.Treatment.Trim() + Environment.NewLine + tjSuggestion.Suggestion;
                        }
                    }

                    if (string.IsNullOrWhiteSpace(CurrentAdEmr.Complaint))
                    {
                        CurrentAdEmr.Complaint = tjSuggestion.Complaint;
                    }
                    else
                    {
                        if ((CurrentAdEmr.Complaint.Trim() + Environment.NewLine + tjSuggestion.Complaint).Length < 200)
                        {
                            CurrentAdEmr.Complaint = CurrentAdEmr.Complaint.Trim() + Environment.NewLine + tjSuggestion.Complaint;
                        }
                    }

                    if (string.IsNullOrWhiteSpace(CurrentAdEmr.PresentHistory))
                    {
                        CurrentAdEmr.PresentHistory = tjSuggestion.PresentHistory;
                    }
                    else
                    {
                        if ((CurrentAdEmr.PresentHistory.Trim() + Environment.NewLine + tjSuggestion.PresentHistory).Length < 500)
                        {
                            CurrentAdEmr.PresentHistory = CurrentAdEmr.PresentHistory.Trim() + Environment.NewLine + tjSuggestion.PresentHistory;
                        }
                    }
                    // After the in-place edits, CurrentAdEmr is replaced by a deep copy, so the
                    // property receives a new instance.
                    CurrentAdEmr = CurrentAdEmr.DeepClone() as AdEmr;
                }
            }
        }

        /// <summary>
        /// 获取建议信息
        /// </summary>
        private string GetSuggestion(TjSuggestion tjSuggestion)
        {
            // Formats one suggestion line. For example, name "A" and suggestion "B" give "[A]  B",
            // with two spaces.
            return "[" + tjSuggestion.Name + "]  " + tjSuggestion.Suggestion;
        }

        /// <summary>
        /// 文本改限变更
        /// </summary>
        private void TextSuggestionChangedExecute(object parameter)
        {
            List<TjSuggestion> lstTjSuggestion;
            if (parameter != null)
            {
                if (parameter.ToString() != "")
                {
                    // Filters by substring of Name using String.Contains, which is case-sensitive.
                    // A null or empty parameter restores the full list.
                    lstTjSuggestion = LstAllTjSuggestion.FindAll(P => P.Name.ToString().Contains(parameter.ToString()));

                    LstTjSuggestion = lstTjSuggestion;
                }
                else
                {
                    LstTjSuggestion = LstAllTjSuggestion;
                }

            }
            else
            {
                LstTjSuggestion = LstAllTjSuggestion;
            }
        }

        /// <summary>
        /// 添加按钮
        /// </summary>
        protected override void AddNew()
        {
            // Only tab 3 adds a row: a treatment line stamped with the server time and the current
            // doctor. Tabs 0 to 2 do nothing here.
            switch (NewTreatmentTabIndex)
            {
                case 0:
                    break;
                case 1:
                    break;
                case 2:
                    break;
                case 3:
                    TreatmentDtl.Add(new UspOuRecipeDtl()
                    {
                        InputTime = Service.DBClientService.GetServerTime(),
                        DoctorID = UserProfiles.DoctorID,
                        DoctorName = UserProfiles.UserName,
                    });
                    break;
            }
        }

        /// <summary>
        /// 获取健康检查对象
        /// 如果没有就生成一个新的
        /// </summary>
        private void GetHealthCheckData()
        {
            // Runs on a pool thread. Each of the four 体检 records is looked up by PatId, and a
            // blank instance is used when none exists.
            Task.Factory.StartNew(() =>
            {
                //获取页签
                var hb = Service.DBClientService.Get<OuHealthCheckBase>("PatId=@0", CurrentPatient.PatId);
                if (hb == null)
                    HealthCheckBase = new OuHealthCheckBase();
                else
                {
                    HealthCheckBase = hb;
                    if (!string.IsNullOrWhiteSpace(HealthCheckBase.SymptomIds) && LstSymptomQry != null)
                    {
                        LstSymptomQry.ToList().ForEach(t =>
                        {
                            // SymptomIds is a '|'-separated ID list. For example, "3|7" checks the
                            // symptoms with IDs 3 and 7 and leaves the others as they were.
                            string[] Ids = HealthCheckBase.SymptomIds.Split('|');

                            if (Ids.Contains(t.ID.ToString()))
                                t.IsChecked = true;
                        });
                    }
                }

                //获取页签
                var ac = Service.DBClientService.Get<OuAuxiliaryCheck>("PatId=@0", CurrentPatient.PatId);
                if (ac == null)
                    AuxiliaryCheck = new OuAuxiliaryCheck();
                else
                    AuxiliaryCheck = ac;
                //获取页签
                var hcHit = Service.DBClientService.Get<OuHealthCheckHit>("PatId=@0", CurrentPatient.PatId);
                if (hcHit == null)
                    HealthCheckHit = new OuHealthCheckHit();
                else
                    HealthCheckHit = hcHit;
                //获取页签
                var hcUser = Service.DBClientService.Get<OuHealthCheckUse>("PatId=@0", CurrentPatient.PatId);
                if (hcUser == null)
                    HealthCheckUse = new OuHealthCheckUse();
                else
                    HealthCheckUse = hcUser;
                if (HealthCheckHit != null)
                {
                    // Hospital stays are split by HospitalizationType into bed and in-hospital
                    // lists. The collections are created through the dispatcher because the view
                    // binds to them.
                    var hospitalization = Service.DBClientService.GetList<OuHospitalization>("HealthCheckHitId=@0", HealthCheckHit.ID);
                    //一定要放到ui线程中
                    DispatcherHelper.CheckBeginInvokeOnUI(() =>
                    {
                        HospitalizationBed = new ObservableCollection<OuHospitalization>(hospitalization.Where(t => t.HospitalizationType == (int)HospitalizationTypeEnum.住院床住));
                        HospitalizationCourtyard = new ObservableCollection<OuHospitalization>(hospitalization.Where(t => t.HospitalizationType == (int)HospitalizationTypeEnum.院内床住));
                    });
                }

                if (HealthCheckUse != null)
                {
                    // Drug use and allergy history both hang off the HealthCheckUse ID and are
                    // rebuilt together on the UI thread.
                    var useDrug = Service.DBClientService.GetList<OuUseDrug>("HealthCheckUseId=@0", HealthCheckUse.ID);
                    var antiHistory = Service.DBClientService.GetList<OuAntiHistory>("HealthCheckUseId=@0", HealthCheckUse.ID);
                    //一定要放到ui线程中
                    DispatcherHelper.CheckBeginInvokeOnUI(() =>
                    {
                        UseDrugQry = new ObservableCollection<OuUseDrug>(useDrug);
                        AntiHistories = new ObservableCollection<OuAntiHistory>(antiHistory);
                    });
                }
            });
        }

        /// <summary>
        /// 保存体检数据
        /// </summary>
        private void SaveHealthCheckData(object obj)
        {
            if (CurrentPatient == null)
                return;
            // A responsible operator must be chosen; an id of 0 stops the save with a reminder.
            if (InputHealthOperId == 0)
            {
                FrmMessageRemind.Show("请选择责任人！");
            }
            else
            {
                #region 赋值一些ID

                var auxiliaryCheck = AuxiliaryCheck;
                var hcHit = HealthCheckHit;
                var healthCheckBase = HealthCheckBase;

                // All four records get the same patient, location, visit, operator and date, so
                // they stay linked to this visit.
                healthCheckBase.PatId = auxiliaryCheck.PatId = hcHit.PatId = HealthCheckUse.PatId = CurrentPatient.PatId;
                healthCheckBase.LocationId = auxiliaryCheck.LocationId = hcHit.LocationId = HealthCheckUse.LocationId = UserProfiles.LocationID;
                healthCheckBase.MzRegId = auxiliaryCheck.MzRegId = hcHit.MzRegId = HealthCheckUse.MzRegId = CurrentPatient.ID;
                healthCheckBase.OperId = auxiliaryCheck.Operid = hcHit.Operid = HealthCheckUse.Operid = InputHealthOperId;
                healthCheckBase.OperLastDate = auxiliaryCheck.OperLastDate = hcHit.OperLastDate = HealthCheckUse.OperLastDate = InputHealthDate;

                #endregion
                // Stay types are set again from the list each row sits in, so a row saved from the
                // bed list is always 住院床住.
                foreach (var item in HospitalizationCourtyard)
                {
                    item.HospitalizationType = (int)HospitalizationTypeEnum.院内床住;
                }
                foreach (var item in HospitalizationBed)
                {
                    item.HospitalizationType = (int)HospitalizationTypeEnum.住院床住;
                }
                // Union merges the two lists and drops duplicates by equality.
                var healthModel = HospitalizationCourtyard.Union(HospitalizationBed);

                var planIfno = new PMHealthCheckPlan()
                {
                    HealthCheckBase = HealthCheckBase,
                    Hospitalizations = healthModel.ToList(),
                    HealthCheckHit = HealthCheckHit,
                    AuxiliaryCheck = AuxiliaryCheck,
                    HealthCheckUse = HealthCheckUse,
                    UseDrugs = UseDrugQry.ToList(),
                    AntiHistories = AntiHistories.ToList()
                };

                var ret = Service.OuClinicDiagnosis.SaveHealthCheckData(planIfno);

                // The service message is shown for both success and failure; only on success is
                // the data reloaded from the server.
                FrmMessageRemind.Show(ret.ErrorMsg);

                if (ret.ErrorCode == (int)PromptInfoType.Success)
                    GetHealthCheckData();
            }
        }

        private bool GetCanModify()
        {
            // Editing another doctor's visit needs the 允许修改其他医生的门诊就诊 right under 门诊就诊.
            if (IsCanAccessThisModule("门诊就诊", "门诊就诊", "允许修改其他医生的门诊就诊"))
            {
                return true;
            }
            return false;
        }
        #endregion
    }
}
