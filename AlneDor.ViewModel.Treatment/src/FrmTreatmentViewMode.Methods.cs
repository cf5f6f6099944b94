/*
 * Implements the treatment view model's patient loading, change tracking, saving and embedded
 * vital-signs browser. RefreshPat loads a registration and snapshots its record into OldPAdemr.
 * GetHealthCheckData fills the consultation and history properties on a background task and then
 * snapshots them into the _old fields. InfoIsChange compares current objects with those snapshots
 * property by property. SaveData checks the edit permission, fills _treatmentPlanInfo through
 * SaveAdEmrAndRecipe when something changed, sends it with SaveTreatmentPlan and refreshes the
 * patient. ShowBPInfoExecute hosts _webBrowser1, and its Navigating and DocumentCompleted handlers
 * re-issue navigations to the VitalSignsUrl server with the VitalSignsToken credential.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using AlneDor.Client.Base;
using AlneDor.Client.CommonActive;
using AlneDor.Config;
using AlneDor.Config.Service;
using AlneDor.Framework.Services;
using AlneDor.Model;
using AlneDor.Model.Custom;
using AlneDor.Model.EnumDefine;
using AlneDor.Model.Parameter;
using AlneDor.Toolkit;
using AlneDor.Utilities;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
namespace AlneDor.ViewModel.Treatment
{
    /// <summary>
    /// 就诊ViewMode
    /// </summary>
    public partial class FrmTreatmentViewMode : TreatmentBase
    {
        /// <summary>
        /// Read once, when the type is initialised, from the local setting "MedicalSiteUrl";
        /// because it is static readonly, a changed setting takes effect only in a new process. It
        /// must be an absolute URI, since IsVitalSignsAddress builds a Uri from it on every call.
        /// </summary>
        private static readonly string VitalSignsUrl = AlneDor.Config.Common.Utils.ReadLocalRegitFile("MedicalSiteUrl");
        /// <summary>
        /// 体征页的凭据“名:值”（App.config 的 VitalSignsToken），冒号前后为 cookie 的名与值
        /// </summary>
        private static readonly string VitalSignsToken = AlneDor.Config.Common.Utils.ReadLocalRegitFile("VitalSignsToken");

        #region 方法
        /// <summary>
        /// 把上成药的实体元素赋值给中药(用于保存修改)
        /// </summary>
        private OuRecipeDtl SetIsChineseOuRecipeDtl(ChineseRecipeDtl t)
        {
            // Builds a new detail row rather than editing t, so the result carries only the fields
            // set here. The name lookup runs only if the item is in ChargeItem; otherwise ItemName
            // stays at its default.
            OuRecipeDtl dtl = new OuRecipeDtl();
            dtl.ItemID = t.ItemID;
            if (ChargeItem.FirstOrDefault(i => i.ID == t.ItemID) != null)
            {
                dtl.ItemName = ChargeItem.FirstOrDefault(i => i.ID == t.ItemID)?.Name;
            }
            // The detail's Dosage becomes the row's Totality and is also the quantity in the
            // amount calculations below.
            dtl.Totality = t.Dosage;
            dtl.Memo = t.Memo;
            dtl.UnitTakeId = t.UnitTakeId;
            dtl.LsRepType = 4;
            // RecipeNum comes from the Chinese herb tab selected by HerbIndex, so HerbIndex must
            // be a valid index into ChineseHerbList when this is called.
            dtl.RecipeNum = ChineseHerbList[HerbIndex].HerbOuRecipe.RecipeNum;
            dtl.PriceDiag = t.PriceDiag;
            // All three amounts are quantity times unit price: Dosage 10 and PriceDiag 0.5 give 5
            // for AmountPay, Amount and AmountDiscount, with DiscDiag fixed at 100 alongside them.
            dtl.AmountPay = t.Dosage * t.PriceDiag;
            dtl.Amount = t.Dosage * t.PriceDiag;
            dtl.AmountDiscount = t.Dosage * t.PriceDiag;
            dtl.DiscDiag = 100;
            // The detail's cook-type key is turned into its display value through CookTypeList.
            dtl.CookType = CookTypeList.FirstOrDefault(n => n.Key == t.CookType).Value;
            // Input time is taken from the server clock, not the local one.
            dtl.InputTime = DBClientService.GetServerTime();

            dtl.UnitDiagId = t.UnitDiagID;
            // The unit name is filled only when the unit ID is found in BsUnitList.
            var unit = BsUnitList.Where(p => p.ID == t.UnitDiagID).FirstOrDefault();
            if (unit != null)
                dtl.UnitDiag = unit.Name;
            return dtl;
        }


        /// <summary>
        /// 向中药列表赋值
        /// </summary>
        private void SetMedicineChineseRecipe(MedicineChineseRecipe medicineChineseRecipe)
        {
            // herbs is the same collection instance as ChineseHerbList, so the eight assignments
            // below edit the selected tab's ChineseHerbChin in place.
            ObservableCollection<ChineseHerb> herbs = ChineseHerbList;
            herbs[HerbIndex].ChineseHerbChin.LsCookSelf = medicineChineseRecipe.LsCookSelf;
            herbs[HerbIndex].ChineseHerbChin.UsageId = medicineChineseRecipe.UsageId;
            herbs[HerbIndex].ChineseHerbChin.DecoctNum = medicineChineseRecipe.DecoctNum;
            herbs[HerbIndex].ChineseHerbChin.CookMinute = medicineChineseRecipe.CookMinute;
            herbs[HerbIndex].ChineseHerbChin.BeforeWater = medicineChineseRecipe.BeforeWater;
            herbs[HerbIndex].ChineseHerbChin.AfterWater = medicineChineseRecipe.AfterWater;
            herbs[HerbIndex].ChineseHerbChin.FrequencyId = medicineChineseRecipe.FrequencyId;
            herbs[HerbIndex].ChineseHerbChin.LsFire = medicineChineseRecipe.LsFire;
            // The list property is set to an empty collection and then back to the original
            // instance, so its setter sees two different values. HerbIndex is captured before and
            // written back after, so the selected tab index ends as it started whatever those
            // assignments do to it.
            int chinSelect = HerbIndex;
            ChineseHerbList = new ObservableCollection<ChineseHerb>();
            ChineseHerbList = herbs;
            HerbIndex = chinSelect;
        }

        /// <summary>
        /// 清空数据
        /// </summary>
        protected virtual void ClearData() { }

        /// <summary>
        /// 刷新当前病人信息
        /// </summary>
        /// <param name="mzRegID"></param>
        protected virtual void RefreshPat(int mzRegID, bool isShowPrompt = true)
        {
            // Zero means no registration is selected. The method then shows an optional
            // five-second reminder, calls ClearData and disables diagnosis.
            if (mzRegID == 0)
            {
                if (isShowPrompt)
                {
                    FrmMessageRemind.Show(string.Format("您尚未选择病人！"), new TimeSpan(0, 0, 5));
                }
                ClearData();
                IsDiagnosisEnabled = false;
            }
            else
            {
                // Diagnosis is enabled before the lookup. A registration that returns no patient
                // therefore leaves it enabled, with the previous patient's data still in place.
                IsDiagnosisEnabled = true;
                // 挂号实体
                CurrentPatient = OuClinicDiagnosis.GetOuPatientQry(mzRegID);
                if (CurrentPatient == null)
                {
                    return;
                }
                // Age fields are computed on the fetched object before the clone, so the clone
                // carries them.
                SetCalBirthday();
                #region 修改病历时
                CurrentPatient = CurrentPatient.DeepClone() as uspHisOuPatientQry;
                CurrentAdEmr = OuClinicDiagnosis.LoadAllDocPatient(CurrentPatient.ID, CurrentPatient.PatId,true);
                // OldPAdemr is the snapshot that SaveData and IsAllInfoChange compare CurrentAdEmr
                // against. It is taken right after loading so that a freshly loaded record counts
                // as unchanged.
                OldPAdemr = CurrentAdEmr.DeepClone() as AdEmr;
                // A sex value that matches neither M nor F leaves both flags as they were for the
                // previous patient.
                if (CurrentPatient.Sex == EnumSex.M.ToString())
                {
                    PatientSexM = true; PatientSexF = false;
                }
                else if (CurrentPatient.Sex == EnumSex.F.ToString()) { PatientSexM = false; PatientSexF = true; }
                #endregion
                // Examination entry state is reset so nothing from the previous patient is shown
                // or saved with this one.
                TjItemRecordAllList = new List<TjItemRecord>();
                TjItemRecordCollection = new ObservableCollection<TjItemRecord>();
                TjItemRecord = new TjItemRecord();
                SelectedBsTjItem = null;
                // 诊断按此次就诊重读，换了病人不留前一位的（其 × 会删前一位的诊断）
                PatientGroupList = DBClientService.GetList<OuPatientGroup>("OuhosinfoId=@0", new object[] { CurrentPatient.ID }).ToObservableCollection();
            }
        }

        /// <summary>
        /// 计算年龄
        /// </summary>
        private void SetCalBirthday()
        {
            // Age is measured from BirthDate to the local clock. A patient under one year old, for
            // example 8 months, has Age 0 and is flagged IsBaby.
            CalBirthday calBirthday = new CalBirthday(CurrentPatient.BirthDate, DateTime.Now);
            CurrentPatient.Age = calBirthday.Age;
            CurrentPatient.AgeMonth = calBirthday.Months;
            CurrentPatient.AgeDay = calBirthday.Days;
            CurrentPatient.AgeString = calBirthday.AgeString;
            if (calBirthday.Age == 0)
                CurrentPatient.IsBaby = true;
            else
            {
                CurrentPatient.IsBaby = false;
            }
        }

        /// <summary>
        /// 获取问诊记录和体格检查
        /// </summary>
        private void GetHealthCheckData()
        {
            // The queries run on a thread-pool task that is not awaited, so the method returns
            // before anything is loaded and the properties are set from that thread. An exception
            // inside the task is not reported to the caller.
            Task.Factory.StartNew(() =>
            {
                // 问诊记录
                OuHealthCheckBase healthBase = DBClientService.Get<OuHealthCheckBase>("PatId=@0 && MzRegId=@1", new object[] { CurrentPatient.PatId, CurrentPatient.ID });
                // With no stored record the form opens empty and editable; an existing record is
                // shown read-only.
                if (healthBase == null)
                {
                    IsEnabledHealth = true;
                    HealthCheckBase = new OuHealthCheckBase();
                }
                else
                {
                    IsEnabledHealth = false;
                    HealthCheckBase = healthBase;
                    // 症状
                    if (!string.IsNullOrWhiteSpace(HealthCheckBase.SymptomIds) && BsSymptomCollection != null)
                    {
                        BsSymptomCollection.ToList().ForEach(t =>
                        {
                            // SymptomIds holds symptom IDs separated by '|', so "3|7" checks the
                            // symptoms with ID 3 and 7. Symptoms not listed keep their current
                            // IsChecked value; they are not cleared.
                            if (HealthCheckBase.SymptomIds.Split('|').Contains(t.ID.ToString()))
                            {
                                t.IsChecked = true;
                            }
                        });
                    }
                }
                // 体检记录
                OuAuxiliaryCheck aux = DBClientService.Get<OuAuxiliaryCheck>("PatId=@0 && MzRegId=@1", new object[] { CurrentPatient.PatId, CurrentPatient.ID });
                if (aux == null)
                {
                    AuxiliaryCheck = new OuAuxiliaryCheck();
                }
                else
                {
                    AuxiliaryCheck = aux;
                }
                // Runs on the same background task, after the base and auxiliary records are set,
                // because its final snapshot clones HealthCheckBase and AuxiliaryCheck as well.
                GetOuHealthCheckHitOperation();
            });
        }

        /// <summary>
        /// 获取外伤手术住院
        /// </summary>
        private void GetOuHealthCheckHitOperation()
        {
            #region 外伤手术
            // Each record falls back to a new empty instance, so HealthCheckHit and HealthCheckUse
            // are non-null below. For a fresh instance the child queries run with its default ID.
            OuHealthCheckHit hit = DBClientService.Get<OuHealthCheckHit>("PatId=@0 && MzRegId=@1", new object[] { CurrentPatient.PatId, CurrentPatient.ID });
            if (hit == null)
            {
                HealthCheckHit = new OuHealthCheckHit();
            }
            else
            {
                HealthCheckHit = hit;
            }
            #endregion
            #region 用药史
            OuHealthCheckUse use = DBClientService.Get<OuHealthCheckUse>("PatId=@0 && MzRegId=@1", new object[] { CurrentPatient.PatId, CurrentPatient.ID });
            if (use == null)
            {
                HealthCheckUse = new OuHealthCheckUse();
            }
            else
            {
                HealthCheckUse = use;
            }
            #endregion
            #region 外伤手术数据
            if (HealthCheckHit != null)
            {
                List<OuHospitalization> list = DBClientService.GetList<OuHospitalization>("HealthCheckHitId=@0", new object[] { HealthCheckHit.ID });
                // One query loads every hospitalization row of the record. HospitalizationType 1
                // and 2 are split into the two collections, and a row with any other type appears
                // in neither.
                HospitalizationCourtyard = new ObservableCollection<OuHospitalization>(list.FindAll(t => t.HospitalizationType == 1));
                HospitalizationBed = new ObservableCollection<OuHospitalization>(list.FindAll(t => t.HospitalizationType == 2));
            }
            #endregion
            #region 用药史数据
            if (HealthCheckUse != null)
            {
                List<OuUseDrug> useDrugList = DBClientService.GetList<OuUseDrug>("HealthCheckUseId=@0", new object[] { HealthCheckUse.ID });
                List<OuAntiHistory> antiHistories = DBClientService.GetList<OuAntiHistory>("HealthCheckUseId=@0", new object[] { HealthCheckUse.ID });
                UseDrugQryCollection = new ObservableCollection<OuUseDrug>(useDrugList);
                AntiHistoriesCollection = new ObservableCollection<OuAntiHistory>(antiHistories);
            }
            #endregion
            // The snapshot is taken last so it matches exactly what was loaded, letting later
            // comparisons treat untouched data as unchanged.
            SetOleHealtCheck();
        }

        /// <summary>
        /// 设置问诊记录旧值
        /// </summary>
        private void SetOleHealtCheck()
        {
            // The _old fields receive clones, and the observable collections are cloned into plain
            // lists. IsSaveHealthCheckEqualSet performs the same eight assignments.
            _oldHealthCheckBase = HealthCheckBase.DeepClone() as OuHealthCheckBase;
            _oldAuxiliaryCheck = AuxiliaryCheck.DeepClone() as OuAuxiliaryCheck;
            _oldHealthCheckHit = HealthCheckHit.DeepClone() as OuHealthCheckHit;
            _oldHealthCheckUse = HealthCheckUse.DeepClone() as OuHealthCheckUse;
            _oldHospitalizationCourtyard = HospitalizationCourtyard.DeepClone<List<OuHospitalization>>();
            _oldHospitalizationBed = HospitalizationBed.DeepClone<List<OuHospitalization>>();
            _oldUseDrugQry = UseDrugQryCollection.DeepClone<List<OuUseDrug>>();
            _oldAntiHistories = AntiHistoriesCollection.DeepClone<List<OuAntiHistory>>();
        }

        /// <summary>
        /// 保存病历和处方/方法基类
        /// </summary>
        private void SaveAdEmrAndRecipe()
        {
            // 1.填充处方数据
            SetOuRecipe();
            // 2.填充病历数据
            SetCurrentAdEmr();
            // 3.保存处方和病历
            _treatmentPlanInfo.ademr = CurrentAdEmr;
            //需要保存的处方集合
            _treatmentPlanInfo.RecipeList.ForEach(t =>
            {
                // Every recipe in the plan is stamped with the current location and with this
                // registration and patient. A recipe that already has a doctor keeps it; one with
                // DoctorId 0 takes the logged-in doctor.
                t.IsModify = true;
                t.LocationId = UserProfiles.LocationID;
                if (t.DoctorId == 0)
                {
                    t.DoctorId = UserProfiles.DoctorID;
                }
                t.MzRegId = CurrentPatient.ID;
                t.PatId = CurrentPatient.PatId;
            });
            // The registration's doctor gets the same default.
            if (CurrentPatient.DoctorId==0)
            {
                CurrentPatient.DoctorId = UserProfiles.DoctorID;
            }
            _treatmentPlanInfo.CurrentPatient = CurrentPatient;
            // Nothing is sent to the server here. The method only fills _treatmentPlanInfo, which
            // SaveData then passes to SaveTreatmentPlan.
            DealExecuteDtl();
            // Examination records, if any, are tied to this patient and registration and stamped
            // with the local save time.
            if (_treatmentPlanInfo.TjRecordList.Count > 0)
            {
                _treatmentPlanInfo.TjRecordList.Fill("PatID", CurrentPatient.PatId);
                _treatmentPlanInfo.TjRecordList.Fill("MzRegId", CurrentPatient.ID);
                _treatmentPlanInfo.TjRecordList.Fill("OperTime", DateTime.Now);
            }
        }

        /// <summary>
        /// 填充病历数据
        /// </summary>
        private void SetCurrentAdEmr()
        {
            CurrentAdEmr.LocationId = UserProfiles.LocationID;
            CurrentAdEmr.MzRegId = CurrentPatient.ID;
            CurrentAdEmr.OperId = UserProfiles.UserID;
            // OperTime is set only on the first save, so later saves keep the original time.
            if (CurrentAdEmr.OperTime == DateTime.MinValue)
            {
                CurrentAdEmr.OperTime = DateTime.Now;
            }
            CurrentAdEmr.PatID = CurrentPatient.PatId;
            // Data flows both ways here: the record's allergy text goes onto the patient, and the
            // patient's personal history goes into the record.
            CurrentPatient.Sensitive = CurrentAdEmr.AllErgy;
            CurrentAdEmr.OtherHistory = CurrentPatient.PersonHistory;
        }

        /// <summary>
        /// 保存体检与健康体检检查数据
        /// </summary>
        private void SaveTjRecord()
        {
            // 1、检查
            List<TjItemRecord> tjItemRecordList = FillTjItemRecordList();
            // 2、牙位图 有牙位图就有牙位图数据
            List<ToothImage> toothImagesList = SetToothImageList(tjItemRecordList);
            // SelectedBsTjItem must be set, since both helpers and this call read its ID. The
            // server message is shown whether or not the save succeeded.
            ReturnValue retVal = OuCharge.SaveLstTjItemRecord(tjItemRecordList, toothImagesList, CurrentPatient.ID, SelectedBsTjItem.ID);
            FrmMessageRemind.Show(retVal.ErrorMsg);
        }

        /// <summary>
        /// 填充体检记录
        /// </summary>
        private List<TjItemRecord> FillTjItemRecordList()
        {
            // ToList copies the list but not the records, so the stamps below also change the
            // records bound through TjItemRecordCollection.
            List<TjItemRecord> recordlist = TjItemRecordCollection.ToList();
            // For examination type 1, the single TjItemRecord editor supplies the result and
            // description, which are written to the first record; this path needs at least one
            // record, because FirstOrDefault on an empty list yields null. Other types take the
            // item name from the selected item.
            if (SelectedType.ID == 1)
            {
                recordlist.FirstOrDefault().TjResult = TjItemRecord.TjResult;
                recordlist.FirstOrDefault().Describe = TjItemRecord.Describe;
            }
            else
            {
                recordlist.Fill("ItemName", SelectedBsTjItem.Name);
            }
            recordlist.Fill("IsModify", true);
            // ID is reset to 0 on every record, and OperId takes the doctor ID rather than the
            // user ID.
            recordlist.Fill("ID", 0);
            recordlist.Fill("MzRegId", CurrentPatient.ID);
            recordlist.Fill("PatID", CurrentPatient.PatId);
            recordlist.Fill("OperId", UserProfiles.DoctorID);
            recordlist.Fill("OperTime", DateTime.Now);
            recordlist.Fill("TjLocationID", SelectedType.ID);
            return recordlist;
        }

        /// <summary>
        /// 设置牙位图
        /// </summary>
        private List<ToothImage> SetToothImageList(List<TjItemRecord> tjItemRecordList)
        {
            // Besides returning the images, this stores the records, images and item ID on
            // _treatmentPlanInfo, so a later SaveData sends them too.
            List<ToothImage> retVal = SetToothImage();
            _treatmentPlanInfo.TjRecordList = tjItemRecordList;
            _treatmentPlanInfo.TjRecordToothImage = retVal;
            _treatmentPlanInfo.TjItemID = SelectedBsTjItem.ID;
            return retVal;
        }

        /// <summary>
        /// 设置牙位图、
        /// </summary>
        private List<ToothImage> SetToothImage()
        {
            List<ToothImage> listToothImage = new List<ToothImage>();
            // Only ToothImageSourceXList feeds the result. Its images are stamped with the
            // registration, the examination type, the item ID as text and the patient.
            List<ToothImage> update = GetToothImageList(ToothImageSourceXList.ToList(), 1);
            update.Fill("MzRegId", CurrentPatient.ID);
            update.Fill("TjLocationId", SelectedType.ID);
            update.Fill("TjCode", SelectedBsTjItem.ID.ToString());
            update.Fill("PatId", CurrentPatient.PatId);
            listToothImage.AddRange(update);
            return listToothImage;
        }

        /// <summary>
        /// 保存病历或者诊断书  viewModel
        /// </summary>
        protected void SaveData(bool isSaveTjAndHealth, bool isRefreshData, string printType = "2",bool isPopoverShowDiag=true)
        {
            // Stops before anything is filled or sent when CheckRecipeIsCanModify refuses the
            // edit.
            bool canModify = CheckRecipeIsCanModify(EnumAudit.未签发, EnumCanAccesTwoModul.病历, EnumCanAccessFirstModul.门急诊,1018);
            if (!canModify)
            {
                return;
            }
            // The unsaved-detail check does its work only for printType "2", which is the default.
            CheckDtlIsSave(printType, NewTreatmentTabIndex.ToString().GetEnumItem<EnumTreatmentTabIndex>());
            // The record and recipes are refilled only when CurrentAdEmr differs from its snapshot
            // (OldPAdemr, or _oldAdEmr when that is null) or a flag marks pending changes;
            // otherwise the plan is sent as last filled.
            if (this.InfoIsChange<AdEmr>(CurrentAdEmr, OldPAdemr ?? _oldAdEmr) || _isUnsaved || !_isSave)
            {
                SaveAdEmrAndRecipe();
            }
            // Patient and record are attached even when nothing was refilled; a null
            // CurrentPatient ends the save here.
            _treatmentPlanInfo.CurrentPatient = CurrentPatient;
            _treatmentPlanInfo.ademr = CurrentAdEmr;
            if (_treatmentPlanInfo.CurrentPatient == null)
            {
                return;
            }
            // SaveTreatmentPlan receives everything _treatmentPlanInfo holds, including
            // examination data stored earlier by SetToothImageList.
            ReturnValue retVal = OuClinicDiagnosis.SaveTreatmentPlan(_treatmentPlanInfo);
            // A non-zero ErrorCode shows a fixed message box plus the server message, and the
            // refresh is skipped.
            if (retVal.ErrorCode != 0)
            {
                AlneDor.Toolkit.MessageBox.Show("解除占用失败！", "系统友情提示");
                FrmMessageRemind.Show(retVal.ErrorMsg);
                return;
            }
            else
            {
                // On success the server message is suppressed only when IsHideShowDiag and
                // isPopoverShowDiag are both true. The patient is reloaded in either case.
                if (!IsHideShowDiag || !isPopoverShowDiag)
                {
                    FrmMessageRemind.Show(retVal.ErrorMsg);
                }
                RefreshCurrentPatient(true);
            }
        }

        /// <summary>
        /// 判断保存成功后的数据
        /// </summary>
        private void IsSaveHealthCheckEqualSet()
        {
            // Makes the current values the new baseline for change detection.
            _oldHealthCheckBase = HealthCheckBase.DeepClone() as OuHealthCheckBase;
            _oldAuxiliaryCheck = AuxiliaryCheck.DeepClone() as OuAuxiliaryCheck;
            _oldHealthCheckHit = HealthCheckHit.DeepClone() as OuHealthCheckHit;
            _oldHealthCheckUse = HealthCheckUse.DeepClone() as OuHealthCheckUse;
            _oldHospitalizationCourtyard = HospitalizationCourtyard.DeepClone<List<OuHospitalization>>();
            _oldHospitalizationBed = HospitalizationBed.DeepClone<List<OuHospitalization>>();
            _oldUseDrugQry = UseDrugQryCollection.DeepClone<List<OuUseDrug>>();
            _oldAntiHistories = AntiHistoriesCollection.DeepClone<List<OuAntiHistory>>();
        }

        /// <summary>
        /// 查看开具的处方、检验检查、诊断中，是否有未保存的项目
        /// </summary>
        /// <param name="paraString">“1”:只是查看打印</param>
        /// <param name="tabIndex">显示的Table页</param>
        private void CheckDtlIsSave(string paraString, EnumTreatmentTabIndex tabIndex)
        {
            #region
            if (paraString != "2")//初始化的时候传的 "2"
            {
                return;
            }
            // Each tab checks only its own detail collection; any other tab value does nothing.
            switch (tabIndex)
            {
                case EnumTreatmentTabIndex.西药处方:
                    WesternHerbList.ToList().ForEach(westHerb =>
                    {
                        //对从表临时存方对象中元素的属性状态进行检查
                        CheckRecipeDtlIsModify(westHerb.WestHerbDtl);
                    });
                    break;
                case EnumTreatmentTabIndex.中药处方:
                    ChineseHerbList.ToList().ForEach(chineseHerb =>
                    {
                        CheckRecipeDtlIsModify(chineseHerb.ChineseHerbDtl);
                    }); break;
                case EnumTreatmentTabIndex.检验检查:
                    CheckRecipeDtlIsModify(CheckDtl);
                    break;
                case EnumTreatmentTabIndex.诊疗项目:
                    CheckRecipeDtlIsModify(TreatmentDtl);
                    break;
                default: break;
            }
            #endregion
        }

        /// <summary>
        /// 更新病历就旧值信息
        /// </summary>
        private void UpdateOldInfo()
        {
            // Resets the record baseline and clears the western-herb and unsaved flags used by
            // IsAllInfoChange.
            OldPAdemr = CurrentAdEmr.DeepClone<AdEmr>();
            WestHerbIsChange = false;
            _isUnsaved = false;
        }

        /// <summary>
        /// 判断信息是否有变化
        /// </summary>
        /// <returns></returns>
        private bool InfoIsChange<T>(T last, T old)
        {
            // Returns false when either side is null, so a missing snapshot never counts as a
            // change. Properties are matched by name across the runtime types of both objects, and
            // the first pair whose values differ under Object.Equals returns true. A
            // reference-typed property without its own Equals counts as changed whenever the two
            // sides hold different instances.
            if (old != null && last != null)
            {
                //获取实体的所有属性
                PropertyInfo[] pInfos = old.GetType().GetProperties();
                PropertyInfo[] pInfos1 = last.GetType().GetProperties();
                foreach (var item1 in pInfos)
                {
                    foreach (var item2 in pInfos1)
                    {
                        if (item1.Name == item2.Name) //验证属性是否相同。
                        {
                            // oldVal is read from last and newVal from old; Object.Equals gives
                            // the same answer in either order.
                            var oldVal = item1.GetValue(last, null);
                            var newVal = item2.GetValue(old, null);
                            if (!Object.Equals(oldVal, newVal))
                            {
                                return true;
                            }
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// 判断是否有未保存数据
        /// </summary>
        /// <returns></returns>
        public bool IsAllInfoChange()
        {
            // Any one source is enough to report unsaved data: record edits, the western-herb
            // flag, the examination editor against its snapshot, or the unsaved flag.
            if (this.InfoIsChange<AdEmr>(CurrentAdEmr, OldPAdemr) || WestHerbIsChange || this.InfoIsChange<TjItemRecord>(_oldTjItemRecord, TjItemRecord) || _isUnsaved)
            {
                return true;
            }
            return false;
        }
        #endregion

        #region override

        /// <summary>
        /// 增加一个新的行
        /// </summary>
        protected override void AddNew()
        {
            // Only tab index 3 gets a new row. The row is stamped with the server time and the
            // logged-in doctor's ID and user name.
            if (NewTreatmentTabIndex == 3)
            {

                TreatmentDtl.Add(new OuRecipeDtl() { InputTime = DBClientService.GetServerTime(), DoctorID = UserProfiles.DoctorID, DoctorName = UserProfiles.UserName });

            }

            return;
        }
        /// <summary>
        /// 获得报告准备打印的医疗计划
        /// </summary>
        protected override void GetTreatmentPlanInfo()
        {
            // The base loads first; the queries below then fill the examination, execution, group
            // and vital-signs data for this registration.
            base.GetTreatmentPlanInfo();
            _treatmentPlanInfo.TjSummaryList = DBClientService.GetList<TjSummary>("MzRegId = @0", new object[] { CurrentPatient.ID });
            // Only examination records that are not yet charged are kept.
            _treatmentPlanInfo.TjRecordList = DBClientService.GetList<TjItemRecord>("MzRegId = @0", new object[] { CurrentPatient.ID }).FindAll(t => !t.IsCharge);
            // _ouExecuteList and OuExecuteList come from two separate queries, so they are
            // separate lists holding separate objects.
            _ouExecuteList = DBClientService.GetList<OuExecute>("MzRegId = @0", new object[] { CurrentPatient.ID });

            PatientGroupList = DBClientService.GetList<OuPatientGroup>("OuhosinfoId=@0", new object[] { CurrentPatient.ID }).ToObservableCollection();
            VitalSignsRecord = DBClientService.Get<OuVitalSigns>("MzRegId = @0", new object[] { CurrentPatient.ID });
            OuExecuteList = DBClientService.GetList<OuExecute>("MzRegId = @0", new object[] { CurrentPatient.ID });
        }

        /// <summary>
        /// 检查处方是否被其他医生占用
        /// </summary>
        protected override void CheckIsCanModify()
        {

            // The lock dictionary is keyed by patient ID. Editing is allowed when no lock exists
            // or the lock holds the current user's ID, and refused only when another user holds
            // it.
            if (KeyLockSetting.CheckIsInLockDict(CurrentPatient.PatId.ToString()))
            {
                if (KeyLockSetting.GetLockDictValue(CurrentPatient.PatId.ToString()) != UserProfiles.UserID.ToString())
                {
                    IsInModify = false;
                }
                else
                {
                    IsInModify = true;
                }
            }
            else
            {
                IsInModify = true;
            }

        }
        #endregion

        #region 身体情况扩展
        /// <summary>
        /// 查看体征信息
        /// </summary>
        /// <param name="parameter"></param>
        private void ShowBPInfoExecute(object parameter)
        {
            // Acts only on content tab 5 and only when the parameter is a Grid, which receives a
            // new host wrapping _webBrowser1.
            if (ConTabIndexEnum == 5)
            {
                Grid parentGrid = parameter as Grid;
                if (parentGrid == null)
                {
                    return;
                }
                WindowsFormsHost ui = new WindowsFormsHost();
                ui.Child = _webBrowser1;
                parentGrid.Children.Add(ui);
                // The token is sent three ways: split at its first ':' into a cookie name and
                // value ("n:v" gives name "n" and value "v"), as a UTF-16 POST body, and as an
                // Authorization header. The token must contain ':', since IndexOf returns -1
                // otherwise and Substring throws.
                System.Text.UnicodeEncoding encoding = new UnicodeEncoding();
                string postDataStr = VitalSignsToken;     //要与Authorization中的值相同
                byte[] postData = encoding.GetBytes(postDataStr);

                string url = VitalSignsUrl;
                InternetSetCookie(url, postDataStr.Substring(0, postDataStr.IndexOf(':')), postDataStr.Substring(postDataStr.IndexOf(':') + 1));
                _webBrowser1.Navigate(url, "_self", postData, "Authorization:" + postDataStr);
                _currentUrl = url;
                // Removing each handler before adding it keeps repeated calls from attaching it
                // more than once.
                _webBrowser1.Navigating -= new WebBrowserNavigatingEventHandler(_webBrowser1_Navigating);
                _webBrowser1.DocumentCompleted -= new WebBrowserDocumentCompletedEventHandler(_webBrowser1_DocumentCompleted);
                _webBrowser1.Navigating += new WebBrowserNavigatingEventHandler(_webBrowser1_Navigating);
                _webBrowser1.DocumentCompleted += new WebBrowserDocumentCompletedEventHandler(_webBrowser1_DocumentCompleted);

            }
        }

        /// <summary>
        /// 页面打开前
        /// </summary>
        private void _webBrowser1_Navigating(object sender, WebBrowserNavigatingEventArgs e)
        {
            // Navigation to another server, to an address without the checked script text, is let
            // through. The handler then unhooks itself, so further navigations pass untouched
            // until DocumentCompleted re-attaches it.
            if (!e.Url.AbsoluteUri.Contains("javascript:viod") && !IsVitalSignsAddress(e.Url))
            {
                _currentUrl = e.Url.AbsoluteUri;
                _webBrowser1.Navigating -= new WebBrowserNavigatingEventHandler(_webBrowser1_Navigating);
                return;
            }
            // Every other navigation is cancelled. An address containing the script text stops
            // here, while a vital-signs address is re-issued below with the cookie, body and
            // header.
            e.Cancel = true;
            System.Text.UnicodeEncoding encoding = new UnicodeEncoding();
            string postDataStr = VitalSignsToken;     //要与Authorization中的值相同
            byte[] postData = encoding.GetBytes(postDataStr);
            _currentUrl = e.Url.AbsoluteUri;
            if (!e.Url.AbsoluteUri.Contains("javascript:viod"))
            {
                // The handler is detached before Navigate so the re-issued request is not
                // intercepted and re-issued again. The second removal has no effect, because
                // removing a delegate that is not attached is a no-op.
                _webBrowser1.Navigating -= new WebBrowserNavigatingEventHandler(_webBrowser1_Navigating);
                string url = e.Url.AbsoluteUri;
                InternetSetCookie(url, postDataStr.Substring(0, postDataStr.IndexOf(':')), postDataStr.Substring(postDataStr.IndexOf(':') + 1));
                _webBrowser1.Navigate(url, "_self", postData, "Authorization:" + postDataStr);
                _webBrowser1.Navigating -= new WebBrowserNavigatingEventHandler(_webBrowser1_Navigating);
                _webBrowser1.ScriptErrorsSuppressed = true;
                // The encoding is forced on the current document; DocumentCompleted repeats it for
                // the newly loaded page.
                _webBrowser1.Document.Encoding = "gb2312";     //防止乱码
            }

        }

        /// <summary>
        /// 判断地址是否属于体征页面所在的服务器
        /// </summary>
        private static bool IsVitalSignsAddress(Uri address)
        {
            // Only scheme, host and port are compared, ignoring case, so any path on the
            // configured server matches. A null or relative address never matches.
            Uri baseUri = new Uri(VitalSignsUrl);
            return address != null && address.IsAbsoluteUri
                && Uri.Compare(address, baseUri, UriComponents.SchemeAndServer, UriFormat.Unescaped, StringComparison.OrdinalIgnoreCase) == 0;
        }

        /// <summary>
        /// 页面打开后
        /// </summary>
        private void _webBrowser1_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            // Navigating is re-attached after each completed load whose address lacks the script
            // text, so the next navigation is checked again.
            if (!e.Url.AbsoluteUri.Contains("javascript:viod"))
            {
                _webBrowser1.Navigating += new WebBrowserNavigatingEventHandler(_webBrowser1_Navigating);
            }
            _webBrowser1.Document.Encoding = "gb2312";     //防止乱码
        }
        #endregion 身体情况扩展
    }
}
