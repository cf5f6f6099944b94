using System;
using System.Collections.Generic;
using System.Linq;
using Obmetra.DataEngine7.DataMigration;
using Obmetra.FrameWork7.Services.ORM;

namespace Obmetra.DataEngine7.Entity
{
    /// <summary>
    /// SqlServer单表数据源（DM_SqlProvider）
    /// </summary>
    [Entity("DM_SqlProvider")]
    public class SqlProviderEntity
    {
        [Field("Code", IsPrimaryKey = true)]
        public string Code { get; set; }
        [Field("DbKey")]
        public string DbKey { get; set; }
        [Field("Sql")]
        public string Sql { get; set; }
        [Field("TableName")]
        public string TableName { get; set; }
        [Field("TableContent")]
        public string TableContent { get; set; }

        private IList<SqlProviderFieldEntity> _fields;

        /// <summary>
        /// 首次读取时从库中取出
        /// </summary>
        public IList<SqlProviderFieldEntity> Fields
        {
            get { return _fields ??= MigrationCommon.GetDbProvider().GetQuery<SqlProviderFieldEntity>().Where(a => a.ParentCode == this.Code).ToList(); }
            set { _fields = value; }
        }
    }

    /// <summary>
    /// SqlServer数据源字段（DM_SqlProviderField）
    /// </summary>
    [Entity("DM_SqlProviderField")]
    public class SqlProviderFieldEntity
    {
        [Field("SubKey", IsPrimaryKey = true)]
        public string SubKey { get; set; }
        /// <summary>
        /// 所属数据源编号或表的 KeyId
        /// </summary>
        [Field("ParentCode")]
        public string ParentCode { get; set; }
        [Field("FieldName")]
        public string FieldName { get; set; }
        [Field("Comment")]
        public string Comment { get; set; }
        [Field("DataType")]
        public string DataType { get; set; }
        [Field("Length")]
        public int Length { get; set; }
        [Field("CanNull")]
        public bool CanNull { get; set; }
        [Field("IsPrimaryKey")]
        public bool IsPrimaryKey { get; set; }
        [Field("IsAuto")]
        public bool IsAuto { get; set; }
    }

    /// <summary>
    /// SqlServer多表数据源（DM_MultSqlProvider）
    /// </summary>
    [Entity("DM_MultSqlProvider")]
    public class MultSqlProviderEntity
    {
        [Field("Code", IsPrimaryKey = true)]
        public string Code { get; set; }
        [Field("DbKey")]
        public string DbKey { get; set; }

        private IList<MultSqlProviderPackEntity> _packs;

        /// <summary>
        /// 首次读取时从库中取出
        /// </summary>
        public IList<MultSqlProviderPackEntity> Packs
        {
            get { return _packs ??= MigrationCommon.GetDbProvider().GetQuery<MultSqlProviderPackEntity>().Where(a => a.Code == this.Code).ToList(); }
            set { _packs = value; }
        }
    }

    /// <summary>
    /// SqlServer多表数据源的取数包（DM_MultSqlProviderPack）
    /// </summary>
    [Entity("DM_MultSqlProviderPack")]
    public class MultSqlProviderPackEntity
    {
        [Field("PackId", IsPrimaryKey = true)]
        public string PackId { get; set; }
        [Field("Code")]
        public string Code { get; set; }
        [Field("Sql")]
        public string Sql { get; set; }

        private IList<MultSqlProviderTableEntity> _tables;

        /// <summary>
        /// 首次读取时从库中取出
        /// </summary>
        public IList<MultSqlProviderTableEntity> Tables
        {
            get { return _tables ??= MigrationCommon.GetDbProvider().GetQuery<MultSqlProviderTableEntity>().Where(a => a.PackId == this.PackId).OrderBy(a => a.Sequence).ToList(); }
            set { _tables = value; }
        }
    }

