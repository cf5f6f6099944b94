using System.Collections.Generic;
using AlneDor.Model.Custom;

namespace AlneDor.Config.Service
{
    /// <summary>
    /// 字典项目调用
    /// </summary>
    public static class ItemMaster
    {
        public static List<BsCmmonData> GetItemContants(string code, bool isAll)
        {
            throw ServiceMissing.Of("ItemMaster.GetItemContants");
        }
    }
}
