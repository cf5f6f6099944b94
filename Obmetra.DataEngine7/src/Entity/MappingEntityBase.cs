using System.Collections.Generic;
using System.Linq;
using Obmetra.DataEngine7.DataMigration;
using Obmetra.FrameWork7.Services.ORM;

namespace Obmetra.DataEngine7.Entity
{
    /// <summary>
    /// 单表目标源的列：TableName 为目标表，MappingKey 为源数据中的主键字段；表名由各库的实体给出
    /// </summary>
    public abstract class OperatorEntityBase<TField> where TField : FieldMappingEntityBase
    {
        [Field("Code", IsPrimaryKey = true)]
        public string Code { get; set; }
        [Field("DbKey")]
        public string DbKey { get; set; }
        [Field("MappingTable")]
        public string MappingTable { get; set; }
        [Field("TableName")]
        public string TableName { get; set; }
        [Field("MappingKey")]
        public string MappingKey { get; set; }
        [Field("TableContent")]
        public string TableContent { get; set; }

        private IList<TField> _fields;

        /// <summary>
        /// 首次读取时从库中取出
        /// </summary>
        public IList<TField> Fields
        {
            get { return _fields ??= MigrationCommon.GetDbProvider().GetQuery<TField>().Where(a => a.ParentCode == this.Code).ToList(); }
            set { _fields = value; }
        }
    }

    /// <summary>
    /// 多表目标源的表对应的列：MappingTable 为源表，TableName 为目标表；表名由各库的实体给出
    /// </summary>
    public abstract class TableMappingEntityBase<TField> where TField : FieldMappingEntityBase
    {
        [Field("KeyId", IsPrimaryKey = true)]
        public string KeyId { get; set; }
        [Field("OperatorCode")]
        public string OperatorCode { get; set; }
        [Field("MappingTable")]
        public string MappingTable { get; set; }
        [Field("TableName")]
        public string TableName { get; set; }
        [Field("MappingKey")]
        public string MappingKey { get; set; }
        [Field("TableContent")]
        public string TableContent { get; set; }

        private IList<TField> _fields;

        /// <summary>
        /// 首次读取时从库中取出
        /// </summary>
        public IList<TField> Fields
        {
            get { return _fields ??= MigrationCommon.GetDbProvider().GetQuery<TField>().Where(a => a.ParentCode == this.KeyId).ToList(); }
            set { _fields = value; }
        }
    }

    /// <summary>
    /// 字段对应的列：FieldName 为目标字段，MappingField 为源字段；表名由各库的实体给出
    /// </summary>
    public abstract class FieldMappingEntityBase
    {
        [Field("KeyId", IsPrimaryKey = true)]
        public string KeyId { get; set; }
        /// <summary>
        /// 所属目标源编号或表对应的 KeyId
        /// </summary>
        [Field("ParentCode")]
        public string ParentCode { get; set; }
        [Field("FieldName")]
        public string FieldName { get; set; }
        [Field("MappingField")]
        public string MappingField { get; set; }
        [Field("Comment")]
        public string Comment { get; set; }
        [Field("DataType")]
        public string DataType { get; set; }
        [Field("Length")]
        public int Length { get; set; }
        [Field("CanNull")]
        public bool CanNull { get; set; }
        [Field("IsAuto")]
        public bool IsAuto { get; set; }
        [Field("HasDefault")]
        public bool HasDefault { get; set; }
        [Field("DefaultValue")]
        public string DefaultValue { get; set; }
    }
}
