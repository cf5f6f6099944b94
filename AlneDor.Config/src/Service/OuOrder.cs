using System.Collections.Generic;
using AlneDor.Model;

namespace AlneDor.Config.Service
{
    /// <summary>
    /// 医嘱（体检套餐）调用
    /// </summary>
    public static class OuOrder
    {
        /// <summary>
        /// 有效的体检套餐，去掉适用性别为 sex 的（sex 为病人的异性）
        /// </summary>
        public static List<TjPackage> GetTjPackageListBySex(string sex)
        {
            return Common.UtilsLocCache.GetCache<TjPackage>(t => t.IsActive && t.Sex != sex, false);
        }
    }
}
