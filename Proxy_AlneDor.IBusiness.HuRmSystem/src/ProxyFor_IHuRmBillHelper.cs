/*
 * Implements the bill-helper interface by passing every call to TheReQuseter.RequseteWeb. Each
 * method builds an object list from its parameters in declared order. It names the target by the
 * interface's full name and a method string that keeps the generic parameter names, such as
 * SaveBill<Tmain,Tdetail>. It attaches the assembly-qualified names of its type arguments and
 * casts the returned object to the declared result type. The class keeps no state between calls,
 * and each request uses whatever URL GetOneUrl() returns at that moment.
 */
using System.Collections.Generic;
using WebBridgeEndpoint;
using AlneDor.Model;
using AlneDor.Model.EnumDefine;
using AlneDor.Model.Parameter;

namespace Proxy_AlneDor.IBusiness.HuRmSystem
{
    public partial class ProxyFor_IHuRmBillHelper : ProxyBase, AlneDor.IBusiness.HuRmSystem.IHuRmBillHelper
    {
        /// <summary>
        /// Sends the main record, its detail rows, the bill type and houseRoomId, and returns the
        /// int that comes back. houseRoomId is the one argument that ModifyBill and RemoveBill do
        /// not send.
        /// </summary>
        public int SaveBill<Tmain, Tdetail>(Tmain mainInfo, List<Tdetail> detailList, AlneDor.Model.EnumDefine.HuRmBillTypeCodeEnum billTypeCode, int houseRoomId)
            where Tmain : AlneDor.Model.BaseModel, new()
            where Tdetail : AlneDor.Model.BaseModel, new()
        {
            List<object> obj = new List<object>();
            // The list is positional, so reordering these Add calls changes the order of the
            // values sent.
            obj.Add(mainInfo);
            obj.Add(detailList);
            obj.Add(billTypeCode);
            obj.Add(houseRoomId);

            // Type names follow the order in the method string, Tmain first and Tdetail second, so
            // the array's two entries line up with the two generic parameters named there.
            string[] GenericTypes = new string[2] { typeof(Tmain).AssemblyQualifiedName, typeof(Tdetail).AssemblyQualifiedName };
            // The reply is unboxed to int. A null reply throws NullReferenceException and a
            // non-int reply throws InvalidCastException; neither yields 0.
            return (int)TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey, "AlneDor.IBusiness.HuRmSystem.IHuRmBillHelper", "SaveBill<Tmain,Tdetail>", obj, GenericTypes, GetOneUrl());
        }

