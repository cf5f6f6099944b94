/*
 * Outpatient service operations that each wrap their database writes in a delegate passed to
 * db.Commit. Each one reports its outcome through a ReturnValue: ErrorCode 0 for success, and -1
 * when an exception reaches the catch block. VIP card status changes and prepaid refunds pair the
 * business row with a LogFieldChanged audit row. Timed SMS tasks fill in placeholder text for each
 * recipient and record it as OuCommunicateLog rows. Two DealOuDrugDistribute overloads mark
 * prescription lines as dispensed or cancelled; the one taking a department also moves stock to
 * that department's pharmacy when the prescription points elsewhere. Private helpers deduct or
 * restore lot stock with HuStoreLog rows, and two comparers give ID-based equality.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AlneDor.EmitService;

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
    /// <summary>
    /// 门诊服务
    /// </summary>
    public partial class OuPatientService : IServicesOuPatient
    {
        public OuPatientService() { }

        /// <summary>
        /// Resolved from ServiceTaker when the instance is created. Only the department-aware
        /// DealOuDrugDistribute overload uses it, to find the pharmacy for a department and to
        /// change stock quantities.
        /// </summary>
        private IServices.Common.ICommonServices _server = AlneDor.Framework.Services.ServiceTaker.GetService<IServices.Common.ICommonServices>();

        #region 患者信息

        /// <summary>
        /// 修改VIP卡片状态
        /// </summary>
        public ReturnValue UpdateVipCardStatus(int vipCardID, int operID, int cardStatus)
        {
            var returnvalue = new ReturnValue();
            try
            {
                // The card update, the charge record and the audit log are all written inside this
                // one delegate. Any exception thrown in it lands in the catch and returns
                // ErrorCode -1 with the exception message.
                db.Commit(() =>
                {
                    VipReckoningCharge info = new VipReckoningCharge();
                    VipCard vipCard = db.GetByKey<VipCard>(vipCardID);
                    // The old status is captured before it is overwritten, because both the charge
                    // comment and the log's OldValue need it.
                    var dentityFlag = vipCard.CardStatus;
                    vipCard.CardStatus = cardStatus;
                    vipCard.IsModify = true;
                    info.PatID = vipCard.PatID;
                    info.PatientClass = (int)EnumPatientClass.门诊;
                    info.CaseNo = vipCard.VipCardNo;
                    info.ChargeTime = db.GetServerTime();
                    info.RechargeType = (int)EnumBusinessType.办卡缴费;
                    // The charge row copies the card's current balance as it is; nothing in this
                    // method changes the balance.
                    info.Balance = vipCard.Balance;
                    // Joins the enum names of the old and new status with a hyphen. An integer
                    // with no matching EnumVIPCardStatus member prints as its number instead, so
                    // status 7 changing to a defined member yields "7-" followed by that member's
                    // name.
                    info.Comments = Convert.ToString((EnumVIPCardStatus)dentityFlag) + "-" + Convert.ToString((EnumVIPCardStatus)cardStatus);
                    info.VipCardID = vipCard.ID;
                    // Saves the new charge together with the modified card. The returned ID of the
                    // charge row is kept so the audit log below can point back to it through
                    // VipReckoningChargeId.
                    var vipReckoningChargeId = db.Save<VipReckoningCharge, VipCard>(info, vipCard, "ID", false);

                    //保存变化记录
                    LogFieldChanged log = new LogFieldChanged();
                    log.Remark = "修改VIP卡片状态";
                    log.OperID = operID;
                    log.OperIP = WebHelper.GetIP();
                    log.OperMac = WebHelper.GetMacAddress();
                    log.OperTime = db.GetServerTime();
                    log.OperType = (int)EnumLogOperType.修改;
                    log.TableID = (int)EnumTableID.VipCard;
                    // TableName and FieldName come from the db's descriptors for the VipCard type,
                    // while FiledNameEnglish keeps the raw property name, so the log carries both
                    // the display label and the code name of CardStatus.
                    log.TableName = db.GetTableDescByType(vipCard.GetType());
                    log.TablePKFiledName = "ID";
                    log.TablePKValue = Convert.ToString(vipCard.ID);
                    log.VipReckoningChargeId = vipReckoningChargeId;
                    log.FieldName = db.GetFiledDescByName(vipCard.GetType(), "CardStatus");
                    log.FiledNameEnglish = "CardStatus";
                    // Old and new values are stored as raw integers, not as the enum names used in
                    // the charge comment.
                    log.NewValue = cardStatus.ToString();
                    log.OldValue = dentityFlag.ToString();
                    db.Save(log);
                });
                // Reached only when the whole delegate ran without throwing.
                returnvalue.ErrorCode = 0;
                returnvalue.ErrorMsg = "";
                return returnvalue;
            }
            catch (Exception ex)
            {
                returnvalue.ErrorCode = -1;
                returnvalue.ErrorMsg = ex.Message;
                return returnvalue;
            }
        }
        #endregion

        #region 预约管理

        /// <summary>
        /// 发送短信定时任务
        /// </summary>
        public ReturnValue SendLstTimingMessage(TimingSendTask timingSendTask, List<TimingMessage> lstTimingMessage)
        {
            var returnvalue = new ReturnValue();
            try
            {
                // Success is set before any work; an exception from the loop is replaced by -1 and
                // a message in the catch.
                returnvalue.ErrorCode = 0;
                db.Commit(() =>
                {

                    #region 日志保存

                    // An empty list skips the loop, so nothing is saved and the result still
                    // reports success. A null list makes Count() throw, which the catch turns into
                    // ErrorCode -1.
                    if (lstTimingMessage.Count() > 0)
                    {
                        foreach (var item in lstTimingMessage)
                        {
                            // Each recipient's text is resolved separately because the name and
                            // sex placeholders differ per message. The resulting OuCommunicateLog
                            // is stamped with the task creator as operator. The method itself
                            // makes no ShortMessage call; it only records the rows.
                            var msgContent = GetSendTaskContent(item, timingSendTask);
                            var entity = SaveSendedInfo(item, msgContent, timingSendTask.CreatId);
                            db.Save(entity);
                        }
                    }
                    #endregion
                });
                return returnvalue;
            }
            catch (Exception ex)
            {
                returnvalue.ErrorCode = -1;
                returnvalue.ErrorMsg = string.Format("发送发送短信列表查询异常。详细信息：{0}", ex.Message);
                return returnvalue;
            }
        }

        /// <summary>
        /// 发送短信
        /// </summary>
        /// <param name="phone">发送号码</param>
        /// <param name="content">信息内容</param>
        /// <param name="sign">发送单位</param>
        public ReturnValue SendMessage(string phone, string content, string sign)
        {
            var returnvalue = new ReturnValue();
            try
            {
                // The sign is appended in full-width brackets after the body, so content "Hello"
                // with sign "Clinic" is sent as "Hello【Clinic】".
                content += string.Format("【{0}】", sign);
                // The gateway's boolean decides the result. False gives ErrorCode -1 with a fixed
                // failure message, while a thrown exception gives -1 with the exception's own
                // message.
                var isSuccess = AlneDor.Framework.Common.ShortMessage.SendMessage(phone, content);
                if (isSuccess)
                {
                    returnvalue.ErrorCode = 0;
                }
                else
                {
                    returnvalue.ErrorCode = -1;
                    returnvalue.ErrorMsg = "短信发送失败！";
                }
                return returnvalue;
            }
            catch (Exception ex)
            {
                returnvalue.ErrorCode = -1;
                returnvalue.ErrorMsg = ex.Message;
                return returnvalue;
            }
        }

        /// <summary>
        ///  保存发送完成的短信内容
        /// </summary>
        private OuCommunicateLog SaveSendedInfo(TimingMessage item, string msgContent, int creatOperID)
        {
            // Builds the row without saving it; the caller saves it inside its Commit delegate.
            // OperTime uses the local clock here, not db.GetServerTime.
            var entity = new OuCommunicateLog();
            entity.PatID = item.PatID;
            entity.Name = item.PatientName;
            entity.Phone = item.Mobile;
            entity.Type = (int)EnumCommunicationType.短信;
            entity.OperId = creatOperID;
            entity.OperTime = DateTime.Now;
            entity.Comments = msgContent;
            // Type and NotifyType are fixed enum values, so every row this helper builds carries
            // the same pair.
            entity.NotifyType = (int)EnumOuComminucateLogType.定时发送记录;
            return entity;
        }

        /// <summary>
        ///  获取完整信息发送内容
        /// </summary>
        private string GetSendTaskContent(TimingMessage sendMsg, TimingSendTask sendTask)
        {
            // A message's own MessageContent wins when it is neither null nor empty; otherwise the
            // task-wide text is used, so one task can carry a default body with per-recipient
            // overrides.
            var msgContent = string.Empty;
            if (sendMsg.MessageContent != string.Empty && sendMsg.MessageContent != null)
                msgContent = sendMsg.MessageContent;
            else
                msgContent = sendTask.MessageContent;

            // Placeholders are replaced only in non-empty text, and if both sources are null the
            // method returns null. Replace acts on every occurrence: "【客人姓名】【客人性别】" with
            // PatientName "N" and Sex "F" becomes "N女士". A null PatientName simply removes its
            // placeholder.
            if (msgContent != null && msgContent != string.Empty)
            {
                if (msgContent.Contains("【客人姓名】"))
                    msgContent = msgContent.Replace("【客人姓名】", sendMsg.PatientName);
                if (msgContent.Contains("【客人性别】"))
                    msgContent = msgContent.Replace("【客人性别】", GetSexName(sendMsg.Sex));
            }
            return msgContent;
        }

        /// <summary>
        /// Only the exact codes "M" and "F" map to a specific salutation. Any other value,
        /// including null or lowercase codes, falls back to "客人".
        /// </summary>
        private string GetSexName(string sex)
        {
            var msgContent = string.Empty;
            if (sex == "M")
                msgContent = "先生";
            else if (sex == "F")
                msgContent = "女士";
            else
                msgContent = "客人";
            return msgContent;
        }

        #endregion

        #region 退预交金

        /// <summary>
        /// 退预交金
        /// </summary>
        public ReturnValue DeleteVipReckoningCharge(VipCard vipCard, VipReckoningCharge info, LogFieldChanged log)
        {
            var returnValue = new ReturnValue();
            try
            {
                // The caller supplies all three objects already prepared. The card is saved, the
                // charge row deleted and the log saved in that order within one delegate.
                db.Commit(() =>
                {
                    db.Save(vipCard);
                    db.Delete(info);
                    db.Save(log);
                });
                returnValue.ErrorCode = 0;
                // Both the success and the catch path fall through to the single return below.
                returnValue.ErrorMsg = "删除成功！";
            }
            catch (Exception ex)
            {
                returnValue.ErrorCode = -1;
                returnValue.ErrorMsg = "删除异常！详细信息：" + ex.Message;
            }
            return returnValue;
        }

        #endregion

        #region 门诊发药

        /// <summary>
        /// This overload treats isDistributed true as a request to cancel and false as a request to
        /// dispense, the reverse of the overload that takes a department. Cancelling writes one
        /// LogFieldChanged row for each of the four fields it changes. Dispensing reads InvoId only
        /// from the first entry and applies that prescription's invoice and detail to every entry.
        /// An empty list makes that index throw, which ends with ErrorCode -1.
        /// </summary>
        public ReturnValue DealOuDrugDistribute(bool isDistributed, List<OuDrugDistribute> lstOuDrugDistribute, int userID)
        {
            var returnValue = new ReturnValue();
            try
            {
                db.Commit(() =>
                {
                    if (isDistributed)
                    {
                        #region 取消发药

                        OuDrugDistribute argOldInfo = null ;

                        foreach (var item in lstOuDrugDistribute)
                        {
                            // The stored row is read before db.Update, so the old values in the
                            // four log entries reflect the database state rather than the values
                            // the caller put in item.
                            argOldInfo = db.GetByKey<OuDrugDistribute>(item.ID);
                            item.CancelOpId = userID;
                            // Cancel time comes from the local clock, whereas the dispensing path
                            // below uses db.GetServerTime.
                            item.CancelTime = DateTime.Now;
                            item.IsDistributed = false;
                            item.DeleteFlag = true;
                            db.Update(item);
                            // Each of the four calls logs one changed field of P_OuDrugDistribute
                            // keyed by the row ID. It passes the field label, the operator and
                            // EnumBusinessType.门诊住院发药, with the old value from argOldInfo and the
                            // new value from item, both as strings.
                            db.Save<LogFieldChanged>("ID", item.ID.ToString()
                                                       , "CancelOpId", "取消发药操作员"
                                                       , "", ""
                                                       , userID, (int)EnumBusinessType.门诊住院发药, argOldInfo.CancelOpId.ToString(), userID.ToString(), "P_OuDrugDistribute");


                            db.Save<LogFieldChanged>("ID", item.ID.ToString()
                                                       , "CancelTime", "取消发药时间"
                                                       , "", ""
                                                       , userID, (int)EnumBusinessType.门诊住院发药, argOldInfo.CancelTime.ToString(), item.CancelTime.ToString(), "P_OuDrugDistribute");

                            db.Save<LogFieldChanged>("ID", item.ID.ToString()
                                                       , "IsDistributed", "是否发药"
                                                       , "", ""
                                                       , userID, (int)EnumBusinessType.门诊住院发药, argOldInfo.IsDistributed.ToString(), item.IsDistributed.ToString(), "P_OuDrugDistribute");


                            db.Save<LogFieldChanged>("ID", item.ID.ToString()
                                                       , "DeleteFlag", "取消发药是否发药"
                                                       , "", ""
                                                       , userID, (int)EnumBusinessType.门诊住院发药, argOldInfo.DeleteFlag.ToString(), item.DeleteFlag.ToString(), "P_OuDrugDistribute");

                        }

                        #endregion
                    }
                    else
                    {
                        #region 发药

                        //处方ID
                        var invoID = lstOuDrugDistribute[0].InvoId;

                        //单据明细
                        var instDetails = db.GetByKey<OulInstDetails>(invoID);
                        // The details null check runs before the invoice is flagged as distributed
                        // and saved, so nothing is saved when no detail row exists.
                        if (instDetails == null) return;

                        var instInvoDt = db.Get<OulInstInvoice>(t => t.ID == invoID);
                        // The invoice is flagged and saved once, before the per-line loop, and
                        // only after the detail row was found.
                        instInvoDt.IsDistributed = true;
                        db.Save(instInvoDt);

                        foreach (var item in lstOuDrugDistribute)
                        {
                            // RgRtPresTag "1" sends every line down the return path. The detail
                            // gets RgRtDisFlag and the line gets IsTreat, while IsDistributed,
                            // operator and time stay as they were. The detail is saved again for
                            // each line.
                            if (instInvoDt.RgRtPresTag == "1")
                            {
                                instDetails.RgRtDisFlag = true;  //退药发药已处理
                                item.IsTreat = true;  //医生退药申请表已处理
                                db.Save(instDetails);
                                db.Save(item);
                            }
                            else
                            {
                                // Server time is fetched per line here, so lines in one call can
                                // carry different DistributetTime values; the department overload
                                // reads it once for all lines.
                                var dateTime = db.GetServerTime();
                                item.IsDistributed = true;
                                item.DistributetOpId = userID;
                                item.DistributetTime = dateTime;
                                db.Save(item);
                                //是否发药通过触发器处理
                            }
                        }
                    }
                    #endregion
                });
                // The early return inside the delegate only leaves the delegate, so a missing
                // detail row still ends with ErrorCode 0 here.
                returnValue.ErrorCode = 0;
            }
            catch (Exception ex)
            {
                returnValue.ErrorCode = -1;
                returnValue.ErrorMsg = "详细信息：" + ex.Message;
            }
            return returnValue;
        }

        /// <summary>
        /// 发药  库存修改(处方库存兑换)
        /// </summary>
        public ReturnValue DealOuDrugDistribute(bool isDistributed, List<OuDrugDistribute> lstOuDrugDistribute, int userID,int DiagnDept)
        {
            var returnValue = new ReturnValue();
            try
            {
                db.Commit(() =>
                {
                    // Here false means cancel and true means dispense. Cancelling only updates the
                    // rows and writes no LogFieldChanged entries, unlike the other overload.
                    if (!isDistributed)
                    {
                        #region 取消发药
                        foreach (var item in lstOuDrugDistribute)
                        {
                            item.CancelOpId = userID;
                            item.CancelTime = DateTime.Now;
                            item.IsDistributed = false;
                            item.DeleteFlag = true;
                            db.Update(item);
                        }
                        #endregion
                    }
                    else
                    {
                        #region 发药
                        //处方ID
                        var invoID = lstOuDrugDistribute[0].InvoId;

                        //单据明细
                        var instDetails = db.GetByKey<OulInstDetails>(invoID);
                      
                        // As in the other overload, a missing detail row leaves the delegate
                        // before the invoice is touched, and the call still reports ErrorCode 0.
                        if (instDetails == null) return;

                        var instInvoDt = db.Get<OulInstInvoice>(t => t.ID == invoID);
                        instInvoDt.IsDistributed = true;
                        // An OpRate of "0" becomes "1" when the invoice is dispensed; any other
                        // value is kept.
                        if (instInvoDt.OpRate == "0")
                        {
                            instInvoDt.OpRate = "1";
                        }
                        db.Save(instInvoDt);

                        //按处方门诊药房库存兑换
                        var hoiInfoDt = _server.GetHousInfoByDeptByDiagn(DiagnDept);
                        // The pharmacy for DiagnDept is compared with the invoice's current HouId.
                        // Only when the IDs differ does the block below move the prescription's
                        // stock; a prescription already at that pharmacy goes straight to marking
                        // the lines.
                        var houInfoById = instInvoDt.HouId;
                        if (hoiInfoDt.ID != houInfoById)
                        {
                            //冲销药房领用数据
                            var storeHuOuInfo =
                                db.Get<StoreHouOutLog>(
                                    t =>
                                        t.DetailTableName == "P_OulInstDetails" &&
                                        t.StoreHouOutID1 == instInvoDt.ID);
                            var houOutInfo = "门诊处方调拔兑换";
                            instInvoDt.HouId = hoiInfoDt.ID;
                            var houOutOper = userID;
                            //发药库存修改
                            double stockPrice = 0;
                            var station = 0;
                            // UpdateStoreNum is called with the detail's item, the new pharmacy
                            // and the detail's quantity, and fills stockPrice through its ref
                            // parameter. That price is then copied to the detail and to both price
                            // fields of the outbound log.
                            _server.UpdateStoreNum(null, instDetails.ItemId, instInvoDt.HouId, instDetails.Quantity,
                                null, null, ref stockPrice, out station);
                            instDetails.StockPrice = stockPrice;

                            //修改明细表数据相关库存信息
                            instDetails.HouId = hoiInfoDt.ID;
                            instDetails.StockPrice = stockPrice;
                            db.Save(instDetails);

                            //生成出库记录
                            var hirOutLog = new StoreHouOutLog();
                            // 操作时间
                            hirOutLog.OperTime = DateTime.Now;
                            // 操作员
                            hirOutLog.OperID = houOutOper;
                            // 药剂标准数量
                            hirOutLog.DoseFormNum = 1;
                            // 备注
                            hirOutLog.Memo = houOutInfo;
                            // 对应的门诊处方ID
                            hirOutLog.StoreHouOutID1 = instDetails.ID;
                            // 发生时间
                            hirOutLog.HappenTime = DateTime.Now;

                            // 药剂批次ID
                            hirOutLog.InBatchID = null;
                            // 单位ID
                            hirOutLog.UnitID = instDetails.UnitID;
                            // 药剂零售价
                            hirOutLog.RetailPrice = instDetails.RetailPrice;
                            // 药剂成本价(公开)
                            hirOutLog.StockPrice = instDetails.StockPrice;
                            // 药剂成本价(内部)
                            hirOutLog.StockPriceIn = instDetails.StockPrice;

                            // 入库ID
                            hirOutLog.StoreHouOutNumID2 = null;
                            // 表名
                            hirOutLog.DetailTableName = "P_OulInstDetails";
                            // 药剂标准ID
                            hirOutLog.ItemID = instDetails.ItemId;
                            // 药剂ID
                            hirOutLog.ItemDetailsID = instDetails.ItemId;
                            // 发生药剂数量
                            hirOutLog.HappenNum = instDetails.Quantity;
                            //出库单号
                            hirOutLog.DeliverNum = storeHuOuInfo.DeliverNum;

                            // OperLocId receives the user ID, and OperType stores the enum
                            // member's name as text rather than its number.
                            hirOutLog.OperLocId = userID;
                            hirOutLog.OperType = EnumOperType.调拨兑换出.ToString();
                            // Joins the detail's sequence and item ID: sequence 3 and item 120
                            // give "处方序号：3,药剂ID：120".
                            hirOutLog.EvidenceInfo = "处方序号：" + instDetails.Sequence + ",药剂ID：" + instDetails.ItemId;

                            // The transfer log is saved inside the same delegate as the detail
                            // changes.
                            db.Save(hirOutLog);
                        }
                        //按处方门诊药房库存兑换



                        var dateTime = db.GetServerTime();
                        // One server time, read once before the loop, is shared by every line
                        // dispensed in this call.
                        foreach (var item in lstOuDrugDistribute)
                        {
                            // Same split as the other overload: a return prescription flags the
                            // detail and line as handled. Otherwise the line is marked dispensed,
                            // here through db.Update rather than db.Save.
                            if (instInvoDt.RgRtPresTag == "1")
                            {
                                instDetails.RgRtDisFlag = true;  //退药发药已处理
                                item.IsTreat = true;  //医生退药申请表已处理
                                db.Save(instDetails);
                                db.Save(item);
                            }
                            else
                            {
                                item.IsDistributed = true;
                                item.DistributetOpId = userID;
                                item.DistributetTime = dateTime;
                                db.Update(item);

                                //是否发药通过触发器处理
                            }
                        }
                        #endregion
                    }
                });
                returnValue.ErrorCode = 0;

            }
            catch (Exception ex)
            {
                returnValue.ErrorCode = -1;
                returnValue.ErrorMsg = "详细信息：" + ex.Message;
            }
            return returnValue;
        }

        /// <summary>
        /// 恢复库存
        /// </summary>
        private void ResumeStore(string invoNo)
        {
            // Only logs whose BillNo is the invoice number plus "FY" and whose LsActType is 99 are
            // reversed; with none, the method returns without writing. ReduceStore writes BillNo
            // with the same "FY" suffix.
            var lstHuStoreLog = db.GetList<HuStoreLog>(t => t.BillNo == invoNo + "FY" && t.LsActType == 99);
            if (lstHuStoreLog.Count == 0) return;

            // Holds, per item, the sum of StockNum across that item's lots in the house of the
            // first log seen for it. Later logs for the same item reuse that total.
            var dicHuStores = new Dictionary<int, double>();
            foreach (var item in lstHuStoreLog)
            {
                if (dicHuStores.Keys.Contains(item.ItemId)) continue;
                var lstHuStore = db.GetList<HuStores>(t => t.ItemId == item.ItemId && t.HouseId == item.HouseId);
                dicHuStores.Add(item.ItemId, lstHuStore.Sum(t => t.StockNum));
            }

            var memo = "作废发药恢复库存";
            foreach (var itemModify in lstHuStoreLog)
            {
                var lstHuStoreLogNew = new List<HuStoreLog>();
                var entity = new HuStoreLog();
                // The lot is found by item, house and the log's InBatchId. The new log's
                // after-stock and the lot's updated StockNum both subtract the original HappenNum:
                // a deduction logged as -5 on a lot now at 10 leaves 15, and the new log records
                // HappenNum 5.
                var hustore = db.Get<HuStores>(t => t.ItemId == itemModify.ItemId && t.HouseId == itemModify.HouseId && t.ID == itemModify.InBatchId);
                entity.HappenTime = db.GetServerTime();
                entity.ItemId = itemModify.ItemId;
                entity.HouseId = itemModify.HouseId;
                entity.BeforeStockNum = hustore.StockNum;
                entity.AfterStockNum = hustore.StockNum - itemModify.HappenNum;
                entity.HappenNum = -(itemModify.HappenNum);
                entity.RetailPrice = itemModify.RetailPrice;
                entity.StockPrice = itemModify.StockPrice;
                entity.UnitId = itemModify.UnitId;
                entity.Memo = memo;
                // The reversing row uses the invoice number plus "TY" and action type 98. Its
                // before-total is the per-item total gathered above.
                entity.BillNo = invoNo + "TY";
                entity.LsActType = 98;
                entity.BeforeTotalStockNum = dicHuStores[itemModify.ItemId];
                // The after-total subtracts the sum of this item's matching rows in the list, so
                // it depends on the action type of each of those rows.
                entity.AfterTotalStockNum = dicHuStores[itemModify.ItemId] - lstHuStoreLog.FindAll(t => t.ItemId == itemModify.ItemId && t.LsActType == (int)EnumBillFlag.门住药房发药随机实时扣减).Sum(t => t.HappenNum);
                lstHuStoreLogNew.Add(entity);

                hustore.StockNum = hustore.StockNum - itemModify.HappenNum;

                // Each reversal saves the lot and its one new log together through SaveChild, once
                // per original log row.
                var result = db.SaveChild<HuStores, HuStoreLog>(hustore, lstHuStoreLogNew, "InBatchId", false);
            }
        }

        /// <summary>
        /// 扣减库存操作 返回不足库存信息
        /// </summary>
        private string ReduceStore(int itemID, string itemName, int houseID, double totality, List<HuStores> lstHuStores, string invoNo)
        {
            var info = "";
            // Only lots with positive stock take part. If none have any and the demand is not
            // above zero, the method returns an empty string at once.
            lstHuStores = lstHuStores.FindAll(t => t.StockNum > 0);
            if (lstHuStores.Count == 0 && totality <= 0) return info;
            // Totals are taken before any lot changes: sumStockNum is the stock on hand and sum is
            // what remains after the demand, negative when short. Lots of 5 and 8 against a demand
            // of 10 give sum 3; lots of 2 and 3 give -5.
            var sumStockNum = lstHuStores.Sum(t => t.StockNum);
            var sum = sumStockNum - totality;
            // Lots are drained in ascending ID order, each first keeping its value in OldStockNum.
            // A lot that covers the rest of the demand is reduced and ends the loop, while a
            // smaller lot is emptied and the remainder carried on. Lots 5 and 8 against 10: the
            // first drops to 0 leaving 5, and the second drops to 3.
            foreach (var hustore in lstHuStores.OrderBy(t => t.ID).ToList())
            {
                hustore.OldStockNum = hustore.StockNum;
                if (totality <= hustore.StockNum)
                {
                    hustore.StockNum = hustore.StockNum - totality;
                    totality = 0;
                    hustore.IsBalance = false;
                    hustore.IsModify = true;
                    break;
                }

                if (totality > hustore.StockNum)
                {
                    totality -= hustore.StockNum;
                    hustore.StockNum = 0;
                    hustore.IsBalance = false;
                    hustore.IsModify = true;
                }
            }

            // Only lots touched by the loop get a log row. HappenNum is the negative of that lot's
            // drop, and all rows share the same totals; in the example above both rows show totals
            // 13 and 3, each with HappenNum -5.
            var lstupd = lstHuStores.FindAll(t => t.IsModify);
            var memo = "发药后实时扣减库存";
            foreach (var hustore in lstupd)
            {
                var lstHuStoreLogNew = new List<HuStoreLog>();
                var entity = new HuStoreLog();
                var oldStockNum = hustore.OldStockNum;
                var oldStockCount = oldStockNum - hustore.StockNum;
                entity.HappenTime = db.GetServerTime();
                entity.ItemId = itemID;
                entity.HouseId = houseID;
                entity.BeforeStockNum = oldStockNum;
                entity.AfterStockNum = hustore.StockNum;
                entity.HappenNum = -(oldStockCount);
                entity.RetailPrice = hustore.RetailPrice;
                entity.StockPrice = hustore.StockPrice;
                entity.UnitId = hustore.UnitId;
                entity.Memo = memo;
                entity.BillNo = invoNo + "FY";
                entity.LsActType = (int)EnumBillFlag.门住药房发药随机实时扣减;
                entity.BeforeTotalStockNum = sumStockNum;
                // A shortfall clamps the after-total at 0 instead of recording a negative stock.
                entity.AfterTotalStockNum = sum < 0 ? 0 : sum;
                lstHuStoreLogNew.Add(entity);

                var result = db.SaveChild<HuStores, HuStoreLog>(hustore, lstHuStoreLogNew, "InBatchId", false);
            }

            // Demand left after every lot is emptied is reported with the item name; lots 2 and 3
            // against 10 report 5 missing. With no positive lots, nothing is logged and the full
            // demand is reported. An empty string means the demand was met.
            if (totality > 0)
                info = string.Format("【{0}】库存不足，缺少数量【{1}】", itemName, totality);

            return info;
        }

        #endregion

        #region  接种记录

        /// <summary>
        /// 保存接种记录
        /// </summary>
        public ReturnValue DealOuExecute(OuExecute info, string memo)
        {
            var returnvalue = new ReturnValue();
            returnvalue.ErrorCode = -1;
            var time = db.GetServerTime();
            try
            {
                db.Commit(() =>
                {
                    // The save result replaces the preset ReturnValue, so its ErrorCode decides
                    // the message chosen after the delegate.
                    returnvalue = db.Save<ReturnValue>(info);

                    // The saved row is read back. If it has an ExecDate, the plan's IsInject
                    // change is logged as true; otherwise it is logged as false. A null IsInject
                    // is logged as the old value false. The first branch finds the plan through
                    // the reread row, the second through the argument.
                    var result = db.Get<OuExecute>(t => t.ID == info.ID && t.ExecDate != null);
                    if (result != null)
                    {
                        var info2 = db.Get<BasInjectItemPlan>(t => t.ID == result.InjectItemPlanID);
                        if (info2 != null)
                        db.Save<LogFieldChanged>("ID", info2.ID.ToString()
                                                   , "IsInject", "接种状态"
                                                   , "", ""
                                                   , info.UpdateOperId, (int)EnumBusinessType.疫苗接种, (info2.IsInject ?? false).ToString(), true.ToString(), "P_BasInjectItemPlan", memo);
                    }
                    else
                    {
                        var info2 = db.Get<BasInjectItemPlan>(t => t.ID == info.InjectItemPlanID);
                        if (info2 != null)
                        db.Save<LogFieldChanged>("ID", info2.ID.ToString()
                                                   , "IsInject", "接种状态"
                                                   , "", ""
                                                   , info.UpdateOperId, (int)EnumBusinessType.疫苗接种, (info2.IsInject ?? false).ToString(), false.ToString(), "P_BasInjectItemPlan", memo);
                    }
                });
                // The message follows the ErrorCode returned by the save.
                if (returnvalue.ErrorCode == 0)
                    returnvalue.ErrorMsg = "保存成功！";
                else
                    returnvalue.ErrorMsg = "保存失败！";
            }
            catch (Exception ex)
            {
                returnvalue.ErrorCode = -1;
                returnvalue.ErrorMsg = "保存异常！详细信息：" + ex.Message;
            }
            return returnvalue;
        }

        /// <summary>
        /// 保存医嘱状态
        /// </summary>
        public ReturnValue SaveOrderStatus(int id, int status, int userId)
        {
            var returnvalue = new ReturnValue();
            // Starts as a failure, so an update that matches no row keeps ErrorCode -1; an
            // exception also leaves it at -1 and only changes the message.
            returnvalue.ErrorCode = -1;
            returnvalue.ErrorMsg = "保存失败！";
            var time = db.GetServerTime();
            try
            {
                // Sets status, checker and check time on the HuStockReq row with this ID. The
                // affected-row count decides success, and on success Returns carries the server
                // time that was written.
                var result = db.Update<HuStockReq>(new { ReqStatus = status, CheckId = userId, CheckTime = time }, t => t.ID == id);
                if (result > 0)
                {
                    returnvalue.ErrorCode = 0;
                    returnvalue.ErrorMsg = "保存成功！";
                    returnvalue.Returns = time;
                }
            }
            catch (Exception ex)
            {
                returnvalue.ErrorMsg = "保存异常！详细信息：" + ex.Message;
            }
            return returnvalue;
        }
        #endregion

        #region 比较器

        /// <summary>
        /// Treats two uspOuRechargeQry rows as equal when their IDs match, so LINQ calls such as
        /// Distinct drop repeats of the same ID. Two nulls are equal, and a null hashes to 0.
        /// </summary>
        public class uspOuRechargeQryIDComparer : IEqualityComparer<uspOuRechargeQry>
        {
            public bool Equals(uspOuRechargeQry x, uspOuRechargeQry y)
            {
                if ((object)x == null)
                    return (object)y == null;
                return x.ID == y.ID;
            }

            public int GetHashCode(uspOuRechargeQry obj)
            {
                if ((object)obj == null)
                    return 0;
                return obj.ID.GetHashCode();
            }
        }

        /// <summary>
        /// Same ID-based equality for UspVIPCardQry rows. The hash code comes from ID alone, so it
        /// agrees with Equals.
        /// </summary>
        public class UspVIPCardQryIDComparer : IEqualityComparer<UspVIPCardQry>
        {
            public bool Equals(UspVIPCardQry x, UspVIPCardQry y)
            {
                if ((object)x == null)
                    return (object)y == null;
                return x.ID == y.ID;
            }

            public int GetHashCode(UspVIPCardQry obj)
            {
                if ((object)obj == null)
                    return 0;
                return obj.ID.GetHashCode();
            }
        }

        #endregion
    }
}
