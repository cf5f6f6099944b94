/*
 * Holds the treatment view model's extra bindable state: chart and physical-exam text, vital
 * signs, physical-exam and TCM auxiliary-check objects, and lookup lists of symptoms, departments
 * and department staff. Setting either text property runs a matching search method, and the tab
 * and cashier index setters turn a selected tab into an ItemsGenre code, which raises
 * ItemsGenreChange. InitTreatmentData fills each lookup list only while it is still null and
 * queues a health-check refresh when a patient is open. CopyFileToDirectoryNew copies files and
 * folders on a background task, sending its cancel token and progress through
 * EventAggregatorInstance. Many small static predicates and selectors are delegate-shaped for LINQ
 * filtering, summing and sorting.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media.Animation;
using System.Threading.Tasks;
using System.Threading;
using System.Xml.Linq;
using System.Windows;
using System.Runtime.Serialization.Json;
using System.Diagnostics;

using AlneDor.MvvmFrame;
using AlneDor.Model;
using AlneDor.Model.Custom;
using AlneDor.MvvmFrame.Auxiliary;
using AlneDor.Config;
using AlneDor.Config.Service;
using AlneDor.Toolkit;
using System.Data.SqlClient;
using Telemedicine.Core;
using AxEHREDITORLib;
using System.IO;


namespace AlneDor.ViewModel.OuPatient
{
    /// <summary>
    /// 诊疗界面ViewModel
    /// </summary>
    public partial class FrmTreatmentViewModelNew : ViewModelBase
    {

        #region 附加数据属性

        /// <summary>
        /// 病历描述
        /// </summary>
        public string ClinicPathographyText
        {
            get { return _clinicPathographyText; }
            set
            {
                // The search call is made after the field is stored, so it sees the new text. It
                // does not depend on SetProperty's result, so it runs on every assignment.
                base.SetProperty(ref _clinicPathographyText, value);
                SelectClinicPathographyText();
            }
        }

        /// <summary>
        /// 体格检查描述
        /// </summary>
        public string ClinicPhysicalExamText
        {
            get { return _clinicPhysicalExamText; }
            set
            {
                // As with ClinicPathographyText, the search runs after the store, on every
                // assignment.
                base.SetProperty(ref _clinicPhysicalExamText, value);
                SelectClinicPhysicalExamText();
            }
        }

        /// <summary>
        /// 生命体征
        /// </summary>
        public OuVitalSigns VitalSignsRecord
        {
            get { return _vitalSignsRecord; }
            set { base.SetProperty(ref _vitalSignsRecord, value); }
        }

        /// <summary>
        /// 生命体征集合
        /// </summary>
        public List<OuVitalSigns> VitalSignsRecords
        {
            get { return _vitalSignsRecords; }
            set { base.SetProperty(ref _vitalSignsRecords, value); }
        }

        /// <summary>
        /// 是否在加载中
        /// </summary>
        public bool IsVSRecordsLoading
        {
            get { return _isVSRecordsLoading; }
            set { base.SetProperty(ref _isVSRecordsLoading, value); }
        }

        /// <summary>
        /// 检查项目类型
        /// </summary>
        public int ItemsGenre
        {
            get { return _itemsGenre; }
            set
            {
                // ItemsGenreChange is raised on every assignment, including one that does not
                // change the value. The null check means nothing happens when there are no
                // subscribers.
                base.SetProperty(ref _itemsGenre, value);
                if (ItemsGenreChange != null)
                    ItemsGenreChange();
            }
        }

        /// <summary>
        /// 医技处理界面处理项目tab打开标志
        /// <para>0检查1治疗2手术</para>
        /// </summary>
        public int TreatmentTabIndex
        {
            get { return _treatmentTabIndex; }
            set
            {
                base.SetProperty(ref _treatmentTabIndex, value);
                // ItemsGenre is simply the tab index plus one; for example tab 2 gives ItemsGenre
                // 3. This differs from the mapping NewTreatmentTabIndex uses.
                ItemsGenre = value + 1;
            }
        }

        /// <summary>
        /// 第二版诊疗界面医技处理界面处理项目tab打开标志
        /// <para>0检查1治疗2手术</para>
        /// </summary>
        public int NewTreatmentTabIndex
        {
            get { return _newTreatmentTabIndex; }
            set
            {
                base.SetProperty(ref _newTreatmentTabIndex, value);
                // The same ItemsGenre codes as CashierIndex are used (5 western medicine, 4
                // Chinese medicine, 3 examination, 1 lab test, 7 patent medicine, 8 herbs). Tabs 0
                // and 1 also add a blank recipe when their list is null or empty, so switching to
                // an empty tab always shows one editable recipe. Indexes above 5 or below 0 leave
                // ItemsGenre as it was.
                if (value == 0)
                {
                    ItemsGenre = 5;
                    if (WesternHerbList == null || WesternHerbList.Count == 0)
                        AddWMedicineExecute();
                }
                else if (value == 1)
                {
                    ItemsGenre = 4;
                    if (ChineseHerbList == null || ChineseHerbList.Count == 0)
                        AddChineseHerbRecipe();
                }
                else if (value == 2)
                    ItemsGenre = 3;
                else if (value == 3)
                    ItemsGenre = 1;
                else if (value == 4)
                    ItemsGenre = 7;
                else if (value == 5)
                    ItemsGenre = 8;

                // The search name is cleared on every tab change, even for an index that maps to
                // no ItemsGenre.
                ChargeItemName = string.Empty;
            }
        }

        /// <summary>
        /// 划价时输入的项目名称，因为如果划价完之后listview更新会清除检索条件，所以将该变量暂时初始化为空。
        /// </summary>
        public string ChargeItemName
        {
            get { return _chargeItemName; }
            set { base.SetProperty(ref _chargeItemName, value); }
        }

        /// <summary>
        /// (收费结算)现金、支票，宽带tab选中的索引
        /// </summary>
        public int CashierIndex
        {
            get { return _cashierIndex; }
            set
            {
                base.SetProperty(ref _cashierIndex, value);
                // Index 0, and any index above 6, leaves ItemsGenre untouched. Indexes 1 to 6 give
                // 3, 1, 5, 4, 7 and 8 in that order; for example index 3 gives 5.
                if (value == 1)
                {
                    //检查
                    ItemsGenre = 3;
                }
                else if (value == 2)
                {
                    //检验
                    ItemsGenre = 1;
                }
                else if (value == 3)
                {
                    //西药
                    ItemsGenre = 5;
                }
                else if (value == 4)
                {
                    //中药
                    ItemsGenre = 4;
                }
                else if (value == 5)
                {
                    //成药
                    ItemsGenre = 7;
                }
                else if (value == 6)
                {
                    //草药
                    ItemsGenre = 8;
                }
            }
        }

        /// <summary>
        /// 删除的会员卡积分数据
        /// </summary>
        public List<VipIntegral> DeleteVipIntegralList
        {
            get { return _deleteVipIntegralList; }
            set { base.SetProperty(ref _deleteVipIntegralList, value); }
        }

        /// <summary>
        /// 病历列表--诊历
        /// </summary>
        public ObservableCollection<Model.MedicalHistory> LstMedicalHistory
        {
            get { return _lstMedicalHistory; }
            set { base.SetProperty(ref _lstMedicalHistory, value); }
        }

        /// <summary>
        /// 当前打开的病历表单
        /// </summary>
        public AdEmrVisits CurrentAdEmrvisits
        {
            get { return _currentAdEmrvisits; }
            set { base.SetProperty(ref _currentAdEmrvisits, value); }
        }

        /// <summary>
        /// 记忆功能列表
        /// </summary>
        public ObservableCollection<KeyValuePair<int, string>> AddMemoList
        {
            get { return _addMemoList; }
            set { base.SetProperty(ref _addMemoList, value); }
        }

        /// <summary>
        /// 读取血压计返回信息
        /// </summary>
        public BPInfo MyInfo
        {
            get { return _myinfo; }
            set { base.SetProperty(ref _myinfo, value); }
        }

        /// <summary>
        /// 体检项目记录基础数据集合
        /// </summary>
        public List<TjItemRecord> LstTjItemRecordAll
        {
            get { return _lstTjItemRecordAll; }
            set { base.SetProperty(ref _lstTjItemRecordAll, value); }
        }

        /// <summary>
        /// 当前项目明细
        /// </summary>
        public TjItemRecord TjItemRecord
        {
            get { return _tjItemRecord; }
            set { base.SetProperty(ref _tjItemRecord, value); }
        }

        public ObservableCollection<ToothImageSource> LstToothImageSourceX
        {
            get { return _lstToothImageSourceX; }
            set { base.SetProperty(ref _lstToothImageSourceX, value); }
        }

        /// <summary>
        /// 图片所有
        /// </summary>
        public List<ToothImage> LstToothImageAll
        {
            get { return _lstToothImageAll; }
            // Assigns the field directly without SetProperty, so replacing the list raises no
            // change notification to bound views.
            set { _lstToothImageAll = value; }
        }

        /// <summary>
        /// 检索到的症状集合
        /// </summary>
        public ObservableCollection<BsSymptom> LstSymptomQry
        {
            get { return _lstSymptomQry; }
            set { base.SetProperty(ref _lstSymptomQry, value); }
        }

        /// <summary>
        /// 检索到的科室集合
        /// </summary>
        public List<BsLocation> LocationList
        {
            get { return _locationList; }
            set { base.SetProperty(ref _locationList, value); }
        }
        #endregion

        #region 体检辅助

        /// <summary>
        /// 中医辅助体格检查
        /// </summary>
        public OuHealthCheckBase HealthCheckBase
        {
            get { return _healthCheckBase; }
            set { base.SetProperty(ref _healthCheckBase, value); }
        }

        /// <summary>
        /// 中医辅助检查
        /// </summary>
        public OuAuxiliaryCheck AuxiliaryCheck
        {
            get { return _auxiliaryCheck; }
            set { base.SetProperty(ref _auxiliaryCheck, value); }
        }

        /// <summary>
        /// 中医辅助疾病诊断
        /// </summary>
        public OuHealthCheckHit HealthCheckHit
        {
            get { return _healthCheckHit; }
            set { base.SetProperty(ref _healthCheckHit, value); }
        }

        /// <summary>
        /// 中医辅助住院情况
        /// </summary>
        public ObservableCollection<OuHospitalization> HospitalizationCourtyard
        {
            get { return _hospitalizationCourtyard; }
            set { base.SetProperty(ref _hospitalizationCourtyard, value); }
        }

        /// <summary>
        /// 中医辅助住院情况
        /// </summary>
        public ObservableCollection<OuHospitalization> HospitalizationBed
        {
            get { return _hospitalizationBed; }
            set { base.SetProperty(ref _hospitalizationBed, value); }
        }

        /// <summary>
        /// 中医辅助药物过敏史
        /// </summary>
        public OuHealthCheckUse HealthCheckUse
        {
            get { return _healthCheckUse; }
            // Stored without SetProperty, so a binding is not told when the object is replaced.
            set { _healthCheckUse = value; }
        }

        /// <summary>
        /// 中医辅助查询药物过敏史信息
        /// </summary>
        public ObservableCollection<OuUseDrug> UseDrugQry
        {
            get { return _useDrugQry; }
            set { base.SetProperty(ref _useDrugQry, value); }
        }

        /// <summary>
        /// 中医辅助查询药品药物信息
        /// </summary>
        public ObservableCollection<OuAntiHistory> AntiHistories
        {
            get { return _antiHistories; }
            set { base.SetProperty(ref _antiHistories, value); }
        }

        #endregion

        #region 体检打开窗体

        /// <summary>
        /// 体检录入操作员
        /// </summary>
        public int InputHealthOperId
        {
            get { return _inputHealthOperId; }
            set { base.SetProperty(ref _inputHealthOperId, value); }
        }

        /// <summary>
        /// 体检录入日期
        /// </summary>
        public DateTime InputHealthDate
        {
            get { return _inputHealthDate; }
            set { base.SetProperty(ref _inputHealthDate, value); }
        }

        #endregion

        #region 体检打开窗体操作员

        public List<BsUser> LocationUsers
        {
            get { return _locationUsers; }
            set { base.SetProperty(ref _locationUsers, value); }
        }

        #endregion

        #region 第二版诊疗界面属性

        public bool IsLoading
        {
            get { return _isLoading; }
            set { base.SetProperty(ref _isLoading, value); }
        }

        public string SearchString
        {
            get { return _searchString; }
            // Assigned directly with no change notification, so the view does not see a new value
            // set from code.
            set { _searchString = value; }
        }

        #endregion

        /// <summary>
        /// 七情症状
        /// </summary>
        public List<AlneDor.Model.BsDiagnose> UsSymptom
        {
            get { return _usSymptom; }
            set { base.SetProperty(ref _usSymptom, value); }
        }

        /// <summary>
        /// 数据窗口Loaded事件
        /// </summary>
        private void OnUserControlLoaded(object parameter)
        {
            // Forwards the loaded-event parameter unchanged to UserControlLoadedExecute.
            UserControlLoadedExecute(parameter);
        }
        #region 科别转移
        /// <summary>
        /// Key selectors that return OrderBy, for sorting frequency, usage and unit lists through
        /// LINQ's OrderBy.
        /// </summary>
        private static int FrequencyOrderBy(AlneDor.Model.BsFrequency t)
        {
            return t.OrderBy;
        }
        private static int UsageOrderBy(AlneDor.Model.BsUsage t)
        {
            return t.OrderBy;
        }
        private static int UnitOrderBy(AlneDor.Model.BsUnit t)
        {
            return t.OrderBy;
        }
        #endregion
        #region 行符号更改事件
        private static int InvMzItemOrderBy(AlneDor.Model.BsInvMzItem t)
        {
            return t.OrderBy;
        }

        #endregion

        /// <summary>
        /// Keeps only suggestions whose IsActive flag is set.
        /// </summary>
        private static bool IsSuggestionActive(AlneDor.Model.TjSuggestion t)
        {
            return t.IsActive;
        }

        /// <summary>
        /// Identity selector that returns the element itself, for projections that must keep each
        /// XElement as is.
        /// </summary>
        private static XElement SelectXElement(XElement e)
        {
            return e;
        }

        #region 处方基础信息
        /// <summary>
        /// Stamps a recipe with the logged-in user's location and hospital and with the open
        /// patient's registration ID and patient ID, and marks it modified. The doctor is filled
        /// only when it is 0; for example DoctorId 0 becomes UserProfiles.DoctorID, while 12 stays
        /// 12. CurrentPatient must be non-null, or the MzRegId line throws.
        /// </summary>
        private void FillRecipeBaseInfo(AlneDor.Model.OuRecipe t)
        {
            t.IsModify = true;
            t.LocationId = AlneDor.Config.UserProfiles.LocationID;
            if (t.DoctorId == 0)
                t.DoctorId = AlneDor.Config.UserProfiles.DoctorID;
            t.HospitalID = AlneDor.Config.UserProfiles.HospitalID;
            t.MzRegId = CurrentPatient.ID;
            t.PatId = CurrentPatient.PatId;
        }

        /// <summary>
        /// Filters out attached detail rows, keeping only those whose IsAttach is false.
        /// </summary>
        private static bool IsNotAttachRecipeDtl(AlneDor.Model.OuRecipeDtl t)
        {
            return !t.IsAttach;
        }
        #endregion

        /// <summary>
        /// Matches only the operation-function row whose FunctionId is 1.
        /// </summary>
        private static bool IsFirstFunction(AlneDor.Model.Custom.uspWindowOperFunctionQry t)
        {
            return t.FunctionId == 1;
        }

        /// <summary>
        /// Reads UserProfiles.LocationID on each call, so the filter uses whatever location is
        /// current when it is evaluated.
        /// </summary>
        private static bool IsActiveLocalTjItem(AlneDor.Model.BsTjItem t)
        {
            return t.IsActive && t.LocationId == AlneDor.Config.UserProfiles.LocationID;
        }

        #region 发票项目汇总
        /// <summary>
        /// Zeroes all seven amount fields of a group row and leaves its other fields, such as
        /// InvItemId, as they are.
        /// </summary>
        private static void ClearInvItemGroupAmounts(AlneDor.Model.Custom.uspOuInvoiceInvItemGoupSumQry t)
        {
            t.Amount = 0d;
            t.AmountFact = 0d;
            t.AmountSelf = 0d;
            t.AmountJZ = 0d;
            t.AmountTally = 0d;
            t.AmountZF = 0d;
            t.AmountPay = 0d;
        }

        /// <summary>
        /// True only for the invoice item group whose InvItemId is 14.
        /// </summary>
        private static bool IsInvItemId14(AlneDor.Model.Custom.uspOuInvoiceInvItemGoupSumQry t)
        {
            return t.InvItemId == 14;
        }
        #endregion

        #region 病人过滤条件
        /// <summary>
        /// Keeps patients registered to the user's current location.
        /// </summary>
        private static bool IsCurrentLocationPatient(AlneDor.Model.Custom.uspHisOuPatientQry t)
        {
            return t.RegDept == AlneDor.Config.UserProfiles.LocationID;
        }

        private static bool IsNotHideIllnessPatient(AlneDor.Model.Custom.uspHisOuPatientQry t)
        {
            return !t.IsHideIllness;
        }

        /// <summary>
        /// Combines the two tests above: the patient is in the current location and is not marked
        /// IsHideIllness.
        /// </summary>
        private static bool IsVisibleCurrentLocationPatient(AlneDor.Model.Custom.uspHisOuPatientQry t)
        {
            return t.RegDept == AlneDor.Config.UserProfiles.LocationID && !t.IsHideIllness;
        }
        #endregion

        /// <summary>
        /// Keeps examination item records that are not yet charged.
        /// </summary>
        private static bool IsNotChargedTjItem(AlneDor.Model.TjItemRecord t)
        {
            return !t.IsCharge;
        }

        #region 处方明细过滤条件
        /// <summary>
        /// Only IsShow equal to 1 passes; 0 or any other value is filtered out.
        /// </summary>
        private static bool IsShownRecipeDtl(AlneDor.Model.Custom.UspOuRecipeDtl t)
        {
            return t.IsShow == 1;
        }

        private static bool IsChargedRecipeDtl(AlneDor.Model.Custom.UspOuRecipeDtl t)
        {
            return t.IsCharge;
        }

        private static bool IsNotChargedRecipeDtl(AlneDor.Model.Custom.UspOuRecipeDtl t)
        {
            return !t.IsCharge;
        }

        /// <summary>
        /// RecipeDtlTotality1 to RecipeDtlTotality3 are identical selectors that return Totality
        /// for summing.
        /// </summary>
        private static double RecipeDtlTotality1(AlneDor.Model.Custom.UspOuRecipeDtl t)
        {
            return t.Totality;
        }

        private static double RecipeDtlTotality2(AlneDor.Model.Custom.UspOuRecipeDtl t)
        {
            return t.Totality;
        }

        private static double RecipeDtlTotality3(AlneDor.Model.Custom.UspOuRecipeDtl t)
        {
            return t.Totality;
        }
        #endregion

        #region 库存数量
        /// <summary>
        /// StoreStockNum1 to StoreStockNum3 are identical selectors that return StockNum for
        /// summing stock.
        /// </summary>
        private static double StoreStockNum1(AlneDor.Model.HuStores t)
        {
            return t.StockNum;
        }

        private static double StoreStockNum2(AlneDor.Model.HuStores t)
        {
            return t.StockNum;
        }

        private static double StoreStockNum3(AlneDor.Model.HuStores t)
        {
            return t.StockNum;
        }
        #endregion

        private static bool CheckRecipeRepType(AlneDor.Model.OuRecipe t)
        {
            // Returns false for a recipe whose LsRepType is 4 or 5, and true for every other one.
            return !(t.LsRepType == (int)EnumLsRepType.ChineseHerb) && !(t.LsRepType == (int)EnumLsRepType.WesternHerb);
        }

        /// <summary>
        /// Clears the IsOper flag on a detail row; SetRecipeDtlOper and SetRecipeDtlOper2 set it
        /// back to true.
        /// </summary>
        private static void ClearRecipeDtlOper(AlneDor.Model.OuRecipeDtl t)
        {
            t.IsOper = false;
        }

        /// <summary>
        /// Does the same stamping as FillRecipeBaseInfo. FillRecipeBaseInfo2 to FillRecipeBaseInfo5
        /// are separate copies, so a change to one does not reach the others.
        /// </summary>
        private void FillRecipeBaseInfo2(AlneDor.Model.OuRecipe t)
        {
            t.IsModify = true;
            t.LocationId = AlneDor.Config.UserProfiles.LocationID;
            if (t.DoctorId == 0)
                t.DoctorId = AlneDor.Config.UserProfiles.DoctorID;
            t.HospitalID = AlneDor.Config.UserProfiles.HospitalID;
            t.MzRegId = CurrentPatient.ID;
            t.PatId = CurrentPatient.PatId;
        }

        /// <summary>
        /// Same test as IsNotAttachRecipeDtl: keeps detail rows that are not attached.
        /// </summary>
        private static bool IsNotAttachRecipeDtl2(AlneDor.Model.OuRecipeDtl t)
        {
            return !t.IsAttach;
        }

        private static void SetRecipeDtlOper(AlneDor.Model.OuRecipeDtl t)
        {
            t.IsOper = true;
        }

        /// <summary>
        /// A copy of FillRecipeBaseInfo's stamping; CurrentPatient must be non-null here too.
        /// </summary>
        private void FillRecipeBaseInfo3(AlneDor.Model.OuRecipe t)
        {
            t.IsModify = true;
            t.LocationId = AlneDor.Config.UserProfiles.LocationID;
            if (t.DoctorId == 0)
                t.DoctorId = AlneDor.Config.UserProfiles.DoctorID;
            t.HospitalID = AlneDor.Config.UserProfiles.HospitalID;
            t.MzRegId = CurrentPatient.ID;
            t.PatId = CurrentPatient.PatId;
        }

        private static bool IsNotAttachRecipeDtl3(AlneDor.Model.OuRecipeDtl t)
        {
            return !t.IsAttach;
        }

        private static void SetRecipeDtlOper2(AlneDor.Model.OuRecipeDtl t)
        {
            t.IsOper = true;
        }

        /// <summary>
        /// A copy of FillRecipeBaseInfo's stamping; the doctor is kept when it is non-zero.
        /// </summary>
        private void FillRecipeBaseInfo4(AlneDor.Model.OuRecipe t)
        {
            t.IsModify = true;
            t.LocationId = AlneDor.Config.UserProfiles.LocationID;
            if (t.DoctorId == 0)
                t.DoctorId = AlneDor.Config.UserProfiles.DoctorID;
            t.HospitalID = AlneDor.Config.UserProfiles.HospitalID;
            t.MzRegId = CurrentPatient.ID;
            t.PatId = CurrentPatient.PatId;
        }

        /// <summary>
        /// Same test as IsNotChargedTjItem.
        /// </summary>
        private static bool IsNotChargedTjItem2(AlneDor.Model.TjItemRecord t)
        {
            return !t.IsCharge;
        }

        /// <summary>
        /// Same charge tests as IsChargedRecipeDtl and IsNotChargedRecipeDtl, as separate methods.
        /// </summary>
        private static bool IsChargedRecipeDtl2(AlneDor.Model.Custom.UspOuRecipeDtl t)
        {
            return t.IsCharge;
        }

        private static bool IsNotChargedRecipeDtl2(AlneDor.Model.Custom.UspOuRecipeDtl t)
        {
            return !t.IsCharge;
        }

        #region 处方明细金额
        /// <summary>
        /// RecipeDtlAmount1 through RecipeDtlAmount18 each return Amount unchanged, so which one a
        /// Sum call uses does not affect the total.
        /// </summary>
        private static double RecipeDtlAmount1(AlneDor.Model.Custom.UspOuRecipeDtl t)
        {
            return t.Amount;
        }

        private static double RecipeDtlAmount2(AlneDor.Model.Custom.UspOuRecipeDtl t)
        {
            return t.Amount;
        }

        private static double RecipeDtlAmount3(AlneDor.Model.Custom.UspOuRecipeDtl t)
        {
            return t.Amount;
        }

        private static double RecipeDtlAmount4(AlneDor.Model.Custom.UspOuRecipeDtl t)
        {
            return t.Amount;
        }

        private static double RecipeDtlAmount5(AlneDor.Model.Custom.UspOuRecipeDtl t)
        {
            return t.Amount;
        }

        private static double RecipeDtlAmount6(AlneDor.Model.Custom.UspOuRecipeDtl t)
        {
            return t.Amount;
        }

        private static double RecipeDtlAmount7(AlneDor.Model.Custom.UspOuRecipeDtl t)
        {
            return t.Amount;
        }

        private static double RecipeDtlAmount8(AlneDor.Model.Custom.UspOuRecipeDtl t)
        {
            return t.Amount;
        }

        private static double RecipeDtlAmount9(AlneDor.Model.Custom.UspOuRecipeDtl t)
        {
            return t.Amount;
        }

        private static double RecipeDtlAmount10(AlneDor.Model.Custom.UspOuRecipeDtl t)
        {
            return t.Amount;
        }

        private static double RecipeDtlAmount11(AlneDor.Model.Custom.UspOuRecipeDtl t)
        {
            return t.Amount;
        }

        private static double RecipeDtlAmount12(AlneDor.Model.Custom.UspOuRecipeDtl t)
        {
            return t.Amount;
        }

        private static double RecipeDtlAmount13(AlneDor.Model.Custom.UspOuRecipeDtl t)
        {
            return t.Amount;
        }

        private static double RecipeDtlAmount14(AlneDor.Model.Custom.UspOuRecipeDtl t)
        {
            return t.Amount;
        }

        private static double RecipeDtlAmount15(AlneDor.Model.Custom.UspOuRecipeDtl t)
        {
            return t.Amount;
        }

        private static double RecipeDtlAmount16(AlneDor.Model.Custom.UspOuRecipeDtl t)
        {
            return t.Amount;
        }

        private static double RecipeDtlAmount17(AlneDor.Model.Custom.UspOuRecipeDtl t)
        {
            return t.Amount;
        }

        private static double RecipeDtlAmount18(AlneDor.Model.Custom.UspOuRecipeDtl t)
        {
            return t.Amount;
        }
        #endregion

        /// <summary>
        /// A further copy of FillRecipeBaseInfo's stamping of location, doctor, hospital and
        /// patient IDs.
        /// </summary>
        private void FillRecipeBaseInfo5(AlneDor.Model.OuRecipe t)
        {
            t.IsModify = true;
            t.LocationId = AlneDor.Config.UserProfiles.LocationID;
            if (t.DoctorId == 0)
                t.DoctorId = AlneDor.Config.UserProfiles.DoctorID;
            t.HospitalID = AlneDor.Config.UserProfiles.HospitalID;
            t.MzRegId = CurrentPatient.ID;
            t.PatId = CurrentPatient.PatId;
        }

        private static bool IsNotAttachRecipeDtl4(AlneDor.Model.OuRecipeDtl t)
        {
            return !t.IsAttach;
        }

        #region 用法项目
        /// <summary>
        /// Splits detail rows by IsUsageItem: this one keeps usage-linked rows, and
        /// IsNotUsageItemDtl keeps the rest.
        /// </summary>
        private static bool IsUsageItemDtl(AlneDor.Model.Custom.UspOuRecipeDtl t)
        {
            return t.IsUsageItem;
        }

        private static bool IsNotUsageItemDtl(AlneDor.Model.Custom.UspOuRecipeDtl t)
        {
            return !t.IsUsageItem;
        }

        /// <summary>
        /// RecipeDtlTotality4 and RecipeDtlTotality5 return Totality, like the earlier Totality
        /// selectors.
        /// </summary>
        private static double RecipeDtlTotality4(AlneDor.Model.Custom.UspOuRecipeDtl t)
        {
            return t.Totality;
        }

        private static bool IsUsageItemDtl2(AlneDor.Model.Custom.UspOuRecipeDtl t)
        {
            return t.IsUsageItem;
        }

        private static double RecipeDtlTotality5(AlneDor.Model.Custom.UspOuRecipeDtl t)
        {
            return t.Totality;
        }
        #endregion

        /// <summary>
        /// Reads _selectedType at each call, so a filter built from it uses whatever type is
        /// selected when it is enumerated. _selectedType must be non-null at that time.
        /// </summary>
        private bool IsSelectedTypeTjItem(AlneDor.Model.BsTjItem t)
        {
            return t.TjLocationID == _selectedType.ID;
        }

        #region 隐藏病人
        /// <summary>
        /// Keeps patients not marked IsHideIllness.
        /// </summary>
        private static bool IsNotHideIllnessPatient2(AlneDor.Model.Custom.uspHisOuPatientQry t)
        {
            return !t.IsHideIllness;
        }

        /// <summary>
        /// Uses a case-sensitive substring match against either the card number or the name. For
        /// example "123" matches card "A1234" or a name that contains "123". A null _vIPCardID
        /// makes Contains throw ArgumentNullException, and so does a null CardNo.
        /// </summary>
        private bool IsVipCardMatched(AlneDor.Model.Custom.uspHisOuPatientQry t)
        {
            return t.CardNo.Contains(_vIPCardID) || t.PatientName.Contains(_vIPCardID);
        }

        /// <summary>
        /// The same match as IsVipCardMatched, but hidden-illness patients are also excluded.
        /// </summary>
        private bool IsVisibleVipCardMatched(AlneDor.Model.Custom.uspHisOuPatientQry t)
        {
            return (t.CardNo.Contains(_vIPCardID) || t.PatientName.Contains(_vIPCardID)) && !t.IsHideIllness;
        }
        #endregion

        #region 发票金额
        /// <summary>
        /// Selectors that return the invoice account amount and the detail amount, for summing
        /// invoice totals.
        /// </summary>
        private static double InvoiceAccountAmount(AlneDor.Model.OuInvoice t)
        {
            return t.AccountAmount;
        }

        private static double InvoiceDtlAmount1(AlneDor.Model.Custom.uspOuInvoiceDtlQry t)
        {
            return t.Amount;
        }

        private static double InvoiceDtlAmount2(AlneDor.Model.Custom.uspOuInvoiceDtlQry t)
        {
            return t.Amount;
        }
        #endregion

        /// <summary>
        /// Continuation for a loading task. It clears IsLoading whatever the task's outcome,
        /// whether it completed, faulted or was cancelled.
        /// </summary>
        private void OnLoadingTaskCompleted(Task newTask)
        {
            IsLoading = false;
        }

        /// <summary>
        /// 初始化界面数据
        /// </summary>
        private void InitTreatmentData()
        {
            // IsLoading is raised here and is not lowered anywhere in this method.
            IsLoading = true;
            // Each lookup list is queried only while its property is null, so later calls reuse
            // the data already loaded.
            if (LstSymptomQry == null)
            {
                // The symptom list is loaded and handed to LstSymptomQry on the UI thread.
                List<BsSymptom> symptom = DBClientService.GetList<BsSymptom>("IsActive");
                // The query runs on the calling thread and only the assignment goes to the UI
                // dispatcher. If the assignment is queued rather than run at once, LstSymptomQry
                // can still be null when this method returns.
                DispatcherHelper.CheckBeginInvokeOnUI(() =>
                {
                    LstSymptomQry = new ObservableCollection<BsSymptom>(symptom);
                });
            }
            //列出所有的科室
            if (LocationList == null)
                LocationList = DBClientService.GetList<BsLocation>("IsActive");

            // Filtered by the location current at first load. Since the list is loaded once, a
            // later change of UserProfiles.LocationID does not refresh it.
            if (LocationUsers == null)
                LocationUsers = DBClientService.GetList<BsUser>("LocationId=@0 and IsActive", AlneDor.Config.UserProfiles.LocationID);

            // Health-check data is fetched only when a patient is open, and it is done through the
            // UI dispatcher.
            if (CurrentPatient != null)
            {
                Action action = () =>
                {
                    GetHealthCheckData();
                };
                DispatcherHelper.CheckBeginInvokeOnUI(action);
            }
            // The print button is hidden on every initialisation.
            PritnBtnShow = false;
        }

        /// <summary>
        /// 刷新体检项目及相关表单界面
        /// </summary>
        private void RefreshHealthCheck()
        {
            // Unlike InitTreatmentData, this calls GetHealthCheckData directly on the calling
            // thread and without a patient check.
            GetHealthCheckData();
        }
        #region 检查明细结果过滤条件 
        /// <summary>
        /// Keeps detail results that are not group header rows.
        /// </summary>
        private static bool IsNotGroupResult
            (AlneDor.Model.Custom.uspTjItemRecordResult t)
        {
            return !t.IsGroup;
        }
        private static bool IsApprovedResult
            (AlneDor.Model.Custom.uspTjItemRecordResult t)
        {
            return t.IsApproval;
        }
        /// <summary>
        /// Any TjResultLevel above 0 counts as abnormal; 0 and negative levels count as normal.
        /// </summary>
        private static bool IsAbnormalResult
            (AlneDor.Model.Custom.uspTjItemRecordResult t)
        {
            return t.TjResultLevel > 0;
        }
        #endregion

        #region 病历描述中添加描述检索过滤条件 
        /// <summary>
        /// Splits patients by the IsVerify flag: this one keeps verified patients, and the next
        /// keeps unverified ones.
        /// </summary>
        private static bool IsVerifiedPatient
            (AlneDor.Model.Custom.uspHisOuPatientQry t)
        {
            return t.IsVerify;
        }
        private static bool IsNotVerifiedPatient
            (AlneDor.Model.Custom.uspHisOuPatientQry t)
        {
            return !t.IsVerify;
        }
        #endregion

        #region 文件拷贝

        //批量文件拷贝同一目录
        public void CopyFileToDirectoryNew(string destDirectory, string[] pathArray)
        {
            // Starts a background copy of each given file or folder into destDirectory and returns
            // without waiting for it. The cancel source is published so a progress window can
            // cancel the copy, and the task is also created with its token.
            CancellationTokenSource cancelTokenSource = new CancellationTokenSource();
            // totalBytes and count are captured by the closures below. The task writes them while
            // counting, and the UI-dispatched progress callback later lowers totalBytes.
            long totalBytes = 0;    // 总容量
            int count = 0;  // 总个数

            #region 数据记录变量
            // copyBytes is the running total copied, and recordBytes is the total at the last
            // published update; their difference gives the speed.
            long copyBytes = 0;     //已经拷贝的字节数量
            long recordBytes = 0;   //记录的字节数量
            double speed = 0;       //传输速度

            // The stopwatch is started just before the copy task starts and is restarted each
            // time progress is published.
            Stopwatch watch = new Stopwatch();  //计时器
            #endregion

            #region 数据记录
            // With interval at 100 and never changed, a progress update is published at most about
            // every 100 ms. Callbacks inside that window only accumulate bytes.
            int interval = 100; //默认刷新间隔100ms
            Action<long, string, long> action = (bytes, fileName, subtractBytes) =>
            {
                AlneDor.MvvmFrame.Auxiliary.DispatcherHelper.CheckBeginInvokeOnUI(() =>
                {
                    copyBytes += bytes;
                    totalBytes -= subtractBytes;
                    #region 数据记录
                    if (interval > 0)
                    {
                        if (Convert.ToInt32(watch.ElapsedMilliseconds) >= interval)   // 按间隔刷新界面
                        {
                            // Speed is in bytes per second, computed with long division. For
                            // example, 500000 new bytes in 250 ms gives 1000*500000/250 = 2000000.
                            long temp = watch.ElapsedMilliseconds;
                            // 为了防止0做除数
                            speed = temp == 0 ? 0 : (1000L * (copyBytes - recordBytes)) / temp;
                            // Resetting recordBytes and the stopwatch makes the next speed count
                            // only bytes copied after this update.
                            recordBytes = copyBytes;
                            watch.Restart();

                            // totalBytes has already been reduced by every subtractBytes, including
                            // those passed with throttled chunks. totalBytes and count are filled
                            // by the task before copying starts. The array order (remaining
                            // total, copied bytes, speed, current name, count) must match what the
                            // subscriber of this channel expects.
                            EventAggregatorInstance.Publish(new object[] { totalBytes, copyBytes, speed, fileName, count },
                                "CopyProcessDisplayWindow-CopyDynamic");
                        }
                    }
                    #endregion
                });
            };
            #endregion

            #region 拷贝前动作
            // Once the user answers Yes, isCover stays true and every later existing file is
            // overwritten without asking. A No returns false, and the question comes back for the
            // next existing file. For a destination that does not exist the result is the current
            // isCover, which stays false until a Yes.
            bool isCover = false;
            Func<string, bool> canCoverAction = filePath =>
            {
                if (isCover == false)
                    if (File.Exists(filePath))
                        if (AlneDor.Toolkit.MessageBox.Show("发现已存在的文件，是否覆盖所有已经存在的文件？", "系统友情提示", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                        {
                            isCover = true;
                        }
                return isCover;
            };
            // Lets the copy helpers poll whether the published token has been cancelled.
            Func<bool> canCancelAction = () =>
            {
                if (cancelTokenSource.Token.IsCancellationRequested)
                    return true;
                else
                    return false;
            };
            #endregion

            #region 开始拷贝文件和目录
            string name = "";
            // Published before the task starts, so the cancel button holds the token from the
            // outset.
            EventAggregatorInstance.Publish(cancelTokenSource, "CopyProcessDisplayWindow-Button_Cancel");  // 取消操作
            #region 1 任务进度
            // Passing the token means the task does not run if cancellation is requested before it
            // starts. The body first counts and sizes every file, then copies, so totals are known
            // before any progress is reported.
            Task task = new Task(() =>
            {
                // The destination folder is created when missing, before anything is copied into
                // it.
                if (!Directory.Exists(destDirectory))
                    Directory.CreateDirectory(destDirectory);

                foreach (var item in pathArray)
                {
                    if (File.Exists(item))
                    {
                        totalBytes += new FileInfo(item).Length;
                        count++;
                    }
                    else if (Directory.Exists(item))
                    {
                        // Folders are counted file by file across all subfolders. A path that is
                        // neither a file nor a folder is skipped in both passes.
                        foreach (var file in Directory.GetFiles(item, "*", SearchOption.AllDirectories))
                        {
                            totalBytes += new FileInfo(file).Length;
                            count++;
                        }
                    }
                }

                string path;

                foreach (var item in pathArray)
                {
                    path = item;
                    if (File.Exists(path))
                    {
                        name = new FileInfo(path).Name;
                        // The file keeps its own name in the destination. For example "C:\a\b.txt"
                        // with destDirectory "D:\out" goes to "D:\out\b.txt".
                        CopyFile(path, string.Format("{0}\\{1}", destDirectory, new FileInfo(path).Name),
                            action, canCoverAction, canCancelAction);
                    }
                    else if (Directory.Exists(path))
                    {
                        name = new DirectoryInfo(path).Name;
                        // A folder is copied as a subfolder of the same name. For example
                        // "C:\data\imgs" goes to "D:\out\imgs".
                        CopyDirectory(path, string.Format("{0}\\{1}", destDirectory, new DirectoryInfo(path).Name),
                            action, canCoverAction, canCancelAction);
                    }
                }
            }, cancelTokenSource.Token);
            // The stopwatch starts right before the task, so the first update is published no
            // sooner than about 100 ms into the copy.
            watch.Start();
            // Nothing in this method waits for the task or observes its completion or exceptions.
            task.Start();
            #endregion
            #endregion
        }

        #endregion

        #region 模板子类型
        /// <summary>
        /// 模板子类型
        /// </summary>
        [Serializable]
        public class DiagnosisTempate : ObservableObject
        {
            /// <summary>
            /// A serializable row for a prescription or diagnosis template entry. Index and Name
            /// raise change notification through SetProperty. Id, Code and Opinion are assigned
            /// directly, so bound views are not told when those change. Numbers default to 0 and
            /// strings to empty, never null.
            /// </summary>
            private int _index = 0;
            /// <summary>
            /// 序号
            /// </summary>
            public int Index
            {
                get { return _index; }
                set { this.SetProperty(ref _index, value); }
            }
            private int _id = 0;
            /// <summary>
            /// 方剂或病症ID
            /// </summary>
            public int Id
            {
                get { return _id; }
                set { _id = value; }
            }
            private string _code = "";
            /// <summary>
            /// 方剂或病症Code
            /// </summary>
            public string Code
            {
                get { return _code; }
                set { _code = value; }
            }
            private string _name = "";
            /// <summary>
            /// 方剂或病症名称
            /// </summary>
            public string Name
            {
                get { return _name; }
                set { this.SetProperty(ref _name, value); }
            }
            private string _opinion = "";
            /// <summary>
            /// 方剂剂量或病症医嘱建议
            /// </summary>
            public string Opinion
            {
                get { return _opinion; }
                set { _opinion = value; }
            }
        }
        #endregion
    }
}
