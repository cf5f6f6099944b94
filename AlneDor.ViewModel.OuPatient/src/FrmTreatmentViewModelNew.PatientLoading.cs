/*
 * Loads the patient-related state for a treatment and charging screen. It attaches a VIP card to
 * the current patient and builds the invoice-category sums for a list of prescription lines. It
 * also fills the waiting and charged patient lists, builds item-package trees, and loads a visit's
 * recipes, exam records, medical record and vital signs. Most methods read or replace shared
 * properties such as CurrentPatient, LstAssortmentSum and CurItemsTreeNode. LoadBsInvMzItem
 * creates the zero rows that CalculationAssortment later adds into. Each tree-building call
 * replaces CurItemsTreeNode, so only the most recent tree stays there.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using AlneDor.Client.Base;
using AlneDor.Client.Base.BaseForm;
using AlneDor.Config;
using Service = AlneDor.Config.Service;
using AlneDor.Config.Common;
using AlneDor.Model;
using AlneDor.Model.Custom;
using AlneDor.Model.Parameter;
using AlneDor.MvvmFrame.Auxiliary;
using System.Windows;
using System.Windows.Controls;
using AlneDor.Framework.Services;

namespace AlneDor.ViewModel.OuPatient
{
    public partial class FrmTreatmentViewModelNew : ViewModelBase
    {
        /// <summary>
        /// Looks up the patient's VIP cards by PatId, with 0 passed as the card argument. With
        /// exactly one card, that card is used directly. With several, the user picks one through
        /// FrmSelectVipCard.SelectShow. If no card is found or the user picks none (null), the
        /// patient is left unchanged.
        /// </summary>
        private void CheckVipCard()
        {
            if (CurrentPatient == null) return;

            List<VipCard> curVipCardList = Service.OuPatient.GetLstVipCardByPatIDOrVipCardID(CurrentPatient.PatId, 0);
            if (curVipCardList.Count == 1)
            {
                CurrentPatient.IsVip = true;

                CurrentPatient.VipCardNo = curVipCardList.FirstOrDefault().CardNo;
                CurrentPatient.VipCardID = curVipCardList.FirstOrDefault().ID;
                CurrentPatient.VipDiscount = curVipCardList.FirstOrDefault().Discount;

                // The level is read from the local cache by the card's VipLevelID, and only its
                // IsVIPPrice flag is copied onto the patient.
                BsVipLevel vipLevel = UtilsLocCache.GetCacheByID<BsVipLevel>(curVipCardList.FirstOrDefault().VipLevelID);
                CurrentPatient.IsVIPPrice = vipLevel.IsVIPPrice;

                // The property is given a deep clone carrying the new VIP fields, so it receives a
                // new object rather than the same reference assigned back.
                CurrentPatient = CurrentPatient.DeepClone() as uspHisOuPatientQry;
            }
            else if (curVipCardList.Count > 1)
            {
                VipCard curVipCard = FrmSelectVipCard.SelectShow(curVipCardList);
                if (curVipCard != null)
                {
                    CurrentPatient.IsVip = true;

                    CurrentPatient.VipCardNo = curVipCard.CardNo;
                    CurrentPatient.VipCardID = curVipCard.ID;
                    CurrentPatient.VipDiscount = curVipCard.Discount;

                    BsVipLevel vipLevel = UtilsLocCache.GetCacheByID<BsVipLevel>(curVipCard.VipLevelID);
                    CurrentPatient.IsVIPPrice = vipLevel.IsVIPPrice;

                    CurrentPatient = CurrentPatient.DeepClone() as uspHisOuPatientQry;
                }
            }
        }

        /// <summary>
        /// Builds one row per entry of _lstBsInvMzItem, keyed by that entry's ID with all amounts
        /// at their defaults. It replaces LstAssortmentSum entirely, which is the list
        /// CalculationAssortment adds into.
        /// </summary>
        public void LoadBsInvMzItem()
        {
            var assortmentList = new List<uspOuInvoiceInvItemGoupSumQry>();
            foreach (BsInvMzItem t in _lstBsInvMzItem)
            {
                var invItem = new uspOuInvoiceInvItemGoupSumQry();
                invItem.InvItemId = t.ID;
                invItem.Name = t.Name;
                assortmentList.Add(invItem);
            }
            LstAssortmentSum = assortmentList;
        }

        /// <summary>
        /// Sums line amounts per invoice category. Each line's item gives a FeeMzId, the active fee
        /// type with that ID gives an InvItemId, and the line's Amount is added to the row with
        /// that InvItemId. For example, lines of 10 and 5 whose fee types both map to invoice item
        /// 3 leave row 3 with Amount 15. Only Amount is accumulated; the other amount fields stay
        /// at the zero set below.
        /// </summary>
        private void CalculationAssortment(ObservableCollection<UspOuRecipeDtl> lstOuRecipeDtl)
        {
            List<uspOuInvoiceInvItemGoupSumQry> invoice = LstAssortmentSum;
            // If the rows were never loaded, nothing is computed and LstAssortmentSum stays null.
            if (invoice == null) return;

            invoice.ForEach(t =>
            {
                // Totals are reset on every call so that repeated calculations do not add onto the
                // previous result.
                t.Amount = 0;
                t.AmountFact = 0;
                t.AmountSelf = 0;
                t.AmountJZ = 0;
                t.AmountTally = 0;
                t.AmountZF = 0;
                t.AmountPay = 0;
            });


            foreach (UspOuRecipeDtl t in lstOuRecipeDtl)
            {
                //收费项目
                int mzFeeId = UtilsLocCache.GetCacheByID<BsItem>(t.ItemID).FeeMzId;

                // The active fee types are loaded from the cache on first use and kept in
                // LstMzFeety for later calls.
                if (LstMzFeety == null)
                    LstMzFeety = UtilsLocCache.GetCache<BsMzFeety>(f => f.IsActive);
                //发票分类
                BsMzFeety invItemId = LstMzFeety.Find(i => i.ID == mzFeeId);

                // A line whose fee type is not among the active ones adds to no row.
                if (invItemId != null)
                {
                    int index = invoice.FindIndex(i => i.InvItemId == invItemId.InvItemId);
                    if (index >= 0)
                    {
                        invoice[index].Amount += t.Amount;
                    }
                    else
                    {
                        // A fee type with InvItemId 0 and no row for 0 adds its amount to the row
                        // whose InvItemId is 14. If that row is absent, the amount is not counted.
                        if (invItemId.InvItemId == 0)
                        {
                            int kIndex = invoice.FindIndex(k => k.InvItemId == 14);
                            if (kIndex >= 0)
                            {
                                invoice[kIndex].Amount += t.Amount;
                            }
                        }
                        else
                        {
                            // An invoice item with no row yet gets a new row appended. Later lines
                            // with the same InvItemId then find it through FindIndex and add to
                            // it.
                            var o = new uspOuInvoiceInvItemGoupSumQry();
                            o.Amount = t.Amount;
                            o.InvItemId = invItemId.InvItemId;
                            o.Amount = t.Amount;

                            //分类不存在增加分类
                            invoice.Add(o);
                        }

                    }
                }
            }
            // A deep clone is assigned, so the property receives a new list instead of the one
            // just changed in place.
            LstAssortmentSum = invoice.DeepClone() as List<uspOuInvoiceInvItemGoupSumQry>;
        }

        /// <summary>
        /// The uncharged list covers from three days before today, or from DateTime.MinValue when
        /// IsSearchAll is set, up to midnight after today, so all of today is included. The charged
        /// list keeps only rows whose RegDept equals the user's location.
        /// </summary>
        private void LoadPatientInfo()
        {
            var beginTime = IsSearchAll ? DateTime.MinValue : DateTime.Today.AddDays(-3);

            // Without Global.CanSeeIllness, rows marked IsHideIllness are removed from both lists.
            // Each filtered list is stored in both its full and its working property.
            if (Global.CanSeeIllness)
            {
                ALLlstNoChargepatient = LstNoChargepatient = Service.OuCharge.LoadAllChargePatient(UserProfiles.LocationID, false, beginTime, DateTime.Today.AddDays(1));
                LstChargepatient = LstChargepatientAll = Service.OuCharge.LoadChargePatientInvoce().Where(t => t.RegDept == UserProfiles.LocationID).ToList();
            }
            else
            {
                ALLlstNoChargepatient = LstNoChargepatient = Service.OuCharge.LoadAllChargePatient(UserProfiles.LocationID, false, beginTime, DateTime.Today.AddDays(1)).Where(t => !t.IsHideIllness).ToList();
                LstChargepatient = LstChargepatientAll = Service.OuCharge.LoadChargePatientInvoce().Where(t => t.RegDept == UserProfiles.LocationID && !t.IsHideIllness).ToList();
            }
            VIPCard_ID = "";
            // The property is given its own value, which runs its setter again with the current
            // tab index.
            VerifyTabIndex = VerifyTabIndex;
        }

        /// <summary>
        /// The sex passed to GetTjPackageListBySex is swapped: "M" becomes "F", "F" becomes "M",
        /// and anything else, or no patient, becomes "O".
        /// </summary>
        private void GetItems()
        {
            // The tabs stay disabled while the lists load on a background task. They are
            // re-enabled on the UI thread only after the last load in the task returns.
            IsTabEnabled = false;

            string sex = "O";
            if (CurrentPatient != null)
                sex = CurrentPatient.Sex == "M" ? "F" : CurrentPatient.Sex == "F" ? "M" : "O";

            DispatcherHelper.Initialize();
            var t = Task.Factory.StartNew(() =>
            {
                // The return value is discarded, but the call still writes package totals into the
                // matching BsXdRp entries. Because every GetTreeView call replaces
                // CurItemsTreeNode, the tree left after this task is the one for "MzLabAgeRel".
                GetTreeView("BsXdRp");//项目类型128检验检查266治疗BsXdRp：糖协定Tjtype:体检套餐

                MedicalList = GetMedicalList(GetTreeView("MzSheetProject"));//医技
                TjPackageList = Service.OuOrder.GetTjPackageListBySex(sex);//体检套餐
                TjtypeList = GetTreeView("TjItemList");//体检
                GetTreeView("MzLabAgeRel");//检验
                DispatcherHelper.BeginInvokeOnUI(() =>
                {
                    IsTabEnabled = true;
                });
            });
        }

        /// <summary>
        /// Builds a three-level tree. Level 1 is the open type (1 personal, 2 current institution,
        /// 3 public). Level 2 is each BsXdRp of genreCode with that open type. Level 3 holds the
        /// package's detail items taken from XdRpDtlList by BsXdRpID. A package's price is the sum
        /// of its details' PriceDiag, and its VIP price is the sum of their VIPPrice; for example,
        /// details of 12.00 and 8.50 give 20.50. Both sums are written back into the BsXdRp. The
        /// level-2 items are returned as a flat list. A positive treeNodeID marks the matching
        /// package as selected.
        /// </summary>
        List<BsItem> GetTreeView(string genreCode, int treeNodeID = 0)
        {
            CurItemsTreeNode.Clear();
            var allBsItemInfo = new List<BsItem>();
            var openTypeList = new List<KeyValuePair<int, string>>();
            var lstItemsTreeNode = new List<ItemsTreeNodeTempate>();
            openTypeList.Add(new KeyValuePair<int, string>(1, "个人"));
            openTypeList.Add(new KeyValuePair<int, string>(2, "当前机构"));
            openTypeList.Add(new KeyValuePair<int, string>(3, "公共"));
            // Packages whose OpenType is not 1, 2 or 3 never appear in the tree or in the returned
            // list.
            List<BsXdRp> datalist = BsXdRpList.FindAll(t => t.GenreCode == genreCode); //按项目类型查出的数据
            foreach (var openTypeItem in openTypeList)
            {
                List<BsXdRp> xdRpList = datalist.FindAll(t => t.OpenType == openTypeItem.Key);
                var nodeLv1 = new ItemsTreeNodeTempate();
                nodeLv1.NodeLv = 1;
                nodeLv1.BsItemInfo = new BsItem() { ID = openTypeItem.Key, Name = openTypeItem.Value };
                nodeLv1.Custom = xdRpList.Count > 0 ? "(套餐数:" + xdRpList.Count + ")" : "";
                nodeLv1.IsSelected = false;
                var lstNodeLv1 = new List<ItemsTreeNodeTempate>();
                foreach (var xdRpItem in xdRpList)
                {
                    var nodeLv2 = new ItemsTreeNodeTempate();
                    nodeLv2.NodeLv = 2;
                    nodeLv2.IsSelected = treeNodeID > 0 ? xdRpItem.ID == treeNodeID : false;
                    var lstNodeLv2 = new List<ItemsTreeNodeTempate>();
                    List<BsItem> bsItemDtlInfo = XdRpDtlList.FindAll(t => t.BsXdRpID == xdRpItem.ID);
                    xdRpItem.Amount = bsItemDtlInfo.Sum(t => t.PriceDiag);
                    xdRpItem.VIPAmount = bsItemDtlInfo.Sum(t => t.VIPPrice);
                    BsItem bsItemInfo = BsXdRpToBsItem(xdRpItem);
                    allBsItemInfo.Add(bsItemInfo);
                    nodeLv2.BsItemInfo = bsItemInfo;
                    nodeLv2.Custom = "(原￥" + xdRpItem.Amount.ToString("0.00") + ") (会￥" + xdRpItem.VIPAmount.ToString("0.00") + ")";
                    foreach (var itemDtl in bsItemDtlInfo)
                    {
                        var nodeLv3 = new ItemsTreeNodeTempate();
                        nodeLv3.NodeLv = 3;
                        nodeLv3.BsItemInfo = itemDtl;
                        nodeLv3.Custom = "(原￥" + itemDtl.PriceDiag.ToString("0.00") + ") (会￥" + itemDtl.VIPPrice.ToString("0.00") + ")";
                        nodeLv3.IsSelected = false;
                        lstNodeLv2.Add(nodeLv3);
                    }
                    nodeLv2.ItemsTreeNodeDtl = lstNodeLv2;
                    lstNodeLv1.Add(nodeLv2);
                }
                nodeLv1.ItemsTreeNodeDtl = lstNodeLv1;
                lstItemsTreeNode.Add(nodeLv1);
            }
            CurItemsTreeNode = lstItemsTreeNode;
            return allBsItemInfo;
        }

        /// <summary>
        /// 体检套餐转BsItem
        /// </summary>
        /// <param name="tjPackageInfo"></param>
        /// <returns></returns>
        BsItem TjPackageToBsItem(TjPackage tjPackageInfo)
        {
            // The package's Sex is carried in Spec and its UseRange in LsRpType.
            BsItem bsItemInfo = new BsItem()
            {
                ID = tjPackageInfo.ID,
                Code = tjPackageInfo.Code,
                Name = tjPackageInfo.Name,
                PriceDiag = tjPackageInfo.PackagePrice,
                VIPPrice = tjPackageInfo.VIPAmount,
                Spec = tjPackageInfo.Sex,
                LsRpType = tjPackageInfo.UseRange,
                Memo = tjPackageInfo.Comments,
                PyCode = tjPackageInfo.PyCode,
                WbCode = tjPackageInfo.WbCode
            };
            return bsItemInfo;
        }

        /// <summary>
        /// 体检树形数据
        /// </summary>
        /// <param name="sex"></param>
        /// <returns></returns>
        List<BsItem> GetTjTreeView(string sex, int treeNodeID = 0)
        {
            // Follows the same three-level layout as GetTreeView. Level 1 comes from UseRangeList,
            // level 2 from the packages whose UseRange matches, and level 3 from PackageDtlList
            // entries whose BsXdRpID equals the package ID. Each package's PackagePrice and
            // VIPAmount are overwritten with the sums of its details before it is converted.
            CurItemsTreeNode.Clear();
            var lstItemsTreeNode = new List<ItemsTreeNodeTempate>();
            // The sex must match exactly. Packages with another Sex value, or with a UseRange
            // missing from UseRangeList, are left out.
            List<TjPackage> dataList = TjPackageList.FindAll(t => t.Sex == sex); //按项目类型查出的数据
            var allBsItemInfo = new List<BsItem>();
            foreach (var useRangeItem in UseRangeList)
            {
                List<TjPackage> tjPackageList = dataList.FindAll(t => t.UseRange == useRangeItem.ID);
                var nodeLv1 = new ItemsTreeNodeTempate();
                nodeLv1.NodeLv = 1;
                nodeLv1.BsItemInfo = new BsItem() { ID = useRangeItem.ID, Name = useRangeItem.Name };
                nodeLv1.Custom = tjPackageList.Count > 0 ? "(套餐数:" + tjPackageList.Count + ")" : "";
                nodeLv1.IsSelected = false;
                var lstNodeLv1 = new List<ItemsTreeNodeTempate>();
                foreach (var tjPackageItem in tjPackageList)
                {
                    var nodeLv2 = new ItemsTreeNodeTempate();
                    nodeLv2.NodeLv = 2;
                    nodeLv2.IsSelected = treeNodeID > 0 ? tjPackageItem.ID == treeNodeID : false;
                    var lstNodeLv2 = new List<ItemsTreeNodeTempate>();
                    List<BsItem> bsItemDtlInfo = PackageDtlList.FindAll(t => t.BsXdRpID == tjPackageItem.ID);
                    tjPackageItem.PackagePrice = bsItemDtlInfo.Sum(t => t.PriceDiag);
                    tjPackageItem.VIPAmount = bsItemDtlInfo.Sum(t => t.VIPPrice);
                    BsItem bsItemInfo = TjPackageToBsItem(tjPackageItem);
                    allBsItemInfo.Add(bsItemInfo);
                    nodeLv2.BsItemInfo = bsItemInfo;
                    nodeLv2.Custom = "(原￥" + tjPackageItem.PackagePrice.ToString("0.00") + ") (会￥" + tjPackageItem.VIPAmount.ToString("0.00") + ")";
                    foreach (var itemDtl in bsItemDtlInfo)
                    {
                        var nodeLv3 = new ItemsTreeNodeTempate();
                        nodeLv3.NodeLv = 3;
                        nodeLv3.BsItemInfo = itemDtl;
                        nodeLv3.Custom = "(原￥" + itemDtl.PriceDiag.ToString("0.00") + ") (会￥" + itemDtl.VIPPrice.ToString("0.00") + ")";
                        nodeLv3.IsSelected = false;
                        lstNodeLv2.Add(nodeLv3);
                    }
                    nodeLv2.ItemsTreeNodeDtl = lstNodeLv2;
                    lstNodeLv1.Add(nodeLv2);
                }
                nodeLv1.ItemsTreeNodeDtl = lstNodeLv1;
                lstItemsTreeNode.Add(nodeLv1);
            }
            CurItemsTreeNode = lstItemsTreeNode;
            return allBsItemInfo;
        }

        /// <summary>
        /// 糖协定套餐转BsItem
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        BsItem BsXdRpToBsItem(BsXdRp item)
        {
            // Prices come from Amount and VIPAmount, so callers set those sums first, as
            // GetTreeView does. PyCode and WbCode are derived from the name through the spelling
            // helpers.
            return new BsItem
            {
                ID = item.ID,
                Name = item.Name,
                Code = item.Code,
                FeeMzId = item.FeeMzId,
                PriceDiag = item.Amount,
                VIPPrice = item.VIPAmount,
                PyCode = AlneDor.Utilities.SpellCodeHelper.GetFirstPYLetter(item.Name),
                WbCode = AlneDor.Utilities.PyWbHelper.SixBitWBCode(item.Name)
            };
        }

        /// <summary>
        /// Sets the editing rights first. If another user holds the lock on the patient's PatId,
        /// both flags become false. If the current user holds it, or no lock exists, both become
        /// true. A patient assigned to a different doctor then loses IsCanModify unless
        /// GetCanModify allows it, while IsInModify keeps its value.
        /// </summary>
        public void GetPatientChargeInfo()
        {
            if (CurrentPatient == null)
            {
                FrmMessageRemind.Show("请先选择病人！");
                return;
            }

            if (Service.KeyLockSetting.CheckIsInLockDict(CurrentPatient.PatId.ToString()))
            {
                if (Service.KeyLockSetting.GetLockDictValue(CurrentPatient.PatId.ToString()) != UserProfiles.UserID.ToString())
                {
                    IsCanModify = false;
                    IsInModify = false;
                }
                else
                {
                    IsCanModify = true;
                    IsInModify = true;
                }

            }
            else
            {
                IsCanModify = true;
                IsInModify = true;
            }

            if (CurrentPatient.DoctorId > 0)
            {
                if (!GetCanModify() && CurrentPatient.DoctorId != UserProfiles.UserID)
                {
                    IsCanModify = false;
                }
            }

            // VIP items are loaded only when Flag is 1 and the patient has a card. Otherwise a
            // non-empty list is replaced with an empty one.
            if (Flag == 1 && CurrentPatient.VipCardID > 0)
                GetVIPItemList();
            else if (VIPItemList.Count > 0)
                VIPItemList = new List<VipReckoningCharge>();

            // A fresh plan is created, and its records are queried by the visit's ID
            // (CurrentPatient.ID), not by PatId.
            TreatmentPlanInfo = new PMTreatmentPlan();
            try
            {
                LstVipReckoningCharge = new List<VipReckoningCharge>();
                TreatmentPlanInfo.RecipeList = Service.DBClientService.GetList<OuRecipe>("MzRegId = @0", CurrentPatient.ID);
                TreatmentPlanInfo.TjSummaryList = Service.DBClientService.GetList<TjSummary>("MzRegId = @0", CurrentPatient.ID);
                // Only exam item records that are not yet charged are kept.
                TreatmentPlanInfo.TjRecordList = Service.DBClientService.GetList<TjItemRecord>("MzRegId = @0", CurrentPatient.ID).FindAll(t => !t.IsCharge);
                OuExecuteList = Service.DBClientService.GetList<OuExecute>("MzRegId = @0", CurrentPatient.ID);

                List<UspOuRecipeDtl> tempList = new List<UspOuRecipeDtl>();
                OuMedicalRecord medicalRecordTemp = new OuMedicalRecord();
                ObservableCollection<DiagnosisTempate> diagnosisListTemp = new ObservableCollection<DiagnosisTempate>();
                AlneDor.Model.OuVitalSigns signsTemp = new AlneDor.Model.OuVitalSigns();

                // When Flag is 0, the cashier's plan is loaded and later filtered to uncharged
                // lines. When Flag is 1, lines with IsShow 1 are loaded along with the medical
                // record, its diagnoses and the vital signs. For any other Flag, the lists stay
                // empty and the record stays blank.
                if (Flag == 0)
                {
                    tempList = Service.OuClinicDiagnosis.GetTreatmentPlanByHosIDForCashier(CurrentPatient.ID);
                }
                else if (Flag == 1)
                {
                    tempList = Service.OuClinicDiagnosis.GetTreatmentPlanByHosID(CurrentPatient.ID).FindAll(t => t.IsShow == 1);
                    //病历
                    OuMedicalRecord medical = Service.DBClientService.GetList<OuMedicalRecord>("MzRegId = @0", CurrentPatient.ID).FirstOrDefault();
                    if (medical != null)
                    {
                        medicalRecordTemp = medical;
                        diagnosisListTemp = GetDiagnosisList(medical.ID);
                    }
                    else
                    {
                        // A new record is seeded with the registration time and the visit ID so
                        // that it belongs to this visit.
                        medicalRecordTemp.OnsetDate = CurrentPatient.RegTime;
                        medicalRecordTemp.MzRegId = CurrentPatient.ID;
                        // With no stored record there are no stored diagnoses, so the previous
                        // patient's are not compared (and deleted) on save nor printed.
                        OuDiagnosisList = new List<OuDiagnosis>();
                    }

                    //体征
                    signsTemp = Service.DBClientService.GetList<AlneDor.Model.OuVitalSigns>("MzRegId = @0", CurrentPatient.ID).FirstOrDefault();
                }
                // When Flag is 1 and no vital signs are stored, VitalSignsRecord becomes null
                // through FirstOrDefault. For other flags it is an empty new object.
                MedicalRecord = medicalRecordTemp;
                DiagnosisList = diagnosisListTemp;
                VitalSignsRecord = signsTemp;

                // Charged lines are saved before the Flag 0 filter drops them from the working
                // list. Under Flag 1, charged lines stay in the working list as well.
                LstChargedOuRecipeDtl = tempList.FindAll(t => t.IsCharge);
                if (Flag == 0)
                {
                    tempList = tempList.FindAll(t => !t.IsCharge);
                }
                if (CurrentPatient.IsVip)
                {
                    // Only the card's active reckoning charges are loaded.
                    LstVipReckoningCharge = Service.DBClientService.GetList<VipReckoningCharge>("VipCardID =@0 and IsActive", CurrentPatient.VipCardID);
                }
                // The screen lists are rebuilt from this visit's lines, so the previous patient's
                // lines (or those from before a save) do not stay on screen.
                SetPatientRecipeDtl(tempList);
            }
            catch (Exception e)
            {
                // Any exception is shown in the error dialog. Properties assigned before the
                // failure keep their new values.
                FrmShowError.Show(e);
            }

        }

    }
}
