/*
 * Builds and maintains the charge-line list behind a new-booking screen. It groups packages into a
 * three-level tree (use range, package, item) and prices each added item from its list price, the
 * current card's discount or VIP price, and any remaining prepaid package uses. It also handles
 * double-click adds, deletes and grid edits, and recomputes totals. GetPatientChargeInfo fills
 * CurrentVipCard and VIPItemList on a background task, then loads UspOuRecipeDtlList on the UI
 * thread. Every add path prices through SetUspOuRecipeDtl and reads that shared state. Most edits
 * end with Collect so BeforeAmount and ActualAmount follow the list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AlneDor.MvvmFrame.Auxiliary;
using System.Collections.ObjectModel;
using AlneDor.Model.Parameter;
using System.Data;
using AlneDor.Model;
using AlneDor.Config.Common;
using AlneDor.Model.Custom;
using AlneDor.Config.Service;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Controls;
using AlneDor.Client.Base;
using AlneDor.Client.Base.BaseControl;
using System.Threading.Tasks;
using AlneDor.Framework.Services;

namespace AlneDor.ViewModel.OuPatient
{
    public partial class FrmNewBookingViewModel : ViewModelBase
    {
        /// <summary>
        /// TjTreeView变化处理
        /// </summary>
        private List<BsItem> SetTjTreeView(string sex, int treeNodeID = 0)
        {
            // Empties the previous list in place; a new list object is assigned to
            // CurItemsTreeNode at the end.
            CurItemsTreeNode.Clear();

            List<ItemsTreeNodeTempate> ItemsTreeNodeTlist = new List<ItemsTreeNodeTempate>();

            // Because || binds tighter than ?:, a package passes when its SuitableSex is 0 or sex
            // is "-1"; otherwise its SuitableSex must equal sex parsed as an integer, and the
            // parse only runs in that case.
            List<TjPackage> TjPackageFilter = TjPackageList.FindAll(e => e.SuitableSex == 0 || sex == "-1" ? true : e.SuitableSex == Convert.ToInt32(sex));

            List<BsItem> BsItemList = new List<BsItem>();

            foreach (BsCmmonData useRangeItem in UseRangeList)
            {
                List<TjPackage> ItemsTreeNodeTfilter = TjPackageFilter.FindAll(m => m.UseRange == Convert.ToInt32(useRangeItem.ID));

                // The level-1 label gets the package-count suffix only when the range has at least
                // one package, otherwise an empty string.
                ItemsTreeNodeTempate TreeNodeItem = new ItemsTreeNodeTempate() { NodeLv = 1, BsItemInfo = new BsItem { ID = useRangeItem.ID, Name = useRangeItem.Name }, Custom = ItemsTreeNodeTfilter.Count > 0 ? "(套餐数:" + ItemsTreeNodeTfilter.Count + ")" : "", IsSelected = false };

                List<ItemsTreeNodeTempate> ItemsTreeNodeTempateForLv2 = new List<ItemsTreeNodeTempate>();

                foreach (TjPackage tjPackageItem in ItemsTreeNodeTfilter)
                {
                    ItemsTreeNodeTempate ForLv2 = new ItemsTreeNodeTempate();
                    ForLv2.NodeLv = 2;
                    // A package node starts selected only when treeNodeID is positive and equals
                    // its ID, so the default 0 selects nothing.
                    ForLv2.IsSelected = treeNodeID > 0 ? tjPackageItem.ID == treeNodeID : false;
                    List<ItemsTreeNodeTempate> ItemsTreeNodeTempateForLV3 = new List<ItemsTreeNodeTempate>();
                    List<BsItem> item = PackageDtlList.FindAll(e => e.TpId == tjPackageItem.ID);
                    // Package prices are recomputed as sums of their detail items and written back
                    // onto the TjPackage objects in TjPackageList, e.g. items at 30 and 50 give a
                    // PackagePrice of 80.
                    tjPackageItem.PackagePrice = item.Sum(t => t.PriceDiag);
                    tjPackageItem.VIPAmount = item.Sum(t => t.VIPPrice);
                    // The converted package is both returned to the caller and used as the level-2
                    // node's item, so both refer to one object.
                    BsItem items = TjPackageToBsItem(tjPackageItem);
                    BsItemList.Add(items);
                    ForLv2.BsItemInfo = items;
                    // Label shows the list price and the VIP price, each formatted to two
                    // decimals.
                    ForLv2.Custom = "(原￥" + tjPackageItem.PackagePrice.ToString("0.00") + ") (会￥" + tjPackageItem.VIPAmount.ToString("0.00") + ")";
                    foreach (BsItem items1 in item)
                    {
                        ItemsTreeNodeTempate ForLv3 = new ItemsTreeNodeTempate();
                        ForLv3.NodeLv = 3;
                        ForLv3.BsItemInfo = items1;
                        ForLv3.Custom = "(原￥" + items1.PriceDiag.ToString("0.00") + ") (会￥" + items1.VIPPrice.ToString("0.00") + ")";
                        ForLv3.IsSelected = false;
                        ItemsTreeNodeTempateForLV3.Add(ForLv3);
                    }
                    ForLv2.ItemsTreeNodeDtl = ItemsTreeNodeTempateForLV3;

                    ItemsTreeNodeTempateForLv2.Add(ForLv2);
                }

                TreeNodeItem.ItemsTreeNodeDtl = ItemsTreeNodeTempateForLv2;

                ItemsTreeNodeTlist.Add(TreeNodeItem);
            }
            CurItemsTreeNode = ItemsTreeNodeTlist;

            return BsItemList;
        }

        /// <summary>
        /// Copies a priced charge line into an OuRecipeDtl, carrying its identifiers, price,
        /// quantity, discount and exam fields, and fixing the issue, return, doctor-input,
        /// auto-charge and list-number flags to new-entry values.
        /// </summary>
        private OuRecipeDtl SetOuRecipeDtl(UspOuRecipeDtl item, int lsRepType)
        {
            OuRecipeDtl CurrOuRecipeDtl = new OuRecipeDtl();

            CurrOuRecipeDtl.ID = item.RecipeDtlId;
            CurrOuRecipeDtl.IsShow = item.IsShow;
            CurrOuRecipeDtl.ItemName = item.Name;
            CurrOuRecipeDtl.ItemId = item.ItemID;
            // One unit ID from the source fills both the diagnosis unit and the take unit.
            CurrOuRecipeDtl.UnitDiagId = CurrOuRecipeDtl.UnitTakeId = item.UnitDiagID;
            CurrOuRecipeDtl.TestMemo = item.UnitDiag;
            CurrOuRecipeDtl.PriceDiag = item.PriceDiag;
            // Totality is used as both the total and the dosage.
            CurrOuRecipeDtl.Totality = CurrOuRecipeDtl.Dosage = item.Totality;
            CurrOuRecipeDtl.DiscDiag = item.DiscDiag;
            CurrOuRecipeDtl.RecipeId = item.RecipeId;
            CurrOuRecipeDtl.GroupNum = item.GroupNum;
            CurrOuRecipeDtl.Memo = item.Memo;
            CurrOuRecipeDtl.IsOtherFee = item.IsOtherFee;
            CurrOuRecipeDtl.IsDisposal = item.IsDiscounts;
            CurrOuRecipeDtl.ListNum = 1;
            CurrOuRecipeDtl.IsAttach = item.IsAttach;
            CurrOuRecipeDtl.IsCharged = item.IsCharge;
            CurrOuRecipeDtl.IsIssue = false;
            CurrOuRecipeDtl.IsBack = false;
            CurrOuRecipeDtl.IsDoctorInput = true;
            CurrOuRecipeDtl.IsAutoCharge = false;
            CurrOuRecipeDtl.LsRepType = lsRepType;

            CurrOuRecipeDtl.TjLocationID = item.TjLocationID;
            CurrOuRecipeDtl.SpecimenCode = item.SpecimenCode;
            CurrOuRecipeDtl.IsAcquisition = item.IsAcquisition;
            CurrOuRecipeDtl.IsReceive = item.IsReceive;
            CurrOuRecipeDtl.DoctorId = item.DoctorID;
            CurrOuRecipeDtl.DoctorName = item.DoctorName;
            CurrOuRecipeDtl.InputTime = item.InputTime;
            CurrOuRecipeDtl.TjLocationID = item.TjLocationID;
            CurrOuRecipeDtl.AddMemo = item.AddMemo;
            CurrOuRecipeDtl.AcquisitionTime = item.AcquisitionTime;
            CurrOuRecipeDtl.ReceiveTime = item.ReceiveTime;
            CurrOuRecipeDtl.INVONO = item.INVONO;
            CurrOuRecipeDtl.TjStatus = item.TjStatus;
            return CurrOuRecipeDtl;
        }

        /// <summary>
        /// A simpler pricing path than SetUspOuRecipeDtl: it ignores prepaid package counts and the
        /// card level, so any card plus a nonzero VIPPrice switches the line to the VIP price.
        /// </summary>
        private UspOuRecipeDtl SetUspOuRecipeDtl1(BsItem bsItem, int lsRepType, int groupNum = 0)
        {
            // DiscDiag is a percentage; 100 means no discount and stays so when no card is loaded.
            double DiscDiag = 100;
            bool IsVip = false;
            //会员折扣
            if (CurrentVipCard != null)
            {
                DiscDiag = CurrentVipCard.Discount;
                IsVip = true;
            }
            UspOuRecipeDtl uspordtl = new UspOuRecipeDtl();
            uspordtl.Name = bsItem.Name;
            uspordtl.ItemID = bsItem.ID;
            uspordtl.Code = bsItem.Code;
            uspordtl.IsDiscounts = bsItem.IsDiscounts;

            //当前单价，为了后面比较，防止VIP价格为0的时候也为VIP折扣
            uspordtl.OldPriceDiag = bsItem.PriceDiag;
            //当会员单价为0的时候不弹出窗体
            uspordtl.VipPriceDiag = bsItem.VIPPrice;
            uspordtl.PriceDiag = bsItem.PriceDiag;

            bool IsGloVip = false;
            //针对会员
            if (IsVip)
            {
                // A zero VIPPrice keeps the list price and the card discount applies instead.
                if (bsItem.VIPPrice != 0)
                {
                    uspordtl.PriceDiag = bsItem.VIPPrice;
                    IsGloVip = true;
                }
            }

            uspordtl.UnitDiag = bsItem.UnitDiag;
            uspordtl.UnitDiagID = bsItem.UnitDiagId;
            // A Dosage of zero or less is treated as a quantity of 1.
            uspordtl.Totality = bsItem.Dosage > 0 ? bsItem.Dosage : 1;
            uspordtl.DiscDiag = DiscDiag;
            uspordtl.GroupNum = groupNum;

            // With the VIP price in force the card discount is not stacked: the rate is reset to
            // 100 and the full amount is payable.
            if (IsGloVip)
            {
                //如果是总装部VIP折扣优惠价+部门表示项目VIP折扣优惠价
                uspordtl.DiscDiag = 100;
                uspordtl.AmountPay = uspordtl.Totality * uspordtl.PriceDiag;
                uspordtl.AmountDiscount = 0;
                uspordtl.Amount = uspordtl.Totality * uspordtl.PriceDiag;
            }
            else
            {
                // Example: Totality 2, price 50, DiscDiag 90 gives AmountDiscount 10, AmountPay
                // 90, Amount 100.
                uspordtl.AmountDiscount = uspordtl.Totality * uspordtl.PriceDiag * (1 - uspordtl.DiscDiag / 100);
                uspordtl.AmountPay = uspordtl.Totality * uspordtl.PriceDiag * (uspordtl.DiscDiag / 100);
                uspordtl.Amount = uspordtl.Totality * uspordtl.PriceDiag;
            }
            uspordtl.Memo = bsItem.Memo;
            uspordtl.TjLocationName = bsItem.TjLocationName;
            uspordtl.TjLocationID = bsItem.TjLocationID;
            uspordtl.Duration = bsItem.Duration;
            uspordtl.LsRepType = lsRepType;

            return uspordtl;
        }

        /// <summary>
        /// Main pricing routine used by every add path. oldCount is the quantity of this item
        /// already on the order and is subtracted from the remaining prepaid uses. groupNum ties
        /// lines from one XdRp entry together.
        /// </summary>
        private UspOuRecipeDtl SetUspOuRecipeDtl(BsItem bsItem, int lsRepType = 0, int groupNum = 0, int oldCount = 0)
        {
            double DiscDiag = 100;
            bool IsVip = false;
            bool HasVipCard = false;

            //增加VIP套餐判断
            int VIPMXnum = 0;//余额
            int VipLeftCount = 0;//总次数

            //当订单未收费则先算总量再减去已收费的量
            VipReckoningCharge record = VIPItemList.Find(t => t.ItemID == bsItem.ID);
            if (record != null)
            {
                // Example: TotalCount 5, ConsumeCount 2 and oldCount 1 give VipLeftCount 3 and
                // VIPMXnum 2. An oldCount above the remaining uses makes VIPMXnum negative.
                VipLeftCount = record.TotalCount - record.ConsumeCount;
                int oncount = Convert.ToInt32(oldCount);
                VIPMXnum = VipLeftCount - oncount;
            }
            UspOuRecipeDtl uspordtl = new UspOuRecipeDtl();
            uspordtl.Name = bsItem.Name;
            uspordtl.ItemID = bsItem.ID;
            uspordtl.PriceDiag = bsItem.PriceDiag;
            uspordtl.UnitDiag = bsItem.UnitDiag;
            uspordtl.UnitDiagID = bsItem.UnitDiagId;
            uspordtl.Totality = bsItem.Dosage > 0 ? bsItem.Dosage : 1;

            #region VIP折扣批价逻辑
            //会员折扣
            if (CurrentVipCard != null)
            {
                DiscDiag = CurrentVipCard.Discount;
                // IsVip here means the card's level allows VIP prices, read from the cached level;
                // holding a card alone only sets HasVipCard.
                IsVip = UtilsLocCache.GetCacheByID<BsVipLevel>(CurrentVipCard.VipLevelID).IsVIPPrice;
                HasVipCard = true;
            }
            uspordtl.GroupNum = groupNum;
            uspordtl.IsDiscounts = bsItem.IsDiscounts;

            //当前单价，为了后面比较，防止VIP价格为0的时候也为VIP折扣
            uspordtl.OldPriceDiag = bsItem.PriceDiag;
            //当会员单价为0的时候不弹出窗体
            uspordtl.VipPriceDiag = bsItem.VIPPrice;

            #region 批价优先级逻辑处理
            //针对会员折扣优惠价
            if (HasVipCard)
            {
                //套餐多余次数处理（包括追加跟踪项目）
                if (record != null && VIPMXnum == 0)
                {
                    //1、判断是否有VIP折扣优惠价，有得话取VIP折扣优惠价（优惠项目）
                    //没有得话，判断是否有会员价，有得话取会员价（标准项目单价）
                    //没有的话按着收费项目折扣取值（标准项目折扣）
                    if (record.IsDiscount)
                    {
                        // The package's own discount price replaces the list price and the
                        // percentage discount is cleared so it is not applied twice.
                        uspordtl.PriceDiag = record.DiscountPrice;
                        DiscDiag = 100;
                    }
                    else if (IsVip)
                    {
                        uspordtl.PriceDiag = bsItem.VIPPrice;
                        DiscDiag = 100;
                    }
                }
                else
                {
                    //套餐未超出使用次数直接取会员价（标准项目单价）。没有会员价按使用折扣赋值（标准项目折扣）
                    if (IsVip)
                    {
                        uspordtl.PriceDiag = bsItem.VIPPrice;
                        DiscDiag = 100;
                    }
                }
            }

            //如果VipLeftCount>0代表有套餐（半套餐不在处理范围）
            if (VIPMXnum > 0)
            {
                #region 针对VIP折扣批价逻辑
                //当会员VIP价格存在时以会员VIP价格处理
                //当会员VIP价格不存在以会员卡折扣处理
                if (IsVip)
                {
                    uspordtl.DiscDiag = 100;
                    //优惠的钱=应收的量-使用减免的量=使用折扣的量->四舍五入
                    uspordtl.AmountPay = (uspordtl.Totality - VIPMXnum > 0 ? uspordtl.Totality - VIPMXnum : 0) * uspordtl.PriceDiag;
                    //折扣的钱=总应收金额-优惠的钱
                    uspordtl.AmountDiscount = (uspordtl.Totality * uspordtl.PriceDiag) - uspordtl.AmountPay;
                }
                else
                {
                    //（1）默认一般不存在会员折扣时为100
                    uspordtl.IsVipDeduction = VipLeftCount > 0 ? true : false;
                    // A card discount of 0 is read as 100, i.e. no discount, rather than as a free
                    // item.
                    double graspDisc = DiscDiag == 0 ? 100 : DiscDiag;
                    uspordtl.DiscDiag = graspDisc;
                    //应收的钱=实际应收的量-使用减免的量*折扣比率->四舍五入
                    uspordtl.AmountPay = (uspordtl.Totality - VIPMXnum > 0 ? uspordtl.Totality - VIPMXnum : 0) * uspordtl.PriceDiag * uspordtl.DiscDiag / 100;
                    //折扣的钱=总应收金额-应收的量
                    uspordtl.AmountDiscount = (uspordtl.Totality * uspordtl.PriceDiag) - uspordtl.AmountPay;
                }
                #endregion
            }
            else
            {
                #region 针对VIP折扣批价逻辑
                //如果是总装部VIP折扣优惠价+部门表示项目VIP折扣优惠价
                if (IsVip)
                {
                    // The VIP price was already set above, so no further percentage applies.
                    uspordtl.DiscDiag = 100;
                    uspordtl.AmountPay = uspordtl.Totality * uspordtl.PriceDiag;
                    uspordtl.AmountDiscount = 0;
                }
                else
                {
                    uspordtl.IsVipDeduction = false;
                    double graspDisc = DiscDiag == 0 ? 100 : DiscDiag;
                    uspordtl.DiscDiag = graspDisc;
                    // Example: Totality 1, price 100, card discount 85 gives AmountPay 85 and
                    // AmountDiscount 15.
                    uspordtl.AmountPay = uspordtl.Totality * uspordtl.PriceDiag * (graspDisc / 100);
                    uspordtl.AmountDiscount = uspordtl.Totality * uspordtl.PriceDiag * (1 - uspordtl.DiscDiag / 100);
                }
                #endregion
            }
            #endregion

            #endregion
            // Amount is always quantity times the final unit price, whichever branch chose that
            // price, so it can differ from the list-price total.
            uspordtl.Amount = uspordtl.Totality * uspordtl.PriceDiag;
            uspordtl.IsModify = true;
            uspordtl.Memo = bsItem.Memo;
            uspordtl.TjLocationName = bsItem.TjLocationName;
            uspordtl.TjLocationID = bsItem.TjLocationID;
            uspordtl.Duration = bsItem.Duration;
            uspordtl.LsRepType = lsRepType;
            uspordtl.FeeMzId = bsItem.FeeMzId;
            // The item code is copied only for lines of type 3.
            if (lsRepType == 3)
                uspordtl.Code = bsItem.Code;
            // Keeps the remaining package uses on the line.
            uspordtl.VipLeftCount = VipLeftCount;
            return uspordtl;
        }
        /// <summary>
        /// 根据病人ID获取病人与体检有关的费用信息（已收费用+未收费用）
        /// </summary>
        /// <param name="mzRegID"></param>
        public void GetPatientChargeInfo(int mzRegID)
        {
            // The double-click command is withdrawn while the load runs, so no item can be priced
            // before the card and package data are in place; it is recreated as the last UI step.
            DataGridDoubleClickCommand = null;

            DispatcherHelper.Initialize();

            // The load runs on a background task that is not awaited, so the method returns before
            // any data is set.
            Task task = Task.Factory.StartNew(() =>
            {
                TjPatientChargeInfo ChargeInfo = ReceptionExpenses.GetPatientChargeInfo(1, mzRegID, null);
                CurrentVipCard = ChargeInfo.VipCard;
                int CardID = 0;
                // CardID comes back by ref from the same call that returns the prepaid package
                // items.
                VIPItemList = ReceptionExpenses.GetVipReckoningCharge(mzRegID, ref CardID);
                //本次可操作项目
                if (CardID > 0)
                {
                    if (CurrentVipCard == null)
                        CurrentVipCard = AlneDor.Config.Service.DBClientService.GetList<VipCard>("ID =@0", CardID).FirstOrDefault();
                    CurrentVipCard.Discount = (double)DBClientService.GetList<BsVipLevel>("ID =@0", CurrentVipCard.VipLevelID).FirstOrDefault().Discount;
                }

                // Collection and command updates are marshaled to the UI thread because bound
                // properties are changed there.
                AlneDor.MvvmFrame.Auxiliary.DispatcherHelper.BeginInvokeOnUI(() =>
                {
                    //问诊记录
                    UspOuRecipeDtlList = SetUspOuRecipeDtlList(0, ChargeInfo.PatientChargeList.UspOuRecipeDtlList, 3);

                    // Totals are recomputed after the list property has been replaced.
                    Collect();

                    CurrentPatient = ChargeInfo.CurrentPatient;

                    DataGridDoubleClickCommand = new RelayCommand(DataGridDoubleClickExecute);
                });
            });
        }

        /// <summary>
        /// Filters the source by recipe ID and sets LsRepType on those same objects. It returns
        /// them in a new collection and appends a mapped OuRecipeDtl for each to the
        /// OuRecipeDtlList field, which is not cleared here.
        /// </summary>
        private ObservableCollection<UspOuRecipeDtl> SetUspOuRecipeDtlList(int RecipeID, List<UspOuRecipeDtl> tempList, int lsRepType)
        {
            ObservableCollection<UspOuRecipeDtl> OuRecipeDtlList = new ObservableCollection<UspOuRecipeDtl>();

            List<UspOuRecipeDtl> UspOuRecipeDtlTemp = tempList.Where(m => m.RecipeId == RecipeID).ToList();

            foreach (UspOuRecipeDtl item in UspOuRecipeDtlTemp)
            {
                item.LsRepType = lsRepType;
                OuRecipeDtlList.Add(item);

                this.OuRecipeDtlList.Add(SetOuRecipeDtl(item, lsRepType));
            }
            return OuRecipeDtlList;
        }

        #region 数据表格双击添加明细
        /// <summary>
        /// Adds items from a search box, a plain BsItem or a tree node. Every add uses Genre + 1 as
        /// the line type, and totals are recomputed for any non-null parameter even when nothing
        /// was added.
        /// </summary>
        private void DataGridDoubleClickExecute(object parameter)
        {
            if (parameter != null)
            {
                ItemsTreeNodeTempate item;
                if (parameter is SearchBsItemControl)
                {
                    BsItem info = (parameter as SearchBsItemControl).SelectBsItemInfo;
                    // When ItemsType is 1 the selected item is treated as a package: the first
                    // level-2 node with its ID is found and each of its level-3 items is added.
                    if (ItemsType == 1)
                    {
                        foreach (ItemsTreeNodeTempate item2 in CurItemsTreeNode)
                        {
                            ItemsTreeNodeTempate ItemsTreeParam = item2.ItemsTreeNodeDtl.Find(e => e.BsItemInfo.ID == info.ID);
                            if (ItemsTreeParam != null)
                            {
                                foreach (ItemsTreeNodeTempate treenode in ItemsTreeParam.ItemsTreeNodeDtl)
                                {
                                    item = treenode;
                                    AddBsItemIntoUspOuRecipeDtlList(item.BsItemInfo, Genre + 1);
                                }
                                break;
                            }
                        }
                    }
                    else
                        AddBsItemIntoUspOuRecipeDtlList(info, Genre + 1);
                }
                else if (parameter is BsItem)
                {
                    BsItem info = parameter as BsItem;
                    AddBsItemIntoUspOuRecipeDtlList(info, Genre + 1);
                }
                else if (parameter is ItemsTreeNodeTempate)
                {
                    ItemsTreeNodeTempate node = parameter as ItemsTreeNodeTempate;
                    // A package node adds all its items, an item node adds itself, and a use-range
                    // node adds nothing.
                    if (node.NodeLv == 2)
                    {
                        foreach (ItemsTreeNodeTempate itemdtl in node.ItemsTreeNodeDtl)
                        {
                            item = itemdtl;
                            AddBsItemIntoUspOuRecipeDtlList(item.BsItemInfo, Genre + 1);
                        }
                    }
                    else if (node.NodeLv == 3)
                        AddBsItemIntoUspOuRecipeDtlList(node.BsItemInfo, Genre + 1);
                }
                Collect();
            }
        }

        /// <summary>
        /// Adds one item to the charge list, either as a single line or, for an XdRp entry, as its
        /// component items. Duplicates are handled differently by line type.
        /// </summary>
        private void AddBsItemIntoUspOuRecipeDtlList(BsItem info, int lsRepType)
        {
            if (!info.IsXdRp)
            {
                if (UspOuRecipeDtlList != null && UspOuRecipeDtlList.Count > 0)
                {
                    #region 重复项
                    for (int i = 0; i < UspOuRecipeDtlList.Count; i++)
                    {
                        if (UspOuRecipeDtlList[i].ItemID == info.ID)
                        {
                            // For type 3 a confirmation is shown per matching line. Declining
                            // stops the add, and accepting keeps scanning, so the item ends up as
                            // an extra line.
                            if (lsRepType == 3)
                            {
                                //对于体检项可重复添加
                                if (FrmMessageBox.ShowDialog(string.Format("【{0}】已经存在，是否还需新增？", UspOuRecipeDtlList[i].Name), "系统提示") == false) { return; }
                            }
                            else
                            {
                                // Only an editable, undiscounted line at the same unit price is
                                // merged; otherwise the loop continues and a new line is added at
                                // the end.
                                if (UspOuRecipeDtlList[i].CanModify && UspOuRecipeDtlList[i].DiscDiag == 100 && UspOuRecipeDtlList[i].PriceDiag == info.PriceDiag)
                                {
                                    UspOuRecipeDtl newuspordtl = UspOuRecipeDtlList[i];
                                    UspOuRecipeDtlList.Remove(UspOuRecipeDtlList[i]);
                                    // Example: a line of 2 at 30 becomes 3, so Amount and
                                    // AmountPay are 90 and AmountDiscount is 0.
                                    newuspordtl.Totality += 1;

                                    newuspordtl.AmountDiscount = newuspordtl.Totality * newuspordtl.PriceDiag * (1 - newuspordtl.DiscDiag / 100);
                                    newuspordtl.AmountPay = newuspordtl.Totality * newuspordtl.PriceDiag * (newuspordtl.DiscDiag / 100);
                                    newuspordtl.Amount = newuspordtl.Totality * newuspordtl.PriceDiag;

                                    // Removing and reinserting at the same index makes the
                                    // ObservableCollection report a change so the grid row
                                    // refreshes.
                                    UspOuRecipeDtlList.Insert(i, newuspordtl);
                                    return;
                                }
                            }
                        }
                    }
                    #endregion
                }
                // New lines are priced with groupNum 0 and oldCount 0, so any remaining package
                // uses count in full.
                UspOuRecipeDtlList.Add(SetUspOuRecipeDtl(info, lsRepType));
            }
            else
            {
                //基层项（添加执行单项目的收费项目）
                List<BsXdRpDtl> DevicesTypeList = UtilsLocCache.GetCache<BsXdRpDtl>(t => t.XdRpId == info.ID, true);
                if (UspOuRecipeDtlList != null && UspOuRecipeDtlList.Count > 0)
                {
                    #region 重复项
                    foreach (BsXdRpDtl bsXdRpDtlItem in DevicesTypeList)
                    {
                        // Here a match on ItemID alone is enough to increase the existing line by
                        // one, without the editable, discount or price checks used for single
                        // items.
                        UspOuRecipeDtl NewuspordtlItems = UspOuRecipeDtlList.FirstOrDefault(t => t.ItemID == bsXdRpDtlItem.ItemId);
                        if (NewuspordtlItems != null)
                        {
                            NewuspordtlItems.Totality += 1;

                            NewuspordtlItems.AmountDiscount = NewuspordtlItems.Totality * NewuspordtlItems.PriceDiag * (1 - NewuspordtlItems.DiscDiag / 100);
                            NewuspordtlItems.AmountPay = NewuspordtlItems.Totality * NewuspordtlItems.PriceDiag * (NewuspordtlItems.DiscDiag / 100);
                            NewuspordtlItems.Amount = NewuspordtlItems.Totality * NewuspordtlItems.PriceDiag;
                        }
                        else
                        {
                            //添加新项目
                            UspOuRecipeDtlList.Add(SetUspOuRecipeDtl(UtilsLocCache.GetCacheByID<BsItem>(bsXdRpDtlItem.ItemId), lsRepType, info.ID));//执行单类别不为-1时说明是执行单调用需要做特殊处理
                        }
                    }
                    #endregion

                    //此方法是将集合深表复制一份兼容WPF行编辑追加会重复添加一行垃圾数据的问题
                    UspOuRecipeDtlList = UspOuRecipeDtlList.DeepClone() as ObservableCollection<UspOuRecipeDtl>;
                }
                else
                {
                    foreach (BsXdRpDtl bsXdRpDtlItem in DevicesTypeList)
                    {
                        //若当前处方明细为空时
                        UspOuRecipeDtlList.Add(SetUspOuRecipeDtl(UtilsLocCache.GetCacheByID<BsItem>(bsXdRpDtlItem.ItemId), lsRepType, info.ID));//执行单类别不为-1时说明是执行单调用需要做特殊处理
                    }
                }
            }
        }
        #endregion

        #region 删除处方明细
        /// <summary>
        /// Removes a charge line and recomputes totals. A saved type-3 line is refused once its
        /// exam record is marked finished.
        /// </summary>
        private void ButtonDeleteClickExecute(object parameter)
        {
            if (parameter != null && parameter is UspOuRecipeDtl)
            {
                UspOuRecipeDtl info = parameter as UspOuRecipeDtl;
                if (info.RecipeDtlId > 0 && info.LsRepType == 3)
                {
                    //检验执行项，若已完成则不允许删除
                    List<TjItemRecord> list = DBClientService.GetList<TjItemRecord>("OuRecipeDtlID =@0", new object[] { info.RecipeDtlId });
                    // Only the first matching exam record's IsOver flag is checked; a line with no
                    // record is removed.
                    if (list.Count > 0)
                    {
                        bool IsOver = list.FirstOrDefault().IsOver;
                        if (IsOver)
                        {
                            FrmMessageRemind.Show("该项目已完成不允许删除！如需删除请联系健康管理师取消完成！", "系统提示");
                            return;
                        }
                    }
                }
                UspOuRecipeDtlList.Remove(info);

                Collect();
            }
        }
        #endregion

        #region 更改数量、折扣处理
        /// <summary>
        /// 更改处方明细项目的折扣
        /// </summary>
        /// <param name="parameter"></param>
        private void DataGridCellEditEndingExecute(object parameter)
        {
            if (parameter != null && parameter is IList<DataGridCellInfo>)
            {
                IList<DataGridCellInfo> DataGridCellInfoList = parameter as IList<DataGridCellInfo>;
                foreach (DataGridCellInfo item in DataGridCellInfoList)
                {
                    if (item.Item is UspOuRecipeDtl)
                    {
                        UspOuRecipeDtl uspordtlitem = item.Item as UspOuRecipeDtl;
                        for (int i = 0; i < UspOuRecipeDtlList.Count; i++)
                        {
                            // The edited line replaces the first editable line with the same
                            // ItemID; lines that are not editable are never recomputed.
                            if (UspOuRecipeDtlList[i].ItemID == uspordtlitem.ItemID && UspOuRecipeDtlList[i].CanModify)
                            {
                                // Example: Totality 4, price 25, DiscDiag 80 gives Amount 100,
                                // AmountPay 80 and AmountDiscount 20.
                                uspordtlitem.AmountDiscount = uspordtlitem.Totality * uspordtlitem.PriceDiag * (1 - uspordtlitem.DiscDiag / 100);
                                uspordtlitem.AmountPay = uspordtlitem.Totality * uspordtlitem.PriceDiag * (uspordtlitem.DiscDiag / 100);
                                uspordtlitem.Amount = uspordtlitem.Totality * uspordtlitem.PriceDiag;

                                UspOuRecipeDtlList.Remove(UspOuRecipeDtlList[i]);
                                UspOuRecipeDtlList.Insert(i, uspordtlitem);

                                Collect();
                                return;
                            }
                        }
                    }
                }
            }
        }
        #endregion

        #region 计算挂号明显合计金额
        /// <summary>
        /// 计算病人就诊费用合计（包括折扣前、折扣后）
        /// </summary>
        private void Collect()
        {
            // BeforeAmount totals every line at its unit price, including ones that cannot be
            // changed.
            BeforeAmount = UspOuRecipeDtlList.Sum(t => t.Amount);
            // ActualAmount totals only editable lines, using the amount payable after discounts
            // and package uses.
            ActualAmount = UspOuRecipeDtlList.Where(t => t.CanModify).Sum(m => m.AmountPay);
        }
        #endregion
    }
}
