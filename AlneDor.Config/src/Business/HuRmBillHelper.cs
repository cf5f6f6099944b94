using AlneDor.IBusiness.HuRmSystem;
using AlneDor.Model.EnumDefine;
using AlneDor.Model;
using Proxy_AlneDor.IBusiness.HuRmSystem;
using System.Collections.Generic;
using System;

namespace AlneDor.Config.Business
{
    /// <summary>
    /// 药库单据业务（IHuRmBillHelper）的客户端调用
    /// </summary>
    public static class HuRmBillHelper
    {
        static readonly IHuRmBillHelper Proxy = new ProxyFor_IHuRmBillHelper();

        public static int GetMaxBillID<Tmain>(HuRmBillTypeCodeEnum billTypeCode, int houseRoomID) where Tmain : BaseModel, new()
        {
            return Proxy.GetMaxBillID<Tmain>(billTypeCode, houseRoomID);
        }

        public static int GetNextBillID<Tmain>(HuRmBillTypeCodeEnum billTypeCode, KeyValuePair<int, int> TypeToId, int billID) where Tmain : BaseModel, new()
        {
            return Proxy.GetNextBillID<Tmain>(billTypeCode, TypeToId, billID);
        }

        public static int GetPreviousBillID<Tmain>(HuRmBillTypeCodeEnum billTypeCode, KeyValuePair<int, int> TypeToId, int billID) where Tmain : BaseModel, new()
        {
            return Proxy.GetPreviousBillID<Tmain>(billTypeCode, TypeToId, billID);
        }

        public static int HuAuthorizeBill<Tmain, Tdetail>(Tmain mainInfo, List<Tdetail> detailList, HuRmBillTypeCodeEnum billTypeCode, HuActTypeEnum huActType, bool isOutHu, string Memo, bool IsWzHouse) where Tmain : BaseModel, new() where Tdetail : BaseModel, new()
        {
            return Proxy.HuAuthorizeBill<Tmain, Tdetail>(mainInfo, detailList, billTypeCode, huActType, isOutHu, Memo, IsWzHouse);
        }

        public static int HuCancelAuthorizeBill<Tmain, Tdetail>(Tmain mainInfo, List<Tdetail> detailList, HuRmBillTypeCodeEnum billTypeCode, HuActTypeEnum huActType, bool isOutHu, string Memo, bool IsWzHouse) where Tmain : BaseModel, new() where Tdetail : BaseModel, new()
        {
            return Proxy.HuCancelAuthorizeBill<Tmain, Tdetail>(mainInfo, detailList, billTypeCode, huActType, isOutHu, Memo, IsWzHouse);
        }

        public static bool IsAudit<T>(int BillId) where T : BaseModel, new()
        {
            return Proxy.IsAudit<T>(BillId);
        }

        public static int ModifyBill<Tmain, Tdetail>(Tmain mainInfo, List<Tdetail> detailList, HuRmBillTypeCodeEnum billTypeCode) where Tmain : BaseModel, new() where Tdetail : BaseModel, new()
        {
            return Proxy.ModifyBill<Tmain, Tdetail>(mainInfo, detailList, billTypeCode);
        }

        public static int RemoveBill<Tmain, Tdetail>(Tmain mainInfo, List<Tdetail> detailList, HuRmBillTypeCodeEnum billTypeCode) where Tmain : BaseModel, new() where Tdetail : BaseModel, new()
        {
            return Proxy.RemoveBill<Tmain, Tdetail>(mainInfo, detailList, billTypeCode);
        }

        public static int SaveBill<Tmain, Tdetail>(Tmain mainInfo, List<Tdetail> detailList, HuRmBillTypeCodeEnum billTypeCode, int houseRoomId) where Tmain : BaseModel, new() where Tdetail : BaseModel, new()
        {
            return Proxy.SaveBill<Tmain, Tdetail>(mainInfo, detailList, billTypeCode, houseRoomId);
        }

        #region 以EnumHuRmBillTypeCode为单据类型的调用：换成接口的HuRmBillTypeCodeEnum、HuActTypeEnum后调用

        public static int SaveBill<Tmain, Tdetail>(Tmain mainInfo, List<Tdetail> detailList, EnumHuRmBillTypeCode billTypeCode, int houseRoomId)
            where Tmain : BaseModel, new()
            where Tdetail : BaseModel, new()
        {
            return Proxy.SaveBill<Tmain, Tdetail>(mainInfo, detailList, ToBillTypeCode(billTypeCode), houseRoomId);
        }

        public static int ModifyBill<Tmain, Tdetail>(Tmain mainInfo, List<Tdetail> detailList, EnumHuRmBillTypeCode billTypeCode)
            where Tmain : BaseModel, new()
            where Tdetail : BaseModel, new()
        {
            return Proxy.ModifyBill<Tmain, Tdetail>(mainInfo, detailList, ToBillTypeCode(billTypeCode));
        }

        public static int RemoveBill<Tmain, Tdetail>(Tmain mainInfo, List<Tdetail> detailList, EnumHuRmBillTypeCode billTypeCode)
            where Tmain : BaseModel, new()
            where Tdetail : BaseModel, new()
        {
            return Proxy.RemoveBill<Tmain, Tdetail>(mainInfo, detailList, ToBillTypeCode(billTypeCode));
        }

        public static int HuAuthorizeBill<Tmain, Tdetail>(Tmain mainInfo, List<Tdetail> detailList, EnumHuRmBillTypeCode billTypeCode, EnumHuActType huActType, bool isOutHu, string Memo, bool IsWzHouse)
            where Tmain : BaseModel, new()
            where Tdetail : BaseModel, new()
        {
            return Proxy.HuAuthorizeBill<Tmain, Tdetail>(mainInfo, detailList, ToBillTypeCode(billTypeCode), ToActType(huActType), isOutHu, Memo, IsWzHouse);
        }

