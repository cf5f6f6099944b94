/*
 * Posts the result of an inventory count to stock. HuAccountInventory walks the counted rows and
 * compares each counted quantity with its stock quantity. A row with a shortfall adds a HuPk
 * detail and lowers the batch's HuStores stock, writing a HuStoreLog entry. A row with a surplus
 * adds a HuPy detail and raises the stock in the same way. Equal rows with zero stock are only
 * marked balanced. The HuPk and HuPy headers, built with bill numbers before the loop, are then
 * saved with their details, and the HuCheck is marked done, all inside one Commit call.
 */
using System;
using System.Collections.Generic;
using AlneDor.Model.EnumDefine;
using AlneDor.IBusiness.HuRmSystem;
using AlneDor.Services.HuRmSystem;
using AlneDor.Model.Custom;
using AlneDor.Model;
using AlneDor.Framework.Common;
using AlneDor.Utilities;
using AlneDor.Framework.Services;
using AlneDor.Services.Common;
using AlneDor.Model.Parameter;

namespace AlneDor.Business.HuRmSystem
{
    public class HuRmStoreCheck : IHuRmStoreCheck
    {
        private DBServiceBase _db = new DBServiceBase();
        /// <summary>
        /// Bill numbers for the two generated headers come from this helper.
        /// </summary>
        private IHuRmBillHelper _HuRmBillHelper = ServiceTaker.GetService<IHuRmBillHelper>();
        /// <summary>
        /// Returns 222 when the list is empty and 1 after the commit call; the huCheck passed in is
        /// updated in place with its check time and flag.
        /// </summary>
        public int HuAccountInventory(List<uspHuInventoriesDeatilQry> huInventoriesDtlList, HuCheck huCheck, int OperId, int HouseId)
        {
            HuPk huPkInfo = new HuPk();
            List<HuPkDtl> huPkDtlList = new List<HuPkDtl>();
            HuPy huPyInfo = new HuPy();
            List<HuPydtl> huPyDtlList = new List<HuPydtl>();
            // The headers must be filled before the loop, because each stock log copies BillNo and
            // HouseId from them.
            InitHuPkAndPy(ref huPyInfo, ref huPkInfo, OperId, HouseId);
            // An empty list returns before any stock, bill or check row is written, so the check
            // stays unchecked.
            if (huInventoriesDtlList.Count == 0) return 222;
            Action action = () =>
            {
                foreach (var huInventoriesDtl in huInventoriesDtlList)
                {
                    // Rows whose count matches stock produce no bill detail and no stock change.
                    if (huInventoriesDtl.CheckNum == huInventoriesDtl.StcokNum)
                    {
                        // A matched row at zero stock marks both the batch and its check detail as
                        // balanced.
                        if (huInventoriesDtl.StcokNum == 0)
                        {
                            HuBalance(huInventoriesDtl);
                        }
                        continue;
                    }
                    else if (huInventoriesDtl.CheckNum < huInventoriesDtl.StcokNum)
                    {
                        //盘亏
                        AddNewHuPkInfo(ref huPkDtlList, huInventoriesDtl);
                        // The HuPk overload of SaveHuStoresAndStoreLog is chosen by the argument
                        // type, so this call subtracts from stock.
                        SaveHuStoresAndStoreLog(huPkInfo, huInventoriesDtl);
                    }
                    else
                    {//盘盈
                        AddNewHuPyInfo(ref huPyDtlList, huInventoriesDtl);
                        // The HuPy overload is chosen here, so this call adds to stock.
                        SaveHuStoresAndStoreLog(huPyInfo, huInventoriesDtl);
                    }
                }
                
                int n = 0;
                // A header is saved only when it has detail rows, so a count with only losses
                // writes no HuPy bill, and a count with only gains writes no HuPk bill.
                if (huPkDtlList.Count != 0)
                {
                    //生成出库单
                    n = _db.SaveChild<HuPk, HuPkDtl>(huPkInfo, huPkDtlList, "BillId", false);
                }
                if (huPyDtlList.Count != 0)
                {
                    //生成入库单
                    n = _db.SaveChild<HuPy, HuPydtl>(huPyInfo, huPyDtlList, "BillId", false);
                }

                // Stamping the check with the server time and IsCheck happens after the bills,
                // still inside the same action.
                huCheck.CheckTime = _db.GetServerTime();
                huCheck.IsCheck = true;
                _db.Update(huCheck);
            };
                // The stock updates, bill saves and check update all run as this single action
                // passed to Commit.
                _db.Commit(action);
            return 1;
        }