    /// <summary>
    /// SqlServer取数包的结果表（DM_MultSqlProviderTable）
    /// </summary>
    [Entity("DM_MultSqlProviderTable")]
    public class MultSqlProviderTableEntity
    {
        [Field("KeyId", IsPrimaryKey = true)]
        public string KeyId { get; set; }
        [Field("PackId")]
        public string PackId { get; set; }
        /// <summary>
        /// 在数据源所有表中的顺序
        /// </summary>
        [Field("Sequence")]
        public int Sequence { get; set; }
        [Field("TableName")]
        public string TableName { get; set; }
        [Field("TableContent")]
        public string TableContent { get; set; }

        private IList<SqlProviderFieldEntity> _fields;

        /// <summary>
        /// 首次读取时从库中取出
        /// </summary>
        public IList<SqlProviderFieldEntity> Fields
        {
            get { return _fields ??= MigrationCommon.GetDbProvider().GetQuery<SqlProviderFieldEntity>().Where(a => a.ParentCode == this.KeyId).ToList(); }
            set { _fields = value; }
        }
    }

    /// <summary>
    /// SqlServer单表目标源：TableName 为目标表，MappingKey 为源数据中的主键字段（DM_SqlOperator）
    /// </summary>
    [Entity("DM_SqlOperator")]
    public class SqlOperatorEntity : OperatorEntityBase<SqlFieldMappingEntity>
    {
    }

    /// <summary>
    /// SqlServer多表目标源的表对应：MappingTable 为源表，TableName 为目标表（DM_SqlTableMapping）
    /// </summary>
    [Entity("DM_SqlTableMapping")]
    public class SqlTableMappingEntity : TableMappingEntityBase<SqlFieldMappingEntity>
    {
    }

    /// <summary>
    /// SqlServer字段对应：FieldName 为目标字段，MappingField 为源字段（DM_SqlFieldMapping）
    /// </summary>
    [Entity("DM_SqlFieldMapping")]
    public class SqlFieldMappingEntity : FieldMappingEntityBase
    {
    }

    /// <summary>
    /// SqlServer补偿数据：导数失败的行及其语句（DM_SqlCommpensate）
    /// </summary>
    [Entity("DM_SqlCommpensate")]
    public class SqlCommpensateEntity
    {
        [Field("KeyId", IsPrimaryKey = true)]
        public string KeyId { get; set; }
        [Field("OperatorCode")]
        public string OperatorCode { get; set; }
        [Field("RunId")]
        public string RunId { get; set; }
        [Field("Sql")]
        public string Sql { get; set; }
        [Field("TableName")]
        public string TableName { get; set; }
        [Field("Xml")]
        public string Xml { get; set; }
        [Field("XmlSchema")]
        public string XmlSchema { get; set; }
        /// <summary>
        /// 主表补偿数据的 KeyId（从表数据才有）
        /// </summary>
        [Field("ParentId")]
        public string ParentId { get; set; }
    }

    /// <summary>
    /// 已处理的SqlServer补偿数据（DM_SqlCommpensateBackup）
    /// </summary>
    [Entity("DM_SqlCommpensateBackup")]
    public class SqlCommpensateBackupEntity
    {
        [Field("KeyId", IsPrimaryKey = true)]
        public string KeyId { get; set; }
        [Field("OperatorCode")]
        public string OperatorCode { get; set; }
        [Field("RunId")]
        public string RunId { get; set; }
        [Field("Sql")]
        public string Sql { get; set; }
        [Field("TableName")]
        public string TableName { get; set; }
        [Field("Xml")]
        public string Xml { get; set; }
        [Field("XmlSchema")]
        public string XmlSchema { get; set; }
        /// <summary>
        /// 主表补偿数据的 KeyId（从表数据才有）
        /// </summary>
        [Field("ParentId")]
        public string ParentId { get; set; }
        [Field("HandledTime")]
        public DateTime HandledTime { get; set; }
    }
}
