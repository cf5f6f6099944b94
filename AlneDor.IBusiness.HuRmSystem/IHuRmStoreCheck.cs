using System.Collections.Generic;
using AlneDor.Model;
using AlneDor.Model.Custom;

namespace AlneDor.IBusiness.HuRmSystem
{
    /// <summary>
    /// 医材库存盘点业务接口
    /// </summary>
    public interface IHuRmStoreCheck
    {
        int HuAccountInventory(List<uspHuInventoriesDeatilQry> huInventoriesDtlList, HuCheck huCheck, int OperId, int HouseId);
    }
}
