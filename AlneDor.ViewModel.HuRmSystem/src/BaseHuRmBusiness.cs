/*
 * Gives bill pages one shared set of operations over a main record plus its list of detail
 * records, tagged with an EnumHuRmBillTypeCode. Every member forwards its arguments unchanged to
 * the static HuRmBillHelper and returns its result. The class keeps no state of its own. Save,
 * modify, remove, authorize and bill-number lookup are virtual so subclasses can replace them;
 * navigation and numbering are not.
 */
using System.Collections.Generic;
using AlneDor.Config;
using AlneDor.IServices.HuRmSystem;
using AlneDor.Config.Business;
using AlneDor.Model;
using AlneDor.Client.Base;
using AlneDor.Framework.Services;
using AlneDor.Model.EnumDefine;

namespace AlneDor.ViewModel.HuRmSystem
{
    /// <summary>
    /// Both type parameters must derive from BaseModel and have a parameterless constructor.
    /// </summary>
    public abstract class BaseHuRmBusiness<Tmain,Tdetail>:IHuRmBillOperatore<Tmain,Tdetail>
        where Tmain:BaseModel,new()
        where Tdetail:BaseModel,new()
    {
        public virtual int SaveBill(Tmain mainInfo, List<Tdetail> detailList, EnumHuRmBillTypeCode billTypeCode,int houseRoomId)
        {
            return HuRmBillHelper.SaveBill(mainInfo, detailList, billTypeCode,houseRoomId);
        }

        public virtual int ModifyBill(Tmain mainInfo, List<Tdetail> detailList, EnumHuRmBillTypeCode billTypeCode)
        {
            return HuRmBillHelper.ModifyBill(mainInfo, detailList, billTypeCode);
        }

        public virtual int RemoveBill(Tmain mainInfo, List<Tdetail> detailList, EnumHuRmBillTypeCode billTypeCode)
        {
            return HuRmBillHelper.RemoveBill(mainInfo, detailList, billTypeCode);
        }

        /// <summary>
        /// Unlike the other forwarders, this adds an argument the caller does not supply:
        /// UserProfiles.IsWzHouse, read at each call.
        /// </summary>
        public virtual int HuAuthorizeBill(Tmain mainInfo, List<Tdetail> detailList, EnumHuRmBillTypeCode billTypeCode, EnumHuActType huActType, bool isOutHu, string Memo)
        {
            return HuRmBillHelper.HuAuthorizeBill(mainInfo, detailList, billTypeCode, huActType, isOutHu, Memo,UserProfiles.IsWzHouse);
        }

        /// <summary>
        /// The Rm counterpart passes no such extra flag.
        /// </summary>
        public virtual int RmAuthorizeBill(Tmain mainInfo, List<Tdetail> detailList, EnumHuRmBillTypeCode billTypeCode, EnumRmActType RmActType, bool isOutRm, string Memo)
        {
            return HuRmBillHelper.RmAuthorizeBill(mainInfo, detailList, billTypeCode, RmActType, isOutRm, Memo);
        }

        /// <summary>
        /// Not virtual, so subclasses cannot override navigation. Tmain goes to the helper as a
        /// type argument, not as a value.
        /// </summary>
        public int GetNextBillID(EnumHuRmBillTypeCode billTypeCode, KeyValuePair<int, int> TypeToId, int billID)
        {
            return HuRmBillHelper.GetNextBillID<Tmain>(billTypeCode, TypeToId, billID);
        }

        public int GetPreviousBillID(EnumHuRmBillTypeCode billTypeCode, KeyValuePair<int,int> TypeToId, int billID)
        {
            return HuRmBillHelper.GetPreviousBillID<Tmain>(billTypeCode, TypeToId, billID);
        }

        public int GetMaxBillID(EnumHuRmBillTypeCode billTypeCode, int houseRoomID)
        {
            return HuRmBillHelper.GetMaxBillID<Tmain>(billTypeCode, houseRoomID);
        }

        public int GetMinBillID(EnumHuRmBillTypeCode billTypeCode, int houseRoomID)
        {
            return HuRmBillHelper.GetMinBillID<Tmain>(billTypeCode, houseRoomID);
        }

        /// <summary>
        /// Passes no Tmain type argument, unlike the other lookups.
        /// </summary>
        public virtual int GetBillIDForBillNo(string billNo, EnumHuRmBillTypeCode billTypeCode)
        {
            return HuRmBillHelper.GetBillIDForBillNo(billNo, billTypeCode);
        }

        public string BuildNewBillNo(EnumHuRmBillTypeCode billTypeCode, int houseRoomId)
        {
            return HuRmBillHelper.BuildNewBillNo<Tmain>(billTypeCode,houseRoomId);
        }
    }
}