        /// <summary>
        /// 初始化盘盈盘亏单
        /// </summary>
        /// <param name="huPyInfo">进库单对象</param>
        /// <param name="huPkInfo">出库单对象</param>
        /// <param name="OperId">操作员Id</param>
        /// <param name="HouseId">库房ID</param>
        private void InitHuPkAndPy(ref HuPy huPyInfo, ref HuPk huPkInfo, int OperId, int HouseId)
        {
            huPyInfo.OperId = OperId;
            huPyInfo.BillNo = _HuRmBillHelper.BuildNewBillNo<HuPy>(HuRmBillTypeCodeEnum.入库, HouseId);
            huPyInfo.OperTime = _db.GetServerTime();
            // Both headers are created already signed by the same operator, with the server time
            // as the sign time.
            huPyInfo.IsSign = true;//默认全单审核生成新出入库单
            huPyInfo.SignOperId = OperId;//审核操作人id
            huPyInfo.SignTime = _db.GetServerTime();
            huPyInfo.HouseId = HouseId;
            huPkInfo.IsSign = true;
            huPkInfo.OperId = OperId;
            huPkInfo.BillNo = _HuRmBillHelper.BuildNewBillNo<HuPk>(HuRmBillTypeCodeEnum.出库, HouseId);
            huPkInfo.OperTime = _db.GetServerTime();
            huPkInfo.SignOperId = OperId;
            huPkInfo.SignTime = _db.GetServerTime();
            huPkInfo.HouseId = HouseId;
        }

        /// <summary>
        /// Sets IsBalance on the batch's HuStores row and on a HuCheckDtl built from the query row
        /// through ConvertTo.
        /// </summary>
        private void HuBalance(uspHuInventoriesDeatilQry huInventoriesDtl)
        {
            HuStores huStoreModel = new HuStores();
            huStoreModel = _db.GetModelByID<HuStores>(huInventoriesDtl.InBatchId);
            huStoreModel.IsBalance = true;
            HuCheckDtl huCheckDtl = new HuCheckDtl();
            huCheckDtl = huInventoriesDtl.ConvertTo<HuCheckDtl>();
            huCheckDtl.IsBalance = true;
            _db.Update(huStoreModel);
            _db.Update(huCheckDtl);
        }
           /// <summary>
        /// 生成盘亏单
        /// </summary>
        /// <param name="huPkDtlList"></param>
        /// <param name="huInventoriesDtl"></param>
        private void AddNewHuPkInfo(ref List<HuPkDtl> huPkDtlList, uspHuInventoriesDeatilQry huInventoriesDtl)
        {

            HuPkDtl huPkDtl = new HuPkDtl();
            huPkDtl.InBatchId = huInventoriesDtl.InBatchId;
            huPkDtl.ItemId = huInventoriesDtl.ItemId;
            huPkDtl.RetailPrice = huInventoriesDtl.RetailPrice;
            huPkDtl.StockPrice = huInventoriesDtl.StockPrice;
            huPkDtl.UnitId = huInventoriesDtl.UnitId;
            // The quantity is stored unsigned. For example, a PkNum of -3 or 3 both give a DrugNum
            // of 3.
            huPkDtl.DrugNum = Math.Abs(huInventoriesDtl.PkNum);
            huPkDtlList.Add(huPkDtl);

        }
        /// <summary>
        /// 生成盘盈单
        /// </summary>
        /// <param name="huPydtlList"></param>
        /// <param name="huInventoriesDeatil"></param>
        private void AddNewHuPyInfo(ref List<HuPydtl> huPydtlList, uspHuInventoriesDeatilQry huInventoriesDeatil)
        {
            HuPydtl huPydtl = new HuPydtl();
            huPydtl.InBatchId = huInventoriesDeatil.InBatchId;
            huPydtl.ItemId = huInventoriesDeatil.ItemId;
            huPydtl.RetailPrice = huInventoriesDeatil.RetailPrice;
            huPydtl.StockPrice = huInventoriesDeatil.StockPrice;
            huPydtl.UnitId = huInventoriesDeatil.UnitId;
            // As in the loss detail, the absolute value of PkNum is used.
            huPydtl.DrugNum = Math.Abs(huInventoriesDeatil.PkNum);
            huPydtlList.Add(huPydtl);
        }

