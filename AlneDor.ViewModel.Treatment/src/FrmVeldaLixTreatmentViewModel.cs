/*
 * Builds the outpatient treatment screen's state: items picked by category become prescription
 * detail rows, repeated picks are merged into one row, rows are priced, and Collect totals each
 * category. The same view model edits the visit's medical record, including cervix and uterus
 * findings kept as ';'-separated strings, an alcohol code and picked text snippets, and hands it
 * to the base class's save. UpdateOldInfo takes deep-copy snapshots after loading, and
 * IsAllInfoChange compares against them to detect unsaved edits. Other handlers open booking,
 * history and detail windows, save the visit typing record, filter diagnosis templates and feed
 * approved test results to a report delegate for the chosen location.
 */
using System; 
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows; 
using System.Windows.Controls;
using System.Windows.Input;
using Microsoft.Reporting.WinForms;

using AlneDor.MvvmFrame.Auxiliary; 
using AlneDor.Model; 
using AlneDor.Model.Custom; 
using AlneDor.Model.EnumDefine; 
using AlneDor.Model.Parameter; 
using AlneDor.Toolkit; 
using AlneDor.Framework.Services;
using AlneDor.Config;
using Service = AlneDor.Config.Service;
using AlneDor.Client.Base;
using AlneDor.Utilities;

namespace AlneDor.ViewModel.Treatment
{
    /// <summary>
    /// 门诊诊室-治疗 viewmodel
    /// </summary>
    public class FrmVeldaLixTreatmentViewModel : TreatmentBase
    {
        #region 宏定义
        public const string STRING_PARAMETER = "";
        #endregion

        #region 构造析构

        /// <summary>
        /// 构造
        /// </summary>
        public FrmVeldaLixTreatmentViewModel()
            : base(false, true, true)
        { 
        }

        #endregion

        #region 基类实现
        /// <summary>
        /// 初始化数据
        /// </summary>
        protected override void InitData()
        {
            base.InitData();

            _useRangeList = Global.LstUserangeForTj;

            // TjSuggestionList and _allTjSuggestionList start as the same list of active
            // templates; filtering later assigns new lists to TjSuggestionList only, so
            // _allTjSuggestionList keeps the full set for resetting the filter.
            TjSuggestionList = _allTjSuggestionList = Service.DBClientService.GetAllList<TjSuggestion>().Where(t => t.IsActive).ToList();
            
        }

        /// <summary>
        /// 初始化数据完成
        /// </summary>
        protected override void InitDataed()
        {

            base.InitDataed();

            // The snapshot is taken only after the base class has finished loading, so
            // IsAllInfoChange compares later edits against the record, patient and visit typing as
            // loaded.
            UpdateOldInfo();

        }

        /// <summary>
        /// 初始化控件
        /// </summary>
        protected override void InitControl()
        {
            base.InitControl();


            // A stored cervix string is split on ';' to prime the backing fields directly, which
            // bypasses the property setters and so leaves the stored string as it is while it is
            // being read.
            if (!string.IsNullOrWhiteSpace(CurrentAdEmr.Cervical))
            {
                string[] strTemp = CurrentAdEmr.Cervical.Split(';');
                _strCervical1 = strTemp[0];
                // A value without ';' yields a single part, so only the first cervix field is
                // overwritten and the second keeps its default.
                if (strTemp.Count() > 1) _strCervical2 = strTemp[1];
            }

            // An empty uterus string is filled from the current fields in the four-part,
            // ';'-terminated layout that SetPatientAdEmrInfo and the uterus setters split.
            if (string.IsNullOrEmpty(CurrentAdEmr.Uterus))
            {
                CurrentAdEmr.Uterus = string.Format("{0};{1};{2};{3};",
                    _strUterus1,
                    _txtUterus,
                    StrUterus2,
                    StrUterus3);
            }

            // An empty cervix string gets only two parts here, such as "光;举痛(-);"; splitting that
            // gives three entries with an empty last one, which SetPatientAdEmrInfo turns into
            // "/".
            if (string.IsNullOrEmpty(CurrentAdEmr.Cervical))
            {
                CurrentAdEmr.Cervical = string.Format("{0};{1};",
                    _strCervical1,
                    _strCervical2);
            }
            // Aligns the print flags with the tab that is already selected when the controls are
            // created; later switches go through ConTabIndexChanged.
            PrintBtnVisibility();
        }

        /// <summary>
        /// 初始化命令
        /// </summary>
        protected override void InitCommand()
        {
            base.InitCommand();

            // Each command wraps a handler of this class; the HowManyChanged and
            // TjLocationSelectionChanged commands ignore their parameter and just recompute totals
            // or rebuild the report.
            ButtonShowDetailCommand = new ViewModelCommand(ButtonShowDetailExecute);
            DataGridCellEditEndingCommand = new ViewModelCommand(DataGridRecipelCellEditEndingExecute);
            BtnDeleteBsItemClickCommand = new ViewModelCommand(ButtonDeleteClickExecute);
            OpenNewBookingCommand = new ViewModelCommand(OpenNewBookingExecute);
            HowManyChangedCommand = new ViewModelCommand((parameter) => { HowManyChangedExecute(); });
            TjSuggestionDoubleClickCommand = new ViewModelCommand(TjSuggestionDoubleClickExecute);
            TextSuggestionChangedCommand = new ViewModelCommand(TextSuggestionChangedExecute);
            UsageItemSelectionChangedCommand = new ViewModelCommand(UsageItemSelectionChangedExecute);
            AddMedicalHistoryCommand = new ViewModelCommand(AddMedicalHistoryExecute);
            ComboBoxSelectionChangedCommand = new ViewModelCommand(ComboBoxSelectionChangedExecute);
            ButtonSaveVCommand = new ViewModelCommand(ButtonSaveVExecute);
            DataGridDoubleClickCommand = new ViewModelCommand(DataGridDoubleClickExecute);
            TjLocationSelectionChangedCommand = new ViewModelCommand((parameter) => { ReportViewershowExecute(); });
        }

        /// <summary>
        /// 窗口loaded，执行初始化窗口
        /// </summary>
        /// <param name="parameter"></param>
        protected override void LoadedExecute(object parameter)
        {
            base.LoadedExecute(parameter);

            // A registration without a doctor is given the logged-in user's doctor id.
            if (CurrentPatient.DoctorId == 0)
            {
                CurrentPatient.DoctorId = UserProfiles.DoctorID;
            }
            //撤销用药
            if (UserProfiles.UserRoleIDs.Split(',').Contains(1018.ToString()))
            {
                IsCancelVisible = Visibility.Visible;
            }

            // When the user record loads, IsCancelVisible is reset and then decided only by its
            // IsCanCancel flag, so the role 1018 check above only has a lasting effect when
            // GetModelByID returns null.
            var use = Service.DBClientService.GetModelByID<BsUser>(UserProfiles.UserID);
            if (use != null)
            {
                // GetUserRole also loads the visit typing record, so both Index and
                // CurrentAdEmrvisits are set only when the user record exists.
                GetUserRole(use);

                IsCancelVisible = Visibility.Collapsed; //（需求：医生站右侧的撤销功能只对护工长开放）2016年2月19日13:52:42修改
                if (use.IsCanCancel)
                {
                    IsCancelVisible = Visibility.Visible;
                }
            }

        }

        /// <summary>
        /// 判断进入门诊医生站的医生角色
        /// </summary>
        /// <param name="use">登入用户信息</param>
        private void GetUserRole(BsUser use)
        {
            // Without a selected patient neither the visit typing record nor Index is touched.
            if (CurrentPatient == null)
            {
                return;
            }

            // Visit typing is looked up by HosId equal to the registration id; when none exists a
            // new record is used, and its ID of 0 later makes ButtonSaveVExecute insert rather
            // than update.
            CurrentAdEmrvisits = Service.DBClientService.GetList<AdEmrVisits>("HosId=@0", CurrentPatient.ID).FirstOrDefault();
            if (CurrentAdEmrvisits == null)
            {
                CurrentAdEmrvisits = new AdEmrVisits();
            }


            // The checks run in a fixed order and the first match wins: the user's IsRecipe flag
            // gives 1, then IsSportDoctor, IsTCMDoctor, IsPsyDocDoctor and IsDietitianDoc give 2
            // to 5. When nothing matches, Index keeps its previous value.
            if (use.ID == UserProfiles.UserID && use.IsRecipe)
            {
                Index = 1;
            }
            //门诊协助登记医生或者是医生身份角色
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
                // Otherwise Index becomes 6 only if the user's name appears in the registration's
                // comma-separated Participants, each entry trimmed so "A, B" matches "B", and a
                // second load of the user record has IsRecipe set.
                OuHosInfo info = Service.DBClientService.GetModelByID<OuHosInfo>(CurrentPatient.ID);
                if (info != null && info.Participants != null && info.Participants.Split(',').Any(p => p.Trim() == UserProfiles.UserName))
                {
                    BsUser user = Service.DBClientService.GetModelByID<BsUser>(UserProfiles.UserID);
                    if (user != null && user.IsRecipe)
                    {
                        Index = 6;
                    }
                }
            }
        }

        /// <summary>
        /// 获取治疗计划信息
        /// </summary>
        protected override void GetTreatmentPlanInfo()
        {
            base.GetTreatmentPlanInfo();
            // Execution records for this registration are loaded alongside the base plan data.
            _ouExecuteList = Service.DBClientService.GetList<OuExecute>("MzRegId = @0", CurrentPatient.ID);
        }

        /// <summary>
        /// 向集合中添加子项
        /// </summary>
        /// <param name="bsItem"></param>
        protected override void AddBsItem(BsItem bsItem, bool isPackage = false)
        {
            //判断执行类别
            if (ItemsGenre == 1)
            { 
                // ItemsGenre picks the target list: 1 treatment, 2 physiotherapy, 3 check, 4
                // Chinese herb, 5 western herb, 7 other, 8 nutrient; any other value adds nothing.
                AddRecipeDtl(TreatmentDtl, bsItem, EnumRecipeType.All);
            }
            else if (ItemsGenre == 2)
            { 
                AddRecipeDtl(PhysiotherapyDtl, bsItem, EnumRecipeType.Physiotherapy);
            }
            else if (ItemsGenre == 3 && AddRecipeDtl(CheckDtl, bsItem, EnumRecipeType.Check))
            {

                // The check item is added as a test item only when AddRecipeDtl accepted it; a
                // refused add short-circuits the && and AddTjItem is skipped.
                AddTjItem(bsItem); 
            }
            else if (ItemsGenre == 4 && HerbIndex >= 0 && ChineseHerbList.Count > HerbIndex)
            {
                // The herb prescription at HerbIndex receives the row under its own recipe number;
                // an index outside the list falls through and adds nothing.
                var chineseHerb = ChineseHerbList[HerbIndex];
                AddRecipeDtl(chineseHerb.ChineseHerbDtl, bsItem, EnumRecipeType.ChineseHerb, chineseHerb.HerbOuRecipe.RecipeNum);
                
                HuStores(bsItem.ID, ItemsGenre);
            }
            else if (ItemsGenre == 5 && WesternHerbIndex >= 0 && WesternHerbList.Any())
            {
                var westHerb = WesternHerbList[WesternHerbIndex];
                // The new row starts from the highest GroupNum in the prescription, or 1 when it
                // is empty, and AddRecipeDtl moves it on if that group is taken. Example: groups 1
                // and 2 exist, num is 2, a row in group 2 is found, so the new row gets group 3.
                int num = westHerb.WestHerbDtl.Count == 0 ? 1 : westHerb.WestHerbDtl.Max(t => t.GroupNum);

                AddRecipeDtl(westHerb.WestHerbDtl, bsItem, EnumRecipeType.WesternHerb, westHerb.HerbOuRecipe.RecipeNum, num);

                // Usage items of the prescription at WesternHerbIndex are checked only after the
                // new row is in place.
                CheckAndCorrectUsageItem(WesternHerbIndex);
                
                HuStores(bsItem.ID, ItemsGenre);
            }
            else if (ItemsGenre == 7)
            {

                AddRecipeDtl(OtherItemDtl, bsItem, EnumRecipeType.Other);

            }
            else if (ItemsGenre == 8 && NutrientIndex >= 0 && NutrientHerbList.Count > NutrientIndex)
            {
                var nutrientHerb = NutrientHerbList[NutrientIndex];
                // Nutrient rows use the same grouping start as western herbs, but AddRecipeDtl
                // only moves the group on for the WesternHerb type, so a nutrient row joins the
                // highest existing group.
                int num = !nutrientHerb.WestHerbDtl.Any() ? 1 : nutrientHerb.WestHerbDtl.Max(t => t.GroupNum);

                AddRecipeDtl(nutrientHerb.WestHerbDtl, bsItem, EnumRecipeType.Nurient, nutrientHerb.HerbOuRecipe.RecipeNum, num);
            }
        }

