using System.Collections.Generic;
using AlneDor.Model;

namespace AlneDor.Config.Business
{
    /// <summary>
    /// 药房业务调用
    /// </summary>
    public static class DispensaryBusiness
    {
        /// <summary>
        /// 所给协定处方（套餐）的明细项目
        /// </summary>
        public static List<BsItem> GetListAvailabItemByPackages(List<int> xdRpIds)
        {
            return AlneDor.Config.Service.OuCharge.GetXdRpDtlToBsItem().FindAll(t => xdRpIds.Contains(t.XdRpID));
        }
    }
}
