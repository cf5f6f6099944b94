using AlneDor.IBusiness.HuRmSystem;
using AlneDor.Model.Custom;
using AlneDor.Model;
using Proxy_AlneDor.IBusiness.HuRmSystem;
using System.Collections.Generic;
using System;

namespace AlneDor.Config.Business
{
    /// <summary>
    /// 药库盘点业务（IHuRmStoreCheck）的客户端调用
    /// </summary>
    public static class HuRmStoreCheck
    {
        static readonly IHuRmStoreCheck Proxy = new ProxyFor_IHuRmStoreCheck();

        public static int HuAccountInventory(List<uspHuInventoriesDeatilQry> huInventoriesDtlList, HuCheck huCheck, int OperId, int HouseId)
        {
            return Proxy.HuAccountInventory(huInventoriesDtlList, huCheck, OperId, HouseId);
        }
    }
}
