/*
 * Builds outpatient prescription rows (OuRecipeDtl) from catalog items (BsItem), keeps them in
 * step across the on-screen collections and the master list _treatmentPlanInfo.RecipeDtlList, and
 * recomputes amounts. A new item goes through BsItemToOuRecipeDtlSet: SetOuRecipeDtl creates the
 * row, AddOuRecipeDtl upserts it into the master list, and GetAdditionalItem sends it by LsRepType
 * to ModifyOuRecipeDtl on the matching collection. For 西药 rows, ModifyOuRecipeDtl first runs
 * AlterWestRecipe, which checks the row against its group and recalculates dosage, quantity or
 * days; Collect then re-adds all totals. The HuStores overloads read stock for the user's location
 * and write the shared fields RecipeDtlTotality and HuStoresTotality, which callers read right
 * after the call. ChangeIndex is shared state: UsageItemSelectionChanged sets it,
 * CurrentRecipeDtlIsNotDifference resets it to -1, and ModifyOuRecipeDtl passes it to
 * CheckAndCorrectUsageItem.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Linq.Expressions;
using System.Data;
using System.Windows;
using System.Windows.Forms;
using System.IO.Ports;
using System.Timers;

using AlneDor.Config;
using Service = AlneDor.Config.Service;
using AlneDor.Config.Service;
using AlneDor.Client.Base;
using AlneDor.Framework.Services;
using AlneDor.Config.Common;
using AlneDor.Client.CommonActive;
using AlneDor.Model.Custom;
using AlneDor.Model.Parameter;
using AlneDor.Model;
using AlneDor.ViewModel;

namespace AlneDor.ViewModel.Treatment
{
    /// <summary>
    /// 门诊诊疗界面
    /// </summary>
    public partial class FrmTreatmentViewMode : TreatmentBase
    {
        /// <summary>
        /// BsItem转处方明细
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        private void BsItemToOuRecipeDtlSet(ObservableCollection<AlneDor.Model.OuRecipeDtl> OuRecipeDtlList, BsItem info, int lsRepType, string recipeNum, int groupNum)
        {
            // The summed Totality of rows already in the list for this item goes in as oldCount,
            // while Totality stays at its default of 0, so the new row's quantity comes from
            // info.Totality.
            var ouRecipeDtlInfo = SetOuRecipeDtl(info, groupNum,
                lsRepType, OuRecipeDtlList.Where(t => t.ItemID == info.ID).Sum(t => t.Totality), recipeNum);

            // Stamps the current user and the local time on the row before it reaches any list, so
            // every copy made later carries them.
            ouRecipeDtlInfo.DoctorID = UserProfiles.UserID;
            ouRecipeDtlInfo.DoctorName = UserProfiles.UserName;
            ouRecipeDtlInfo.InputTime = DateTime.Now;

            // Order matters: the row joins the caller's list, then the master list, then
            // GetAdditionalItem may put it in place of a modifiable, uncharged row with the same
            // ItemID in the collection for its type.
            OuRecipeDtlList.Add(ouRecipeDtlInfo);
            AddOuRecipeDtl(ouRecipeDtlInfo, lsRepType);
            GetAdditionalItem(ouRecipeDtlInfo);
        }
        /// <summary>
        /// 可以修改的项目加一
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        private void CanModifySetOuRecipeDtl(ObservableCollection<AlneDor.Model.OuRecipeDtl> OuRecipeDtlList, BsItem info, int lsRepType, int i)
        {
            // The same object is removed and put back at the same index, so bound views get change
            // notifications and refresh the row.
            var ouRecipeDtlInfo = OuRecipeDtlList[i];
            OuRecipeDtlList.Remove(OuRecipeDtlList[i]);
            ouRecipeDtlInfo.Totality++;
            ouRecipeDtlInfo.IsModify = true;
            // AmountPay and AmountDiscount use the catalog price info.PriceDiag, but Amount uses
            // the row's own PriceDiag; the two differ if the row price was changed. Example:
            // Totality 2→3 at 15 gives 45.
            ouRecipeDtlInfo.AmountPay = ouRecipeDtlInfo.Totality * info.PriceDiag;
            ouRecipeDtlInfo.AmountDiscount = ouRecipeDtlInfo.Totality * info.PriceDiag;
            ouRecipeDtlInfo.Amount = ouRecipeDtlInfo.Totality * ouRecipeDtlInfo.PriceDiag;
            ouRecipeDtlInfo.LsRepType = lsRepType;
            OuRecipeDtlList.Insert(i, ouRecipeDtlInfo);
            AddOuRecipeDtl(ouRecipeDtlInfo, lsRepType);
        }

        /// <summary>
        /// 增加门诊处方明细
        /// </summary>
        /// <param name="OuRecipeDtl"></param>
        private void AddOuRecipeDtl(OuRecipeDtl OuRecipeDtl, int lsRepType)
        {
            // The Count < 0 test can never be true, so only a null list returns early; an empty
            // list falls through and the row is appended.
            if (_treatmentPlanInfo.RecipeDtlList == null || _treatmentPlanInfo.RecipeDtlList.Count < 0)
                return;

            // Upsert: for 中药 and 西药 rows a match needs the same ItemID, RecipeNum and IsUsageItem,
            // so one drug can sit in several recipes or as a usage item. Other types match on
            // ItemID alone. The branch depends on the existing row's LsRepType, not the new row's.
            foreach (var i in _treatmentPlanInfo.RecipeDtlList)
            {
                if (i.LsRepType == (int)EnumLsRepType.中药 || i.LsRepType == (int)EnumLsRepType.西药)
                {
                    if (i.ItemID == OuRecipeDtl.ItemID && i.RecipeNum == OuRecipeDtl.RecipeNum && i.IsUsageItem == OuRecipeDtl.IsUsageItem)
                    {
                        // The old row is dropped and the new one goes to the end of the list. The
                        // return leaves the loop straight away, because the loop's list has just
                        // changed.
                        _treatmentPlanInfo.RecipeDtlList.Remove(i);
                        _treatmentPlanInfo.RecipeDtlList.Add(OuRecipeDtl);
                        return;
                    }
                }
                else
                {
                    if (i.ItemID == OuRecipeDtl.ItemID)
                    {
                        _treatmentPlanInfo.RecipeDtlList.Remove(i);
                        _treatmentPlanInfo.RecipeDtlList.Add(OuRecipeDtl);
                        return;
                    }
                }
            }

            // With no match, the row is appended as a new entry.
            _treatmentPlanInfo.RecipeDtlList.Add(OuRecipeDtl);
        }

        /// <summary>
        /// Creates a fresh row from catalog fields and does not touch any list. A Totality above 0
        /// replaces bsItem.Totality. Dosage 0 becomes 1, DiscDiag starts at 100, and VipLeftCount
        /// is always 0 because count never changes.
        /// </summary>
        private OuRecipeDtl SetOuRecipeDtl(BsItem bsItem, int groupNum = 0, int lsRepType = 0, double oldCount = 0,string recipeNum = "",double Totality = 0,bool isUsageItem =false)
        {
            int count = 0;

            var ouRecipeDtlInfo = new OuRecipeDtl();
            ouRecipeDtlInfo.ItemName = bsItem.Name;
            ouRecipeDtlInfo.ItemID = bsItem.ID;

            ouRecipeDtlInfo.PriceDiag = bsItem.PriceDiag;
            ouRecipeDtlInfo.UnitDiag = bsItem.UnitDiag;
            ouRecipeDtlInfo.UnitDiagId = bsItem.UnitDiagId;
            ouRecipeDtlInfo.UnitTakeId = bsItem.UnitTakeId;
            ouRecipeDtlInfo.UnitTakeName = bsItem.UnitTakeName;
            ouRecipeDtlInfo.IsBP = bsItem.IsBP;

            // Example: Totality 0 with bsItem.Totality 4 gives a row quantity of 4; Totality 2
            // gives 2.
            if(Totality > 0)
                ouRecipeDtlInfo.Totality = Totality;
            else
                ouRecipeDtlInfo.Totality = bsItem.Totality;
            
            ouRecipeDtlInfo.Dosage = bsItem.Dosage == 0 ? 1 : bsItem.Dosage;
            ouRecipeDtlInfo.Days = bsItem.Days;
            ouRecipeDtlInfo.UsageId = bsItem.UsageId;
            ouRecipeDtlInfo.FrequencyId = bsItem.FrequencyId;
            ouRecipeDtlInfo.Spec = bsItem.Spec;
            ouRecipeDtlInfo.GroupNum = groupNum;
            ouRecipeDtlInfo.OldPriceDiag = bsItem.PriceDiag;
            ouRecipeDtlInfo.VipPriceDiag = bsItem.VIPPrice;
            ouRecipeDtlInfo.DiscDiag = 100;
            ouRecipeDtlInfo.SamlingType = bsItem.SamlingType;
            ouRecipeDtlInfo.DrugTaboos = bsItem.DrugTaboos;
            ouRecipeDtlInfo.DrugInstruction = bsItem.DrugInstruction;
            ouRecipeDtlInfo.DrugEfficacy = bsItem.DrugEfficacy;
            // Amount is quantity times price, e.g. 4 × 12.5 = 50, and IsModify marks the row as
            // changed.
            ouRecipeDtlInfo.Amount = ouRecipeDtlInfo.Totality * ouRecipeDtlInfo.PriceDiag;
            ouRecipeDtlInfo.IsModify = true;

            ouRecipeDtlInfo.Memo = bsItem.Memo;

            ouRecipeDtlInfo.TjLocationName = bsItem.TjLocationName;
            ouRecipeDtlInfo.TjLocationID = bsItem.TjLocationID;
            ouRecipeDtlInfo.LsRepType = lsRepType;

            ouRecipeDtlInfo.FeeMzId = bsItem.FeeMzId;

            // Only rows of type 3 copy the item Code; other types leave Code unset.
            if (lsRepType == 3)
            {
                ouRecipeDtlInfo.Code = bsItem.Code;
            }

            ouRecipeDtlInfo.VipLeftCount = count;
            ouRecipeDtlInfo.RecipeNum = recipeNum;
            ouRecipeDtlInfo.DrugFormId = bsItem.DrugFormId;
            ouRecipeDtlInfo.IsUsageItem = isUsageItem;
            ouRecipeDtlInfo.CookType = bsItem.CookType;

            return ouRecipeDtlInfo;
        }

        /// <summary>
        /// Fills TjItemRecordCollection for the chosen item. SelectedType.ID 1 matches records by
        /// TjItemCode, and 2 matches by GroupItemCode, using the service when there is no local
        /// record. Any other ID leaves the collection as it is.
        /// </summary>
        private void AddTjRecordList(BsItem tJBsItem)
        {
            try
            {
                if (tJBsItem == null)
                {
                    return;
                }
                if (SelectedType.ID == 1)
                {
                    //获取当前项目是否登记过
                    List<TjItemRecord> lstTestItems =
                        TjItemRecordAllList.FindAll(
                            t => t.TjItemCode == tJBsItem.Code);
                    if (lstTestItems.Count == 0)
                    {
                        // With no earlier record, a new collection holds the shared TjItemRecord
                        // object, with the item's code and name and empty Describe and TjResult.
                        // Because it is the same object, clearing the fields after Add still
                        // changes the listed entry.
                        TjItemRecordCollection = new ObservableCollection<TjItemRecord>();
                        TjItemRecord.TjItemCode = tJBsItem.Code;
                        TjItemRecord.ItemName = tJBsItem.Name;
                        TjItemRecordCollection.Add(TjItemRecord);
                        TjItemRecord.Describe = "";
                        TjItemRecord.TjResult = "";
                    }
                    else
                    {
                        TjItemRecordCollection = lstTestItems.ToObservableCollection();
                        // With earlier records, the shared TjItemRecord takes Describe and
                        // TjResult from the first match; Count > 0 means FirstOrDefault is never
                        // null here.
                        TjItemRecord.Describe = lstTestItems.FirstOrDefault().Describe;
                        TjItemRecord.TjResult = lstTestItems.FirstOrDefault().TjResult;
                    }
                }
                else if (SelectedType.ID == 2)
                {
                    //获取当前项目是否登记过
                    List<TjItemRecord> lstTestItems =
                        TjItemRecordAllList.FindAll(
                            t => t.GroupItemCode == tJBsItem.Code);
                    if (lstTestItems.Count == 0)
                    {
                        // With no local records for the group code, records come from the service
                        // by that code and the patient's Sex, so CurrentPatient must be set.
                        var res = Service.OuCharge.GetLstTjItemRecordByZuHeId(tJBsItem.Code, CurrentPatient.Sex);
                        TjItemRecordCollection = res.ToObservableCollection();
                    }
                    else
                    {
                        TjItemRecordCollection = lstTestItems.ToObservableCollection();
                    }
                }
                // Deep copies keep a snapshot of the collection and the record that later edits to
                // the live objects do not change.
                _oldTjItemRecordlist = TjItemRecordCollection.DeepClone() as ObservableCollection<TjItemRecord>;
                _oldTjItemRecord = TjItemRecord.DeepClone() as TjItemRecord;
            }
            catch (Exception)
            {
                throw;
            }
        }
        /// <summary>
        /// Sends a row to the collection for its type: 1 to TreatmentDtl, 3 to CheckDtl, 中药 and 西药
        /// to the tab picked by HerbIndex or WesternHerbIndex. An index out of range, or any other
        /// type, does nothing.
        /// </summary>
        private void GetAdditionalItem(OuRecipeDtl OuRecipeDtl)
        {
            // 不再新增已收费的项目时没有未收费的这一行
            if (OuRecipeDtl == null)
                return;
            if (OuRecipeDtl.LsRepType == 1)
            {
                ModifyOuRecipeDtl(TreatmentDtl, OuRecipeDtl, 1);
            }
            else if (OuRecipeDtl.LsRepType == 3)
            {
                ModifyOuRecipeDtl(CheckDtl, OuRecipeDtl, 3);
            }
            else if (OuRecipeDtl.LsRepType == (int)EnumLsRepType.中药)
            {
                if (HerbIndex >= 0 && ChineseHerbList.Count > HerbIndex)
                    ModifyOuRecipeDtl(ChineseHerbList[HerbIndex].ChineseHerbDtl, OuRecipeDtl, (int)EnumLsRepType.中药);
            }
            else if (OuRecipeDtl.LsRepType == (int)EnumLsRepType.西药)
            {
                if (WesternHerbIndex >= 0 && WesternHerbList.Count > WesternHerbIndex)
                    ModifyOuRecipeDtl(WesternHerbList[WesternHerbIndex].WestHerbDtl, OuRecipeDtl, (int)EnumLsRepType.西药);
            }
        }
        /// <summary>
        /// 出库的时候验证-入库明细并提示-ifInRK 是否需要验证入库是否多于0
        /// </summary>
        private void HuStores(OuRecipeDtl UspHuStoresDtl, int LsRepType, bool ifIsRK = true)
        {
            // This overload reads the house with IsActive alone, while the other two also require
            // ISWZGL. It warns for ten seconds and then deletes the detail row.
            BsHouse UspBs = DBClientService.Get<BsHouse>("LocationID =@0 and IsActive", new object[] { UserProfiles.LocationID });
            if (UspBs != null)
            {
                var UspOuRecipe =
                    _treatmentPlanInfo.RecipeDtlList
                        .Where(t => t.ItemID == UspHuStoresDtl.ItemID && t.LsRepType == LsRepType).FirstOrDefault();
                if (UspOuRecipe != null)
                {
                    // RecipeDtlTotality and HuStoresTotality are shared fields that other code
                    // reads after this call.
                    RecipeDtlTotality = UspOuRecipe.Totality;
                    List<HuStores> lstHuStores = DBClientService.GetList<HuStores>("ItemId = @0 and HouseId =@1 ", new object[] { UspHuStoresDtl.ItemID, UspBs.ID }).ToList();
                    // With ifIsRK true, an item that has no stock rows is skipped. With false, the
                    // empty list sums to 0, so any positive quantity triggers the warning.
                    if (ifIsRK && lstHuStores.Count == 0)
                    {
                        return;
                    }
                    HuStoresTotality = lstHuStores.Sum(t => t.StockNum);
                    // Example: recipe total 3 against stock 2 shows the message and removes the
                    // row; a total equal to stock passes.
                    if (RecipeDtlTotality > HuStoresTotality)
                    {
                        //【青霉素钠#0.8万U】处方总数【3.000000】库存剩余数【2.000000】，该项目库存不足？
                        FrmMessageRemind.Show(string.Format("【{0}】处方总数【{1}】库存剩余数【{2}】，该项目库存不足？", UspOuRecipe.ItemName, RecipeDtlTotality, HuStoresTotality), new TimeSpan(0, 0, 10));
                        ButtonDeleteHuStoresExecute(UspHuStoresDtl);//删除非药品明细
                    }
                }
            }
        }
        /// <summary>
        /// Same check by item id, but it picks the first active ISWZGL house and only warns,
        /// without deleting the row.
        /// </summary>
        private void HuStores(int itemid, int LsRepType, bool ifIsRK = true)
        {
            BsHouse UspBs = DBClientService.GetList<BsHouse>("LocationID =@0 and IsActive and ISWZGL", new object[] { UserProfiles.LocationID }).FirstOrDefault();
            if (UspBs == null)
                return;
            OuRecipeDtl UspOuRecipe =
                      _treatmentPlanInfo.RecipeDtlList
                          .Where(t => t.ItemID == itemid && t.LsRepType == LsRepType).FirstOrDefault();
            if (UspOuRecipe == null)
            {
                return;
            }
            RecipeDtlTotality = UspOuRecipe.Totality;
            List<HuStores> lstHuStores = DBClientService.GetList<HuStores>("ItemId = @0 and HouseId =@1 ", new object[] { itemid, UspBs.ID }).ToList();
            if (ifIsRK && lstHuStores.Count == 0)
            {
                return;
            }
            HuStoresTotality = lstHuStores.Sum(t => t.StockNum);
            if (RecipeDtlTotality > HuStoresTotality)
            {
                FrmMessageRemind.Show(string.Format("【{0}】处方总数【{1}】库存剩余数【{2}】，该项目库存不足？", UspOuRecipe.ItemName, RecipeDtlTotality, HuStoresTotality), "系统提示");
            }
        }

        /// <summary>
        /// 根据物品获得该物品的库存
        /// </summary>
        /// <param name="itemId"></param>
        /// <param name="ifIsRK"></param>
        /// <returns></returns>
        private double HuStores(int itemId, bool ifIsRK = true)
        {
            // Returns the summed StockNum for the item at the user's ISWZGL house and also stores
            // it in HuStoresTotality. No house or no stock rows give 0, the same value as stock
            // that sums to zero.
            BsHouse UspBs = DBClientService.Get<BsHouse>("LocationID =@0 and IsActive and ISWZGL", new object[] { UserProfiles.LocationID });
            if (UspBs != null)
            {
                List<HuStores> lstHuStores = DBClientService.GetList<HuStores>("ItemId = @0 and HouseId =@1 ", new object[] { itemId, UspBs.ID }).ToList();
                if (ifIsRK && lstHuStores.Count == 0)
                {
                    return 0;
                }
                HuStoresTotality = lstHuStores.Sum(t => t.StockNum);
                return HuStoresTotality;
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// 修改急诊处理单项目明细数量
        /// </summary>
        /// <param name="OuRecipeDtlObservableCollection"></param>
        /// <param name="lsRepType"></param>
        /// <param name="OuRecipeDtl"></param>
        private void ModifyOuRecipeDtl(ObservableCollection<AlneDor.Model.OuRecipeDtl> OuRecipeDtlObservableCollection, OuRecipeDtl OuRecipeDtl, int lsRepType)
        {
            // Only the first row with the same ItemID that has CanModify and is not IsCharged is
            // replaced; break stops after it.
            for (var i = 0; i < OuRecipeDtlObservableCollection.Count; i++)
            {
                // 已收费的行不动（同项目再开的在另一行）
                if (OuRecipeDtlObservableCollection[i].ItemID == OuRecipeDtl.ItemID &&
                     OuRecipeDtlObservableCollection[i].CanModify==true && !OuRecipeDtlObservableCollection[i].IsCharged)
                {
                    // For 西药, AlterWestRecipe runs before Amount is computed, because it can
                    // change GroupNum, Dosage, Totality and Days.
                    if (lsRepType == (int)EnumLsRepType.西药)
                    {
                        AlterWestRecipe(OuRecipeDtlObservableCollection, OuRecipeDtl, lsRepType, i);
                    }
                    OuRecipeDtl.Amount = OuRecipeDtl.Totality * OuRecipeDtl.PriceDiag;
                    OuRecipeDtl.IsModify = true;
                    // Editing a row clears its IsRed flag and sets MemoOperID back to 0.
                    if (OuRecipeDtl.IsRed)
                    {
                        OuRecipeDtl.IsRed = false;
                        OuRecipeDtl.MemoOperID = 0;
                    }
                    OuRecipeDtlObservableCollection.Remove(OuRecipeDtlObservableCollection[i]);
                    // The incoming object takes the old row's place at index i, and the old object
                    // leaves the collection.
                    OuRecipeDtlObservableCollection.Insert(i, OuRecipeDtl);
                    AddOuRecipeDtl(OuRecipeDtl, lsRepType);
                    // Type 1 passes the row's UsageId; every other type passes ChangeIndex
                    // together with the 西药 type.
                    if (lsRepType == 1)
                        CheckAndCorrectUsageItem(OuRecipeDtl.UsageId, lsRepType);
                    else
                        CheckAndCorrectUsageItem(ChangeIndex, (int)EnumLsRepType.西药);
                    Collect();
                    break;
                }
            }
        }

        private void AlterWestRecipe(ObservableCollection<AlneDor.Model.OuRecipeDtl> OuRecipeDtlObservableCollection, OuRecipeDtl OuRecipeDtl, int lsRepType, int i)
        {
            // Finds the first line in the same group to compare against, when the group holds
            // another item.
            var firstInfo = FirstOfGroupWithOtherItem(OuRecipeDtlObservableCollection, OuRecipeDtl);
            // Group checks run only when a first line with another item exists and GroupNum is
            // above 0. UpdateItemTotality runs in every case.
            if (firstInfo != null && firstInfo.GroupNum > 0)
            {
                // If the edited row sits where the group's first line is, its frequency, usage and
                // days spread to the group; otherwise the user decides whether it leaves the group
                // or the group follows it.
                if (OuRecipeDtlObservableCollection.IndexOf(firstInfo) == i)
                {
                    VerifyFirstOuRecipeDtlIsDifference(OuRecipeDtlObservableCollection, OuRecipeDtl, lsRepType);
                }
                else if (OuRecipeDtlObservableCollection.Contains(firstInfo))
                {
                    CurrentRecipeDtlIsNotDifference(OuRecipeDtlObservableCollection, OuRecipeDtl, firstInfo);
                }
                UpdateItemDrugForm(OuRecipeDtl);
            }
            UpdateItemTotality(OuRecipeDtl);
        }
        /// <summary>
        /// 验证第一条明细是否有不同
        /// </summary>
        /// <param name="OuRecipeDtlObservableCollection"></param>
        /// <param name="OuRecipeDtl"></param>
        /// <param name="lsRepType"></param>
        private void VerifyFirstOuRecipeDtlIsDifference(ObservableCollection<AlneDor.Model.OuRecipeDtl> OuRecipeDtlObservableCollection, OuRecipeDtl OuRecipeDtl, int lsRepType)
        {
            // Only rows in the group whose FrequencyId differs get the current FrequencyId,
            // UsageId and Days. Rows with the same frequency keep their own usage and days.
            for (var n = 0; n < OuRecipeDtlObservableCollection.Count; n++)
            {
                if (OuRecipeDtlObservableCollection[n].GroupNum == OuRecipeDtl.GroupNum &&
                    (OuRecipeDtlObservableCollection[n].FrequencyId != OuRecipeDtl.FrequencyId ))
                {
                    //首行与当前不一致的项目全部修正
                    var tempOuRecipeDtl = OuRecipeDtlObservableCollection[n];
                    tempOuRecipeDtl.FrequencyId = OuRecipeDtl.FrequencyId;
                   tempOuRecipeDtl.UsageId = OuRecipeDtl.UsageId;
                    tempOuRecipeDtl.Days = OuRecipeDtl.Days;

                    // Remove and insert at the same index raise change notifications for the
                    // edited row, and AddOuRecipeDtl updates the master list to match.
                    OuRecipeDtlObservableCollection.Remove(OuRecipeDtlObservableCollection[n]);
                    OuRecipeDtlObservableCollection.Insert(n, tempOuRecipeDtl);
                    AddOuRecipeDtl(tempOuRecipeDtl, lsRepType);
                }
            }
        }
        /// <summary>
        /// 当前明细与首行存在不同
        /// </summary>
        /// <param name="OuRecipeDtlObservableCollection"></param>
        /// <param name="OuRecipeDtl"></param>
        /// <param name="firstInfo"></param>
        private void CurrentRecipeDtlIsNotDifference(ObservableCollection<AlneDor.Model.OuRecipeDtl> OuRecipeDtlObservableCollection, OuRecipeDtl OuRecipeDtl, OuRecipeDtl firstInfo)
        {
            // Only the first difference found is named, checked in this order: frequency, usage,
            // days. If none differ, nothing happens.
            var differenceCode = string.Empty;
            if (OuRecipeDtl.FrequencyId != firstInfo.FrequencyId)
            {
                differenceCode = "频率";
            }
            else if (OuRecipeDtl.UsageId != firstInfo.UsageId)
            {
                differenceCode = "用法";
            }
            else if (OuRecipeDtl.Days != firstInfo.Days)
            {
                differenceCode = "天数";
            }

            if (differenceCode != string.Empty)
            {
                var result = FrmMessageBox.ShowDialog(string.Format("【{0}】不一致，是否修改组号？", differenceCode),
                    "系统提示");
                if (result == true)
                {
                    // Example: groups numbered 1 to 3 make the row group 4, which splits it from
                    // the first line.
                    OuRecipeDtl.GroupNum = OuRecipeDtlObservableCollection.Max(t => t.GroupNum) + 1;//修改组号
                }
                else
                {
                    //修改成一致
                    //首行与当前不一致的项目全部修正
                    OuRecipeDtlObservableCollection.ToList().ForEach(t =>
                    {
                        if (t.GroupNum == OuRecipeDtl.GroupNum)
                        {
                            t.Days = OuRecipeDtl.Days;
                            t.UsageId = OuRecipeDtl.UsageId;
                            t.FrequencyId = OuRecipeDtl.FrequencyId;
                            t.FrequencyName = OuRecipeDtl.FrequencyName;
                        }
                    });

                    // The western herb tab holding this collection receives a deep copy of it.
                    WesternHerbList.Foreach((item, index) =>
                    {
                        // The match is by reference, so only the tab that holds this exact
                        // collection gets the deep copy. The caller goes on editing the collection
                        // it was given.
                        if (item.WestHerbDtl == OuRecipeDtlObservableCollection)
                            item.WestHerbDtl = OuRecipeDtlObservableCollection.DeepClone() as ObservableCollection<AlneDor.Model.OuRecipeDtl>;
                    });

                    // ChangeIndex -1 reaches CheckAndCorrectUsageItem through ModifyOuRecipeDtl.
                    ChangeIndex = -1;//重新计算组号
                }
            }
        }
        /// <summary>
        /// 修正药物剂型
        /// </summary>
        /// <param name="OuRecipeDtl"></param>
        private void UpdateItemDrugForm(OuRecipeDtl OuRecipeDtl)
        {
            // With a drug form set and its name equal to the literal here, Dosage drops its
            // fraction, e.g. 1.5 becomes 1. A DrugFormId of 0 or a missing form leaves Dosage as
            // it is.
            if (OuRecipeDtl.DrugFormId > 0)
            {
                var drugFormModel = DBClientService.GetModelByID<BsDrugForm>(OuRecipeDtl.DrugFormId);
                if (drugFormModel != null)
                {
                    if (drugFormModel.Name == "针剂")
                    {
                        OuRecipeDtl.Dosage = Math.Truncate(OuRecipeDtl.Dosage);
                    }
                }
            }
        }
        /// <summary>
        /// 修正药品总量
        /// </summary>
        /// <param name="OuRecipeDtl"></param>
        private void UpdateItemTotality(OuRecipeDtl OuRecipeDtl)
        {
            // The first branch runs when _allTreatmentDtlList has a row for this item with a
            // different Totality, meaning the quantity was changed. Days are then worked out from
            // the quantity, or the quantity is put back.
            if (_allTreatmentDtlList.Count(t => t.ItemID == OuRecipeDtl.ItemID && t.Totality != OuRecipeDtl.Totality) != 0)
            {
                //累加并按照规则重新计算
                bool flag = true;
                // The checks add up to one flag, so more than one message can show. Any failed
                // check puts Totality back to the first stored row's value, which exists because
                // the count above was not zero.
                if (OuRecipeDtl.Totality <= 0 || OuRecipeDtl.Dosage <= 0)
                {
                    FrmMessageRemind.Show("数量或用量不能小于零或等于零！");
                    flag = false;
                }
                var objTotal = _allTreatmentDtlList.FirstOrDefault(t => t.ItemID == OuRecipeDtl.ItemID).Totality;
                if (OuRecipeDtl.FrequencyId == 0)
                {
                    FrmMessageRemind.Show("请维护项目频率！");
                    flag = false;
                }
                else if (OuRecipeDtl.UnitDiagId == 0 || OuRecipeDtl.UnitTakeId == 0)
                {
                    FrmMessageRemind.Show("请维护项目单位！");
                    flag = false;
                }
                if (flag)
                {
                    SetRecipeBsUnitRatioAndBsFrequency(OuRecipeDtl);
                }
                else
                {
                    OuRecipeDtl.Totality = objTotal;
                }
            }
            else
            {
                // Convert.ToInt32 rounds to nearest, with .5 going to even. So 2.3 gives 0.3 and
                // takes this branch, 2.5 gives 0.5 and also takes it, and 2.7 gives -0.3 and goes
                // to recalculation. Whole numbers give 0.
                if ((OuRecipeDtl.Totality - Convert.ToInt32(OuRecipeDtl.Totality)) > 0 && 
                    ((OuRecipeDtl.Totality - Convert.ToInt32(OuRecipeDtl.Totality)) < 1 ))
                {
                    OuRecipeDtl.Totality = OuRecipeDtl.Totality;
                    // HuStores also sets HuStoresTotality, which is what the quantity is compared
                    // with; a result of 0 skips the warning.
                    var YHStore = HuStores(OuRecipeDtl.ItemID, true);
                    if (YHStore != 0)
                    {
                        if (OuRecipeDtl.Totality > HuStoresTotality)
                        {
                            FrmMessageRemind.Show(string.Format("【{0}】处方总数【{1}】库存剩余数【{2}】，该项目库存不足？", OuRecipeDtl.ItemName, OuRecipeDtl.Totality, HuStoresTotality), "系统提示");
                        }
                    }
                }
                else
                {
                    // Quantity is worked out again from days, dosage, frequency and units. A
                    // changed result is stored and its stock checked; an unchanged result is still
                    // checked when Days is 0.
                    var totality = Utils.GetYpTotality(OuRecipeDtl.ItemID, OuRecipeDtl.Days, OuRecipeDtl.Dosage,
                    OuRecipeDtl.FrequencyId, OuRecipeDtl.UnitDiagId, OuRecipeDtl.UnitTakeId, OuRecipeDtl.Totality, UserProfiles.LocationID);
                    if (OuRecipeDtl.Totality != totality)
                    {
                        OuRecipeDtl.Totality = totality;
                        var YHStore = HuStores(OuRecipeDtl.ItemID, true);
                        if (YHStore != 0)
                        {
                            if (OuRecipeDtl.Totality > HuStoresTotality)
                            {
                                FrmMessageRemind.Show(string.Format("【{0}】处方总数【{1}】库存剩余数【{2}】，该项目库存不足？", OuRecipeDtl.ItemName, OuRecipeDtl.Totality, HuStoresTotality), "系统提示");
                            }
                        }
                    }
                    else if (OuRecipeDtl.Days == 0)
                    {
                        var YHStore = HuStores(OuRecipeDtl.ItemID, true);
                        if (YHStore != 0)
                        {
                            if (OuRecipeDtl.Totality > HuStoresTotality)
                            {
                                FrmMessageRemind.Show(string.Format("【{0}】处方总数【{1}】库存剩余数【{2}】，该项目库存不足？", OuRecipeDtl.ItemName, OuRecipeDtl.Totality, HuStoresTotality), "系统提示");
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Days = Round(Ceiling(DrugRatio × Totality) / (Times × Dosage)). Example: ratio 10,
        /// Totality 2, Times 3, Dosage 2 gives 20 / 6 = 3.33, so 3 days. With no ratio row or no
        /// frequency, Days stays as it was.
        /// </summary>
        private static void SetRecipeBsUnitRatioAndBsFrequency(OuRecipeDtl OuRecipeDtl)
        {
            double totality = OuRecipeDtl.Totality;
            var bsUnitRatio = DBClientService.GetList<BsUnitRatio>("ItemId = @0  && UnitId2 = @1 && UnitId1 = @2", new object[] { OuRecipeDtl.ItemID, OuRecipeDtl.UnitDiagId, OuRecipeDtl.UnitTakeId });
            var bsFrequency = DBClientService.GetModelByID<BsFrequency>(OuRecipeDtl.FrequencyId);
            if (bsUnitRatio.Count > 0 && bsFrequency != null)
            {
                var ds = bsUnitRatio.First().DrugRatio;
                var days = bsFrequency.Days;
                var daystemp = Math.Ceiling(ds * totality);
                double daystemp1 = Math.Round(daystemp / (bsFrequency.Times * OuRecipeDtl.Dosage));
                OuRecipeDtl.Days = Convert.ToInt32(daystemp1);
            }
        }


        private void HowManyChanged()
        {
            // A change in the number of doses changes the 中药 totals, so everything is added up
            // again.
            Collect();
        }
        /// <summary>
        /// 欠费列表
        /// </summary>
        private void PatDefaultCost()
        {
            // With no patient, DefaultCost keeps its value. Otherwise the latest invoice's
            // CurrentArrears, if above 0, triggers a reminder and is stored; in any other case
            // DefaultCost becomes 0.
            if (CurrentPatient == null) { return; }
            OuInvoice ouinvote = Service.OuCharge.GetOuInvoiceMax(CurrentPatient.PatId,
                 UserProfiles.LocationID);
            if (ouinvote != null && ouinvote.CurrentArrears > 0)
            {
                FrmMessageRemind.Show("该病人有欠款记录");
                DefaultCost = ouinvote.CurrentArrears;
            }
            else
            {
                DefaultCost = 0;
            }
        }

        /// <summary>
        /// 统计方法
        /// </summary>
        protected override void Collect()
        {

            FujAmount = FujiaTreatmentDtl.Sum(t => t.Amount);//附加费
            TreAmount = TreatmentDtl.Sum(t => t.Amount);//治疗费
            CkAmount = CheckDtl.Sum(t => t.Amount);//检查费
            double HerLeftAmount = 0; //中药欠费
            //中药合计
            foreach (var info in ChineseHerbList)
            {
                // Each 中药 tab counts as its row sum times HowMany, e.g. 30 × 7 = 210. HowMany is
                // also copied to the _allTreatmentDtlList rows whose RecipeId matches the tab's
                // recipe.
                HerLeftAmount += info.ChineseHerbDtl.Sum(t => t.Amount) * info.HerbOuRecipe.HowMany;//中药费
              
                foreach (var item in _allTreatmentDtlList)
                {
                    if (item.RecipeId != info.HerbOuRecipe.ID)
                        continue;
                    item.HowMany = info.HerbOuRecipe.HowMany;
                }
            }
            double WesLeftAmount = 0; //西药费
            //西药合计
            foreach (var info in WesternHerbList)
            {
                WesLeftAmount += info.WestHerbDtl.Sum(t => t.Amount);
            }

            HerAmount = HerLeftAmount;
            WesternAmount = WesLeftAmount;
            // BeforeAmount is the sum of treatment, check, 中药, 西药 and extra-fee amounts, before
            // any discount.
            BeforeAmount = TreAmount + CkAmount + HerAmount + WesternAmount + FujAmount;//优惠前金额

            #region 获得病人的欠费记录

            // Arrears are set back to 0 and reread from the service on every call, with no
            // reminder. A null patient leaves 0.
            DefaultCost = 0;
            if (CurrentPatient == null) { return; }
            OuInvoice ouinvote = Service.OuCharge.GetOuInvoiceMax(CurrentPatient.PatId,
                 UserProfiles.LocationID);
            DefaultCost = ouinvote != null ? ouinvote.CurrentArrears : 0;

            #endregion
        }

        /// <summary>
        /// 控制用法字段是否可选
        /// </summary>
        /// <param name="param"></param>
        private void UsageItemSelectionChanged(object param)
        {
            // Only a boxed int changes ChangeIndex; any other value is ignored.
            if (param is int)
            {
                ChangeIndex = int.Parse(param.ToString());
            }
        }
    }
}
