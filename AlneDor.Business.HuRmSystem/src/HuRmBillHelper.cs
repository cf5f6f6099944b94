/*
 * Runs the life of stock bills for store houses and rooms. SaveBill, ModifyBill and RemoveBill all
 * go through OperatoBill, which writes a bill header and its lines inside one _db.Commit call,
 * numbering new bills with BuildNewBillNo and stamping batch numbers on inbound lines.
 * HuAuthorizeBill signs a bill and moves stock: it takes quantity out of existing HuStores
 * batches, or creates and tops up batches, and writes one HuStoreLog row per line with batch and
 * house totals. HuCancelAuthorizeBill unsigns a bill and reverses stock-in and outbound bills by
 * deleting or restoring those rows. The ID navigation methods and GetBillName's per-type table of
 * descriptions, table names and house or room field tie each bill type to its storage, and most
 * database work goes through one static DBServiceBase shared by every instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AlneDor.Model;
using System.Reflection;
using AlneDor.Model.EnumDefine;
using AlneDor.Utilities;
using AlneDor.Model.Parameter;
using AlneDor.IBusiness.HuRmSystem;
using AlneDor.Services.Common;
using AlneDor.Framework.Services;
using AlneDor.Framework.Common;
using AlneDor.Services.HuRmSystem;
using Common = AlneDor.Utilities.Common;

namespace AlneDor.Business.HuRmSystem
{
    public partial class HuRmBillHelper: IHuRmBillHelper
    {
        /// <summary>
        /// Replaces the profile service whose UserID HuAuthorizeBill stamps as the signer. Call it
        /// before authorizing; otherwise the instance created by the field initializer supplies the
        /// user ID.
        /// </summary>
        public void SetUserProfiles(UserProfilesService userProfiles)
        {
            _userProfiles = userProfiles;
        }
        /// <summary>
        /// Read only for UserID, which becomes SignOperId or YFOperId when a bill is approved.
        /// </summary>
        private UserProfilesService _userProfiles = new UserProfilesService();
        /// <summary>
        /// Static, so every HuRmBillHelper instance and the static helpers GetUnitId and
        /// GetLsInOutType share this one service. Every Commit block in the class runs its writes
        /// through it.
        /// </summary>
        private static DBServiceBase _db = new DBServiceBase();

        /// <summary>
        /// Starts false. While it is false, HuAuthorizeBill does not re-save the detail lines
        /// before updating stock, so the lines keep whatever was stored when the bill was saved.
        /// </summary>
        private bool IsSaveStockNumToDtl = false; //是否根据业务单据明细存储库存数量

        public HuRmBillHelper()
        {
        }

        #region 医院医材库存单据处理操作
        /// <summary>
        /// Adds a new bill and its lines and returns 1, or -200 when the header or the line list is
        /// null. houseRoomId only matters when BuildNewBillNo has to start a fresh number, because
        /// that is where the house's code is read.
        /// </summary>
        public int SaveBill<Tmain, Tdetail>(Tmain mainInfo, List<Tdetail> detailList, HuRmBillTypeCodeEnum billTypeCode, int houseRoomId)
            where Tmain : BaseModel, new()
            where Tdetail : BaseModel, new()
        {
            return OperatoBill<Tmain, Tdetail>(mainInfo, detailList, billTypeCode, EnumBillOperatorType.OperatoAdd, houseRoomId);
        }

        /// <summary>
        /// The 1 passed as houseRoomId is not read on the modify path, since a modified bill keeps
        /// its number.
        /// </summary>
        public int ModifyBill<Tmain, Tdetail>(Tmain mainInfo, List<Tdetail> detailList, HuRmBillTypeCodeEnum billTypeCode)
            where Tmain : BaseModel, new()
            where Tdetail : BaseModel, new()
        {
            return OperatoBill<Tmain, Tdetail>(mainInfo, detailList, billTypeCode, EnumBillOperatorType.OperatoModify, 1);
        }

        /// <summary>
        /// Removes lines and header only. Stock rows and logs written by HuAuthorizeBill stay as
        /// they are; those are reversed by HuCancelAuthorizeBill.
        /// </summary>
        public int RemoveBill<Tmain, Tdetail>(Tmain mainInfo, List<Tdetail> detailList, HuRmBillTypeCodeEnum billTypeCode)
            where Tmain : BaseModel, new()
            where Tdetail : BaseModel, new()
        {
            return OperatoBill<Tmain, Tdetail>(mainInfo, detailList, billTypeCode, EnumBillOperatorType.OperatoDelete, 1);
        }

        /// <summary>
        /// Dispatches on billOperatorType inside one _db.Commit call. Add numbers the bill, inserts
        /// the header and then its lines. Modify updates the header and replaces every line. Delete
        /// removes the lines and then the header. Any exception is rethrown as ErrorException, and
        /// an operator type with no case writes nothing but still returns 1.
        /// </summary>
        private int OperatoBill<Tmain, Tdetail>(Tmain mainInfo, List<Tdetail> detailList, HuRmBillTypeCodeEnum billTypeCode, EnumBillOperatorType billOperatorType, int houseRoomId)
            where Tmain : BaseModel, new()
            where Tdetail : BaseModel, new()
        {
            // Checked before the Commit opens, so -200 means nothing was written. Callers must
            // treat a negative result as a refusal, not as a thrown error.
            if (mainInfo == null || detailList == null)
                return -200;

            try
            {
                // The delegate's exceptions are caught below, which is how a failure in the header
                // or in any line write reaches the caller as one ErrorException.
                _db.Commit(
                    () =>
                    {
                        switch (billOperatorType)
                        {
                            case EnumBillOperatorType.OperatoAdd:
                                // The number is built from the highest existing number of this
                                // bill type before the header is inserted, so the header goes in
                                // already carrying it and the line batch numbers below can reuse
                                // it.
                                string newBillNo = BuildNewBillNo<Tmain>(billTypeCode, houseRoomId);
                                mainInfo.SetPropertyValue("BillNo", newBillNo);


                                // The lines take mainInfo.ID as their BillId just after this, so
                                // the header has to be added first for the lines to point at the
                                // stored header.
                                _db.Add<Tmain>(mainInfo);
                                if (detailList != null)
                                {
                                    detailList.Fill("BillId", mainInfo.ID);
                                    // Only HuStock, HuQt and RmOtherIn lines get an inbound batch
                                    // number: the bill number followed by the line's position
                                    // padded to two digits. For example, the third line of bill N
                                    // gets N followed by 03, and HuAuthorizeBill later carries
                                    // that value into the HuStores batch.
                                    if (billTypeCode == HuRmBillTypeCodeEnum.HuStock
                                        || billTypeCode == HuRmBillTypeCodeEnum.HuQt
                                        || billTypeCode == HuRmBillTypeCodeEnum.RmOtherIn)
                                    {
                                        // The items are the caller's own objects added to a new
                                        // list in the same order, so the batch numbers set here
                                        // are also visible on the caller's list.
                                        List<Tdetail> dtldetail = new List<Tdetail>();
                                        int pici = 0;
                                        foreach (var item in detailList)
                                        {
                                            pici = pici + 1;
                                            string inBatchNo = newBillNo + Common.NumberFormatToString(pici, 2);
                                            item.SetPropertyValue("InBatchNo", inBatchNo);
                                            dtldetail.Add(item);
                                        }
                                        detailList = dtldetail;
                                    }
                                    _db.Save(detailList, false);
                                }
                                break;
                            // The header is updated, then every stored line with this BillId is
                            // deleted and the supplied list is inserted again. Line IDs therefore
                            // change on every modify, and a line left out of detailList is gone
                            // for good.
                            case EnumBillOperatorType.OperatoModify:
                                _db.Update(mainInfo);
                                if (detailList != null)
                                {
                                    int iMainID = (int)mainInfo.GetPropertyValue("ID");
                                    // The filter is passed as lambda text together with a
                                    // namespace list. For a bill with ID 57 it reads t => t.BillId
                                    // == 57.
                                    string strWhere = "t => t.BillId == " + iMainID;
                                    _db.Delete<Tdetail>(strWhere, new string[] { "ALNEDOR.Model" });
                                    detailList.Fill("BillId", iMainID);
                                    // ID is reset to 0 because the old rows were just deleted, so
                                    // the lines go back in as fresh rows rather than carrying
                                    // their previous keys.
                                    detailList.Fill("ID", 0);
                                    if (billTypeCode == HuRmBillTypeCodeEnum.HuStock
                                        || billTypeCode == HuRmBillTypeCodeEnum.HuQt
                                        || billTypeCode == HuRmBillTypeCodeEnum.RmOtherIn)
                                    {
                                        int pici = 0;
                                        foreach (var item in detailList)
                                        {
                                            pici = pici + 1;
                                            string inBatchNo = mainInfo.GetPropertyValue("BillNo") + Common.NumberFormatToString(pici, 2);
                                            item.SetPropertyValue("InBatchNo", inBatchNo);
                                        }
                                    }
                                    


                                    _db.Save(detailList, false);
                                }
                                break;
                            // Lines are removed before the header, so no line is left pointing at
                            // a header that has already gone.
                            case EnumBillOperatorType.OperatoDelete:
                                _db.Delete(detailList, false);

                                _db.DataRepository.Delete(mainInfo);
                                break;
                            default:
                                break;
                        }
                    });
                return 1;
            }
            catch (System.Exception e)
            {
                // When an inner exception exists, the message combines the inner message and then
                // the outer one under the 处理库存失败 prefix. Otherwise only the outer message is kept.
                throw new ErrorException(e.InnerException == null ? e.Message : string.Format("处理库存失败。错误描述：{0}\r\n{1}", e.InnerException.Message, e.Message));
            }
        }

        /// <summary>
        /// 单据灰亮状态控制
        /// </summary>
        /// <typeparam name="Tmain"></typeparam>
        /// <typeparam name="Tdetail"></typeparam>
        /// <param name="mainInfo"></param>
        /// <param name="detailList"></param>
        /// <param name="billTypeCode"></param>
        /// <param name="isSign">签名状态</param>
        /// <returns></returns>
        public int HuAuthorizeBill<Tmain, Tdetail>(Tmain mainInfo, List<Tdetail> detailList, HuRmBillTypeCodeEnum billTypeCode, HuActTypeEnum huActType, bool isOutHu
            , string Memo, bool IsWzHouse)
            where Tmain : BaseModel, new()
            where Tdetail : BaseModel, new()
        {
            // A null header returns 1, the same value as success, with nothing read or written.
            // Callers cannot tell a skipped call from a completed one by the result alone.
            if (mainInfo == null)
                return 1;

            // For an outbound approval, every line is checked against its batch's current stock
            // before anything is written, and for a ward return every line's batch must exist.
            // -1000 means that a batch is missing or that an outbound line asks for more than the
            // batch holds.
            if (isOutHu || billTypeCode == HuRmBillTypeCodeEnum.RmApplyBackDrug)
            {
                foreach (Tdetail item in detailList)
                {
                    // These reads happen before the Commit opens. The stock write loops below read
                    // each batch again, so the quantities logged are the ones current at write
                    // time.
                    HuStores huStore = _db.Get<HuStores>("ID=@0", Convert.ToInt32(item.GetPropertyValue("InBatchId")));
                    double drugNum = Convert.ToDouble(item.GetPropertyValue("DrugNum"));
                    // For example, an outbound line of 6 against a batch holding 5 returns -1000
                    // and nothing is written, while a line of 5 passes and leaves the batch at 0.
                    // A ward-return line is refused only when its batch does not exist.
                    if (huStore == null || (isOutHu && drugNum > huStore.StockNum))
                    {
                        return -1000;
                    }
                }
            }

            // Provides GetHuStockNum, the total stock of one item in one house, which fills
            // BeforeTotalStockNum on every log row written below.
            HuRmCommonServices huStockServer = new HuRmCommonServices();

            try
            {
                _db.Commit(
                    () =>
                    {
                        // A transfer receipt (HuWZContraryHouse) records the receiving side's
                        // signature in YFSign, YFOperId and YFOperTime and leaves IsSign as the
                        // sender set it. Every other bill type sets IsSign, SignOperId and
                        // SignTime. The times come from the database server clock.
                        if (billTypeCode != HuRmBillTypeCodeEnum.HuWZContraryHouse)
                        {
                            mainInfo.SetPropertyValue("IsSign", true);
                            mainInfo.SetPropertyValue("SignOperId", _userProfiles.UserID);
                            mainInfo.SetPropertyValue("SignTime", _db.GetServerTime());
                        }
                        else
                        {
                            mainInfo.SetPropertyValue("YFSign", true);
                            mainInfo.SetPropertyValue("YFOperId", _userProfiles.UserID);
                            mainInfo.SetPropertyValue("YFOperTime", _db.GetServerTime());
                        }
                        // The header is written before any stock row, inside the same Commit call
                        // as the stock changes below.
                        _db.Update(mainInfo);

                        // Only an exact empty string is replaced with GetMemo's default text; a
                        // null Memo is kept as null on the log rows.
                        if (Memo == string.Empty)
                        {
                            Memo = GetMemo(mainInfo, billTypeCode);
                        }

                        // With a null line list, the bill is only signed and no stock or log row
                        // is touched.
                        if (detailList != null)
                        {
                            #region 更新库存

                            // Every stock row written below is placed in this house, except that a
                            // transfer receipt may switch it to the receiving house further down.
                            int iHouseId = Convert.ToInt32(mainInfo.GetPropertyValue("HouseId"));


                            // When the flag is set, the lines are saved before the stock changes.
                            if (IsSaveStockNumToDtl)
                            {
                                _db.Save(detailList, false);
                            }

                            //库房移库
                            if (isOutHu)
                            {
                                // Outbound lines: each batch is read again and reduced by the line
                                // quantity. For example, StockNum 10 and DrugNum 3 give a log with
                                // BeforeStockNum 10, AfterStockNum 7 and HappenNum -3, and the
                                // batch is saved with 7 and flagged IsBalance false and IsModify
                                // true.
                                foreach (Tdetail item in detailList)
                                {
                                    List<HuStoreLog> lstStoreLog = new List<HuStoreLog>();
                                    HuStoreLog modelStoreLog = new HuStoreLog();
                                    HuStores huStore = new HuStores();
                                    huStore = _db.Get<HuStores>("ID=@0", Convert.ToInt32(item.GetPropertyValue("InBatchId")));
                                    double BeforeHuStockNum = huStore.StockNum;
                                    double drugNum = Convert.ToDouble(item.GetPropertyValue("DrugNum"));
                                    modelStoreLog.HappenTime = _db.GetServerTime();
                                    modelStoreLog.ItemId = huStore.ItemId;
                                    modelStoreLog.BarCode = huStore.BarCode;
                                    modelStoreLog.HouseId = huStore.HouseId;
                                    modelStoreLog.BeforeStockNum = BeforeHuStockNum;
                                    modelStoreLog.AfterStockNum = BeforeHuStockNum - drugNum;
                                    modelStoreLog.HappenNum = -drugNum;
                                    modelStoreLog.RetailPrice = huStore.RetailPrice;
                                    modelStoreLog.StockPrice = huStore.StockPrice;
                                    modelStoreLog.UnitId = huStore.UnitId;
                                    modelStoreLog.Memo = Memo;
                                    modelStoreLog.BillNo = mainInfo.GetPropertyValue("BillNo").ToString();
                                    // HuCancelAuthorizeBill finds these rows by BillNo, InBatchId
                                    // and action type. For an HuOut bill it restores stock only
                                    // from rows logged as HuActTypeWzToRm or 出库单, so the huActType
                                    // passed here decides what cancelling can undo.
                                    modelStoreLog.LsActType = (int)huActType;
                                    huStore.StockNum = huStore.StockNum - drugNum;
                                    huStore.IsBalance = false;
                                    huStore.IsModify = true;

                                    //计算总库存
                                    int itemId = Convert.ToInt32(item.GetPropertyValue("ItemId"));

                                    // The total before is read after the bill's earlier lines were
                                    // written, so each log row adds its own line's quantity, made
                                    // negative when stock goes out.
                                    double beforeTotalNum = huStockServer.GetHuStockNum(itemId, iHouseId);
                                    // Inside the outbound branch isOutHu is true, so the total
                                    // always falls by the line quantity. For example, a house
                                    // total of 50 and a line of 3 log BeforeTotalStockNum 50 and
                                    // AfterTotalStockNum 47.
                                    double drugNumTotal = drugNum;
                                    if (isOutHu)
                                        drugNumTotal = -drugNumTotal;


                                    modelStoreLog.BeforeTotalStockNum = beforeTotalNum;
                                    modelStoreLog.AfterTotalStockNum = beforeTotalNum + drugNumTotal;
                                    lstStoreLog.Add(modelStoreLog);
                                    // Saves the reduced batch together with its one log row.
                                    // InBatchId is the log field that links to the batch, which
                                    // HuCancelAuthorizeBill later uses to reload the batch.
                                    int result = _db.SaveChild<HuStores, HuStoreLog>(huStore, lstStoreLog, "InBatchId", false);
                                }
                            }
                            else//入库
                            {
                                // For a transfer receipt the stock goes to the header's DepotId
                                // house, but only if that house is active and located at the
                                // header's RoomId. If no such house is found, the header's HouseId
                                // is kept.
                                if (billTypeCode == HuRmBillTypeCodeEnum.HuWZContraryHouse)
                                {
                                    int iRoomId = Convert.ToInt32(mainInfo.GetPropertyValue("RoomId"));
                                    List<BsHouse> bsHouses = _db.GetList<BsHouse>("LocationID=@0 and IsActive", iRoomId);
                                    BsHouse bshouseModel = bsHouses.Find(m => m.ID == Convert.ToInt32(mainInfo.GetPropertyValue("DepotId")));
                                    if (bshouseModel != null)
                                    {
                                        iHouseId = bshouseModel.ID;
                                    }
                                }
                                foreach (Tdetail item in detailList)
                                {
                                    List<HuStoreLog> lstStoreLog = new List<HuStoreLog>();
                                    List<HuStores> lstHuStores = new List<HuStores>();
                                    HuStoreLog modelStoreLog = new HuStoreLog();
                                    HuStores huStore = new HuStores();
                                    #region 物资特殊处理
                                    // In a materials house an inbound line tops up an existing
                                    // batch. The first batch with the line's InBatchNo is taken,
                                    // then replaced by the batch with the line's InBatchId
                                    // whenever the line type has that property. Outside a
                                    // materials house a new HuStores object is filled, so each
                                    // line creates a batch.
                                    if (IsWzHouse)
                                    {
                                        List<HuStores> lsthuStore = new List<HuStores>();
                                        if (item.HasProperty("InBatchNo"))
                                        {
                                            lsthuStore = _db.GetList<HuStores>("INBATCHNO=@0", Convert.ToString(item.GetPropertyValue("InBatchNo")));
                                            if (lsthuStore != null && lsthuStore.Count > 0)
                                                huStore = lsthuStore[0];
                                        }
                                        if (item.HasProperty("InBatchId"))
                                            huStore = _db.Get<HuStores>("ID=@0", Convert.ToInt32(item.GetPropertyValue("InBatchId")));
                                    }
                                    #endregion

                                    // The quantity is in the line's unit. Only ward returns
                                    // convert it to the batch's unit before it is added and
                                    // logged.
                                    double drugNum = Convert.ToDouble(item.GetPropertyValue("DrugNum"));
                                    // Stays 0 except for ward returns. For every other inbound
                                    // line the log's BeforeStockNum is 0 and its AfterStockNum
                                    // equals the line quantity.
                                    double BeforeHuStockNum = 0;
                                    //入库
                                    if (billTypeCode == HuRmBillTypeCodeEnum.RmApplyBackDrug)
                                    {
                                        // A ward return puts quantity back into the batch named by
                                        // InBatchId. For example, 2 units on the line with a unit
                                        // ratio of 10 add 20, so a batch at 30 goes to 50, and the
                                        // log records 30, 50 and HappenNum 20.
                                        huStore = _db.Get<HuStores>("ID=@0", Convert.ToInt32(item.GetPropertyValue("InBatchId")));
                                        // A missing batch was refused (-1000) before the
                                        // transaction, so the batch is found here.
                                        if (huStore != null)
                                        {
                                            BeforeHuStockNum = huStore.StockNum;
                                            // The ratio converts from the line's UnitId to the
                                            // batch's UnitId for the batch's item. drugNum is
                                            // reassigned, so the log's HappenNum and the house
                                            // total use the converted figure.
                                            double UnitRatio = Utils.GetUnitRatio(huStore.ItemId, Convert.ToInt32(item.GetPropertyValue("UnitId")), huStore.UnitId);
                                            drugNum = drugNum * UnitRatio;
                                            huStore.StockNum = drugNum + huStore.StockNum;
                                        }
                                    }
                                    else
                                    {
                                        // Stock-in registration: each line fills a fresh batch
                                        // with the line's bar code and bid flag and the header's
                                        // supplier CompId, and the bar code is also copied onto
                                        // the log row.
                                        if (billTypeCode == HuRmBillTypeCodeEnum.HuStock)//入库登记不取批次id，每批新生产一条库存记录。
                                        {
                                            huStore.BarCode = item.GetPropertyValue("BarCode").ToString();
                                            //2016/10/16 入库登记入库物资增加校验
                                            modelStoreLog.BarCode = huStore.BarCode;
                                            huStore.CompId = Convert.ToInt32(mainInfo.GetPropertyValue("CompId"));
                                            huStore.IsBid = Convert.ToBoolean(item.GetPropertyValue("IsBid"));
                                        }
                                        else if (billTypeCode != HuRmBillTypeCodeEnum.HuWZContraryHouse)
                                        {
                                            // For the other inbound types except transfer
                                            // receipts, the supplier comes from each line rather
                                            // than from the header.
                                            huStore.CompId = Convert.ToInt32(item.GetPropertyValue("CompId"));
                                            huStore.StoreDate = Convert.ToDateTime(item.GetPropertyValue("StoreDate"));
                                        }
                                        // Manufacturer and origin are copied only when both the
                                        // line type and HuStores expose the property, so detail
                                        // types without them pass through without error.
                                        if (item.HasProperty("ManuId") && huStore.HasProperty("MANUID"))
                                        {
                                            huStore.MANUID = Convert.ToInt32(item.GetPropertyValue("ManuId"));
                                        }

                                        if (item.HasProperty("ProAreaId") && huStore.HasProperty("ProAreaId"))
                                        {
                                            huStore.PROAREAID = Convert.ToInt32(item.GetPropertyValue("ProAreaId"));
                                        }
                                        // A transfer receipt always inserts a new batch: ID 0
                                        // drops any key found by the materials lookup, and the
                                        // received quantity becomes both InstoreNum and StockNum.
                                        if (billTypeCode == HuRmBillTypeCodeEnum.HuWZContraryHouse)
                                        {
                                            huStore.ID = 0;
                                            huStore.InstoreNum = drugNum;
                                            huStore.StockNum = drugNum;
                                            // The batch number is DB followed by twelve characters
                                            // taken from offset 7 of a generated long ID, so that
                                            // ID's text must be at least 19 characters long.
                                            huStore.InBatchNo = "DB"+Common.GuidToLongID().ToString().Substring(7, 12);
                                        }
                                        else
                                        {
                                            //2016/10/16同种物品进入同一库房批次号一致，数量增加;物资批次增加
                                            huStore.InBatchNo = Convert.ToString(item.GetPropertyValue("InBatchNo"));
                                            // On a fresh HuStores these start from the object's
                                            // initial values; on a batch found by the materials
                                            // lookup they add to what is there. For example,
                                            // InstoreNum 20 and StockNum 12 plus a receipt of 5
                                            // become 25 and 17.
                                            huStore.InstoreNum += drugNum;
                                            huStore.StockNum += drugNum;

                                            huStore.ProduceDate = Convert.ToDateTime(item.GetPropertyValue("ProduceDate"));
                                            huStore.LimitDate = Convert.ToDateTime(item.GetPropertyValue("LimitDate"));                                            
                                            //2016/10/16 入库登记入库物资增加校验
                                            huStore.PNo = Convert.ToString(item.GetPropertyValue("PNo"));
                                        }
                                        // House, item, unit and both prices are always taken from
                                        // the line, overwriting what a found batch held, and
                                        // StoreDate is set to the server time.
                                        huStore.HouseId = iHouseId;
                                        huStore.ItemId = Convert.ToInt32(item.GetPropertyValue("ItemId"));
                                        huStore.UnitId = Convert.ToInt32(item.GetPropertyValue("UnitId"));
                                        huStore.StockPrice = Convert.ToDouble(item.GetPropertyValue("StockPrice"));
                                        huStore.RetailPrice = Convert.ToDouble(item.GetPropertyValue("RetailPrice"));
                                        huStore.StoreDate = _db.GetServerTime();

                                    }
                                    huStore.IsBalance = false;
                                    huStore.IsModify = true;
                                    // The log row starts as a copy of the batch's fields. Its ID
                                    // is then reset so that it is inserted as its own row and does
                                    // not carry the batch's key.
                                    modelStoreLog = huStore.ConvertTo<HuStoreLog>();
                                    modelStoreLog.ID = 0;
                                    modelStoreLog.BillNo = mainInfo.GetPropertyValue("BillNo").ToString();
                                    modelStoreLog.LsActType = (int)huActType;

                                    // Positive for every inbound line, since only the outbound
                                    // branch logs a negative HappenNum.
                                    modelStoreLog.HappenNum = drugNum;


                                    modelStoreLog.HappenTime = _db.GetServerTime();
                                    modelStoreLog.Memo = Memo;

                                    int itemId = Convert.ToInt32(item.GetPropertyValue("ItemId"));
                                    double beforeTotalNum = 0;
                                    //2016/10/17同种物品进入同一库房批次号一致，数量增加
                                    if (billTypeCode == HuRmBillTypeCodeEnum.HuWZContraryHouse)
                                    {
                                        // A transfer receipt always lands in a new batch, so its
                                        // batch stock goes from 0 to the received quantity.
                                        modelStoreLog.BeforeStockNum = 0;
                                        modelStoreLog.AfterStockNum = drugNum;
                                    }
                                    else
                                    {
                                        // After equals before plus the line quantity. Outside ward
                                        // returns this is 0 plus the quantity, even when a
                                        // materials batch was topped up.
                                        modelStoreLog.BeforeStockNum = BeforeHuStockNum;
                                        modelStoreLog.AfterStockNum = modelStoreLog.BeforeStockNum + drugNum;
                                    }
                                    // Read after the earlier lines of the bill were saved, and
                                    // from the receiving house for transfers. isOutHu is false in
                                    // this branch, so the total rises by the line quantity: 40
                                    // plus a receipt of 5 is logged as 40 and 45.
                                    beforeTotalNum = huStockServer.GetHuStockNum(itemId, iHouseId);
                                    double drugNumTotal = drugNum;
                                    if (isOutHu)
                                        drugNumTotal = -drugNumTotal;
                                    
                                    modelStoreLog.BeforeTotalStockNum = beforeTotalNum;
                                    modelStoreLog.AfterTotalStockNum = beforeTotalNum+ drugNumTotal;

                                    lstStoreLog.Add(modelStoreLog);
                                    // Saves the batch (a new row when its ID is 0) together with
                                    // the one log row, linked through InBatchId as in the outbound
                                    // branch.
                                    int result = _db.SaveChild<HuStores, HuStoreLog>(huStore, lstStoreLog, "InBatchId", false);
                                    #endregion
                                }
                            }
                            #endregion
                        }

                    });
                return 1;
            }
            catch (System.Exception e)
            {
                // Unlike OperatoBill, the whole exception text including the stack is passed on,
                // as an InformationException.
                throw new InformationException(e.ToString());
            }
        }

        /// <summary>
        /// 获取库存日志备注
        /// </summary>
        /// <typeparam name="Tmain"></typeparam>
        /// <param name="mainInfo"></param>
        /// <param name="billTypeCode"></param>
        /// <returns></returns>
        private string GetMemo<Tmain>(Tmain mainInfo, HuRmBillTypeCodeEnum billTypeCode)
            where Tmain : BaseModel, new()
        {
            // Builds the default log memo as the source followed by the bill's description, for
            // example a supplier name and then 自购入库 for HuStock. Ward returns name the room and
            // then the house. Bill types not listed here get an empty memo.
            string memo = "";
            if (billTypeCode == HuRmBillTypeCodeEnum.HuStock || billTypeCode == HuRmBillTypeCodeEnum.HuBack)
            {
                int compId = Convert.ToInt32(mainInfo.GetPropertyValue("CompId"));
                BsCompany company = _db.GetModelByID<BsCompany>(compId);
                // The supplier is read by the header's CompId; its Name fills the {0} before the
                // description.
                memo = string.Format("{0}：" + GetBillName(billTypeCode, BillNameTypeEnum.Description), company.Name);
            }
            else if (billTypeCode == HuRmBillTypeCodeEnum.HuBS || billTypeCode == HuRmBillTypeCodeEnum.HuOtherOut)
            {
                memo = string.Format("{0}：" + GetBillName(billTypeCode, BillNameTypeEnum.Description), mainInfo.GetPropertyValue("Memo"));
            }
            else if (billTypeCode == HuRmBillTypeCodeEnum.HuQt)
            {
                memo = string.Format("{0}：" + GetBillName(billTypeCode, BillNameTypeEnum.Description), mainInfo.GetPropertyValue("Reason"));
            }
            else if (billTypeCode == HuRmBillTypeCodeEnum.RmApplyBackDrug)
            {
                int houseId = Convert.ToInt32(mainInfo.GetPropertyValue("HouseId"));
                int roomId = Convert.ToInt32(mainInfo.GetPropertyValue("RoomId"));
                BsLocation location = _db.GetModelByID<BsLocation>(roomId);
                BsHouse house = _db.GetModelByID<BsHouse>(houseId);
                // Formats as room, then house, then 领用退库, taken from the header's RoomId and
                // HouseId.
                memo = string.Format("“{0}”退回“{1}”：" + GetBillName(billTypeCode, BillNameTypeEnum.Description), location.Name, house.Name);
            }
            else if (billTypeCode == HuRmBillTypeCodeEnum.HuOut)
            {
                int roomId = Convert.ToInt32(mainInfo.GetPropertyValue("RoomId"));
                BsLocation location = _db.GetModelByID<BsLocation>(roomId);
                memo = string.Format("{0}：" + GetBillName(billTypeCode, BillNameTypeEnum.Description), location.Name);
            }
            return memo;
        }

        /// <summary>
        /// 取消单据灰亮状态控制
        /// </summary>
        /// <typeparam name="Tmain"></typeparam>
        /// <typeparam name="Tdetail"></typeparam>
        /// <param name="mainInfo"></param>
        /// <param name="detailList"></param>
        /// <param name="billTypeCode"></param>
        /// <param name="isSign">签名状态</param>
        /// <returns></returns>
        public int HuCancelAuthorizeBill<Tmain, Tdetail>(Tmain mainInfo, List<Tdetail> detailList, HuRmBillTypeCodeEnum billTypeCode, HuActTypeEnum huActType, bool isOutHu
            , string Memo, bool IsWzHouse)
            where Tmain : BaseModel, new()
            where Tdetail : BaseModel, new()
        {

            // A null header returns 1 with nothing written. Only HuStock and HuOut bills have
            // their stock reversed; for any other bill type the header is just unsigned and its
            // batches and logs stay as they are.
            if (mainInfo == null)
                return 1;

            // Batches queued for work: for HuStock these are the batches to delete, for HuOut the
            // sender batches restored and saved. dropStoresList holds the batches the receiving
            // house got, which are deleted, and dtlStoreLog holds the log rows to delete.
            List<HuStores> dtlStoresList = new List<HuStores>();
            List<HuStores> dropStoresList = new List<HuStores>();

            List<HuStoreLog> dtlStoreLog = new List<HuStoreLog>();
            List<HuOutDtl> lstCKDtl = new List<HuOutDtl>();//退出库单返还之前出库数量

            // A stock-in bill can be cancelled only if none of its batches has been used. Each
            // batch sharing a line's InBatchNo must still have StockNum equal to InstoreNum: a
            // batch with InstoreNum 10 and StockNum 8 returns -1 before anything is written.
            if (billTypeCode == HuRmBillTypeCodeEnum.HuStock)
            {
                if (detailList != null && detailList.Count > 0)
                {
                    // The lines must be HuStockDtl for HuStock bills. With any other detail type
                    // the cast yields null and the loop cannot run.
                    List<HuStockDtl> dtlDetail = detailList.DeepClone() as List<HuStockDtl>;
                    foreach (var item in dtlDetail)
                    {
                        if (!string.IsNullOrWhiteSpace(item.InBatchNo))
                        {
                            List<HuStores> lstHuStore = _db.GetList<HuStores>("InBatchNo=@0", item.InBatchNo);
                            foreach (var itemStore in lstHuStore)
                            {
                                if (itemStore.InstoreNum != itemStore.StockNum)
                                {
                                    return -1;
                                }
                            }
                            if (lstHuStore.Count > 0)
                            {
                                dtlStoresList.AddRange(lstHuStore);
                            }
                        }
                    }
                }
            }
            // 对方已调拨入库的出库单：收到的批次已被动用时不能取消（同入库单），否则动用的数量回到本库又留在对方账上
            HuOut transfer = billTypeCode == HuRmBillTypeCodeEnum.HuOut ? _db.GetModelByID<HuOut>(mainInfo.ID) : null;
            // The check reads every log row of the bill in the receiving DepotId house, loads each
            // row's batch, skips batches that no longer exist and refuses with -1000 if any
            // remaining batch has StockNum different from InstoreNum, for example 6 received and 4
            // left.
            if (transfer != null && transfer.YFSign && _db.GetList<HuStoreLog>("BillNo=@0", transfer.BillNo)
                .Where(t => t.HouseId == transfer.DepotId).Select(t => _db.GetModelByID<HuStores>(t.InBatchId)).Any(t => t != null && t.InstoreNum != t.StockNum))
            {
                return -1000;
            }
            try
            {
                _db.Commit(
                    () =>
                    {
                        // SignOperId goes back to 0, while SignTime is set to the current server
                        // time rather than cleared.
                        mainInfo.SetPropertyValue("IsSign", false);
                        mainInfo.SetPropertyValue("SignOperId", 0);
                        mainInfo.SetPropertyValue("SignTime", _db.GetServerTime());
                        _db.Update(mainInfo);

                        // Deletes the batches gathered by the pre-check together with every log
                        // row carrying this bill's number, which removes the stock the bill added
                        // and its history.
                        if (billTypeCode == HuRmBillTypeCodeEnum.HuStock)
                        {
                            // The header must be a HuStock here; the clone is read only for its
                            // BillNo.
                            HuStock OutStock = mainInfo.DeepClone() as HuStock;
                            dtlStoreLog = _db.GetList<HuStoreLog>("BillNo=@0", OutStock.BillNo);
                            if (dtlStoresList.Count > 0 || dtlStoreLog.Count > 0)
                            {
                                _db.Delete<HuStores>(dtlStoresList, false);
                                _db.Delete<HuStoreLog>(dtlStoreLog, false);
                            }
                        }
                        else if (billTypeCode == HuRmBillTypeCodeEnum.HuOut)
                        {
                            // 按库里的出库单（界面上的可能是对方调入前读的）
                            HuOut billCK = transfer ?? mainInfo.DeepClone() as HuOut;
                            // Changed only on the caller's header, which the final Update writes.
                            // billCK is the stored copy or a deep clone, so it keeps the old
                            // DepotId that the receiving-side lookup below still needs.
                            mainInfo.SetPropertyValue("DepotId", 0);

                            // If the receiving house already signed, that receipt is undone too:
                            // YFSign is cleared, the batches the bill logged in the DepotId house
                            // are queued for deletion, and their receipt log rows are queued for
                            // removal.
                            if (billCK.YFSign)
                            {
                                mainInfo.SetPropertyValue("YFSign", false);
                                List<HuStoreLog> lstCK = _db.GetList<HuStoreLog>("BillNo=@0", billCK.BillNo);
                                var lstCK1 = lstCK.Where(t => t.HouseId == billCK.DepotId);
                                foreach (var item in lstCK1)
                                {
                                    HuStores hustore = _db.GetModelByID<HuStores>(item.InBatchId);
                                    if (hustore != null)
                                    {
                                        dropStoresList.Add(hustore);
                                    }
                                    // Only receipt rows logged as HuActTypeRETURNogInto for the
                                    // same bill and batch are removed; other log rows on those
                                    // batches stay.
                                    List<HuStoreLog> lstRETURNogInto = _db.GetList<HuStoreLog>("BillNo=@0 && InBatchId=@1 && LsActType=@2", billCK.BillNo, item.InBatchId, (int)HuActTypeEnum.HuActTypeRETURNogInto);
                                    dtlStoreLog.AddRange(lstRETURNogInto);
                                }
                            }
                            // The lines must be HuOutDtl for HuOut bills. A line with no matching
                            // outbound log row, or whose batch no longer exists, restores nothing.
                            lstCKDtl = detailList.DeepClone() as List<HuOutDtl>;
                            foreach (HuOutDtl item in lstCKDtl)//遍历取返回信息
                            {
                                // The sender's stock is restored by the quantity logged as moved
                                // out, whether the bill was audited as 管理性支出 (物品出库) or as
                                // 出库单 (单据审核). HappenNum is negative, so 0 - HappenNum adds it
                                // back, e.g. -8 returns 8.
                                HuStoreLog huStoreLog = _db.GetList<HuStoreLog>("BillNo=@0 && InBatchId=@1 && (LsActType=@2 || LsActType=@3)", billCK.BillNo, item.InBatchId, (int)HuActTypeEnum.HuActTypeWzToRm, (int)HuActTypeEnum.出库单).FirstOrDefault();
                                // The sender's batch is reloaded from the database, so the restore
                                // adds to its current stock rather than to any copy held by the
                                // caller.
                                HuStores huStores = _db.GetModelByID<HuStores>(item.InBatchId);
                                if (huStores != null && huStoreLog != null)
                                {
                                    huStores.StockNum = huStores.StockNum + (0 - huStoreLog.HappenNum);
                                    huStores.IsBalance = false;
                                    huStores.IsModify = true;
                                    dtlStoresList.Add(huStores);
                                    dtlStoreLog.Add(huStoreLog);
                                }
                            }
                          
                            // Restored sender batches are saved first, then the outbound and
                            // receipt logs are deleted, then the receiving house's batches are
                            // dropped.
                            if (dtlStoresList.Count > 0 || dtlStoreLog.Count > 0 || dropStoresList.Count>0)
                            {
                                _db.Save(dtlStoresList, false);
                                _db.Delete<HuStoreLog>(dtlStoreLog, false);
                                _db.Delete<HuStores>(dropStoresList, false);
                            }
                        }
                        // A second Update is needed because DepotId and YFSign were changed on the
                        // header after the first Update above.
                        _db.Update(mainInfo);

                    });

                return 1;
            }
            catch (System.Exception e)
            {
                // Passes the whole exception text on as InformationException, as HuAuthorizeBill
                // does.
                throw new InformationException(e.ToString());
            }
        }
        /// <summary>
        /// Applies only when IsWzHouse is true, housId equals the WzGysHouseId system setting and
        /// the model has a RoomId property; otherwise it returns at once.
        /// </summary>
        private void WzGysHouseId(EnumBillSpecialType billSpecicalType, string whereCondition, int billID
            , object model, int housId, int roomId, bool IsWzHouse)
        {
            if (!IsWzHouse)
                return;
            //如果为物资厂商库，则屏蔽掉BsCompany无对应RoomId及HouseId库
            int wzgYSHouseId = Convert.ToInt32(Utils.GetSystemSetting("WzGysHouseId"));
            if (!(housId == wzgYSHouseId))
                return;
            bool isExistProperty = false;
            PropertyInfo[] infos = model.GetType().GetProperties();
            for (int i = 0; i < infos.Length; i++)
            {
                if (Convert.ToString(infos[i].Name).Trim() == "RoomId") isExistProperty = true;
            }
            if (!isExistProperty)
                return;
            // Next and previous build a room-or-house filter with an ID bound relative to billID,
            // max and min build the room-or-house filter alone, and any other type builds 1=1.
            switch (billSpecicalType)
            {
                case EnumBillSpecialType.GetNextBill:
                    whereCondition = string.Format("(RoomId={0} or HouseId={1}) AND ID>{2}", roomId, housId, billID);
                    break;
                case EnumBillSpecialType.GetPreviousBill:
                    whereCondition = string.Format("(RoomId={0} or HouseId={1}) AND ID<{2}", roomId, housId, billID);
                    break;
                case EnumBillSpecialType.GetMaxBill:
                    whereCondition = string.Format("RoomId={0} or HouseId={1}", roomId, housId); 
                    break;
                case EnumBillSpecialType.GetMinBill:
                    whereCondition = string.Format("RoomId={0} or HouseId={1}", roomId, housId); ;
                    break;
                default:
                    whereCondition = "1=1";
                    break;
            }
        }


        #region 获取物理地址
        public static RoomInOutEnum GetLsInOutType(int roomId)
        {
            BsLocation model = new BsLocation();
            model = _db.Get<BsLocation>("ID=@0", roomId);
            return RoomInOutEnum.None;
        }
        #endregion
        /// <summary>
        /// 判断是否审核通过
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="BillId"></param>
        /// <returns></returns>
        public bool IsAudit<T>(int BillId)
            where T : BaseModel, new()
        {
            // Returns true only for a bill that exists (ID above 0) and whose IsSign is set; a bill
            // not found (an unsaved one has ID 0) is not audited.
            T mainInfo = _db.GetModelByID<T>(BillId);
            if (mainInfo != null && mainInfo.ID > 0)
            {
                // Convert.ToBoolean turns a null IsSign into false, so a bill with no sign value
                // counts as not audited.
                if (Convert.ToBoolean(mainInfo.GetPropertyValue("IsSign")))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 从数据库获取相关的库存单据属性值
        /// </summary>
        /// <typeparam name="Tmain"></typeparam>
        /// <param name="billTypeCode"></param>
        /// <param name="houseRoomID">库房ID</param>
        /// <param name="billSpecicalType">特殊业务类型</param>
        /// <param name="billID">库存单ID</param>
        /// <param name="fieldName">数据表字段名称</param>
        /// <returns></returns>
        private string GetBillFiledValue<Tmain>(int houseRoomID, int billID, HuRmBillTypeCodeEnum billTypeCode, EnumBillSpecialType billSpecicalType, EnumBillFiledName fieldName)
            where Tmain : BaseModel, new()
        {
            // Calls the bill type's _GetTopN stored procedure for one row, filtered by house or
            // room and by ID relative to billID, and returns its ID or BillNo as text. When no row
            // comes back, ID requests return billID and BillNo requests return an empty string.
            string strrtnValue = "";
            string strWhere = "";
            int iMaxOrMin = 1;
            //获取当前单据模块库房库房ID属性名称
            string upperHouseRoomName = GetBillHouseRoomIDFieldName(billTypeCode);
            //获取当前单据模块名称
            string upperMainModelName = GetBillBLLMainName(billTypeCode);
            //获取当前单据数据实体模块名称（数据库表名称）
            string modelShowName = "AlneDor.Model." + GetBillModelMainName(billTypeCode);
            //执行存储过程
            string spWithThreeParamName = upperMainModelName + "_GetTopN"; //已“_getTopN” 结尾的存储过程只有三个参数（获取“上一个”“下一个”单据定位ID）

            // One row is asked for, ordered by BillNo by default, so next and previous step by
            // bill number rather than by ID.
            int billTopNum = 1;
            string fieldMaxID = "BillNo";

            string terWhereCondition = "";
            // The asc value is 1 for next and min and 0 for previous and max. For example, next
            // after ID 57 in house 3 for HuStock calls HuStock_GetTopN with where HouseId=3 AND
            // ID>57, orderby BillNo and asc 1.
            switch (billSpecicalType)
            {
                case EnumBillSpecialType.GetNextBill:
                    if (houseRoomID == 0)
                    {
                        terWhereCondition = "1=1";
                    }
                    else
                    {
                        terWhereCondition = upperHouseRoomName + "=" + houseRoomID.ToString();
                    }
                    strWhere = terWhereCondition + " AND ID>" + billID.ToString();
                    iMaxOrMin = 1;
                    break;
                case EnumBillSpecialType.GetPreviousBill:
                    if (houseRoomID == 0)
                    {
                        terWhereCondition = "1=1";
                    }
                    else
                    {
                        terWhereCondition = upperHouseRoomName + "=" + houseRoomID.ToString();
                    }
                    strWhere = terWhereCondition + " AND ID<" + billID.ToString();
                    iMaxOrMin = 0;
                    break;
                case EnumBillSpecialType.GetMaxBill:
                    if (houseRoomID == 0)
                    {
                        strWhere = "1=1";
                    }
                    else
                    {
                        strWhere = upperHouseRoomName + "=" + houseRoomID.ToString();
                    }
                    // The newest number is the one with the highest year and counter (its last nine
                    // characters): whole numbers of stores whose codes start differently do not sort by time.
                    fieldMaxID = "RIGHT(BillNo, 9)";
                    iMaxOrMin = 0;
                    break;
                case EnumBillSpecialType.GetMinBill:
                    if (houseRoomID == 0)
                    {
                        strWhere = "1=1";
                    }
                    else
                    {
                        strWhere = upperHouseRoomName + "=" + houseRoomID.ToString();
                    }
                    iMaxOrMin = 1;
                    break;
                default:
                    strWhere = "1=1";
                    iMaxOrMin = 1;
                    break;
            }

            #region 通过反射构造数据实体从数据库取值
            // The model name must resolve in the model assembly. For a bill type that GetBillName
            // does not map, the name ends in 未知类型 and CreateInstance throws.
            object objModel = Activator.CreateInstance("AlneDor.Model", modelShowName).Unwrap();
            Type type = objModel.GetType();
            // Values line up position by position with the parameter names n, where, orderby and
            // asc on the next line.
            string[] arrTopWhere = new string[] { billTopNum.ToString(), strWhere, fieldMaxID, iMaxOrMin.ToString() };
            string[] arrTopWhere1 = new string[] { "n", "where", "orderby", "asc" };


            CommonService commService = new CommonService();
            List<Tmain> lstT = commService.Find<Tmain>(spWithThreeParamName, arrTopWhere1, arrTopWhere);
            #endregion


            // Only ID and BillNo are ever asked for, so Value is set in every call that reaches
            // ToString.
            if (lstT != null && lstT.Count > 0)
            {
                Tmain mainModel = lstT[0];
                object Value = null;
                if (fieldName == EnumBillFiledName.ID)
                {
                    Value = mainModel.GetPropertyValue(EnumBillFiledName.ID.ToString());
                }
                else if (fieldName == EnumBillFiledName.BillNo)
                {
                    Value = mainModel.GetPropertyValue(EnumBillFiledName.BillNo.ToString());
                }
                strrtnValue = Value.ToString();
            }
            else
            {
                //2016/10/17 根据库房获取单据，如果当前库房无单据，则返回参数ID
                if (fieldName == EnumBillFiledName.ID)
                {
                    // An empty house keeps the caller on the ID it passed; GetMinBillID passes 1,
                    // so it gets 1 back.
                    strrtnValue = billID.ToString();
                }
                else if (fieldName == EnumBillFiledName.BillNo)
                {
                    strrtnValue = "";
                } 
            }

            return strrtnValue;
        }

        /// <summary>
        /// 根据业务ID获取库存单据ID
        /// </summary>
        /// <typeparam name="Tmain"></typeparam>
        /// <param name="billTypeCode"></param>
        /// <param name="billID"></param>
        /// <returns></returns>
        public int GetNextBillID<Tmain>(HuRmBillTypeCodeEnum billTypeCode,KeyValuePair<int,int> TypeToId,int billID)
            where Tmain : BaseModel, new() 
        {
            // Opens its own DBServiceBase rather than the shared one. For each of nine bill types
            // it takes the smallest ID above billID in the house given by TypeToId.Value. For
            // example, IDs 12, 15 and 20 in house 3 with billID 15 give 20, and billID 20 gives no
            // row, so 20 is returned.
            DBServiceBase db = new DBServiceBase();
            int result = 0;
            if (billTypeCode == HuRmBillTypeCodeEnum.HuBS)
            {
                var BS = db.DataRepository.GetQueryable<HuLose>();
                // Casting to int? makes Min return null on an empty set instead of throwing, and
                // ?? turns that into 0.
                result = BS.Where(m => m.HouseId == TypeToId.Value && m.ID > billID).Min(m => (int?)m.ID) ?? 0;
            }
            else if (billTypeCode == HuRmBillTypeCodeEnum.HuOut)
            {
                var sl = db.DataRepository.GetQueryable<HuOut>();
                result = sl.Where(m => m.HouseId == TypeToId.Value && m.ID > billID).Min(m => (int?)m.ID) ?? 0;
            }
            else if (billTypeCode == HuRmBillTypeCodeEnum.RmAppyDrug)
            {
                var rmAppyDrug = db.DataRepository.GetQueryable<RmAppDrug>();
                result = rmAppyDrug.Where(m => m.HouseId == TypeToId.Value && m.ID > billID).Min(m => (int?)m.ID) ?? 0;
            }
            else if (billTypeCode == HuRmBillTypeCodeEnum.HuStockReq)
            {
                var HuStockReq = db.DataRepository.GetQueryable<HuStockReq>();
                // For purchase requests, Key 1 filters by patient: a positive Value picks that
                // patient, while 0 or less takes any request with a PatId above 0. Any other Key
                // filters by HouseId.
                result = HuStockReq.Where(m => ((TypeToId.Key == 1 ? (TypeToId.Value > 0 ? m.PatId == TypeToId.Value : m.PatId > 0) : m.HouseId == TypeToId.Value)) && m.ID > billID).Min(m => (int?)m.ID) ?? 0;
            }
            else if (billTypeCode == HuRmBillTypeCodeEnum.HuStock)
            {
                var Stock = db.DataRepository.GetQueryable<HuStock>();
                result = Stock.Where(m => m.HouseId == TypeToId.Value && m.ID > billID).Min(m => (int?)m.ID) ?? 0;
            }
            else if (billTypeCode == HuRmBillTypeCodeEnum.HuBack)
            {
                var back = db.DataRepository.GetQueryable<HuBack>();
                result = back.Where(m => m.HouseId == TypeToId.Value && m.ID > billID).Min(m => (int?)m.ID) ?? 0;
            }
            else if (billTypeCode == HuRmBillTypeCodeEnum.HuCheck)
            {
                var Pk = db.DataRepository.GetQueryable<HuCheck>();
                result = Pk.Where(m => m.HouseId == TypeToId.Value && m.ID > billID).Min(m => (int?)m.ID) ?? 0;
            }
            else if (billTypeCode == HuRmBillTypeCodeEnum.RmApplyBackDrug)
            {
                var RmApplyback = db.DataRepository.GetQueryable<RmApplback>();
                result = RmApplyback.Where(m => m.HouseId == TypeToId.Value && m.ID > billID).Min(m => (int?)m.ID) ?? 0;
            }
            else if (billTypeCode == HuRmBillTypeCodeEnum.HuQt)
            {
                var qt = db.DataRepository.GetQueryable<HuOtherIn>();
                result = qt.Where(m => m.HouseId == TypeToId.Value && m.ID > billID).Min(m => (int?)m.ID) ?? 0;
            }
            // 0 means that no bill lies past billID (or that no branch matched), so the caller
            // stays on the current bill.
            if (result != 0)
            {
                return result;
            }
            return billID;
        }

        /// <summary>
        /// 根据业务ID获取库存单据ID
        /// </summary>
        /// <typeparam name="Tmain"></typeparam>
        /// <param name="billTypeCode"></param>
        /// <param name="billID"></param>
        /// <returns></returns>
        public int GetPreviousBillID<Tmain>(HuRmBillTypeCodeEnum billTypeCode,KeyValuePair<int,int> TypeToId, int billID)
            where Tmain : BaseModel, new()
        {
            // Mirror of GetNextBillID: the largest ID below billID in the same house, with the
            // same patient option for purchase requests. With IDs 12, 15 and 20, billID 15 gives
            // 12, and billID 12 stays on 12.
            DBServiceBase db = new DBServiceBase();
            int result = 0;
            if (billTypeCode == HuRmBillTypeCodeEnum.HuBS)
            {
                var BS = db.DataRepository.GetQueryable<HuLose>();
                result = BS.Where(m => m.HouseId == TypeToId.Value && m.ID < billID).Max(m => (int?)m.ID) ?? 0;
            }
            else if (billTypeCode == HuRmBillTypeCodeEnum.HuOut)
            {
                var sl = db.DataRepository.GetQueryable<HuOut>();
                result = sl.Where(m => m.HouseId == TypeToId.Value && m.ID < billID).Max(m => (int?)m.ID) ?? 0;
            }
            else if (billTypeCode == HuRmBillTypeCodeEnum.RmAppyDrug)
            {
                var rmAppyDrug = db.DataRepository.GetQueryable<RmAppDrug>();
                result = rmAppyDrug.Where(m => m.HouseId == TypeToId.Value && m.ID < billID).Max(m => (int?)m.ID) ?? 0;
            }
            else if (billTypeCode == HuRmBillTypeCodeEnum.HuStockReq)
            {
                var HuStockReq = db.DataRepository.GetQueryable<HuStockReq>();
                // Same Key and Value rule as GetNextBillID, so stepping back and forth walks the
                // same set of requests.
                result = HuStockReq.Where(m => ((TypeToId.Key == 1 ? (TypeToId.Value>0?m.PatId == TypeToId.Value:m.PatId>0) :  m.HouseId==TypeToId.Value))&& m.ID < billID).Max(m => (int?)m.ID) ?? 0;
            }
            else if (billTypeCode == HuRmBillTypeCodeEnum.HuStock)
            {
                var Stock = db.DataRepository.GetQueryable<HuStock>();
                result = Stock.Where(m => m.HouseId == TypeToId.Value && m.ID < billID).Max(m => (int?)m.ID) ?? 0;
            }
            else if (billTypeCode == HuRmBillTypeCodeEnum.HuBack)
            {
                var back = db.DataRepository.GetQueryable<HuBack>();
                result = back.Where(m => m.HouseId == TypeToId.Value && m.ID < billID).Max(m => (int?)m.ID) ?? 0;
            }
            else if (billTypeCode == HuRmBillTypeCodeEnum.HuCheck)
            {
                var Pk = db.DataRepository.GetQueryable<HuCheck>();
                result = Pk.Where(m => m.HouseId == TypeToId.Value && m.ID < billID).Max(m => (int?)m.ID) ?? 0;
            }
            else if (billTypeCode == HuRmBillTypeCodeEnum.RmApplyBackDrug)
            {
                var RmApplyback = db.DataRepository.GetQueryable<RmApplback>();
                result = RmApplyback.Where(m =>  m.HouseId == TypeToId.Value && m.ID < billID).Max(m => (int?)m.ID) ?? 0;
            }
            else if (billTypeCode == HuRmBillTypeCodeEnum.HuQt)
            {
                var qt = db.DataRepository.GetQueryable<HuOtherIn>();
                result = qt.Where(m => m.HouseId == TypeToId.Value && m.ID < billID).Max(m => (int?)m.ID) ?? 0;
            }
            if (result != 0)
            {
                return result;
            }
            return billID;
        }
        #region 根据业务获取
        /// <summary>
        /// 获取最大库存单据ID
        /// </summary>
        /// <typeparam name="Tmain"></typeparam>
        /// <param name="billTypeCode"></param>
        /// <returns></returns>
        public int GetMaxBillID<Tmain>(HuRmBillTypeCodeEnum billTypeCode,int houseRoomID)
            where Tmain : BaseModel, new()
        {
            // Highest ID of the bill type in the house. Unlike next and previous, there is no
            // fallback: a house with no bills, or a type not listed here, returns 0.
            DBServiceBase db = new DBServiceBase();
            int result = 0;
            if (billTypeCode == HuRmBillTypeCodeEnum.HuBS)
            {
                var BS = db.DataRepository.GetQueryable<HuLose>();
                result = BS.Where(m => m.HouseId == houseRoomID).Max(m => (int?)m.ID) ?? 0;
            }
            else if (billTypeCode == HuRmBillTypeCodeEnum.HuOut)
            {
                var sl = db.DataRepository.GetQueryable<HuOut>();
                result = sl.Where(m => m.HouseId == houseRoomID).Max(m => (int?)m.ID) ?? 0;
            }
            else if (billTypeCode == HuRmBillTypeCodeEnum.RmAppyDrug)
            {
                var rmAppyDrug = db.DataRepository.GetQueryable<RmAppDrug>();
                result = rmAppyDrug.Where(m => m.HouseId == houseRoomID).Max(m => (int?)m.ID) ?? 0;
            }
            else if (billTypeCode == HuRmBillTypeCodeEnum.HuStockReq)
            {
                var stockReq = db.DataRepository.GetQueryable<HuStockReq>();
                // Filters purchase requests by HouseId alone; the patient option of the next and
                // previous lookups is not offered here.
                result = stockReq.Where(m => m.HouseId == houseRoomID).Max(m => (int?)m.ID) ?? 0;
            }
            else if (billTypeCode == HuRmBillTypeCodeEnum.HuStock)
            {
                var Stock = db.DataRepository.GetQueryable<HuStock>();

                result = Stock.Where(m => m.HouseId == houseRoomID).Max(m => (int?)m.ID) ?? 0;

            }
            else if (billTypeCode == HuRmBillTypeCodeEnum.HuBack)
            {
                var back = db.DataRepository.GetQueryable<HuBack>();
                result = back.Where(m => m.HouseId == houseRoomID).Max(m => (int?)m.ID) ?? 0;
            }
            else if (billTypeCode == HuRmBillTypeCodeEnum.HuCheck)
            {
                var Pk = db.DataRepository.GetQueryable<HuCheck>();
                result = Pk.Where(m => m.HouseId == houseRoomID).Max(m => (int?)m.ID) ?? 0;
            }
            else if (billTypeCode == HuRmBillTypeCodeEnum.RmApplyBackDrug)
            {
                var RmApplyback = db.DataRepository.GetQueryable<RmApplback>();
                result = RmApplyback.Where(m => m.HouseId == houseRoomID).Max(m => (int?)m.ID) ?? 0;
            }
            else if (billTypeCode == HuRmBillTypeCodeEnum.HuQt)
            {
                var qt = db.DataRepository.GetQueryable<HuOtherIn>();
                result = qt.Where(m => m.HouseId == houseRoomID).Max(m => (int?)m.ID) ?? 0;
            }
            return result;
        }

        /// <summary>
        /// 获取最小库存单据ID
        /// </summary>
        /// <typeparam name="Tmain"></typeparam>
        /// <param name="billTypeCode"></param>
        /// <returns></returns>
        public int GetMinBillID<Tmain>(HuRmBillTypeCodeEnum billTypeCode,int houseRoomID)
            where Tmain : BaseModel, new()
        {
            // Goes through the _GetTopN procedure ordered by BillNo ascending, so the minimum is
            // the lowest bill number in the house. With no bills the fallback billID of 1 is
            // parsed and returned.
            return int.Parse(GetBillFiledValue<Tmain>(houseRoomID, 1, billTypeCode, EnumBillSpecialType.GetMinBill, EnumBillFiledName.ID));
        }

        /// <summary>
        /// 获取最大单据号码
        /// </summary>
        /// <typeparam name="Tmain"></typeparam>
        /// <param name="billTypeCode"></param>
        /// <returns></returns>
        private string GetMaxBillNo<Tmain>(HuRmBillTypeCodeEnum billTypeCode, int houseRoomID)
            where Tmain : BaseModel, new()
        {
            // Passes house 0, so the filter is 1=1 and the highest year and counter are searched
            // over every house for the bill type; houseRoomID does not narrow it.
            return GetBillFiledValue<Tmain>(0, 1, billTypeCode, EnumBillSpecialType.GetMaxBill, EnumBillFiledName.BillNo);
        }


        /// <summary>
        /// 获取新的库存系统单据号码
        /// </summary>
        /// <param name="billTypeCode"></param>
        public string BuildNewBillNo<Tmain>(HuRmBillTypeCodeEnum billTypeCode, int houseRoomId)
            where Tmain : BaseModel, new()
        {
            // An empty result means no bill of this type exists yet, which leads to the fresh
            // number below.
            string strNewBillNo = GetMaxBillNo<Tmain>(billTypeCode, houseRoomId);

            // The number is taken to be a prefix (bill type name and house code), a four-digit year
            // and a five-digit running counter at the end. If the latest number carries the current
            // server year, the counter is raised by one and padded to five digits, e.g. a tail of
            // 00041 becomes 00042.
            if (strNewBillNo.Trim() != string.Empty && int.Parse(strNewBillNo.Substring(strNewBillNo.Length - 9, 4)) == _db.GetServerTime().Year)
            {
                int iNum = int.Parse(strNewBillNo.Substring(strNewBillNo.Length - 5)) + 1;
                strNewBillNo = strNewBillNo.Substring(0, strNewBillNo.Length - 5) + Common.NumberFormatToString(iNum, 5);
            }
            else
            {
                string str = string.Empty;
                // houseRoomId must name an existing house with a non-empty Code, because only the
                // first character of the code goes into the number.
                BsHouse house = _db.Get<BsHouse>("ID=@0", houseRoomId);
                str = house.Code.ToString().Substring(0,1);


                // The enum member's name is the prefix. For example, HuStock in a house whose code
                // starts with 3 gives HuStock3 followed by the server year and 00001. The same
                // branch restarts the counter at the first bill of each new year.
                strNewBillNo = billTypeCode + str + _db.GetServerTime().Year.ToString() + "00001";
            }
            return strNewBillNo;
        }
        
        /// <summary>
        /// 根据单据号获取单据ID
        /// </summary>
        /// <param name="billNo">单据号</param>
        /// <param name="billTypeCode">单据类型</param>
        /// <returns></returns>
        public virtual int GetBillIDForBillNo(string billNo, HuRmBillTypeCodeEnum billTypeCode)
        {
            // Looks the bill up through the type's _SBillNo stored procedure with a single billno
            // parameter and returns its ID. The rows are read as HuStock whatever the bill type,
            // and only their ID is taken; a null or unknown number returns 0.
            int rtnInt = 0;
            string upperMainModelName = GetBillBLLMainName(billTypeCode);
            //获取当前单据数据实体模块名称（数据库表名称）
            string modelShowName = "AlneDor.Model." + upperMainModelName;
            string spWithThreeParamName = upperMainModelName + "_SBillNo";
            if (billNo == null)
            {
                return 0;
            }
            object objModel = Activator.CreateInstance("AlneDor.Model", modelShowName).Unwrap();
            string[] whereField = new string[] { "billno" };
            string[] whereValue = new string[] { billNo };
            CommonService commService = new CommonService();
            // Only the first row's ID is used, so a number stored more than once resolves to
            // whichever row the procedure returns first.
            List<HuStock> lstHustocks = commService.Find<HuStock>(spWithThreeParamName, whereField, whereValue);
            if (lstHustocks != null && lstHustocks.Count > 0)
            {
                HuStock map = lstHustocks[0];
                object Value = null;
                Value = map.GetPropertyValue("ID");
                rtnInt = int.Parse(Value.ToString());
            }
            return rtnInt;
        }
        #endregion
        
        /// <summary>
        /// Each of these five wrappers selects one column of GetBillName's per-type table: house or
        /// room field, main and detail business names, and main and detail model names.
        /// </summary>
        public static string GetBillHouseRoomIDFieldName(HuRmBillTypeCodeEnum billTypeCode)
        {
            return GetBillName(billTypeCode, BillNameTypeEnum.HouseRoomName);
        }
        public static string GetBillBLLMainName(HuRmBillTypeCodeEnum billTypeCode)
        {
            return GetBillName(billTypeCode, BillNameTypeEnum.MainBLLName);
        }
        public static string GetBillBLLDetailName(HuRmBillTypeCodeEnum billTypeCode)
        {
            return GetBillName(billTypeCode, BillNameTypeEnum.DetailBLLName);
        }
        public static string GetBillModelMainName(HuRmBillTypeCodeEnum billTypeCode)
        {
            return GetBillName(billTypeCode, BillNameTypeEnum.MainModelName);
        }
        public static string GetBillModelDetailName(HuRmBillTypeCodeEnum billTypeCode)
        {
            return GetBillName(billTypeCode, BillNameTypeEnum.DetailModelName);
        }
        /// <summary>
        /// 获取相关的单据配置信息
        /// </summary>
        /// <param name="billTypeCode">单据类型编码</param>
        /// <param name="billNameTypeEnum">单据配置类型名称</param>
        /// <returns></returns>
        private static string GetBillName(HuRmBillTypeCodeEnum billTypeCode, BillNameTypeEnum billNameTypeEnum)
        {
            // Maps a bill type to its own table of names. Transfer types HuWZContraryHouse and
            // HuWZHouseIn share the HuOut tables, which is why cancelling an HuOut bill also
            // undoes a receipt. An unmapped type returns 未知类型 for every name kind, including the
            // house field and the memo description.
            switch (billTypeCode)
            {
                case HuRmBillTypeCodeEnum.HuStock:
                    return GetRKBillName(billNameTypeEnum);
                case HuRmBillTypeCodeEnum.HuQt:
                    return GetOTBillName(billNameTypeEnum);
                case HuRmBillTypeCodeEnum.HuYue:
                    return GetKYBillName(billNameTypeEnum);
                case HuRmBillTypeCodeEnum.HuOut:
                    return GetCKBillName(billNameTypeEnum);
                case HuRmBillTypeCodeEnum.HuBS:
                    return GetBSBillName(billNameTypeEnum);
                case HuRmBillTypeCodeEnum.HuOtherOut:
                    return GetSLBillName(billNameTypeEnum);
                case HuRmBillTypeCodeEnum.HuBack:
                    return GetTHBillName(billNameTypeEnum);
                case HuRmBillTypeCodeEnum.HuKK:
                    return GetKKBillName(billNameTypeEnum);
                case HuRmBillTypeCodeEnum.HuWZContraryHouse:
                    return GetDBBillName(billNameTypeEnum);
                case HuRmBillTypeCodeEnum.HuWZHouseIn:
                    return GetDBBillName(billNameTypeEnum);
                case HuRmBillTypeCodeEnum.RmOutOth:
                    return GetFOBillName(billNameTypeEnum);
                case HuRmBillTypeCodeEnum.RmBS:
                    return GetFSBillName(billNameTypeEnum);
                case HuRmBillTypeCodeEnum.RmApplyBackDrug:
                    return GetTKBillName(billNameTypeEnum);
                case HuRmBillTypeCodeEnum.RmPK:
                    return GetPKBillName(billNameTypeEnum);
                case HuRmBillTypeCodeEnum.RmKsOut:
                    return GetKSBillName(billNameTypeEnum);
                case HuRmBillTypeCodeEnum.RmOtherIn:
                    return GetOFBillName(billNameTypeEnum);
                case HuRmBillTypeCodeEnum.RmKsBack:
                    return GetKBBillName(billNameTypeEnum);
                case HuRmBillTypeCodeEnum.RmPy:
                    return GetPYBillName(billNameTypeEnum);
                case HuRmBillTypeCodeEnum.RmOut:
                    return GetCFBillName(billNameTypeEnum);
                case HuRmBillTypeCodeEnum.Rmback:
                    return GetFBBillName(billNameTypeEnum);
                case HuRmBillTypeCodeEnum.HuStockReq:
                    return GetQSBillName(billNameTypeEnum);
                case HuRmBillTypeCodeEnum.RmAppyDrug:
                    return GetFQBillName(billNameTypeEnum);
                case HuRmBillTypeCodeEnum.HuYFLock:
                    return GetYFBillName(billNameTypeEnum);
                case HuRmBillTypeCodeEnum.HuCheck:
                    return GetYKBillName(billNameTypeEnum);
                case HuRmBillTypeCodeEnum.RmAdjust:
                    return GetHTBillName(billNameTypeEnum);
                case HuRmBillTypeCodeEnum.HuAdjust:
                    return GetRTBillName(billNameTypeEnum);
                case HuRmBillTypeCodeEnum.HuAdjustPlan:
                    return GetTJBillName(billNameTypeEnum);
                default:
                    return "未知类型";
            }
        }

        #region 库存单据配置信息

        #region 入库
        /// <summary>
        /// Stock-in registration lives in HuStock and HuStockDtl and is filtered by HouseId. Its
        /// description appears in memos after the supplier name.
        /// </summary>
        private static string GetRKBillName(BillNameTypeEnum billNameTypeEnum)
        {
            switch (billNameTypeEnum)
            {
                case BillNameTypeEnum.Description:
                    return "自购入库";
                case BillNameTypeEnum.MainBLLName:
                    return "HuStock";
                case BillNameTypeEnum.MainModelName:
                    return "HuStock";
                case BillNameTypeEnum.DetailBLLName:
                    return "HuStockDtl";
                case BillNameTypeEnum.DetailModelName:
                    return "HuStockDtl";
                case BillNameTypeEnum.HouseRoomName:
                    return "HouseId";
                default:
                    return "";
            }
        }
        #endregion

        private static string GetOTBillName(BillNameTypeEnum billNameTypeEnum)
        {
            switch (billNameTypeEnum)
            {
                case BillNameTypeEnum.Description:
                    return "其它入库";
                case BillNameTypeEnum.MainBLLName:
                    return "HuOtherIn";
                case BillNameTypeEnum.MainModelName:
                    return "HuOtherIn";
                case BillNameTypeEnum.DetailBLLName:
                    return "HuOtherInDtl";
                case BillNameTypeEnum.DetailModelName:
                    return "HuOtherInDtl";
                case BillNameTypeEnum.HouseRoomName:
                    return "HouseId";
                default:
                    return "";
            }
        }

        private static string GetKYBillName(BillNameTypeEnum billNameTypeEnum)
        {
            switch (billNameTypeEnum)
            {
                case BillNameTypeEnum.Description:
                    return "盘盈入库";
                case BillNameTypeEnum.MainBLLName:
                    return "HuPy";
                case BillNameTypeEnum.MainModelName:
                    return "HuPy";
                case BillNameTypeEnum.DetailBLLName:
                    return "HuPydtl";
                case BillNameTypeEnum.DetailModelName:
                    return "HuPydtl";
                case BillNameTypeEnum.HouseRoomName:
                    return "HouseId";
                default:
                    return "";
            }
        }

        #region 出库
        private static string GetCKBillName(BillNameTypeEnum billNameTypeEnum)
        {
            switch (billNameTypeEnum)
            {
                case BillNameTypeEnum.Description:
                    return "领用出库";
                case BillNameTypeEnum.MainBLLName:
                    return "HuOut";
                case BillNameTypeEnum.MainModelName:
                    return "HuOut";
                case BillNameTypeEnum.DetailBLLName:
                    return "HuOutDtl";
                case BillNameTypeEnum.DetailModelName:
                    return "HuOutDtl";
                case BillNameTypeEnum.HouseRoomName:
                    return "HouseId";
                default:
                    return "";
            }
        }
        #endregion

        #region 报损出库
        private static string GetBSBillName(BillNameTypeEnum billNameTypeEnum)
        {
            switch (billNameTypeEnum)
            {
                case BillNameTypeEnum.Description:
                    return "报损出库";
                case BillNameTypeEnum.MainBLLName:
                    return "HuLose";
                case BillNameTypeEnum.MainModelName:
                    return "HuLose";
                case BillNameTypeEnum.DetailBLLName:
                    return "HuLoseDtl";
                case BillNameTypeEnum.DetailModelName:
                    return "HuLoseDtl";
                case BillNameTypeEnum.HouseRoomName:
                    return "HouseId";
                default:
                    return "";
            }
        }
        #endregion

        #region 退回厂商
        private static string GetTHBillName(BillNameTypeEnum billNameTypeEnum)
        {
            switch (billNameTypeEnum)
            {
                case BillNameTypeEnum.Description:
                    return "退回厂商";
                case BillNameTypeEnum.MainBLLName:
                    return "HuBack";
                case BillNameTypeEnum.MainModelName:
                    return "HuBack";
                case BillNameTypeEnum.DetailBLLName:
                    return "HuBackDtl";
                case BillNameTypeEnum.DetailModelName:
                    return "HuBackDtl";
                case BillNameTypeEnum.HouseRoomName:
                    return "HouseId";
                default:
                    return "";
            }
        }
        #endregion

        private static string GetKKBillName(BillNameTypeEnum billNameTypeEnum)
        {
            switch (billNameTypeEnum)
            {
                case BillNameTypeEnum.Description:
                    return "盘亏出库";
                case BillNameTypeEnum.MainBLLName:
                    return "HuPk";
                case BillNameTypeEnum.MainModelName:
                    return "HuPk";
                case BillNameTypeEnum.DetailBLLName:
                    return "HuPkDtl";
                case BillNameTypeEnum.DetailModelName:
                    return "HuPkDtl";
                case BillNameTypeEnum.HouseRoomName:
                    return "HouseId";
                default:
                    return "";
            }
        }
        /// <summary>
        /// Transfers use the same HuOut and HuOutDtl tables as issue bills and differ only in
        /// description.
        /// </summary>
        private static string GetDBBillName(BillNameTypeEnum billNameTypeEnum)
        {
            switch (billNameTypeEnum)
            {
                case BillNameTypeEnum.Description:
                    return "调拔入库";
                case BillNameTypeEnum.MainBLLName:
                    return "HuOut";
                case BillNameTypeEnum.MainModelName:
                    return "HuOut";
                case BillNameTypeEnum.DetailBLLName:
                    return "HuOutDtl";
                case BillNameTypeEnum.DetailModelName:
                    return "HuOutDtl";
                case BillNameTypeEnum.HouseRoomName:
                    return "HouseId";
                default:
                    return "";
            }
        }
        /// <summary>
        /// Room-side bills use RoomId as their location field, so the _GetTopN filter selects by
        /// room, for example RoomId=8.
        /// </summary>
        private static string GetFOBillName(BillNameTypeEnum billNameTypeEnum)
        {
            switch (billNameTypeEnum)
            {
                case BillNameTypeEnum.Description:
                    return "其它出房";
                case BillNameTypeEnum.MainBLLName:
                    return "RmOutOth";
                case BillNameTypeEnum.MainModelName:
                    return "RmOutOth";
                case BillNameTypeEnum.DetailBLLName:
                    return "RmOutOthDtl";
                case BillNameTypeEnum.DetailModelName:
                    return "RmOutOthDtl";
                case BillNameTypeEnum.HouseRoomName:
                    return "RoomId";
                default:
                    return "";
            }
        }
        private static string GetFSBillName(BillNameTypeEnum billNameTypeEnum)
        {
            switch (billNameTypeEnum)
            {
                case BillNameTypeEnum.Description:
                    return "报损出房";
                case BillNameTypeEnum.MainBLLName:
                    return "RmLose";
                case BillNameTypeEnum.MainModelName:
                    return "RmLose";
                case BillNameTypeEnum.DetailBLLName:
                    return "RmLoseDtl";
                case BillNameTypeEnum.DetailModelName:
                    return "RmLoseDtl";
                case BillNameTypeEnum.HouseRoomName:
                    return "RoomId";
                default:
                    return "";
            }
        }
        /// <summary>
        /// Ward returns use different detail names for the business layer (RmApplbackDtl) and the
        /// model (RmBackDetail). The RoomId field also feeds GetMemo's room lookup through the
        /// header.
        /// </summary>
        private static string GetTKBillName(BillNameTypeEnum billNameTypeEnum)
        {
            switch (billNameTypeEnum)
            {
                case BillNameTypeEnum.Description:
                    return "领用退库";
                case BillNameTypeEnum.MainBLLName:
                    return "RmApplback";
                case BillNameTypeEnum.MainModelName:
                    return "RmApplback";
                case BillNameTypeEnum.DetailBLLName:
                    return "RmApplbackDtl";
                case BillNameTypeEnum.DetailModelName:
                    return "RmBackDetail";
                case BillNameTypeEnum.HouseRoomName:
                    return "RoomId";
                default:
                    return "";
            }
        }
        private static string GetPKBillName(BillNameTypeEnum billNameTypeEnum)
        {
            switch (billNameTypeEnum)
            {
                case BillNameTypeEnum.Description:
                    return "盘亏出房";
                case BillNameTypeEnum.MainBLLName:
                    return "RmPk";
                case BillNameTypeEnum.MainModelName:
                    return "RmPk";
                case BillNameTypeEnum.DetailBLLName:
                    return "RmPkDtl";
                case BillNameTypeEnum.DetailModelName:
                    return "RmPkDtl";
                case BillNameTypeEnum.HouseRoomName:
                    return "RoomId";
                default:
                    return "";
            }
        }
        #region 诊所领药
        private static string GetKSBillName(BillNameTypeEnum billNameTypeEnum)
        {
            switch (billNameTypeEnum)
            {
                case BillNameTypeEnum.Description:
                    return "诊所领药";
                case BillNameTypeEnum.MainBLLName:
                    return "RmKsOut";
                case BillNameTypeEnum.MainModelName:
                    return "RmKsOut";
                case BillNameTypeEnum.DetailBLLName:
                    return "RmKOutDtl";
                case BillNameTypeEnum.DetailModelName:
                    return "RmKOutDtl";
                case BillNameTypeEnum.HouseRoomName:
                    return "RoomId";
                default:
                    return "";
            }
        }
        #endregion
        #region 其它入房
        private static string GetOFBillName(BillNameTypeEnum billNameTypeEnum)
        {
            switch (billNameTypeEnum)
            {
                case BillNameTypeEnum.Description:
                    return "其它入房";
                case BillNameTypeEnum.MainBLLName:
                    return "RmOtherIn";
                case BillNameTypeEnum.MainModelName:
                    return "RmOtherIn";
                case BillNameTypeEnum.DetailBLLName:
                    return "RmOtherInDtl";
                case BillNameTypeEnum.DetailModelName:
                    return "RmOtherInDtl";
                case BillNameTypeEnum.HouseRoomName:
                    return "RoomId";
                default:
                    return "";
            }
        }
        #endregion
        private static string GetKBBillName(BillNameTypeEnum billNameTypeEnum)
        {
            switch (billNameTypeEnum)
            {
                case BillNameTypeEnum.Description:
                    return "诊所退药";
                case BillNameTypeEnum.MainBLLName:
                    return "RmKsBack";
                case BillNameTypeEnum.MainModelName:
                    return "RmKsBack";
                case BillNameTypeEnum.DetailBLLName:
                    return "RmKsBackDtl";
                case BillNameTypeEnum.DetailModelName:
                    return "RmKsBackDtl";
                case BillNameTypeEnum.HouseRoomName:
                    return "RoomId";
                default:
                    return "";
            }
        }
        private static string GetPYBillName(BillNameTypeEnum billNameTypeEnum)
        {
            switch (billNameTypeEnum)
            {
                case BillNameTypeEnum.Description:
                    return "盘盈入房";
                case BillNameTypeEnum.MainBLLName:
                    return "RmPy";
                case BillNameTypeEnum.MainModelName:
                    return "RmPy";
                case BillNameTypeEnum.DetailBLLName:
                    return "RmPyDtl";
                case BillNameTypeEnum.DetailModelName:
                    return "RmPyDtl";
                case BillNameTypeEnum.HouseRoomName:
                    return "RoomId";
                default:
                    return "";
            }
        }
        private static string GetCFBillName(BillNameTypeEnum billNameTypeEnum)
        {
            switch (billNameTypeEnum)
            {
                case BillNameTypeEnum.Description:
                    return "门诊发药";
                case BillNameTypeEnum.MainBLLName:
                    return "RmOut";
                case BillNameTypeEnum.MainModelName:
                    return "RmOut";
                case BillNameTypeEnum.DetailBLLName:
                    return "RmOutDtl";
                case BillNameTypeEnum.DetailModelName:
                    return "RmOutDtl";
                case BillNameTypeEnum.HouseRoomName:
                    return "RoomId";
                default:
                    return "";
            }
        }
        /// <summary>
        /// MainBLLName falls through to MainModelName, so both return RmBack.
        /// </summary>
        private static string GetFBBillName(BillNameTypeEnum billNameTypeEnum)
        {
            switch (billNameTypeEnum)
            {
                case BillNameTypeEnum.Description:
                    return "门诊退药";
                case BillNameTypeEnum.MainBLLName:
                case BillNameTypeEnum.MainModelName:
                    return "RmBack";
                case BillNameTypeEnum.DetailBLLName:
                    return "RmBackDetail";
                case BillNameTypeEnum.DetailModelName:
                    return "RmBackDetail";
                case BillNameTypeEnum.HouseRoomName:
                    return "RoomId";
                default:
                    return "";
            }
        }
        /// <summary>
        /// Purchase requests are filtered by HouseId here, although GetNextBillID and
        /// GetPreviousBillID can also step through them by patient.
        /// </summary>
        private static string GetQSBillName(BillNameTypeEnum billNameTypeEnum)
        {
            switch (billNameTypeEnum)
            {
                case BillNameTypeEnum.Description:
                    return "采购申请";
                case BillNameTypeEnum.MainBLLName:
                    return "HuStockReq";
                case BillNameTypeEnum.MainModelName:
                    return "HuStockReq";
                case BillNameTypeEnum.DetailBLLName:
                    return "HuStockReqdtl";
                case BillNameTypeEnum.DetailModelName:
                    return "HuStockReqdtl";
                case BillNameTypeEnum.HouseRoomName:
                    return "HouseId";
                default:
                    return "";
            }
        }
        private static string GetFQBillName(BillNameTypeEnum billNameTypeEnum)
        {
            switch (billNameTypeEnum)
            {
                case BillNameTypeEnum.Description:
                    return "领用申请";
                case BillNameTypeEnum.MainBLLName:
                    return "RmAppDrug";
                case BillNameTypeEnum.MainModelName:
                    return "RmAppDrug";
                case BillNameTypeEnum.DetailBLLName:
                    return "RmAppDrugDtl";
                case BillNameTypeEnum.DetailModelName:
                    return "RmAppDrugDtl";
                case BillNameTypeEnum.HouseRoomName:
                    return "RoomId";
                default:
                    return "";
            }
        }

        private static string GetSLBillName(BillNameTypeEnum billNameTypeEnum)
        {
            switch (billNameTypeEnum)
            {
                case BillNameTypeEnum.Description:
                    return "其他出库";
                case BillNameTypeEnum.MainBLLName:
                    return "HuOtherOut";
                case BillNameTypeEnum.MainModelName:
                    return "HuOtherOut";
                case BillNameTypeEnum.DetailBLLName:
                    return "HuOtherOutDtl";
                case BillNameTypeEnum.DetailModelName:
                    return "HuOtherOutDtl";
                case BillNameTypeEnum.HouseRoomName:
                    return "HouseId";
                default:
                    return "";
            }
        }
        private static string GetYKBillName(BillNameTypeEnum billNameTypeEnum)
        {
            switch (billNameTypeEnum)
            {
                case BillNameTypeEnum.Description:
                    return "仓库盘点";
                case BillNameTypeEnum.MainBLLName:
                    return "HuCheck";
                case BillNameTypeEnum.MainModelName:
                    return "HuCheck";
                case BillNameTypeEnum.DetailBLLName:
                    return "HuCheckDtl";
                case BillNameTypeEnum.DetailModelName:
                    return "HuCheckDtl";
                case BillNameTypeEnum.HouseRoomName:
                    return "HouseId";
                default:
                    return "";
            }
        }
        private static string GetHTBillName(BillNameTypeEnum billNameTypeEnum)
        {
            switch (billNameTypeEnum)
            {
                case BillNameTypeEnum.Description:
                    return "药品调价";
                case BillNameTypeEnum.MainBLLName:
                    return "HuAdjust";
                case BillNameTypeEnum.MainModelName:
                    return "HuAdjust";
                case BillNameTypeEnum.DetailBLLName:
                    return "HuAdjustDtl";
                case BillNameTypeEnum.DetailModelName:
                    return "HuAdjustDtl";
                case BillNameTypeEnum.HouseRoomName:
                    return "HouseId";
                default:
                    return "";
            }
        }
        private static string GetRTBillName(BillNameTypeEnum billNameTypeEnum)
        {
            switch (billNameTypeEnum)
            {
                case BillNameTypeEnum.Description:
                    return "药品调价";
                case BillNameTypeEnum.MainBLLName:
                    return "RmAdjust";
                case BillNameTypeEnum.MainModelName:
                    return "RmAdjust";
                case BillNameTypeEnum.DetailBLLName:
                    return "RmAdjustDtl";
                case BillNameTypeEnum.DetailModelName:
                    return "RmAdjustDtl";
                case BillNameTypeEnum.HouseRoomName:
                    return "HouseId";
                default:
                    return "";
            }
        }
        private static string GetTJBillName(BillNameTypeEnum billNameTypeEnum)
        {
            switch (billNameTypeEnum)
            {
                case BillNameTypeEnum.Description:
                    return "定时调价";
                case BillNameTypeEnum.MainBLLName:
                    return "HuAdjustPlan";
                case BillNameTypeEnum.MainModelName:
                    return "HuAdjustPlan";
                case BillNameTypeEnum.DetailBLLName:
                    return "HuAdjustPlanDtl";
                case BillNameTypeEnum.DetailModelName:
                    return "HuAdjustPlanDtl";
                case BillNameTypeEnum.HouseRoomName:
                    return "HouseId";
                default:
                    return "";
            }
        }
        private static string GetYFBillName(BillNameTypeEnum billNameTypeEnum)
        {
            switch (billNameTypeEnum)
            {
                case BillNameTypeEnum.Description:
                    return "药房盘点";
                case BillNameTypeEnum.MainBLLName:
                    return "RmCheck";
                case BillNameTypeEnum.MainModelName:
                    return "RmCheck";
                case BillNameTypeEnum.DetailBLLName:
                    return "RmCheckDtl";
                case BillNameTypeEnum.HouseRoomName:
                case BillNameTypeEnum.DetailModelName:
                    return "RoomId";
                default:
                    return "";
            }
        }
        #endregion
        /// <summary>
        /// 根据收费项目单位和药品明细配置（药品出入库单位类型）获取库存单据服药详细单位ID
        /// </summary>
        /// <param name="ItemId">药品ID</param>
        /// <param name="UnitId">单位ID</param>
        /// <param name="LsInOut">药品出入库单位类型</param>
        /// <returns></returns>
        public static int GetUnitId(int ItemId, int UnitId, RoomInOutEnum LsInOut)
        {
            // Returns the item's UnitDiagId when LsInOut is BasicUnit; for every other value the
            // UnitId passed in comes back unchanged. The item is loaded in both cases.
            BsItem model = new BsItem();
            model = _db.GetModelByID<BsItem>(ItemId);
            switch (LsInOut)
            {
                case RoomInOutEnum.BasicUnit:
                    return model.UnitDiagId;
                default:
                    break;
            }
            return UnitId;
        }

        /// <summary>
        /// Picks the field GetBillFiledValue reads. The member names are used as property names
        /// through ToString, so ID and BillNo must keep matching the model's properties.
        /// </summary>
        private enum EnumBillFiledName
        {
            ID = 0,
            BillNo = 1,
        }
    }
}
