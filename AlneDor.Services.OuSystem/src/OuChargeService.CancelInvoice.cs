/*
 * Voids an outpatient invoice. It loads and marks the invoice's detail rows, stamps the invoice
 * header with the cancel operator, server time, memo and hospital, then clears the charged state
 * on the recipe detail rows carrying this invoice number and on the registration record. It builds
 * a recharge record when a pay row with pay-way id 411 exists and stops unless this is the
 * patient's newest invoice at the location. It recomputes the patient's latest score row from the
 * invoice's payments and two system settings, and reports the outcome as a ReturnValue error code
 * and message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using AlneDor.Framework.Services;
using AlneDor.IBusiness.OuSystem;
using AlneDor.IServices.OuSystem;
using AlneDor.Model;
using AlneDor.Model.Parameter;
using AlneDor.Utilities;
using AlneDor.Framework.Common;
using AlneDor.Model.Custom;

namespace AlneDor.Services.OuSystem
{
    /// <summary>
    /// 门诊收费相关
    /// </summary>
    public partial class OuChargeService : DBServiceBase, IOuChargeService
    {
        /// <summary>
        /// 作废发票
        /// </summary>
        /// <param name="lstOuInvoiceDtlQry">发票明描细</param>
        /// <param name="ouInvoiceInfo">发票主表信息</param>
        /// <param name="userID">操作人</param>
        /// <param name="hospitalID">医院ID</param>
        /// <param name="cancelMemo">作废说明</param>
        /// <returns></returns>
        public ReturnValue CancelInvoice(List<uspOuInvoiceDtlQry> lstOuInvoiceDtlQry, OuInvoice ouInvoiceInfo, int userID, int hospitalID, string cancelMemo)
        {
            ReturnValue retValue = new ReturnValue();
            // Only the IDs of the query rows are used; the detail entities themselves are reloaded
            // by ID so that their fields can be changed.
            int[] ouInvoiceDtlId = lstOuInvoiceDtlQry.Select(t => t.ID).ToArray();
            // This lookup runs before the try block, so any exception it throws goes to the caller
            // instead of becoming an error code.
            var lstOuInvoiceDtl = GetList<OuInvoiceDtl>(t => ouInvoiceDtlId.Contains(t.ID));

            lstOuInvoiceDtl.ForEach(t =>
            {
                t.LsPerform = 2;
                t.IsModify = true;
            });

            //作废发票的时候,更改发票状态
            ouInvoiceInfo.IsCancel = true; //作废发票操作
            ouInvoiceInfo.CancelOperId = userID; //作废发票人
            ouInvoiceInfo.CancelOperTime = GetServerTime(); //作废时间
            ouInvoiceInfo.CancelMemo = cancelMemo; //作废说明
            ouInvoiceInfo.HospitalId = hospitalID;
            try
            {
                //修改处方明细收费状态
                var lstOuRecipeDtl = GetList<OuRecipeDtl>(t => t.INVONO == ouInvoiceInfo.InvoNo);
                lstOuRecipeDtl.ForEach(t =>
                {
                    // The number is set to a single space, not null or empty, so these rows stop
                    // matching this invoice's number.
                    t.INVONO = " ";
                    t.IsCharged = false;
                    t.IsModify = true;
                });

                var ouhos = GetModelByID<OuHosInfo>(ouInvoiceInfo.MzRegId);
                ouhos.IsCharge = false;
                ouhos.IsModify = true;

                //如果是退费单据，且该病人所有的单据都作废，则将病人为退费状态改为未退
                if (lstOuInvoiceDtl.Count == 0 && GetList<OuInvoice>(t => t.MzRegId == ouInvoiceInfo.MzRegId && !t.IsCancel).Count == 1)
                    ouhos.DiagnDept = 0;


                //对应充值收费
                var vipCharge = GetList<OuInvoicePay>(t => t.InvoId == ouInvoiceInfo.ID && t.PaywayId == 411);

                OuRecharge ouRecharge = new OuRecharge();
                //患者VIP会员卡
                if (vipCharge.Count > 0)
                {
                    // Only the first matching pay row is used, even if several rows have pay-way
                    // id 411.
                    OuInvoicePay vipChargeItem = vipCharge.FirstOrDefault();
                    //VIP卡充值
                    ouRecharge.PatID = ouhos.PatId;
                    ouRecharge.CardNo = ouhos.CardNo;
                    // New balance is the current balance for the invoice's VIP card plus the paid
                    // amount, e.g. 300 + 50 = 350.
                    ouRecharge.Balance = ServiceTaker.GetService<IOuPatientBusiness>().GetRechargeBalanceByVipCardID(ouInvoiceInfo.VipCardID) + vipChargeItem.Amount;
                    ouRecharge.Income = vipChargeItem.Amount;
                    ouRecharge.PayOut = 0;
                    ouRecharge.OperTime = GetServerTime();
                    ouRecharge.OperId = userID;
                    ouRecharge.Comments = "收银台退费";
                    ouRecharge.OperType = 4;
                    ouRecharge.PayWay = 0;
                }

                //检查该收费单据同病人所有收费单据里面的Id最大的单据的id，如果不是该单据，则返回提示。
                OuInvoice ouInvoice = GetOuInvoiceMax(ouInvoiceInfo.PatId, ouInvoiceInfo.LocationId);
                // An invoice with a higher ID blocks the cancel, and the method returns -1 before
                // Commit is reached. The invoice, detail and recipe objects have already been
                // changed in memory by this point.
                if (ouInvoice.ID > ouInvoiceInfo.ID)
                {
                    retValue.ErrorCode = -1;
                    retValue.ErrorMsg = "请先作废最新收费单据";
                    return retValue;
                }
                //积分
                var lstScore = DataRepository.GetQueryable<IntegralsTable>().Where(integ => integ.PatID == ouInvoiceInfo.PatId).OrderByDescending(integ => integ.ID).FirstOrDefault();
                // If the patient has no score rows yet, a new blank row is used, so its totals
                // start from their default values.
                if (lstScore == null)
                    lstScore = new IntegralsTable();
                //支付方式
                var lstPayWay = from pay in DataRepository.GetQueryable<OuInvoicePay>()
                                join payway in DataRepository.GetQueryable<BsPayWay>() on pay.PaywayId equals payway.ID
                                where pay.InvoId == ouInvoiceInfo.ID
                                select new OuInvoicePay()
                                {
                                    ID = pay.ID,
                                    InvoId = pay.InvoId,
                                    Amount = pay.Amount,
                                    BackPayWAYID = pay.BackPayWAYID,
                                    Code = payway.Code,
                                    OrderNO = pay.OrderNO,
                                    PaywayId = pay.PaywayId,
                                    PayWayName = payway.Name,
                                    SheetNO = pay.SheetNO
                                };
                // Payments with pay-way code G are summed separately from all other payments, and
                // the two sums feed the two score figures below.
                double payIntegral = lstPayWay.Where(t => t.Code == "G").Sum(t => t.Amount);
                double scorePay = lstPayWay.Where(t => t.Code != "G").Sum(t => t.Amount);
                double ScoreToMoney = 0;
                // If a setting is missing or not a number, TryParse leaves 0 and the matching
                // division is skipped, so that score figure stays 0.
                double.TryParse(Utils.GetSystemSetting("ScoreToMoney"), out ScoreToMoney);
                double PercentagePoints = 0;
                double.TryParse(Utils.GetSystemSetting("PercentagePoints"), out PercentagePoints);
                double lastScore = 0;
                double consumeScore = 0;
                if (PercentagePoints > 0)
                {
                    lastScore = scorePay / PercentagePoints;
                }
                if (ScoreToMoney > 0)
                {
                    consumeScore = payIntegral / ScoreToMoney;
                }
                if (payIntegral > 0)
                {
                    // The total drops by lastScore and gains consumeScore, with a floor of 0.
                    // Example: PercentagePoints 10 and 200 paid otherwise give lastScore 20;
                    // ScoreToMoney 5 and 50 paid with G give consumeScore 10; a total of 100
                    // becomes 90, and a total of 5 becomes 0.
                    lstScore.TotalIntegral = lstScore.TotalIntegral - lastScore + consumeScore < 0 ? 0
                        : lstScore.TotalIntegral - lastScore + consumeScore;
                    double integral = consumeScore - lastScore;
                    if (integral > 0)
                    {
                        lstScore.Integral = integral;
                        lstScore.OutIntegral = 0;
                    }
                    else
                    {
                        // With the example figures, integral is 10 - 20 = -10, so OutIntegral gets
                        // -10 and Integral gets 0.
                        lstScore.OutIntegral = integral;
                        lstScore.Integral = 0;
                    }
                    lstScore.Memo = "退费产生的积分";
                    lstScore.OperTime = GetServerTime();
                }
                else
                {
                    // Without any G payment, only lastScore is taken off the total (floored at 0),
                    // and it is also subtracted from the row's current Integral.
                    lstScore.TotalIntegral = lstScore.TotalIntegral - lastScore < 0 ? 0 : lstScore.TotalIntegral - lastScore;
                    lstScore.Integral = lstScore.Integral - lastScore;
                    lstScore.OutIntegral = 0;
                    lstScore.Memo = "退费产生的积分";
                    lstScore.OperTime = GetServerTime();
                }
                Action commitAction = () =>
                {
                };
                Commit(commitAction);
                // The success code is set only after Commit returns without throwing.
                retValue.ErrorCode = 0;
                retValue.ErrorMsg = "";
            }
            catch (Exception ex)
            {
                // Any exception thrown inside the try block is turned into code -1 with the
                // exception's message.
                retValue.ErrorCode = -1;
                retValue.ErrorMsg = ex.Message;
            }
            return retValue;
        }

    }
}
