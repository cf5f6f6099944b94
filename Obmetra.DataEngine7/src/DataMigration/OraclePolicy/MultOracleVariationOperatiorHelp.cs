/*
 * Builds parameterized Oracle DELETE, INSERT and MERGE commands for one operator's multi-table
 * data set, plus a command that clears child rows by foreign key. The operator entity, loaded once
 * in the constructor from the context's operator code, supplies the primary table, the primary
 * field and the table relations. Each builder looks up the OracleTableMappingEntity for the given
 * mapping table and operator. It then walks the mapped fields through IsField and isValueChecked
 * and binds one ":FieldName" parameter for each field it keeps. The first INSERT or MERGE built
 * for each table is cached with its SQL, parameters and mapping in _paramsInfoListUpdate.
 * MasterTable and GetData cast the context's Data to MultVariationData, so the context must carry
 * that type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Obmetra.DataEngine7.Entity;
using Obmetra.DataEngine7.DataMigration.SqlServerPolicy;
using System.Data;
using Obmetra.FrameWork7.Services.ORM;

namespace Obmetra.DataEngine7.DataMigration.OraclePolicy
{
    internal class MultOracleVariationOperatiorHelp
    {
        private DataTable _compensateData;
        /// <summary>
        /// Supplies the operator code used in every mapping lookup and the data set read by
        /// MasterTable and GetData.
        /// </summary>
        private readonly OracleOperatorContext _context;
        private DataTable _masterTable;
        /// <summary>
        /// Lazy cache behind OpEntity, kept apart from _operator even though both come from the
        /// same lookup.
        /// </summary>
        private MultOracleOperatorEntity _operatorEntity;
        private readonly IPolicy _parent;
        /// <summary>
        /// Loaded in the constructor, so every member that reads PrimaryTable, PrimaryField or
        /// Ralations depends on that lookup having found the operator.
        /// </summary>
        private readonly MultOracleOperatorEntity _operator;
        /// <summary>
        /// Keyed by mapping table name. Only the first command built for a table is stored, because
        /// later builds skip keys that already exist; Parameters refers to that command's
        /// collection.
        /// </summary>
        private readonly IDictionary<string, OracleParamsInfo> _paramsInfoListUpdate;
        private readonly IDictionary<string, OracleParamsInfo> _paramsInfoListDelete;

        public MultOracleVariationOperatiorHelp(OracleOperatorContext context,IPolicy parent)
        {
            _compensateData = null;
            _masterTable = null;
            _context = context;
            _parent = parent;
            _operator = MigrationCommon.GetDal<MultOracleOperatorEntity>().Get(where => where.Code == _context.OperatorCode);
            _paramsInfoListUpdate = new Dictionary<string, OracleParamsInfo>();
            _paramsInfoListDelete = new Dictionary<string, OracleParamsInfo>();
        }

        internal MultOracleOperatorEntity OpEntity
        {
            get
            {
                // The null-coalescing assignment queries only on first access; later calls return
                // the cached entity.
                return _operatorEntity ?? (_operatorEntity = MigrationCommon.GetDal<MultOracleOperatorEntity>()
                                                       .Get(where => where.Code == _context.OperatorCode));
            }
        }

        internal DataTable MasterTable
        {
            get
            {
                // Resolves the table by the operator's PrimaryTable name inside the shared data
                // set and caches it after the first read.
                return _masterTable ?? (_masterTable = ((MultVariationData)_context.Data).ds.Tables[_operator.PrimaryTable]);
            }
        }

        internal string MasterKey
        {
            get
            {
                return _operator.PrimaryField;
            }
        }

        /// <summary>
        /// Clone copies the schema only. Then, for each relation, the method copies the rows whose
        /// foreign key equals this row's primary value. The result holds only the relation tables'
        /// matching rows, and primary-table rows appear only if a relation names that table.
        /// </summary>
        internal DataSet GetData(DataRow row)
        {
            DataSet ds = ((MultVariationData)_context.Data).ds;
            DataSet dsCopy = ds.Clone();
            // Doubles single quotes for the DataTable.Select filter expression. For example,
            // O'Neil becomes 'O''Neil' inside the filter.
            string primaryFieldKey = row[_operator.PrimaryField].ToString().Replace("'", "''");
            DataRow[] drs;
            foreach (RalationDetailEntity relation in _operator.Ralations)
            {
                // The key is compared as a quoted string literal, whatever the column's type.
                drs = ds.Tables[relation.TableName].Select(relation.ForeignKey + " = '" + primaryFieldKey + "'");
                foreach (DataRow relationRow in drs)
                {
                    // Rows are re-added through ItemArray because a DataRow cannot belong to two
                    // tables, so the clone gets new rows holding the same values.
                    dsCopy.Tables[relation.TableName].Rows.Add(relationRow.ItemArray);
                }
            }
            return dsCopy;
        }

        /// <summary>
        /// Finds the relation for the table and returns the target FieldName whose MappingField
        /// matches that relation's ForeignKey, ignoring case and surrounding spaces. Returns an
        /// empty string when no relation or field matches.
        /// </summary>
        private string GetForeignKeyName(string tableName)
        {
            foreach (var ralationDetailEntity in _operator.Ralations)
            {
                if (ralationDetailEntity.TableName == tableName)
                {
                    var m =
                        MigrationCommon.GetDal<OracleTableMappingEntity>().Get(
                            where =>
                            where.MappingTable == tableName && where.OperatorCode == _context.OperatorCode);
                    foreach (var oracleFieldMappingEntity in m.Fields)
                    {
                        // Skips blank mapping fields so ToLower is never called on a null
                        // MappingField.
                        if (string.IsNullOrWhiteSpace(oracleFieldMappingEntity.MappingField)) continue;
                        if (oracleFieldMappingEntity.MappingField.ToLower().Trim().Equals(ralationDetailEntity.ForeignKey.ToLower().Trim()))
                            return oracleFieldMappingEntity.FieldName;
                    }
                }
            }
            return "";
        }

        internal dbCommand GetCommandDelete(DataRow dr,string tableName)
        {
            dbCommand delCmd = new dbCommand();
            InitDelCommand(tableName, dr,ref delCmd);
            return delCmd;
        }

        /// <summary>
        /// The WHERE clause uses the field whose MappingField equals the mapping's MappingKey. For
        /// example, key "ID" and a field EMP_ID mapped to "id" give "DELETE FROM T WHERE EMP_ID =
        /// :EMP_ID", bound to the row's trimmed "KeyId_" value.
        /// </summary>
        private void InitDelCommand(string tableName,DataRow dr,ref dbCommand delCmd)
        {
            bool isMain = MasterTable.TableName.ToLower().Trim().Equals(tableName.ToLower().Trim());

            var m =
                MigrationCommon.GetDal<OracleTableMappingEntity>().Get(
                    where =>
                    where.MappingTable == tableName && where.OperatorCode == _context.OperatorCode);
            StringBuilder delSql = new StringBuilder("DELETE FROM ");
            delSql.Append(m.TableName);
            delSql.Append(" WHERE ");
            foreach (var oracleFieldMappingEntity in m.Fields)
            {
                // Null mapping fields are skipped before ToLower, which would otherwise throw.
                if (oracleFieldMappingEntity.MappingField == null) continue;
                if (m.MappingKey.ToLower().Trim().Equals(oracleFieldMappingEntity.MappingField.ToLower().Trim()))
                {
                    delSql.Append(oracleFieldMappingEntity.FieldName);
                    delSql.Append(" = :");
                    delSql.Append(oracleFieldMappingEntity.FieldName);
                    var param = new DbParameter();
                    param.Name = ":" + oracleFieldMappingEntity.FieldName;
                    param.Value = dr["KeyId_"].ToString().Trim();
                    delCmd.Parameters.Add(param);
                    // Stops at the first match, so only one key condition is ever written.
                    break;
                }
            }
            delCmd.strSql = delSql.ToString();
        }

        internal dbCommand GetMainTableMergeCommand(DataRow dr, string tableName)
        {
            dbCommand mergeCmd = new dbCommand();
            InitMainTableMergeCommand(tableName, dr, ref mergeCmd);
            return mergeCmd;
        }

        internal dbCommand GetSubTableInsertCommand(DataRow dr, string tableName)
        {
            dbCommand mergeCmd = new dbCommand();
            InitSubTableInsertCommand(tableName, dr, ref mergeCmd);
            return mergeCmd;
        }

        /// <summary>
        /// Builds a plain INSERT with parallel column and placeholder lists. A field dropped by
        /// IsField or isValueChecked is left out of both lists and gets no parameter.
        /// </summary>
        private void InitSubTableInsertCommand(string tableName, DataRow dr, ref dbCommand cmd)
        {
            var m =
                MigrationCommon.GetDal<OracleTableMappingEntity>().Get(
                    where =>
                    where.MappingTable == tableName && where.OperatorCode == _context.OperatorCode);

            StringBuilder sql = new StringBuilder();
            StringBuilder sql1 = new StringBuilder();
            StringBuilder sql2 = new StringBuilder();
            #region sql
            foreach (OracleFieldMappingEntity oracleFieldMappingEntity in m.Fields)
            {
                if (!IsField(oracleFieldMappingEntity)) continue;

                // When the row lookup throws, for example for a field with no mapping column, the
                // exception is swallowed and the field is kept and bound.
                try
                {
                    if (!isValueChecked(oracleFieldMappingEntity, dr[oracleFieldMappingEntity.MappingField]))
                    {
                        continue;
                    }
                }
                catch
                {
                }
                sql1.Append(oracleFieldMappingEntity.FieldName);
                sql1.Append(",");
                // The placeholder is passed through TypeDispose with the field's DataType, and the
                // bound parameter uses the same ":FieldName" name.
                sql2.Append(OracleCharacterHelper.TypeDispose(":" + oracleFieldMappingEntity.FieldName, oracleFieldMappingEntity.DataType));
                sql2.Append(",");

                DbParameter param = new DbParameter();
                param.Name = ":" + oracleFieldMappingEntity.FieldName;
                if (oracleFieldMappingEntity.HasDefault)
                {
                    // Writes the normalized default back onto the mapping entity, so this field
                    // object carries the converted default from then on.
                    oracleFieldMappingEntity.DefaultValue =
                        OracleCharacterHelper.ValueTypeDispose(oracleFieldMappingEntity.DefaultValue,
                                                               oracleFieldMappingEntity.DataType).ToString().Trim();

                    if (string.IsNullOrWhiteSpace(oracleFieldMappingEntity.MappingField))
                    {
                        param.Value = OracleCharacterHelper.DefaultValueTypeConvert(oracleFieldMappingEntity);
                    }
                    else
                    {
                        var v = dr[oracleFieldMappingEntity.MappingField];
                        // A mapped field whose value is DBNull or empty falls back to the
                        // DefaultValue string set above. The MERGE builder uses
                        // DefaultValueTypeConvert in the same case.
                        if (v == DBNull.Value || string.IsNullOrEmpty(v.ToString()))
                            v = oracleFieldMappingEntity.DefaultValue;
                        param.Value = v;
                    }
                }
                else
                {
                    if (!oracleFieldMappingEntity.CanNull && (string.IsNullOrWhiteSpace(oracleFieldMappingEntity.MappingField) ||
                        string.IsNullOrEmpty(dr[oracleFieldMappingEntity.MappingField].ToString())))
                    {
                        param.Value = "NonValue";
                    }
                    else
                    {
                        // Nullable fields bind the row value as it is, DBNull included.
                        param.Value = dr[oracleFieldMappingEntity.MappingField];
                    }
                }
                cmd.Parameters.Add(param);
            }
            #endregion
            sql.Append(" INSERT INTO ");
            sql.Append(m.TableName);
            sql.Append(" ( ");
            // Remove strips the trailing comma. At least one field must survive the filters: with
            // none, Remove(-1, 1) throws ArgumentOutOfRangeException.
            sql.Append(sql1.ToString().Remove(sql1.ToString().Length - 1, 1));
            sql.Append(" ) ");
            sql.Append(" VALUES ( ");
            sql.Append(sql2.ToString().Remove(sql2.ToString().Length - 1, 1));
            sql.Append(" ) ");
            cmd.strSql = sql.ToString();
            // Only the first build per table is recorded; later rows for the same table leave the
            // stored entry unchanged.
            if (!_paramsInfoListUpdate.ContainsKey(tableName))
            {
                var paramsInfo = new OracleParamsInfo()
                {
                    Sql = cmd.strSql,
                    Parameters = cmd.Parameters,
                    Entity = m
                };
                _paramsInfoListUpdate.Add(tableName, paramsInfo);
            }
        }

        /// <summary>
        /// The USING subquery counts rows with the key value and always returns one row. So exactly
        /// one branch runs: UPDATE when the key exists (co &gt; 0), INSERT otherwise.
        /// </summary>
        private void InitMainTableMergeCommand(string tableName, DataRow dr, ref dbCommand merCmd)
        {
            var m =
                MigrationCommon.GetDal<OracleTableMappingEntity>().Get(
                    where =>
                    where.MappingTable == tableName && where.OperatorCode == _context.OperatorCode);

            StringBuilder sql = new StringBuilder();
            StringBuilder sql1 = new StringBuilder();
            StringBuilder sql2 = new StringBuilder();
            StringBuilder sql3 = new StringBuilder();
            // Starts as an empty entity and is replaced by the kept field whose MappingField
            // equals MappingKey, ignoring case.
            OracleFieldMappingEntity PK = new OracleFieldMappingEntity();
            #region sql
            foreach (OracleFieldMappingEntity oracleFieldMappingEntity in m.Fields)
            {
                if (!IsField(oracleFieldMappingEntity)) continue;

                try
                {
                    if (!isValueChecked(oracleFieldMappingEntity, dr[oracleFieldMappingEntity.MappingField]))
                    {
                        continue;
                    }
                }
                catch
                {
                }

                sql1.Append(oracleFieldMappingEntity.FieldName);
                sql1.Append(",");
                sql2.Append(OracleCharacterHelper.TypeDispose(":" + oracleFieldMappingEntity.FieldName, oracleFieldMappingEntity.DataType));
                sql2.Append(",");

                // The SET list repeats every kept field, the key field included.
                sql3.Append(oracleFieldMappingEntity.FieldName);
                sql3.Append("=");
                sql3.Append(OracleCharacterHelper.TypeDispose(":" + oracleFieldMappingEntity.FieldName, oracleFieldMappingEntity.DataType));
                sql3.Append(",");

                // The MappingField null check comes first so ToUpper never runs on null.
                if (oracleFieldMappingEntity.MappingField != null && oracleFieldMappingEntity.MappingField.ToUpper() == m.MappingKey.ToUpper())
                {
                    PK = oracleFieldMappingEntity;
                }

                DbParameter param = new DbParameter();
                param.Name = ":" + oracleFieldMappingEntity.FieldName;
                if (oracleFieldMappingEntity.HasDefault)
                {
                    oracleFieldMappingEntity.DefaultValue =
                        OracleCharacterHelper.ValueTypeDispose(oracleFieldMappingEntity.DefaultValue,
                                                               oracleFieldMappingEntity.DataType).ToString().Trim();

                    if (string.IsNullOrWhiteSpace(oracleFieldMappingEntity.MappingField))
                    {
                        param.Value = OracleCharacterHelper.DefaultValueTypeConvert(oracleFieldMappingEntity);
                    }
                    else
                    {
                        var v = dr[oracleFieldMappingEntity.MappingField];
                        if (v == DBNull.Value || string.IsNullOrEmpty(v.ToString()))
                            v = OracleCharacterHelper.DefaultValueTypeConvert(oracleFieldMappingEntity);
                        param.Value = v;
                    }
                }
                else
                {
                    // Non-nullable fields with no source column or an empty value bind the literal
                    // "NonValue" instead of null.
                    if (!oracleFieldMappingEntity.CanNull && (string.IsNullOrWhiteSpace(oracleFieldMappingEntity.MappingField) ||
                        string.IsNullOrEmpty(dr[oracleFieldMappingEntity.MappingField].ToString())))
                    {
                        param.Value = "NonValue";
                    }
                    else
                    {
                        param.Value = dr[oracleFieldMappingEntity.MappingField];
                    }
                }
                merCmd.Parameters.Add(param);
            }
            #endregion
            sql.Append(" MERGE INTO ");
            sql.Append(m.TableName);
            sql.Append(" a USING (select count(*) co from ");
            sql.Append(m.TableName);
            sql.Append(" where ");
            sql.Append(PK.FieldName);
            sql.Append(" = ");
            // The key placeholder appears both in the USING subquery and in the UPDATE's WHERE
            // clause, yet only one parameter per field is added to the command.
            sql.Append(OracleCharacterHelper.TypeDispose(":" + PK.FieldName, PK.DataType));
            sql.Append(" ) b  ON (b.co>0) WHEN MATCHED THEN UPDATE SET ");

            sql.Append(sql3.ToString().Remove(sql3.ToString().Length - 1, 1));
            sql.Append(" where ");
            sql.Append(PK.FieldName);
            sql.Append(" = ");
            sql.Append(OracleCharacterHelper.TypeDispose(":" + PK.FieldName, PK.DataType));
            sql.Append(" WHEN NOT MATCHED THEN INSERT ( ");
            sql.Append(sql1.ToString().Remove(sql1.ToString().Length - 1, 1));
            sql.Append(" ) ");
            sql.Append(" VALUES ( ");
            sql.Append(sql2.ToString().Remove(sql2.ToString().Length - 1, 1));
            sql.Append(" ) ");
            merCmd.strSql = sql.ToString();
            if (!_paramsInfoListUpdate.ContainsKey(tableName))
            {
                var paramsInfo = new OracleParamsInfo()
                {
                    Sql = merCmd.strSql,
                    Parameters = merCmd.Parameters,
                    Entity = m
                };
                _paramsInfoListUpdate.Add(tableName, paramsInfo);
            }
        }

        /// <summary>
        /// Only DATE or TIMESTAMP fields without a default are checked, and their value must parse
        /// with DateTime.Parse. A value of "abc" fails, and so does DBNull, whose string is empty;
        /// a null value throws inside the try. Each failure returns false and drops the field.
        /// </summary>
        private bool isValueChecked(OracleFieldMappingEntity field, object Value)
        {
            if (!field.HasDefault && (field.DataType.ToUpper().Contains("DATE") ||
                                      field.DataType.ToUpper().Contains("TIMESTAMP")))
            {
                try
                {
                    DateTime.Parse(Value.ToString().Trim()); return true;
                }
                catch { return false; }
            }
            return true;
        }

        /// <summary>
        /// Deletes every child row whose foreign key column, resolved by GetForeignKeyName, equals
        /// the row's trimmed "KeyId_" value, bound as ":P".
        /// </summary>
        internal dbCommand GetClearChildCommand(DataRow dr,string tableName)
        {
            dbCommand cmd = new dbCommand();
            var m =
                MigrationCommon.GetDal<OracleTableMappingEntity>().Get(
                    where =>
                    where.MappingTable == tableName && where.OperatorCode == _context.OperatorCode);
            cmd.strSql = "DELETE FROM " + m.TableName + " WHERE " + GetForeignKeyName(tableName) + " = :P";
            var param = new DbParameter();
            param.Name = ":P";
            param.Value = dr["KeyId_"].ToString().Trim();
            cmd.Parameters.Add(param);
            return cmd;
        }

        /// <summary>
        /// Auto fields are never written. Unmapped fields are kept only when they are not nullable,
        /// so they are bound later with a default or with "NonValue".
        /// </summary>
        private bool IsField(OracleFieldMappingEntity field)
        {
            if (field.IsAuto) return false;
            if (string.IsNullOrWhiteSpace(field.MappingField) && field.CanNull) return false;
            return true;
        }
    }
}
