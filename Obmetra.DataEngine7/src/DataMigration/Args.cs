using System.Collections.Generic;
using System.Data;
using Obmetra.DataEngine7.Entity;
using Obmetra.FrameWork7.Services.ORM;

namespace Obmetra.DataEngine7.DataMigration
{
    /// <summary>
    /// SqlServer数据源参数
    /// </summary>
    public class SqlProviderArgs : ProviderArgs
    {
        private IList<SqlTablePackInfo> _tablePacks = new List<SqlTablePackInfo>();

        /// <summary>
        /// 连接键
        /// </summary>
        public string DbKey { get; set; }

        /// <summary>
        /// 取数语句及其结果表
        /// </summary>
        public IList<SqlTablePackInfo> TablePacks { get { return _tablePacks; } set { _tablePacks = value; } }
    }

    /// <summary>
    /// SqlServer取数包：一段取数语句，其结果集依次为各表
    /// </summary>
    public class SqlTablePackInfo
    {
        private IList<TableInfo> _tables = new List<TableInfo>();

        /// <summary>
        /// 取数语句
        /// </summary>
        public string Sql { get; set; }

        /// <summary>
        /// 结果表
        /// </summary>
        public IList<TableInfo> Tables { get { return _tables; } set { _tables = value; } }
    }

    /// <summary>
    /// Oracle数据源参数
    /// </summary>
    public class OracleProviderArgs : ProviderArgs
    {
        private IList<OracleTablePackInfo> _tablePacks = new List<OracleTablePackInfo>();

        /// <summary>
        /// 连接键
        /// </summary>
        public string DbKey { get; set; }

        /// <summary>
        /// 取数语句及其结果表
        /// </summary>
        public IList<OracleTablePackInfo> TablePacks { get { return _tablePacks; } set { _tablePacks = value; } }
    }

    /// <summary>
    /// Oracle取数包：一段取数语句，其结果集依次为各表
    /// </summary>
    public class OracleTablePackInfo
    {
        private IList<TableInfo> _tables = new List<TableInfo>();

        /// <summary>
        /// 取数语句
        /// </summary>
        public string Sql { get; set; }

        /// <summary>
        /// 结果表
        /// </summary>
        public IList<TableInfo> Tables { get { return _tables; } set { _tables = value; } }
    }

    /// <summary>
    /// 表结构
    /// </summary>
    public class TableInfo
    {
        private IList<FieldInfo> _fields = new List<FieldInfo>();

        /// <summary>
        /// 表名
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 表说明
        /// </summary>
        public string Comment { get; set; }

        /// <summary>
        /// 字段
        /// </summary>
        public IList<FieldInfo> Fields { get { return _fields; } set { _fields = value; } }
    }

    /// <summary>
    /// 字段结构
    /// </summary>
    public class FieldInfo
    {
        public string FieldName { get; set; }
        public string Comment { get; set; }
        public string DataType { get; set; }
        public int Length { get; set; }
        public bool CanNull { get; set; }
        public bool PrimaryKey { get; set; }
    }

    /// <summary>
    /// SqlServer字段结构
    /// </summary>
    public class SqlFieldInfo : FieldInfo
    {
        /// <summary>
        /// 是否自增
        /// </summary>
        public bool IsAuto { get; set; }
    }

    /// <summary>
    /// Oracle字段结构
    /// </summary>
    public class OracleFieldInfo : FieldInfo
    {
    }

    /// <summary>
    /// 字段与字段的对应：FieldName 为目标字段，MappingField 为对应的源字段
    /// </summary>
    public class FieldMappingInfo
    {
        public string FieldName { get; set; }
        public string MappingField { get; set; }
        public string Comment { get; set; }
        public string DataType { get; set; }
        public int Length { get; set; }
        public bool CanNull { get; set; }
        public bool IsAuto { get; set; }
        public bool HasDefault { get; set; }
        public string DefaultValue { get; set; }
    }

    /// <summary>
    /// 目标源参数：连接键、表对应（单表目标源只用第一个）与主从表关系
    /// </summary>
    public class TableOperatorArgs : OperatorArgs
    {
        private IList<TableMappingInfo> _tables = new List<TableMappingInfo>();

        /// <summary>
        /// 连接键
        /// </summary>
        public string DbKey { get; set; }

        /// <summary>
        /// 表对应
        /// </summary>
        public IList<TableMappingInfo> Tables { get { return _tables; } set { _tables = value; } }

        /// <summary>
        /// 主从表关系（多表目标源）
        /// </summary>
        public Ralation Ralation { get; set; }
    }

    /// <summary>
    /// 主从表关系
    /// </summary>
    public class Ralation
    {
        private IList<RalationDetailEntity> _details = new List<RalationDetailEntity>();

        /// <summary>
        /// 主表（源表名）
        /// </summary>
        public string PrimaryTable { get; set; }

        /// <summary>
        /// 主表主键（源字段）
        /// </summary>
        public string PrimaryField { get; set; }

        /// <summary>
        /// 从表及其外键
        /// </summary>
        public IList<RalationDetailEntity> Details { get { return _details; } set { _details = value; } }
    }

    /// <summary>
    /// 命令：语句与参数
    /// </summary>
    public class dbCommand
    {
        private DbParameterCollection _parameters = new DbParameterCollection();

        /// <summary>
        /// 语句
        /// </summary>
        public string strSql { get; set; }

        /// <summary>
        /// 参数
        /// </summary>
        public DbParameterCollection Parameters { get { return _parameters; } set { _parameters = value; } }
    }

    /// <summary>
    /// Oracle多表增量数据：主表行带 KeyId_ 与 Status_
    /// </summary>
    public class MultVariationData
    {
        /// <summary>
        /// 数据
        /// </summary>
        public DataSet ds { get; set; }
    }
}
