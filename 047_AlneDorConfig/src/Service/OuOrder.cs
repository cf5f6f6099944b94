using System.Collections.Generic;
using AlneDor.Model;

namespace AlneDor.Config.Service
{
    /// <summary>
    /// 医嘱（体检套餐）调用
    /// </summary>
    public static class OuOrder
    {
        public static List<TjPackage> GetTjPackageListBySex(string sex)
        {
            throw ServiceMissing.Of("OuOrder.GetTjPackageListBySex");
        }
    }
}
