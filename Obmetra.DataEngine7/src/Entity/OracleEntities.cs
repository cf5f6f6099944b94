using System;
using System.Collections.Generic;
using System.Linq;
using Obmetra.DataEngine7.DataMigration;
using Obmetra.FrameWork7.Services.ORM;

namespace Obmetra.DataEngine7.Entity
{
    /// <summary>
    /// Oracle单表数据源（DM_OracleProvider）
    /// </summary>
    [Entity("DM_OracleProvider")]
    public class OracleProviderEntity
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

        private IList<OracleProviderFieldEntity> _fields;

        /// <summary>
        /// 首次读取时从库中取出
        /// </summary>
        public IList<OracleProviderFieldEntity> Fields
        {
            get { return _fields ??= MigrationCommon.GetDbProvider().GetQuery<OracleProviderFieldEntity>().Where(a => a.ParentCode == this.Code).ToList(); }
            set { _fields = value; }
        }
    }

    /// <summary>
    /// Oracle数据源字段（DM_OracleProviderField）
    /// </summary>
    [Entity("DM_OracleProviderField")]
    public class OracleProviderFieldEntity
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
    }

    /// <summary>
    /// Oracle多表数据源（DM_MultOracleProvider）
    /// </summary>
    [Entity("DM_MultOracleProvider")]
    public class MultOracleProviderEntity
    {
        [Field("Code", IsPrimaryKey = true)]
        public string Code { get; set; }
        [Field("DbKey")]
        public string DbKey { get; set; }

        private IList<MultOracleProviderPackEntity> _packs;

        /// <summary>
        /// 首次读取时从库中取出
        /// </summary>
        public IList<MultOracleProviderPackEntity> Packs
        {
            get { return _packs ??= MigrationCommon.GetDbProvider().GetQuery<MultOracleProviderPackEntity>().Where(a => a.Code == this.Code).ToList(); }
            set { _packs = value; }
        }
    }

    /// <summary>
    /// Oracle多表数据源的取数包（DM_MultOracleProviderPack）
    /// </summary>
    [Entity("DM_MultOracleProviderPack")]
    public class MultOracleProviderPackEntity
    {
        [Field("PackId", IsPrimaryKey = true)]
        public string PackId { get; set; }
        [Field("Code")]
        public string Code { get; set; }
        [Field("Sql")]
        public string Sql { get; set; }

        private IList<MultOracleProviderTableEntity> _tables;

        /// <summary>
        /// 首次读取时从库中取出
        /// </summary>
        public IList<MultOracleProviderTableEntity> Tables
        {
            get { return _tables ??= MigrationCommon.GetDbProvider().GetQuery<MultOracleProviderTableEntity>().Where(a => a.PackId == this.PackId).OrderBy(a => a.Sequence).ToList(); }
            set { _tables = value; }
        }
    }

    /// <summary>
    /// Oracle取数包的结果表（DM_MultOracleProviderTable）
    /// </summary>
    [Entity("DM_MultOracleProviderTable")]
    public class MultOracleProviderTableEntity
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

        private IList<OracleProviderFieldEntity> _fields;

        /// <summary>
        /// 首次读取时从库中取出
        /// </summary>
        public IList<OracleProviderFieldEntity> Fields
        {
            get { return _fields ??= MigrationCommon.GetDbProvider().GetQuery<OracleProviderFieldEntity>().Where(a => a.ParentCode == this.KeyId).ToList(); }
            set { _fields = value; }
        }
    }

    /// <summary>
    /// Oracle单表目标源：TableName 为目标表，MappingKey 为源数据中的主键字段（DM_OracleOperator）
    /// </summary>
    [Entity("DM_OracleOperator")]
    public class OracleOperatorEntity : OperatorEntityBase<OracleFieldMappingEntity>
    {
    }

    /// <summary>
    /// Oracle多表目标源的表对应：MappingTable 为源表，TableName 为目标表（DM_OracleTableMapping）
    /// </summary>
    [Entity("DM_OracleTableMapping")]
    public class OracleTableMappingEntity : TableMappingEntityBase<OracleFieldMappingEntity>
    {
    }

    /// <summary>
    /// Oracle字段对应：FieldName 为目标字段，MappingField 为源字段（DM_OracleFieldMapping）
    /// </summary>
    [Entity("DM_OracleFieldMapping")]
    public class OracleFieldMappingEntity : FieldMappingEntityBase
    {
    }

    /// <summary>
    /// Oracle多表目标源：从表与关系以 OperatorCode 对应 Code（DM_MultOracleOperator）
    /// </summary>
    [Entity("DM_MultOracleOperator")]
    public class MultOracleOperatorEntity
    {
        [Field("Code", IsPrimaryKey = true)]
        public string Code { get; set; }
        [Field("DbKey")]
        public string DbKey { get; set; }
        [Field("PrimaryTable")]
        public string PrimaryTable { get; set; }
        [Field("PrimaryField")]
        public string PrimaryField { get; set; }

        private IList<OracleTableMappingEntity> _tables;

        /// <summary>
        /// 首次读取时从库中取出
        /// </summary>
        public IList<OracleTableMappingEntity> Tables
        {
            get { return _tables ??= MigrationCommon.GetDbProvider().GetQuery<OracleTableMappingEntity>().Where(a => a.OperatorCode == this.Code).ToList(); }
            set { _tables = value; }
        }

        private IList<RalationDetailEntity> _ralations;

        /// <summary>
        /// 首次读取时从库中取出
        /// </summary>
        public IList<RalationDetailEntity> Ralations
        {
            get { return _ralations ??= MigrationCommon.GetDbProvider().GetQuery<RalationDetailEntity>().Where(a => a.OperatorCode == this.Code).ToList(); }
            set { _ralations = value; }
        }
    }

    /// <summary>
    /// Oracle补偿数据：导数失败的行及其语句（DM_OracleCommpensate）
    /// </summary>
    [Entity("DM_OracleCommpensate")]
    public class OracleCommpensateEntity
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
    }
}
