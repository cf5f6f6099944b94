using System.Collections.Generic;
using AlneDor.Model.Custom;
using AlneDor.Model;

namespace AlneDor.IServices.HuRmSystem
{
    /// <summary>
    /// 医材公共服务接口
    /// </summary>
    public interface IServicesHuRmCommon
    {
        double GetHuStockNum(int itemID, int houseID);
        List<uspHuStoreUnderLineWarningQry> GetuspHuStoreUnderLineWarning(int HospitalId);
        List<RptQSBillInfoQry> GetQSBillDtlQry(int houseId);
        List<uspHuStoreUnderLineWarningQry> GetuspAllItemStoreUnderLineWarning(int HospitalId, List<RptQSBillInfoQry> qsBillInfoQryList);
        List<BsItem> GetItems(int feeMzId, int locationId);
    }
}
