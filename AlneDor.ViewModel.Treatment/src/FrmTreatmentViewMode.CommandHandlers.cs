/*
 * Handles the outpatient treatment screen's commands: it binds UI commands to handlers, adds
 * diagnoses, deletes a visit record, filters the prescription-template tree and applies a chosen
 * template to the selected prescription. Applying a template starts in TreeRecipeItmeDoubleCheck,
 * which picks the Chinese or Western branch by the template's LsRepType. Each branch loads the
 * template rows from the database service, optionally clears the target prescription's unpaid
 * lines, merges the rows in by ItemID, and then Collect runs. WesternHerbIndex and HerbIndex pick
 * the target prescription. _treatmentPlanInfo.RecipeDtlList and DelRecipeDtlIDs hold the lines to
 * keep and the saved IDs to delete. Tab-change overrides rebuild or empty the template tree and
 * reset the search text.
 */
namespace AlneDor.ViewModel.Treatment
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Web;
    using System.Windows.Forms;
    using Telemedicine.Core;
    using System.Collections.ObjectModel;
    using System.IO.Compression;
    using System.Windows;
    using System.Xml.Linq;
    using System.Windows.Controls;
    using ESFramework;
    using VoiceRecorder.Audio;
    using Microsoft.Win32;
    using Newtonsoft.Json;

    using AlneDor.AnyHelper;
    using AlneDor.Client.Base;
    using AlneDor.Config;
    using Service = AlneDor.Config.Service;
    using AlneDor.Config.Service;
    using AlneDor.Client.Base.BaseControl;
    using AlneDor.IServices.Common;
    using AlneDor.MvvmFrame.Auxiliary;
    using AlneDor.Model;
    using AlneDor.Model.Custom;
    using AlneDor.Model.EnumDefine;
    using EnumDefine = AlneDor.Model.EnumDefine;
    using AlneDor.Model.Parameter;
    using AlneDor.Utilities;
    using DrameTix.Tool;
    using AlneDor.Framework.Services;
    using FrmAssistViewModel = AlneDor.ViewModel.OuPatient.FrmAssistViewModel;

    /// <summary>门诊病人视图模型</summary>
    public partial class FrmTreatmentViewMode : TreatmentBase
    {

        #region 属性

        /// <summary>
        /// Template headers behind the recipe tree; TextBoxLostFocus matches them by RecipeName,
        /// GroupMain and GroupSub and groups them by LsRepType.
        /// </summary>
        public List<TmpRecipeEmr> TmpRecipeEmrList { get; set; }
        /// <summary>
        /// Fee-type entries that form the tree's top level; switching to the diagnosis tab narrows
        /// it to the single 诊 entry, and the treatment tab reuses whatever list it holds at that
        /// moment.
        /// </summary>
        public List<EnumDefine.EnumStruct> RepTypeList { get; set; }

        /// <summary>
        /// Cleared to empty after a visit record is deleted.
        /// </summary>
        public string TxtDis { get; set; }

        /// <summary>病人所有诊断List集合</summary>
        public ObservableCollection<OuPatientGroup> PatientGroupList { get { return _ouPatientGroupList; } set { SetProperty(ref _ouPatientGroupList, value); } }

        /// <summary>
        /// Stored copy of the last patient accepted by SetPatientOuHosInfo; its ID is compared with
        /// the next patient's to decide whether _firstEntryJkjc is set.
        /// </summary>
        public uspHisOuPatientQry PatientInfo { get { return _patientInfo; } set { SetProperty(ref _patientInfo, value); } }

        /// <summary>
        /// Set each time the JALBEREXCaseDCT tab is selected, just before the browser navigates to
        /// it.
        /// </summary>
        public string evaluateUri { get; set; }
        /// <summary>
        /// SaveTjItemCommandExecute saves only when this collection has at least one entry.
        /// </summary>
        public ObservableCollection<TjItemRecord> TjItemRecordCollection { get; set; }

        /// <summary>
        /// Replaced by a new browser instance on every switch to the JALBEREXCaseDCT tab.
        /// </summary>
        public System.Windows.Controls.WebBrowser WbBrower { get; set; }

        #endregion 属性
       

        #region 命令

        /// <summary>打开辅材录入窗体并将值返回到基本操作界面的检索窗体行中</summary>
        /// <param name="ouPatientGroup">对象</param>
        private void OperFrmAssist(OuPatientGroup ouPatientGroup)
        {
            // Opens the assist-material window with the diagnosis group as argument; everything
            // below runs only when the dialog returns true.
            Window window = RoleModuleTreeHelper.SelectWindow("AlneDor.Client.Treatment.FrmAssist", ouPatientGroup);
            if (window.ShowDialog() == true)
            {
                // Moves to the treatment container tab, then picks the inner tab: 0 when the
                // assist view model reports Western, otherwise the treatment tab, and also when
                // the DataContext is some other type.
                ConTabIndexEnum = (int)EnumConTabIndex.TreatmentTab;
                bool isWestern = false;
                var dataContext = window.DataContext;
                if (dataContext is FrmAssistViewModel)
                {
                    var model = window.DataContext as FrmAssistViewModel;
                    isWestern = model.IsWestern;
                }
                if (isWestern)
                {
                    NewTreatmentTabIndex = 0;
                }
                else
                {
                    NewTreatmentTabIndex = (int)EnumTreatmentTabIndex.TreatmentTab;
                }

                // The window passes the chosen items back through Tag; an item with FeeMzId 0
                // raises a warning but is still sent on below.
                if (window.Tag is List<BsItem>)
                {
                    List<BsItem> bsItems = window.Tag as List<BsItem>;
                    foreach (var bsItem in bsItems)
                    {
                        if (bsItem.FeeMzId == 0)
                        {
                            FrmMessageRemind.Show(string.Format("{0} 没有设置收费分类，请维护好分类再开处方！", bsItem.Name));
                        }
                    }
                    if (bsItems != null)
                    {
                        foreach (var bsItem in bsItems)
                        {
                            bsItem.IsBP = true;
                            // Each item is marked IsBP and routed through the same command as a
                            // pick in the search control, so SearchItemExecute adds it as a normal
                            // search result.
                            SearchAllBsItemControlSearchItemCommand.Execute(bsItem);
                        }
                    }
                }
            }
        }

        /// <summary>治疗项目打开模板</summary>
        /// <param name="obj"></param>
        private void OpenTreatmentPaclage(object obj)
        {
            // SelectWindow can return null here, in which case nothing changes.
            var window = RoleModuleTreeHelper.SelectWindow("AlneDor.Client.OuPatient.FrmTreatmentPackage", this);
            if (window is null)
            {
                return;
            }
            window.Topmost = true;
            // ItemsType stays 1 while the package window is open and after it closes with true or
            // null; only a false result resets it to 0.
            ItemsType = 1;
            if (window.ShowDialog() == false)
                ItemsType = 0;
        }

        /// <summary>删除病人门诊就诊记录</summary>
        protected virtual void DeletePantientRecordClick(object obj)
        {
            // Needs a saved visit: a null patient or ID 0 only shows the "select a patient"
            // message.
            if (CurrentPatient != null&& CurrentPatient.ID != 0)
            {
                if(FrmMessageBox.ShowDialog("此操作将删除与本次就诊记录相关的所有处方和收费信息，删除后将无法恢复，确定删除？", "系统提示") == false)
                {
                    return;
                }
                // Current data is saved before the server-side delete; a ReturnValue with
                // ErrorCode 0 counts as success, and any other code leaves the screen as it was.
                this.IsHideShowDiag = true;
                this.SaveData(true, false, "2", true);
                ReturnValue returnValue = Service.OuPatient.DelectOuHosInfo(CurrentPatient.ID, UserProfiles.UserID);
                if (returnValue.ErrorCode == 0)
                {
                    this.ReturnValueTrueSet();
                }
                else
                {
                    FrmMessageRemind.Show("删除失败！");
                }
            }
            else
            {
                FrmMessageRemind.Show("请先选择病人！");
            }
        }
        /// <summary>
        /// Resets the screen after a successful delete: it disables the tabs, announces the refresh
        /// of the outpatient list, clears the patient, every prescription list and diagnosis list,
        /// and zeroes all five amount totals.
        /// </summary>
        private void ReturnValueTrueSet()
        {
            this.IsTabEnabled = false;
            FrmMessageRemind.Show("删除成功！");
            EventAggregatorInstance.Publish<string>("", "删除就诊记录后刷新门诊列表");
            CurrentAdEmr = new AdEmr();
            TxtDis = string.Empty;
            // OldPAdemr points at the same new AdEmr instance as CurrentAdEmr.
            OldPAdemr = CurrentAdEmr;
            CurrentPatient = null;
            WesternHerbList = new ObservableCollection<WestHerb>();
            ChineseHerbList = new ObservableCollection<ChineseHerb>();
            CheckDtl = new ObservableCollection<OuRecipeDtl>();
            TreatmentDtl = new ObservableCollection<OuRecipeDtl>();
            PatientGroupList = new ObservableCollection<OuPatientGroup>();
            HerAmount = 0;
            WesternAmount = 0;
            CkAmount = 0;
            TreAmount = 0;
            BeforeAmount = 0;
        }
        #endregion 命令

        #region 方法
        /// <summary>
        /// Runs the base handling first, then sets the template tree and the recipe button for the
        /// inner tab that was chosen.
        /// </summary>
        protected override void TreatmentTabIndexChanged(EnumTreatmentTabIndex enumTreatmentTabIndex)
        {
            base.TreatmentTabIndexChanged(enumTreatmentTabIndex);
            switch (enumTreatmentTabIndex)
            {
                case EnumTreatmentTabIndex.DiagnosisTab:
                    // Keeps only the fee-type entry whose ID equals 诊, so the tree built next
                    // holds only diagnosis templates.
                    this.RepTypeList = EnumDefine.EumConvertor.GetEnumToList("EnumFeeMzId").FindAll(t => t.ID == (int)EnumFeeMzId.诊);
                    this.RecipePropertyNodeItemsList = LoadRecipeTreeView(this.RepTypeList, TmpRecipeEmrList, false);
                    IsVisibilityRecipeBtn = Visibility.Visible;
                    break;
                case EnumTreatmentTabIndex.TreatmentTab:
                    this.RecipePropertyNodeItemsList = LoadRecipeTreeView(this.RepTypeList, TmpRecipeEmrList, false);
                    IsVisibilityRecipeBtn = Visibility.Visible;
                    break;
                // The medical and other tabs get an empty tree and a hidden recipe button; the
                // image and recommendation tabs leave both as they were.
                case EnumTreatmentTabIndex.MedicalTab:
                    this.RecipePropertyNodeItemsList = new List<PropertyNodeItem2>();
                    IsVisibilityRecipeBtn = Visibility.Collapsed;
                    break;
                case EnumTreatmentTabIndex.OtherTab:
                    this.RecipePropertyNodeItemsList = new List<PropertyNodeItem2>();
                    IsVisibilityRecipeBtn = Visibility.Collapsed;
                    break;
                case EnumTreatmentTabIndex.ImageAccessoryTab:
                    break;
                case EnumTreatmentTabIndex.RecommendTreatment:
                    break;
            }

            // Clears the search text when ChargeItem is null or holds entries; a non-null empty
            // list leaves it unchanged.
            if (ChargeItem == null || ChargeItem.Count != 0)
            {
                ChargeItemName = string.Empty;
            }
        }
        /// <summary>
        /// Only two container tabs have extra handling; any other value does nothing.
        /// </summary>
        protected override void ConTabIndexChanged(EnumConTabIndex enumConTabIndex)
        {
            switch (enumConTabIndex)
            {
                case EnumConTabIndex.WesternAndHerbsTab:
                    // Opening the Western tab with a patient and no Western prescription adds a
                    // first one.
                    if (CurrentPatient != null && (WesternHerbList is null || WesternHerbList.Count == 0))
                    {
                        AddWestHerbExecute();
                    }
                    break;
                case EnumConTabIndex.JALBEREXCaseDCT:
                    try
                    {
                        evaluateUri = string.Format("http://learning.jalberex.com/learning/home.html?locale=zh_CN");
                        // A new browser is built on every visit, script errors are suppressed
                        // before navigation, and any exception here is only shown as a message.
                        System.Windows.Controls.WebBrowser webBrower = new System.Windows.Controls.WebBrowser();
                        SuppressScriptErrors(webBrower, true);
                        webBrower.Navigate(evaluateUri);
                        WbBrower = webBrower;
                    }
                    catch (Exception e)
                    {
                        FrmMessageRemind.Show(e.Message);
                    }
                    break;
            }
        }
        /// <summary>
        /// A base failure disables the tabs and returns false; on success the tabs are enabled only
        /// when charge items are loaded, otherwise IsTabEnabled keeps its value.
        /// </summary>
        protected override bool SetPatientOuHosInfo(uspHisOuPatientQry value)
        {
            if (!base.SetPatientOuHosInfo(value))
            {
                IsTabEnabled = false;
                return false;
            }
            if (ChargeItem != null && ChargeItem.Count != 0)
            {
                IsTabEnabled = true;
            }
            // A different patient, or no previous patient ID, sets _firstEntryJkjc; re-selecting
            // the same patient leaves it as it was.
            if (value.ID != PatientInfo.ID || PatientInfo.ID == 0)
            {
                _firstEntryJkjc = true;
            }
            // Stores the DeepClone result cast to uspHisOuPatientQry.
            PatientInfo = value.DeepClone() as uspHisOuPatientQry;
            return true;
        }

        /// <summary>将过敏史存储疾病信息存储到病人基本信息中</summary>
        protected override void SetPatientAdEmrInfo()
        {
            // Only non-blank EMR values overwrite the patient's fields; blank ones leave the
            // earlier values in place.
            if (!String.IsNullOrWhiteSpace(CurrentAdEmr.OtherHistory))
            {
                CurrentPatient.PersonHistory = CurrentAdEmr.OtherHistory;
            }
            if (!String.IsNullOrWhiteSpace(CurrentAdEmr.AllErgy))
            {
                CurrentPatient.Sensitive = CurrentAdEmr.AllErgy;
            }
        }

        /// <summary>
        /// Base commands are set up first; each command here wraps one handler, and the lambdas fit
        /// handlers whose signatures differ from the command's object parameter.
        /// </summary>
        protected override void InitCommand()
        {
            base.InitCommand();
            OperBookingWindowCommand = new ViewModelCommand(parameter => OperBookingWindowExcute(parameter));
            OperNewarchivesWindowCommand = new ViewModelCommand(OperNewarchivesWindowExcute);
            BtnDeleteItemCommand = new ViewModelCommand(parameter => DeleteItemExecute(parameter));
            // 双击编辑模板药方
            DrgEditRecipeCommand = new ViewModelCommand(parameter => EditRecipeExecute(parameter));
            // 选择中药处方tab
            TabAddHerbRecipeCommand = new ViewModelCommand(parameter => AddChineseHerbRecipe());
            //天数改变事件
            TxtHowManyChangedCommand = new ViewModelCommand(parameter => HowManyChanged());
            // 用药改变事件
            CmbUsageItemSelectionChangedCommand = new ViewModelCommand(parameter => UsageItemSelectionChanged(parameter));
            //检查ListView
            SearchAllBsItemControlSearchItemCommand = new ViewModelCommand(parameter => SearchItemExecute(parameter));
            //病历文字模块光标双击弹窗
            LstViewPhotoCommand = new ViewModelCommand(parameter => ViewPhotoExecute(parameter));
            //病历文字模块删除
            BtnDeleteImageCommand = new ViewModelCommand(parameter => DeleteImageExecute(parameter));
            //图片模块
            BtnPictureOpenFileDialogClickCommand = new ViewModelCommand(parameter => PictureOpenFileDialogClickExecute(parameter));
            //体检单元格编辑改变保存
            TxtTjRecordCellEditEndingCommand = new ViewModelCommand(parameter => TjRecordCellEditEndingExecute(parameter));
            //返回按钮
            BtnGoBackCommand = new ViewModelCommand(GoBackExecute);
            //诊疗下的保存按钮
            TreatmentSaveDataCommand = new ViewModelCommand(SeaveTreatmentSaveDataCommandExecute);
            //删除按钮
            BtnDeleteClickCommand = new ViewModelCommand(DeletePantientRecordClick);
            //模板BtnOpenTreatmentPaclageCommand
            BtnOpenTreatmentPaclageCommand = new ViewModelCommand(OpenTreatmentPaclage);

            //诊断检索
            // 诊断
            SearchBsDisControlBpInfoCommand = new ViewModelCommand(parameter => SearchBpInfoExecute(parameter));
            //保存模板
            BtnSaveTemplateCommand = new ViewModelCommand(SaveTemplateExecute);
            //保存模板
            BtnSaveRecipeTemplateCommand = new ViewModelCommand(SaveRecipeTemplateExecute);
            //检查模板Button
            TvwApplyTemplateCommand = new ViewModelCommand(parameter => ApplyTemplateExecute(parameter));
            //操作模板Button
            BtnOperTemplateClickCommand = new ViewModelCommand(parameter => OperTemplateExecute());
            //操作中药模板Button
            BtnOperChineseTemplateClickCommand = new ViewModelCommand(parameter => OperRecipeTemplateExecute());
            //病人血压信息
            TabShowBPInfoCommand = new ViewModelCommand(parameter => ShowBPInfoExecute(parameter));
            //检查系统
            LstSearchItemInfoCommand = new ViewModelCommand(SearchItemInfoExecute);
            //诊断
            BtnDiagnoseCommand = new ViewModelCommand(DiagnoseExecute);
            //删除诊断
            BtnDeleteDiagnoseCommand = new ViewModelCommand(DeleteDiagnoseExecute);
            //声明
            HyperlinkOpenFrmDisclaimerCommand = new ViewModelCommand(OpenFrmDisclaimerExecute);
            //评估框执行命令
            SearchAssessmentCommand = new ViewModelCommand(SearchAssessmentExecute);
            //关闭放药方检索面板按钮
            BtnCloseTemplateClickCommand = new ViewModelCommand(CloseTemplateExecute);

            BtnCloseRecipeTemplateClickCommand = new ViewModelCommand(CloseRecipeTemplateExecute);
            BtnSaveTjItemCommand = new ViewModelCommand(parameter => SaveTjItemCommandExecute());
            TreeRecipeItmeDoubleCheckCommand = new ViewModelCommand(TreeRecipeItmeDoubleCheck);

            TxtRecipeLostFocusCommand = new ViewModelCommand(TextBoxLostFocus);

            SearchBsDisCommand = new ViewModelCommand(SearchBsDis);
        }

        /// <summary>
        /// Adds a typed diagnosis to the current visit. It ignores anything that is not a
        /// SearchBsDisControl, needs a patient, and skips names already in the list, blank names
        /// and names starting with "*".
        /// </summary>
        private void SearchBsDis(object obj)
        {
            if (!(obj is SearchBsDisControl))
            {
                return;
            }
            SearchBsDisControl searchBsDisControlTemp = obj as SearchBsDisControl;
            // 诊断记在病人的这次就诊下，先要选了病人
            if (CurrentPatient == null)
            {
                FrmMessageRemind.Show("请先选择病人！", "系统提示");
                return;
            }
            // The duplicate test compares IllName exactly, so names that differ only in case or
            // spacing both get added.
            if (PatientGroupList.Where(p => p.IllName == searchBsDisControlTemp?.TextContent).Any() || string.IsNullOrWhiteSpace(searchBsDisControlTemp.TextContent))
            {
                return;
            }
            //自定义的诊断名称前加“*”
            if (searchBsDisControlTemp.TextContent.StartsWith("*"))
            {
                return;
            }
            // The new group belongs to the current visit, with an empty PatientGroup and XmlId 0.
            OuPatientGroup ouPatientGroup = new OuPatientGroup()
            {
                IllName = searchBsDisControlTemp.TextContent,
                PatientGroup = "",
                OuhosinfoId = CurrentPatient.ID,
                XmlId = 0
            };
            // Saved first so that the object added to the list carries the ID returned by Add.
            ouPatientGroup.ID = Service.DBClientService.Add(ouPatientGroup);
            PatientGroupList.Add(ouPatientGroup);
        }

        /// <summary>
        /// Filters the template tree by the text left in the recipe box; it does nothing for
        /// non-string input or on the medical tab and any tab after it.
        /// </summary>
        private void TextBoxLostFocus(object obj)
        {
            if (!(obj is string))
            {
                return;
            }
            if (NewTreatmentTabIndex >= (int)EnumTreatmentTabIndex.MedicalTab)
            {
                return;
            }
          
            string strShanch = obj.ToString().Trim().ToLower();
            // Blank text rebuilds the full tree from the unfiltered lists.
            if (string.IsNullOrWhiteSpace(strShanch))
            {
                RecipePropertyNodeItemsList = LoadRecipeTreeView(RepTypeList, TmpRecipeEmrList, false);
                return;
            }
            // Matching is case-insensitive substring search on three fields, with null fields
            // skipped; for example "Cold" becomes "cold" and matches a template whose GroupSub is
            // "Common cold".
            List<TmpRecipeEmr> repTypeListTemp = TmpRecipeEmrList.FindAll(t =>( t.RecipeName != null && t.RecipeName.ToLower().Contains(strShanch)) ||
             (t.GroupMain != null && t.GroupMain.ToLower().Contains(strShanch)) ||
             (t.GroupSub != null && t.GroupSub.ToLower().Contains(strShanch)));

            // Keeps only fee types that at least one matched template belongs to, so empty
            // branches drop out of the filtered tree.
            List<EnumStruct> repTypeListTemp1 = RepTypeList.FindAll(t => repTypeListTemp.Count( c => c.LsRepType == t.ID) > 0);
            RecipePropertyNodeItemsList = LoadRecipeTreeView(repTypeListTemp1, repTypeListTemp, false);
        }

        /// <summary>
        /// Saves the physical-exam records, or asks the user to pick a group or item when the
        /// collection is empty.
        /// </summary>
        private void SaveTjItemCommandExecute()
        {
            if (TjItemRecordCollection.Count > 0)
            {
                SaveTjRecord();
            }
            else
            {
                FrmMessageRemind.Show("请选择一个组合或项目！");
            }
        }
        /// <summary>
        /// Applies a template on double-click. Group nodes have no ItemInfo and are ignored, a
        /// patient is required, Chinese templates take the Chinese branch and every other type
        /// takes the Western branch.
        /// </summary>
        private void TreeRecipeItmeDoubleCheck(object obj)
        {
            if (obj == null || !(obj is PropertyNodeItem2))
            {
                return;
            }
            PropertyNodeItem2 propertyNodeItem2 = obj as PropertyNodeItem2;
            if (propertyNodeItem2.ItemInfo == null)
            {
                return;
            }
            if (CurrentPatient == null)
            {
                FrmMessageRemind.Show("请先选择病人！");
                return;
            }
            //中药模板
            if (propertyNodeItem2.ItemInfo.LsRepType == (int)EnumFeeMzId.中药)
            {
                ChineseRecipeEmrDtlPropertyNodel2(propertyNodeItem2);
            }
            else
            {
                WestHerbDtlPropertyNodel2(propertyNodeItem2);
            }
            // Collect runs after either branch, even when the branch returned early without
            // changes.
            Collect();
        }
        /// <summary>
        /// Needs at least one Western prescription; index -1 means nothing is selected and falls
        /// back to the first one.
        /// </summary>
        private void WestHerbDtlPropertyNodel2(PropertyNodeItem2 propertyNodeItem2)
        {
            if (WesternHerbList.Count == 0)
            {
                return;
            }
            if (WesternHerbIndex == -1)
            {
                WesternHerbIndex = 0;
            }
            //获取西药模板
            List<OuRecipeDtl> ouRecipeDtlList = SetUspOuRecipeDtTemplatel(propertyNodeItem2);
            //是否覆盖当前处方
            ChoiceCoverOldWestHerbRecipeDtl(ouRecipeDtlList);
            //追加数据
            SetOuRecipeDtl(ouRecipeDtlList);
        }

        private void ChoiceCoverOldWestHerbRecipeDtl(List<OuRecipeDtl> ouRecipeDtlList)
        {
            if (ouRecipeDtlList.Count == 0)
            {
                return;
            }
            // Asks only when the selected Western prescription already has lines. "Yes" replaces
            // its unpaid lines (paid ones stay); "No, add directly" keeps them, and SetOuRecipeDtl
            // then merges the template lines into the unpaid ones. This method does nothing when
            // the template is empty, so an empty template never clears a prescription.
            if (WesternHerbList[WesternHerbIndex].WestHerbDtl != null && WesternHerbList[WesternHerbIndex].WestHerbDtl.Count > 0 && FrmMessageBox.ShowDialog("您选择了新的处方模板，\n是否覆盖当前处方？", "提示", "    是    ", "否，直接添加") == true)
            {
                //移除选中的药方详细信息（已收费的不删，同删除检查/治疗）
                _treatmentPlanInfo.RecipeDtlList.FindAll(t => t.LsRepType == (int)EnumLsRepType.西药 && t.RecipeNum == WesternHerbList[WesternHerbIndex].WestHerbDtl[0].RecipeNum && !t.IsCharged).ForEach(t =>
                {
                    // Removing inside ForEach is fine because FindAll returned a separate list;
                    // the plan lines are matched by the RecipeNum of the prescription's first
                    // line, and lines with ID 0 or less were never saved, so they are just
                    // dropped.
                    _treatmentPlanInfo.RecipeDtlList.Remove(t);
                    //已保存到数据库的记录需记录删除ID
                    if (t.ID > 0)
                    {
                        _treatmentPlanInfo.DelRecipeDtlIDs.Add(t.ID);
                    }
                });
                //移除选中的药方详细信息
                foreach (var unpaid in WesternHerbList[WesternHerbIndex].WestHerbDtl.Where(t => !t.IsCharged).ToList())
                    WesternHerbList[WesternHerbIndex].WestHerbDtl.Remove(unpaid);
            }
        }

        /// <summary>
        /// Existing unpaid lines are removed and re-inserted at the same index, keeping their
        /// position while raising collection-change notifications; AddOuRecipeDtl is called for
        /// both merged and new lines.
        /// </summary>
        private void SetOuRecipeDtl(List<OuRecipeDtl> ouRecipeDtlList)
        {
            foreach (var ouRecipeDtl in ouRecipeDtlList)
            {
                bool isNewOuRecipeDtl = true;
                // A template item whose ItemID is already on an unpaid line of the prescription is
                // merged into that line instead of added again. For example, 2 in the prescription
                // plus 3 from the template gives Totality 5, and every amount becomes 5 × PriceDiag.
                for (int i = 0; i < WesternHerbList[WesternHerbIndex].WestHerbDtl.Count; i++)
                {
                    // 已收费的行不并入（同项目另开一行）
                    if (WesternHerbList[WesternHerbIndex].WestHerbDtl[i].ItemID == ouRecipeDtl.ItemID && !WesternHerbList[WesternHerbIndex].WestHerbDtl[i].IsCharged)
                    {
                        var tempHerbDtl = WesternHerbList[WesternHerbIndex].WestHerbDtl[i];
                        WesternHerbList[WesternHerbIndex].WestHerbDtl.Remove(WesternHerbList[WesternHerbIndex].WestHerbDtl[i]);
                        tempHerbDtl.Totality += ouRecipeDtl.Totality;
                        tempHerbDtl.AmountPay = tempHerbDtl.Totality * tempHerbDtl.PriceDiag;
                        tempHerbDtl.AmountDiscount = tempHerbDtl.Totality * tempHerbDtl.PriceDiag;
                        tempHerbDtl.Amount = tempHerbDtl.Totality * tempHerbDtl.PriceDiag;
                        WesternHerbList[WesternHerbIndex].WestHerbDtl.Insert(i, tempHerbDtl);
                        AddOuRecipeDtl(tempHerbDtl, tempHerbDtl.LsRepType);
                        isNewOuRecipeDtl = false;
                    }
                }
                if (isNewOuRecipeDtl)
                {
                    WesternHerbList[WesternHerbIndex].WestHerbDtl.Add(ouRecipeDtl);
                    AddOuRecipeDtl(ouRecipeDtl, ouRecipeDtl.LsRepType);
                }

            }
        }

        /// <summary>
        /// Converts the template rows into new Western lines for the selected prescription. The
        /// node ID goes through int.Parse, so a non-numeric ID throws. Every line gets that
        /// prescription's RecipeNum.
        /// </summary>
        private List<OuRecipeDtl> SetUspOuRecipeDtTemplatel(PropertyNodeItem2 propertyNodeItem2)
        {
            var uspTmpRecipeEmrDtls = Service.DBClientService.GetList<TmpRecipeEmrDtl>("TmpRecipeEmrId=@0", int.Parse(propertyNodeItem2.ID));
            List<OuRecipeDtl> ouRecipeDtlList = new List<OuRecipeDtl>();
            uspTmpRecipeEmrDtls.ForEach(t =>
            {
                OuRecipeDtl ouRecipeDtl = new OuRecipeDtl();
                ouRecipeDtl.UsageId = t.UsageId;
                ouRecipeDtl.Dosage = t.Dosage;
                ouRecipeDtl.FrequencyId = t.FrequencyId;
                ouRecipeDtl.GroupNum = t.GroupNum;
                ouRecipeDtl.RecipeNum = WesternHerbList[WesternHerbIndex].HerbOuRecipe.RecipeNum;
                ouRecipeDtl.ItemID = t.ItemID;
                ouRecipeDtl.Memo = t.Memo;
                ouRecipeDtl.LsRepType = (int)EnumLsRepType.西药;
                // ItemName is filled only when the item is among the loaded charge items;
                // otherwise it stays unset.
                if (ChargeItem.FirstOrDefault(i => i.ID == t.ItemID) != null)
                {
                    ouRecipeDtl.ItemName = ChargeItem.FirstOrDefault(i => i.ID == t.ItemID)?.Name;
                }
                ouRecipeDtl.PriceDiag = t.PriceDiag;
                ouRecipeDtl.Spec = t.Spec;
                ouRecipeDtl.UnitTakeId = t.UnitTakeId;
                // All three amounts start as Totality × PriceDiag; for example 4 × 2.5 gives 10
                // for each.
                ouRecipeDtl.AmountPay = t.Totality * t.PriceDiag;
                ouRecipeDtl.Amount = t.Totality * t.PriceDiag;
                ouRecipeDtl.AmountDiscount = t.Totality * t.PriceDiag;
                ouRecipeDtl.DiscDiag = 100;
                // Asks the server for the time once for each template row.
                ouRecipeDtl.InputTime =Service.DBClientService.GetServerTime();
                // UnitDiag gets a name only when the unit ID is in BsUnitList, while UnitDiagId is
                // always copied.
                var bsUnit = BsUnitList.Where(p => p.ID == t.UnitDiagID).FirstOrDefault();
                if (bsUnit is object)
                {
                    ouRecipeDtl.UnitDiag = bsUnit.Name;
                }
                ouRecipeDtl.UnitDiagId = t.UnitDiagID;
                ouRecipeDtl.Totality = t.Totality;
                ouRecipeDtl.Days = t.Days;
                ouRecipeDtlList.Add(ouRecipeDtl);
            });
            return ouRecipeDtlList;
        }

        /// <summary>
        /// Needs at least one Chinese prescription and falls back to the first one when HerbIndex
        /// is -1.
        /// </summary>
        private void ChineseRecipeEmrDtlPropertyNodel2(PropertyNodeItem2 propertyNodeItem2)
        {

            if (ChineseHerbList.Count == 0)
            {
                return;
            }
            //获取中药模板
            MedicineChineseRecipe medicineChineseRecipe = Service.DBClientService.Get<MedicineChineseRecipe>("TmpRecipeEmrID=@0", int.Parse(propertyNodeItem2.ID));
            if (HerbIndex == -1)
            {
                HerbIndex = 0;
            }
            // The recipe header is applied only when the template has one, while the detail lines
            // are applied either way.
            if (medicineChineseRecipe != null)
            {
                //追加头部信息
                SetMedicineChineseRecipe(medicineChineseRecipe);
            }
            SetOuRecipeDtl(propertyNodeItem2);
        }

        /// <summary>
        /// Chinese counterpart of the Western merge: an empty template returns before any overwrite
        /// prompt, and otherwise lines merge by ItemID into unpaid lines using the same amount
        /// rule.
        /// </summary>
        private void SetOuRecipeDtl(PropertyNodeItem2 propertyNodeItem2)
        {
            // 设置中药模板信息
            List<OuRecipeDtl> ouRecipeDtls = SetChineseRecipeDtl(propertyNodeItem2);
            if (ouRecipeDtls.Count == 0)
            {
                return;
            }

            //是否覆盖
            ChoiceCoverOldChineseHerbDtl();
            //追加中药药方详细信息
            foreach (var ouRecipeDtl in ouRecipeDtls)
            {
                var isNewOuRecipeDtl = true;
                // As in the Western merge, every unpaid line with a matching ItemID is updated,
                // and paid lines always leave the template item as a separate new line.
                for (int i = 0; i < ChineseHerbList[HerbIndex].ChineseHerbDtl.Count; i++)
                {
                    // 已收费的行不并入（同项目另开一行）
                    if (ChineseHerbList[HerbIndex].ChineseHerbDtl[i].ItemID == ouRecipeDtl.ItemID && !ChineseHerbList[HerbIndex].ChineseHerbDtl[i].IsCharged)
                    {
                        var tempHerbDtl = ChineseHerbList[HerbIndex].ChineseHerbDtl[i];
                        ChineseHerbList[HerbIndex].ChineseHerbDtl.Remove(ChineseHerbList[HerbIndex].ChineseHerbDtl[i]);
                        tempHerbDtl.Totality += ouRecipeDtl.Totality;
                        tempHerbDtl.AmountPay = tempHerbDtl.Totality * tempHerbDtl.PriceDiag;
                        tempHerbDtl.AmountDiscount = tempHerbDtl.Totality * tempHerbDtl.PriceDiag;
                        tempHerbDtl.Amount = tempHerbDtl.Totality * tempHerbDtl.PriceDiag;
                        ChineseHerbList[HerbIndex].ChineseHerbDtl.Insert(i, tempHerbDtl);
                        AddOuRecipeDtl(tempHerbDtl, tempHerbDtl.LsRepType);
                        isNewOuRecipeDtl = false;
                    }
                }
                if (isNewOuRecipeDtl)
                {
                    ChineseHerbList[HerbIndex].ChineseHerbDtl.Add(ouRecipeDtl);
                    AddOuRecipeDtl(ouRecipeDtl, ouRecipeDtl.LsRepType);
                }

            }
        }

        /// <summary>
        /// Asks only when the selected Chinese prescription already has lines. "Yes" drops its
        /// unpaid lines from the plan list and from the prescription and queues the saved IDs for
        /// deletion; "No" keeps every line.
        /// </summary>
        private void ChoiceCoverOldChineseHerbDtl()
        {
            if (ChineseHerbList[HerbIndex].ChineseHerbDtl != null && ChineseHerbList[HerbIndex].ChineseHerbDtl.Count > 0 &&
            FrmMessageBox.ShowDialog("您选择了新的处方模板，\n是否覆盖当前处方？", "提示", "    是    ", "否，直接添加") == true)
            {
                //移除选中的药方详细信息（已收费的不删，同删除检查/治疗）
                _treatmentPlanInfo.RecipeDtlList.FindAll(t => t.LsRepType == (int)EnumLsRepType.中药 && t.RecipeNum == ChineseHerbList[HerbIndex].ChineseHerbDtl[0].RecipeNum && !t.IsCharged).ForEach(t =>
                {
                    // Plan lines are matched by type 中药 and by the RecipeNum of the prescription's
                    // first line; removing here works because FindAll returned a separate list.
                    _treatmentPlanInfo.RecipeDtlList.Remove(t);
                    //已保存到数据库的记录需记录删除ID
                    if (t.ID > 0)
                    {
                        _treatmentPlanInfo.DelRecipeDtlIDs.Add(t.ID);
                    }
                });

                //移除选中的药方详细信息
                foreach (var unpaid in ChineseHerbList[HerbIndex].ChineseHerbDtl.Where(t => !t.IsCharged).ToList())
                    ChineseHerbList[HerbIndex].ChineseHerbDtl.Remove(unpaid);
            }
        }
        /// <summary>
        /// Loads the template's Chinese detail rows by the parsed node ID and converts each one
        /// with SetIsChineseOuRecipeDtl; a template with no rows gives an empty list.
        /// </summary>
        private List<OuRecipeDtl> SetChineseRecipeDtl(PropertyNodeItem2 propertyNodeItem2)
        {
            var uspChineseRecipeDtls = Service.DBClientService.GetList<ChineseRecipeDtl>("TmpRecipeEmrId=@0", int.Parse(propertyNodeItem2.ID));
            List<OuRecipeDtl> ouRecipeDtlList = new List<OuRecipeDtl>();
            uspChineseRecipeDtls.ForEach(t =>
            {
                OuRecipeDtl ouRecipeDtl = SetIsChineseOuRecipeDtl(t);
                ouRecipeDtlList.Add(ouRecipeDtl);
            });
            return ouRecipeDtlList;
        }
        #endregion 方法
    }
}
