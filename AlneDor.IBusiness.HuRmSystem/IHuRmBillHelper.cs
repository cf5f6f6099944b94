using System.Collections.Generic;
using AlneDor.Model;
using AlneDor.Model.EnumDefine;
using AlneDor.Model.Parameter;

namespace AlneDor.IBusiness.HuRmSystem
{
    /// <summary>
    /// 医材库存单据处理业务接口
    /// </summary>
    public interface IHuRmBillHelper
    {
        int SaveBill<Tmain, Tdetail>(Tmain mainInfo, List<Tdetail> detailList, AlneDor.Model.EnumDefine.HuRmBillTypeCodeEnum billTypeCode, int houseRoomId)
            where Tmain : AlneDor.Model.BaseModel, new()
            where Tdetail : AlneDor.Model.BaseModel, new();
        int ModifyBill<Tmain, Tdetail>(Tmain mainInfo, List<Tdetail> detailList, AlneDor.Model.EnumDefine.HuRmBillTypeCodeEnum billTypeCode)
            where Tmain : AlneDor.Model.BaseModel, new()
            where Tdetail : AlneDor.Model.BaseModel, new();
        int RemoveBill<Tmain, Tdetail>(Tmain mainInfo, List<Tdetail> detailList, AlneDor.Model.EnumDefine.HuRmBillTypeCodeEnum billTypeCode)
            where Tmain : AlneDor.Model.BaseModel, new()
            where Tdetail : AlneDor.Model.BaseModel, new();
        int HuAuthorizeBill<Tmain, Tdetail>(Tmain mainInfo, List<Tdetail> detailList, AlneDor.Model.EnumDefine.HuRmBillTypeCodeEnum billTypeCode, HuActTypeEnum huActType, bool isOutHu, string Memo, bool IsWzHouse)
            where Tmain : AlneDor.Model.BaseModel, new()
            where Tdetail : AlneDor.Model.BaseModel, new();
        int HuCancelAuthorizeBill<Tmain, Tdetail>(Tmain mainInfo, List<Tdetail> detailList, AlneDor.Model.EnumDefine.HuRmBillTypeCodeEnum billTypeCode, HuActTypeEnum huActType, bool isOutHu, string Memo, bool IsWzHouse)
            where Tmain : AlneDor.Model.BaseModel, new()
            where Tdetail : AlneDor.Model.BaseModel, new();
        int RmAuthorizeBill<Tmain, Tdetail>(Tmain mainInfo, List<Tdetail> detailList, AlneDor.Model.EnumDefine.HuRmBillTypeCodeEnum billTypeCode, EnumRmActType rmActType, bool isOutRm, string Memo)
            where Tmain : AlneDor.Model.BaseModel, new()
            where Tdetail : AlneDor.Model.BaseModel, new();
        int GetNextBillID<Tmain>(AlneDor.Model.EnumDefine.HuRmBillTypeCodeEnum billTypeCode, KeyValuePair<int, int> TypeToId, int billID)
            where Tmain : AlneDor.Model.BaseModel, new();
        int GetPreviousBillID<Tmain>(AlneDor.Model.EnumDefine.HuRmBillTypeCodeEnum billTypeCode, KeyValuePair<int, int> TypeToId, int billID)
            where Tmain : AlneDor.Model.BaseModel, new();
        int GetMaxBillID<Tmain>(AlneDor.Model.EnumDefine.HuRmBillTypeCodeEnum billTypeCode, int houseRoomID)
            where Tmain : AlneDor.Model.BaseModel, new();
        int GetMinBillID<Tmain>(AlneDor.Model.EnumDefine.HuRmBillTypeCodeEnum billTypeCode, int houseRoomID)
            where Tmain : AlneDor.Model.BaseModel, new();
        int GetBillIDForBillNo(string billNo, AlneDor.Model.EnumDefine.HuRmBillTypeCodeEnum billTypeCode);
        string BuildNewBillNo<Tmain>(AlneDor.Model.EnumDefine.HuRmBillTypeCodeEnum billTypeCode, int houseRoomId)
            where Tmain : AlneDor.Model.BaseModel, new();
        void SetUserProfiles(UserProfilesService userProfiles);
        bool IsAudit<T>(int BillId)
            where T : AlneDor.Model.BaseModel, new();
    }
}
