/*
 * Builds and maintains a patient's outpatient order lines. Items picked in the treatment screen
 * are checked, routed by fee category into the matching detail collection, merged into an existing
 * row or appended, and mirrored into TreatmentPlanInfo.RecipeDtlList. DataGridDoubleClickExecute
 * is the entry point: it resolves the clicked object to a BsItem, creates a western, Chinese or
 * nutrient recipe when none is current, applies the drug restriction prompts, and on the non-null
 * path ends with Collect unless a restriction returns early. AddBsItem picks the target list, the
 * two AddXxxIntoUspOuRecipeDtlList methods merge rows and apply package-count pricing, and
 * AddOuRecipeDtl keeps the plan list in step with each changed row. SetUspOuRecipeDtlList and
 * SetOuRecipeDtl load saved rows into those same two places, and GetAllTreatmentDtl flattens every
 * detail collection into AllTreatmentDtl.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Windows.Controls;
using AlneDor.Client.Base;
using AlneDor.Client.Base.BaseControl;
using AlneDor.Config;
using Service = AlneDor.Config.Service;
using AlneDor.Config.Common;
using AlneDor.Framework.Services;
using AlneDor.IBusiness.OuSystem;
using AlneDor.IServices.GblSystem;
using AlneDor.IServices.Login;
using AlneDor.IServices.OuSystem;
using AlneDor.Model;
using AlneDor.Model.Custom;
using AlneDor.Model.Parameter;
using AlneDor.MvvmFrame.Auxiliary;
using AlneDor.Reports;
using AlneDor.ViewModel.Presenter;
using DrameTix.Tool;
using AlneDor.Utilities;
using System.Windows;
using System.Collections.Concurrent;
using Telemedicine.Core;

namespace AlneDor.ViewModel.OuPatient
{
    /// <summary>
    /// 处置视图模型类
    /// </summary>
    public partial class FrmTreatmentViewModelNew : ViewModelBase
    {
        #region 处置相关方法


        /// <summary>
        /// 获得所有处置分项信息
        /// </summary>
        public void GetAllTreatmentDtl()
        {
            // Clearing first lets repeated calls rebuild the flat list instead of appending
            // duplicates. The fixed lists come first (treatment, physiotherapy, check, attached,
            // other), then each recipe's rows in recipe order.
            AllTreatmentDtl.Clear();
            AllTreatmentDtl.AddRange(TreatmentDtl);
            AllTreatmentDtl.AddRange(PhysiotherapyDtl);
            AllTreatmentDtl.AddRange(CheckDtl);
            AllTreatmentDtl.AddRange(FujiaTreatmentDtl);
            AllTreatmentDtl.AddRange(OtherItemDtl);
            foreach (var ch in ChineseHerbList)
            {
                AllTreatmentDtl.AddRange(ch.ChineseHerbDtl);
            }
            foreach (var wh in WesternHerbList)
            {
                AllTreatmentDtl.AddRange(wh.WestHerbDtl);
            }
            // Nutrient recipes keep their rows in WestHerbDtl, the same property that western
            // recipes use, so both loops read that name.
            foreach (var wh in NutrientHerbList)
            {
                AllTreatmentDtl.AddRange(wh.WestHerbDtl);
            }
        }


        /// <summary>
        /// 设置UspOuRecipeDtlV2List
        /// </summary>
        /// <param name="RecipeID"></param>
        /// <param name="tempList"></param>
        /// <param name="lsRepType"></param>
        /// <returns></returns>
        private ObservableCollection<UspOuRecipeDtl> SetUspOuRecipeDtlList(int RecipeID, List<UspOuRecipeDtl> tempList, int lsRepType)
        {
            var list = new ObservableCollection<UspOuRecipeDtl>();

            // Only rows of the requested recipe are used. tempPharTreatDtlRecipeList is this same
            // list unless Flag is 1, when it is narrowed to rows that CanModify.
            var pharTreatDtlRecipeList = tempList.Where(t => t.RecipeId == RecipeID).ToList();
            var tempPharTreatDtlRecipeList = pharTreatDtlRecipeList;
            // With Flag 1, uneditable rows are still returned for display but are not put into
            // TreatmentPlanInfo.RecipeDtlList.
            if (Flag == 1) tempPharTreatDtlRecipeList = pharTreatDtlRecipeList.Where(t => t.CanModify).ToList();
            foreach (var item in pharTreatDtlRecipeList)
            {

                // A nonzero VipDeductionCount marks the row as a package deduction, and its own
                // deduction is added back to VipLeftCount. For example, 2 left plus 1 deducted
                // shows 3.
                if (item.VipDeductionCount != 0)
                {
                    item.IsVipDeduction = true;
                    item.VipLeftCount = item.VipLeftCount + item.VipDeductionCount;
                }

                list.Add(item);
            }

            // This loop runs after the first one and over the same row objects, so the
            // IsVipDeduction set above is carried into the OuRecipeDtl built by SetOuRecipeDtl.
            foreach (var item in tempPharTreatDtlRecipeList)
            {
                TreatmentPlanInfo.RecipeDtlList.Add(SetOuRecipeDtl(item, lsRepType));
            }
            return list;
        }
        #region 处置、LT临时/固定医嘱
        /// <summary>
        /// 设置OuRecipeDtl
        /// </summary>
        /// <param name="item"></param>
        /// <param name="lsRepType"></param>
        /// <returns></returns>
        private OuRecipeDtl SetOuRecipeDtl(UspOuRecipeDtl item, int lsRepType)
        {
            // Copies the row into plan form. ListNum, the issue and return flags, IsDoctorInput,
            // IsAutoCharge and IsModify are fixed values, and LocationId comes from the logged-in
            // user. DoctorId falls back to the current user when the row holds 0, and PatTypeName
            // is empty when no patient is selected.
            OuRecipeDtl model = new OuRecipeDtl
            {
                ID = item.RecipeDtlId,
                ItemName = item.Name,
                ItemId = item.ItemID,
                UnitDiagId = item.UnitDiagID,
                UnitDiag = item.UnitDiag,
                Spec = item.Spec,
                UsageId = item.UsageId,
                InputTime = item.InputTime,
                PriceDiag = item.PriceDiag,
                Totality = item.Totality,
                DiscDiag = item.DiscDiag,
                Amount = item.Amount,
                AmountPay = item.AmountPay,
                AmountDiscount = item.AmountDiscount,
                OldDiscDiag = item.OldDiscDiag,
                RecipeId = item.RecipeId,
                GroupNum = item.GroupNum,
                Memo = item.Memo,//备注赋值
                IsOtherFee = item.IsOtherFee,
                ListNum = 1,
                IsAttach = item.IsAttach,
                IsCharged = item.IsCharge,
                IsIssue = false,
                IsBack = false,
                IsDoctorInput = true,
                LocationId = UserProfiles.LocationID,
                DoctorId = (item.DoctorID == 0 ? UserProfiles.UserID : item.DoctorID),
                PatTypeName = CurrentPatient != null ? CurrentPatient.PatTypeName : "",
                IsAutoCharge = false,//是否自动计费
                LsRepType = lsRepType,//处置类型
                TjLocationID = item.TjLocationID,//体检预约科室ID
                IsModify = true,
                RecipeNum = item.RecipeNum,
                IsVipDeduction = item.IsVipDeduction,//套餐扣减
                FrequencyId = item.FrequencyId,// 频次ID
                Days = item.Days,// 天数
                Dosage = item.Dosage,// 用量
                UnitTakeId = item.UnitTakeId,// 用药单位
                SkinTestCondition = item.SkinTestCondition,// 皮试条件
                DripRates = item.DripRates,// 滴速
                CookType = item.CookType,// 煎法
                MemoOperID = item.MemoOperID,// 备注操作ID
                SpecimenCode = item.SpecimenCode,// 体液码
                SamlingType = item.SamlingType,// 采样类型
                AddMemo = item.AddMemo,// 追加备注
                IsUsageItem = item.IsUsageItem,
                IsAcquisition = item.IsAcquisition,//是否采集
                IsReceive = item.IsReceive,//是否接收
                ReceiveTime = item.ReceiveTime,//标本接收时间
                AcquisitionTime = item.AcquisitionTime,//标本采集时间
                TypeTokenCode = item.TypeTokenCode,
                TjStatus = item.TjStatus,
            };
            return model;
        }


        #endregion
        /// <summary>
        /// 行双击执行
        /// </summary>
        /// <param name="parameter"></param>
        private void DataGridDoubleClickExecute(object parameter)
        {
            // _isRun is reset on each double click. The western-drug restriction loop below sets
            // it once a restriction branch has handled the item, so the final fallback adds
            // nothing more.
            _isRun = false;
            if (CurrentPatient == null)
            {
                // Without a patient nothing is added and Collect is not called.
                FrmMessageRemind.Show("请先选择病人！");
            }
            else if (parameter != null)
            {
                // These flags are raised for every non-null parameter, before it is known whether
                // an item is actually added.
                addChangeitem = true;
                WestHerbIsChange = true;
                if (parameter is SearchBsItemControl)
                {
                    var info = (parameter as SearchBsItemControl).SelectBsItemInfo;
                    // With ItemsType 1, the search hit is matched back to a tree node by both Code
                    // and DisplayName. The first node found ends the search, and a node without
                    // BsItemInfo adds nothing.
                    if (ItemsType == 1) //处置专用
                    {

                        foreach (var item in CurItemsTreeNode)
                        {
                            var itemsTreeNodeTempate = item.ItemsTreeNodeDtl.Find(t => t.Code == info.Code && t.DisplayName == info.Name);
                            if (itemsTreeNodeTempate != null)
                            {
                                if (itemsTreeNodeTempate.BsItemInfo != null)
                                {
                                    this.AddBsItem(itemsTreeNodeTempate.BsItemInfo);
                                }

                                break;
                            }
                        }
                    }
                    else
                        AddBsItem(info);

                }
                else if (parameter is BsItem)
                {
                    var info = parameter as BsItem;

                    if (ItemsGenre == 5) //西药
                    {
                        // The restriction rows for this drug are loaded before a recipe is
                        // ensured, so the checks below also apply to the first drug of a new
                        // recipe.
                        var res = Service.DBClientService.GetList<BsRecipeLimit>("ItemId=@0", info.ID);

                        // When no western recipe is selected or none exists, one is created first
                        // so that AddBsItem has a current recipe to add into.
                        if (WesternHerbIndex < 0 || WesternHerbList.Count <= 0)
                        {
                            AddWMedicineExecute();
                        }
                        if (res.Count > 0) //该药品限制
                        {
                            for (int i = 0; i < res.Count; i++)
                            {
                                // Each restriction is tested in order. On a past-history match,
                                // type 1 asks and adds on consent, and type 2 refuses with a
                                // message. Any other type, or a declined prompt, returns at once
                                // and skips Collect.
                                if (!string.IsNullOrEmpty(CurrentPatient.PersonHistory) && res[i].LimitName == "既往史" &&
                                    CurrentPatient.PersonHistory.Contains(res[i].LimitContent))
                                {
                                    if (res[i].LimitType == 1 && (FrmMessageBox.ShowDialog($"该病人既往史中包含【{res[i].LimitContent}】,是否继续开该项药物?", "系统提示") ?? false))
                                    {
                                        AddBsItem(info);
                                        _isRun = true;
                                    }
                                    else if (res[i].LimitType == 2)
                                    {
                                        FrmMessageRemind.Show($"该病人既往史中包含【{res[i].LimitContent}】,禁止开该项药物");
                                        _isRun = true;
                                    }
                                    else
                                    {
                                        return;
                                    }

                                }
                                else if (res[i].LimitName == "过敏史" && !string.IsNullOrWhiteSpace(CurrentPatient.Sensitive) &&
                                        CurrentAdEmr.AllErgy.Contains(res[i].LimitContent))
                                {
                                    // An allergy match is checked against CurrentAdEmr.AllErgy
                                    // only when the patient's Sensitive text is not blank. It is
                                    // then handled the same way as a past-history match.
                                    if (res[i].LimitType == 1 && (FrmMessageBox.ShowDialog($"该病人过敏史中包含【{res[i].LimitContent}】,是否继续开该项药物?", "系统提示") ?? false))
                                    {
                                        AddBsItem(info);
                                        _isRun = true;
                                    }
                                    else if (res[i].LimitType == 2)
                                    {
                                        FrmMessageRemind.Show($"该病人过敏史中包含【{res[i].LimitContent}】,禁止开该项药物。");
                                        _isRun = true;
                                    }
                                    else
                                    {
                                        return;
                                    }
                                }
                                else
                                {
                                    // A restriction that does not match adds the drug only when it
                                    // is the last one and no earlier branch set _isRun. Example:
                                    // with two restrictions and neither matching, i=0 does nothing
                                    // and i=1 adds once. If i=0 was refused as type 2, _isRun is
                                    // true and i=1 adds nothing.
                                    if (i == res.Count - 1 && !_isRun)
                                    {
                                        AddBsItem(info);
                                    }
                                }
                            }
                        }
                        else
                        {
                            // A drug with no restriction rows is added directly.
                            AddBsItem(info);
                        }
                    }
                    else
                    {
                        if (ItemsGenre == 4)//中药
                        {
                            // Chinese and nutrient items likewise get a new recipe when none is
                            // current.
                            if (HerbIndex < 0 || ChineseHerbList.Count <= 0)
                                AddChineseHerbRecipe();

                        }
                        else if (ItemsGenre == 8)//营养药
                        {
                            if (NutrientIndex < 0 || NutrientHerbList.Count <= 0)
                                AddNutrientHerbExecute();
                        }
                        AddBsItem(info);
                        // After the item is added, a BsTjItem with the same Code links it to the
                        // lab source items that share its SourceId and TubeTypeId. Each of those
                        // is added as an attached row with its own Totality.
                        var tj = Service.DBClientService.GetList<BsTjItem>("Code = @0  ", info.Code).FirstOrDefault();//查询对应体检项目
                        if (tj != null)
                        {
                            var ff = Service.DBClientService
                                        .GetList<BsLabSourceItem>("SourceId = @0 and TubeTypeId =@1", tj.SourceId, tj.TubeTypeId)
                                        .ToList();
                            foreach (var item in ff)//查询体检附加项目
                            {
                                // Each linked item is read from the local cache by its ID.
                                var FF = UtilsLocCache.GetCacheByID<BsItem>(item.ItemId);
                                this.AddFjBsItem(FF, item.Totality);

                            }
                        }
                    }

                }
                else if (parameter is ItemsTreeNodeTempate)//处置专有
                {
                    var info = parameter as ItemsTreeNodeTempate;
                    // A level-2 node adds only when it carries an item. A level-3 node passes
                    // BsItemInfo straight to AddBsItem, and any other level adds nothing.
                    if (info.NodeLv == 2)
                    {
                        if (info.BsItemInfo != null)
                        {
                            this.AddBsItem(info.BsItemInfo);
                        }
                    }
                    else if (info.NodeLv == 3)
                        AddBsItem(info.BsItemInfo);

                }
                // Runs once after whichever branch handled the parameter, including a parameter of
                // an unrecognised type.
                Collect();
            }


        }

        /// <summary>
        /// 添加项目
        /// </summary>
        /// <param name="bsItem"></param>
        private void AddBsItem(BsItem bsItem)
        {

            // Routing depends on FeeMzId alone. 5521 goes to the current western recipe (type 5),
            // 5400 to the current Chinese recipe (type 4), 5540 to CheckDtl (type 3) and 21 to
            // TreatmentDtl (type 1). Any other value, or a missing current recipe, adds nothing.
            if (bsItem.FeeMzId == 5521)
            {
                if (WesternHerbIndex >= 0 && WesternHerbList.Count > 0)
                {
                    var temp = WesternHerbList[WesternHerbIndex];
                    // The group number passed is the recipe's highest GroupNum, or 1 for an empty
                    // recipe. When the recipe already has rows, AddBsItemIntoUspOuRecipeDtlList
                    // raises it by one, so a maximum of 3 gives 4.
                    this.AddBsItemIntoUspOuRecipeDtlList(temp.WestHerbDtl, bsItem, 5, temp.HerbOuRecipe.RecipeNum, (temp.WestHerbDtl.Count == 0 ? 1 : temp.WestHerbDtl.Max(t => t.GroupNum)));
                    // The usage-item correction and HuStores run after the call whatever it
                    // returned, including when the user declined the add.
                    CheckAndCorrectUsageItem(WesternHerbIndex);
                    this.HuStores(bsItem.ID, this.ItemsGenre);
                }
            }
            else if (bsItem.FeeMzId == 5400)
            {
                if (HerbIndex >= 0 && ChineseHerbList.Count > HerbIndex)
                {
                    var temp = ChineseHerbList[HerbIndex];
                    this.AddBsItemIntoUspOuRecipeDtlList(temp.ChineseHerbDtl, bsItem, 4, temp.HerbOuRecipe.RecipeNum);
                    this.HuStores(bsItem.ID, this.ItemsGenre);
                }
            }
            else if (bsItem.FeeMzId == 5540)
            {
                this.AddBsItemIntoUspOuRecipeDtlList(CheckDtl, bsItem, 3);
            }
            else if (bsItem.FeeMzId == 21)
            {
                this.AddBsItemIntoUspOuRecipeDtlList(TreatmentDtl, bsItem, 1);
            }
        }

        /// <summary>
        /// 添加附加项目
        /// </summary>
        /// <param name="bsItem"></param>
        private void AddFjBsItem(BsItem bsItem, double Totality)
        {

            // Attached rows always go to FujiaTreatmentDtl with type 6. Totality is the quantity
            // to add, not 1.
            this.AddFjBsItemIntoUspOuRecipeDtlList(FujiaTreatmentDtl, bsItem, 6, Totality);
        }
        /// <summary>
        /// 带入处置附件项目
        /// </summary>
        /// <param name="uspOuRecipeDtlList"></param>
        /// <param name="info"></param>
        /// <param name="lsRepType"></param>
        /// <returns></returns>
        private bool AddFjBsItemIntoUspOuRecipeDtlList(ObservableCollection<UspOuRecipeDtl> uspOuRecipeDtlList, BsItem info,
          int lsRepType, double Totality = 0)
        {
            // The first row for the same item that is editable, uncharged and at the same price
            // absorbs the added quantity. Unlike AddBsItemIntoUspOuRecipeDtlList, no duplicate
            // prompt is shown.
            if (uspOuRecipeDtlList != null && uspOuRecipeDtlList.Count > 0)
            {
                for (int i = 0; i < uspOuRecipeDtlList.Count; i++)
                {
                    if (uspOuRecipeDtlList[i].ItemID == info.ID)
                    {
                        if (uspOuRecipeDtlList[i].CanModify && !uspOuRecipeDtlList[i].IsCharge && uspOuRecipeDtlList[i].PriceDiag == info.PriceDiag)
                        {
                            var temp = uspOuRecipeDtlList[i];

                            int freeConut = 0;
                            // The package entry is matched on PriceOut, while the amounts below
                            // are computed from PriceDiag.
                            var consume = LstVipReckoningCharge.Find(t => t.ItemId == info.ID && t.Price == info.PriceOut);
                            if (consume != null)
                            {
                                #region 计算剩余项目
                                // The remaining package count, minus what other rows of this item
                                // already claim, gives the free units for this row. Example:
                                // TotalCount 5 and ConsumeCount 2 leave 3; other rows hold 1, so
                                // freeConut is 2.
                                int totalCount = consume.TotalCount - consume.ConsumeCount;
                                int selectCount = Convert.ToInt32(uspOuRecipeDtlList.Where(t => t.ItemID == info.ID && t.Price == info.PriceOut).Sum(t => t.Totality) - temp.Totality);
                                freeConut = Math.Max(totalCount - selectCount, 0);
                                #endregion
                            }

                            Double vipDiscount = Convert.ToDouble(100);
                            vipDiscount = CurrentPatient.VipDiscount;

                            // The row is removed and reinserted at index i, so the
                            // ObservableCollection raises change notifications while the row keeps
                            // its position.
                            uspOuRecipeDtlList.Remove(uspOuRecipeDtlList[i]);
                            temp.Totality = temp.Totality + Totality;
                            if (freeConut > 0) //还剩余可消费的项目时，赋值
                            {
                                // Continuing the example with a merged Totality of 4 and PriceDiag
                                // 10: AmountPay is (4-2)*10 = 20 and AmountDiscount is 40-20 = 20.
                                // More free units than the quantity never make AmountPay negative.
                                temp.AmountPay = ((temp.Totality - freeConut) > 0 ? (temp.Totality - freeConut) : 0) * info.PriceDiag;

                                temp.AmountDiscount = temp.Totality * info.PriceDiag - temp.AmountPay;
                            }
                            else
                            {

                                temp.AmountPay = temp.Totality * info.PriceDiag;

                                temp.AmountDiscount = 0;
                            }
                            // Amount stays the undiscounted total. Here the row's PriceDiag equals
                            // info.PriceDiag because of the merge condition.
                            temp.Amount = temp.Totality * temp.PriceDiag;
                            temp.LsRepType = lsRepType;
                            uspOuRecipeDtlList.Insert(i, temp);
                            // Each changed detail row is mirrored into the plan list so that both
                            // stay in step.
                            this.AddOuRecipeDtl(temp, lsRepType);
                            return true;
                        }
                    }
                }
            }
            // When no row can be merged, a new one is created with group 0 and no recipe number.
            // The quantity already held by other rows of the same item is passed along with the
            // new Totality.
            var model = SetUspOuRecipeDtl(info, 0, lsRepType, uspOuRecipeDtlList.Where(t => t.ItemID == info.ID).Sum(t => t.Totality), "", Totality);
            // New rows are stamped with the logged-in doctor and the current time.
            model.DoctorID = AlneDor.Config.UserProfiles.UserID;
            model.DoctorName = AlneDor.Config.UserProfiles.UserName;
            model.InputTime = DateTime.Now;
            uspOuRecipeDtlList.Add(model);
            this.AddOuRecipeDtl(model, lsRepType);
            return true;
        }

        /// <summary>
        /// 带入项目
        /// </summary>
        /// <param name="uspOuRecipeDtlList"></param>
        /// <param name="info"></param>
        /// <param name="lsRepType"></param>
        /// <returns></returns>
        private bool AddBsItemIntoUspOuRecipeDtlList(ObservableCollection<UspOuRecipeDtl> uspOuRecipeDtlList, BsItem info,
           int lsRepType, string recipeNum = "", int groupNum = 0)
        {
            // ChargeItemName is cleared on every add attempt.
            ChargeItemName = string.Empty;
            if (uspOuRecipeDtlList != null && uspOuRecipeDtlList.Count > 0)
            {
                for (int i = 0; i < uspOuRecipeDtlList.Count; i++)
                {
                    if (!string.IsNullOrWhiteSpace(uspOuRecipeDtlList[i].Name) && uspOuRecipeDtlList[i].ItemID == info.ID)
                    {
                        // A check item (type 3) may appear only once, and a duplicate is refused
                        // without a prompt.
                        if (lsRepType == 3)
                        {
                            FrmMessageRemind.Show($"【{uspOuRecipeDtlList[i].Name}】已经存在，不允许新增！");
                            return false;
                        }
                        // For other types, each matching row asks for confirmation, and declining
                        // stops the add.
                        if (!(FrmMessageBox.ShowDialog($"【{uspOuRecipeDtlList[i].Name}】已经存在，是否还需新增？", "系统提示") ?? false))
                            return false;
                        // Rows are merged only while they can be edited, are not charged and the
                        // price is unchanged. Otherwise the loop goes on and a new row is added below.
                        if (uspOuRecipeDtlList[i].CanModify && !uspOuRecipeDtlList[i].IsCharge && uspOuRecipeDtlList[i].PriceDiag == info.PriceDiag)
                        {
                            var temp = uspOuRecipeDtlList[i];

                            int freeConut = 0;
                            var consume = LstVipReckoningCharge.Find(t => t.ItemId == info.ID && t.Price == info.PriceOut);
                            if (consume != null)
                            {
                                #region 计算剩余项目
                                int totalCount = consume.TotalCount - consume.ConsumeCount;
                                int selectCount = Convert.ToInt32(uspOuRecipeDtlList.Where(t => t.ItemID == info.ID && t.Price == info.PriceOut).Sum(t => t.Totality) - temp.Totality);
                                freeConut = Math.Max(totalCount - selectCount, 0);
                                #endregion
                            }

                            Double vipDiscount = Convert.ToDouble(100);
                            vipDiscount = CurrentPatient.VipDiscount;

                            uspOuRecipeDtlList.Remove(uspOuRecipeDtlList[i]);
                            // A merge adds exactly one unit. The package split below follows the
                            // same rule as in the attached-item method.
                            temp.Totality = temp.Totality + 1;
                            if (freeConut > 0) //还剩余可消费的项目时，赋值
                            {
                                temp.AmountPay = ((temp.Totality - freeConut) > 0 ? (temp.Totality - freeConut) : 0) * info.PriceDiag;
                                temp.AmountDiscount = temp.Totality * info.PriceDiag - temp.AmountPay;
                            }
                            else
                            {
                                temp.AmountPay = temp.Totality * info.PriceDiag;
                                temp.AmountDiscount = 0;
                            }
                            temp.Amount = temp.Totality * temp.PriceDiag;
                            temp.LsRepType = lsRepType;
                            uspOuRecipeDtlList.Insert(i, temp);
                            this.AddOuRecipeDtl(temp, lsRepType);
                            return true;
                        }
                    }
                }
                // This point is reached when no row was merged. For a western drug, if the recipe
                // already has a row with this recipe number, the new drug gets the next group
                // number and so starts a group of its own.
                if (lsRepType == 5)
                {
                    var temp = uspOuRecipeDtlList.FirstOrDefault(t => t.RecipeNum == recipeNum);
                    if (temp != null)
                    {
                        groupNum++;
                    }
                }
            }
            {
                // The new row uses the derived group number and the recipe number. For an empty
                // list, groupNum is the caller's value unchanged.
                var model = SetUspOuRecipeDtl(info, groupNum, lsRepType, uspOuRecipeDtlList.Where(t => t.ItemID == info.ID).Sum(t => t.Totality), recipeNum);
                model.DoctorID = AlneDor.Config.UserProfiles.UserID;
                model.DoctorName = AlneDor.Config.UserProfiles.UserName;
                model.InputTime = DateTime.Now;
                uspOuRecipeDtlList.Add(model);
                this.AddOuRecipeDtl(model, lsRepType);
            }
            return true;
        }

        /// <summary>
        /// Extends a "|"-terminated list of "index:code" tokens until it holds one token per unit
        /// of totality, keeping the existing tokens. Each code is the first four characters of a
        /// new GUID.
        /// </summary>
        private string GetTypeTokenCode(double totality, string typeTokenCode)
        {
            string codes = string.Empty;
            int max = 0;
            if (!string.IsNullOrWhiteSpace(typeTokenCode))
            {
                codes = typeTokenCode;
                // The trailing "|" makes Split return one extra empty part, so Length-1 is the
                // number of existing tokens. For example, "0:ab12|1:cd34|" gives max 2, and a
                // totality of 4 appends tokens 2 and 3.
                max = codes.Split('|').Length - 1;
            }
            // A blank input starts at index 0. When totality is not above the existing count, the
            // input is returned unchanged, and tokens are never removed.
            for (var i = max; i < totality; i++)
            {
                codes = codes + i + ":" + Guid.NewGuid().ToString().Substring(0, 4) + "|";
            }
            return codes;
        }

        /// <summary>
        /// 增加/修改处置明细列表里的项目
        /// </summary>
        /// <param name="info"></param>
        /// <param name="lsRepType"></param>
        private void AddOuRecipeDtl(UspOuRecipeDtl info, int lsRepType)
        {
            // Herb entries (Chinese or western, judged by the existing entry's LsRepType) match on
            // ItemId, RecipeNum and IsUsageItem, so the same drug can stand in several recipes.
            // Other entries match on ItemId alone.
            if (TreatmentPlanInfo.RecipeDtlList != null && TreatmentPlanInfo.RecipeDtlList.Count > 0)
            {
                foreach (var temp in TreatmentPlanInfo.RecipeDtlList)
                {
                    if (temp.LsRepType == (int)EnumLsRepType.ChineseHerb || temp.LsRepType == (int)EnumLsRepType.WesternHerb) //中药处方、西药处方
                    {
                        if (temp.ItemId == info.ItemID && temp.RecipeNum == info.RecipeNum && temp.IsUsageItem == info.IsUsageItem)
                        {
                            // The match is replaced by a fresh copy appended at the end, so its
                            // position moves. Returning right away means the loop never continues
                            // over the collection it just changed.
                            TreatmentPlanInfo.RecipeDtlList.Remove(temp);
                            TreatmentPlanInfo.RecipeDtlList.Add(SetOuRecipeDtl(info, lsRepType));
                            return;
                        }
                    }
                    else
                    {
                        if (temp.ItemId == info.ItemID)
                        {
                            TreatmentPlanInfo.RecipeDtlList.Remove(temp);
                            TreatmentPlanInfo.RecipeDtlList.Add(SetOuRecipeDtl(info, lsRepType));
                            return;
                        }
                    }
                }
            }


            // With no match, or with an empty list, a new entry is appended.
            TreatmentPlanInfo.RecipeDtlList.Add(SetOuRecipeDtl(info, lsRepType));
        }

        #endregion
    }
}
