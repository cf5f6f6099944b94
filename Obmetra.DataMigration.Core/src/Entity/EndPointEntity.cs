using System.Collections.Generic;
using Obmetra.DataMigration.Core.Util;
using Obmetra.FrameWork7.Services.ORM;

namespace Obmetra.DataMigration.Core.Entity
{
    /// <summary>
    /// 数据库供应商（DM_DataBaseProvider）；ProviderType 为供应商类的全名
    /// </summary>
    [Entity("DM_DataBaseProvider")]
    public class DataBaseProviderEntity
    {
        private TablesRelationEntity _relation;
        private List<DataBaseTableEntity> _tables;

        [Field("Id", IsPrimaryKey = true)]
        public string Id { get; set; }

        [Field("ProviderType")]
        public string ProviderType { get; set; }

        [Field("DBAreaID")]
        public string DBAreaID { get; set; }

        [Field("DBKey")]
        public string DBKey { get; set; }

        [Field("RelationId")]
        public string RelationId { get; set; }

        /// <summary>
        /// 主表与辅助表的关系
        /// </summary>
        public TablesRelationEntity Relation
        {
            get { return MigrationCommon.LazyGet(ref _relation, a => a.Id == this.RelationId); }
            set { _relation = value; }
        }

        /// <summary>
        /// 表
        /// </summary>
        public List<DataBaseTableEntity> Tables
        {
            get { return MigrationCommon.LazyList(ref _tables, a => a.EndPointId == this.Id); }
            set { _tables = value; }
        }
    }

    /// <summary>
    /// 数据库接收者（DM_DataBaseReceiver）；ReceiverType 为接收者类的全名
    /// </summary>
    [Entity("DM_DataBaseReceiver")]
    public class DataBaseReceiverEntity
    {
        private List<DataBaseTableEntity> _tables;

        [Field("Id", IsPrimaryKey = true)]
        public string Id { get; set; }

        [Field("ReceiverType")]
        public string ReceiverType { get; set; }

        [Field("DBAreaID")]
        public string DBAreaID { get; set; }

        [Field("DBKey")]
        public string DBKey { get; set; }

        /// <summary>
        /// 表
        /// </summary>
        public List<DataBaseTableEntity> Tables
        {
            get { return MigrationCommon.LazyList(ref _tables, a => a.EndPointId == this.Id); }
            set { _tables = value; }
        }
    }

    /// <summary>
    /// 主表与辅助表的关系（DM_TablesRelation）
    /// </summary>
    [Entity("DM_TablesRelation")]
    public class TablesRelationEntity
    {
        private List<AssistantTableEntity> _assistantTables;

        [Field("Id", IsPrimaryKey = true)]
        public string Id { get; set; }

        [Field("MainTableName")]
        public string MainTableName { get; set; }

        [Field("RelationPrimaryKey")]
        public string RelationPrimaryKey { get; set; }

        /// <summary>
        /// 辅助表
        /// </summary>
        public List<AssistantTableEntity> AssistantTables
        {
            get { return MigrationCommon.LazyList(ref _assistantTables, a => a.RelationId == this.Id); }
            set { _assistantTables = value; }
        }
    }

    /// <summary>
    /// 辅助表（DM_AssistantTable）
    /// </summary>
    [Entity("DM_AssistantTable")]
    public class AssistantTableEntity
    {
        [Field("Id", IsPrimaryKey = true)]
        public string Id { get; set; }

        [Field("RelationId")]
        public string RelationId { get; set; }

        [Field("TableName")]
        public string TableName { get; set; }

        [Field("ForeignKey")]
        public string ForeignKey { get; set; }
    }

    /// <summary>
    /// 供应商或接收者的表（DM_DataBaseTable）
    /// </summary>
    [Entity("DM_DataBaseTable")]
    public class DataBaseTableEntity
    {
        private List<FieldEntity> _fields;

        [Field("Id", IsPrimaryKey = true)]
        public string Id { get; set; }

        /// <summary>
        /// 所属供应商或接收者的标识
        /// </summary>
        [Field("EndPointId")]
        public string EndPointId { get; set; }

        [Field("Name")]
        public string Name { get; set; }

        /// <summary>
        /// 字段
        /// </summary>
        public List<FieldEntity> Fields
        {
            get { return MigrationCommon.LazyList(ref _fields, a => a.TableId == this.Id); }
            set { _fields = value; }
        }
    }

    /// <summary>
    /// 表的字段（DM_Field）
    /// </summary>
    [Entity("DM_Field")]
    public class FieldEntity
    {
        [Field("Id", IsPrimaryKey = true)]
        public string Id { get; set; }

        [Field("TableId")]
        public string TableId { get; set; }

        [Field("FieldName")]
        public string FieldName { get; set; }

        [Field("DataType")]
        public string DataType { get; set; }

        [Field("CanNull")]
        public bool CanNull { get; set; }

        [Field("IsPrimaryKey")]
        public bool IsPrimaryKey { get; set; }

        [Field("IsAutoIncr")]
        public bool IsAutoIncr { get; set; }
    }

    /// <summary>
    /// 表映射（DM_TableMapping），表以表名指向供应商与接收者的表
    /// </summary>
    [Entity("DM_TableMapping")]
    public class TableMappingEntity
    {
        private List<FieldMappingEntity> _fieldMappings;

        [Field("Id", IsPrimaryKey = true)]
        public string Id { get; set; }

        [Field("MigrObjCode")]
        public string MigrObjCode { get; set; }

        [Field("ProviderTable")]
        public string ProviderTable { get; set; }

        [Field("ReceiverTable")]
        public string ReceiverTable { get; set; }

        /// <summary>
        /// 字段映射
        /// </summary>
        public List<FieldMappingEntity> FieldMappings
        {
            get { return MigrationCommon.LazyList(ref _fieldMappings, a => a.TableMappingId == this.Id); }
            set { _fieldMappings = value; }
        }
    }

    /// <summary>
    /// 字段映射（DM_FieldMapping），字段以字段名指向供应商与接收者的字段
    /// </summary>
    [Entity("DM_FieldMapping")]
    public class FieldMappingEntity
    {
        [Field("Id", IsPrimaryKey = true)]
        public string Id { get; set; }

        [Field("TableMappingId")]
        public string TableMappingId { get; set; }

        /// <summary>
        /// 供应商字段名（没有时由默认值填充）
        /// </summary>
        [Field("ProviderField")]
        public string ProviderField { get; set; }

        [Field("ReceiverField")]
        public string ReceiverField { get; set; }

        [Field("HasDefault")]
        public bool HasDefault { get; set; }

        [Field("DefaultValue")]
        public string DefaultValue { get; set; }

        [Field("IsReceiverEncrypt")]
        public bool IsReceiverEncrypt { get; set; }
    }
}
