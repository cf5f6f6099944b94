/*
 * Keeps the outpatient treatment screen's state in step with user actions. Collect totals the fee
 * lists by category and reads the patient's arrears. The Select*Text methods and the diagnosis
 * methods edit the medical record and the diagnosis grid. SaveClinic fills the prescriptions and
 * vital signs with patient and user data, works out which diagnoses to add and delete, and saves
 * them in one call. Edited objects such as MedicalRecord and VitalSignsRecord are replaced with a
 * deep copy, so each property setter receives a new instance.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Timers;
using System.Windows.Documents;
using ESFramework;
using AlneDor.MvvmFrame.Auxiliary;
using AlneDor.Model.Custom;
using AlneDor.Config.Service;
using System.Windows.Controls;
using AlneDor.Config.Common;
using AlneDor.Model;
using AlneDor.Client.Base;
using System.Linq;
using System;
using Microsoft.Reporting.WinForms;
using AlneDor.Model.Parameter;
using DrameTix.API.Models;
using Oraycn.MFile;
using AlneDor.Config;
using AlneDor.Framework.Services;
using VoiceRecorder.Audio;
using System.Collections.ObjectModel;
using AlneDor.Utilities;
using Timer = System.Timers.Timer;
using BaseForm = AlneDor.Client.Base.BaseForm;

namespace AlneDor.ViewModel.OuPatient
{
    public partial class FrmTreatmentViewModelNew : ViewModelBase
    {

        #region 局部方法

        /// <summary>
        /// Recomputes every category's before and after totals from the current detail lists.
        /// Collect must run again whenever those lists change, because the grand totals read the
        /// category properties that it writes.
        /// </summary>
        private void Collect()
        {
            FujAmount = FujiaTreatmentDtl.Sum(t => t.Amount);
            FujAfterAmount = FujiaTreatmentDtl.Sum(t => t.Amount);
            TreAmount = TreatmentDtl.Sum(t => t.Amount);
            TreAfterAmount = TreatmentDtl.Sum(t => t.Amount);
            PhyAmount = PhysiotherapyDtl.Sum(t => t.Amount);
            PhyAfterAmount = PhysiotherapyDtl.Sum(t => t.Amount);
            CkAmount = CheckDtl.Sum(t => t.Amount);
            CkAfterAmount = CheckDtl.Sum(t => t.Amount);
            OtherItemAmount = OtherItemDtl.Sum(t => t.Amount);
            OtherAfterAmount = OtherItemDtl.Sum(t => t.Amount);
            double herb = 0, herbAfter = 0, western = 0, westernAfter = 0, nutrient = 0, nutrientAfter = 0;
            // For Flag 1, each herbal recipe's line total is multiplied by its HowMany count; for
            // example, lines summing to 30 with HowMany 7 contribute 210. For Flag 0 the line
            // total is used as it is. Any other Flag value leaves the herbal totals at 0.
            if (Flag == 0)
            {
                foreach (var h in ChineseHerbList)
                {
                    herb += h.ChineseHerbDtl.Sum(t => t.Amount);
                    herbAfter += h.ChineseHerbDtl.Sum(t => t.Amount);
                }
            }
            else if (Flag == 1)
            {
                foreach (var h in ChineseHerbList)
                {
                    herb += h.ChineseHerbDtl.Sum(t => t.Amount) * h.HerbOuRecipe.HowMany;
                    herbAfter += h.ChineseHerbDtl.Sum(t => t.Amount) * h.HerbOuRecipe.HowMany;
                }
            }

            foreach (var h in WesternHerbList)
            {
                western += h.WestHerbDtl.Sum(t => t.Amount);
                westernAfter += h.WestHerbDtl.Sum(t => t.Amount);
            }

            foreach (var h in NutrientHerbList)
            {
                nutrient += h.WestHerbDtl.Sum(t => t.Amount);
                nutrientAfter += h.WestHerbDtl.Sum(t => t.Amount);
            }
            HerAmount = herb;
            HerAfterAmount = herbAfter;
            WesternAmount = western;
            WesternAfterAmount = westernAfter;
            NutrientItemAmount = nutrient;
            NutrientAfterAmount = nutrientAfter;
            // The category totals are set before the combined detail list is rebuilt and
            // classified. BeforeAmount and AfterAmount then add up all eight categories.
            GetAllTreatmentDtl();
            CalculationAssortment(AllTreatmentDtl);
            BeforeAmount = TreAmount + PhyAmount + CkAmount + HerAmount + WesternAmount + FujAmount + OtherItemAmount + NutrientItemAmount;
            AfterAmount = TreAfterAmount + PhyAfterAmount + CkAfterAmount + HerAfterAmount + WesternAfterAmount + FujAfterAmount + OtherAfterAmount + NutrientAfterAmount;

            if (CurrentPatient != null)
            {
                // The arrears come from whatever invoice OuCharge.GetOuInvoiceMax returns for this
                // patient and location. If there is no such invoice, or no patient, DefaultCost is
                // 0.
                OuInvoice innew = OuCharge.GetOuInvoiceMax(CurrentPatient.PatId, UserProfiles.LocationID);
                DefaultCost = innew != null ? innew.CurrentArrears : 0;
            }
            else
            {
                DefaultCost = 0;
            }
        }
        public void UnLockPatient()
        {
            // A PatId of 0 means there is no real patient, so there is nothing to unlock.
            if (CurrentPatient != null && CurrentPatient.PatId != 0)
            {
                // The lock is released only when the lock dictionary records the current user as
                // its holder, so a lock held by someone else stays in place.
                if (KeyLockSetting.GetLockDictValue(CurrentPatient.PatId.ToString()) == UserProfiles.UserID.ToString())
                {
                    KeyLockSetting.UnLock(CurrentPatient.PatId.ToString());
                }
            }
        }
        /// <summary>
        /// Builds an updated copy of the VIP charge list for saving, leaving LstVipReckoningCharge
        /// itself unchanged.
        /// </summary>
        private List<VipReckoningCharge> GetLstVipReckoningCharge()
        {
            List<VipReckoningCharge> lstRechargeTemp = LstVipReckoningCharge.DeepClone() as List<VipReckoningCharge>;
            foreach (var item in lstRechargeTemp)
            {
                // Each charge is matched to an invoice line through the ChargeId of its first
                // detail. A charge with no details fails at index 0, and Find uses only the first
                // matching invoice line.
                var tempDtl = LstOuInvoiceDtl.Find(t => t.ChargeId == item.LstVipReckoningChargeDtl[0].ChargeId);
                if (tempDtl != null)
                {
                    // The invoice line's VIP deduction count is added to the consumed count, and
                    // the charge is flagged as modified so that it gets persisted.
                    item.ConsumeCount += tempDtl.VipDeductionCount;
                    item.LastChargeTime = DateTime.Now;
                    item.IsModify = true;
                }
            }
            return lstRechargeTemp;
        }
        private void GetVIPItemList()
        {
            DispatcherHelper.Initialize();
            // The task is started but never awaited. A load failure is shown in the error form
            // rather than passed back to the caller.
            var task = Task.Factory.StartNew(() =>
            {
                try
                {
                    // Only active charges on the patient's VIP card are kept. This needs
                    // CurrentPatient to be set before the method is called.
                    VIPItemList = AlneDor.Config.Service.OuPatient.GetVipReckoningChargeListByCardId(CurrentPatient.VipCardID).FindAll(t => t.IsActive == true);
                }
                catch (Exception ee)
                {
                    BaseForm.FrmShowError.Show(ee);
                }
            });
        }

        /// <summary>
        /// Appends the chosen phrase straight to the present history, with no separator. The picker
        /// text is then cleared so that the next pick starts empty.
        /// </summary>
        private void SelectPathographyText()
        {
            if (CurrentAdEmr != null)
            {
                if (!string.IsNullOrWhiteSpace(PathographyText))
                {
                    CurrentAdEmr.PresentHistory = CurrentAdEmr.PresentHistory + PathographyText;
                    CurrentAdEmr.PresentHistory.Trim();
                    CurrentAdEmr = CurrentAdEmr.DeepClone() as AdEmr;
                    PathographyText = "";
                }
            }
        }
        /// <summary>
        /// Works like SelectPathographyText, but appends to the patient's treatment advice and
        /// replaces CurrentPatient with a copy.
        /// </summary>
        private void SelectTreatmentAdviseText()
        {
            if (CurrentPatient != null)
            {
                if (!string.IsNullOrWhiteSpace(TreatmentAdviseText))
                {
                    CurrentPatient.TreatmentAdvise = CurrentPatient.TreatmentAdvise + TreatmentAdviseText;
                    CurrentPatient.TreatmentAdvise.Trim();
                    CurrentPatient = CurrentPatient.DeepClone() as uspHisOuPatientQry;
                    TreatmentAdviseText = "";
                }
            }
        }
        /// <summary>
        /// Works the same way, appending the chosen phrase to the complaint in the current record.
        /// </summary>
        private void SelectMainInformText()
        {
            if (CurrentAdEmr != null)
            {
                if (!string.IsNullOrWhiteSpace(MainInformText))
                {
                    CurrentAdEmr.Complaint = CurrentAdEmr.Complaint + MainInformText;
                    CurrentAdEmr.Complaint.Trim();
                    CurrentAdEmr = CurrentAdEmr.DeepClone() as AdEmr;
                    MainInformText = "";
                }
            }
        }

        /// <summary>
        /// Turns the stored drinking code into three flags that exclude each other. "J" sets Often,
        /// "C" sets Onally, and any other value, including null, sets Never. CurrentAdEmr must not
        /// be null.
        /// </summary>
        private void SetWine()
        {
            Often = false;
            Onally = false;
            Never = false;
            if (CurrentAdEmr.Wine == "J")
                Often = true;
            else if (CurrentAdEmr.Wine == "C")
                Onally = true;
            else
                Never = true;
        }
        /// <summary>
        /// Reverses SetWine. Often takes priority over Onally, and anything else becomes "N", so a
        /// stored code other than "J" or "C" comes back as "N".
        /// </summary>
        private string GetWine()
        {
            if (Often)
                return "J";
            else if (Onally)
                return "C";
            else
                return "N";
        }

        /// <summary>
        /// 诊断模板设置/获取/方法
        /// </summary>
        private DiagnosisTempate GetDiagnosisTempate(int index, TjSuggestion info)
        {
            // Opinion carries the suggestion text. DeleteDiagnose later uses it to remove the same
            // text from the treatment advice.
            DiagnosisTempate dtInfo = new DiagnosisTempate
            {
                Index = index,
                Id = info.ID,
                Code = info.DiseaseCode,
                Name = info.Name,
                Opinion = info.Suggestion
            };
            return dtInfo;
        }

        private OuDiagnosis GetOuDiagnosis(DiagnosisTempate dtInfo)
        {
            // Only the template id, code and name are stored. Index and Opinion are not kept in
            // the diagnosis row.
            OuDiagnosis info = new OuDiagnosis
            {
                TJSuggestionId = dtInfo.Id,
                DiseaseCode = dtInfo.Code,
                DiseaseName = dtInfo.Name
            };
            return info;
        }
        /// <summary>
        /// A record id of 0 or less returns an empty collection and leaves OuDiagnosisList as it
        /// was. Otherwise the stored rows are reloaded, and they also serve as the baseline that
        /// SaveClinic compares against.
        /// </summary>
        private ObservableCollection<DiagnosisTempate> GetDiagnosisList(int medicalRecordId)
        {
            var ls = new ObservableCollection<DiagnosisTempate>();
            if (medicalRecordId > 0)
            {
                OuDiagnosisList = DBClientService.GetList<OuDiagnosis>("MedicalRecordId = @0", medicalRecordId);
                for (int i = 0; i < OuDiagnosisList.Count; i++)
                {
                    // Rows that are linked to a template are rebuilt from the local cache, which
                    // gives them the suggestion text. If the cache has no entry, the stored code
                    // and name are used and Opinion stays empty.
                    if (OuDiagnosisList[i].TJSuggestionId > 0)
                    {
                        var tj = UtilsLocCache.GetCacheByID<TjSuggestion>(OuDiagnosisList[i].TJSuggestionId);
                        if (tj != null)
                            ls.Add(GetDiagnosisTempate(i + 1, tj));
                        else
                        {
                            DiagnosisTempate di = new DiagnosisTempate
                            {
                                Index = i + 1,
                                Id = OuDiagnosisList[i].TJSuggestionId,
                                Code = OuDiagnosisList[i].DiseaseCode,
                                Name = OuDiagnosisList[i].DiseaseName
                            };
                            ls.Add(di);
                        }
                    }
                    else
                    {
                        // A row without a template link is shown by name only, with Id 0, so
                        // AddDiagnose treats it as a manually entered item.
                        DiagnosisTempate di = new DiagnosisTempate
                        {
                            Index = i + 1,
                            Name = OuDiagnosisList[i].DiseaseName
                        };
                        ls.Add(di);
                    }
                }
            }
            return ls;
        }
        private void SelectClinicMainInformText()
        {
            if (MedicalRecord != null)
            {
                if (!string.IsNullOrWhiteSpace(ClinicMainInformText))
                {
                    // Inserts a line break only when the field already holds text. For example,
                    // "cough" plus "fever" becomes "cough", a newline, then "fever", while an
                    // empty field becomes just "fever".
                    MedicalRecord.MainInform = MedicalRecord.MainInform + (string.IsNullOrWhiteSpace(MedicalRecord.MainInform) ? "" : Environment.NewLine) + ClinicMainInformText;
                    MedicalRecord.MainInform.Trim();
                    MedicalRecord = MedicalRecord.DeepClone() as OuMedicalRecord;
                    ClinicMainInformText = "";
                }
            }
        }
        private void SelectClinicPathographyText()
        {
            if (MedicalRecord != null)
            {
                if (!string.IsNullOrWhiteSpace(ClinicPathographyText))
                {
                    // Uses the same newline-joined append as the main complaint, here for the
                    // pathography.
                    MedicalRecord.Pathography = MedicalRecord.Pathography + (string.IsNullOrWhiteSpace(MedicalRecord.Pathography) ? "" : Environment.NewLine) + ClinicPathographyText;
                    MedicalRecord.Pathography.Trim();
                    MedicalRecord = MedicalRecord.DeepClone() as OuMedicalRecord;
                    ClinicPathographyText = "";
                }
            }
        }
        private void SelectClinicPhysicalExamText()
        {
            if (MedicalRecord != null)
            {
                if (!string.IsNullOrWhiteSpace(ClinicPhysicalExamText))
                {
                    // Uses the same newline-joined append, here for the physical examination text.
                    MedicalRecord.PhysicalExam = MedicalRecord.PhysicalExam + (string.IsNullOrWhiteSpace(MedicalRecord.PhysicalExam) ? "" : Environment.NewLine) + ClinicPhysicalExamText;
                    MedicalRecord.PhysicalExam.Trim();
                    MedicalRecord = MedicalRecord.DeepClone() as OuMedicalRecord;
                    ClinicPhysicalExamText = "";
                }
            }
        }

        /// <summary>
        /// 获取诊断模板添加到VM
        /// </summary>
        private void GetDiagnose(object param)
        {
            if (param is TjSuggestion)
            {
                TjSuggestion info = param as TjSuggestion;
                // A template that is already listed by a positive Id is ignored, so selecting it
                // twice neither duplicates the row nor repeats its suggestion text in the advice.
                if (!DiagnosisList.Any(t => t.Id > 0 && t.Id == info.ID))
                {
                    DiagnosisList.Add(GetDiagnosisTempate(DiagnosisList.Count + 1, info));
                    // The suggestion is appended on its own line, which is the layout
                    // DeleteDiagnose expects when it removes the text again.
                    MedicalRecord.TreatmentAdvise = MedicalRecord.TreatmentAdvise + (string.IsNullOrWhiteSpace(MedicalRecord.TreatmentAdvise) ? "" : Environment.NewLine) + info.Suggestion;
                    MedicalRecord = MedicalRecord.DeepClone() as OuMedicalRecord;
                }
            }
        }

        /// <summary>
        /// 诊断增删方法
        /// </summary>
        private void AddDiagnose()
        {
            // A new row is refused while the last row has no name, or while any manual row (Id 0)
            // has a blank name, and the user is asked to fill in the empty entry first.
            if (DiagnosisList.Count > 0 && string.IsNullOrWhiteSpace(DiagnosisList.Last().Name))
                FrmMessageRemind.Show("请先填写好再增加！");
            else if (DiagnosisList.Any(t => t.Id == 0 && string.IsNullOrWhiteSpace(t.Name)))
                FrmMessageRemind.Show("前面有空项请先填写好再增加！");
            else
            {
                DiagnosisTempate dt = new DiagnosisTempate
                {
                    Index = DiagnosisList.Count + 1
                };
                DiagnosisList.Add(dt);
            }
        }
        private void DeleteDiagnose(object param)
        {
            if (param is DiagnosisTempate)
            {
                DiagnosisTempate dt = param as DiagnosisTempate;
                DiagnosisList.Remove(dt);

                // The remaining rows are renumbered from 1, so the indexes stay in order with no
                // gaps after a removal.
                for (int k = 0; k < DiagnosisList.Count; k++)
                {
                    DiagnosisList[k].Index = k + 1;
                }

                // Rows without suggestion text, or a record without advice, need no text removed.
                if (string.IsNullOrEmpty(dt.Opinion) || MedicalRecord.TreatmentAdvise == null)
                    return;

                string remove;
                // Works out which separator to remove along with the opinion. Take advice "A", a
                // newline, then "B". Deleting "A" removes "A" plus the newline and leaves "B".
                // Deleting "B" removes the newline plus "B" and leaves "A". Replace removes every
                // occurrence.
                if (MedicalRecord.TreatmentAdvise.StartsWith(dt.Opinion))
                {
                    remove = MedicalRecord.TreatmentAdvise.StartsWith(dt.Opinion + Environment.NewLine) ? dt.Opinion + Environment.NewLine : dt.Opinion;
                }
                else remove = Environment.NewLine + dt.Opinion;

                if (remove.Length > 0)
                {
                    MedicalRecord.TreatmentAdvise = MedicalRecord.TreatmentAdvise.Replace(remove, "");
                    MedicalRecord = MedicalRecord.DeepClone() as OuMedicalRecord;
                }

            }
        }
        private void CountBMI()
        {
            // Zero weight or height is skipped, which avoids dividing by zero. Height is divided
            // by 100 before squaring; for example, weight 90 with height 200 gives 90 / (2 × 2) =
            // 22.5, rounded to two decimals.
            if (VitalSignsRecord != null && VitalSignsRecord.Weight != 0 && VitalSignsRecord.Height != 0)
            {
                double meter = VitalSignsRecord.Height / 100;
                VitalSignsRecord.BMI = Math.Round(VitalSignsRecord.Weight / (meter * meter), 2, MidpointRounding.AwayFromZero);
                VitalSignsRecord = VitalSignsRecord.DeepClone() as OuVitalSigns;
            }
        }

        private void GetVitalSignsRecords()
        {
            // The loading flag is set before the background query starts. It is cleared in finally
            // on the UI thread, so it resets even when the load fails.
            IsVSRecordsLoading = true;
            DispatcherHelper.Initialize();
            var task = Task.Factory.StartNew(() =>
            {
                try
                {
                    var list = DBClientService.GetList<OuVitalSigns>("PatId =@0", CurrentPatient.PatId);
                    IsOpenVitalSignsForm = false;
                    // The loaded list is handed to the UI thread before it is assigned, so bound
                    // views are updated from the dispatcher.
                    DispatcherHelper.CheckBeginInvokeOnUI(delegate (List<OuVitalSigns> TempList) { VitalSignsRecords = TempList; }, list);

                }
                catch (Exception ex)
                {
                    BaseForm.FrmShowError.Show(ex);
                }
                finally
                {
                    DispatcherHelper.CheckBeginInvokeOnUI(() => { IsVSRecordsLoading = false; });
                }
            });
        }
        /// <summary>
        /// Nothing is saved when there is no treatment plan. When there is no patient, the user is
        /// warned instead.
        /// </summary>
        private void SaveClinic()
        {
            if (CurrentPatient == null)
            {
                FrmMessageRemind.Show("请先选择病人！");
                return;
            }
            if (TreatmentPlanInfo != null)
            {
                // The treatment, physiotherapy and check lists go into the plan's recipes under
                // type codes 1, 2 and 3, together with the herbal recipes, before every recipe is
                // stamped.
                SetOuRecipe(TreatmentDtl, 1);
                SetOuRecipe(PhysiotherapyDtl, 2);
                SetOuRecipe(CheckDtl, 3);
                SetHerbRecipeAndChin();
                TreatmentPlanInfo.RecipeList.ForEach(t =>
                {
                    t.IsModify = true;
                    t.LocationId = UserProfiles.LocationID;
                    // A doctor already set on a recipe or on the patient is kept. Only a 0 is
                    // replaced by the logged-in doctor.
                    if (t.DoctorId == 0)
                    {
                        t.DoctorId = UserProfiles.DoctorID;
                    }
                    t.HospitalID = UserProfiles.HospitalID;
                    t.MzRegId = CurrentPatient.ID;
                    t.PatId = CurrentPatient.PatId;

                });
                TreatmentPlanInfo.CurrentPatient = CurrentPatient;
                if (CurrentPatient.DoctorId == 0)
                {
                    CurrentPatient.DoctorId = UserProfiles.DoctorID;
                }

                // 机诊 诊断判断：1 所有诊断和之前的比较 ，2 需要新增的诊断 ，3 之前存在但现在需要删除的诊断 
                List<OuDiagnosis> ouDiagnosis = new List<OuDiagnosis>();
                List<int> needDelete = new List<int>();
                if (OuDiagnosisList != null && OuDiagnosisList.Count > 0)
                {
                    foreach (var item in DiagnosisList)
                    {
                        // Screen rows are matched to stored rows by both code and name, so a
                        // renamed diagnosis counts as a new one plus a deletion. SingleOrDefault
                        // allows at most one stored row per pair and throws if there are
                        // duplicates.
                        var newItem = OuDiagnosisList.SingleOrDefault(t => t.DiseaseCode == item.Code && t.DiseaseName == item.Name);
                        if (newItem != null)
                        {
                            if (newItem.TJSuggestionId > 0 && (newItem.DiseaseCode != item.Code || newItem.DiseaseName != item.Name))
                            {
                                newItem.DiseaseCode = item.Code;
                                newItem.DiseaseName = item.Name;
                                ouDiagnosis.Add(newItem);
                            }
                        }
                        else
                            ouDiagnosis.Add(GetOuDiagnosis(item));
                    }
                    // Stored rows with no matching code and name on screen have their IDs queued
                    // for deletion.
                    foreach (var item in OuDiagnosisList)
                    {
                        if (!DiagnosisList.Any(t => t.Code == item.DiseaseCode && t.Name == item.DiseaseName))
                            needDelete.Add(item.ID);
                    }
                }
                else
                {
                    // With nothing stored yet, every screen row is sent as new.
                    foreach (var item in DiagnosisList)
                    {
                        ouDiagnosis.Add(GetOuDiagnosis(item));
                    }
                }
                if (VitalSignsRecord != null)
                {
                    // An ID of 0 means a new vital-signs record, which is linked to the patient,
                    // the registration and the creating user. An existing record only gets its
                    // modifier set.
                    if (VitalSignsRecord.ID == 0)
                    {
                        VitalSignsRecord.PatId = CurrentPatient.PatId;
                        VitalSignsRecord.MzRegId = CurrentPatient.ID;
                        VitalSignsRecord.OperId = UserProfiles.UserID;
                    }
                    else
                        VitalSignsRecord.ModifiedOperId = UserProfiles.UserID;

                }
                else
                    VitalSignsRecord = new OuVitalSigns();
                // Recipes, record, diagnosis changes and vital signs are sent together in one
                // call. The result message is shown whatever the outcome.
                ReturnValue rev = OuClinicDiagnosis.SaveTreatmentPlanForClinic(TreatmentPlanInfo, MedicalRecord, ouDiagnosis, needDelete, VitalSignsRecord);

                FrmMessageRemind.Show(rev.ErrorMsg);
                if (rev.ErrorCode == 0)
                {
                    // After a successful save, a notice is published if any detail line is not an
                    // attached item, and the charge information is then reloaded.
                    if (TreatmentPlanInfo.RecipeDtlList.Count(t => t.IsAttach == false) > 0)
                        this.EventAggregatorInstance.Publish(String.Format("【{0}】有新的医嘱未执行。", CurrentPatient.PatientName), "P2P通知病人有新的医嘱");
                    GetPatientChargeInfo();
                }
            }
        }
        private void PrintWesternHerb()
        {
            if (ItemsGenre == 5)//对应的是门诊一级大类为药品的类型
            {
                // Other ItemsGenre values print nothing. Both branches need CurrentPatient to be
                // set.
                PrintHelper.ButtonPrintExecute("RxReport", CurrentPatient.ID, CurrentPatient, new List<uspOuInvoiceDtlQry>(), 5, true);
            }
            else if (ItemsGenre == 4)//对应的是门诊一级大类为病历的类型
            {
                PrintHelper.ButtonPrintEmrExecute("EmrReport", CurrentPatient, CurrentAdEmr, MedicalRecord, OuDiagnosisList);
            }


        }

        /// <summary>
        /// Builds an execution entry for the current registration. By default it is given one time
        /// per day and no skin test, and CurrentPatient must not be null.
        /// </summary>
        private OuExecute GetOuExecute(int itemId, string recipeNum, int day, int time = 1, bool isSkinTest = false)
        {
            OuExecute info = new OuExecute
            {
                MzRegId = CurrentPatient.ID,
                ItemId = itemId,
                RecipeNum = recipeNum,
                NDay = day,
                NTime = time,
                IsSkinTest = isSkinTest

            };
            return info;
        }
        #endregion
    }
}
