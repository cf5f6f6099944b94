/*
 * Saves a patient's treatment plan from the outpatient treatment screen and reloads the plan and
 * charge data afterwards. Flag selects the mode: 0 is the cashier and 1 is the doctor. Both save
 * paths copy the UI item lists into TreatmentPlanInfo by recipe type and stamp every recipe with
 * the user, location and patient ids before calling SaveTreatmentPlan. SaveChargeExecute goes on
 * to open the charge invoice window through SaveChargeInfo and then reloads through
 * GetPatientCharge, which rebuilds the lists on the UI thread through SetPatientRecipeDtl.
 * SaveChargeExecute refuses to run while addChangeitem is true, and a successful SaveModifyExecute
 * clears that flag, so changed items must be saved before they are charged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AlneDor.MvvmFrame.Auxiliary;
using AlneDor.Model;
using System.Collections.ObjectModel;
using AlneDor.Model.Parameter;
using AlneDor.Config;
using Service = AlneDor.Config.Service;
using AlneDor.Model.Custom;
using System.Windows;
using AlneDor.Toolkit;
using AlneDor.ViewModel.Presenter;
using AlneDor.WebInterface;
using System.Windows.Input;
using AlneDor.Client.Base;
using AlneDor.Client.Base.BaseForm;
using AlneDor.Framework.Services;
using DrameTix.Tool;
using AlneDor.Reports;
using System.Data;
using Microsoft.Reporting.WinForms;
using MessageBox = AlneDor.Toolkit.MessageBox;


namespace AlneDor.ViewModel.OuPatient
{
    public partial class FrmTreatmentViewModelNew : ViewModelBase
    {
        #region 事件处理
        /// <summary>
        /// Saves the plan without charging. It checks for a patient and a plan, copies the UI lists
        /// into TreatmentPlanInfo, runs the branch for the current Flag and stamps the recipes.
        /// After a successful save it reloads the medical record and the charge info. A Flag other
        /// than 0 or 1 skips both branches and still saves.
        /// </summary>
        private void SaveModifyExecute(object parameter)
        {
            if (CurrentPatient == null)
            {
                FrmMessageRemind.Show("请先选择病人！");
                return;
            }
            // A null plan returns without any message, unlike a missing patient.
            if (TreatmentPlanInfo == null)
                return;
            // A blank uterus field blocks a doctor save before anything is written into the plan.
            if (Flag == 1 && string.IsNullOrEmpty(TxtUterus))
            {
                FrmMessageRemind.Show("【子宫】项未填写完整！");
                return;
            }
            // The type numbers are the RecipeType values that SetPatientRecipeDtl uses to fill
            // these same lists: 1 treatment, 2 physiotherapy, 3 check, 6 fujia and 7 other. These
            // calls run before the permission check in the Flag branch.
            SetOuRecipe(TreatmentDtl, 1);
            SetOuRecipe(PhysiotherapyDtl, 2);
            SetOuRecipe(CheckDtl, 3);
            SetOuRecipe(FujiaTreatmentDtl, 6);
            SetOuRecipe(OtherItemDtl, 7);
            if (Flag == 0)
            {
                if (!this.IsCanAccessThisModule("前台咨询", "收银台", "编辑"))
                {
                    MessageBox.Show("你没有收银台编辑保存的权限,请与系统管理员联系！", "系统提示");
                    return;
                }
                // Only herb recipes whose ID is still 0 are appended, so a recipe that already has
                // an ID is not added to RecipeList again. Each Chinese herb recipe also appends
                // its ChineseHerbChin.
                if (ChineseHerbList.Count > 0)
                {
                    foreach (ChineseHerb c in ChineseHerbList)
                    {
                        if (c.HerbOuRecipe.ID == 0)
                        {
                            TreatmentPlanInfo.RecipeList.Add(c.HerbOuRecipe);
                            TreatmentPlanInfo.RecipeChinList.Add(c.ChineseHerbChin);
                        }
                    }
                }
                foreach (WestHerb w in WesternHerbList)
                {
                    if (w.HerbOuRecipe.ID == 0)
                        TreatmentPlanInfo.RecipeList.Add(w.HerbOuRecipe);
                }
                foreach (WestHerb w in NutrientHerbList)
                {
                    if (w.HerbOuRecipe.ID == 0)
                        TreatmentPlanInfo.RecipeList.Add(w.HerbOuRecipe);
                }

                // The cashier save marks every detail IsOper. It sends a new empty AdEmr and empty
                // TjSummary lists in place of the doctor's record and the summaries that
                // GetPatientCharge loaded.
                TreatmentPlanInfo.RecipeDtlList.ForEach(t => t.IsOper = true);
                TreatmentPlanInfo.ademr = new AdEmr();
                TreatmentPlanInfo.DelTjSummaryIDs = new List<int>();
                TreatmentPlanInfo.TjSummaryList = new List<TjSummary>();
            }
            else if (Flag == 1)
            {

                if (!this.IsCanAccessThisModule("门诊就诊", "门诊就诊", "编辑"))
                {
                    MessageBox.Show("你没有门诊就诊编辑保存的权限,请与系统管理员联系！", "系统提示");
                    return;
                }
                // 别的医生的就诊须有“允许修改其他医生的门诊就诊”的权限，同载入病人时的判断
                if (CurrentPatient.DoctorId > 0 && CurrentPatient.DoctorId != UserProfiles.UserID && !GetCanModify())
                {
                    MessageBox.Show("你没有修改其他医生门诊就诊的权限,请与系统管理员联系！", "系统提示");
                    return;
                }
                // Only the doctor branch calls SetHerbRecipeAndChin; the cashier branch above adds
                // the unsaved herb recipes itself.
                SetHerbRecipeAndChin();
                CurrentAdEmr.LocationId = UserProfiles.LocationID;
                CurrentAdEmr.MzRegId = CurrentPatient.ID;
                CurrentAdEmr.OperId = UserProfiles.UserID;
                // OperTime is set only while it is still DateTime.MinValue, so a record keeps its
                // first operation time across later saves.
                if(CurrentAdEmr.OperTime == DateTime.MinValue)
                    CurrentAdEmr.OperTime = DateTime.Now;
                CurrentAdEmr.PatID = CurrentPatient.PatId;
                CurrentAdEmr.Wine = GetWine();
                // The cervical and uterus parts are stored joined by semicolons. Parts a, b and c
                // give "a;b;c". The four uterus parts get a trailing semicolon, as in "w;x;y;z;".
                CurrentAdEmr.Cervical = StrCervical1 + ";" + StrCervical2 + ";" + StrCervical3;
                // The allergy and other-history text entered in the record are copied back onto
                // the patient, which the plan carries into the save.
                CurrentPatient.Sensitive = CurrentAdEmr.AllErgy;
                CurrentPatient.PersonHistory = CurrentAdEmr.OtherHistory;
                CurrentAdEmr.Uterus = StrUterus1 + ";" + TxtUterus + ";" + StrUterus2 + ";" + StrUterus3 + ";";
                TreatmentPlanInfo.ademr = CurrentAdEmr;
            }
            // Every recipe is flagged IsModify and stamped with the current location, hospital,
            // registration and patient ids. DoctorId is filled from the user only when it is 0, so
            // a recipe that already names a doctor keeps that doctor.
            TreatmentPlanInfo.RecipeList.ForEach(t => { t.IsModify = true; t.LocationId = UserProfiles.LocationID; if(t.DoctorId == 0) { t.DoctorId = UserProfiles.DoctorID;} t.HospitalID = UserProfiles.HospitalID; t.MzRegId = CurrentPatient.ID; t.PatId = CurrentPatient.PatId; });
            TreatmentPlanInfo.CurrentPatient = CurrentPatient;
            // A registration with no doctor (DoctorId 0) is given the current user's doctor id.
            if (CurrentPatient.DoctorId == 0)
            {
                CurrentPatient.DoctorId = UserProfiles.DoctorID;
            }

            // DealExecuteDtl runs before the save. The pending TjItemRecord rows, which
            // GetPatientCharge loaded with IsCharge false, are then filled by property name with
            // the patient id, the registration id and the current time.
            DealExecuteDtl();
            if (TreatmentPlanInfo.TjRecordList.Count > 0)
            {
                TreatmentPlanInfo.TjRecordList.Fill("PatID", CurrentPatient.PatId);
                TreatmentPlanInfo.TjRecordList.Fill("MzRegId", CurrentPatient.ID);
                TreatmentPlanInfo.TjRecordList.Fill("OperTime", DateTime.Now);
            }
            // ErrorCode 0 means success, and ErrorMsg is shown in both outcomes.
            ReturnValue ret = Service.OuClinicDiagnosis.SaveTreatmentPlan(TreatmentPlanInfo);
            if (ret.ErrorCode == 0)
            {
                // Clearing addChangeitem here is what allows SaveChargeExecute to run afterwards.
                WestHerbIsChange = false;
                addChangeitem = false;
                // The record is reloaded from the service, and the result of DeepClone is kept as
                // OldPAdemr next to the live CurrentAdEmr.
                this.CurrentAdEmr = Service.OuClinicDiagnosis.LoadAllDocPatient(CurrentPatient.ID,CurrentPatient.PatId);
                this.OldPAdemr = this.CurrentAdEmr.DeepClone() as AdEmr;
                FrmMessageRemind.Show(ret.ErrorMsg);
                if (Flag == 1)
                {
                    // A notice is published when any detail has IsAttach false. _isSave is set
                    // only on doctor saves.
                    bool isHave = TreatmentPlanInfo.RecipeDtlList.Count(t => t.IsAttach == false) > 0;
                    if (isHave)
                        EventAggregatorInstance.Publish(string.Format("【{0}】有新的医嘱未执行。", CurrentPatient.PatientName), "P2P通知病人有新的医嘱");                 

                    _isSave = true;
                }
                GetPatientChargeInfo();

                EventAggregatorInstance.Publish("", "DcindexViewModel-刷新病人");
            }
            else
            {
                FrmMessageRemind.Show(ret.ErrorMsg);
            }
        }

        /// <summary>
        /// Saves the plan and then charges it. The guards run in order: patient, unsaved item
        /// changes, an empty AllTreatmentDtl and a null plan. LoadingChargeInfo is set just before
        /// the lists are copied, and the finally block resets it on every return and exception
        /// after that point.
        /// </summary>
        private void SaveChargeExecute(object parameter)
        {
            try
            {
                if (CurrentPatient == null)
                {
                    FrmMessageRemind.Show("请先选择病人！");
                    return;
                }

                if (addChangeitem)
                {
                    FrmMessageRemind.Show("收费项目已修改，请先保存！");
                    return;
                }

                // AllTreatmentDtl is built by SetPatientRecipeDtl, so an empty list means the last
                // load found no items at all.
                if (AllTreatmentDtl.Count == 0)
                {
                    FrmMessageRemind.Show("该病人没有项目！");
                    return;
                }
                if (TreatmentPlanInfo == null)
                    return;
                LoadingChargeInfo = true;
                SetOuRecipe(TreatmentDtl, 1);
                SetOuRecipe(PhysiotherapyDtl, 2);
                SetOuRecipe(CheckDtl, 3);
                SetOuRecipe(FujiaTreatmentDtl, 6);
                SetOuRecipe(OtherItemDtl, 7);
                if (Flag == 0)
                {
                    if (!this.IsCanAccessThisModule("前台咨询", "收银台", "编辑"))
                    {
                        MessageBox.Show("你没有收银台编辑保存的权限,请与系统管理员联系！", "系统提示");
                        return;
                    }
                    if (ChineseHerbList.Count > 0)
                    {
                        foreach (ChineseHerb c in ChineseHerbList)
                        {
                            if (c.HerbOuRecipe.ID == 0)
                            {
                                TreatmentPlanInfo.RecipeList.Add(c.HerbOuRecipe);
                                TreatmentPlanInfo.RecipeChinList.Add(c.ChineseHerbChin);
                            }
                        }
                    }
                    foreach (WestHerb w in WesternHerbList)
                    {
                        if (w.HerbOuRecipe.ID == 0)
                            TreatmentPlanInfo.RecipeList.Add(w.HerbOuRecipe);
                    }
                    foreach (WestHerb w in NutrientHerbList)
                    {
                        if (w.HerbOuRecipe.ID == 0)
                            TreatmentPlanInfo.RecipeList.Add(w.HerbOuRecipe);
                    }
                    // This matches the cashier branch of SaveModifyExecute. The record and
                    // summaries are dropped and the details are marked IsOper.
                    TreatmentPlanInfo.ademr = new AdEmr();
                    TreatmentPlanInfo.RecipeDtlList.ForEach(t => t.IsOper = true);
                    TreatmentPlanInfo.DelTjSummaryIDs = new List<int>();
                    TreatmentPlanInfo.TjSummaryList = new List<TjSummary>();
                }
                else if (Flag == 1)
                {

                    // This doctor branch only checks the module permission and adds the herb
                    // recipes. Unlike SaveModifyExecute, it does not fill TreatmentPlanInfo.ademr,
                    // does not run the other-doctor check or DealExecuteDtl, and does not fill
                    // TjRecordList.
                    if (!this.IsCanAccessThisModule("门诊就诊", "门诊就诊", "编辑"))
                    {
                        MessageBox.Show("你没有处方编辑保存的权限,请与系统管理员联系！", "系统提示");
                        return;
                    }
                    SetHerbRecipeAndChin();
                }
                // The stamping is the same as in SaveModifyExecute, so recipes keep a DoctorId
                // that is already set.
                TreatmentPlanInfo.RecipeList.ForEach(t => { t.IsModify = true; t.LocationId = UserProfiles.LocationID; if (t.DoctorId == 0) { t.DoctorId = UserProfiles.DoctorID; } t.HospitalID = UserProfiles.HospitalID; t.MzRegId = CurrentPatient.ID; t.PatId = CurrentPatient.PatId; });
                TreatmentPlanInfo.CurrentPatient = CurrentPatient;
                ReturnValue ret = Service.OuClinicDiagnosis.SaveTreatmentPlan(TreatmentPlanInfo);
                if (ret.ErrorCode == 0)
                {
                    // Only after a successful save is the invoice window opened. GetPatientCharge
                    // then reloads the lists and the lock state, and another view model is told to
                    // refresh.
                    SaveChargeInfo();
                    GetPatientCharge();
                    EventAggregatorInstance.Publish("", "SimplifedStreamLineIndexViewModel-刷新病人");
                }
                else
                {
                    FrmMessageRemind.Show(ret.ErrorMsg);
                }
            }
            finally
            {
                LoadingChargeInfo = false;
            }
        }
        /// <summary>
        /// 查询费用相关信息
        /// </summary>
        private void GetPatientCharge()
        {
            if (CurrentPatient == null)
            {
                FrmMessageRemind.Show("请先选择病人！");
                return;
            }

            // The key lock is keyed by PatId and holds the id of the user who locked it. A lock
            // held by another user clears both IsCanModify and IsInModify. A lock held by this
            // user, or no lock, sets both. For example, a lock value "7" with UserID 7 leaves the
            // patient editable.
            if (Service.KeyLockSetting.CheckIsInLockDict(CurrentPatient.PatId.ToString()))
            {
                if (Service.KeyLockSetting.GetLockDictValue(CurrentPatient.PatId.ToString()) != UserProfiles.UserID.ToString())
                {
                    IsCanModify = false;
                    this.IsInModify = false;
                }
                else
                {
                    IsCanModify = true;
                    this.IsInModify = true;
                }
            }
            else
            {
                IsCanModify = true;
                this.IsInModify = true;
            }

            // A registration owned by another doctor then clears IsCanModify, but not IsInModify,
            // unless GetCanModify grants the right.
            if (CurrentPatient.DoctorId > 0)
            {
                if (!this.GetCanModify() && CurrentPatient.DoctorId != UserProfiles.UserID)
                {
                    IsCanModify = false;
                }
            }

            // VIP items load only for a doctor with a VipCardID above 0. Otherwise a non-empty
            // VIPItemList is replaced with an empty list.
            if (Flag == 1 && CurrentPatient.VipCardID > 0)
                GetVIPItemList();
            else if (VIPItemList.Count > 0) VIPItemList = new List<VipReckoningCharge>();

            // A fresh PMTreatmentPlan replaces the old one, so any recipes that the save methods
            // appended are dropped and reloaded from the database.
            TreatmentPlanInfo = new PMTreatmentPlan(); 
            try
            {
                List<UspOuRecipeDtl> tempList = new List<UspOuRecipeDtl>();
                OuMedicalRecord medicalRecordTemp = new OuMedicalRecord();
                ObservableCollection<DiagnosisTempate> diagnosisListTemp = new ObservableCollection<DiagnosisTempate>();
                OuVitalSigns signsTemp = new OuVitalSigns();
                LstVipReckoningCharge = new List<VipReckoningCharge>();
                TreatmentPlanInfo.RecipeList = Service.DBClientService.GetList<OuRecipe>("MzRegId = @0", CurrentPatient.ID);
                TreatmentPlanInfo.TjSummaryList =Service.DBClientService.GetList<TjSummary>("MzRegId = @0", CurrentPatient.ID);
                // Only uncharged TjItemRecord rows are kept; these are the rows SaveModifyExecute
                // fills before it saves.
                TreatmentPlanInfo.TjRecordList = Service.DBClientService.GetList<TjItemRecord>("MzRegId = @0", CurrentPatient.ID).FindAll(t => t.IsCharge == false);
                OuExecuteList = Service.DBClientService.GetList<OuExecute>("MzRegId = @0", CurrentPatient.ID);
                // The cashier and the doctor use different plan queries. The doctor also loads the
                // medical record and vital signs. When there is no record, a new one defaults its
                // onset date to the registration time. Any other Flag leaves tempList empty.
                if (Flag == 0)
                {
                    tempList = Service.OuClinicDiagnosis.GetTreatmentPlanByHosIDForCashier(CurrentPatient.ID);
                }
                else if (Flag == 1)
                {

                    tempList = Service.OuClinicDiagnosis.GetTreatmentPlanByHosID(CurrentPatient.ID);

                    var m = Service.DBClientService.GetList<OuMedicalRecord>("MzRegId = @0", CurrentPatient.ID).FirstOrDefault();
                    if (m != null)
                    {
                        medicalRecordTemp = m;
                        diagnosisListTemp = GetDiagnosisList(m.ID);
                    }
                    else
                    {
                        medicalRecordTemp.OnsetDate = CurrentPatient.RegTime;
                        medicalRecordTemp.MzRegId = CurrentPatient.ID;
                    }
                    signsTemp = Service.DBClientService.GetList<OuVitalSigns>("MzRegId = @0", CurrentPatient.ID).FirstOrDefault();  
                }
                // Charged items are kept from the full list before the cashier filter. The cashier
                // then sees only uncharged items, while the doctor sees all items.
                LstChargedOuRecipeDtl = tempList.FindAll(t => t.IsCharge == true);
                if (Flag == 0)
                    tempList = tempList.FindAll(t => t.IsCharge == false);

                if (CurrentPatient.IsVip)
                {
                    // The active VIP reckoning charges loaded here are what
                    // SetOuInvoiceDtlAmountPay deducts from.
                    LstVipReckoningCharge = Service.DBClientService.GetList<VipReckoningCharge>("VipCardID =@0 and IsActive", CurrentPatient.VipCardID);
                }

                // The rest of the load, including the list rebuild and the reset of the change
                // flags, runs through DispatcherHelper.CheckBeginInvokeOnUI.
                DispatcherHelper.CheckBeginInvokeOnUI(() =>
                {
                // CheckType takes the first entry returned by GetItemContants, or null when the
                // call returns none.
                CheckType = Service.ItemMaster.GetItemContants("0008", false).FirstOrDefault();



                #region
                if (tempList.Count > 0)
                {
                    // Execution location text is fixed by type: type 3 items, and type 4 items
                    // with ChargeType 2, get one department name, and type 2 items get another.
                    if (tempList.Where(t => t.RecipeType == 3).Count() > 0)
                    {
                        tempList.Where(t => t.RecipeType == 3).ToList().ForEach(t => t.ExecLoc = "检验科");
                    }
                    if (tempList.Where(t => (t.RecipeType == 4 && t.ChargeType == 2)).Count() > 0)
                    {
                        tempList.Where(t => (t.RecipeType == 4 && t.ChargeType == 2)).ToList().ForEach(t => t.ExecLoc = "检验科");

                    }
                    if (tempList.Where(t => t.RecipeType == 2).Count() > 0)
                    {
                        tempList.Where(t => t.RecipeType == 2).ToList().ForEach(t => t.ExecLoc = "物理科");
                    }

                }

                StartSer startser = new StartSer();
                // startser is non-null only when the first type-1 item is itself a StartSer.
                // Otherwise the as cast yields null and the whole block is skipped. The new
                // StartSer created above is discarded.
                startser = tempList.FirstOrDefault(f=>f.RecipeType == 1) as StartSer;
                // isCanSet is reset to true on every load and is cleared only when that first
                // type-1 item has IsSet true.
                isCanSet = true;
                //修改项目
                if (startser != null )
                {
                    if (startser.IsSet == true)
                    {
                        isCanSet = false;
                    }

                    // The nullable HasChangedPrice and Nfreebie are compared with true, so a
                    // null in either counts as false.
                    if (startser.IsExec == 1 || startser.IsCheck == 1 || startser.IsCharge ==true
                        ||( startser.Used != null && (bool)startser.Used ==false  ) || ( startser.Freezed != null &&( bool)startser.Freezed == false)||
                        (startser.HasChangedPrice == true && startser.Nfreebie == true))
                    {
                            // The item is handed to editItemChage when it is executed, checked or
                            // charged, or when Used or Freezed is explicitly false. A null Used or
                            // Freezed does not count.
                            editItemChage(startser);
                    }
                }
                #endregion


                // The lists are rebuilt before the change flags are cleared and the OldPAdemr
                // snapshot is retaken.
                SetPatientRecipeDtl(tempList);

                WestHerbIsChange = false;
                addChangeitem = false;
                this.OldPAdemr = this.CurrentAdEmr.DeepClone() as AdEmr;
                });
            }
            catch (Exception e)
            {
                FrmShowError.Show(e);
            }
        }

        /// <summary>
        /// 按处方类型重建界面上的各处方明细列表（治疗、理疗、检验、附加、其他、西药、营养药、草药）
        /// </summary>
        private void SetPatientRecipeDtl(List<UspOuRecipeDtl> tempList)
        {
                //治疗列表
                if (TreatmentDtl == null)
                    TreatmentDtl = new ObservableCollection<UspOuRecipeDtl>();
                else
                    TreatmentDtl.Clear();

                //辅助列表
                if (FujiaTreatmentDtl == null)
                    FujiaTreatmentDtl = new ObservableCollection<UspOuRecipeDtl>();
                else
                    FujiaTreatmentDtl.Clear();

                //物理列表
                if (PhysiotherapyDtl == null)
                    PhysiotherapyDtl = new ObservableCollection<UspOuRecipeDtl>();
                else
                    PhysiotherapyDtl.Clear();
                //检验列表
                if (CheckDtl == null)
                    CheckDtl = new ObservableCollection<UspOuRecipeDtl>();
                else
                    CheckDtl.Clear();
                //西药列表
                if (WesternHerbList == null)
                    WesternHerbList = new ObservableCollection<WestHerb>();
                else
                    WesternHerbList.Clear();
                //营养药列表
                if (NutrientHerbList == null)
                    NutrientHerbList = new ObservableCollection<WestHerb>();
                else
                    NutrientHerbList.Clear();
                //草药列表
                if (ChineseHerbList == null)
                    ChineseHerbList = new ObservableCollection<ChineseHerb>();
                else
                    ChineseHerbList.Clear();
                //其他项目
                if (OtherItemDtl == null)
                    OtherItemDtl = new ObservableCollection<UspOuRecipeDtl>();
                else
                    OtherItemDtl.Clear();

                //按项目类型分类
                var items = tempList.GroupBy(g => g.RecipeType).Select(s => new { RecipeType = s.Key }).OrderBy(o => o.RecipeType);
                //分类医嘱组号
                var itemsGroup = tempList.GroupBy(g => new { g.RecipeType, g.RecipeGroupNo }).Select(s => new { s.Key.RecipeType, s.Key.RecipeGroupNo }).OrderBy(o => o.RecipeType).ThenBy(t => t.RecipeGroupNo);
                // items holds each distinct RecipeType once in ascending order, and itemsGroup
                // holds each distinct pair of RecipeType and RecipeGroupNo. For example, rows
                // (5,g1), (5,g1), (5,g2) and (4,g1) give types 4 and 5, and groups (4,g1), (5,g1)
                // and (5,g2). A type with no case in the switch reaches no list.
                foreach (var item in items)
                {
                    switch (item.RecipeType)
                    {

                        case 1:
                            // A new collection is assigned rather than filling the one cleared
                            // above. SetUspOuRecipeDtlAmountPay returns its list as it is.
                            TreatmentDtl = new ObservableCollection<UspOuRecipeDtl>(SetUspOuRecipeDtlAmountPay(tempList.FindAll(t => t.RecipeType == 1)));
                            break;
                        case 2:
                            PhysiotherapyDtl = new ObservableCollection<UspOuRecipeDtl>(SetUspOuRecipeDtlAmountPay(tempList.FindAll(t => t.RecipeType == 2)));
                            break;
                        case 3:
                            CheckDtl = new ObservableCollection<UspOuRecipeDtl>(SetUspOuRecipeDtlAmountPay(tempList.FindAll(t => t.RecipeType == 3)));
                            break;
                        case 5:
                        case 8:
                            WestHerb west = null;
                            foreach (var g in itemsGroup.Where(x => x.RecipeType == item.RecipeType))
                            {
                                // Drug items are grouped by RecipeGroupNo into one WestHerb. A
                                // group is added only once per list: nutrient recipes (type 8) go
                                // to the nutrient list, western recipes (type 5) to the western list.
                                west = new WestHerb(tempList.FindAll(f => f.RecipeType == item.RecipeType && f.RecipeGroupNo == g.RecipeGroupNo));
                                // Each group comes from itemsGroup, so it has at least one row,
                                // and the instruction is taken from its first row.
                                west.NowItemInstruction = west.LstUspOuRecipeDtl[0].ItemInstructionId;
                                if (item.RecipeType == 8)
                                {
                                    if (NutrientHerbList.Where(t=>t.PHGroupNo ==g.RecipeGroupNo ).Count()==0)
                                    {
                                        NutrientHerbList.Add(west);
                                    }
                                }
                                else
                                {
                                    if (WesternHerbList.Where(t => t.PHGroupNo == g.RecipeGroupNo).Count() == 0)
                                    {
                                        WesternHerbList.Add(west);
                                    }
                                }
                            }
                            break;
                        case 4:
                            //草药
                            ChineseHerb ch = null;
                            foreach (var g in itemsGroup.Where(x => x.RecipeType == 4))
                            {
                                // Each type-4 group becomes one ChineseHerb, added in ascending
                                // group number.
                                ch = new ChineseHerb(tempList.FindAll(f => f.RecipeType == 4 && f.RecipeGroupNo == g.RecipeGroupNo));
                                ch.NowItemInstruction = ch.LstUspOuRecipeDtl[0].ItemInstructionId;
                                ChineseHerbList.Add(ch);
                            }
                            // At least one blank ChineseHerb is kept when type 4 is present but
                            // yields no group, so the herb editor always has an entry.
                            if (ChineseHerbList.Count == 0)
                                ChineseHerbList.Add(new ChineseHerb(null));
                            break;
                        case 6:
                            FujiaTreatmentDtl = new ObservableCollection<UspOuRecipeDtl>(SetUspOuRecipeDtlAmountPay(tempList.FindAll(t => t.RecipeType == 6)));
                            break;
                        case 7:
                            OtherItemDtl = new ObservableCollection<UspOuRecipeDtl>(SetUspOuRecipeDtlAmountPay(tempList.FindAll(t => t.RecipeType == 7)));
                            break;
                    }
                }
                // 新加的西药进入最新的一张西药处方（没有时新开一张）
                WesternHerbIndex = WesternHerbList.Count - 1;

                // All lists are joined into AllTreatmentDtl in a fixed order, skipping herb
                // entries whose LstUspOuRecipeDtl is null. SaveChargeExecute checks whether this
                // list is empty, and SaveChargeInfo joins against its IDs. When WesternHerbList is
                // empty, WesternHerbIndex above becomes -1.
                AllTreatmentDtl = new ObservableCollection<UspOuRecipeDtl>(TreatmentDtl
                    .Concat(PhysiotherapyDtl).Concat(CheckDtl).Concat(FujiaTreatmentDtl)
                    .Concat(ChineseHerbList.Where(c => c.LstUspOuRecipeDtl != null).SelectMany(c => c.LstUspOuRecipeDtl))
                    .Concat(WesternHerbList.Where(w => w.LstUspOuRecipeDtl != null).SelectMany(w => w.LstUspOuRecipeDtl))
                    .Concat(NutrientHerbList.Where(w => w.LstUspOuRecipeDtl != null).SelectMany(w => w.LstUspOuRecipeDtl))
                    .Concat(OtherItemDtl));
        }
        #endregion

        /// <summary>
        /// 保存收费信息
        /// </summary>
        private void SaveChargeInfo()
        {
            // Nothing is charged when no FrmChargeInvoice window is found; the method returns
            // straight away.
            Window chargeInvoice = RoleModuleTreeHelper.SelectWindow("FrmChargeInvoice");
            if (chargeInvoice == null) return;
            // Only invoice details whose RecipeItemId matches an ID in AllTreatmentDtl are kept,
            // so details outside the loaded items are left out.
            List<OuInvoiceDtl> dtlList = Service.OuCharge.GetSaveLstOuInvoiceDtl(CurrentPatient.ID, CurrentPatient.VipCardID);

            var query = from dtl in dtlList
                        join treatmentDtl in AllTreatmentDtl on dtl.RecipeItemId equals treatmentDtl.ID
                        select dtl;
            LstOuInvoiceDtl = SetOuInvoiceDtlAmountPay(query.ToList());

            PMSaveBalanceInfo pmSaveBalanceInfo = new PMSaveBalanceInfo();
            pmSaveBalanceInfo.lstOuInvoiceDtl = LstOuInvoiceDtl;
            pmSaveBalanceInfo.lstAssortmentSum = LstAssortmentSum;
            pmSaveBalanceInfo.currentPatient = CurrentPatient;
            pmSaveBalanceInfo.lstVipReckoningCharge = this.GetLstVipReckoningCharge();
            // The balance package is published to the invoice view model before its dialog opens.
            // LoadingChargeInfo is cleared first because ShowDialog blocks. The patient is
            // reloaded only when the dialog returns true.
            EventAggregatorInstance.Publish(pmSaveBalanceInfo, "FrmChargeInvoiceViewModel-收费");
            LoadingChargeInfo = false;
            chargeInvoice.Topmost = true;
            if (chargeInvoice.ShowDialog() == true)
                LoadPatientInfo();

        }

        /// <summary>
        /// Prices each invoice detail in place and returns the same list. The remaining VIP count
        /// is TotalCount minus ConsumeCount for the first active charge with the same item code.
        /// When that count is above 0 and the item allows a VIP deduction, only the uncovered
        /// quantity is paid. For example, Totality 5, 3 remaining and Price 20 give AmountPay 40
        /// with VipDeductionCount 3. Totality 2 with 3 remaining gives AmountPay 0 with a count of
        /// 2. Otherwise AmountPay is Totality times Price.
        /// </summary>
        private List<OuInvoiceDtl> SetOuInvoiceDtlAmountPay(List<OuInvoiceDtl> lstOuInvoiceDtl)
        {
            foreach (var item in lstOuInvoiceDtl)
            {
                int vipCount = 0;
                var vip = LstVipReckoningCharge.Find(t => t.ItemsContant == item.InvItemCode && t.IsActive == true);
                if (vip != null)
                {
                    vipCount = vip.TotalCount - vip.ConsumeCount;
                }
                if (vipCount > 0 && item.IsVipDeduction)
                {
                    item.AmountPay = (item.Totality - vipCount > 0 ? item.Totality - vipCount : 0) * item.Price;
                    item.IsVipDeduction = true;
                    item.VipDeductionCount = Convert.ToInt32(item.Totality - vipCount > 0 ? vipCount : item.Totality);
                    item.DiscDiag = item.DiscDiag;
                }
                else
                {
                    item.AmountPay = item.Totality * item.Price;
                    item.DiscDiag = item.DiscDiag;
                }
            }
            return lstOuInvoiceDtl;
        }

        /// <summary>
        /// Returns the given list as it is; SetPatientRecipeDtl passes each item list through it.
        /// </summary>
        private List<UspOuRecipeDtl> SetUspOuRecipeDtlAmountPay(List<UspOuRecipeDtl> lstUspOuRecipeDtl)
        {
            return lstUspOuRecipeDtl;
        }

        private List<UspOuRecipeDtl> SetUspOuRecipeDtlAmountPay2(List<UspOuRecipeDtl> lstUspOuRecipeDtl)
        {
            return lstUspOuRecipeDtl;
        }

        /// <summary>
        /// Passing true locks the patient's PatId key to the current user. Passing false unlocks it
        /// only when this user holds the lock, so another user's lock is left in place. Nothing
        /// happens without a patient or when PatId is 0. GetPatientCharge reads this lock to set
        /// the edit state.
        /// </summary>
        public void LockPatient(bool loc)
        {
            if (CurrentPatient != null && CurrentPatient.PatId != 0)
            {
                if (!loc)
                {
                    if (Service.KeyLockSetting.GetLockDictValue(CurrentPatient.PatId.ToString())
                        == UserProfiles.UserID.ToString())
                    {
                        Service.KeyLockSetting.UnLock(CurrentPatient.PatId.ToString());
                    }
                }
                else
                    Service.KeyLockSetting.Lock(CurrentPatient.PatId.ToString(), UserProfiles.UserID.ToString());
            }
        }

        /// <summary>
        /// DefaultCost takes the current arrears from the invoice returned by GetOuInvoiceMax when
        /// they are above 0, with a reminder shown, and 0 otherwise. Without a patient, DefaultCost
        /// is left as it was.
        /// </summary>
        private void PatDefaultCost()
        {
            if (CurrentPatient != null)
            {
                var invoice = Service.OuCharge.GetOuInvoiceMax(CurrentPatient.PatId, UserProfiles.LocationID);
                if (invoice != null && invoice.CurrentArrears > 0d)
                {
                    FrmMessageRemind.Show("该病人有欠款记录");
                    DefaultCost = invoice.CurrentArrears;
                }
                else
                {
                    DefaultCost = 0;
                }
            }
        }
        /// <summary>
        /// 查询治疗方案
        /// </summary>
        private void LoadPatientRecipe()
        {
            // Loading the plan is the same as loading the charge info, so this method only calls
            // GetPatientChargeInfo.
            GetPatientChargeInfo();
        }
    }
}
