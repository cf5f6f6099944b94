/*
 * Cancels an outpatient charge invoice and rolls back what the charge changed. CancelCharge first
 * changes in memory the visit record, the invoice's detail lines, the linked TjItemRecord rows,
 * the member usage counts and the recipe lines, and prepares a balance recharge row. It refuses
 * when a newer invoice exists, then writes everything inside one Commit delegate and reports the
 * outcome through ReturnValue. ReduceStore and ResumeStore work as a pair through HuStoreLog rows.
 * ReduceStore takes stock from batches and logs each change with LsActType 99 and the bill number.
 * ResumeStore finds those logs by bill number and adds the quantities back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using AlneDor.Framework.Services;
using AlneDor.IServices.OuSystem;
using AlneDor.Model;
using AlneDor.Model.Custom;
using AlneDor.Model.Parameter;
using AlneDor.IBusiness.OuSystem;
using AlneDor.Utilities;
using AlneDor.Framework.Common;

namespace AlneDor.Services.OuSystem
{
    /// <summary>
    /// 门诊收费服务接口实现
    /// </summary>
    public partial class OuChargeService : DBServiceBase, IOuChargeService
    {
        /// <summary>
        /// 收费单作废
        /// </summary>
        /// <param name="ouInvoiceInfo">收费单</param>
        /// <param name="userID">操作员账号ID</param>
        /// <returns>返回操作结果</returns>
        public ReturnValue CancelCharge(OuInvoice ouInvoiceInfo, int userID, int hospitalID, string cancelMemo)
        {
            ReturnValue rv = new ReturnValue();
            // Exceptions raised by these lookups, before the try block, reach the caller instead
            // of being turned into an error result.
            OuHosInfo ouhos = GetModelByID<OuHosInfo>(ouInvoiceInfo.MzRegId);
            ouhos.IsCharge = false;
            ouhos.IsModify = true;
            // The detail lines are loaded by invoice ID, and each one is set to LsPerform 2 and
            // flagged modified. They are written at 127.
            List<OuInvoiceDtl> lstOuInvoiceDtl = GetList<OuInvoiceDtl>(t => t.InvoId == ouInvoiceInfo.ID);
            // The operator's name is written into every member usage log built below.
            string user = GetModelByID<BsUser>(userID).Name;
            lstOuInvoiceDtl.ForEach(t =>
            {
                t.LsPerform = 2;
                t.IsModify = true;
            });
            // The RecipeItemId values of the detail lines are collected as distinct strings. The
            // TjItemRecord query can then match them against OuRecipeDtlID converted to text,
            // limited to this visit.
            IEnumerable<string> ouRecipeDtlIds = lstOuInvoiceDtl.CopyTo("RecipeItemId").Distinct();
            List<TjItemRecord> tjitemlist = GetList<TjItemRecord>(t => t.MzRegId == ouInvoiceInfo.MzRegId && ouRecipeDtlIds.Contains(t.OuRecipeDtlID.ToString()));
            tjitemlist.ForEach(t =>
            {
                t.IsCharge = false;
                t.IsModify = true;
            });
            ouInvoiceInfo.IsCancel = true;
            ouInvoiceInfo.CancelOperId = userID;
            ouInvoiceInfo.CancelOperTime = GetServerTime();
            ouInvoiceInfo.CancelMemo = cancelMemo;
            ouInvoiceInfo.HospitalId = hospitalID;

            #region 退费会员
            List<VipReckoningCharge> lstVipReckoningCharge = new List<VipReckoningCharge>();   // 会员使用记录
            List<LogFieldChanged> logList = new List<LogFieldChanged>();   // 日志记录
            // The member card is looked up by the invoice's VipCode. When none is found, the
            // member usage region is skipped, and so are its saves at 136 and 145.
            VipCard vipCard = Get<VipCard>(t => t.VIPCode == ouInvoiceInfo.VipCode); // 就诊卡是否会员卡
            if (vipCard != null)
            {
                // This loads every active usage record of the card, not only the ones tied to this
                // invoice. Only records whose ItemId and ComboId match a detail line are changed,
                // and Find takes the first matching line.
                lstVipReckoningCharge = GetList<VipReckoningCharge>(t => t.VipCardID == vipCard.ID && t.IsActive);
                lstVipReckoningCharge.ForEach(t =>
                {
                    OuInvoiceDtl dtl = lstOuInvoiceDtl.Find(x => x.ItemId == t.ItemId && x.ComboId == t.ComboId);
                    if (dtl != null)
                    {
                        string itname = GetModelByID<BsItem>(t.ItemId).Name;
                        // For example, ConsumeCount 5 with VipDeductionCount 2 gives 3. With
                        // TotalCount 10, the remaining count shown in the log goes from 5 to 7.
                        int chargecount = t.ConsumeCount - dtl.VipDeductionCount;
                        string logmemo = String.Format("对会员【{5}】的消费进行作废，将【{0}】的消费次数【{1}】还原至【{2}】,剩余次数【{3}】还原至【{4}】", itname,                          // 项目
                                                                                t.ConsumeCount,                                                  // 修改前使用次数
                                                                                chargecount,                                                   // 修改后使用次数（现使用次数 - 处方次数）
                                                                                t.TotalCount - t.ConsumeCount,                             // 修改前剩余次数
                                                                                t.TotalCount - chargecount,                                   // 修改后剩余次数
                                                                                ouhos.Name);                                              //就诊人姓名
                        // One change log is kept per restored usage record. It records the
                        // ConsumeCount field with its old and new values, and it is saved with the
                        // records inside Commit.
                        logList.Add(Utils.GetLogFieldChanged(3, "收银台", "VipReckoningCharge", userID, user, "", "", DateTime.Now, logmemo, t.ID, "ConsumeCount", t.ConsumeCount.ToString(), chargecount.ToString()));
                        t.ConsumeCount = chargecount;
                        t.IsModify = true;
                    }
                });
            }
            #endregion

            try
            {
                #region 库存
                // Recipe lines billed under this invoice number lose the number and are marked
                // uncharged. They are saved first inside Commit.
                List<OuRecipeDtl> lstOuRecipeDtl = GetList<OuRecipeDtl>(t => t.INVONO == ouInvoiceInfo.InvoNo);
                lstOuRecipeDtl.ForEach(t =>
                {
                    t.INVONO = " ";
                    t.IsCharged = false;
                    t.IsModify = true;
                });
                #endregion
                // The department is reset only when the invoice has no detail lines and the visit
                // has exactly one uncancelled invoice. This invoice is not yet stored as
                // cancelled, so it still counts as that one.
                if (lstOuInvoiceDtl.Count == 0 && GetList<OuInvoice>(t => t.MzRegId == ouInvoiceInfo.MzRegId && !t.IsCancel).Count == 1)
                {
                    ouhos.DiagnDept = 0;
                }
                #region 会员余额
                // Payment rows of this invoice with PaywayId 411 drive the balance region. When
                // there are none, ouRecharge stays empty and is never saved.
                List<OuInvoicePay> vipCharge = GetList<OuInvoicePay>(t => t.InvoId == ouInvoiceInfo.ID && t.PaywayId == 411);
                OuRecharge ouRecharge = new OuRecharge();
                if (vipCharge.Count > 0)
                {
                    OuInvoicePay vipPay = vipCharge.FirstOrDefault();
                    ouRecharge.PatID = ouhos.PatId;
                    ouRecharge.CardNo = ouhos.CardNo;
                    // Only the first matching payment is credited. For example, a card balance of
                    // 100 and a payment of 30 give Balance 130 and Income 30.
                    ouRecharge.Balance = ServiceTaker.GetService<IOuPatientBusiness>().GetRechargeBalanceByVipCardID(ouInvoiceInfo.VipCardID) + vipPay.Amount;
                    ouRecharge.Income = vipPay.Amount;
                    ouRecharge.PayOut = 0;
                    ouRecharge.OperTime = GetServerTime();
                    ouRecharge.OperId = userID;
                    ouRecharge.Comments = "收银台退费";
                    ouRecharge.OperType = 4;
                    ouRecharge.PayWay = 0;
                    ouRecharge.VipCardID = ouInvoiceInfo.VipCardID;
                }
                #endregion

                OuInvoice ouInvoiceMax = GetOuInvoiceMax(ouInvoiceInfo.PatId, ouInvoiceInfo.LocationId);
                // The invoice returned for this patient and location is compared by ID. If it is
                // newer than the one being cancelled, the method returns -1 here, before Commit,
                // so none of the changes above are persisted.
                if (ouInvoiceMax.ID > ouInvoiceInfo.ID)
                {
                    rv.ErrorCode = -1;
                    rv.ErrorMsg = "请先作废最新收费单据";
                    return rv;
                }
                // All writes run inside the delegate passed to Commit. Any exception from them
                // ends in the catch below with ErrorCode -1 and the exception message.
                Commit(() =>
                {
                    lstOuRecipeDtl.ForEach(t => Save<OuRecipeDtl>(t, "PhaPrice,IsCharged"));
                    lstOuInvoiceDtl.ForEach(t => Save<OuInvoiceDtl>(t, "SupplyResult,SupplyTime,Doctor,PhaPrice,RecipeDtlId"));
                    lstOuInvoiceDtl.ForEach(t => SaveChild(ouInvoiceInfo, t, "OuInvoId", false));
                    // When there are detail lines, the invoice goes to SaveChild together with
                    // each line. When there are none, it is saved directly so the cancel fields
                    // set at 48–52 are still written.
                    if (lstOuInvoiceDtl.Count == 0)
                    {
                        ouInvoiceInfo.IsModify = true;
                        Save<OuInvoice>(ouInvoiceInfo);
                    }
                    Save<OuHosInfo>(ouhos);
                    tjitemlist.ForEach(t => Save<TjItemRecord>(t, "IsCharge"));
                    if (vipCard != null)
                    {
                        logList.ForEach(t => { t.IsModify = true; Save<LogFieldChanged>(t); });             // 会员操作日志
                    }
                    if (vipCharge.Count > 0)
                    {
                        vipCharge.ForEach(t => { t.IsModify = true; Save<OuInvoicePay>(t); });              // 会员余额
                        SaveChild(ouRecharge, "CardNo");
                    }
                    if (vipCard != null)
                    {
                        lstVipReckoningCharge.ForEach(t => Save<VipReckoningCharge>(t));                    // 会员使用项目
                    }
                    if (vipCharge.Count > 0)
                        vipCharge.ForEach(t => Save<OuInvoicePay>(t, "VipCardID"));                         // 会员余额
                });
                rv.ErrorCode = 0;
                rv.ErrorMsg = "";
                return rv;
            }
            catch (Exception ex)
            {
                rv.ErrorCode = -1;
                rv.ErrorMsg = ex.Message;
                return rv;
            }
        }

        /// <summary> 收费单扣减库存
        /// lstHuStores >> 处方中的药品
        /// 按库存ID顺序逐批扣减数量totality，库存不足时返回提示
        /// </summary>
        /// <param name="lstHuStores"></param>
        /// <param name="totality"></param>
        private string ReduceStore(int itemID, string itemName, int houseID, double totality, List<HuStores> lstHuStores, String invoNo)
        {
            string strReturn = "";
            // Batches with no positive stock are dropped, and the filtered list still holds the
            // caller's batch objects, which are changed in place. When nothing is left and nothing
            // is requested, the result is an empty string.
            lstHuStores = lstHuStores.FindAll(t => t.StockNum > 0);
            double temp = totality;
            if (lstHuStores.Count == 0 && totality <= 0)
                return strReturn;

            // Totals across all batches feed the before and after totals of every log. For
            // example, stock of 3 and 5 with a request of 6 gives 8 before and 2 after. The after
            // total is floored at 0 at 221.
            double xhbefore = lstHuStores.Sum(t => t.StockNum);
            double xhAfter = xhbefore - temp;
            //按库存id排序
            foreach (var item in lstHuStores.OrderBy(t => t.ID).ToList())
            {
                // OldStockNum keeps the pre-deduction stock so the log can show the amount moved.
                item.OldStockNum = item.StockNum;
                if (totality <= item.StockNum)
                {
                    item.StockNum = item.StockNum - totality;
                    totality = 0;
                    item.IsBalance = false;
                    item.IsModify = true;
                    break;
                }
                else if (totality > item.StockNum)
                {
                    totality = totality - item.StockNum;
                    item.StockNum = 0;
                    item.IsBalance = false;
                    item.IsModify = true;
                }
            }
            // Only batches touched by the loop get a log row, each saved together with its batch
            // by SaveChild.
            List<HuStores> lstStoreStatistics = lstHuStores.FindAll(t => t.IsModify == true);
            var content = "收费后实时扣减库存";
            foreach (var itemlist in lstStoreStatistics)
            {
                List<HuStoreLog> lstHuStoreLog = new List<HuStoreLog>();
                var model = new HuStoreLog();
                var oldnum = itemlist.OldStockNum;
                var happenNum = oldnum - itemlist.StockNum;
                model.HappenTime = this.GetServerTime();
                model.ItemId = itemID;
                model.HouseId = houseID;
                model.BeforeStockNum = oldnum;
                model.AfterStockNum = itemlist.StockNum;
                // Deductions are stored as negative HappenNum values, such as -3, with LsActType
                // 99 and the invoice number as BillNo. ResumeStore relies on both.
                model.HappenNum = 0 - happenNum;
                model.RetailPrice = itemlist.RetailPrice;
                model.StockPrice = itemlist.StockPrice;
                model.UnitId = itemlist.UnitId;
                model.Memo = content;
                model.BillNo = invoNo;
                model.LsActType = 99;
                model.BeforeTotalStockNum = xhbefore;
                model.AfterTotalStockNum = xhAfter < 0 ? 0 : xhAfter;
                lstHuStoreLog.Add(model);
                int state = SaveChild<HuStores, HuStoreLog>(itemlist, lstHuStoreLog, "InBatchId");
            }
            // Any amount still left means the batches ran short. If there was no stock at all, the
            // whole requested quantity is reported.
            if (totality > 0)
                strReturn = "【" + itemName + "】" + "库存不足，缺少数量【" + totality + "】";
            return strReturn;
        }

        /// <summary> 作废收费时恢复收费产生的库存扣减
        /// </summary>
        /// <param name="invoNo"></param>
        private void ResumeStore(string invoNo)
        {
            // Only logs written by ReduceStore for this bill number are used. With none, nothing
            // changes.
            List<HuStoreLog> lstlog = this.GetList<HuStoreLog>(t => t.BillNo == invoNo && t.LsActType == 99);
            if (lstlog.Count == 0)
                return;
            // Current total stock is taken once per item, summed over the batches in the house of
            // the first log seen for that item.
            Dictionary<int, double> dicytotole = new Dictionary<int, double>();
            foreach (var bsitem in lstlog)
            {
                if (!dicytotole.Keys.Contains(bsitem.ItemId))
                {
                    var lstStore = this.GetList<HuStores>(t => t.ItemId == bsitem.ItemId && t.HouseId == bsitem.HouseId);
                    dicytotole.Add(bsitem.ItemId, lstStore.Sum(t => t.StockNum));
                }
            }
            string content = "作废收费恢复库存";
            foreach (var itemModify in lstlog)
            {
                List<HuStoreLog> lstHuStoreLog = new List<HuStoreLog>();
                var model = new HuStoreLog();
                // The batch is found through the InBatchId stored on the deduction log.
                var storeModel = this.Get<HuStores>(t => t.ItemId == itemModify.ItemId && t.HouseId == itemModify.HouseId && t.ID == itemModify.InBatchId);
                model.HappenTime = this.GetServerTime();
                model.ItemId = itemModify.ItemId;
                model.HouseId = itemModify.HouseId;
                model.BeforeStockNum = storeModel.StockNum;
                // Subtracting the negative HappenNum adds stock back. For example, stock 2 with a
                // HappenNum of -3 gives 5, and the new log records +3.
                model.AfterStockNum = storeModel.StockNum - itemModify.HappenNum;
                model.HappenNum = 0 - itemModify.HappenNum;
                model.RetailPrice = itemModify.RetailPrice;
                model.StockPrice = itemModify.StockPrice;
                model.UnitId = itemModify.UnitId;
                model.Memo = content;
                // The restore log uses the bill number with ZF appended and LsActType 98, so these
                // rows do not match the 99 query at 235.
                model.BillNo = invoNo + "ZF";
                model.LsActType = 98;
                model.BeforeTotalStockNum = dicytotole[itemModify.ItemId];

                // The same totals are written for every log of the item. For example, a total of 2
                // with deductions of -3 and -3 gives an after total of 8.
                model.AfterTotalStockNum = dicytotole[itemModify.ItemId] - lstlog.FindAll(t => t.ItemId == itemModify.ItemId).Sum(t => t.HappenNum);
                lstHuStoreLog.Add(model);
                storeModel.StockNum = storeModel.StockNum - itemModify.HappenNum;
                int state = SaveChild<HuStores, HuStoreLog>(storeModel, lstHuStoreLog, "InBatchId");
            }

        }
    }
}