        /// <summary>
        /// Sends the same payload as SaveBill without the house-room id. Its arguments match
        /// RemoveBill's exactly, and only the method string tells the two calls apart.
        /// </summary>
        public int ModifyBill<Tmain, Tdetail>(Tmain mainInfo, List<Tdetail> detailList, AlneDor.Model.EnumDefine.HuRmBillTypeCodeEnum billTypeCode)
            where Tmain : AlneDor.Model.BaseModel, new()
            where Tdetail : AlneDor.Model.BaseModel, new()
        {
            List<object> obj = new List<object>();
            obj.Add(mainInfo);
            obj.Add(detailList);
            obj.Add(billTypeCode);

            string[] GenericTypes = new string[2] { typeof(Tmain).AssemblyQualifiedName, typeof(Tdetail).AssemblyQualifiedName };
            return (int)TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey, "AlneDor.IBusiness.HuRmSystem.IHuRmBillHelper", "ModifyBill<Tmain,Tdetail>", obj, GenericTypes, GetOneUrl());
        }

        public int RemoveBill<Tmain, Tdetail>(Tmain mainInfo, List<Tdetail> detailList, AlneDor.Model.EnumDefine.HuRmBillTypeCodeEnum billTypeCode)
            where Tmain : AlneDor.Model.BaseModel, new()
            where Tdetail : AlneDor.Model.BaseModel, new()
        {
            List<object> obj = new List<object>();
            obj.Add(mainInfo);
            obj.Add(detailList);
            obj.Add(billTypeCode);

            string[] GenericTypes = new string[2] { typeof(Tmain).AssemblyQualifiedName, typeof(Tdetail).AssemblyQualifiedName };
            return (int)TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey, "AlneDor.IBusiness.HuRmSystem.IHuRmBillHelper", "RemoveBill<Tmain,Tdetail>", obj, GenericTypes, GetOneUrl());
        }

        /// <summary>
        /// Sends seven values: the main record, the detail rows and the bill type, then huActType,
        /// isOutHu, Memo and IsWzHouse. HuCancelAuthorizeBill has the same signature and payload,
        /// and only the method string differs.
        /// </summary>
        public int HuAuthorizeBill<Tmain, Tdetail>(Tmain mainInfo, List<Tdetail> detailList, 
            AlneDor.Model.EnumDefine.HuRmBillTypeCodeEnum billTypeCode, HuActTypeEnum huActType, bool isOutHu, string Memo, bool IsWzHouse)
            where Tmain : AlneDor.Model.BaseModel, new()
            where Tdetail : AlneDor.Model.BaseModel, new()
        {
            List<object> obj = new List<object>();
            obj.Add(mainInfo);
            obj.Add(detailList);
            obj.Add(billTypeCode);
            obj.Add(huActType);
            obj.Add(isOutHu);
            // Memo is added as given, so a null Memo becomes a null entry in the list.
            obj.Add(Memo);
            obj.Add(IsWzHouse);

            string[] GenericTypes = new string[2] { typeof(Tmain).AssemblyQualifiedName, typeof(Tdetail).AssemblyQualifiedName };
            return (int)TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey, "AlneDor.IBusiness.HuRmSystem.IHuRmBillHelper", "HuAuthorizeBill<Tmain,Tdetail>", obj, GenericTypes, GetOneUrl());
        }

        public int HuCancelAuthorizeBill<Tmain, Tdetail>(Tmain mainInfo, List<Tdetail> detailList, AlneDor.Model.EnumDefine.HuRmBillTypeCodeEnum billTypeCode, HuActTypeEnum huActType, bool isOutHu, string Memo, bool IsWzHouse)
            where Tmain : AlneDor.Model.BaseModel, new()
            where Tdetail : AlneDor.Model.BaseModel, new()
        {
            List<object> obj = new List<object>();
            obj.Add(mainInfo);
            obj.Add(detailList);
            obj.Add(billTypeCode);
            obj.Add(huActType);
            obj.Add(isOutHu);
            obj.Add(Memo);
            obj.Add(IsWzHouse);

            string[] GenericTypes = new string[2] { typeof(Tmain).AssemblyQualifiedName, typeof(Tdetail).AssemblyQualifiedName };
            return (int)TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey, "AlneDor.IBusiness.HuRmSystem.IHuRmBillHelper", "HuCancelAuthorizeBill<Tmain,Tdetail>", obj, GenericTypes, GetOneUrl());
        }

        /// <summary>
        /// Tmain supplies no argument value. It reaches the request only through the one-entry
        /// GenericTypes array.
        /// </summary>
        public int GetNextBillID<Tmain>(AlneDor.Model.EnumDefine.HuRmBillTypeCodeEnum billTypeCode, KeyValuePair<int, int> TypeToId, int billID)
            where Tmain : AlneDor.Model.BaseModel, new()
        {
            List<object> obj = new List<object>();
            obj.Add(billTypeCode);
            // KeyValuePair<int,int> is a struct, so TypeToId is boxed into the list as a single
            // value that carries both ints.
            obj.Add(TypeToId);
            obj.Add(billID);

            string[] GenericTypes = new string[1] { typeof(Tmain).AssemblyQualifiedName };
            return (int)TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey, "AlneDor.IBusiness.HuRmSystem.IHuRmBillHelper", "GetNextBillID<Tmain>", obj, GenericTypes, GetOneUrl());
        }

        /// <summary>
        /// Sends the same payload as GetNextBillID, and only the method string differs.
        /// </summary>
        public int GetPreviousBillID<Tmain>(AlneDor.Model.EnumDefine.HuRmBillTypeCodeEnum billTypeCode, KeyValuePair<int, int> TypeToId, int billID)
            where Tmain : AlneDor.Model.BaseModel, new()
        {
            List<object> obj = new List<object>();
            obj.Add(billTypeCode);
            obj.Add(TypeToId);
            obj.Add(billID);

            string[] GenericTypes = new string[1] { typeof(Tmain).AssemblyQualifiedName };
            return (int)TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey, "AlneDor.IBusiness.HuRmSystem.IHuRmBillHelper", "GetPreviousBillID<Tmain>", obj, GenericTypes, GetOneUrl());
        }

        /// <summary>
        /// Takes the bill type and a house-room id rather than a current bill id. GetMinBillID
        /// sends the same two values under its own method string.
        /// </summary>
        public int GetMaxBillID<Tmain>(AlneDor.Model.EnumDefine.HuRmBillTypeCodeEnum billTypeCode, int houseRoomID)
            where Tmain : AlneDor.Model.BaseModel, new()
        {
            List<object> obj = new List<object>();
            obj.Add(billTypeCode);
            obj.Add(houseRoomID);

            string[] GenericTypes = new string[1] { typeof(Tmain).AssemblyQualifiedName };
            return (int)TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey, "AlneDor.IBusiness.HuRmSystem.IHuRmBillHelper", "GetMaxBillID<Tmain>", obj, GenericTypes, GetOneUrl());
        }

        public int GetMinBillID<Tmain>(AlneDor.Model.EnumDefine.HuRmBillTypeCodeEnum billTypeCode, int houseRoomID)
            where Tmain : AlneDor.Model.BaseModel, new()
        {
            List<object> obj = new List<object>();
            obj.Add(billTypeCode);
            obj.Add(houseRoomID);

            string[] GenericTypes = new string[1] { typeof(Tmain).AssemblyQualifiedName };
            return (int)TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey, "AlneDor.IBusiness.HuRmSystem.IHuRmBillHelper", "GetMinBillID<Tmain>", obj, GenericTypes, GetOneUrl());
        }
        /// <summary>
        /// This method is not generic, so GenericTypes is null and the method string has no angle
        /// brackets.
        /// </summary>
        public int GetBillIDForBillNo(string billNo, AlneDor.Model.EnumDefine.HuRmBillTypeCodeEnum billTypeCode)
        {
            List<object> obj = new List<object>();
            obj.Add(billNo);
            obj.Add(billTypeCode);

            string[] GenericTypes = null;
            return (int)TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey, "AlneDor.IBusiness.HuRmSystem.IHuRmBillHelper", "GetBillIDForBillNo", obj, GenericTypes, GetOneUrl());
        }
        /// <summary>
        /// The reply is cast to string. Unlike the int-returning methods, a null reply passes
        /// through as null instead of throwing.
        /// </summary>
        public string BuildNewBillNo<Tmain>(AlneDor.Model.EnumDefine.HuRmBillTypeCodeEnum billTypeCode, int houseRoomId)
            where Tmain : AlneDor.Model.BaseModel, new()
        {
            List<object> obj = new List<object>();
            obj.Add(billTypeCode);
            obj.Add(houseRoomId);

            string[] GenericTypes = new string[1] { typeof(Tmain).AssemblyQualifiedName };
            return (string)TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey, "AlneDor.IBusiness.HuRmSystem.IHuRmBillHelper", "BuildNewBillNo<Tmain>", obj, GenericTypes, GetOneUrl());
        }


        /// <summary>
        /// Sends the UserProfilesService object itself as the only argument and discards any reply.
        /// </summary>
        public void SetUserProfiles(UserProfilesService userProfiles)
        {
            List<object> obj = new List<object>();
            obj.Add(userProfiles);

            string[] GenericTypes = null;
            TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey, "AlneDor.IBusiness.HuRmSystem.IHuRmBillHelper", "SetUserProfiles", obj, GenericTypes, GetOneUrl());
        }
        /// <summary>
        /// The type parameter is named T, so the method string must read IsAudit&lt;T&gt;. The
        /// reply is unboxed to bool, so a null reply throws.
        /// </summary>
        public bool IsAudit<T>(int BillId)
            where T : AlneDor.Model.BaseModel, new()
        {
            List<object> obj = new List<object>();
            obj.Add(BillId);

            string[] GenericTypes = new string[1] { typeof(T).AssemblyQualifiedName };
            return (bool)TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey, "AlneDor.IBusiness.HuRmSystem.IHuRmBillHelper", "IsAudit<T>", obj, GenericTypes, GetOneUrl());
        }
    }
}
