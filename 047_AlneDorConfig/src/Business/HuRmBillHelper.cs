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

        #region 以EnumHuRmBillTypeCode为单据类型的调用：接口只收HuRmBillTypeCodeEnum，两套单据类型没有对应关系

        public static int SaveBill<Tmain, Tdetail>(Tmain mainInfo, List<Tdetail> detailList, EnumHuRmBillTypeCode billTypeCode, int houseRoomId)
            where Tmain : BaseModel, new()
            where Tdetail : BaseModel, new()
        {
            throw AlneDor.Config.Service.ServiceMissing.Of("IHuRmBillHelper.SaveBill(EnumHuRmBillTypeCode)");
        }

        public static int ModifyBill<Tmain, Tdetail>(Tmain mainInfo, List<Tdetail> detailList, EnumHuRmBillTypeCode billTypeCode)
            where Tmain : BaseModel, new()
            where Tdetail : BaseModel, new()
        {
            throw AlneDor.Config.Service.ServiceMissing.Of("IHuRmBillHelper.ModifyBill(EnumHuRmBillTypeCode)");
        }

        public static int RemoveBill<Tmain, Tdetail>(Tmain mainInfo, List<Tdetail> detailList, EnumHuRmBillTypeCode billTypeCode)
            where Tmain : BaseModel, new()
            where Tdetail : BaseModel, new()
        {
            throw AlneDor.Config.Service.ServiceMissing.Of("IHuRmBillHelper.RemoveBill(EnumHuRmBillTypeCode)");
        }

        public static int HuAuthorizeBill<Tmain, Tdetail>(Tmain mainInfo, List<Tdetail> detailList, EnumHuRmBillTypeCode billTypeCode, EnumHuActType huActType, bool isOutHu, string Memo, bool IsWzHouse)
            where Tmain : BaseModel, new()
            where Tdetail : BaseModel, new()
        {
            throw AlneDor.Config.Service.ServiceMissing.Of("IHuRmBillHelper.HuAuthorizeBill(EnumHuRmBillTypeCode, EnumHuActType)");
        }

        public static int RmAuthorizeBill<Tmain, Tdetail>(Tmain mainInfo, List<Tdetail> detailList, EnumHuRmBillTypeCode billTypeCode, EnumRmActType rmActType, bool isOutRm, string Memo)
            where Tmain : BaseModel, new()
            where Tdetail : BaseModel, new()
        {
            throw AlneDor.Config.Service.ServiceMissing.Of("IHuRmBillHelper.RmAuthorizeBill");
        }

        public static int GetNextBillID<Tmain>(EnumHuRmBillTypeCode billTypeCode, KeyValuePair<int, int> TypeToId, int billID)
            where Tmain : BaseModel, new()
        {
            throw AlneDor.Config.Service.ServiceMissing.Of("IHuRmBillHelper.GetNextBillID(EnumHuRmBillTypeCode)");
        }

        public static int GetPreviousBillID<Tmain>(EnumHuRmBillTypeCode billTypeCode, KeyValuePair<int, int> TypeToId, int billID)
            where Tmain : BaseModel, new()
        {
            throw AlneDor.Config.Service.ServiceMissing.Of("IHuRmBillHelper.GetPreviousBillID(EnumHuRmBillTypeCode)");
        }

        public static int GetMaxBillID<Tmain>(EnumHuRmBillTypeCode billTypeCode, int houseRoomID)
            where Tmain : BaseModel, new()
        {
            throw AlneDor.Config.Service.ServiceMissing.Of("IHuRmBillHelper.GetMaxBillID(EnumHuRmBillTypeCode)");
        }

        public static int GetMinBillID<Tmain>(EnumHuRmBillTypeCode billTypeCode, int houseRoomID)
            where Tmain : BaseModel, new()
        {
            throw AlneDor.Config.Service.ServiceMissing.Of("IHuRmBillHelper.GetMinBillID(EnumHuRmBillTypeCode)");
        }

        public static int GetBillIDForBillNo(string billNo, EnumHuRmBillTypeCode billTypeCode)
        {
            throw AlneDor.Config.Service.ServiceMissing.Of("IHuRmBillHelper.GetBillIDForBillNo(EnumHuRmBillTypeCode)");
        }

        public static string BuildNewBillNo<Tmain>(EnumHuRmBillTypeCode billTypeCode, int houseRoomId)
            where Tmain : BaseModel, new()
        {
            throw AlneDor.Config.Service.ServiceMissing.Of("IHuRmBillHelper.BuildNewBillNo(EnumHuRmBillTypeCode)");
        }

        #endregion
    }
}
