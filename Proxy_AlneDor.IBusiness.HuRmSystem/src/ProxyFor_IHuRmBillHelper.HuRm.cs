using System.Collections.Generic;
using WebBridgeEndpoint;
using AlneDor.Model.EnumDefine;

namespace Proxy_AlneDor.IBusiness.HuRmSystem
{
    public partial class ProxyFor_IHuRmBillHelper
    {
        /// <summary>
        /// 药房单据审核（药房库存的出入）
        /// </summary>
        public int RmAuthorizeBill<Tmain, Tdetail>(Tmain mainInfo, List<Tdetail> detailList, AlneDor.Model.EnumDefine.HuRmBillTypeCodeEnum billTypeCode, EnumRmActType rmActType, bool isOutRm, string Memo)
            where Tmain : AlneDor.Model.BaseModel, new()
            where Tdetail : AlneDor.Model.BaseModel, new()
        {
            List<object> obj = new List<object>();
            obj.Add(mainInfo);
            obj.Add(detailList);
            obj.Add(billTypeCode);
            obj.Add(rmActType);
            obj.Add(isOutRm);
            obj.Add(Memo);

            string[] GenericTypes = new string[2] { typeof(Tmain).AssemblyQualifiedName, typeof(Tdetail).AssemblyQualifiedName };
            return (int)TheReQuseter.RequseteWeb(ApiTypeMap.MapConfigKey, "AlneDor.IBusiness.HuRmSystem.IHuRmBillHelper", "RmAuthorizeBill<Tmain,Tdetail>", obj, GenericTypes, GetOneUrl());
        }
    }
}
