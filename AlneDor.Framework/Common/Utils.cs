using System;
using System.Linq;
using AlneDor.Framework.Services;
using AlneDor.Model;

namespace AlneDor.Framework.Common
{
    /// <summary>
    /// 服务端常用方法（读主数据库）
    /// </summary>
    public static class Utils
    {
        /// <summary>
        /// 系统设置：GblSetting 中 KeyNum 为 key 的 SetValue，没有时为 null
        /// </summary>
        public static string GetSystemSetting(string key)
        {
            GblSetting setting = new DBServiceBase().Get<GblSetting>(t => t.KeyNum == key);
            return setting == null ? null : setting.SetValue;
        }

        /// <summary>
        /// 项目两个单位之间的换算比（BsUnitRatio：1 个 unitId1 等于 DrugRatio 个 unitId2）；单位相同或未设时为 1
        /// </summary>
        public static double GetUnitRatio(int itemId, int unitId1, int unitId2)
        {
            if (unitId1 == unitId2)
                return 1;
            var db = new DBServiceBase();
            BsUnitRatio ratio = db.Get<BsUnitRatio>(t => t.ItemId == itemId && t.UnitId1 == unitId1 && t.UnitId2 == unitId2);
            if (ratio != null && ratio.DrugRatio != 0)
                return ratio.DrugRatio;
            ratio = db.Get<BsUnitRatio>(t => t.ItemId == itemId && t.UnitId1 == unitId2 && t.UnitId2 == unitId1);
            return ratio != null && ratio.DrugRatio != 0 ? 1 / ratio.DrugRatio : 1;
        }

        /// <summary>
        /// 字段变更日志
        /// </summary>
        /// <param name="operType">操作类型（1 新增，2 删除，3 修改）</param>
        /// <param name="module">功能模块</param>
        /// <param name="tableName">表名</param>
        /// <param name="operId">操作员 ID</param>
        /// <param name="operName">操作员</param>
        /// <param name="hostName">主机名</param>
        /// <param name="ip">IP</param>
        /// <param name="time">时间</param>
        /// <param name="content">说明</param>
        /// <param name="pkValue">记录主键</param>
        /// <param name="fieldName">字段</param>
        /// <param name="oldValue">原值</param>
        /// <param name="newValue">新值</param>
        public static LogFieldChanged GetLogFieldChanged(int operType, string module, string tableName, int operId, string operName,
            string hostName, string ip, DateTime time, string content, int pkValue, string fieldName, string oldValue, string newValue)
        {
            return new LogFieldChanged
            {
                OperType = operType,
                TableDesc = module,
                TableName = tableName,
                OperID = operId,
                OperName = operName,
                OperMac = hostName,
                OperIP = ip,
                OperTime = time,
                OperContent = content,
                TablePKFiledName = "ID",
                TablePKValue = pkValue.ToString(),
                FiledNameEnglish = fieldName,
                OldValue = oldValue,
                NewValue = newValue
            };
        }
    }
}
