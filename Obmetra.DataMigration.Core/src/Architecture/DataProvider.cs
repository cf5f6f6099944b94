using System.Collections.Generic;
using System.Xml.Serialization;

namespace Obmetra.DataMigration.Core.Architecture
{
    /// <summary>
    /// 数据供应商
    /// </summary>
    public abstract class DataProvider : EndPoint
    {
        protected DataProvider()
        {
            Relation = new TablesRelation();
        }

        /// <summary>
        /// 主表与辅助表的关系
        /// </summary>
        public TablesRelation Relation { get; set; }

        /// <summary>
        /// 迁移对像
        /// </summary>
        [XmlIgnore]
        public MigrationObject migrObj { get; set; }

        /// <summary>
        /// 取出要迁移的数据
        /// </summary>
        /// <returns></returns>
        public abstract DataContainer GetData();
    }

    /// <summary>
    /// 主表与辅助表（子表）的关系
    /// </summary>
    public class TablesRelation
    {
        public TablesRelation()
        {
            assistantTables = new List<AssistantTable>();
        }

        /// <summary>
        /// 主表名
        /// </summary>
        public string mainTableName { get; set; }

        /// <summary>
        /// 主表中被辅助表引用的字段（为空时没有辅助表）
        /// </summary>
        public string relationPrimaryKey { get; set; }

        /// <summary>
        /// 辅助表
        /// </summary>
        public List<AssistantTable> assistantTables { get; set; }
    }

    /// <summary>
    /// 辅助表
    /// </summary>
    public class AssistantTable
    {
        /// <summary>
        /// 表名
        /// </summary>
        public string tableName { get; set; }

        /// <summary>
        /// 引用主表的外键字段
        /// </summary>
        public string foreignKey { get; set; }
    }
}