        /// <summary>
        /// 添加开方明细
        /// </summary>
        /// <param name="recipeDtlList"></param>
        /// <param name="bsItem"></param> 
        protected override bool AddRecipeDtl(IList<OuRecipeDtl> recipeDtlList, BsItem bsItem, EnumRecipeType recipeType, string recipeNum = "", int groupNum = 0, bool isPackage = false)
        {
            // A repeated item is merged into its existing row by adding one unit instead of
            // creating a duplicate, provided CheckCanAddItem allows it, the row can be modified
            // and its price still equals the catalogue price; otherwise a new row is appended
            // below.
            if (recipeDtlList != null || recipeDtlList.Any())
            {
                for (int i = 0; i < recipeDtlList.Count; i++)
                {
                    if (recipeDtlList[i].ItemID != bsItem.ID)
                    {
                        continue;
                    }

                    // A refusal from CheckCanAddItem on a matching row stops the whole add and
                    // returns false to AddBsItem.
                    if (!CheckCanAddItem(recipeDtlList, bsItem, recipeType, i))
                    {
                        return false;
                    }

                    if (recipeDtlList[i].CanModify
                        && recipeDtlList[i].PriceDiag == bsItem.PriceDiag)
                    {
                        OuRecipeDtl mrecipeDtl = recipeDtlList[i];

                        // Amounts are recomputed from the new quantity and the row's discount
                        // percentage. Example: Totality 2 becomes 3 at price 50 with DiscDiag 90,
                        // giving AmountPay 135, AmountDiscount 15 and Amount 150.
                        mrecipeDtl.Totality += 1;
                        mrecipeDtl.AmountPay = mrecipeDtl.Totality * bsItem.PriceDiag * (mrecipeDtl.DiscDiag / 100);
                        mrecipeDtl.AmountDiscount = mrecipeDtl.Totality * bsItem.PriceDiag * (1.0 - mrecipeDtl.DiscDiag / 100);
                        mrecipeDtl.Amount = mrecipeDtl.Totality * mrecipeDtl.PriceDiag;

                        mrecipeDtl.LsRepType = (int)recipeType;
                        // The same object is removed and re-inserted at its index; when the list
                        // is an ObservableCollection this raises change notifications, so a bound
                        // grid shows the new values.
                        recipeDtlList.Remove(recipeDtlList[i]);
                        recipeDtlList.Insert(i, mrecipeDtl);

                        // The plan copy of the merged row is refreshed with the same values before
                        // returning.
                        AddRecipeDtlToTreatmentPlan(mrecipeDtl, recipeType, true);

                        return true;
                    }
                }

                // A western herb row moves to the next group number when the requested group
                // already holds a row with a positive group number; group 0 is never moved on.
                if (recipeType == EnumRecipeType.WesternHerb)
                {
                    OuRecipeDtl info = recipeDtlList.FirstOrDefault(t => t.GroupNum == groupNum);
                    if (info != null && info.GroupNum > 0)
                    {
                        groupNum++;
                    }
                }
            }


            // The quantity already prescribed for this item across the list is summed and passed
            // to SetOuRecipeDtl as oldCount.
            double oldCount = recipeDtlList.Where(t => t.ItemID == bsItem.ID).Sum(t => t.Totality);
            OuRecipeDtl recipeDtl = SetOuRecipeDtl(bsItem, groupNum, recipeType, oldCount, recipeNum);
            // New rows are stamped with the logged-in user and the current time before they go
            // into both the visible list and the plan.
            recipeDtl.DoctorID = UserProfiles.UserID;
            recipeDtl.DoctorName = UserProfiles.UserName;
            recipeDtl.InputTime = DateTime.Now;
            recipeDtlList.Add(recipeDtl);
            AddRecipeDtlToTreatmentPlan(recipeDtl, recipeType, true);

            return true;
        }

        /// <summary>
        /// 根据化验项目表信息设置开方明细
        /// </summary>
        /// <param name="bsItem"></param>
        /// <param name="groupNum"></param>
        /// <param name="recipeType"></param>
        /// <returns></returns>
        protected override OuRecipeDtl SetOuRecipeDtl(BsItem bsItem, int groupNum = 0, EnumRecipeType recipeType = EnumRecipeType.WesternHerb, double oldCount = 0, string recipeNum = "", double Totality = 0, bool isUsageItem = false, bool isPackage = false)
        {
            // Builds a fresh row from the catalogue item at full price: DiscDiag 100, OldPriceDiag
            // equal to the catalogue price, and a Dosage of 0 replaced by 1.
            OuRecipeDtl ouRecipeDtl = new OuRecipeDtl()
            {
                 ItemName = bsItem.Name
                ,ItemID = bsItem.ID
                ,PriceDiag = bsItem.PriceDiag 
                ,UnitDiag = bsItem.UnitDiag
                ,UnitDiagId = bsItem.UnitDiagId
                ,UnitTakeId = bsItem.UnitTakeId
                ,UnitTakeName = bsItem.UnitTakeName
            };
            ouRecipeDtl.Dosage = bsItem.Dosage == 0 ? 1 : bsItem.Dosage;
            ouRecipeDtl.Days = bsItem.Days;
            ouRecipeDtl.UsageId = bsItem.UsageId;
            ouRecipeDtl.FrequencyId = bsItem.FrequencyId;
            ouRecipeDtl.Spec = bsItem.Spec; 
            ouRecipeDtl.GroupNum = groupNum;
            ouRecipeDtl.IsDisposal = bsItem.IsDiscounts;
            ouRecipeDtl.OldPriceDiag = bsItem.PriceDiag;
            ouRecipeDtl.DiscDiag = 100;

            ouRecipeDtl.SamlingType = bsItem.SamlingType;
            ouRecipeDtl.IsModify = true;
            ouRecipeDtl.Memo = bsItem.Memo;
            ouRecipeDtl.TjLocationName = bsItem.TjLocationName;
            ouRecipeDtl.TjLocationID = bsItem.TjLocationID;
            ouRecipeDtl.Duration = bsItem.Duration;

            //设置用药途径（医嘱执行地点） 

            ouRecipeDtl.LsRepType = (int)recipeType;
            ouRecipeDtl.FeeMzId = bsItem.FeeMzId;

            ouRecipeDtl.RecipeNum = recipeNum;

            ouRecipeDtl.DrugFormId = bsItem.DrugFormId;

            ouRecipeDtl.IsUsageItem = isUsageItem;

            // A positive Totality argument overrides the catalogue quantity; 0 or less keeps
            // bsItem.Totality.
            if (Totality > 0) // 开方项目数量是否和药品数量相同
            {
                ouRecipeDtl.Totality = Totality;
            }
            else
            {
                ouRecipeDtl.Totality = bsItem.Totality;
            } 


            // Only check rows carry the item code.
            if (recipeType == EnumRecipeType.Check)
            {
                ouRecipeDtl.Code = bsItem.Code;
            }

            // Amount is list price times quantity, so 2 units at 35 give 70.
            ouRecipeDtl.Amount = ouRecipeDtl.Totality * ouRecipeDtl.PriceDiag;
            return ouRecipeDtl;
        }

