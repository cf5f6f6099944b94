/*
 * Builds and edits the prescription detail rows of an outpatient treatment plan, and keeps
 * TreatmentPlanInfo's recipe headers, detail rows, exam records and pending-deletion ID lists in
 * step with the grid collections for each row type. SetUspOuRecipeDtl creates new rows.
 * SetOuRecipe and SetHerbRecipeAndChin add or drop recipe headers. ButtonDeleteClickExecute checks
 * permission, ownership, completion, execution and charge state, then sends the row to the removal
 * helpers. Cell edits are routed by LsRepType, with herb-type rows going to the entry picked by
 * HerbIndex, WesternHerbIndex or NutrientIndex. The two HuStores overloads compare a row's
 * quantity with summed stock and share the RecipeDtlTotality and HuStoresTotality fields.
 */
namespace AlneDor.ViewModel.OuPatient
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Xml.Linq;
    using System.Data;
    using System.Data.SqlClient;
    using System.Collections.ObjectModel;
    using System.Windows.Controls;
    using System.Windows.Threading;
    using AlneDor.MvvmFrame.Auxiliary;
    using AlneDor.Model;
    using AlneDor.Model.Parameter;
    using AlneDor.Model.Custom;
    using AlneDor.Config;
    using AlneDor.Config.Service;
    using AlneDor.Config.Common;
    using AlneDor.Toolkit;
    using AlneDor.Client.Base;
    using AlneDor.ViewModel.Presenter;
    using AlneDor.Framework.Services;
    using AlneDor.Utilities;

    public partial class FrmTreatmentViewModelNew : ViewModelBase
    {
        #region 私有方法
        /// <summary>
        /// 添加体检项目检查记录表
        /// </summary>
        /// <param name="bsItem">项目</param>
        private void AddTjRecordList(BsItem bsItem)
        {
            // Gathers the member entries of the group whose GroupCode equals the item's code; an
            // item with no group entries yields only the single group record below.
            var GroupItemList = BsTjGroupList.FindAll(t => t.GroupCode == bsItem.Code);
            // The group record has IsGroup true and both codes set to the item code; DefaultResult
            // and SourceId come from the locally cached BsTjItem with that code, so TjResult is
            // null and SourceId is 0 when nothing is cached.
            var _TjItemRecord = new TjItemRecord()
            {
                GroupItemCode = bsItem.Code,
                IsGroup = true,
                TjItemCode = bsItem.Code,
                TjResult = UtilsLocCache.GetCacheEntity<BsTjItem>(a => a.Code == bsItem.Code)?.DefaultResult,
                TjLocationID = bsItem.TjLocationID,
                ItemId = bsItem.ID,
                SourceId = UtilsLocCache.GetCacheEntity<BsTjItem>(a => a.Code == bsItem.Code)?.SourceId ?? 0
            };
            TreatmentPlanInfo.TjRecordList.Add(_TjItemRecord);

            // Adds one child record per group entry, tied to the group through GroupItemCode and
            // carrying the parent item's ID and location, which is what RemoveTjItemRecord later
            // matches on; for example a group with three entries adds four records in all.
            foreach (var item in GroupItemList)
            {
                var _TjItemRecordTmp = new TjItemRecord()
                {
                    GroupItemCode = bsItem.Code,
                    IsGroup = false,
                    TjItemCode = item.TjItemCode,
                    TjResult = UtilsLocCache.GetCacheEntity<BsTjItem>(a => a.Code == item.TjItemCode)?.DefaultResult,
                    TjLocationID = bsItem.TjLocationID,
                    ItemId = bsItem.ID,
                    SourceId = UtilsLocCache.GetCacheEntity<BsTjItem>(a => a.Code == item.TjItemCode)?.SourceId ?? 0
                };
                TreatmentPlanInfo.TjRecordList.Add(_TjItemRecordTmp);
            }
            // Fill is applied to the whole TjRecordList after the new records are in, with the
            // current patient's PatId, CurrentPatient.ID and the current time under the names
            // PatID, MzRegId and OperTime.
            TreatmentPlanInfo.TjRecordList.Fill("PatID", CurrentPatient.PatId);
            TreatmentPlanInfo.TjRecordList.Fill("MzRegId", CurrentPatient.ID);
            TreatmentPlanInfo.TjRecordList.Fill("OperTime", DateTime.Now);
        }
        #endregion
        #region 设置处方单
        /// <summary>
        /// 设置处方单
        /// </summary>
        /// <param name="bsItem">项目</param>
        /// <param name="groupNum">分组</param>
        /// <returns>处方单Model</returns>
        private UspOuRecipeDtl SetUspOuRecipeDtl(BsItem bsItem, int groupNum = 0, int lsRepType = 0,double oldCount=0,String recipeNum="",double Totality = 0, bool isUsageItem=false)
        {
            int leftCount = 0;
            int vipLeftCount = 0;
            // The VIP reckoning entry is matched by item ID; without one, VipLeftCount stays 0.
            // With one, the remaining count is TotalCount minus ConsumeCount, for example 10
            // bought and 3 used leaves 7.
            var reckoningCharge = LstVipReckoningCharge.Find(p => p.ItemId == bsItem.ID);
            if(reckoningCharge!=null)
            {
                vipLeftCount = reckoningCharge.TotalCount - reckoningCharge.ConsumeCount;
                //重新计算项目剩余数量
                var oldCounts = Convert.ToInt32(oldCount);
                leftCount = vipLeftCount - oldCounts;
            }
            
            var newUspOuRecipeDtl = new UspOuRecipeDtl();
            newUspOuRecipeDtl.Name = bsItem.Name;

            newUspOuRecipeDtl.ItemID = bsItem.ID;
            newUspOuRecipeDtl.PriceDiag = bsItem.PriceDiag;
            newUspOuRecipeDtl.UnitDiag = bsItem.UnitDiag;
            newUspOuRecipeDtl.UnitDiagID = bsItem.UnitDiagId;
            newUspOuRecipeDtl.UnitTakeId = bsItem.UnitTakeId;
            newUspOuRecipeDtl.UnitTakeName = bsItem.UnitTakeName;
            // A positive Totality argument overrides the item's default quantity; 0, the default,
            // or a negative value keeps bsItem.Totality.
            if (Totality > 0)
                newUspOuRecipeDtl.Totality = Totality;
            else
                newUspOuRecipeDtl.Totality = bsItem.Totality;
            // A Dosage of 0 on the item is replaced by 1, so a new row never starts with zero
            // dosage.
            newUspOuRecipeDtl.Dosage = bsItem.Dosage == 0 ? 1 : bsItem.Dosage;
            newUspOuRecipeDtl.Days = bsItem.Days;
            newUspOuRecipeDtl.UsageId = bsItem.UsageId;
            newUspOuRecipeDtl.FrequencyId = bsItem.FrequencyId;
            newUspOuRecipeDtl.Spec = bsItem.Spec;
            newUspOuRecipeDtl.GroupNum = groupNum;
            // OldPriceDiag keeps the item price beside PriceDiag, VipPriceDiag holds the item's
            // VIP price, and DiscDiag starts at 100.
            newUspOuRecipeDtl.OldPriceDiag = bsItem.PriceDiag;
            newUspOuRecipeDtl.VipPriceDiag = bsItem.VIPPrice;
            newUspOuRecipeDtl.DiscDiag = 100;
            newUspOuRecipeDtl.SamlingType = bsItem.SamlingType;

            // Amount is worked out here from the final Totality and price, for example Totality 2
            // at PriceDiag 30 gives 60.
            newUspOuRecipeDtl.Amount = newUspOuRecipeDtl.Totality * newUspOuRecipeDtl.PriceDiag;
            newUspOuRecipeDtl.IsModify = true;
            newUspOuRecipeDtl.Memo = bsItem.Memo;
            newUspOuRecipeDtl.TjLocationName = bsItem.TjLocationName;
            newUspOuRecipeDtl.TjLocationID = bsItem.TjLocationID;
            newUspOuRecipeDtl.Duration = bsItem.Duration;
            newUspOuRecipeDtl.LsRepType = lsRepType;
            newUspOuRecipeDtl.FeeMzId = bsItem.FeeMzId;
            // Code is copied only for Unit rows; RemovefjUspOuRecipeDtl looks up the exam item by
            // this Code, so rows of other types carry no code for that lookup.
            if (lsRepType == (int)EnumLsRepType.Unit)
            {
                newUspOuRecipeDtl.Code = bsItem.Code;
            }
            // VipLeftCount stores the plain remaining count from the reckoning, with no allowance
            // for oldCount.
            newUspOuRecipeDtl.VipLeftCount = vipLeftCount;

            // RemoveUspOuRecipeDtl matches herb-type rows against the plan's detail list by
            // ItemID, RecipeNum and IsUsageItem, so these two values decide which detail row a
            // later deletion removes.
            newUspOuRecipeDtl.RecipeNum = recipeNum;
            newUspOuRecipeDtl.DrugFormId = bsItem.DrugFormId;
            newUspOuRecipeDtl.IsUsageItem = isUsageItem;

            return newUspOuRecipeDtl;

        }
        #endregion

        #region 设置门诊处方
        /// <summary>
        /// 设置门诊处方
        /// </summary>
        /// <param name="uspOuRecipeDtlList">处方集合</param>
        /// <param name="repType">项目类型</param>
        private void SetOuRecipe(ObservableCollection<UspOuRecipeDtl> uspOuRecipeDtlList, int repType)
        {
            // A non-empty list makes sure one recipe header of this type exists: if RecipeList
            // already holds one nothing changes, otherwise a new OuRecipe with HowMany 1 and
            // IsPriority false is added.
            if (uspOuRecipeDtlList != null && uspOuRecipeDtlList.Count > 0)
            {
                foreach (var recipe in TreatmentPlanInfo.RecipeList)
                {
                    var temp = recipe;

                    if (temp.LsRepType == repType)
                        return;
                }

                var ouRecipe = new OuRecipe();
                ouRecipe.HowMany = 1;
                ouRecipe.IsPriority = false;
                ouRecipe.LsRepType = repType;

                TreatmentPlanInfo.RecipeList.Add(ouRecipe);
            }
            else
            {
                // A null or empty list drops the first recipe header of this type. A saved header
                // (ID above 0) goes into DelRecipeIDs only when the database holds no OuRecipeDtl
                // rows for it, for example header 15 with zero detail rows; the header leaves
                // RecipeList either way.
                foreach (var recipe in TreatmentPlanInfo.RecipeList)
                {
                    var temp = recipe;

                    if (temp.LsRepType == repType)
                    {
                        if (temp.ID > 0)
                        {
                            var list = DBClientService.GetList<OuRecipeDtl>("RecipeId =@0", temp.ID);
                            if (list.Count == 0)
                                TreatmentPlanInfo.DelRecipeIDs.Add(temp.ID);
                        }
                        TreatmentPlanInfo.RecipeList.Remove(temp);

                        // Returning right after the removal stops the loop over the collection it
                        // has just changed, and means at most one header is dropped per call.
                        return;
                    }
                }
            }
        }
        #endregion

        #region 设置中草药处方及中药明细
        /// <summary>
        /// 设置中草药处方及中药明细
        /// </summary>
        private void SetHerbRecipeAndChin()
        {
            // Each Chinese herb entry contributes its recipe header and its ChineseHerbChin
            // record, while western and nutrient entries contribute only headers; entries are
            // appended without checking whether they are already present, so every call adds them
            // again.
            foreach (var herb in ChineseHerbList)
            {
                TreatmentPlanInfo.RecipeList.Add(herb.HerbOuRecipe);
                TreatmentPlanInfo.RecipeChinList.Add(herb.ChineseHerbChin);
            }

            foreach (var herb in WesternHerbList)
            {
                var temp = herb;
                TreatmentPlanInfo.RecipeList.Add(temp.HerbOuRecipe);
            }



            foreach (var herb in NutrientHerbList)
            {
                var temp = herb;
                TreatmentPlanInfo.RecipeList.Add(temp.HerbOuRecipe);
            }
        }
        #endregion

        #region 数据更改设置
        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="parameter">uspOuRecipeDtl</param>
        private void ButtonDeleteClickExecute(object parameter)
        {
            // The module permission check comes first; without the 删除/作废 right nothing else is
            // examined.
            if (!IsCanAccessThisModule("门诊就诊", "门诊就诊", "删除/作废"))
            {
                MessageBox.Show("你没有权限使用删除功能,请与系统管理员联系！", "系统提示");
                return;
            }
            if (parameter != null && parameter is UspOuRecipeDtl)
            {
                UspOuRecipeDtl uspOuRecipeDtl = parameter as UspOuRecipeDtl;
                // A saved row (ID not 0) may only be deleted by the doctor whose DoctorID is on
                // the row, unless the user code equals the fixed value checked here; unsaved rows
                // skip this check.
                if (uspOuRecipeDtl.ID != 0 )
                {
                    if (Config.UserProfiles.UserCode!="999999" && uspOuRecipeDtl.DoctorID != Config.UserProfiles.DoctorID)
                    {
                        FrmMessageRemind.Show("你没有权限对该项目进行删除！");
                        return;
                    }
                }
             
                // For saved Unit rows the exam records stored under that detail ID are read, and
                // only the first record's IsOver decides whether the item counts as completed.
                if (uspOuRecipeDtl.RecipeDtlId > 0 && uspOuRecipeDtl.LsRepType == (int)EnumLsRepType.Unit)
                {
               
                    var TjItemRecordList = DBClientService.GetList<TjItemRecord>("OuRecipeDtlID =@0",uspOuRecipeDtl.RecipeDtlId);
                    if (TjItemRecordList.Count > 0)
                    {
                        var IsOver = TjItemRecordList.FirstOrDefault().IsOver;
                        if (IsOver)
                        {

                            FrmMessageRemind.Show("该项目已完成不允许删除！如需删除请联系健康管理师取消完成！");
                            return;
                        }
                    }
                        

                }
                // Executed lines are rejected before charged ones, and both checks come before the
                // confirmation dialog.
                // 执行过几次（未执行完）的也不能删
                if (uspOuRecipeDtl.IsAttach || (uspOuRecipeDtl.RecipeDtlId > 0 && Config.Service.DBClientService.GetList<BsExecutiveorder>("Ourecipedtlid = @0 and IsExecutive", uspOuRecipeDtl.RecipeDtlId).Count > 0))
                {
                    FrmMessageRemind.Show("该项目已经执行不允许删除！");
                    return;
                }
                if (uspOuRecipeDtl.IsCharge)
                {
                    FrmMessageRemind.Show("该项目已经收费不允许删除！");
                    return;
                }
                // The user is asked to confirm only after every check passes; declining leaves all
                // lists untouched.
                if (FrmMessageBox.ShowDialog(string.Format("您确定要删除项目【{0}】？", uspOuRecipeDtl.Name), "系统提示") == false)
                    return;
                // From here the deletion goes ahead: WestHerbIsChange is set for every row type,
                // and _isSave is cleared only when the row had been saved.
                WestHerbIsChange = true;
                if (uspOuRecipeDtl.ID != 0)
                    _isSave = false;
                // Each row type is removed from its own grid collection. Herb types use the
                // currently indexed herb entry, and when that index is out of range nothing is
                // removed but Collect still runs.
                if (uspOuRecipeDtl.LsRepType == (int)EnumLsRepType.Treatment)
                    RemoveUspOuRecipeDtl(TreatmentDtl, uspOuRecipeDtl);
                else if (uspOuRecipeDtl.LsRepType == (int)EnumLsRepType.Physiotherapy)
                    RemoveUspOuRecipeDtl(PhysiotherapyDtl, uspOuRecipeDtl);
                else if (uspOuRecipeDtl.LsRepType == (int)EnumLsRepType.Unit)
                {
                    // For Unit rows the lab-source quantities are taken off the plan's detail rows
                    // before the row itself is removed, and the row's exam records are dropped
                    // only when Flag is 1.
                    RemovefjUspOuRecipeDtl(CheckDtl, uspOuRecipeDtl);
                    RemoveUspOuRecipeDtl(CheckDtl, uspOuRecipeDtl);
                    if (Flag == 1)
                    {
                        RemoveTjItemRecord(uspOuRecipeDtl);
                    }
                }
                else if (uspOuRecipeDtl.LsRepType == (int)EnumLsRepType.ChineseHerb)
                {
                    if (HerbIndex >= 0 && ChineseHerbList.Count > HerbIndex)
                        RemoveUspOuRecipeDtl(ChineseHerbList[HerbIndex].ChineseHerbDtl, uspOuRecipeDtl);
                }
                else if (uspOuRecipeDtl.LsRepType == (int)EnumLsRepType.WesternHerb)
                {
                    if (WesternHerbIndex >= 0 && WesternHerbList.Count > WesternHerbIndex)
                    {
                        RemoveUspOuRecipeDtl(WesternHerbList[WesternHerbIndex].WestHerbDtl, uspOuRecipeDtl);
                        // For western herbs CheckAndCorrectUsageItem is called with the same index
                        // right after the removal.
                        CheckAndCorrectUsageItem(WesternHerbIndex);
                        WestHerbIsChange = true;
                    }
                }
                else if (uspOuRecipeDtl.LsRepType == (int)EnumLsRepType.Other)
                {
                    RemoveUspOuRecipeDtl(OtherItemDtl, uspOuRecipeDtl);
                }
                else if (uspOuRecipeDtl.LsRepType == (int)EnumLsRepType.NutrientHerb)
                {
                    if (NutrientIndex >= 0 && NutrientHerbList.Count > NutrientIndex)
                    {
                        RemoveUspOuRecipeDtl(NutrientHerbList[NutrientIndex].WestHerbDtl, uspOuRecipeDtl);
                    }
                }
                // Collect runs after every confirmed deletion, whichever branch removed the row.
                Collect();
            }
        }

        /// <summary>
        /// 删除诊疗记录
        /// </summary>
        /// <param name="uspOuRecipeDtlList">记录集</param>
        /// <param name="info">记录</param>
        private void RemoveUspOuRecipeDtl(ObservableCollection<UspOuRecipeDtl> uspOuRecipeDtlList, UspOuRecipeDtl info)
        {
            // The row leaves the grid collection first; then the first matching row in the plan's
            // detail list is removed, so at most one detail row goes per call.
            uspOuRecipeDtlList.Remove(info);

            foreach (var item in TreatmentPlanInfo.RecipeDtlList)
            {
                // Herb-type rows are matched by ItemId, RecipeNum and IsUsageItem, so the same
                // item in another recipe, or used as a usage item, is kept.
                if (item.LsRepType == (int)EnumLsRepType.ChineseHerb || item.LsRepType == (int)EnumLsRepType.WesternHerb || item.LsRepType == (int)EnumLsRepType.NutrientHerb)
                {
                    if (item.ItemId == info.ItemID && item.RecipeNum == info.RecipeNum && item.IsUsageItem == info.IsUsageItem)
                    {
                        // When Flag is 0, a saved detail row goes into DelRecipeDtlIDs only if its
                        // DoctorId equals the current UserID; for any other Flag value every saved
                        // row goes in. In both cases the row leaves RecipeDtlList.
                        if (Flag == 0)
                        {
                            if (item.ID > 0 && item.DoctorId == Config.UserProfiles.UserID)
                                TreatmentPlanInfo.DelRecipeDtlIDs.Add(item.ID);
                            TreatmentPlanInfo.RecipeDtlList.Remove(item);
                            // Returning right after Remove ends the loop before it continues over
                            // the changed list.
                            return;
                        }
                        else
                        {
                            if (item.ID > 0)
                                TreatmentPlanInfo.DelRecipeDtlIDs.Add(item.ID);
                            TreatmentPlanInfo.RecipeDtlList.Remove(item);
                            return;
                        }
                    }
                }
                else
                {
                    // 同一项目的两行按明细 ID 区分（未保存的行都是 0）
                    if (item.LsRepType == info.LsRepType && item.ItemId == info.ItemID && item.ID == info.RecipeDtlId)
                    {
                        if (Flag == 0)
                        {
                            if (item.ID > 0 && item.DoctorId == Config.UserProfiles.UserID)
                                TreatmentPlanInfo.DelRecipeDtlIDs.Add(item.ID);
                            TreatmentPlanInfo.RecipeDtlList.Remove(item);
                            return;
                        }
                        else
                        {
                            if (item.ID > 0)
                                TreatmentPlanInfo.DelRecipeDtlIDs.Add(item.ID);
                            TreatmentPlanInfo.RecipeDtlList.Remove(item);
                            return;
                        }
                    }
                }
            }
            // 载入的已存行不在方案明细中：按它的明细 ID 删除（规则同上；已收费、已执行的不删）
            if (info.RecipeDtlId > 0 && !info.IsCharge && !info.IsAttach && (Flag != 0 || info.DoctorID == Config.UserProfiles.UserID))
                TreatmentPlanInfo.DelRecipeDtlIDs.Add(info.RecipeDtlId);
        }
        /// <summary>
        /// Loops over every row in the plan's detail list, looking up the exam item with the
        /// deleted row's Code and the lab source items that share its SourceId and TubeTypeId, and
        /// lowers each detail row whose ItemId matches one of them. When Flag is 0, only rows whose
        /// DoctorId equals the current UserID are touched. Nothing changes when no exam item has
        /// that Code, and no row is removed from RecipeDtlList here.
        /// </summary>
        private void RemovefjUspOuRecipeDtl(ObservableCollection<UspOuRecipeDtl> uspOuRecipeDtlList, UspOuRecipeDtl info)
        {
            foreach (var item in TreatmentPlanInfo.RecipeDtlList)
            {
                // The lookup depends only on info.Code, so every pass of the outer loop finds the
                // same exam item and lab source items.
                var tjcode = DBClientService.GetList<BsTjItem>("Code = @0  ", info.Code).FirstOrDefault();
                if (tjcode != null)
                {
                    var labsourceitemlist = DBClientService.GetList<BsLabSourceItem>("SourceId = @0 and TubeTypeId =@1", tjcode.SourceId, tjcode.TubeTypeId).ToList();
                    foreach (var label in labsourceitemlist)
                    {
                        if (Flag == 0)
                        {
                            if (item.DoctorId == Config.UserProfiles.UserID)
                            {
                                // Only a row whose ItemId matches a lab source item has its
                                // Totality lowered by that item's Totality; for example 3 less 1
                                // leaves 2. Only such a matching row has its ID added to
                                // DelRecipeDtlIDs.
                                if (item.ItemId == label.ItemId)
                                {
                                    item.Totality = item.Totality - label.Totality;
                                    TreatmentPlanInfo.DelRecipeDtlIDs.Add(item.ID);
                                }
                            }

                        }
                        else
                        {
                            if (item.ItemId == label.ItemId)
                            {
                                item.Totality = item.Totality - label.Totality;
                                TreatmentPlanInfo.DelRecipeDtlIDs.Add(item.ID);
                            }
                        }

                    }
                }


            }
        }


        /// <summary>
        /// Removes the exam records that AddTjRecordList created for a row. A saved row (ID not 0)
        /// matches records whose ItemId equals its RecipeDtlId, and an unsaved row matches on its
        /// ItemID. Matches are collected first and removed afterwards, so the list is not changed
        /// while FindAll searches it.
        /// </summary>
        private void RemoveTjItemRecord(UspOuRecipeDtl uspOuRecipeDtl)
        {
            var tjItemRecordList = new List<TjItemRecord>();
            if (uspOuRecipeDtl.ID != 0)
            {
                tjItemRecordList = TreatmentPlanInfo.TjRecordList.FindAll(p => p.ItemId == uspOuRecipeDtl.RecipeDtlId);
            }
            else
            {
                tjItemRecordList = TreatmentPlanInfo.TjRecordList.FindAll(p => p.ItemId == uspOuRecipeDtl.ItemID);
            }

            foreach (var item in tjItemRecordList)
            {
                TreatmentPlanInfo.TjRecordList.Remove(item);
            }
        }
        #endregion

        #region DataGridCellEditEnding 数据表更改设置
        /// <summary>
        /// DataGrid CellEditEnding
        /// </summary>
        /// <param name="parameter">uspOuRecipeDtl</param>
        private void DataGridCellEditEndingExecute(object parameter)
        {
            // Only a list of DataGridCellInfo is handled; any other parameter is ignored.
            if (parameter != null && parameter is IList<DataGridCellInfo>)
            {
                IList<DataGridCellInfo> dataGridCellInfoList = parameter as IList<DataGridCellInfo>;
                // Each cell is handled on its own, so a row edited in two cells is passed to
                // ModifyUspOuRecipeDtl twice, and cells not bound to a UspOuRecipeDtl are skipped.
                foreach (var dataGridCellInfo in dataGridCellInfoList)
                {
                    if (dataGridCellInfo.Item is UspOuRecipeDtl)
                    {
                        UspOuRecipeDtl uspOuRecipeDtl = dataGridCellInfo.Item as UspOuRecipeDtl;
                        if (uspOuRecipeDtl.LsRepType == (int)EnumLsRepType.Treatment)
                            ModifyUspOuRecipeDtl(TreatmentDtl, uspOuRecipeDtl, (int)EnumLsRepType.Treatment);
                        else if (uspOuRecipeDtl.LsRepType == (int)EnumLsRepType.Physiotherapy)
                            ModifyUspOuRecipeDtl(PhysiotherapyDtl, uspOuRecipeDtl, (int)EnumLsRepType.Physiotherapy);
                        else if (uspOuRecipeDtl.LsRepType == (int)EnumLsRepType.Unit)
                            ModifyUspOuRecipeDtl(CheckDtl, uspOuRecipeDtl, (int)EnumLsRepType.Unit);
                        else if (uspOuRecipeDtl.LsRepType == (int)EnumLsRepType.Other)
                            ModifyUspOuRecipeDtl(OtherItemDtl, uspOuRecipeDtl, (int)EnumLsRepType.Other);
                        else if (uspOuRecipeDtl.LsRepType == (int)EnumLsRepType.NutrientHerb)
                        {
                            // Herb-type rows go to the collection of the currently indexed herb
                            // entry; an index outside the list skips the edit.
                            if (NutrientIndex >= 0 && NutrientHerbList.Count > NutrientIndex)
                                ModifyUspOuRecipeDtl(NutrientHerbList[NutrientIndex].WestHerbDtl, uspOuRecipeDtl, (int)EnumLsRepType.NutrientHerb);
                        }
                        else if (uspOuRecipeDtl.LsRepType == (int)EnumLsRepType.ChineseHerb)
                        {

                            if (HerbIndex >= 0 && ChineseHerbList.Count > HerbIndex)
                                ModifyUspOuRecipeDtl(ChineseHerbList[HerbIndex].ChineseHerbDtl, uspOuRecipeDtl, (int)EnumLsRepType.ChineseHerb);
                        }
                        else if (uspOuRecipeDtl.LsRepType == (int)EnumLsRepType.WesternHerb)
                        {
                            if (WesternHerbIndex >= 0 && WesternHerbList.Count > WesternHerbIndex)
                                ModifyUspOuRecipeDtl(WesternHerbList[WesternHerbIndex].WestHerbDtl, uspOuRecipeDtl, (int)EnumLsRepType.WesternHerb);
                        }
                    }
                }
            }


        }
        #endregion
        #region 库存检查


        /// <summary>
        /// Checks one row's quantity against stock in the first active house at the user's
        /// location. The quantity is the Totality of the first plan detail row with the same
        /// ItemId, and stock is the sum of StockNum over the HuStores rows for that item and house.
        /// When demand is higher, for example Totality 5 against stock rows of 2 and 1 (3 in all),
        /// a reminder is shown with a ten-second TimeSpan and the row is passed to
        /// ButtonDeleteHuStoresExecute. Without a house or a matching detail row nothing happens.
        /// </summary>
        private void HuStores(UspOuRecipeDtl UspHuStoresDtl, int LsRepType,bool istrue)
        {
            var house = DBClientService.GetList<BsHouse>("LocationID =@0 and IsActive", Config.UserProfiles.LocationID).FirstOrDefault();
            if (house != null)
            {
               var OuRecipeDtlList = TreatmentPlanInfo.RecipeDtlList.Where(p => p.ItemId == UspHuStoresDtl.ItemID).FirstOrDefault();
                if (OuRecipeDtlList != null)
                {
                    // RecipeDtlTotality and HuStoresTotality are class fields, so the figures from
                    // the last check stay in them after the method returns; the other overload
                    // writes the same fields.
                    RecipeDtlTotality = OuRecipeDtlList.Totality;
                    var Stores = DBClientService.GetList<HuStores>("ItemId = @0 and HouseId =@1 ", UspHuStoresDtl.ItemID, house.ID).ToList();
                    HuStoresTotality = Stores.Sum(t => t.StockNum);
                    if (RecipeDtlTotality > HuStoresTotality)
                    {
                        FrmMessageRemind.Show(string.Format("【{0}】处方总数【{1}】库存剩余数【{2}】，该项目库存不足？", OuRecipeDtlList.ItemName, RecipeDtlTotality, HuStoresTotality), new TimeSpan(0, 0, 10));
                        ButtonDeleteHuStoresExecute(UspHuStoresDtl);
                    }
                }
            }
        }

        /// <summary>
        /// Makes the same comparison by item ID, but the house must also satisfy ISWZGL, and a
        /// shortfall only shows a message box; nothing is removed.
        /// </summary>
        private void HuStores(int itemid, int LsRepType)
        {
            var house = DBClientService.GetList<BsHouse>("LocationID =@0 and IsActive and ISWZGL", Config.UserProfiles.LocationID).FirstOrDefault();
            if (house != null)
            {
                var OuRecipeDtlList = TreatmentPlanInfo.RecipeDtlList.Where(p => p.ItemId == itemid).FirstOrDefault();
                if (OuRecipeDtlList != null)
                {
                    RecipeDtlTotality = OuRecipeDtlList.Totality;
                    var Stores = DBClientService.GetList<HuStores>("ItemId = @0 and HouseId =@1 ", itemid, house.ID).ToList();
                    HuStoresTotality = Stores.Sum(t => t.StockNum);
                    if (RecipeDtlTotality > HuStoresTotality)
                    {
                        MessageBox.Show(string.Format("【{0}】处方总数【{1}】库存剩余数【{2}】，该项目库存不足？", OuRecipeDtlList.ItemName, RecipeDtlTotality, HuStoresTotality), "系统提示");
                    }
                }
            }
        }
  
        #endregion
    }
}