        public static int HuCancelAuthorizeBill<Tmain, Tdetail>(Tmain mainInfo, List<Tdetail> detailList, EnumHuRmBillTypeCode billTypeCode, EnumHuActType huActType, bool isOutHu, string Memo, bool IsWzHouse)
            where Tmain : BaseModel, new()
            where Tdetail : BaseModel, new()
        {
            return Proxy.HuCancelAuthorizeBill<Tmain, Tdetail>(mainInfo, detailList, ToBillTypeCode(billTypeCode), ToActType(huActType), isOutHu, Memo, IsWzHouse);
        }

        public static int RmAuthorizeBill<Tmain, Tdetail>(Tmain mainInfo, List<Tdetail> detailList, EnumHuRmBillTypeCode billTypeCode, EnumRmActType rmActType, bool isOutRm, string Memo)
            where Tmain : BaseModel, new()
            where Tdetail : BaseModel, new()
        {
            return Proxy.RmAuthorizeBill<Tmain, Tdetail>(mainInfo, detailList, ToBillTypeCode(billTypeCode), rmActType, isOutRm, Memo);
        }

        public static int GetNextBillID<Tmain>(EnumHuRmBillTypeCode billTypeCode, KeyValuePair<int, int> TypeToId, int billID)
            where Tmain : BaseModel, new()
        {
            return Proxy.GetNextBillID<Tmain>(ToBillTypeCode(billTypeCode), TypeToId, billID);
        }

        public static int GetPreviousBillID<Tmain>(EnumHuRmBillTypeCode billTypeCode, KeyValuePair<int, int> TypeToId, int billID)
            where Tmain : BaseModel, new()
        {
            return Proxy.GetPreviousBillID<Tmain>(ToBillTypeCode(billTypeCode), TypeToId, billID);
        }

        public static int GetMaxBillID<Tmain>(EnumHuRmBillTypeCode billTypeCode, int houseRoomID)
            where Tmain : BaseModel, new()
        {
            return Proxy.GetMaxBillID<Tmain>(ToBillTypeCode(billTypeCode), houseRoomID);
        }

        public static int GetMinBillID<Tmain>(EnumHuRmBillTypeCode billTypeCode, int houseRoomID)
            where Tmain : BaseModel, new()
        {
            return Proxy.GetMinBillID<Tmain>(ToBillTypeCode(billTypeCode), houseRoomID);
        }

        public static int GetBillIDForBillNo(string billNo, EnumHuRmBillTypeCode billTypeCode)
        {
            return Proxy.GetBillIDForBillNo(billNo, ToBillTypeCode(billTypeCode));
        }

        public static string BuildNewBillNo<Tmain>(EnumHuRmBillTypeCode billTypeCode, int houseRoomId)
            where Tmain : BaseModel, new()
        {
            return Proxy.BuildNewBillNo<Tmain>(ToBillTypeCode(billTypeCode), houseRoomId);
        }

        /// <summary>
        /// 单据类型：入库、出库、退货、退库、报损、申领、采购计划、调拨、其他入库、盘点
        /// </summary>
        private static HuRmBillTypeCodeEnum ToBillTypeCode(EnumHuRmBillTypeCode billTypeCode)
        {
            switch (billTypeCode)
            {
                case EnumHuRmBillTypeCode.RK: return HuRmBillTypeCodeEnum.HuStock;
                case EnumHuRmBillTypeCode.CK: return HuRmBillTypeCodeEnum.HuOut;
                case EnumHuRmBillTypeCode.TH: return HuRmBillTypeCodeEnum.HuBack;
                case EnumHuRmBillTypeCode.TK: return HuRmBillTypeCodeEnum.RmApplyBackDrug;
                case EnumHuRmBillTypeCode.BS:
                case EnumHuRmBillTypeCode.报损单: return HuRmBillTypeCodeEnum.HuBS;
                case EnumHuRmBillTypeCode.FQ: return HuRmBillTypeCodeEnum.RmAppyDrug;
                case EnumHuRmBillTypeCode.CGJH: return HuRmBillTypeCodeEnum.HuStockReq;
                case EnumHuRmBillTypeCode.QC: return HuRmBillTypeCodeEnum.调拨单;
                case EnumHuRmBillTypeCode.OT: return HuRmBillTypeCodeEnum.HuQt;
                case EnumHuRmBillTypeCode.YK: return HuRmBillTypeCodeEnum.HuCheck;
                default: throw new ArgumentOutOfRangeException("billTypeCode", billTypeCode, null);
            }
        }

        /// <summary>
        /// 库存操作类型（记入库存流水）
        /// </summary>
        private static HuActTypeEnum ToActType(EnumHuActType huActType)
        {
            switch (huActType)
            {
                case EnumHuActType.HuIn:
                case EnumHuActType.In: return HuActTypeEnum.入库单;
                case EnumHuActType.Out: return HuActTypeEnum.管理性支出;
                case EnumHuActType.HuOut:
                case EnumHuActType.出库: return HuActTypeEnum.出库单;
                case EnumHuActType.HuBackOut:
                case EnumHuActType.BuildCheck: return HuActTypeEnum.退库单;
                case EnumHuActType.RmApplbackOut:
                case EnumHuActType.StoresBackout: return HuActTypeEnum.院内退药单;
                case EnumHuActType.HuLoseOut: return HuActTypeEnum.报损报溢;
                case EnumHuActType.HuCHOut: return HuActTypeEnum.调拨入库;
                default: throw new ArgumentOutOfRangeException("huActType", huActType, null);
            }
        }

        #endregion
    }
}
