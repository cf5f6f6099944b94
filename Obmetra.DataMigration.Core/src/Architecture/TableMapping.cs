using System.Collections.Generic;
using System.Linq;

namespace Obmetra.DataMigration.Core.Architecture
{
    /// <summary>
    /// 表映射：供应商表到接收者表
    /// </summary>
    public class TableMapping
    {
        public TableMapping()
        {
            FieldMappings = new List<FieldMapping>();
        }

        /// <summary>
        /// 供应商表
        /// </summary>
        public TableInfo ProviderTable { get; set; }

        /// <summary>
        /// 接收者表
        /// </summary>
        public TableInfo ReceiverTable { get; set; }

        /// <summary>
        /// 字段映射
        /// </summary>
        public List<FieldMapping> FieldMappings { get; set; }

        /// <summary>
        /// 供应商字段所映射的接收者字段
        /// </summary>
        /// <param name="providerFieldName">供应商字段名</param>
        /// <returns></returns>
        public FieldInfo GetReceiverField(string providerFieldName)
        {
            FieldMapping map = FieldMappings.First(f => f.ProviderField != null && f.ProviderField.FieldName == providerFieldName);
            return map.ReceiverField;
        }
    }

    /// <summary>
    /// 字段映射：供应商字段到接收者字段
    /// </summary>
    public class FieldMapping
    {
        /// <summary>
        /// 供应商字段（没有时由默认值填充）
        /// </summary>
        public FieldInfo ProviderField { get; set; }

        /// <summary>
        /// 接收者字段
        /// </summary>
        public FieldInfo ReceiverField { get; set; }

        /// <summary>
        /// 是否有默认值
        /// </summary>
        public bool HasDefault { get; set; }

        /// <summary>
        /// 默认值
        /// </summary>
        public string DefaultValue { get; set; }

        /// <summary>
        /// 接收端是否加密存放
        /// </summary>
        public bool IsReceiverEncrypt { get; set; }
    }
}
