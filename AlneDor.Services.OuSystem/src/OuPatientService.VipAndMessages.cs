/*
 * Saves a member card's discount items and family-member bindings, sends a task's scheduled text
 * messages one at a time, and confirms or undoes drug dispensing. All three methods write through
 * the shared db object. The member save builds a field-change log record for each change it makes
 * and saves them together at the end. The message sender stores one communication record for each
 * successful send, then saves the task together with every message, including those that were
 * skipped or failed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AlneDor.Framework.Services;
using AlneDor.IServices.OuSystem;
using System.Linq.Expressions;
using AlneDor.Model;
using AlneDor.Model.Custom;
using AlneDor.Model.Parameter;
using AlneDor.Framework.Common;


namespace AlneDor.Services.OuSystem
{
    /// <summary>
    /// 描述：门诊登记Services
    /// </summary>
  public partial class OuPatientService:IServicesOuPatient
    {
        #region 保存会员信息

        /// <summary>
        /// 保存会员信息
        /// </summary>
        /// <param name="vipCard">卡</param>
        /// <param name="reckoningChargeList">优惠项目</param>
        /// <param name="delBindingList">被删除的患者</param>
        /// <param name="saveBindingList">新增的患者</param>
        /// <param name="userID">用户ID</param>
        /// <param name="userName">用户名称</param>
        /// <param name="hostName">操作机器名</param>
        /// <param name="time">记录时间</param>
        /// <param name="ip">IP地址</param>
        public void SaveVipInfo(VipCard vipCard, List<VipReckoningCharge> reckoningChargeList, List<KeyValuePair<int, string>> delBindingList
            , List<VipBinding> saveBindingList, int userID, string userName, string hostName, string ip, DateTime time)
        {
            // This label of patient name, member level name and card number prefixes the text of
            // every log record written below.
            string patientInfo = string.Format("{0} {1} 卡号：{2}", db.GetModelByID<BsPatient>(vipCard.PatID).Name
                , db.GetModelByID<BsVipLevel>(vipCard.VipLevelID).Name, vipCard.CardNo);

            // Collects log records from both the discount and the binding steps, so they are saved
            // in a single call at the end, and only if any were added.
            List<LogFieldChanged> logList = new List<LogFieldChanged>();
            //新增或更新优惠信息
            if (reckoningChargeList.Count > 0)
            {
                //医疗卡的已有优惠项目
                List<VipReckoningCharge> savedListInfo = db.GetList<VipReckoningCharge>(t => t.VipCardID == vipCard.ID && t.IsActive);
                // An item with ID greater than zero is treated as an existing record to compare
                // and update. Any other ID is inserted as a new record.
                foreach (VipReckoningCharge newitem in reckoningChargeList)
                {
                    if (newitem.ID > 0)
                    {
                        // The match needs both ID and ItemId among the card's active items. If
                        // nothing matches, the item is skipped with no update and no log.
                        // SingleOrDefault throws if more than one record matches.
                        VipReckoningCharge olditem = savedListInfo.SingleOrDefault(t => t.ID == newitem.ID && t.ItemId == newitem.ItemId);
                        if (olditem != null)
                        {
                            // Tracks whether Comments already starts with the user and time
                            // prefix, so later changes append to it instead of restarting it.
                            bool hasupdate = false;
                            //修改了优惠价格
                            if ((newitem.DiscountPrice != olditem.DiscountPrice))
                            {
                                // Replaces any Comments the caller sent. For example, a price
                                // going from 10 to 8 gives a sentence naming the user, the time,
                                // 10 and 8.
                                newitem.Comments = string.Format("【{0}】于【{1}】将优惠单价由原来【{2}】元改为【{3}】元。", userName, time.ToString("yyyy-MM-dd HH:mm:ss"), olditem.DiscountPrice.ToString(), newitem.DiscountPrice.ToString());
                                hasupdate = true;
                                string loginfo = string.Format("将【{0}】的优惠单价由原来【{1}】元改为【{2}】元。", patientInfo, olditem.DiscountPrice.ToString(), newitem.DiscountPrice.ToString());
                                logList.Add(Utils.GetLogFieldChanged((int)DictLogOperType.Update, "会员管理", typeof(VipReckoningCharge).Name, userID, userName
                                    , hostName, ip, time, loginfo, olditem.ID, "DiscountPrice", olditem.DiscountPrice.ToString(), newitem.DiscountPrice.ToString()));
                            }
                            //修改了优惠是否启用
                            if (newitem.IsDiscount != olditem.IsDiscount)
                            {
                                // Appends the enable or cancel wording. A fresh user and time
                                // prefix is added only when the price block did not already write
                                // one.
                                newitem.Comments = (hasupdate ? newitem.Comments : string.Format("【{0}】于【{1}】将", userName, time.ToString("yyyy-MM-dd HH:mm:ss")))
                                    + string.Format("【{0}】优惠单价的使用。", newitem.IsDiscount ? "启用" : "取消");
                                hasupdate = true;
                                string loginfo = string.Format("【{0}】【{1}】的优惠单价的使用。", newitem.IsDiscount ? "启用" : "取消", patientInfo);
                                logList.Add(Utils.GetLogFieldChanged((int)DictLogOperType.Update, "会员管理", typeof(VipReckoningCharge).Name, userID, userName
                                    , hostName, ip, time, loginfo, olditem.ID, "IsDiscount", olditem.IsDiscount.ToString(), newitem.IsDiscount.ToString()));
                            }
                            //修改了优惠总次数
                            if (newitem.CurrentAddCount != olditem.CurrentAddCount)
                            {
                                // The change is detected on CurrentAddCount, while the comment and
                                // the log record show the old and new TotalCount values.
                                newitem.Comments = (hasupdate ? newitem.Comments : string.Format("【{0}】于【{1}】将", userName, time.ToString("yyyy-MM-dd HH:mm:ss")))
                                    + string.Format("优惠项目的总次数由原来【{0}】增加到【{1}】。", olditem.TotalCount.ToString(), newitem.TotalCount.ToString());
                                string loginfo = string.Format("将【{0}】优惠项目【{1}】的总次数由原来【{2}】增加到【{3}】。", patientInfo, newitem.ItemName, olditem.TotalCount.ToString(), newitem.TotalCount.ToString());
                                logList.Add(Utils.GetLogFieldChanged((int)DictLogOperType.Update, "会员管理", typeof(VipReckoningCharge).Name, userID, userName
                                    , hostName, ip, time, loginfo, olditem.ID, "CurrentAddCount", olditem.TotalCount.ToString(), newitem.TotalCount.ToString()));
                            }
                            // Runs for every matched existing item, even when none of the three
                            // fields differ, so such an item is still updated but gets no log
                            // record.
                            newitem.IsModify = true;
                            db.Update(newitem);
                        }
                    }
                    else
                    {
                        newitem.Comments = string.Format("【{0}】于【{1}】新增。", userName, time.ToString("yyyy-MM-dd HH:mm:ss"));
                        // Add returns the new record's ID, which becomes the key of its log
                        // record.
                        int reckoningID = db.Add<VipReckoningCharge>(newitem);
                        string loginfo = string.Format("为【{0}】新增了优惠项目【{1}】。", patientInfo, newitem.ItemName);
                        logList.Add(Utils.GetLogFieldChanged((int)DictLogOperType.Add, "会员管理", typeof(VipReckoningCharge).Name, userID
                          , userName, hostName, ip, time, loginfo, reckoningID, "", "", ""));
                    }
                }
            }


            //删除和新增患者
            foreach (KeyValuePair<int, string> item in delBindingList)
            {
                //更改激活状态为false
                db.Update<VipBinding>(new { IsActive = false, OperID = userID, OperTime = time }, t => t.ID == item.Key);
                // Bindings are deactivated rather than removed, so the log records IsActive going
                // from True to False, keyed by the binding ID.
                string loginfo = string.Format("删除了【{0}】的家庭成员【{1}】。", patientInfo, item.Value);
                logList.Add(Utils.GetLogFieldChanged((int)DictLogOperType.Delete, "会员管理", typeof(VipBinding).Name, userID
                          , userName, hostName, ip, time, loginfo, item.Key, "IsActive", "True", "False"));
            }
            if (saveBindingList.Count > 0)
            {
                //新增需绑定的家庭成员
                foreach (VipBinding newitem in saveBindingList)
                {
                    // Uses the caller's time, so new bindings carry the same timestamp as their
                    // log records.
                    newitem.OperTime = time;
                    int bindingID = db.Add<VipBinding>(newitem);
                    string loginfo = string.Format("对【{0}】新增了家庭成员【档案号：{1} {2}】。", patientInfo, newitem.CardNo, newitem.PatName);
                    logList.Add(Utils.GetLogFieldChanged((int)DictLogOperType.Add, "会员管理", typeof(VipBinding).Name, userID
                          , userName, hostName, ip, time, loginfo, bindingID, "", "", ""));
                }
            }

            //记录日志
            if (logList.Count > 0)
                db.Save(logList);
        }

        #endregion

        #region 定时短信发送
        /// <summary>
        /// 定时短信发送
        /// </summary>
        /// <param name="returnvalue">执行结果返回值，短信发送人员信息</param>
        /// <param name="timingSendTask">短信任务及其组成</param>
        /// <param name="lstTimingMessage">短信组成详情</param>
        public void SendMessagesByTimingSendTask(ReturnValue returnvalue,TimingSendTask timingSendTask,List<TimingMessage> lstTimingMessage)
        {
            // Holds one record for each successfully sent message. They are saved in one batch
            // after the loop.
            List<OuCommunicateLog> lstOuCommunicateLog = new List<OuCommunicateLog>();
            //发送短信
            if (lstTimingMessage.Count == 0)
                return;
            // The first location's Name is passed to every SendMessage call below.
            BsLocation location = db.GetAllList<BsLocation>().FirstOrDefault();
            foreach (TimingMessage item in lstTimingMessage)
            {
                // Set on every message, so sent, failed and skipped ones are all written back by
                // SaveChild.
                item.IsModify = true;
                // Length is checked after trimming. A number that fails the check is left unsent.
                // Its SendState is not changed, but it is still saved below.
                if (item.Mobile.Trim().Length == 11 && item.Mobile.Trim().Substring(0, 1) == "1")
                {
                    // The content is built before sending and stored on the message whether or not
                    // the send succeeds.
                    string sendContent = this.GetSendTaskContent(item, timingSendTask);
                    ReturnValue ret = this.SendMessage(item.Mobile.Trim(), sendContent, location.Name);
                    // ErrorCode 0 counts as success and sets SendState to 1. Any other code sets
                    // SendState to 2 and keeps ErrorMsg.
                    if (ret.ErrorCode == 0)
                    {

                        // The communication record is attributed to the task's creator, not to
                        // whoever runs the send.
                        OuCommunicateLog communicateLog = this.SaveSendedInfo(item, sendContent, timingSendTask.CreatOperID);
                        lstOuCommunicateLog.Add(communicateLog);
                        item.SendNum += 1;
                        item.SendState = 1;
                        // Uses the local clock, not the database server time used by the
                        // dispensing method below.
                        item.SendTime = DateTime.Now;
                        item.MessageContent = sendContent;
                    }
                    else
                    {
                        item.SendState = 2;
                        item.MsgError = ret.ErrorMsg;
                        item.SendTime = DateTime.Now;
                        item.MessageContent = sendContent;
                    }
                }
                // The method already returned on an empty list, so this one-second pause follows
                // every message, including skipped ones. Ten messages therefore take at least ten
                // seconds.
                if (lstTimingMessage.Count > 0)
                    System.Threading.Thread.Sleep(1000);
            }

            // The task is marked with state 1 whatever the individual results were. Its MsgError
            // comes from the caller's returnvalue, not from the sends.
            timingSendTask.TaskState = 1;
            timingSendTask.MsgError = returnvalue.ErrorMsg;
            timingSendTask.SendTime = DateTime.Now;
            timingSendTask.IsModify = true;

            // Hands the updated messages, with their states and errors, back to the caller.
            returnvalue.Returns = lstTimingMessage;

            db.Save(lstOuCommunicateLog);

            // Saves the task and its messages together, linked through the TaskID column.
            db.SaveChild<TimingSendTask, TimingMessage>(timingSendTask, lstTimingMessage, "TaskID");
        }
        #endregion

        #region 药品发药确认
        /// <summary>
        /// 药品发药确认
        /// </summary>
        /// <param name="lstOuDrugDistribute">药品配送单</param>
        /// <param name="isDistributed">是否已发药</param>
        /// <param name="userID">操作人ID</param>
        public void DruggetConfirm(List<OuDrugDistribute> lstOuDrugDistribute,bool isDistributed,int userID)
        {
            // One server timestamp is shared by every row updated in this call.
            DateTime time = db.GetServerTime();
            //已发药
            if (isDistributed)
            {
                foreach (var item in lstOuDrugDistribute)
                {
                    // Each distribution row is updated one by one by its ID.
                    db.Update<OuDrugDistribute>(new
                    {
                        IsDoAffirm = true,
                        DoAffirmOperid = userID,
                        DoOffirmDate = time
                    }, t => t.ID == item.ID);
                    // Marks every recipe detail row sharing this RecipeId as dosed.
                    db.Update<OuRecipeDtl>(new { IsDose = true }, t => t.RecipeId == item.RecipeId);
                }
            }
            //撤销发药
            else {
                foreach (var item in lstOuDrugDistribute)
                {
                    // Undoing clears the confirm operator to 0 and the confirm date to
                    // DateTime.MinValue, and records who cancelled and when.
                    db.Update<OuDrugDistribute>(new
                    {
                        IsDoAffirm = false,
                        DoAffirmOperid = 0,
                        DoOffirmDate = DateTime.MinValue,
                        CancelOperID = userID,
                        CancelDate = time
                    }, t => t.ID == item.ID);
                    // Resets the dosed flag on all detail rows of the recipe, mirroring the
                    // confirm branch.
                    db.Update<OuRecipeDtl>(new { IsDose = false }, t => t.RecipeId == item.RecipeId);
                }
            }
            
        }
        #endregion
    }
}