        /// <summary>
        /// 设置患者挂号信息
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        protected override bool SetPatientOuHosInfo(uspHisOuPatientQry value)
        {
            // Returns only whether the base accepted the registration; this override adds no work
            // of its own.
            if (base.SetPatientOuHosInfo(value))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 切换TAB
        /// </summary>
        /// <param name="enumConTabIndex"></param>
        protected override void ConTabIndexChanged(EnumConTabIndex enumConTabIndex)
        {
            // The base handles the switch first, so the flag values set below are the ones that
            // remain.
            base.ConTabIndexChanged(enumConTabIndex);

            // Print flags differ per tab: the typing tab shows IsPrintEmr1, the old-record tab
            // shows IsPrintEmr, and tabs without their own case hide the print button entirely.
            switch (enumConTabIndex)
            {
                case EnumConTabIndex.DiagTypewritng:
                    IsPrintEmr = false;
                    IsPrintEmr1 = true;
                    PritnBtnShow = true;
                    break;
                case EnumConTabIndex.OldRecord:                    
                    IsPrintEmr = true;
                    IsPrintEmr1 = false;
                    PritnBtnShow = true;
                    break;
                case EnumConTabIndex.Treatment:
                    // Stored treatment records for the registration are sorted by DocLevType; the
                    // entry built below is appended after them.
                    TreatmentRecordList = Service.DBClientService.GetList<OuTreatmentRecord>("MzRegId=@0", CurrentPatient.ID).OrderBy(t => t.DocLevType).ToList();
                    // The extra entry copies diagnosis and treatment from the record being edited,
                    // so the tab also lists it; it is added only for users with a doctor id or
                    // with user id 9.
                    if (UserProfiles.DoctorID != 0 || UserProfiles.UserID == 9)
                    {
                        OuTreatmentRecord model = new OuTreatmentRecord()
                        {
                            MzRegId = CurrentAdEmr.MzRegId,
                            PatID = CurrentAdEmr.PatID,
                            LocationId = CurrentAdEmr.LocationId,
                            OperId = CurrentAdEmr.OperId,
                            OperTime = CurrentAdEmr.OperTime,
                            DocLevType = 5,
                            Diagnosis = CurrentAdEmr.Diagnosis,
                            Treatment = CurrentAdEmr.Treatment
                        };
                        if (TreatmentRecordList.Count != 0)
                        {
                            TreatmentRecordList.Add(model);
                        }
                        else
                        {
                            TreatmentRecordList = new List<OuTreatmentRecord>() { model };
                        }
                        // Adding to a List raises no change notice, so the list is replaced by a
                        // deep copy, giving TreatmentRecordList a new reference that passes
                        // through its setter.
                        TreatmentRecordList = TreatmentRecordList.DeepClone<List<OuTreatmentRecord>>();
                    }
                    break;
                case EnumConTabIndex.HistoricalRecord:
                    GetMedicalHistory();
                    break;
                default:
                    IsPrintEmr = true;
                    IsPrintEmr1 = false;
                    PritnBtnShow = false;
                    break;
            }
            // A copy of the record is taken again after every tab change (see GetHistory).
            GetHistory();
        }

        /// <summary>
        /// 根据从后台传递过来的值确定visibility
        /// </summary>
        private void PrintBtnVisibility()
        {

            // Unlike ConTabIndexChanged, the old-record case here only shows the print button and
            // leaves IsPrintEmr and IsPrintEmr1 at whatever they held.
            switch ((EnumConTabIndex)ConTabIndexEnum)
            {
                case EnumConTabIndex.DiagTypewritng: 
                    IsPrintEmr = false;
                    IsPrintEmr1 = true;
                    PritnBtnShow = true;
                    break;
                case EnumConTabIndex.OldRecord: 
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
        /// 设置患者病历信息
        /// </summary>
        protected override void SetPatientAdEmrInfo()
        {
            // Non-blank history and allergy text on the record is copied to the patient; blank
            // values leave the patient's fields untouched.
            if (!string.IsNullOrWhiteSpace(CurrentAdEmr.OtherHistory))
            {
                CurrentPatient.PersonHistory = CurrentAdEmr.OtherHistory;
            }
            if (!string.IsNullOrWhiteSpace(CurrentAdEmr.AllErgy))
            {
                CurrentPatient.Sensitive = CurrentAdEmr.AllErgy;
            }

            if (!string.IsNullOrWhiteSpace(CurrentAdEmr.Uterus))
            {
                // A stored uterus string of four or more parts fills the four fields; "a;b;c;d;"
                // splits into five entries with an empty last one, which is ignored. Fewer parts
                // keep the current field values.
                string[] strTemp = CurrentAdEmr.Uterus.Split(';');
                if (strTemp.Count() >= 4)
                {
                    StrUterus1 = strTemp[0];
                    TxtUterus = strTemp[1];
                    StrUterus2 = strTemp[2];
                    StrUterus3 = strTemp[3];
                }
            }
            else
            {
                // A blank uterus string resets all four fields to their default findings; the
                // setters see the blank stored string and do not rewrite it.
                StrUterus1 = "前位";
                TxtUterus = "正常大小";
                StrUterus2 = "活动:可,质地:中等";
                StrUterus3 = "骶韧带触痛结节及缩短:未及";
            }

            if (!string.IsNullOrWhiteSpace(CurrentAdEmr.Cervical))
            {
                string[] strTemp = CurrentAdEmr.Cervical.Split(';');
                // Three parts are required, which the two-part "x;y;" form written by InitControl
                // meets because of its trailing separator; an empty third part becomes "/".
                if (strTemp.Count() >= 3)
                {
                    StrCervical1 = strTemp[0];
                    StrCervical2 = strTemp[1];
                    if (string.IsNullOrEmpty(strTemp[2]))
                    {
                        _strCervical3 = "/";
                    }
                    else
                    {
                        _strCervical3 = strTemp[2];
                    }
                }
            }
            else
            {
                // Defaults for a blank cervix string; the third part is written to the backing
                // field, so no setter logic runs for it.
                StrCervical1 = "光";
                StrCervical2 = "举痛(-)";
                _strCervical3 = "/";
            }
        }
        #endregion

        #region 属性
        /// <summary>
        /// 打印按钮可见
        /// </summary>
        private bool _pritnBtnShow = false;
        /// <summary>
        /// PritnBtnShow, IsPrintEmr and IsPrintEmr1 are written only by the tab logic in
        /// ConTabIndexChanged and PrintBtnVisibility.
        /// </summary>
        public bool PritnBtnShow
        {
            get { return _pritnBtnShow; }
            set { SetProperty(ref _pritnBtnShow, value); }
        }
        /// <summary>
        /// 电子病历打印按钮可见
        /// </summary>
        private bool _isPrintEmr;
        public bool IsPrintEmr
        {
            get { return _isPrintEmr; }
            set { SetProperty(ref _isPrintEmr, value); }
        }
        /// <summary>
        /// 电子病历打印按钮可见
        /// </summary>
        private bool _isPrintEmr1;
        public bool IsPrintEmr1
        {
            get { return _isPrintEmr1; }
            set { SetProperty(ref _isPrintEmr1, value); }
        }
        /// <summary>
        /// 撤销按钮可见
        /// </summary>
        private Visibility _isCancelVisible = Visibility.Collapsed;
        /// <summary>
        /// Starts collapsed; LoadedExecute decides it from the role list and the user's IsCanCancel
        /// flag.
        /// </summary>
        public Visibility IsCancelVisible
        {
            get { return _isCancelVisible; }
            set { SetProperty(ref _isCancelVisible, value); }
        }

        /// <summary>
        /// 下标
        /// </summary>
        private int _index = 0;
        /// <summary>
        /// Set by GetUserRole to a value from 1 to 6 according to the first matching role check;
        /// stays 0 when none matches.
        /// </summary>
        public int Index
        {
            get { return _index; }
            set { SetProperty(ref _index, value); }
        }

        /// <summary>
        /// 待诊疗项目列表
        /// </summary>
        public List<OuRecipeDtl> LstChargedOuRecipeDtl { get; set; }
        /// <summary>
        /// 项目分类集合
        /// </summary>
        private List<BsTjItemClass> _lstTjItemClass;
        public List<BsTjItemClass> LstTjItemClass
        {
            get { return _lstTjItemClass; }
            set { SetProperty(ref _lstTjItemClass, value); }
        }

        /// <summary>
        /// 后续添加的体检项目
        /// </summary>
        private ObservableCollection<BsTjItem> _changTjitem = new ObservableCollection<BsTjItem>();
        public ObservableCollection<BsTjItem> ChangTjitem
        {
            get { return _changTjitem; }
            set { SetProperty(ref _changTjitem, value); }
        }

        /// <summary>
        /// 是否包含放射科室，用于控制大套餐的展示
        /// </summary>
        private int _tjLocationID;
        /// <summary>
        /// Location id 245 sets IsShow to "Visible" and any other id to "Collapsed"; SetProperty
        /// runs first, so IsShow follows the stored value.
        /// </summary>
        public int TjLocationID
        {
            get { return _tjLocationID; }
            set
            {
                SetProperty(ref _tjLocationID, value);
                if (_tjLocationID == 245)
                {
                    IsShow = "Visible";
                }
                else
                { 
                    IsShow = "Collapsed";
                }
            }
        }
        /// <summary>
        /// 报告显示委托
        /// </summary>
        public Action<string, List<ReportDataSource>, List<ReportParameter>, System.Collections.IEnumerable> ReportShow { get; set; }
        /// <summary>
        /// 选择的套餐名
        /// </summary>
        private object _selectedTjName;
        /// <summary>
        /// Expected to hold a ComboBoxItem; ReportViewershowExecute reads its Content as "90项" or
        /// "14项" to pick the report variant.
        /// </summary>
        public object SelectedTjName
        {
            get { return _selectedTjName; }
            set { SetProperty(ref _selectedTjName, value); }
        }

        /// <summary>
        /// 是否显示放射科室，用于控制选择套餐是否为必选项
        /// </summary>
        private string _isShow;
        /// <summary>
        /// Holds Visibility names as text ("Visible" or "Collapsed") rather than a Visibility
        /// value.
        /// </summary>
        public string IsShow
        {
            get { return _isShow; }
            set { SetProperty(ref _isShow, value); }
        }
        /// <summary>
        /// 历史病历集合
        /// </summary>
        private List<OuTreatmentRecord> _lstTreatmentRecord = new List<OuTreatmentRecord>();
        public List<OuTreatmentRecord> TreatmentRecordList
        {
            get { return _lstTreatmentRecord; }
            set { SetProperty(ref _lstTreatmentRecord, value); }
        }

        /// <summary>
        /// 附加项目明细集合
        /// </summary>
        private ObservableCollection<OuRecipeDtl> _additionalTreatmentDtl = new ObservableCollection<OuRecipeDtl>();
        public ObservableCollection<OuRecipeDtl> AdditionalTreatmentDtl
        {
            get { return _additionalTreatmentDtl; }
            set { SetProperty(ref _additionalTreatmentDtl, value); }
        }
        /// <summary>
        /// 其他费用总金额
        /// </summary>
        private double _otherItemAmount = 0;
        /// <summary>
        /// Each category has a list-price total (the …Amount property, summing row Amount) and a
        /// payable total (the …AfterAmount property, summing AmountPay); Collect recalculates all
        /// pairs together.
        /// </summary>
        public double OtherItemAmount { get { return _otherItemAmount; } set { SetProperty(ref _otherItemAmount, value); } }

        /// <summary>
        /// 其他费用实际总金额
        /// </summary>
        private double _otherAfterAmount = 0;
        public double OtherAfterAmount
        { get { return _otherAfterAmount; } set { SetProperty(ref _otherAfterAmount, value); } }

        /// <summary>
        /// 营养滋补药总金额
        /// </summary>
        private double _nutrientItemAmount = 0;
        public double NutrientItemAmount { get { return _nutrientItemAmount; } set { SetProperty(ref _nutrientItemAmount, value); } }
        /// <summary>
        /// 营养滋补药实际总金额
        /// </summary>
        private double _nutrientAfterAmount = 0;
        public double NutrientAfterAmount
        { get { return _nutrientAfterAmount; } set { SetProperty(ref _nutrientAfterAmount, value); } }

        /// <summary>
        /// 附加项目总金额
        /// </summary>
        private double _fujAmount = 0;
        public double FujAmount { get { return _fujAmount; } set { SetProperty(ref _fujAmount, value); } }
        /// <summary>
        /// 附加项目实际总金额
        /// </summary>
        private double _fujAfterAmount = 0;
        public double FujAfterAmount
        { get { return _fujAfterAmount; } set { SetProperty(ref _fujAfterAmount, value); } }

        /// <summary>
        /// 治疗项目总金额
        /// </summary>
        private double _treAmount = 0;
        public double TreAmount { get { return _treAmount; } set { SetProperty(ref _treAmount, value); } }
        /// <summary>
        /// 治疗项目实际总金额
        /// </summary>
        private double _treAfterAmount = 0;
        public double TreAfterAmount
        { get { return _treAfterAmount; } set { SetProperty(ref _treAfterAmount, value); } }

        /// <summary>
        /// 理疗项目总金额
        /// </summary>
        private double _phyAmount = 0;
        public double PhyAmount { get { return _phyAmount; } set { SetProperty(ref _phyAmount, value); } }
        /// <summary>
        /// 理疗项目实际总金额
        /// </summary>
        private double _phyAfterAmount = 0;
        public double PhyAfterAmount
        { get { return _phyAfterAmount; } set { SetProperty(ref _phyAfterAmount, value); } }

        /// <summary>
        /// 检查项目总金额
        /// </summary>
        private double _ckAmount = 0;
        public double CkAmount { get { return _ckAmount; } set { SetProperty(ref _ckAmount, value); } }
        /// <summary>
        /// 检查项目实际总金额
        /// </summary>
        private double _ckAfterAmount = 0;
        public double CkAfterAmount
        { get { return _ckAfterAmount; } set { SetProperty(ref _ckAfterAmount, value); } }

        /// <summary>
        /// 草药项目总金额
        /// </summary>
        private double _herAmount = 0;
        public double HerAmount { get { return _herAmount; } set { SetProperty(ref _herAmount, value); } }
        /// <summary>
        /// 草药项目实际总金额
        /// </summary>
        private double _herAfterAmount = 0;
        public double HerAfterAmount
        { get { return _herAfterAmount; } set { SetProperty(ref _herAfterAmount, value); } }

        /// <summary>
        /// 西药项目总金额
        /// </summary>
        private double _westernAmount = 0;
        public double WesternAmount { get { return _westernAmount; } set { SetProperty(ref _westernAmount, value); } }
        /// <summary>
        /// 西药项目实际总金额
        /// </summary>
        private double _westernAfterAmount = 0;
        public double WesternAfterAmount
        { get { return _westernAfterAmount; } set { SetProperty(ref _westernAfterAmount, value); } }

        /// <summary>
        /// 是否正在加载充值信息
        /// </summary>
        private bool _loadingChargeInfo = false;
        public bool LoadingChargeInfo
        {
            get { return _loadingChargeInfo; }
            set { SetProperty(ref _loadingChargeInfo, value); }
        }

        /// <summary>
        /// 校对选项卡下标
        /// </summary>
        public int _verifyTabIndex;
        public int VerifyTabIndex
        {
            get { return _verifyTabIndex; }
            set { SetProperty(ref _verifyTabIndex, value); }
        }

        /// <summary>
        /// 续费项目记录集合
        /// </summary>
        private List<VipReckoningCharge> _vipItemList = new List<VipReckoningCharge>();
        public List<VipReckoningCharge> VIPItemList
        {
            get { return _vipItemList; }
            set { SetProperty(ref _vipItemList, value); }
        }

        /// <summary>
        /// 病史
        /// </summary>
        private string _pathographyText = "";
        /// <summary>
        /// Setting picked text appends it to the record's present history and then clears this
        /// property; the clearing assignment re-enters the setter, finds blank text and stops.
        /// </summary>
        public string PathographyText
        {
            get { return _pathographyText; }
            set
            {
                SetProperty(ref _pathographyText, value);
                SelectPathographyText();
            }
        }



        /// <summary>
        /// 随访计划
        /// </summary>
        private string _treatmentAdviseText = "";
        /// <summary>
        /// Same append-and-clear cycle as PathographyText, but the text goes to the patient's
        /// TreatmentAdvise.
        /// </summary>
        public string TreatmentAdviseText
        {
            get { return _treatmentAdviseText; }
            set
            {
                SetProperty(ref _treatmentAdviseText, value);
                SelectTreatmentAdviseText();
            }
        }

        /// <summary>
        /// 主诉
        /// </summary>
        private string _mainInformText = "";
        /// <summary>
        /// Same append-and-clear cycle; the text is added to the record's Complaint.
        /// </summary>
        public string MainInformText
        {
            get { return _mainInformText; }
            set
            {
                SetProperty(ref _mainInformText, value);
                SelectMainInformText();
            }
        }

        /// <summary>
        /// 常饮单选按钮
        /// </summary>
        private bool _often;
        /// <summary>
        /// Often, Onally and Never form the alcohol choice; GetWine maps them to "J", "C" or "N"
        /// with Often taking precedence, and SetWine sets them from the stored code.
        /// </summary>
        public bool Often
        {
            get { return _often; }
            set { SetProperty(ref _often, value); }
        }

        /// <summary>
        /// 偶饮单选按钮
        /// </summary>
        private bool _onally;
        public bool Onally
        {
            get { return _onally; }
            set { SetProperty(ref _onally, value); }
        }

        /// <summary>
        /// 不饮单选按钮
        /// </summary>
        private bool _never = true;
        public bool Never
        {
            get { return _never; }
            set { SetProperty(ref _never, value); }
        }

        /// <summary>
        /// 子宫TXT
        /// </summary>
        private string _txtUterus = "正常大小";
        /// <summary>
        /// When the stored uterus string is non-blank and not exactly "正常大小", a new value equal to
        /// its second part changes nothing; otherwise the whole four-part string is rebuilt.
        /// Example: stored "前位;正常大小;x;y;" with new text "偏大" becomes "前位;偏大;x;y;".
        /// </summary>
        public string TxtUterus
        {
            get { return _txtUterus; }
            set
            {
                SetProperty(ref _txtUterus, value);
                if (!string.IsNullOrWhiteSpace(CurrentAdEmr.Uterus) && CurrentAdEmr.Uterus != "正常大小")
                {
                    string[] strTemp = CurrentAdEmr.Uterus.Split(';');
                    if (strTemp.Count() >= 2 && _txtUterus == strTemp[1])
                        _txtUterus = strTemp[1];
                    else
                        CurrentAdEmr.Uterus = StrUterus1 + ";" + TxtUterus + ";" + StrUterus2 + ";" + StrUterus3 + ";";
                }
            }
        }

        /// <summary>
        /// 宫颈1
        /// </summary>
        private string _strCervical1 = "光";
        /// <summary>
        /// A change to the first cervix part rebuilds the stored string from the first two parts
        /// with a trailing ';', so "a;b;c" with a new first part a2 becomes "a2;b;".
        /// </summary>
        public string StrCervical1
        {
            get { return _strCervical1; }
            set
            {
                SetProperty(ref _strCervical1, value);
                if (!string.IsNullOrWhiteSpace(CurrentAdEmr.Cervical))
                {
                    string[] strTemp = CurrentAdEmr.Cervical.Split(';');
                    if (_strCervical1 == strTemp[0] && strTemp.Count() >= 1)
                    {
                        _strCervical1 = strTemp[0];
                    }
                    else
                    {
                        CurrentAdEmr.Cervical = _strCervical1 + ";" + _strCervical2 + ";";
                    }
                }
            }
        }

        /// <summary>
        /// 宫颈2
        /// </summary>
        private string _strCervical2 = "举痛(-)";
        /// <summary>
        /// Compares against the second stored part; a mismatch, or a string with fewer than two
        /// parts, rewrites the two-part form.
        /// </summary>
        public string StrCervical2
        {
            get { return _strCervical2; }
            set
            {
                SetProperty(ref _strCervical2, value);
                if (!string.IsNullOrWhiteSpace(CurrentAdEmr.Cervical))
                {
                    string[] strTemp = CurrentAdEmr.Cervical.Split(';');
                    if (strTemp.Count() >= 2 && _strCervical2 == strTemp[1])
                        _strCervical2 = strTemp[1];
                    else
                        CurrentAdEmr.Cervical = _strCervical1 + ";" + _strCervical2 + ";";
                }
            }
        }

        /// <summary>
        /// 宫颈3
        /// </summary>
        private string _strCervical3 = "/";
        /// <summary>
        /// The third cervix part is the only one whose rewrite includes all three parts, written
        /// without a trailing ';'.
        /// </summary>
        public string StrCervical3
        {
            get { return _strCervical3; }
            set
            {
                SetProperty(ref _strCervical3, value);
                if (!string.IsNullOrWhiteSpace(CurrentAdEmr.Cervical))
                {
                    string[] strTemp = CurrentAdEmr.Cervical.Split(';');
                    if (strTemp.Count() >= 3 && _strCervical3 == strTemp[2])
                    {
                        _strCervical3 = strTemp[2];
                    }
                    else
                    {
                        CurrentAdEmr.Cervical = _strCervical1 + ";" + _strCervical2 + ";" + _strCervical3;
                    }
                }
            }
        }

        /// <summary>
        /// 子宫1
        /// </summary>
        private string _strUterus1 = "前位";
        public string StrUterus1
        {
            get { return _strUterus1; }
            set
            {
                SetProperty(ref _strUterus1, value);
                if (!string.IsNullOrWhiteSpace(CurrentAdEmr.Uterus))
                {
                    string[] strTemp = CurrentAdEmr.Uterus.Split(';');
                    if (_strUterus1 == strTemp[0] && strTemp.Count() >= 1)
                        _strUterus1 = strTemp[0];
                    else
                        CurrentAdEmr.Uterus = StrUterus1 + ";" + TxtUterus + ";" + StrUterus2 + ";" + StrUterus3 + ";";
                }
            }
        }

        /// <summary>
        /// 子宫2
        /// </summary>
        private string _strUterus2 = "活动:可,质地:中等";
        /// <summary>
        /// The second and third uterus parts compare against stored entries 2 and 3; a shorter
        /// stored string fails the check and the four-part string is rebuilt.
        /// </summary>
        public string StrUterus2
        {
            get { return _strUterus2; }
            set
            {
                SetProperty(ref _strUterus2, value);
                if (!string.IsNullOrWhiteSpace(CurrentAdEmr.Uterus))
                {
                    string[] strTemp = CurrentAdEmr.Uterus.Split(';');
                    if (strTemp.Count() >= 3 && _strUterus2 == strTemp[2])
                    {
                        _strUterus2 = strTemp[2];
                    }
                    else
                    {
                        CurrentAdEmr.Uterus = StrUterus1 + ";" + TxtUterus + ";" + StrUterus2 + ";" + StrUterus3 + ";";
                    }
                }
            }
        }

        /// <summary>
        /// 子宫3
        /// </summary>
        private string _strUterus3 = "骶韧带触痛结节及缩短:未及";
        public string StrUterus3
        {
            get { return _strUterus3; }
            set
            {
                SetProperty(ref _strUterus3, value);
                if (!string.IsNullOrWhiteSpace(CurrentAdEmr.Uterus))
                {
                    string[] strTemp = CurrentAdEmr.Uterus.Split(';');
                    if (strTemp.Count() >= 4 && _strUterus3 == strTemp[3])
                    {
                        _strUterus3 = strTemp[3];
                    }
                    else
                    {
                        CurrentAdEmr.Uterus = string.Format("{0};{1};{2};{3};",
                            StrUterus1,
                            TxtUterus,
                            StrUterus2,
                            StrUterus3);
                    }
                }
            }
        }

        /// <summary>
        /// 主诉
        /// </summary>
        private string _clinicMainInformText = "";
        /// <summary>
        /// Appends the picked text to MedicalRecord.MainInform on a new line and then clears
        /// itself, like the other picker properties.
        /// </summary>
        public string ClinicMainInformText
        {
            get { return _clinicMainInformText; }
            set
            {
                SetProperty(ref _clinicMainInformText, value);
                SelectClinicMainInformText();
            }
        }

        /// <summary>
        /// 病史
        /// </summary>
        private string _clinicPathographyText = "";
        /// <summary>
        /// Appends to MedicalRecord.Pathography in the same way.
        /// </summary>
        public string ClinicPathographyText
        {
            get { return _clinicPathographyText; }
            set
            {
                SetProperty(ref _clinicPathographyText, value);
                SelectClinicPathographyText();
            }
        }

        /// <summary>
        /// 体格检查
        /// </summary>
        private string _clinicPhysicalExamText = "";
        /// <summary>
        /// Appends to MedicalRecord.PhysicalExam in the same way.
        /// </summary>
        public string ClinicPhysicalExamText
        {
            get { return _clinicPhysicalExamText; }
            set
            {
                SetProperty(ref _clinicPhysicalExamText, value);
                SelectClinicPhysicalExamText();
            }
        }

        /// <summary>
        /// 病史集合
        /// </summary>
        private ObservableCollection<MedicalHistory> _lstMedicalHistory = new ObservableCollection<MedicalHistory>();
        public ObservableCollection<MedicalHistory> LstMedicalHistory
        {
            get { return _lstMedicalHistory; }
            set { SetProperty(ref _lstMedicalHistory, value); }
        }

        /// <summary>
        /// 分型
        /// </summary>
        private AdEmrVisits _currentAdEmrvisits = new AdEmrVisits();
        /// <summary>
        /// Loaded or created by GetUserRole and saved by ButtonSaveVExecute; _oldCurrentAdEmrvisits
        /// holds the snapshot used for change detection.
        /// </summary>
        public AdEmrVisits CurrentAdEmrvisits
        {
            get { return _currentAdEmrvisits; }
            set { SetProperty(ref _currentAdEmrvisits, value); }
        }

        /// <summary>
        /// 用药其他要求
        /// </summary>
        private ObservableCollection<KeyValuePair<int, string>> _addMemoList = new ObservableCollection<KeyValuePair<int, string>>();
        /// <summary>
        /// Filled by SearchUsageItemList with the usage id paired with each distinct memo text.
        /// </summary>
        public ObservableCollection<KeyValuePair<int, string>> AddMemoList
        {
            get { return _addMemoList; }
            set { SetProperty(ref _addMemoList, value); }
        }
        /// <summary>
        /// 修改下标
        /// </summary>
        private int _changeIndex = -1;
        #endregion


        #region 成员
        /// <summary>
        /// 病史 老信息
        /// </summary>
        uspHisOuPatientQry _oldInfoClone = null;
        /// <summary>
        /// 电子病例 老信息
        /// </summary>
        AdEmr _oldPAdemr = null;
        /// <summary>
        /// 分型信息
        /// </summary>
        AdEmrVisits _oldCurrentAdEmrvisits = null;
        #endregion


        #region 命令
        /// <summary>
        /// 详情窗体命令
        /// </summary>
        public ICommand ButtonShowDetailCommand { get; private set; }
        /// <summary>
        /// 下拉选择改变命令
        /// </summary>
        public ICommand ComboBoxSelectionChangedCommand { get; private set; }

        /// <summary>
        /// 双击套餐项目，添加子项命令
        /// </summary>
        public ICommand DataGridDoubleClickCommand { get; private set; }

        /// <summary>
        /// 删除子项命令
        /// </summary>
        public ICommand BtnDeleteBsItemClickCommand { get; private set; }
        /// <summary>
        /// 修改单元格后触发的事件命令
        /// </summary>
        public ICommand DataGridCellEditEndingCommand { get; private set; }
        /// <summary>
        /// 预约命令
        /// </summary>
        public ICommand OpenNewBookingCommand { get; private set; }
        /// <summary>
        /// 单位改变命令
        /// </summary>
        public ICommand HowManyChangedCommand { get; private set; }
        /// <summary>
        /// 常用建议双击命令
        /// </summary>
        public ICommand TjSuggestionDoubleClickCommand { get; private set; }
        /// <summary>
        /// 搜索建议文本改变命令
        /// </summary>
        public ICommand TextSuggestionChangedCommand { get; private set; }

        /// <summary>
        /// 用法改变命令
        /// </summary>
        public ICommand UsageItemSelectionChangedCommand { get; private set; }
        /// <summary>
        /// 更多病史命令
        /// </summary>
        public ICommand AddMedicalHistoryCommand { get; private set; }
        /// <summary>
        /// 保存助记信息
        /// </summary>
        public ICommand ButtonSaveVCommand { get; private set; }
        /// <summary>
        /// 体检地点改变命令
        /// </summary>
        public ICommand TjLocationSelectionChangedCommand { get; private set; }
        #endregion


        #region 病史、治疗
        #region 病史、治疗方法
        /// <summary>
        /// 打开更多病史窗体
        /// </summary> 
        private void AddMedicalHistoryExecute(object parameter)
        {
            //判断添加病史的权限

            if (!IsCanAccessThisModule("门诊就诊", "治疗方案", "打开"))
            {

            }
            else
            {

                // The history window opens only for users with that access. It receives the
                // patient id before it is shown.
                Window wind = RoleModuleTreeHelper.SelectWindow("AlneDor.Client.Treatment.FrmMedicalHistory");
                if (wind != null)
                {
                    EventAggregatorInstance.Publish<int>(CurrentPatient.PatId, "FrmMedicalHistoryViewModel-病史");
                    wind.Topmost = true;
                    bool? dialogResult = wind.ShowDialog();
                    // The history list is reloaded only when the dialog closes with false; a
                    // result of true or null leaves LstMedicalHistory as it was.
                    if (dialogResult == false)
                    {
                        GetMedicalHistory();
                    }
                }
            }


        }

        /// <summary>
        /// 下拉选择项目分类
        /// </summary>
        /// <param name="parameter"></param>
        private void ComboBoxSelectionChangedExecute(object parameter)
        {
            // Only the category picker on NewTreatmentTabIndex 2 reacts. A positive class id
            // narrows ChargeItem to that class; an id of 0 or less re-assigns the tab index to its
            // own value instead of filtering.
            if (parameter != null && parameter is BsTjItemClass)
            {
                BsTjItemClass bsTjItemClass = parameter as BsTjItemClass;
                if (NewTreatmentTabIndex == 2)
                {
                    if (bsTjItemClass.ID > 0)
                    {
                        ChargeItem = UserProfiles.chargeItemAll.Where(t => t.ClassID == bsTjItemClass.ID).ToList();
                    }
                    else
                    {
                        NewTreatmentTabIndex = NewTreatmentTabIndex;
                    }
                }
            }

        }

        /// <summary>
        /// 获取病史列表
        /// </summary>
        public void GetMedicalHistory()
        {
            // History is loaded by patient id rather than registration id, oldest MedicalTime
            // first.
            LstMedicalHistory = Service.DBClientService.GetList<MedicalHistory>("PatId = @0", CurrentPatient.PatId).OrderBy(t => t.MedicalTime).ToObservableCollection();
        }
        #endregion
        #endregion
        #region 方法


        /// <summary>
        /// 打开预约窗体
        /// </summary>
        /// <param name="parameter"></param>
        private void OpenNewBookingExecute(object parameter)
        {
            //判断病人是否存在
            if (CurrentPatient == null)
            {
                return;
            }

            // The patient id is published after the window is created and before ShowDialog, on
            // the topic the booking view model listens to.
            Window wind = RoleModuleTreeHelper.SelectWindow("AlneDor.Client.FrontDesk.FrmNewEditBooking", true);

            //传递病人ID
            EventAggregatorInstance.Publish<int>(CurrentPatient.PatId, "FrmPatientAllInfoViewModel-FrmNewBookingViewModel-新增预约挂号");
            wind.ShowDialog();
        }

        /// <summary>
        /// 打开病人信息的详情窗口（需求：治疗窗体右侧有详情按钮，在放疗科室使用时，点击详情按钮后打开详情窗口。）
        /// </summary>
        private void OpenPatientInfoExecute()
        {
            //判断病人是否存在
            if (CurrentPatient == null)
            {
                return;
            }

            // Here the patient object itself is handed to SelectWindow instead of publishing an
            // id.
            Window wind = RoleModuleTreeHelper.SelectWindow("AlneDor.Client.OuPatient.FrmPatientAllInfo_VeldaLix", CurrentPatient);
            wind.ShowDialog();
        }

        /// <summary>
        /// 替换成最新的对象副本
        /// </summary>
        private void UpdateOldInfo()
        {
            // Deep copies are kept so later edits to the live objects do not alter what
            // IsAllInfoChange compares with; the western-herb change flag is cleared at the same
            // time.
            _oldInfoClone = CurrentPatient.DeepClone() as uspHisOuPatientQry;

            _oldAdEmr = CurrentAdEmr.DeepClone() as AdEmr;


            _oldCurrentAdEmrvisits = CurrentAdEmrvisits.DeepClone() as AdEmrVisits;

            _westHerbIsChange = false;
        }

        /// <summary>
        /// 判断病人信息是否有变动
        /// </summary>
        /// <returns></returns>
        public bool IsAllInfoChange()
        {
            // A changed record, a changed western herb list or changed visit typing counts as
            // unsaved only while _isSave is false.
            if ((Common.InfoIsChange<AdEmr>(CurrentAdEmr, _oldAdEmr)
                || _westHerbIsChange
                || Common.InfoIsChange<AdEmrVisits>(_oldCurrentAdEmrvisits, CurrentAdEmrvisits))
                && !_isSave)
            {
                return true;
            }
            return false;
        }


        private void ButtonShowDetailExecute(object parameter)
        {
            // Whatever the grid passes as parameter is published to the detail window before it
            // opens modally; nothing happens if the window is not found.
            Window wind = RoleModuleTreeHelper.SelectWindow("FrmShowDetail");
            if (wind != null)
            {
                EventAggregatorInstance.Publish<object>(parameter, "FrmShowDetailViewModel-详细");
                wind.Topmost = true;
                wind.ShowDialog();
            }
        }

        /// <summary>
        /// 复制开方明细
        /// </summary>
        private OuRecipeDtl SetOuRecipeDtl(OuRecipeDtl itemOuRecipeDtl, int lsRepType)
        {

            // Copies a grid row into a new detail for the saved plan: ID comes from the row's
            // RecipeDtlId, location comes from the logged-in user, issue, return and auto-charge
            // flags start false, and IsDoctorInput is set.
            OuRecipeDtl ouRecipeDtl = new OuRecipeDtl();
            ouRecipeDtl.ID = itemOuRecipeDtl.RecipeDtlId;

            ouRecipeDtl.ItemName = itemOuRecipeDtl.ItemName;
            ouRecipeDtl.ItemID = itemOuRecipeDtl.ItemID;

            ouRecipeDtl.UnitDiagId = itemOuRecipeDtl.UnitDiagId;

            ouRecipeDtl.UsageId = itemOuRecipeDtl.UsageId;
            ouRecipeDtl.InputTime = itemOuRecipeDtl.InputTime;


            ouRecipeDtl.PriceDiag = itemOuRecipeDtl.PriceDiag;
            ouRecipeDtl.Totality = itemOuRecipeDtl.Totality;
            ouRecipeDtl.DiscDiag = itemOuRecipeDtl.DiscDiag;
            ouRecipeDtl.OldDiscDiag = itemOuRecipeDtl.OldDiscDiag;
            ouRecipeDtl.RecipeId = itemOuRecipeDtl.RecipeId;
            ouRecipeDtl.GroupNum = itemOuRecipeDtl.GroupNum;
            ouRecipeDtl.Memo = itemOuRecipeDtl.Memo;
            ouRecipeDtl.IsOtherFee = itemOuRecipeDtl.IsOtherFee;
            ouRecipeDtl.IsDisposal = itemOuRecipeDtl.IsDisposal;
            ouRecipeDtl.ListNum = 1;
            ouRecipeDtl.IsAttach = itemOuRecipeDtl.IsAttach;
            ouRecipeDtl.IsCharged = itemOuRecipeDtl.IsCharge;
            ouRecipeDtl.IsIssue = false;
            ouRecipeDtl.IsBack = false;
            ouRecipeDtl.IsDoctorInput = true;
            ouRecipeDtl.LocationId = UserProfiles.LocationID;
            // A row without a doctor id is attributed to the logged-in user.
            ouRecipeDtl.DoctorId = itemOuRecipeDtl.DoctorID == 0 ? UserProfiles.UserID : itemOuRecipeDtl.DoctorID;
            ouRecipeDtl.PatTypeName = CurrentPatient != null ? CurrentPatient.PatTypeName : string.Empty;
            ouRecipeDtl.IsAutoCharge = false;

            //医嘱执行地点
            ouRecipeDtl.LsRepType = lsRepType;
            ouRecipeDtl.TjLocationID = itemOuRecipeDtl.TjLocationID;
            ouRecipeDtl.IsModify = true;
            ouRecipeDtl.RecipeNum = itemOuRecipeDtl.RecipeNum;
            ouRecipeDtl.IsVipDeduction = itemOuRecipeDtl.IsVipDeduction;

            //用药频次，付数，剂量，单位【制剂单位】
            ouRecipeDtl.FrequencyId = itemOuRecipeDtl.FrequencyId;
            ouRecipeDtl.Days = itemOuRecipeDtl.Days;
            ouRecipeDtl.Dosage = itemOuRecipeDtl.Dosage;
            ouRecipeDtl.UnitTakeId = itemOuRecipeDtl.UnitTakeId;
            //皮试情况、滴速、煎法、外观、留样编号、样本类型、要求
            ouRecipeDtl.SkinTestCondition = itemOuRecipeDtl.SkinTestCondition;
            ouRecipeDtl.DripRates = itemOuRecipeDtl.DripRates;
            ouRecipeDtl.CookType = itemOuRecipeDtl.CookType;
            ouRecipeDtl.MemoOperID = itemOuRecipeDtl.MemoOperID;
            ouRecipeDtl.SpecimenCode = itemOuRecipeDtl.SpecimenCode;
            ouRecipeDtl.SamlingType = itemOuRecipeDtl.SamlingType;
            ouRecipeDtl.AddMemo = itemOuRecipeDtl.AddMemo;
            ouRecipeDtl.IsUsageItem = itemOuRecipeDtl.IsUsageItem;
            ouRecipeDtl.IsAcquisition = itemOuRecipeDtl.IsAcquisition;
            ouRecipeDtl.IsReceive = itemOuRecipeDtl.IsReceive;
            ouRecipeDtl.ReceiveTime = itemOuRecipeDtl.ReceiveTime;
            ouRecipeDtl.AcquisitionTime = itemOuRecipeDtl.AcquisitionTime;
            ouRecipeDtl.TypeTokenCode = itemOuRecipeDtl.TypeTokenCode;
            ouRecipeDtl.TjStatus = itemOuRecipeDtl.TjStatus;
            ouRecipeDtl.INVONO = itemOuRecipeDtl.INVONO;
            return ouRecipeDtl;
        }

        private void AddOuRecipeDtl(OuRecipeDtl info, int lsRepType)
        {
            // Replaces the plan row for the same item, or appends one. Herb rows match on item id,
            // recipe number and usage-item flag, so the same herb in two prescriptions stays two
            // rows; other rows match on item id alone.
            if (_treatmentPlanInfo.RecipeDtlList != null && _treatmentPlanInfo.RecipeDtlList.Count > 0)
            {
                foreach (OuRecipeDtl itemOuRecipeDtl in _treatmentPlanInfo.RecipeDtlList)
                {
                    if (itemOuRecipeDtl.LsRepType == (int)EnumRecipeType.ChineseHerb || itemOuRecipeDtl.LsRepType == (int)EnumRecipeType.WesternHerb)
                    {
                        if (itemOuRecipeDtl.ItemID == info.ItemID && itemOuRecipeDtl.RecipeNum == info.RecipeNum
                            && itemOuRecipeDtl.IsUsageItem == info.IsUsageItem)
                        {
                            // Returning straight after Remove and Add stops the foreach before the
                            // changed list's enumerator moves again, which would otherwise throw.
                            _treatmentPlanInfo.RecipeDtlList.Remove(itemOuRecipeDtl);
                            _treatmentPlanInfo.RecipeDtlList.Add(SetOuRecipeDtl(info, lsRepType));
                            return;
                        }
                    }
                    else
                    {
                        if (itemOuRecipeDtl.ItemID == info.ItemID)
                        {
                            _treatmentPlanInfo.RecipeDtlList.Remove(itemOuRecipeDtl);
                            _treatmentPlanInfo.RecipeDtlList.Add(SetOuRecipeDtl(info, lsRepType));
                            return;
                        }
                    }
                }
            }
            _treatmentPlanInfo.RecipeDtlList.Add(SetOuRecipeDtl(info, lsRepType));
        }

        /// <summary>
        /// 根据化验项目表信息设置开方明细
        /// </summary>
        /// <param name="bsItem"></param>
        /// <param name="groupNum"></param>
        /// <param name="lsRepTypeNum"></param>
        /// <returns></returns>
        private OuRecipeDtl SetOuRecipeDtl(BsItem bsItem, int groupNum = 0, int lsRepTypeNum = 0, double oldCountNum = 0, string recipeNum = "", double totality = 0, bool isUsageItem = false)
        {
            int vipCount = 0;
            int vipCount1 = 0;
            OuRecipeDtl ouRecipeDtl = new OuRecipeDtl();
            ouRecipeDtl.ItemName = bsItem.Name;
            ouRecipeDtl.ItemID = bsItem.ID;
            ouRecipeDtl.PriceDiag = bsItem.PriceDiag;
            ouRecipeDtl.UnitDiag = bsItem.UnitDiag;
            ouRecipeDtl.UnitDiagId = bsItem.UnitDiagId;
            ouRecipeDtl.UnitTakeId = bsItem.UnitTakeId;
            ouRecipeDtl.UnitTakeName = bsItem.UnitTakeName;
            // A positive totality argument overrides the catalogue quantity.
            if (totality > 0)
            {
                ouRecipeDtl.Totality = totality;
            }
            else
            {
                ouRecipeDtl.Totality = bsItem.Totality;
            }
            // A catalogue Dosage of 0 becomes 1.
            ouRecipeDtl.Dosage = bsItem.Dosage == 0 ? 1 : bsItem.Dosage;
            ouRecipeDtl.Days = bsItem.Days;
            ouRecipeDtl.UsageId = bsItem.UsageId;
            ouRecipeDtl.FrequencyId = bsItem.FrequencyId;
            ouRecipeDtl.Spec = bsItem.Spec;

            double discount = 100.0;//折扣

            ouRecipeDtl.GroupNum = groupNum;
            ouRecipeDtl.IsDisposal = bsItem.IsDiscounts;
            ouRecipeDtl.OldPriceDiag = bsItem.PriceDiag;
            ouRecipeDtl.VipPriceDiag = bsItem.VIPPrice;

            ouRecipeDtl.SamlingType = bsItem.SamlingType;
            if (vipCount > 0)
            {
                if (bsItem.IsDiscounts)
                {
                    discount = CurrentPatient.VipDiscount == 0 ? 100 : CurrentPatient.VipDiscount;
                }
                ouRecipeDtl.OldDiscDiag = ouRecipeDtl.DiscDiag = discount;
                bool? b = FrmMessageBox.ShowDialog(string.Format("{2}项目【{0}】剩余{1}次赠送可使用，确定使用赠送项目？", ouRecipeDtl.ItemName, vipCount, isUsageItem ? "(附加)" : ""), "系统提示");
                if (b == true)
                {
                    ouRecipeDtl.IsVipDeduction = true;
                    //赠送项目
                    ouRecipeDtl.AmountPay = ((ouRecipeDtl.Totality - vipCount) > 0 ? (ouRecipeDtl.Totality - vipCount) : 0) * ouRecipeDtl.PriceDiag * ((ouRecipeDtl.DiscDiag) / 100);
                    ouRecipeDtl.AmountDiscount = ouRecipeDtl.Totality * ouRecipeDtl.PriceDiag - ouRecipeDtl.AmountPay;
                }
                else
                {
                    ouRecipeDtl.AmountPay = ouRecipeDtl.Totality * ouRecipeDtl.PriceDiag * (discount / 100);
                    ouRecipeDtl.AmountDiscount = ouRecipeDtl.Totality * ouRecipeDtl.PriceDiag * (1.0 - ouRecipeDtl.DiscDiag / 100);
                }
            }
            else
            {
                // A patient on VIP prices pays the catalogue price with no discount: Totality 2 at
                // 30 gives AmountPay 60 and AmountDiscount 0.
                if (CurrentPatient.IsVIPPrice)
                {
                    ouRecipeDtl.DiscDiag = 100;
                    ouRecipeDtl.AmountPay = ouRecipeDtl.Totality * ouRecipeDtl.PriceDiag;
                    ouRecipeDtl.AmountDiscount = 0;
                }
                else
                {
                    ouRecipeDtl.IsVipDeduction = false;
                    if (bsItem.IsDiscounts)
                    {
                        discount = CurrentPatient.VipDiscount == 0 ? 100 : CurrentPatient.VipDiscount;
                    }
                    discount = 100;
                    // Other patients end with DiscDiag 100, so AmountPay equals Totality times
                    // PriceDiag and AmountDiscount is 0; 3 units at 20 give 60.
                    ouRecipeDtl.DiscDiag = discount;
                    ouRecipeDtl.AmountPay = ouRecipeDtl.Totality * ouRecipeDtl.PriceDiag * (discount / 100);
                    ouRecipeDtl.AmountDiscount = ouRecipeDtl.Totality * ouRecipeDtl.PriceDiag * (1.0 - ouRecipeDtl.DiscDiag / 100);
                }
            }


            // Amount is the undiscounted total, whichever pricing branch ran.
            ouRecipeDtl.Amount = ouRecipeDtl.Totality * ouRecipeDtl.PriceDiag;

            ouRecipeDtl.IsModify = true;
            ouRecipeDtl.Memo = bsItem.Memo;
            ouRecipeDtl.TjLocationName = bsItem.TjLocationName;
            ouRecipeDtl.TjLocationID = bsItem.TjLocationID;
            ouRecipeDtl.Duration = bsItem.Duration;

            //设置用药途径（医嘱执行地点） 
            ouRecipeDtl.LsRepType = lsRepTypeNum;
            ouRecipeDtl.FeeMzId = bsItem.FeeMzId;

            // Only check rows carry the item code.
            if (lsRepTypeNum == (int)EnumRecipeType.Check)
            {
                ouRecipeDtl.Code = bsItem.Code;
            }
            ouRecipeDtl.VipLeftCount = vipCount1;


            ouRecipeDtl.RecipeNum = recipeNum;

            ouRecipeDtl.DrugFormId = bsItem.DrugFormId;

            ouRecipeDtl.IsUsageItem = isUsageItem;
            return ouRecipeDtl;
        }

        /// <summary>
        /// 数量改变，重新计算金额
        /// </summary>
        private void HowManyChangedExecute()
        {
            // A quantity change only needs the totals recomputed, so the parameter is ignored.
            Collect();
        }


        /// <summary>
        /// 设置患者的病例
        /// </summary>
        protected override void SetPatientAdemr()
        {
            base.SetPatientAdemr();

            // After base setup, location, registration, operator and patient ids are overwritten
            // from the current session and patient.
            CurrentAdEmr.LocationId = UserProfiles.LocationID;
            CurrentAdEmr.MzRegId = CurrentPatient.ID;
            CurrentAdEmr.OperId = UserProfiles.UserID;

            // An existing operation time is kept; only an unset time gets the current time.
            if (CurrentAdEmr.OperTime == DateTime.MinValue)
            {
                CurrentAdEmr.OperTime = DateTime.Now;
            }
            CurrentAdEmr.PatID = CurrentPatient.PatId;

            // Alcohol history is stored as the single code returned by GetWine.
            CurrentAdEmr.Wine = GetWine();
            // The cervix and uterus fields are written with the ';' separators that the property
            // setters and SetPatientAdEmrInfo split them on.
            CurrentAdEmr.Cervical = string.Format("{0};{1};{2}",
                StrCervical1,
                StrCervical2,
                StrCervical3);

            // The allergy typed on the screen (bound to the visit record) is kept and copied to the
            // patient.
            CurrentPatient.Sensitive = CurrentAdEmr.AllErgy;
            // Personal history is copied from the patient to the record, the opposite direction
            // from the allergy above.
            CurrentAdEmr.OtherHistory = CurrentPatient.PersonHistory;
            CurrentAdEmr.Uterus = string.Format("{0};{1};{2};{3};",
                StrUterus1,
                TxtUterus,
                StrUterus2,
                StrUterus3);

            // The plan takes the record only after every field above is written, so the saved
            // record carries them.
            _treatmentPlanInfo.ademr = CurrentAdEmr;
        }


        /// <summary>
        /// 设置治疗计划信息
        /// </summary> 
        protected override void SetTreatmentPlanInfo()
        {
            base.SetTreatmentPlanInfo();

            // Rows from _allTreatmentDtlList are appended to whatever the base placed in the plan.
            foreach (OuRecipeDtl info in _allTreatmentDtlList)
            {
                _treatmentPlanInfo.RecipeDtlList.Add(info);
            }

            // Each recipe header is marked modified and stamped with the current location,
            // hospital, registration and patient; a doctor id already set is kept.
            _treatmentPlanInfo.RecipeList.ForEach(t =>
            {
                t.IsModify = true;
                t.LocationId = UserProfiles.LocationID;
                if (t.DoctorId == 0)
                {
                    t.DoctorId = UserProfiles.DoctorID;
                }
                t.HospitalID = UserProfiles.HospitalID;
                t.MzRegId = CurrentPatient.ID;
                t.PatId = CurrentPatient.PatId;
            });
            _treatmentPlanInfo.CurrentPatient = CurrentPatient;

            if (CurrentPatient.DoctorId == 0)
            {
                CurrentPatient.DoctorId = UserProfiles.DoctorID;
            }
        }

        /// <summary>
        /// 保存病人治疗
        /// </summary>
        protected override bool SavePatientTreatment()
        {


            // The modify check and the uterus check both run before DealExecuteDtl, so a refused
            // save leaves execution details untouched.
            if (!CheckRecipeIsCanModify(EnumAudit.Treatment, EnumCanAccesTwoModul.Accept, EnumCanAccessFirstModul.Treatment, 1018, false))
            {
                return false;
            }
            // An empty uterus size text blocks saving with a reminder; the other exam fields are
            // not checked here.
            if (string.IsNullOrEmpty(TxtUterus))
            {
                FrmMessageRemind.Show("【子宫】项未填写完整！");
                return false;
            }

            DealExecuteDtl();


            return base.SavePatientTreatment();
        }


        /// <summary>
        /// 计算金额
        /// </summary>
        protected override void Collect()
        {
            //附加项目收费计算
            FujAmount = FujiaTreatmentDtl.Sum(t => t.Amount);
            FujAfterAmount = FujiaTreatmentDtl.Sum(t => t.AmountPay);
            //治疗项目收费计算
            TreAmount = TreatmentDtl.Sum(t => t.Amount);
            TreAfterAmount = TreatmentDtl.Sum(t => t.AmountPay);
            //理疗项目收费计算
            PhyAmount = PhysiotherapyDtl.Sum(t => t.Amount);
            PhyAfterAmount = PhysiotherapyDtl.Sum(t => t.AmountPay);
            //检查项目收费计算
            CkAmount = CheckDtl.Sum(t => t.Amount);
            CkAfterAmount = CheckDtl.Sum(t => t.AmountPay);
            //其他项目收费计算
            OtherItemAmount = OtherItemDtl.Sum(t => t.Amount);
            OtherAfterAmount = OtherItemDtl.Sum(t => t.AmountPay);
            //中草药收费计算
            double herAmount = 0;
            double herAfterAmount = 0;

            double westernAmount = 0;
            double westernAfterAmount = 0;

            double nutrientAmount = 0;
            double nutrientAfterAmount = 0;

            // Herbal amounts are multiplied by the prescription's HowMany, so rows totalling 40
            // with HowMany 7 give 280; western and nutrient amounts are not multiplied.
            foreach (ChineseHerb item in ChineseHerbList)
            {
                herAmount += item.ChineseHerbDtl.Sum(t => t.Amount) * item.HerbOuRecipe.HowMany;
                herAfterAmount += item.ChineseHerbDtl.Sum(t => t.AmountPay) * item.HerbOuRecipe.HowMany;
            }

            //西药收费计算
            foreach (WestHerb item in WesternHerbList)
            {
                westernAmount += item.WestHerbDtl.Sum(t => t.Amount);
                westernAfterAmount += item.WestHerbDtl.Sum(t => t.AmountPay);
            }

            //营养滋补药
            foreach (WestHerb item in NutrientHerbList)
            {
                nutrientAmount += item.WestHerbDtl.Sum(t => t.Amount);
                nutrientAfterAmount += item.WestHerbDtl.Sum(t => t.AmountPay);
            }


            // Herb, western and nutrient totals are summed in locals and assigned once each, so
            // each bound property changes a single time per call.
            HerAmount = herAmount;
            HerAfterAmount = herAfterAmount;
            WesternAmount = westernAmount;
            WesternAfterAmount = westernAfterAmount;
            NutrientItemAmount = nutrientAmount;
            NutrientAfterAmount = nutrientAfterAmount;

            // The combined detail list is rebuilt on every recalculation.
            GetAllTreatmentDtl();
        }

        /// <summary>
        /// 选中病史文本框中的文本
        /// </summary>
        private void SelectPathographyText()
        {
            if (CurrentAdEmr != null && !string.IsNullOrWhiteSpace(PathographyText))
            {
                // Text is appended without a separator, unlike the Clinic pickers that insert a
                // new line; the record is then replaced by a deep copy, so bindings receive a new
                // object.
                CurrentAdEmr.PresentHistory = CurrentAdEmr.PresentHistory + PathographyText;
                CurrentAdEmr.PresentHistory.Trim();
                CurrentAdEmr = CurrentAdEmr.DeepClone() as AdEmr;

                // Clearing re-enters the property setter, which sees blank text and returns
                // without appending.
                PathographyText = string.Empty;
            }
        }

        /// <summary>
        /// 选中随访计划文本框中的文本
        /// </summary>
        private void SelectTreatmentAdviseText()
        {
            if (CurrentPatient != null && !string.IsNullOrWhiteSpace(TreatmentAdviseText))
            {
                // Same append, copy and clear steps, applied to the patient; CurrentPatient
                // becomes a new object.
                CurrentPatient.TreatmentAdvise = CurrentPatient.TreatmentAdvise + TreatmentAdviseText;
                CurrentPatient.TreatmentAdvise.Trim();
                CurrentPatient = CurrentPatient.DeepClone() as uspHisOuPatientQry;

                TreatmentAdviseText = string.Empty;
            }
        }

        /// <summary>
        /// 选中主诉文本框中的文本
        /// </summary>
        private void SelectMainInformText()
        {
            if (CurrentAdEmr != null && !string.IsNullOrWhiteSpace(MainInformText))
            {
                CurrentAdEmr.Complaint = CurrentAdEmr.Complaint + MainInformText;
                CurrentAdEmr.Complaint.Trim();
                CurrentAdEmr = CurrentAdEmr.DeepClone() as AdEmr;

                MainInformText = string.Empty;
            }
        }

        /// <summary>
        /// 设置饮酒史 
        /// </summary>
        private void SetWine()
        {
            // All three flags are cleared first so exactly one ends true: "J" sets Often, "C" sets
            // Onally, and anything else, null included, sets Never.
            Often = false;
            Onally = false;
            Never = false;
            if (CurrentAdEmr.Wine == "J")
            {
                Often = true;
            }
            else if (CurrentAdEmr.Wine == "C")
            {
                Onally = true;
            }
            else
                Never = true;
        }

        /// <summary>
        /// 根据勾选状态返回饮酒史字符串
        /// </summary>
        private string GetWine()
        {
            // Often wins over Onally when both are set; with neither set the code is "N".
            if (Often)
            {
                return "J";
            }
            else if (Onally)
            {
                return "C";
            }
            return "N";
        }


        /// <summary>
        /// 选中主诉 写到  主诉里面
        /// </summary>
        private void SelectClinicMainInformText()
        {
            if (MedicalRecord != null && !string.IsNullOrWhiteSpace(ClinicMainInformText))
            {
                // A new line is inserted only when MainInform already has text, so the first pick
                // is stored without a leading break.
                MedicalRecord.MainInform = MedicalRecord.MainInform + (string.IsNullOrWhiteSpace(MedicalRecord.MainInform) ? "" : Environment.NewLine)
                    + ClinicMainInformText;
                MedicalRecord.MainInform.Trim();
                MedicalRecord = MedicalRecord.DeepClone() as OuMedicalRecord;

                ClinicMainInformText = string.Empty;
            }
        }

        /// <summary>
        /// 选中现病史 写到  现病史里面
        /// </summary>
        private void SelectClinicPathographyText()
        {
            if (MedicalRecord != null && !string.IsNullOrWhiteSpace(ClinicPathographyText))
            {
                // Same new-line rule as the main complaint picker.
                MedicalRecord.Pathography = MedicalRecord.Pathography + (string.IsNullOrWhiteSpace(MedicalRecord.Pathography) ? "" : Environment.NewLine) + ClinicPathographyText;
                MedicalRecord.Pathography.Trim();
                MedicalRecord = MedicalRecord.DeepClone() as OuMedicalRecord;

                ClinicPathographyText = string.Empty;
            }
        }

        /// <summary>
        /// 选中体格检查 写到  体格检查里面
        /// </summary>
        private void SelectClinicPhysicalExamText()
        {
            if (MedicalRecord != null && !string.IsNullOrWhiteSpace(ClinicPhysicalExamText))
            {
                // Same new-line rule as the main complaint picker.
                MedicalRecord.PhysicalExam = MedicalRecord.PhysicalExam + (string.IsNullOrWhiteSpace(MedicalRecord.PhysicalExam) ? "" : Environment.NewLine) + ClinicPhysicalExamText;
                MedicalRecord.PhysicalExam.Trim();
                MedicalRecord = MedicalRecord.DeepClone() as OuMedicalRecord;

                ClinicPhysicalExamText = string.Empty;
            }
        }

        private void SearchUsageItemList(object param)
        {
            if (param is int)
            {
                // Collects the distinct Memo values of usage items for the given usage id; with
                // none, a single entry with empty text keeps the list non-empty. Entries are
                // sorted by text.
                int usageId = int.Parse(param.ToString());

                List<string> tempUsages = _bsUsageItemList.FindAll(t => t.UsageId == usageId).CopyTo("Memo").Distinct().ToList();

                List<KeyValuePair<int, string>> temps = new List<KeyValuePair<int, string>>();
                if (tempUsages.Count > 0)
                {
                    foreach (string tempItem in tempUsages)
                    {
                        temps.Add(new KeyValuePair<int, string>(usageId, tempItem));
                    }
                }
                else
                {
                    temps.Add(new KeyValuePair<int, string>(usageId, ""));
                }
                AddMemoList = temps.OrderBy(t => t.Value).ToObservableCollection();
            }
        }

        private void UsageItemSelectionChangedExecute(object param)
        {
            if (param is int)
            {
                // Only an int parameter is stored; anything else leaves _changeIndex, which starts
                // at -1, unchanged.
                _changeIndex = int.Parse(param.ToString());
            }
        }

        private void TjSuggestionDoubleClickExecute(object parameter)
        {
            if (!(parameter is TjSuggestion) || CurrentAdEmr == null)
            {
                return;
            }

            TjSuggestion info = parameter as TjSuggestion;

            // Each field takes the template text when blank; otherwise the text is appended on a
            // new line only if the result stays under the limit (200 for diagnosis and complaint,
            // 500 for treatment and present history). Example: a 190-character diagnosis plus a
            // new line and a 12-character name is over 200 and is left as is.
            if (string.IsNullOrWhiteSpace(CurrentAdEmr.Diagnosis))
            {
                CurrentAdEmr.Diagnosis = info.Name;
            }
            else if ((CurrentAdEmr.Diagnosis.Trim() + Environment.NewLine + info.Name).Length < 200)
            {
                CurrentAdEmr.Diagnosis = CurrentAdEmr.Diagnosis.Trim() + Environment.NewLine + info.Name;
            }

            if (string.IsNullOrWhiteSpace(CurrentAdEmr.Treatment))
            {
                CurrentAdEmr.Treatment = info.Suggestion;
            }
            else if ((CurrentAdEmr.Treatment.Trim() + Environment.NewLine + info.Suggestion).Length < 500)
            {
                CurrentAdEmr.Treatment = CurrentAdEmr.Treatment.Trim() + Environment.NewLine + info.Suggestion;
            }

            if (string.IsNullOrWhiteSpace(CurrentAdEmr.Complaint))
            {
                CurrentAdEmr.Complaint = info.Complaint;
            }
            else if ((CurrentAdEmr.Complaint.Trim() + Environment.NewLine + info.Complaint).Length < 200)
            {
                CurrentAdEmr.Complaint = CurrentAdEmr.Complaint.Trim() + Environment.NewLine + info.Complaint;
            }
            if (string.IsNullOrWhiteSpace(CurrentAdEmr.PresentHistory))
            {
                CurrentAdEmr.PresentHistory = info.PresentHistory;
            }
            else if ((CurrentAdEmr.PresentHistory.Trim() + Environment.NewLine + info.PresentHistory).Length < 500)
            {
                CurrentAdEmr.PresentHistory = CurrentAdEmr.PresentHistory.Trim() + Environment.NewLine + info.PresentHistory;
            }

            // The record is replaced by a deep copy so bindings receive a new object after the
            // appends.
            CurrentAdEmr = CurrentAdEmr.DeepClone() as AdEmr;


        }

        private void TextSuggestionChangedExecute(object parameter)
        {
            // A null parameter restores the full template list; blank text leaves the current
            // list; other text filters by name or disease code containing the trimmed input.
            if (parameter == null && !(parameter is string))
            {
                // A deep copy is assigned so changes to the displayed list do not reach the master
                // list.
                TjSuggestionList = _allTjSuggestionList.DeepClone<List<TjSuggestion>>();
                return;
            }
            string inputName = (string)parameter;

            if (!string.IsNullOrWhiteSpace(inputName))
            {
                inputName = inputName.Trim();
                TjSuggestionList = _allTjSuggestionList.FindAll(t => t.Name.Contains(inputName) || t.DiseaseCode.Contains(inputName));
            }
        }
        private void ButtonSaveVExecute(object parameter)
        {
            // Saving the visit typing requires access to the "收费信息" module.
            if (!IsCanAccessThisModule("门诊就诊", "收费信息", "打开"))
            {
                return;
            }
            if (CurrentAdEmrvisits != null)
            {
                // The record is linked to the registration and snapshotted before the database
                // call, so IsAllInfoChange treats the current values as unchanged from here on.
                CurrentAdEmrvisits.HosId = CurrentPatient.ID;
                _oldCurrentAdEmrvisits = CurrentAdEmrvisits.DeepClone() as AdEmrVisits;
                // An ID of 0 marks a record not yet stored: it is inserted, and Add must return a
                // positive value to count as success; otherwise the record is updated.
                if (CurrentAdEmrvisits.ID == 0)
                {
                    if (Service.DBClientService.Add<AdEmrVisits>(CurrentAdEmrvisits) > 0)
                    {
                        FrmMessageRemind.Show("保存成功！");
                    }
                    else
                    {
                        FrmMessageRemind.Show("保存失败！");
                    }
                }
                else
                {
                    if (Service.DBClientService.Update(CurrentAdEmrvisits))
                    {
                        FrmMessageRemind.Show("保存成功！");
                    }
                    else
                    {
                        FrmMessageRemind.Show("保存失败！");
                    }
                }
            }
        }

        /// <summary>
        /// 获得EmrForUpdate赋值变更对象(不用刷新数据可激活电子病历)
        /// </summary>
        private void GetHistory()
        {
            // A copy of the record is taken after every tab switch; the change check reads the
            // snapshot taken at opening, so edits made before a switch still count at 返回.
            _oldPAdemr = CurrentAdEmr.DeepClone() as AdEmr;
        }
        #endregion
        private void ReportViewershowExecute()
        {
            if (CurrentPatient == null)
            {
                FrmMessageRemind.Show("请先选择患者！", "系统提示");
                return;
            }
            // Only approved results for the patient at TjLocationID are used, and group rows are
            // dropped; with nothing left no report is shown.
            List<uspTjItemRecordResult> lst = Config.Business.OuPatientBusiness.GetTjItemRecordResultBY(CurrentPatient.ID, CurrentPatient.Age, CurrentPatient.Sex, TjLocationID).Where(t => t.IsApproval).ToList();
            List<uspTjItemRecordResult> resultList = lst.FindAll(t => t.IsGroup == false).ToList();
            if (resultList.Count == 0) return;
            List<ReportParameter> ReportParameterList = new List<ReportParameter>();
            //获取“审核”患者的体检项目信息 
            ReportParameterList.Add(new ReportParameter("CardNo", CurrentPatient.CardNo));
            ReportParameterList.Add(new ReportParameter("PatientName", CurrentPatient.PatientName));
            ReportParameterList.Add(new ReportParameter("AgeString", CurrentPatient.Age.ToString()));
            ReportParameterList.Add(new ReportParameter("Weight", CurrentPatient.Weight.ToString()));
            // Height goes to the report times 100 and BMI divides weight by height squared, so
            // Weight 60 and Height 1.6 give 160 and 23.44; BMI is left out when either is 0.
            ReportParameterList.Add(new ReportParameter("Height", (CurrentPatient.Height * 100).ToString()));
            ReportParameterList.Add(new ReportParameter("Sex", CurrentPatient.Sex));
            ReportParameterList.Add(new ReportParameter("LocationName", UserProfiles.LocationName));
            ReportParameterList.Add(new ReportParameter("RegTime", CurrentPatient.RegTime.ToString()));
            // A missing card number or mobile is passed as an empty string.
            ReportParameterList.Add(new ReportParameter("VipCardID", (CurrentPatient.VipCardNo == null) ? "" : CurrentPatient.VipCardNo.ToString()));
            ReportParameterList.Add(new ReportParameter("Mobile", (CurrentPatient.Mobile == null) ? "" : CurrentPatient.Mobile.ToString()));
            if (!(CurrentPatient.Weight == 0 || CurrentPatient.Height == 0))
            {
                string BMI = Math.Round((CurrentPatient.Weight / (CurrentPatient.Height * CurrentPatient.Height)), 2).ToString();
                ReportParameterList.Add(new ReportParameter("BMI", BMI));
            }

            if (resultList.Count > 0)
            {
                // Acquisition and receive times come from the detail row of the first result only.
                OuRecipeDtl model = Service.DBClientService.GetModelByID<OuRecipeDtl>(resultList[0].OuRecipeDtlID);
                if (model != null)
                {
                    ReportParameterList.Add(new ReportParameter("AcquisitionTime", model.AcquisitionTime.ToString()));
                    ReportParameterList.Add(new ReportParameter("ReceiveTime", model.ReceiveTime.ToString()));
                }
            }
            //报告显示代理
            switch (TjLocationID)
            {
                // Each location id has its own report name and data source; the ReportShow
                // delegate must be set by the view before this runs, and unlisted ids show
                // nothing.
                case 225: //临时查体
                    {
                        List<ReportDataSource> ReportDataSourceList = new List<ReportDataSource>();
                        ReportDataSourceList.Add(new ReportDataSource("InterimTestReport", resultList));
                        ReportShow("InterimTestReport", ReportDataSourceList, ReportParameterList, null);
                        break;
                    }
                case 245: //耳鼻喉科
                    {
                        List<ReportDataSource> ReportDataSourceList = new List<ReportDataSource>();
                        if (SelectedTjName != null)
                        {
                            // For location 245 the selected set name chooses the level scale: each
                            // result's TjResultLevel is filled, and results with a level above 0
                            // form the second data source. No selection, or another name, shows
                            // nothing.
                            if ((SelectedTjName as System.Windows.Controls.ComboBoxItem).Content.ToString() == "90项")
                            {
                                foreach (var item in resultList)
                                {
                                    item.TjResultLevel = GetTjResultLevel(item.TjResult);
                                }
                                ReportDataSourceList.Add(new ReportDataSource("TjIntolerance", resultList));
                                List<uspTjItemRecordResult> tjList = resultList.Where(t => t.TjResultLevel > 0).ToList();
                                ReportDataSourceList.Add(new ReportDataSource("tjseef", tjList));
                                ReportShow("TjIntolerance", ReportDataSourceList, ReportParameterList, null);
                            }
                            else if ((SelectedTjName as System.Windows.Controls.ComboBoxItem).Content.ToString() == "14项")
                            {
                                foreach (var item in resultList)
                                {
                                    item.TjResultLevel = GetTjResultLevel14(item.TjResult);
                                }
                                ReportDataSourceList.Add(new ReportDataSource("TjIntolerance", resultList));
                                List<uspTjItemRecordResult> tjList = resultList.Where(t => t.TjResultLevel > 0).ToList();
                                ReportDataSourceList.Add(new ReportDataSource("tjseef", tjList));
                                ReportShow("TjIntolerance14", ReportDataSourceList, ReportParameterList, null);
                            }
                        }
                        break;
                    }
                case 226: //眼科
                    {
                        List<ReportDataSource> ReportDataSourceList = new List<ReportDataSource>();
                        ReportDataSourceList.Add(new ReportDataSource("SpecialTestReport", resultList));
                        ReportShow("SpecialTestReport", ReportDataSourceList, ReportParameterList, null);
                        break;
                    }
                case 246: //骨科
                    {
                        List<ReportDataSource> ReportDataSourceList = new List<ReportDataSource>();
                        ReportDataSourceList.Add(new ReportDataSource("TjSortingResultReport", resultList));
                        ReportShow("TjSortingResultReport", ReportDataSourceList, ReportParameterList, null);
                        break;
                    }
                default:
                    break;
            }
        }
        /// <summary>
        /// 判断体检结果等级
        /// </summary>
        /// <param name="tjResult"></param>
        /// <returns></returns>
        private int GetTjResultLevel(string tjResult)
        {
            // Maps a numeric result to levels 0 to 6 at the bounds 0.35, 0.7, 3.5, 17.5, 50 and
            // 100, so "2.1" gives 2 and "100" gives 5. Text that is not a number gives 0, except
            // ">100", which gives 6.
            double ter = 0;
            int terResult = 0;
            try
            {
                ter = Convert.ToDouble(tjResult);
            }
            catch (Exception)
            {
                if (tjResult == ">100")
                {
                    terResult = 6;
                    return terResult;
                }
                terResult = 0;
                return terResult;
            }
            if (ter < 0.35 || tjResult == "<0.35") terResult = 0;
            else if (ter >= 0.35 && ter < 0.7) terResult = 1;
            else if (ter >= 0.7 && ter < 3.5) terResult = 2;
            else if (ter >= 3.5 && ter < 17.5) terResult = 3;
            else if (ter >= 17.5 && ter < 50) terResult = 4;
            else if (ter >= 50 && ter <= 100) terResult = 5;
            else if (ter > 100 || tjResult == ">100") terResult = 6;
            return terResult;
        }

        /// <summary>
        /// 判断体检结果等级
        /// </summary>
        /// <param name="tjResult"></param>
        /// <returns></returns>
        private int GetTjResultLevel14(string tjResult)
        {
            // Uses bounds at 50, 100 and 200: "60" gives 1, "150" gives 2, ">200" gives 3, and
            // text that does not parse, such as "<50", gives 0.
            double ter = 0;
            int terResult = 0;
            try
            {
                ter = Convert.ToDouble(tjResult);
            }
            catch (Exception)
            {
                if (tjResult == ">200")
                {
                    terResult = 3;
                    return terResult;
                }
                terResult = 0;
                return terResult;
            }
            if (ter < 50 || tjResult == "<50") terResult = 0;
            else if (ter >= 50 && ter < 100) terResult = 1;
            else if (ter >= 100 && ter < 200) terResult = 2;
            else if (ter > 200 || tjResult == ">200") terResult = 3;
            return terResult;
        }
    }
}
