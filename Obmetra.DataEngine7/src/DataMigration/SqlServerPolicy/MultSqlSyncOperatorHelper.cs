/*
 * Builds and caches SQL Server update-or-insert commands for a master table and its related detail
 * tables, using a stored operator definition and per-table field mappings, and stores rows that
 * failed as compensation records. GetCommand builds each source table's statement on first use,
 * caches the SQL, parameters, mapping and command in _paramsInfoList, and refills the parameter
 * values from each row. GetData gathers one master row's detail rows, and GetClearChildCommand
 * deletes that row's existing detail rows in the destination. Failed master rows are collected in
 * CompensateData. SaveCompensateData then writes each one, with its detail rows, as linked XML
 * records, reading SQL cached by GetCommand.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Text;
using System.Xml;
using Obmetra.DataEngine7.Entity;

namespace Obmetra.DataEngine7.DataMigration.SqlServerPolicy
{
    internal class MultSqlSyncOperatorHelper
    {
        /// <summary>
        /// Empty copy of the master schema, created on first read of CompensateData; callers add
        /// failed master rows to it.
        /// </summary>
        private DataTable _compensateData;
        private readonly SqlOperatorContext _context;
        private DataTable _masterTable;
        private readonly IPolicy _parent;

        private readonly MultSqlOperatorEntity _operator;
        /// <summary>
        /// Keyed by source table name; each entry is filled once by BulidSql and later gets its
        /// command from GetCommand.
        /// </summary>
        private readonly IDictionary<string, SqlParamsInfo> _paramsInfoList;

        public MultSqlSyncOperatorHelper(SqlOperatorContext context, IPolicy parent)
        {
            _compensateData = null;
            _masterTable = null;
            _operator = null;
            _paramsInfoList = new Dictionary<string, SqlParamsInfo>();
            _context = context;
            _parent = parent;
            // The operator definition is looked up by the context's operator code; its
            // PrimaryTable, PrimaryField and Ralations drive every other member.
            _operator = MigrationCommon.GetDal<MultSqlOperatorEntity>().Get(
                where => where.Code == _context.OperatorCode);
        }

        internal DataTable MasterTable
        {
            // The context's Data must be a DataSet here; the master table is found by the
            // operator's PrimaryTable name and cached.
            get { return _masterTable ?? (_masterTable = ((DataSet)_context.Data).Tables[_operator.PrimaryTable]); }
        }

        internal string MasterKey
        {
            get { return _operator.PrimaryField; }
        }

        internal DataSet GetData(DataRow row)
        {
            var sourceData = (DataSet) _context.Data;
            // Clone copies the schema only, so every table starts empty and receives just the
            // matching rows; the master table gets rows only if it is listed in Ralations.
            var dataSet = sourceData.Clone();
            var key = row[_operator.PrimaryField].ToString();
            foreach (RalationDetailEntity item in _operator.Ralations)
            {
                // The key is compared as a quoted literal with single quotes doubled, e.g. key A'1
                // gives the filter ForeignKey = 'A''1'.
                var rows = sourceData.Tables[item.TableName].Select(item.ForeignKey + " = '" + key.Replace("'", "''") + "'");
                foreach (DataRow dr in rows)
                {
                    // Values are copied through ItemArray into a new row because a DataRow can
                    // belong to only one table.
                    dataSet.Tables[item.TableName].Rows.Add(dr.ItemArray);
                }
            }
            return dataSet;
        }

        /// <summary>
        /// Maps a relation's source foreign-key column to its destination column: it returns the
        /// FieldName of the mapping field whose MappingField equals ForeignKey, ignoring case and
        /// outer spaces, or "" when nothing matches.
        /// </summary>
        private string GetForeignKeyName(string tableName)
        {
            foreach (RalationDetailEntity item in _operator.Ralations)
            {
                if (item.TableName == tableName)
                {
                   var entity=MigrationCommon.GetDal<SqlTableMappingEntity>().Get(
                       where=>where.MappingTable==tableName&&where.OperatorCode==_context.OperatorCode);
                    foreach(SqlFieldMappingEntity field in entity.Fields)
                    {
                        // A field with null MappingField is skipped here.
                        if(field.MappingField != null && field.MappingField.ToLower().Trim().Equals(item.ForeignKey.ToLower().Trim()))
                        return field.FieldName;
                    }
                }
            }
            return "";
        }

        /// <summary>
        ///    根据数据行批量设置SQL参数
        /// </summary>    
        private SqlParameter[] BulidParameters(DataRow dr, SqlParamsInfo info)
        {
            // j advances only for fields that pass IsField, so the nth kept field fills the nth
            // parameter created in BulidSql's VALUES loop; both walk Fields in the same order.
            int j = 0;
            foreach (SqlFieldMappingEntity field in info.Entity.Fields)
            {
                if (!IsField(field)) continue;
                // For example, with HasDefault and DefaultValue 0, a DBNull source value becomes
                // 0; with a blank MappingField the row is not read and 0 is used.
                if (field.HasDefault)
                {
                    if (string.IsNullOrWhiteSpace(field.MappingField))
                        info.Parameters[j++].Value = field.DefaultValue;
                    else
                    {
                        object value = dr[field.MappingField];
                        if (value == DBNull.Value) value = field.DefaultValue;
                        info.Parameters[j++].Value = value;
                    }
                }
                else
                {
                    info.Parameters[j++].Value = dr[field.MappingField];
                }
            }
            // These are the same parameter objects the cached command holds, so setting Value here
            // changes what that command sends.
            return info.Parameters;
        }
        private void BulidSql(string tableName)
        {
            var sql = new StringBuilder();
            var parameters = new List<SqlParameter>();
            // Table names are compared ignoring case and outer spaces; only the master table
            // rejects an auto-increment key below.
            bool isMaster = MasterTable.TableName.ToLower().Trim().Equals(tableName.ToLower().Trim());
            var entity = MigrationCommon.GetDal<SqlTableMappingEntity>().Get(where => where.MappingTable == tableName && where.OperatorCode == _context.OperatorCode);
            // With encryption on, the batch first opens the symmetric key so the EncryptByKey
            // calls in SET and VALUES can use it.
            if (((OperatingPolicySetting)_parent).Encrypt) sql.Append(" OPEN SYMMETRIC KEY mbskey_cusdata DECRYPTION BY CERTIFICATE cert_mbs ");
            sql.Append("UPDATE ");
            sql.Append(entity.TableName);
            sql.Append(" SET ");
            foreach (SqlFieldMappingEntity field in entity.Fields)
            {
                if (!IsField(field)) continue;

                // The key column is left out of SET because it is matched in WHERE.
                if (field.MappingField != null && entity.MappingKey.ToLower().Trim().Equals(field.MappingField.ToLower().Trim())) continue;
                sql.Append(" [");
                sql.Append(field.FieldName);
                sql.Append("] = ");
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
            }
            // Drops the trailing comma after the last assignment, e.g. "[B] = @B," becomes "[B] =
            // @B".
            sql.Remove(sql.Length - 1, 1);
            sql.Append(" WHERE ");
            // WHERE uses the first field whose MappingField equals MappingKey; the loop stops at
            // that field.
            foreach (SqlFieldMappingEntity field in entity.Fields)
            {
                if (field.MappingField == null) continue;
                if (entity.MappingKey.ToLower().Trim().Equals(field.MappingField.ToLower().Trim()))
                {
                    if (field.IsAuto && isMaster)
                    {
                        throw new Exception("不能向自增ID为主键的表修改数据！");
                    }
                    sql.Append(field.FieldName);
                    sql.Append(" = @");
                    sql.Append(field.FieldName);
                    break;
                }
            }
            // If the UPDATE changed no row, the INSERT runs. For table T with key A and field B
            // this gives roughly "UPDATE T SET [B] = @B WHERE A = @A if(@@ROWCOUNT=0) INSERT INTO
            // T( [A], [B]) VALUES( @A,@B)".
            sql.Append(" if(@@ROWCOUNT=0) ");
            sql.Append("INSERT INTO ");
            sql.Append(entity.TableName);
            sql.Append("(");
            foreach (SqlFieldMappingEntity field in entity.Fields)
            {
                if (!IsField(field)) continue;
                sql.Append(" [");
                sql.Append(field.FieldName);
                sql.Append("]");
                sql.Append(",");
            }
            sql.Remove(sql.Length - 1, 1);
            sql.Append(")");
            sql.Append(" VALUES( ");
            foreach (SqlFieldMappingEntity field in entity.Fields)
            {
                if (!IsField(field)) continue;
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
                // One parameter per kept field, in Fields order; a parameter such as @A serves
                // both WHERE and VALUES by name.
                var para = new SqlParameter { ParameterName = "@" + field.FieldName };
                parameters.Add(para);
            }
            sql.Remove(sql.Length - 1, 1);
            sql.Append(")");

            var info = new SqlParamsInfo {Sql = sql.ToString(), Parameters = parameters.ToArray(), Entity = entity};

            // Add throws on a duplicate table name; GetCommand checks ContainsKey first, so each
            // table is built once.
            _paramsInfoList.Add(tableName, info);
        }

        internal SqlCommand GetCommand(SqlConnection conn, DataRow dr, string tableName)
        {
            if (!_paramsInfoList.ContainsKey(tableName)) BulidSql(tableName);
            SqlParameter[] parameters = BulidParameters(dr, _paramsInfoList[tableName]);
            // The command is created on the first call for a table and bound to that call's
            // connection; later calls reuse it and only its parameter values change.
            if (_paramsInfoList[tableName].Cmd == null)
            {
                _paramsInfoList[tableName].Cmd = conn.CreateCommand();
                _paramsInfoList[tableName].Cmd.CommandText = _paramsInfoList[tableName].Sql;
                _paramsInfoList[tableName].Cmd.Parameters.AddRange(parameters);
            }

            return _paramsInfoList[tableName].Cmd;
        }

        internal SqlCommand GetClearChildCommand(SqlConnection conn, DataRow dr, string tableName)
        {
            // Unlike GetCommand, this builds a new, uncached command on each call.
            var cmd = conn.CreateCommand();
            var entity = MigrationCommon.GetDal<SqlTableMappingEntity>().Get(where => where.MappingTable == tableName && where.OperatorCode == _context.OperatorCode);
            // Deletes the destination child rows whose foreign-key column equals the master row's
            // primary-field value, which is passed as @P.
            cmd.CommandText = "DELETE FROM " + entity.TableName + " WHERE " + GetForeignKeyName(tableName) + " = @P";
            var p=cmd.CreateParameter();
            p.ParameterName = "@P";
            p.Value = dr[_operator.PrimaryField];
            cmd.Parameters.Add(p);
            return cmd;
        }

        /// <summary>
        /// A field is kept when it is not auto-increment and is either mapped or not nullable;
        /// unmapped non-nullable fields stay so a default value can fill them.
        /// </summary>
        private bool IsField(SqlFieldMappingEntity field)
        {
            if (field.IsAuto) return false;
            if (string.IsNullOrWhiteSpace(field.MappingField) && field.CanNull) return false;
            return true;
        }

        internal DataTable CompensateData
        {
            get { return _compensateData ?? (_compensateData = MasterTable.Clone()); }
        } 

        internal void SaveCompensateData()
        {
            foreach (DataRow row in CompensateData.Rows)
            {
                // Each failed master row is saved alone, as a one-row table with the master
                // schema.
                var tmpData = CompensateData.Clone();
                tmpData.Rows.Add(row.ItemArray);
                // The master table's SQL must already be cached by GetCommand; the returned KeyId
                // becomes the ParentId of this row's detail records.
                var parentId = SaveCompensateTable(_context.OperatorCode, tmpData, _paramsInfoList[MasterTable.TableName].Sql);
                var data = GetData(row);
                foreach(DataTable dt in data.Tables)
                {
                    if (dt.TableName != MasterTable.TableName)
                    {
                        // A detail table with no built SQL is logged and skipped; the remaining
                        // rows are still stored.
                        if(!_paramsInfoList.ContainsKey(dt.TableName))
                        {
                            _context.Log.Write(_context.RunId,_context.ContextId,
                                "编写为："+_context.OperatorCode+"的主从表数据迁移项全部数据迁移失败！请检查源数据是否与目标表匹配",LogType.Error,_context.OperatorCode);
                            continue;
                        }
                        SaveCompensateTable(_context.OperatorCode, dt, _paramsInfoList[dt.TableName].Sql, parentId);
                    }
                }
            }
            // Logged once after the loop, even when CompensateData holds no rows.
            _context.Log.Write(_context.RunId, _context.ContextId, "编号为："+_context.OperatorCode+"执行主从表补偿模式失败,已保存失败数据", LogType.Error, _context.OperatorCode);
        }

        /// <summary>
        /// Stores one compensation record holding the table's data and schema as XML strings, the
        /// SQL that applies them, and a new GUID as KeyId. The KeyId is returned so detail records
        /// can point to it.
        /// </summary>
        private string SaveCompensateTable(string code, DataTable dt, string sql, string parentId=null)
        {
            var sb = new StringBuilder();
            var xw = XmlWriter.Create(sb);
            var ce = new SqlCommpensateEntity
                         {
                             OperatorCode = _context.OperatorCode,
                             Sql = sql,
                             TableName = dt.TableName,
                             KeyId = Guid.NewGuid().ToString(),
                             RunId = _context.RunId,
                             ParentId = parentId
                         };
            dt.WriteXml(xw);
            ce.Xml = sb.ToString();
            var sbs = new StringBuilder();
            var xws = XmlWriter.Create(sbs);
            dt.WriteXmlSchema(xws);
            ce.XmlSchema = sbs.ToString();
            MigrationCommon.GetDal<SqlCommpensateEntity>().Add(ce, false);
            return ce.KeyId;
        }
    }
}
