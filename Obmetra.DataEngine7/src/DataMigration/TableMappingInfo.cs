/*
 * Describes how one source table maps to another: the source name and comment, the mapped table
 * and key, and a list of per-field mappings. All properties are unchecked get/set wrappers.
 */
using System.Collections.Generic;

namespace Obmetra.DataEngine7.DataMigration
{
    /// <summary>
    /// 表与表的对应的模式定义
    /// </summary>
    public class TableMappingInfo
    {
        private string _name;
        private string _comment;
        private string _mappingTable;
        private string _mappingKey;
        /// <summary>
        /// Starts as an empty list, so Fields can be enumerated without a null check unless the
        /// setter is given null.
        /// </summary>
        private IList<FieldMappingInfo> _fields = new List<FieldMappingInfo>();

        /// <summary>
        /// 源表名称
        /// </summary>
        public string Name { get { return _name; } set { _name = value; } }

        /// <summary>
        /// 源表注释
        /// </summary>
        public string Comment { get { return _comment; } set { _comment = value; } }
        public string MappingTable { get { return _mappingTable; } set { _mappingTable = value; } }
        public string MappingKey { get { return _mappingKey; } set { _mappingKey = value; } }
        public IList<FieldMappingInfo> Fields { get { return _fields; } set { _fields = value; } }
    }
}
