using System.Collections.Generic;
using AlneDor.Model;

namespace AlneDor.Config.Business
{
    /// <summary>
    /// 药房业务调用
    /// </summary>
    public static class DispensaryBusiness
    {
        public static List<BsItem> GetListAvailabItemByPackages(List<int> xdRpIds)
        {
            throw AlneDor.Config.Service.ServiceMissing.Of("DispensaryBusiness.GetListAvailabItemByPackages");
        }
    }
}
