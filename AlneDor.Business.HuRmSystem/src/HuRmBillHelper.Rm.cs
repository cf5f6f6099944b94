using System;
using System.Collections.Generic;
using AlneDor.Framework.Common;
using AlneDor.Framework.Services;
using AlneDor.Model;
using AlneDor.Model.EnumDefine;

namespace AlneDor.Business.HuRmSystem
{
    public partial class HuRmBillHelper
    {
        /// <summary>
        /// 药房单据审核：单据签收，明细逐行改动药房（单据的 RoomId）库存并记药房库存日志。
        /// 出药房时扣减明细 InBatchId 所指的药房库存批次；入药房时按明细 InBatchId 所指的库房批次新建药房库存批次。
        /// 出药房的批次不存在或数量超过批次库存时不作改动，返回 -1000；成功返回 1
        /// </summary>
        public int RmAuthorizeBill<Tmain, Tdetail>(Tmain mainInfo, List<Tdetail> detailList, HuRmBillTypeCodeEnum billTypeCode, EnumRmActType rmActType, bool isOutRm, string Memo)
            where Tmain : BaseModel, new()
            where Tdetail : BaseModel, new()
        {
            if (mainInfo == null)
                return 1;
            if (isOutRm)
            {
                foreach (Tdetail item in detailList)
                {
                    Rmstores store = _db.Get<Rmstores>("ID=@0", Convert.ToInt32(item.GetPropertyValue("InBatchId")));
                    if (store == null || Convert.ToDouble(item.GetPropertyValue("DrugNum")) > store.StockNum)
                        return -1000;
                }
            }
            int roomId = Convert.ToInt32(mainInfo.GetPropertyValue("RoomId"));
            string billNo = Convert.ToString(mainInfo.GetPropertyValue("BillNo"));
            try
            {
                _db.Commit(() =>
                {
                    if (mainInfo.HasProperty("IsSign"))
                    {
                        mainInfo.SetPropertyValue("IsSign", true);
                        mainInfo.SetPropertyValue("SignOperId", _userProfiles.UserID);
                        mainInfo.SetPropertyValue("SignTime", _db.GetServerTime());
                        _db.Update(mainInfo);
                    }
                    foreach (Tdetail item in detailList)
                    {
                        int inBatchId = Convert.ToInt32(item.GetPropertyValue("InBatchId"));
                        double drugNum = Convert.ToDouble(item.GetPropertyValue("DrugNum"));
                        Rmstores store;
                        if (isOutRm)
                        {
                            store = _db.Get<Rmstores>("ID=@0", inBatchId);
                            drugNum = -drugNum;
                        }
                        else
                        {
                            HuStores batch = _db.Get<HuStores>("ID=@0", inBatchId);
                            store = new Rmstores
                            {
                                RoomId = roomId,
                                ItemId = Convert.ToInt32(item.GetPropertyValue("ItemId")),
                                InBatchId = inBatchId,
                                UnitId = Convert.ToInt32(item.GetPropertyValue("UnitId")),
                                StockPrice = Convert.ToDouble(item.GetPropertyValue("StockPrice")),
                                RetailPrice = Convert.ToDouble(item.GetPropertyValue("RetailPrice")),
                                CompId = batch == null ? 0 : batch.CompId,
                                ProduceDate = batch == null ? DateTime.MinValue : batch.ProduceDate,
                                LimitDate = batch == null ? DateTime.MinValue : batch.LimitDate
                            };
                        }
                        RmStoreLog log = new RmStoreLog
                        {
                            RoomId = store.RoomId,
                            ItemId = store.ItemId,
                            LsActType = (int)rmActType,
                            HappenTime = _db.GetServerTime(),
                            HappenNum = drugNum,
                            BeforeStockNum = store.StockNum,
                            AfterStockNum = store.StockNum + drugNum,
                            StockPrice = store.StockPrice,
                            RetailPrice = store.RetailPrice,
                            UnitId = store.UnitId,
                            BillNo = billNo,
                            Memo = Memo
                        };
                        store.StockNum = log.AfterStockNum;
                        store.IsModify = true;
                        _db.SaveChild<Rmstores, RmStoreLog>(store, new List<RmStoreLog> { log }, "InBatchId", false);
                    }
                });
                return 1;
            }
            catch (Exception e)
            {
                throw new InformationException(e.ToString());
            }
        }
    }
}
