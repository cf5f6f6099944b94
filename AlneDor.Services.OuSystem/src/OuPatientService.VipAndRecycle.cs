/*
 * Handles outpatient VIP cards: reading a card with its introducer's name and VIP type, finding a
 * level's VIP type, running recycle and delete operations, and saving cards, recharge records,
 * top-ups, points, bindings and charge configs. Every write method uses the same pattern: set
 * ErrorCode to -1, run the work inside db.Commit, set 0 if no exception escapes, and otherwise
 * catch the exception and return -1 with its message. The two card-save methods ask
 * VipModelsManager for a VipModeItemCtr based on the card's level, and that object prepares the
 * card before SaveOrUpdate. Points, patient completion, binding changes and extra cards are
 * handled only when that object is a DefaultVipModel.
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
using AlneDor.Services.Common;
using AlneDor.Utilities;

namespace AlneDor.Services.OuSystem
{
    /// <summary>
    /// 描述：门诊患者服务
    /// </summary>
    public partial class OuPatientService : IServicesOuPatient
    {
        /// <summary>
        /// 根据VipCard.ID获得门诊vip卡信息
        /// </summary>
        /// <param name="cardId"></param>
        /// <returns></returns>
        public VipCard GetLstVipCardInfo(int cardId)
        {
            // An unknown ID gives null here, and the caller then gets an empty VipCard instead of
            // null, with every field at its default.
            VipCard cardinfo = db.GetModelByID<VipCard>(cardId);
            if (cardinfo == null)
            {
                return new VipCard();
            }
            // Joins cards to patients and keeps rows whose patient is this card's introducer, so
            // there is one row for each card that patient holds. The projection into VipCard only
            // carries the name, and only the first row is used.
            var introducerQuery = db.DataRepository.GetQueryable<VipCard>().Join(db.DataRepository.GetQueryable<BsPatient>(), vip => vip.PatID, bsp => bsp.ID, (vip, bsp) => new { vip, bsp })
                            .Where(temp => temp.bsp.ID == cardinfo.IntroducerID)
                            .Select(temp => new VipCard
                            {
                                IntroducerName = temp.bsp.Name
                            });

            // Joins this card to its level row to read VipTypeID, so at most one row comes back
            // for the single matching card.
            var vipTypeQuery = db.DataRepository.GetQueryable<VipCard>().Join(db.DataRepository.GetQueryable<BsVipLevel>(), vip => vip.VipLevelID, lev => lev.ID, (vip, lev) => new { vip, lev })
                            .Where(temp => temp.vip.ID == cardId)
                            .Select(temp => new VipCard
                            {
                                VipTypeID = temp.lev.VipTypeID
                            });
            // Both queries are deferred until this point, so each one makes a separate database
            // round trip here.
            List<VipCard>introducerList= introducerQuery.ToList();
            List<VipCard> vipTypeList = vipTypeQuery.ToList();
            // If the introducer has no card row, IntroducerName keeps whatever value the loaded
            // card already had.
            if (introducerList.Count>0)
            {
                cardinfo.IntroducerName = introducerList.FirstOrDefault().IntroducerName;
            }
            if (vipTypeList.Count > 0)
            {
                cardinfo.VipTypeID = vipTypeList.FirstOrDefault().VipTypeID;
            }
            return cardinfo;
        }

        /// <summary>
        /// 根据VipChargeConfig.VipLevlID获得vip类型
        /// </summary>
        /// <param name="vipLevelId"></param>
        /// <returns></returns>
        public BsVipLevel GetVipType(int vipLevelId)
        {
            // Returns one row for each charge config of the level, and every row carries that
            // level's same VipTypeID, so taking the first is enough.
            var lst = db.DataRepository.GetQueryable<VipChargeConfig>().
                Join(db.DataRepository.GetQueryable<BsVipLevel>(), con => con.VipLevelID, lev => lev.ID, (con, lev) => new { con, lev }).Where(temp => temp.con.VipLevelID == vipLevelId).Select(temp => new BsVipLevel
                {
                    VipTypeID = temp.lev.VipTypeID
                });
            List<BsVipLevel> vipLevels = lst.ToList();
            if (vipLevels.Count > 0)
            {
                // Only VipTypeID is set on the returned BsVipLevel; every other field keeps its
                // default.
                return vipLevels.FirstOrDefault();
            }
            else
            {
                // A level with no charge config gives an empty BsVipLevel instead of null.
                return new BsVipLevel();
            }
        }

        /// <summary>
        /// 还原回收项
        /// </summary>
        /// <param name="LstReductionRecycle"></param>
        /// <returns></returns>
        public ReturnValue ReductionRecycle(List<UspRecycleItem> LstReductionRecycle)
        {
            ReturnValue resultValue = new ReturnValue();
            // The error code stays -1 unless the Commit call below returns without throwing.
            resultValue.ErrorCode = -1;
            try
            {
                // Any exception raised inside the delegate lands in the catch below and is
                // returned as ErrorCode -1 with its message instead of being rethrown.
                db.Commit(() => OuPatientReduction(LstReductionRecycle));

                resultValue.ErrorCode = 0; 
            }
            catch (Exception ex)
            {
                resultValue.ErrorCode = -1;
                resultValue.ErrorMsg = ex.Message;
            }

            return resultValue;
        }

        /// <summary>
        /// 删除患者信息
        /// </summary>
        /// <param name="bstID"></param>
        /// <param name="userID"></param>
        /// <returns></returns>
        public ReturnValue DelectBsPatient(int bstID,int userID)
        {
            ReturnValue resultValue = new ReturnValue();
            resultValue.ErrorCode = -1;
            try
            {
                // Same wrapper as ReductionRecycle: the patient delete runs inside Commit, and a
                // failure is reported only through the return value.
                db.Commit(() => OuPatientRecycleDelete(bstID, userID));
                resultValue.ErrorCode = 0;
            }
            catch (Exception ex)
            {
                resultValue.ErrorCode = -1;
                resultValue.ErrorMsg = ex.Message;
            }

            return resultValue;
        }


        /// <summary>
        /// 删除门诊住院信息
        /// </summary>
        /// <param name="ouHosID"></param>
        /// <param name="userID"></param>
        /// <returns></returns>
        public ReturnValue DelectOuHosInfo(int ouHosID, int userID)
        {
            ReturnValue resultValue = new ReturnValue();
            resultValue.ErrorCode = -1;
            try
            {
                // Runs the outpatient/inpatient record delete inside Commit, with the same error
                // reporting.
                db.Commit(() => OuPatientHosDelete(ouHosID, userID));
                resultValue.ErrorCode = 0;
            }
            catch (Exception ex)
            {
                resultValue.ErrorCode = -1;
                resultValue.ErrorMsg = ex.Message;
            }

            return resultValue;
        }

        /// <summary>
        /// 回收批量
        /// </summary>
        /// <param name="LstUspRecycleItem"></param>
        /// <returns></returns>
        public ReturnValue DelectRecycle(List<UspRecycleItem> LstUspRecycleItem)
        {
            ReturnValue resultValue = new ReturnValue();
            resultValue.ErrorCode = -1;
            try
            {
                // Runs the batch recycle delete inside Commit, with the same error reporting.
                db.Commit(() => DeleteOuPatientReduction(LstUspRecycleItem));

                resultValue.ErrorCode = 0;
            }
            catch (Exception ex)
            {
                resultValue.ErrorCode = -1;
                resultValue.ErrorMsg = ex.Message;
            }

            return resultValue;
        }

        /// <summary>
        /// 保存vip卡信息
        /// </summary>
        /// <param name="vipCard"></param>
        /// <param name="myVipIntegral">个人积分</param>
        /// <param name="introVipIntegral">介绍人积分</param>
        /// <returns></returns>
        public ReturnValue SaveVipInfo(VipCard vipCard, List<VipReckoningCharge> lstVipReckoningCharge, OuRecharge ouRecharge, VipIntegral myVipIntegral, VipIntegral introVipIntegral, BsPatient bsPatient, BsPatient currentPatient, List<KeyValuePair<int, string>> delBindingList, List<VipBinding> saveBindingList, List<VipCard> lstSaveVipCard, int userID, string userName, string hostName, string ip)
        {
            ReturnValue resultValue = new ReturnValue();
            resultValue.ErrorCode = -1;
            // Server time is read once, before the transaction, so every row written below is
            // stamped with the same instant.
            DateTime time = db.GetServerTime();
            try
            {
                db.Commit(() =>
                {
                    DataFilter df = DFManager.This.GetDF("VipCard");
                    if (vipCard.ID > 0)
                    {
                        // A positive ID means an existing card. The stored copy is reloaded so
                        // that the balance check and the status come from the database, not from
                        // the caller.
                        VipCard vipCardTemp = db.DataRepository.GetSingle<VipCard>(df, c => c.ID == vipCard.ID);
                        //第一次充值
                        if ((vipCardTemp.Balance + vipCardTemp.StartAmount + vipCardTemp.Banlance1 + vipCardTemp.Banlance2) == 0)
                        {
                            // The card counts as a first recharge when the stored Balance,
                            // StartAmount, Banlance1 and Banlance2 add up to zero, for example all
                            // four at 0, and only then is a "set as VIP" parameter-change log
                            // added.
                            BsLog _BsLog = LogServices.CreateParameterChangeLog(userID, userName, hostName, ip, "OpRegistration", "卡号：" + vipCard.CardNumber + ",姓名：" + vipCard.Name + "设置为VIP", "VipCard");
                            db.DataRepository.Add(_BsLog);
                        }
                        // The incoming status is replaced by the stored one. The window check
                        // below then turns a stored 1 into 0 whether or not the server time falls
                        // between BeginTime and EndTime.
                        vipCard.Status = vipCardTemp.Status;
                        if (((time - vipCardTemp.BeginTime) >= TimeSpan.Zero) && ((vipCardTemp.EndTime - time) >= TimeSpan.Zero))
                        {
                            if (vipCard.Status == 1)
                            {
                                vipCard.Status = 0;
                            }
                        }
                        else
                        {
                            if (vipCard.Status == 1)
                            {
                                vipCard.Status = 0;
                            }
                        }
                        vipCard.ModifyID = userID; //修改人设置
                        vipCard.ModifyTime = time; //修改时间设置
                    }
                    else
                    {
                        // A new card (ID 0 or below) always starts with Status 0 and DeleteID 0.
                        vipCard.Status = 0;
                        vipCard.DeleteID = 0;
                    }
                    // The level picks the model. CollectSaveData may return a different instance,
                    // so vipCard is reassigned before the save, and every later step reads ID and
                    // PatID from the saved object.
                    VipModeItemCtr vipModeItemCtr = VipModelsManager.Instance.GetVipModelByVipLevelId(vipCard.VipLevelID);
                    vipCard = vipModeItemCtr.CollectSaveData(vipCard);
                    db.DataRepository.SaveOrUpdate(vipCard);
                    foreach (VipReckoningCharge item in lstVipReckoningCharge)
                    {
                        int status = item.Status;               
                        FillUtil.FillModel(item, userID, status==0?item.Status:status);
                        // Each recharge line is tied to the saved card and to its current level
                        // before it is inserted.
                        item.VipID = vipCard.ID;
                        item.VipLevelID = vipCard.VipLevelID;
                        db.DataRepository.Save(item);
                    }
                    // A top-up is written only when one is supplied and its amount is non-zero, so
                    // negative amounts are saved as well. It gets Status 99 and OuRID 0, and
                    // server time goes into both RDate and RTime.
                    if (ouRecharge != null && ouRecharge.Amount != 0)
                    { 
                        ouRecharge.Status = 99;
                        ouRecharge.OuRID = 0;
                        ouRecharge.PatID = vipCard.PatID;
                        if (currentPatient != null)
                        {
                        ouRecharge.Operator = currentPatient.Name;
                        }
                        ouRecharge.OperatorID = userID;
                        ouRecharge.RDate = time;
                        ouRecharge.RTime = time;
                        db.DataRepository.Save(ouRecharge);
                    }
                    // Everything below this point runs only for the default VIP model; other
                    // models save just the card, the recharge lines and the top-up.
                    if (vipModeItemCtr is DefaultVipModel)
                    {
                        if (myVipIntegral != null && myVipIntegral.Integral != 0)
                        {//个人积分
                            // OwnerTypeId 1 with the card's patient as owner marks these as the
                            // cardholder's own points. They are saved only when the points value
                            // is non-zero.
                            myVipIntegral.OwnerTypeId = 1;
                            myVipIntegral.OwnerId = vipCard.PatID;
                            db.DataRepository.Save(myVipIntegral);
                        }

                        //客户端进行了检查，此处不再检查病人是否存在
                        if (currentPatient != null && currentPatient.ID != 0)
                        {
                            //增加 姓名，手机，身份证信息完善病人信息
                            DataFilter df2 = DFManager.This.GetDF("BsPatient");
                            // Reloads the patient through the BsPatient filter. Name, mobile and
                            // ID number are copied from currentPatient only where the stored value
                            // is null or empty, so existing data is kept.
                            BsPatient bPatient = db.DataRepository.GetSingle<BsPatient>(df2, b => b.ID == currentPatient.ID);
                            if (bPatient != null)
                            {
                                if (string.IsNullOrEmpty(bPatient.Name))
                                {
                                    bPatient.Name = currentPatient.Name;
                                }
                                if (string.IsNullOrEmpty(bPatient.Mobile))
                                {
                                    bPatient.Mobile = currentPatient.Mobile;
                                }
                                if (string.IsNullOrEmpty(bPatient.IDNO))
                                {
                                    bPatient.IDNO = currentPatient.IDNO;
                                }
                                //检查是否有默认VIP入会，如果没有进行默认入会
                                if (bPatient.HasVipDefault != 1)
                                {
                                    // Marks the patient as enrolled in the default VIP membership.
                                    bPatient.HasVipDefault = 1;
                                }
                                //检查病人编码是否为本地自动产生
                                if (bPatient.PatientNo.Length == 10)
                                {
                                    // A stored PatientNo of exactly 10 characters is replaced by
                                    // the card number, cut to 10 characters. For example, card
                                    // "1234567890123" gives "1234567890", and a 6-character card
                                    // number is used whole. Patient numbers of any other length
                                    // are left as they are.
                                    if (vipCard.CardNumber.Length <= 10)
                                    {
                                        bPatient.PatientNo = vipCard.CardNumber;
                                    }
                                    else
                                    {
                                        bPatient.PatientNo = vipCard.CardNumber.Substring(0, 10);
                                    }
                                }

                                
                                // The audit fields here come from Globals.CurrentUserInfo, not
                                // from the userID parameter used elsewhere in this method.
                                FillUtil.FillModel(bPatient, Globals.CurrentUserInfo);
                                db.DataRepository.Update(bPatient);
                            }
                        }
                        // Each pair's key picks how its Value runs: 1 runs it as SQL text, and 2
                        // or 3 run it as a stored procedure. Any other key is skipped. These
                        // removals run before the new bindings are saved.
                        foreach (KeyValuePair<int, string> pair in delBindingList)
                        {
                            switch (pair.Key)
                            {
                                case 1:
                                    db.DataRepository.ExecuteSql(pair.Value);
                                    break;
                                case 2:
                                    db.DataRepository.ExecuteStoreProcedure(pair.Value);
                                    break;
                                case 3:
                                    db.DataRepository.ExecuteStoreProcedure(pair.Value);
                                    break;
                            }
                        }

                        foreach (VipBinding vb in saveBindingList)
                        {
                            // New bindings point at the saved card's ID and are stamped with the
                            // caller's userID and the shared server time.
                            vb.VipID = vipCard.ID;
                            FillUtil.FillModel(vb, userID, time);
                            db.DataRepository.Save(vb);
                        }

                        foreach (VipCard vc in lstSaveVipCard)
                        {
                            // Extra cards are inserted with the same user and time stamps; this
                            // loop does not link them to vipCard.
                            FillUtil.FillModel(vc, userID, time);
                            db.DataRepository.Save(vc);
                        }
                    }
                });

                resultValue.ErrorCode = 0;
            }
            catch (Exception ex)
            {
                resultValue.ErrorCode = -1;
                resultValue.ErrorMsg = ex.Message;
            }

            return resultValue;
        }

        /// <summary>
        /// 保存充值金额配置
        /// </summary>
        /// <param name="vipChargeConfig"></param>
        /// <param name="lstVipChargeItem"></param>
        /// <returns></returns>
        public ReturnValue SaveVipChargeConfig(VipChargeConfig vipChargeConfig, List<VipChargeItem> lstVipChargeItem)
        {
            ReturnValue resultValue = new ReturnValue();
            resultValue.ErrorCode = -1;
            try
            {
                db.Commit(() =>
                {

                    // Items are deleted before their config, then both are written again. Each
                    // save therefore replaces the config's whole item list rather than merging
                    // into it.
                    db.Delete<VipChargeItem>(t => t.VccID == vipChargeConfig.ID, false);
                    db.Delete<VipChargeConfig>(t => t.ID == vipChargeConfig.ID, false);

                    if (vipChargeConfig.ID < 1)
                    {
                        // For a config ID below 1, the delete by ID is issued a second time before
                        // the insert.
                        db.Delete<VipChargeConfig>(t => t.ID == vipChargeConfig.ID, false);
                    }
                    FillUtil.FillModel(vipChargeConfig, Globals.CurrentUserInfo);
                    db.DataRepository.Save(vipChargeConfig);
                    foreach (VipChargeItem item in lstVipChargeItem)
                    {
                        FillUtil.FillModel(item, Globals.CurrentUserInfo);
                        // VccID is assigned after the config is saved, so each item takes the ID
                        // the saved config now holds.
                        item.VccID = vipChargeConfig.ID;
                        db.DataRepository.Save(item);
                    }


                });

                resultValue.ErrorCode = 0;
            }
            catch (Exception ex)
            {
                resultValue.ErrorCode = -1;
                resultValue.ErrorMsg = ex.Message;
            }

            return resultValue;
        }

        /// <summary>
        /// 新增一张卡
        /// </summary>
        /// <param name="vipCard"></param>
        /// <param name="vipCardLog"></param>
        /// <returns></returns>
        public ReturnValue SaveNewCard(VipCard vipCard, VipCardLog vipCardLog)
        {
            ReturnValue returnValue = new ReturnValue();
            returnValue.ErrorCode = -1;

            try
            {
                db.Commit(() =>
                {
                    // This method stamps records with the local clock (DateTime.Now), unlike the
                    // other save methods, which use db.GetServerTime.
                    DateTime time = System.DateTime.Now;
                    vipCard.ModifyID = Globals.CurrentUserInfo.ID;
                    vipCard.ModifyTime = time;
                    vipCardLog.CreateID = Globals.CurrentUserInfo.ID;
                    vipCardLog.CreateTime = time;
                    // The log's modify and cancel fields are cleared and CancelReason is set to an
                    // empty string, so only the creation user and time carry values.
                    vipCardLog.ModifyID = null;
                    vipCardLog.ModifyTime = null;
                    vipCardLog.CancelReason = "";
                    vipCardLog.CancelTime = null;
                    vipCardLog.CancelID = null;
                    db.DataRepository.Save(vipCard);
                    db.DataRepository.Save(vipCardLog);
                });
                returnValue.ErrorCode = 0;
            }
            catch (Exception ex)
            {
                returnValue.ErrorCode = -1;
                returnValue.ErrorMsg = ex.Message;
            }

            return returnValue;
        }

        /// <summary>
        /// 保存充值记录和绑定信息
        /// </summary>
        /// <param name="vipCard"></param>
        /// <param name="reckoningChargeList"></param>
        /// <param name="delBindingList"></param>
        /// <param name="saveBindingList"></param>
        /// <param name="userID"></param>
        /// <param name="userName"></param>
        /// <param name="hostName"></param>
        /// <param name="ip"></param>
        /// <returns></returns>
        public ReturnValue SaveVipVipReckoningChargeAndBinding(VipCard vipCard, List<VipReckoningCharge> reckoningChargeList, List<KeyValuePair<int, string>> delBindingList, List<VipBinding> saveBindingList, int userID, string userName, string hostName, string ip)
        {
            ReturnValue resultValue = new ReturnValue();

            DateTime time = db.GetServerTime();
            try
            {
                db.Commit(() =>
                {
                    //第一次充值
                    if ((vipCard.Balance + vipCard.StartAmount + vipCard.Banlance1 + vipCard.Banlance2) == 0)
                    {
                        // Here the first-recharge test reads the balances of the card passed in,
                        // not a reloaded copy; a total of zero adds the "set as VIP" log.
                        BsLog _BsLog = LogServices.CreateParameterChangeLog(userID, userName, hostName, ip, "OpRegistration", "卡号：" + vipCard.CardNumber + ",姓名：" + vipCard.Name + "设置为VIP", "VipCard");
                        db.DataRepository.Add(_BsLog);
                    }

                    //vip充值类型 1：充值 2：冲正 3：退款
                    switch (reckoningChargeList[0].TypeID)
                    {
                        // Only the first recharge line's TypeID and amounts change the balances.
                        // Type 1 adds HandleAmount1+HandleAmount2 to Banlance2 and takes the same
                        // sum off RechargeAmount: for example, 100 and 300 with amounts 50 and 20
                        // become 170 and 230. Types 2 and 3 do the reverse, and any other type
                        // leaves both fields unchanged. An empty list makes the index throw, which
                        // the catch reports as -1.
                        case 1:
                            {
                                vipCard.Banlance2 = vipCard.Banlance2 + reckoningChargeList[0].HandleAmount1 + reckoningChargeList[0].HandleAmount2;
                                vipCard.RechargeAmount = vipCard.RechargeAmount - reckoningChargeList[0].HandleAmount1 - reckoningChargeList[0].HandleAmount2;
                                break;
                            }
                        case 2:
                            {
                                vipCard.Banlance2 = vipCard.Banlance2 - reckoningChargeList[0].HandleAmount1 - reckoningChargeList[0].HandleAmount2;
                                vipCard.RechargeAmount = vipCard.RechargeAmount + reckoningChargeList[0].HandleAmount1 + reckoningChargeList[0].HandleAmount2;
                                break;
                            }
                        case 3:
                            {
                                vipCard.Banlance2 = vipCard.Banlance2 - reckoningChargeList[0].HandleAmount1 - reckoningChargeList[0].HandleAmount2;
                                vipCard.RechargeAmount = vipCard.RechargeAmount + reckoningChargeList[0].HandleAmount1 + reckoningChargeList[0].HandleAmount2;
                                break;
                            }
                    }
                    // Same model lookup as SaveVipInfo. The reassigned card is saved first so that
                    // the lines and bindings below read its ID.
                    VipModeItemCtr vipModeItemCtr = VipModelsManager.Instance.GetVipModelByVipLevelId(vipCard.VipLevelID);
                    vipCard = vipModeItemCtr.CollectSaveData(vipCard);
                    db.DataRepository.SaveOrUpdate(vipCard);
                    foreach (VipReckoningCharge item in reckoningChargeList)
                    {
                        // Every recharge line is stamped with the caller's userID and the server
                        // time, then tied to the card and its level.
                        FillUtil.FillModel(item, userID, time);
                        item.VipID = vipCard.ID;
                        item.VipLevelID = vipCard.VipLevelID;
                        db.DataRepository.Save(item);
                    }
                    // Binding removals and saves happen only for the default VIP model, in the
                    // same order and with the same key meanings as in SaveVipInfo.
                    if (vipModeItemCtr is DefaultVipModel)
                    {
                        foreach (KeyValuePair<int, string> pair in delBindingList)
                        {
                            switch (pair.Key)
                            {
                                case 1:
                                    db.DataRepository.ExecuteSql(pair.Value);
                                    break;
                                case 2:
                                    db.DataRepository.ExecuteStoreProcedure(pair.Value);
                                    break;
                                case 3:
                                    db.DataRepository.ExecuteStoreProcedure(pair.Value);
                                    break;
                            }
                        }

                        foreach (VipBinding vb in saveBindingList)
                        {
                            vb.VipID = vipCard.ID;
                            FillUtil.FillModel(vb, userID, time);
                            db.DataRepository.Save(vb);
                        }
                    }
                });

                resultValue.ErrorCode = 0;
                // Unlike the other methods, this one also returns a user-facing message on
                // success, and on failure it puts an exception prefix before ex.Message.
                resultValue.ErrorMsg = "保存成功！";
            }
            catch (Exception ex)
            {
                resultValue.ErrorCode = -1;
                resultValue.ErrorMsg = "保存异常！" + Environment.NewLine + ex.Message;
            }

            return resultValue;
        }

    }
}
