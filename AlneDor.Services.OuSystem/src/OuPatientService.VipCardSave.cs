/*
 * Saves a VIP membership card together with its family bindings, discounted charge items, recharge
 * record and points, and records card status changes. SaveVipCard takes one server timestamp and
 * uses it throughout. A new card is inserted first so that its generated ID can be stamped onto
 * its bindings and charge items. An existing card is updated in place, and each binding or
 * charge-item change writes a LogFieldChanged row. Both paths then end with the same recharge and
 * points steps, keyed by the card ID.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using AlneDor.Framework.Services;
using AlneDor.IServices.Common;
using AlneDor.Framework.Common;
using AlneDor.Services.Common;
using AlneDor.Utilities;
using AlneDor.Model;
using AlneDor.Model.Custom;
using AlneDor.IServices.OuSystem;
using AlneDor.Model.Parameter;

namespace AlneDor.Services.OuSystem
{
    /// <summary>
    /// 门诊病人服务端接口。
    /// </summary>
    public partial class OuPatientService : IServicesOuPatient
    {
        // 保存会员档案
        public void SaveVipCard(VipCard vipCard, 
            List<VipReckoningCharge> lstVipReckoningCharge,
            OuRecharge ouRecharge,
            VipIntegral myVipIntegral,
            BsPatient currentPatient,
            List<KeyValuePair<int, string>> delBindingList,
            List<VipBinding> saveBindingList,
            List<VipCard> lstSaveVipCard,
            int userID, string userName, string hostName, string ip)
        {
            // Every OperTime, Comments timestamp and log row in this call uses this single server
            // time, so records from one save share the same instant.
            DateTime time = db.GetServerDate();
            // lstSaveVipCard, saveBindingList and delBindingList are dereferenced without null
            // checks, so callers must pass lists, even empty ones.
            if (lstSaveVipCard.Count > 0)
            {
                // 更改卡状态
                db.Save(lstSaveVipCard, false);
            }
            // 保存病人基本信息
            if (currentPatient != null && currentPatient.ID > 0)
                db.Update(currentPatient);

            // Receives the card's key on both paths; the recharge and points rows saved at the end
            // are tied to the card through it.
            int vipCardID = 0;
            // An ID of zero marks a card not yet stored, so it is inserted rather than updated.
            if (vipCard.ID == 0)
            {
                // Add returns the generated key, which is needed before the child rows below can
                // reference the card.
                vipCardID = db.Add<VipCard>(vipCard);
                if (saveBindingList.Count > 0)
                {
                    saveBindingList.ForEach(delegate(VipBinding t)
                    {
                        t.VipCardID = vipCardID;
                        t.OperTime = time;
                    });
                    // 新增家庭成员。
                    db.Add<VipBinding>(saveBindingList, false);
                    
                }
                // On this path a null charge list is tolerated; IsModify is set on each item
                // before the batch save.
                if (lstVipReckoningCharge != null && lstVipReckoningCharge.Count > 0)
                {
                    lstVipReckoningCharge.ForEach(delegate(VipReckoningCharge t)
                    {
                        t.VipCardID = vipCardID;
                        t.IsModify = true;
                    });
                    db.Save(lstVipReckoningCharge, false);

                }
            }
            else
            {
                // On the update path, lstVipReckoningCharge is read for Count and iterated without
                // a null check, so it must be a list here.
                vipCardID = vipCard.ID;
                // 修改会员卡信息
                db.Update(vipCard);
                // 修改家庭成员信息。
                if (delBindingList.Count > 0 || saveBindingList.Count > 0 || lstVipReckoningCharge.Count > 0)
                {
                    // Label prefixed to every log remark: patient name, VIP level name and card
                    // number. For example, "Li", "Gold" and "A01" give "Li Gold 卡号：A01".
                    string comment = string.Format("{0} {1} 卡号：{2}",
                        db.GetModelByID<BsPatient>(vipCard.PatID).Name, db.GetModelByID<BsVipLevel>(vipCard.VipLevelID).Name, vipCard.CardNo);
                    // Log rows are collected here and saved in one batch at the end, only if any
                    // were produced.
                    List<LogFieldChanged> lstLogFieldChanged = new List<LogFieldChanged>();
                    // Removal is a soft delete that sets IsActive to false. The pair's Key is the
                    // binding ID and its Value is the member name used in the remark, logged with
                    // operation type 2.
                    foreach (var item in delBindingList)
                    {
                        // 删除家庭成员
                        db.Update<VipBinding>(new { IsActive = false, OperId = userID, OperTime = time }, t => t.ID == item.Key);
                        string remark = string.Format("删除了【{0}】的家庭成员【{1}】。", comment, item.Value);
                        lstLogFieldChanged.Add(Utils.GetLogFieldChanged(2, "会员管理", typeof(VipBinding).Name, userID, userName, hostName, ip, time, remark, item.Key,
                            "IsActive", "True", "False"));
                    }
                    if (saveBindingList.Count > 0)
                    {
                        // Bindings are added one at a time so that each new ID can go into its
                        // type 1 log row.
                        foreach (VipBinding t in saveBindingList)
                        {
                            t.OperTime = time;
                            int bindingID = db.Add<VipBinding>(t);
                            string remark = string.Format("对【{0}】新增了家庭成员【档案号：{1} {2}】。", comment, t.CardNo, t.PatName);
                            lstLogFieldChanged.Add(Utils.GetLogFieldChanged(1, "会员管理", typeof(VipBinding).Name, userID, userName, hostName, ip, time, remark,
                                bindingID, "", "", ""));
                        }
                    }
                    // 优惠单价。
                    List<VipReckoningCharge> lstOldVipReckoningCharge = db.GetList<VipReckoningCharge>(t => t.VipCardID == vipCard.ID && t.IsActive == true);
                    // Items with ID > 0 are compared with the card's active stored rows; the rest
                    // are inserted as new.
                    foreach (VipReckoningCharge newitem in lstVipReckoningCharge)
                    {
                        if (newitem.ID > 0)
                        {
                            // A match needs both ID and ItemId. If none is found the item is
                            // skipped entirely, and SingleOrDefault throws if several rows match.
                            VipReckoningCharge oldItem = lstOldVipReckoningCharge.Where(t => t.ID == newitem.ID && t.ItemId == newitem.ItemId).SingleOrDefault();
                            if (oldItem != null)
                            {
                                bool isChanged = false;
                                // A price change replaces Comments with a who/when/old→new
                                // sentence and logs operation type 3 against the stored row's ID.
                                if (newitem.DiscountPrice != oldItem.DiscountPrice)
                                {
                                    newitem.Comments = string.Format("【{0}】于【{1}】将优惠单价由原来【{2}】元改为【{3}】元。", userName, time.ToString("yyyy-MM-dd HH:mm:ss"),
                                        oldItem.DiscountPrice.ToString(), newitem.DiscountPrice.ToString());
                                    isChanged = true;

                                    string Comment = string.Format("将【{0}】的优惠单价由原来【{1}】元改为【{2}】元。",
                                        comment, oldItem.DiscountPrice.ToString(), newitem.DiscountPrice.ToString());
                                    lstLogFieldChanged.Add(Utils.GetLogFieldChanged(3, "会员管理", typeof(VipReckoningCharge).Name, userID, userName, hostName, ip, time, Comment,
                                        oldItem.ID, "DiscountPrice", oldItem.DiscountPrice.ToString(), newitem.DiscountPrice.ToString()));
                                }
                                // If the price also changed, this text is appended to that
                                // sentence; otherwise a fresh who/when prefix starts it.
                                if (newitem.IsDiscount != oldItem.IsDiscount)
                                {
                                    newitem.Comments = (isChanged ? newitem.Comments : string.Format("【{0}】于【{1}】将", userName, time.ToString("yyyy-MM-dd HH:mm:ss"))) +
                                        string.Format("【{0}】优惠单价的使用。", newitem.IsDiscount ? "启用" : "取消");
                                    isChanged = true;

                                    string Comment = string.Format("【{0}】【{1}】的优惠单价的使用。",
                                        newitem.IsDiscount ? "启用" : "取消", comment);
                                    lstLogFieldChanged.Add(Utils.GetLogFieldChanged(3, "会员管理", typeof(VipReckoningCharge).Name, userID, userName, hostName, ip, time, Comment,
                                        oldItem.ID, "IsDiscount", oldItem.IsDiscount.ToString(), newitem.IsDiscount.ToString()));

                                }
                                // The trigger is a change in CurrentAddCount, but both the
                                // Comments text and the log row report the old and new TotalCount.
                                if (newitem.CurrentAddCount != oldItem.CurrentAddCount)
                                {
                                    newitem.Comments = (isChanged ? newitem.Comments : string.Format("【{0}】于【{1}】将", userName, time.ToString("yyyy-MM-dd HH:mm:ss"))) +
                                        string.Format("优惠项目的总次数由原来【{0}】增加到【{1}】。",
                                        oldItem.TotalCount.ToString(), newitem.TotalCount.ToString());

                                    string Comment = string.Format("将【{0}】优惠项目【{1}】的总次数由原来【{2}】增加到【{3}】。",
                                        comment, newitem.ItemName, oldItem.TotalCount.ToString(), newitem.TotalCount.ToString());
                                    lstLogFieldChanged.Add(Utils.GetLogFieldChanged(3, "会员管理", typeof(VipReckoningCharge).Name, userID, userName, hostName, ip, time, Comment,
                                        oldItem.ID, "CurrentAddCount", oldItem.TotalCount.ToString(), newitem.TotalCount.ToString()));

                                }
                                // Every matched item is updated, even when no field differed.
                                newitem.IsModify = true;
                                db.Update<VipReckoningCharge>(newitem);
                            }
                        }
                        else
                        {
                            // A new item gets a creation note, and its generated ID is logged with
                            // operation type 1.
                            newitem.Comments = string.Format("【{0}】于【{1}】新增。", userName, time.ToString("yyyy-MM-dd HH:mm:ss"));
                            int chargeID = db.Add<VipReckoningCharge>(newitem);

                            string Comment = string.Format("为【{0}】新增了优惠项目【{1}】。", comment, newitem.ItemName);
                            lstLogFieldChanged.Add(Utils.GetLogFieldChanged(1, "会员管理", typeof(VipReckoningCharge).Name, userID, userName, hostName, ip, time, Comment,
                                        chargeID, "", "", ""));
                        }
                    }
                    if (lstLogFieldChanged.Count > 0)
                    {
                        db.Save(lstLogFieldChanged, false);
                    }
                }
            }
            //保存会员充值表
            ouRecharge.VipCardID = vipCardID;
            // The recharge row is always inserted on both paths, so ouRecharge must be non-null.
            db.Add<OuRecharge>(ouRecharge);
            // The patient is read again here, after the update above, so any GivingIntegral set on
            // currentPatient is already stored.
            double givingIntegral = db.GetModelByID<BsPatient>(vipCard.PatID).GivingIntegral;
            if (givingIntegral != 0)
            {
                // A deep copy is used so the caller's myVipIntegral is not changed by this grant
                // and can still be checked below. The copy's Integral is replaced by the patient's
                // pending points. Afterwards the patient's field is zeroed so the same points are
                // granted once.
                VipIntegral vipIntegral = myVipIntegral.DeepClone() as VipIntegral;
                vipIntegral.VipCardID = vipCardID;
                vipIntegral.OperStatus = (int)VipIntegralStatus.RecommendGiving;
                vipIntegral.Comments = "推荐赠送积分";
                vipIntegral.Integral = givingIntegral;
                db.Add<VipIntegral>(vipIntegral);

                // 清空会员表中赠送积分字段为0
                db.Update<BsPatient>(new { GivingIntegral = 0 }, t => t.ID == vipCard.PatID);
            }
            // The caller's points record is inserted only when it carries a positive amount and
            // has not been stored yet (ID 0).
            if (myVipIntegral.Integral > 0 && myVipIntegral.ID == 0)
            {
                // 会员推荐，赠送积分
                myVipIntegral.VipCardID = vipCardID;
                myVipIntegral.OperId = userID;
                db.Add<VipIntegral>(myVipIntegral);
            }
        }
        /// <summary>
       /// 门诊会员卡操作
       /// </summary>
       /// <param name="vipCard"></param>
       /// <param name="vipCardLog"></param>
       public void OuCardChangeMethod(VipCard vipCard, VipCardLog vipCardLog)
       {
           // Only an already stored card is updated; an unsaved card (ID 0) is ignored here.
           if (vipCard.ID > 0)
               db.Update(vipCard);
           // Only a new log entry is inserted; a log with an existing ID is neither added nor
           // updated.
           if (vipCardLog.ID == 0)
               db.Add<VipCardLog>(vipCardLog);
       }
    }
}
