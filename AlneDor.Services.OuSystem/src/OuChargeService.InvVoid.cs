/*
 * Voids a charge invoice by loading every affected record, changing it in memory and writing all
 * of the changes through a single Commit call at the end. It resets the charge flags on the visit,
 * the invoice details, the screening item records and the prescription details. If the patient has
 * a member card, it gives back package consumption counts and logs each change. A payment with pay
 * way 411 produces a refund recharge record, and a member card on the invoice deactivates its
 * integral records. Nothing is written if the check for a newer invoice fails or if an exception
 * occurs inside the try block.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using AlneDor.Framework.Common;
using AlneDor.Framework.Services;
using AlneDor.IBusiness.OuSystem;
using AlneDor.IServices.OuSystem;
using AlneDor.Model;
using AlneDor.Model.Custom;
using AlneDor.Model.Parameter;
using AlneDor.Utilities;

namespace AlneDor.Services.OuSystem
{
    public partial class OuChargeService
    {


        /// <summary>
        /// 作废发票
        /// </summary>
        /// <param name="pMCancelCharge"></param>
        /// <returns>ErrorCode 为 0：成功，-1：失败</returns>
        public ReturnValue CancelChargeNew(PMCancelCharge pMCancelCharge)
        {
            ReturnValue returnValue = new ReturnValue();
            // The visit is looked up by the invoice's registration ID and is saved through Update
            // inside the commit action; IsModify is set next to each change, as on every entity
            // edited below.
            OuHosInfo ouhos = this.GetModelByID<OuHosInfo>(pMCancelCharge.OuInvoiceInfo.MzRegId);
            ouhos.IsCharge = false; ouhos.IsModify = true;
            ///发票
            List<OuInvoiceDtl> lstOuInvoiceDtl = this.GetList<OuInvoiceDtl>(t => t.InvoId == pMCancelCharge.OuInvoiceInfo.ID);
            List<VipIntegral> lstDeleteVipIntegral = new List<VipIntegral>() { };

            ///作废人姓名
            string cancelOperName = this.GetModelByID<BsUser>(pMCancelCharge.CancelOperID).Name;

            //1、发票明细
            lstOuInvoiceDtl.ForEach(t =>
            {
                t.LsPerform = 2;
                t.IsModify = true;
            });
            // The distinct recipe item IDs come back as strings, so the query below converts each
            // record's OuRecipeDtlID to a string before matching.
            IEnumerable<string> ouRecipeDtlIds = lstOuInvoiceDtl.CopyTo("RecipeItemId").Distinct();
            //筛查预约记录相关
            List<TjItemRecord> itemRecords = this.GetList<TjItemRecord>(t => t.MzRegId == pMCancelCharge.OuInvoiceInfo.MzRegId && ouRecipeDtlIds.Contains(t.OuRecipeDtlID.ToString()));
            itemRecords.ForEach(t =>
            {
                t.IsCharge = false;
                t.IsModify = true;
            });
            //2、更新发票为已退费
            pMCancelCharge.OuInvoiceInfo.IsCancel = true;
            pMCancelCharge.OuInvoiceInfo.CancelOperId = pMCancelCharge.CancelOperID;
            pMCancelCharge.OuInvoiceInfo.CancelOperTime = this.GetServerTime();
            pMCancelCharge.OuInvoiceInfo.CancelMemo = pMCancelCharge.CancelMemo;
            pMCancelCharge.OuInvoiceInfo.HospitalId = pMCancelCharge.HospitalID;

            #region 会员消费系统集成
            ///会员超时积分列表
            List<VipReckoningCharge> lstVipReckoningCharge = new List<VipReckoningCharge>();
            // Collects one change-log entry for each package whose consumption count is given
            // back.
            List<LogFieldChanged> logList = new List<LogFieldChanged>();
            //判断是否为会员
            VipCard vipCard = this.Get<VipCard>(f => f.PatID == pMCancelCharge.OuInvoiceInfo.PatId);
            if (vipCard != null)
            {
                // Only active packages are loaded, and each one is matched by ItemId to the first
                // invoice detail row with the same item.
                lstVipReckoningCharge = this.GetList<VipReckoningCharge>(t => t.VipCardID == vipCard.ID && t.IsActive);
                //会员超时积分处理
                foreach (var bsitem in lstVipReckoningCharge)
                {
                    ///2、筛选是否本次作废的发票项目
                    OuInvoiceDtl dtl = lstOuInvoiceDtl.Find(t => t.ItemId == bsitem.ItemId);
                    if (dtl != null)
                    {
                        string itmeName = this.GetModelByID<BsItem>(bsitem.ItemId).Name;
                        // The deducted count is subtracted from the consumption count. For
                        // example, ConsumeCount 5 and VipDeductionCount 2 give 3, and with
                        // TotalCount 10 the remaining count goes from 5 back to 7.
                        int tyCount = bsitem.ConsumeCount - dtl.VipDeductionCount;
                        // Placeholder {5} is filled from the visit's Name, while {0} to {4} hold
                        // the item name and the before and after counts traced above.
                        string description = String.Format("对会员【{5}】的消费进行作废，将【{0}】的消费次数【{1}】还原至【{2}】,剩余次数【{3}】还原至【{4}】", itmeName, bsitem.ConsumeCount, tyCount, bsitem.TotalCount - bsitem.ConsumeCount, bsitem.TotalCount - tyCount, ouhos.Name);
                        // This log entry is stamped with the local DateTime.Now, while the invoice
                        // cancel time uses GetServerTime.
                        logList.Add(Utils.GetLogFieldChanged(3, "收银台", "VipReckoningCharge", pMCancelCharge.CancelOperID, cancelOperName, "", "", DateTime.Now, description, bsitem.ID, "ConsumeCount", bsitem.ConsumeCount.ToString(), tyCount.ToString()));
                        ///还原消费次数
                        bsitem.ConsumeCount = tyCount;
                        ///修改状态
                        bsitem.IsModify = true;
                    }
                }
            }
            #endregion

            //4、处方单
            try
            {
                //4.1 作废之前的处方单对应的自费发票号进行清空,便于后面的会员项目退费
                List<OuRecipeDtl> lstOuRecipeDtl = this.GetList<OuRecipeDtl>(t => t.INVONO == pMCancelCharge.OuInvoiceInfo.InvoNo);
                lstOuRecipeDtl.ForEach(t =>
                {
                    // The invoice number is overwritten with a single space, so the rows no longer
                    // match the voided invoice number.
                    t.INVONO = " ";
                    t.IsCharged = false;
                    t.ChrgsFlag = 0;
                    t.IsModify = true;
                });
                //如果当前发票的发票明细为0并且,门诊未作废发票只有当前发票数量为1，则表示本次作废发票为该病人所有发票，那么需求更改门诊建卡信息表DiagnDept为0
                if (lstOuInvoiceDtl.Count == 0 && GetList<OuInvoice>(t => t.MzRegId == pMCancelCharge.OuInvoiceInfo.MzRegId && !t.IsCancel).Count == 1)
                {
                    //取消门诊建卡信息表状态
                    ouhos.DiagnDept = 0;
                }

                //会员卡接口业务
                List<OuInvoicePay> vipCharge = GetList<OuInvoicePay>(t => t.InvoId == pMCancelCharge.OuInvoiceInfo.ID && t.PaywayId == 411);
                // The recharge record is filled and added only when a member-card payment exists.
                OuRecharge ouRecharge = new OuRecharge();
                if (vipCharge.Count > 0)
                {
                    //ouRecharge
                    //ouRecharge.IndividualPayhis   个人账户支付历史
                    //ouRecharge.IndividualPay      个人账户支付
                    //ouRecharge.Givenamounthis     赠送历史
                    //ouRecharge.Givenamount        赠送
                    #region ouRecharge
                    double balance = 0;//预储值余额
                    double PreIndividualPay = 0;//个人支付
                    double PreGivenamount = 0;//赠与支付
                    OuRecharge preOuRecharge = GetList<OuRecharge>(t => t.VipCardID == pMCancelCharge.OuInvoiceInfo.VipCardID && t.PatID == ouhos.PatId && t.InvoID == pMCancelCharge.OuInvoiceInfo.ID).FirstOrDefault();
                    List<OuRecharge> ouRechar = GetList<OuRecharge>(t => t.VipCardID == pMCancelCharge.OuInvoiceInfo.VipCardID && t.PatID == ouhos.PatId);
                    double ind = 0, give = 0;
                    // The balance and running totals stay at 0 if the card has no recharge records
                    // for this patient.
                    if (ouRechar.Count > 0)
                    {
                        //最后一条充值记录
                        ouRechar = ouRechar.OrderBy(t => t.ID).ToList();
                        // Records are ordered by ID so the last one holds the current balance
                        // and running totals, also when no record is tied to this invoice.
                        balance = ouRechar.LastOrDefault().Balance;
                        PreIndividualPay = ouRechar.LastOrDefault().IndividualPay;
                        PreGivenamount = ouRechar.LastOrDefault().Givenamount;
                    }
                    if (preOuRecharge != null)
                    {
                        // The history amounts come from the recharge record tied to this invoice,
                        // if one exists, and are added back onto the running totals.
                        ind = preOuRecharge.IndividualPayhis;
                        give = preOuRecharge.Givenamounthis;
                    }
                    //非历史发票存储银医 包括个人账户和赠与
                    var invPay = vipCharge.FirstOrDefault();
                    //本地ouRecharge
                    ouRecharge.PatID = ouhos.PatId;
                    ouRecharge.CardNo = ouRechar.LastOrDefault().CardNo;
                    // Only the first 411 payment is used. For example, a last balance of 100 and a
                    // payment of 30 give a new balance of 130, with Income 30 and PayOut 0.
                    ouRecharge.Balance = balance + invPay.Amount;
                    ouRecharge.IndividualPay = PreIndividualPay + ind;
                    ouRecharge.Givenamount = PreGivenamount + give;
                    ouRecharge.Income = invPay.Amount;
                    ouRecharge.PayOut = 0;
                    ouRecharge.OperTime = this.GetServerTime();
                    ouRecharge.OperId = pMCancelCharge.CancelOperID;
                    ouRecharge.Comments = "收银台退费";
                    ouRecharge.OperType = 4;
                    ouRecharge.PayWay = 0;
                    ouRecharge.VipCardID = pMCancelCharge.OuInvoiceInfo.VipCardID;
                    #endregion
                }
                // Integral records are deactivated only when the invoice itself carries a member
                // card ID, whatever the patient-level card lookup above found.
                if (pMCancelCharge.OuInvoiceInfo.VipCardID > 0)
                {
                    //作废的会员积分记录
                    lstDeleteVipIntegral = GetList<VipIntegral>(t => t.InvoID == pMCancelCharge.OuInvoiceInfo.ID);
                    //将会员退款入帐记录作废，再重新入款
                    if (lstDeleteVipIntegral.Count > 0)
                    {
                        lstDeleteVipIntegral.ForEach(t =>
                        {
                            t.IsActive = false;
                            // A marker is appended to the existing comments instead of replacing
                            // them.
                            t.Comments += "(已作废)";
                            t.IsModify = true;
                        });
                    }
                }
                #region old-code
                OuInvoice ouInvoice = GetOuInvoiceMax(pMCancelCharge.OuInvoiceInfo.PatId, pMCancelCharge.OuInvoiceInfo.LocationId);
                // If the invoice returned for this patient and location has a larger ID than the
                // one being voided and carries an account amount, the method returns -1 before the
                // commit, so none of the in-memory changes are written.
                if (ouInvoice.ID > pMCancelCharge.OuInvoiceInfo.ID)
                {
                    if (pMCancelCharge.OuInvoiceInfo.AccountAmount > 0)
                    {
                        returnValue.ErrorCode = -1;
                        returnValue.ErrorMsg = "该单据有记账记录，请先作废最新收费单据";
                        return returnValue;
                    }
                }
                #endregion
                //提交修改数据
                Action action = () =>
                {
                    // The invoice and registration IDs are always set here, but the recharge
                    // record is added only when a 411 payment was found.
                    ouRecharge.InvoID = pMCancelCharge.OuInvoiceInfo.ID;
                    ouRecharge.MzRegID = pMCancelCharge.OuInvoiceInfo.MzRegId;
                    Update(pMCancelCharge.OuInvoiceInfo);
                    Update(ouhos);
                    Save(lstOuInvoiceDtl, false);
                    Save(lstOuRecipeDtl, false);
                    Save(itemRecords, false);
                    //未发药的药房处方随单据作废（同取消发药）
                    GetList<OuDrugDistribute>(t => t.InvoId == pMCancelCharge.OuInvoiceInfo.ID && !t.IsDistributed).ForEach(t => { t.DeleteFlag = true; Update(t); });
                    Save(lstVipReckoningCharge, false);
                    Save(logList, false);
                    Save(lstDeleteVipIntegral, false);
                    if (vipCharge.Count > 0)
                        Add(ouRecharge);
                };
                // All writes in the action reach Commit together; any exception it throws is
                // caught below and turned into error code -1.
                this.Commit(action);

                returnValue.ErrorCode = 0;
                returnValue.ErrorMsg = "";
                return returnValue;

            }
            catch (Exception exp)
            {
                // Only failures inside the try block end up here. Exceptions from the lookups and
                // changes made before it, such as the visit, operator or package item loads, reach
                // the caller instead.
                returnValue.ErrorCode = -1;
                returnValue.ErrorMsg = exp.Message;
                return returnValue;
            }

        }
    }
}
