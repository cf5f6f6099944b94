using System;
using System.Collections.Generic;
using System.Linq;
using AlneDor.Model;
using AlneDor.Model.Custom;

namespace AlneDor.Config.Service
{
    /// <summary>
    /// 字典项目调用
    /// </summary>
    public static class ItemMaster
    {
        /// <summary>
        /// 取数据字典（BsDictionary）中某一类的项目，如 "0008" 检查类型；isAll 为 false 时只取有效的
        /// </summary>
        public static List<BsCmmonData> GetItemContants(string code, bool isAll)
        {
            return DBClientService.GetList<BsDictionary>("DictType = @0", Convert.ToInt32(code))
                .Where(t => isAll || t.IsActive)
                .Select(t => new BsCmmonData { ID = t.ID, Code = t.Code, Name = t.Code1 })
                .ToList();
        }
    }
}