        /// <summary>
        /// 更新库存表和保存出入库日志
        /// </summary>
        /// <param name="huPkInfo"></param>
        /// <param name="huInventoriesDtl"></param>
        private void SaveHuStoresAndStoreLog(HuPk huPkInfo, uspHuInventoriesDeatilQry huInventoriesDtl)
        {
            HuStoreLog huStoreLog = new HuStoreLog();
            HuStores huStoreModel = new HuStores();
            List<HuStoreLog> huStoreLogList = new List<HuStoreLog>();
            // The batch is loaded by InBatchId, and its current StockNum becomes the log's
            // before-value.
            huStoreModel = _db.GetModelByID<HuStores>(huInventoriesDtl.InBatchId);
            huStoreLog.HappenTime = _db.GetServerTime();
            huStoreLog.ItemId = huStoreModel.ItemId;
            huStoreLog.BarCode = huStoreModel.BarCode;
            huStoreLog.HouseId = huStoreModel.HouseId;
            huStoreLog.BeforeStockNum = huStoreModel.StockNum;
            // With a StockNum of 10 and a PkNum of -3, AfterStockNum is 10 - 3 = 7.
            huStoreLog.AfterStockNum =  huStoreModel.StockNum - Math.Abs(huInventoriesDtl.PkNum);
            // HappenNum keeps PkNum with its original sign, while every stock figure uses its
            // absolute value.
            huStoreLog.HappenNum = huInventoriesDtl.PkNum;
            huStoreLog.RetailPrice = huStoreModel.RetailPrice;
            huStoreLog.StockPrice = huStoreModel.StockPrice;
            huStoreLog.UnitId = huStoreModel.UnitId;
            huStoreLog.BillNo = huPkInfo.BillNo;
            huStoreLog.Memo = "盘亏出库";
            HuRmCommonServices huRmCommonService = new HuRmCommonServices();
            // The item's total stock in the bill's house is read before this batch is saved,
            // giving the before and after totals. For example, a total of 50 becomes 47 for the
            // case above.
            double TotalStockNum = huRmCommonService.GetHuStockNum(huStoreModel.ItemId, huPkInfo.HouseId);
            huStoreLog.BeforeTotalStockNum = TotalStockNum;
            huStoreLog.AfterTotalStockNum = TotalStockNum - Math.Abs(huInventoriesDtl.PkNum);
            huStoreLog.LsActType = (int)HuRmBillTypeCodeEnum.出库;
            // The in-memory stock is lowered by the same amount that was logged, so the saved row
            // matches AfterStockNum.
            huStoreModel.StockNum = huStoreModel.StockNum - Math.Abs(huInventoriesDtl.PkNum);
            // When a loss brings the batch to exactly zero, the batch and its check detail are
            // marked balanced; the gain overload has no such step.
            if (huStoreModel.StockNum == 0)
            {
                huStoreModel.IsBalance = true;
                HuCheckDtl huCheckDtl = new HuCheckDtl();
                huCheckDtl = huInventoriesDtl.ConvertTo<HuCheckDtl>();
                huCheckDtl.IsBalance = true;
                _db.Update(huCheckDtl);
            }
            huStoreLogList.Add(huStoreLog);
            huStoreModel.IsModify = true;
            // The updated HuStores row and its single log entry are saved together, linked by
            // InBatchId.
            int n = _db.SaveChild<HuStores, HuStoreLog>(huStoreModel, huStoreLogList, "InBatchId", false);
        }

        /// <summary>
        /// This mirrors the loss overload but adds the quantity, tags the log as an inbound entry
        /// and takes its BillNo from the HuPy header.
        /// </summary>
        private void SaveHuStoresAndStoreLog(HuPy huPyInfo, uspHuInventoriesDeatilQry huInventoriesDtl)
        {
            HuStoreLog huStoreLog = new HuStoreLog();
            HuStores huStoreModel = new HuStores();
            List<HuStoreLog> huStoreLogList = new List<HuStoreLog>();
            huStoreModel = _db.GetModelByID<HuStores>(huInventoriesDtl.InBatchId);
            huStoreLog.HappenTime = _db.GetServerTime();
            huStoreLog.ItemId = huStoreModel.ItemId;
            huStoreLog.BarCode = huStoreModel.BarCode;
            huStoreLog.HouseId = huStoreModel.HouseId;
            huStoreLog.BeforeStockNum = huStoreModel.StockNum;
            // With a StockNum of 4 and a PkNum of 2, AfterStockNum is 6.
            huStoreLog.AfterStockNum = huStoreModel.StockNum + Math.Abs(huInventoriesDtl.PkNum);
            huStoreLog.HappenNum = huInventoriesDtl.PkNum;
            huStoreLog.RetailPrice = huStoreModel.RetailPrice;
            huStoreLog.StockPrice = huStoreModel.StockPrice;
            huStoreLog.UnitId = huStoreModel.UnitId;
            huStoreLog.BillNo = huPyInfo.BillNo;
            huStoreLog.Memo = "盘盈入库";
            HuRmCommonServices huRmCommonService = new HuRmCommonServices();
            double TotalStockNum = huRmCommonService.GetHuStockNum(huStoreModel.ItemId, huPyInfo.HouseId);
            huStoreLog.BeforeTotalStockNum = TotalStockNum;
            // The item's house-wide total rises by the same absolute amount as the batch.
            huStoreLog.AfterTotalStockNum = TotalStockNum + Math.Abs(huInventoriesDtl.PkNum);
            huStoreLog.LsActType = (int)HuRmBillTypeCodeEnum.入库;
            // No balance check follows, because adding stock never brings the batch down to zero
            // here.
            huStoreModel.StockNum = huStoreModel.StockNum + Math.Abs(huInventoriesDtl.PkNum);
            huStoreLogList.Add(huStoreLog);
            huStoreModel.IsModify = true;
            int n = _db.SaveChild<HuStores, HuStoreLog>(huStoreModel, huStoreLogList, "InBatchId", false);
           
        }
    }
}
