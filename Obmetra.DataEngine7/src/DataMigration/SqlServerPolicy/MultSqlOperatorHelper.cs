/*
 * Inserts a master-detail DataSet into SQL Server tables described by stored mapping entities, and
 * saves failed rows as XML compensation records. The operator entity loaded in the constructor
 * names the master table, its key field and the child relations inside the context's DataSet.
 * GetCommand builds and caches one parameterised INSERT per source table and reuses its
 * SqlParameter objects, so each later call only refreshes their values. Callers collect failed
 * master rows in CompensateData. SaveCompensateData then stores each of those rows with its child
 * rows, linked by a generated key, and needs the master table's INSERT to be built first.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Text;
using System.Xml;
using Obmetra.DataEngine7.Entity;
using Obmetra.FrameWork7.Services.ORM;

namespace Obmetra.DataEngine7.DataMigration.SqlServerPolicy
{
    internal class MultSqlOperatorHelper
    {
        private DataTable _compensateData = null;
        private readonly SqlOperatorContext _context;
        private DataTable _masterTable = null;
        private readonly IPolicy _parent;
        private readonly MultSqlOperatorEntity _operator;
        /// <summary>
        /// Built INSERT text, parameters, mapping and command, keyed by source table name and
        /// filled once per table by BulidSql.
        /// </summary>
        private readonly IDictionary<string, SqlParamsInfo> _paramsInfoList = new Dictionary<string, SqlParamsInfo>();

        public MultSqlOperatorHelper(SqlOperatorContext context, IPolicy parent)
        {
            _context = context;
            _parent = parent;
            _operator =
                MigrationCommon.GetDal<MultSqlOperatorEntity>().Get(where => where.Code == _context.OperatorCode);
        }

        internal DataTable MasterTable
        {
            // Taken lazily from the context data, which must be a DataSet, using the operator's
            // primary table name.
            get { return _masterTable ?? (_masterTable = ((DataSet) _context.Data).Tables[_operator.PrimaryTable]); }
        }

        internal string MasterKey
        {
            get { return _operator.PrimaryField; }
        }

        internal DataSet GetData(DataRow row)
        {
            var ds = ((DataSet) _context.Data);
            // Clone copies the schema of every table but no rows, so the result holds only the
            // child rows matched below.
            var result = ds.Clone();

            // Single quotes are doubled for the Select filter string, so a key O'Neil becomes the
            // filter value 'O''Neil'.
            var parentId = row[_operator.PrimaryField].ToString().Replace("'", "''");
            // Only tables named by a relation are filled, so the master table stays empty unless a
            // relation names it.
            foreach (var item in _operator.Ralations)
            {
                var rows = ds.Tables[item.TableName].Select(item.ForeignKey + " = '" + parentId + "'");
                foreach (var row1 in rows)
                {
                    result.Tables[item.TableName].Rows.Add(row1.ItemArray);
                }
            }
            return result;
        }

        internal SqlCommand GetCommand(SqlConnection conn, DataRow dr, string tableName)
        {
            if (!_paramsInfoList.ContainsKey(tableName)) BulidSql(tableName);
            var parameters = BulidParameters(dr, _paramsInfoList[tableName]);
            // The command is created once per table, on the connection passed at the first call.
            // It holds the same parameter array that BulidParameters refills, so later calls only
            // need the value update above.
            if (_paramsInfoList[tableName].Cmd == null)
            {
                var b_cmd = conn.CreateCommand();
                b_cmd.CommandText = _paramsInfoList[tableName].Sql;
                b_cmd.Parameters.AddRange(parameters);
                _paramsInfoList[tableName].Cmd = b_cmd;
            }
            return _paramsInfoList[tableName].Cmd;
        }

        private SqlParameter[] BulidParameters(DataRow dr, SqlParamsInfo info)
        {
            var i = 0;
            // Must walk the fields in the same order and with the same IsField filter as BulidSql,
            // so that index i matches the parameter built for that field.
            foreach (var field in info.Entity.Fields)
            {
                if (!IsField(field)) continue;
                if (field.HasDefault)
                {
                    if (string.IsNullOrWhiteSpace(field.MappingField))
                        info.Parameters[i++].Value = field.DefaultValue;
                    else
                    {
                        var value = dr[field.MappingField];
                        // A DBNull source value is replaced by the field's default. A non-DBNull
                        // value is passed through unchanged.
                        if (value == DBNull.Value) value = field.DefaultValue;
                        info.Parameters[i++].Value = value;
                    }
                }
                else
                {
                    info.Parameters[i++].Value = dr[field.MappingField];
                }
            }
            return info.Parameters;
        }

        private void BulidSql(string tableName)
        {
            var sql = new StringBuilder();
            var parameters = new List<SqlParameter>();
            var entityTable =
                MigrationCommon.GetDal<SqlTableMappingEntity>()
                    .Get(
                        where =>
                            where.OperatorCode == _context.OperatorCode &&
                            where.MappingTable == tableName);
            // With encryption on, the batch first opens the symmetric key via its certificate, so
            // that EncryptByKey below can use it.
            if (((OperatingPolicySetting)_parent).Encrypt) sql.Append("OPEN SYMMETRIC KEY mbskey_cusdata DECRYPTION BY CERTIFICATE cert_mbs ");
            sql.Append("INSERT INTO ");
            sql.Append(entityTable.TableName);
            sql.Append("(");
            foreach (var field in entityTable.Fields)
            {
                if (!IsField(field)) continue;
                sql.Append(" [");
                sql.Append(field.FieldName);
                sql.Append("]");
                sql.Append(",");
            }
            // Drops the trailing comma. For fields Name and Photo this yields "INSERT INTO T(
            // [Name], [Photo])".
            sql.Remove(sql.Length - 1, 1);
            sql.Append(")");
            sql.Append(" VALUES( ");
            foreach (var field in entityTable.Fields)
            {
                if (!IsField(field)) continue;
                // Only varbinary columns are encrypted, and only when the policy's Encrypt flag is
                // set. For example, Photo becomes "EncryptByKey(Key_GUID(...), @Photo)" while
                // other columns stay "@Name".
                if (field.DataType.ToLower().Trim().Equals("varbinary") && ((OperatingPolicySetting)_parent).Encrypt)
                {
                    sql.Append(" EncryptByKey(Key_GUID('mbskey_cusdata'), @");
                    sql.Append(field.FieldName);
                    sql.Append("),");
                }
                else
                {
                    sql.Append("@");
                    sql.Append(field.FieldName);
                    sql.Append(",");
                }
                // Parameters carry only a name here. Their values are set per row by
                // BulidParameters.
                var para = new SqlParameter { ParameterName = "@" + field.FieldName };
                parameters.Add(para);
            }

            sql.Remove(sql.Length - 1, 1);
            sql.Append(")");
            var info = new SqlParamsInfo
            {
                Sql = sql.ToString(),
                Parameters = parameters.ToArray(),
                Entity = entityTable
            };
            _paramsInfoList.Add(tableName, info);
        }

        private bool IsField(SqlFieldMappingEntity field)
        {
            if (field.IsAuto) return false;
            // Identity columns are skipped, as are nullable columns with no source mapping, which
            // are left for the database to fill.
            if (string.IsNullOrWhiteSpace(field.MappingField) && field.CanNull) return false;
            return true;
        }

        internal DataTable CompensateData
        {
            // Cloned from the master table's schema, so rows added here must match the master
            // columns.
            get { return _compensateData ?? (_compensateData = MasterTable.Clone()); }
        }

        internal void SaveCompensateData()
        {
            var keyId = string.Empty;
            foreach (DataRow r in CompensateData.Rows)
            {
                var table = CompensateData.Clone();
                table.Rows.Add(r.ItemArray);
                // Each master row is saved alone with the master INSERT text. The indexer throws
                // KeyNotFoundException if no master command was built.
                keyId = SaveCompensateTable(_context.OperatorCode, table, _paramsInfoList[MasterTable.TableName].Sql);
                var ds = GetData(r);
                foreach (DataTable t in ds.Tables)
                {
                    if (t.TableName == MasterTable.TableName) continue;
                    if (!_paramsInfoList.ContainsKey(t.TableName))
                    {
                        _context.Log.Write(_context.RunId, _context.ContextId, "编写为：" + _context.OperatorCode + "的主从表数据迁移项全部数据迁移失败！请检查源数据是否与目标表匹配", LogType.Error, _context.OperatorCode);
                        // Logs an error and stops: the remaining rows and the final summary log
                        // are skipped.
                        return;
                    }
                    // Child tables are stored with the master record's GUID as ParentId, which
                    // links them to their master row.
                    SaveCompensateTable(_context.OperatorCode, t, _paramsInfoList[t.TableName].Sql, keyId);
                }
            }
            _context.Log.Write(_context.RunId, _context.ContextId, "编号为：" + _context.OperatorCode + "执行主从表补偿模式失败,已保存失败数据", LogType.Error, _context.OperatorCode);
        }

        private string SaveCompensateTable(string code, DataTable dt, string sql, string parentId = null)
        {
            // A new GUID per record becomes its KeyId and is returned, so child records can
            // reference it.
            var guid = System.Guid.NewGuid().ToString();
            var builder = new StringBuilder();
            var xml = XmlWriter.Create(builder);
            var entity = new SqlCommpensateEntity
            {
                OperatorCode = _context.OperatorCode,
                Sql = sql,
                TableName = dt.TableName,
                KeyId = guid,
                RunId = _context.RunId,
                ParentId = parentId
            };
            // Both rows and schema are serialised, so the table can be rebuilt from the stored
            // record later.
            dt.WriteXml(xml);
            entity.Xml = builder.ToString();
            var builder1 = new StringBuilder();
            var xml1 = XmlWriter.Create(builder1);
            dt.WriteXmlSchema(xml1);
            entity.XmlSchema = builder1.ToString();
            MigrationCommon.GetDal<SqlCommpensateEntity>().Add(entity);
            return guid;
        }
    }

    internal class SqlParamsInfo
    {
        internal string Sql { get; set; }
        internal SqlParameter[] Parameters { get; set; }
        internal SqlTableMappingEntity Entity { get; set; }
        internal SqlCommand Cmd { get; set; }
    }
}
