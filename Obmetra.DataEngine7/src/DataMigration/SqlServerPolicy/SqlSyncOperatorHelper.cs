/*
 * Builds one SQL Server update-or-insert statement for a single mapped table and applies it row by
 * row, storing failed rows for later compensation. The constructor builds the SQL and its ordered
 * parameter list once from the operator definition. GetCommand then refills those parameters from
 * each source row and returns one cached command, logging possible truncation through CheckValue.
 * Rows added to CompensateData are stored by SaveCompensateData as a single XML record along with
 * the SQL.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Xml;
using Obmetra.DataEngine7.Entity;


namespace Obmetra.DataEngine7.DataMigration.SqlServerPolicy
{
    internal class SqlSyncOperatorHelper
    {
        private readonly SqlOperatorContext _context;
        private readonly IPolicy _parent;
        private DataTable _compensateData = null;
        private SqlOperatorEntity _operatorEntity = null;
        /// <summary>
        /// Created on the first GetCommand call and reused afterwards.
        /// </summary>
        private SqlCommand _cmd = null;
        /// <summary>
        /// Filled once by BulidSql; the objects are reused, and only their values are overwritten
        /// for each row.
        /// </summary>
        private readonly List<SqlParameter> _parameters = new List<SqlParameter>();
        private string _sql = "";
        public SqlSyncOperatorHelper(SqlOperatorContext context, IPolicy parent)
        {
            _context = context;
            _parent = parent;
            // The SQL is built here, so the operator entity is loaded and the parameter list is
            // fixed before any row is read.
            BulidSql();
        }


        /// <summary>
        /// 操作实体
        /// </summary>
        internal SqlOperatorEntity OpEntity
        {
            get
            {
                // Looked up by the context's operator code on first use and cached after that.
                return _operatorEntity ?? (_operatorEntity = MigrationCommon.GetDal<SqlOperatorEntity>().Get(
                   where => where.Code == _context.OperatorCode
               ));
            }
        }

        /// <summary>
        /// 补偿数据
        /// </summary>
        internal DataTable CompensateData
        {
            // Here the context's Data must be a DataTable; failed rows are collected in an empty
            // clone of its schema.
            get { return _compensateData ?? (_compensateData = ((DataTable) _context.Data).Clone()); }
        } 


        /// <summary>
        /// 获取Sql命令
        /// </summary>
        internal SqlCommand GetCommand(SqlConnection conn, DataRow dr)
        {
            // The returned array is new but holds the shared parameter objects, so the cached
            // command sees the new values.
            SqlParameter[] parameters = BulidParameters(dr);
            // Only the first call's connection is used; later calls return the same command with
            // refreshed values.
            if (_cmd == null)
            {
                _cmd = conn.CreateCommand();
                _cmd.CommandText = _sql;
                _cmd.Parameters.AddRange(parameters);
            }
            return _cmd;
        }

        /// <summary>
        /// All collected rows are stored together as one record, with no ParentId.
        /// </summary>
        internal void SaveCompensateData()
        {
            var sb = new StringBuilder();
            // The writer is flushed before ToString so the captured XML is complete.
            var xw = XmlWriter.Create(sb);
            var ce = new SqlCommpensateEntity
                         {
                             OperatorCode = _context.OperatorCode,
                             Sql = _sql,
                             TableName = CompensateData.TableName,
                             KeyId = Guid.NewGuid().ToString(),
                             RunId = _context.RunId
                         };
            CompensateData.WriteXml(xw);
            xw.Flush();
            ce.Xml = sb.ToString();
            var sbs = new StringBuilder();
            var xws = XmlWriter.Create(sbs);
            CompensateData.WriteXmlSchema(xws);
            ce.XmlSchema = sbs.ToString();

            MigrationCommon.GetDal<SqlCommpensateEntity>().Add(ce,false);
        }

        /// <summary>
        /// A field is kept when it is not auto-increment and is either mapped or not nullable.
        /// </summary>
        private bool IsField(SqlFieldMappingEntity field)
        {
            if (field.IsAuto) return false;
            if (string.IsNullOrWhiteSpace(field.MappingField)&&field.CanNull) return false;
            return true;
        }
        /// <summary>
        /// 构造Sql
        /// </summary>
        private void BulidSql()
        {
            // The statement has the same shape as the master-detail helper's: an UPDATE on the
            // key, an INSERT when no row changed, and EncryptByKey for varbinary columns when
            // encryption is on.
            var sql = new StringBuilder();
            if (((OperatingPolicySetting)_parent).Encrypt)
                sql.Append("OPEN SYMMETRIC KEY mbskey_cusdata DECRYPTION BY CERTIFICATE cert_mbs ");
            sql.Append("UPDATE ");
            sql.Append(OpEntity.TableName);
            sql.Append(" SET ");
            foreach (SqlFieldMappingEntity field in OpEntity.Fields)
            {
                if (!IsField(field)) continue;

                // The key column is skipped in SET because it is used in WHERE; an unmapped
                // column cannot be the key.
                if (field.MappingField != null && OpEntity.MappingKey.ToLower().Trim().Equals(field.MappingField.ToLower().Trim()))
                {
                    continue;
                }
                sql.Append(" [");
                sql.Append(field.FieldName);
                sql.Append("] = ");
                if (field.DataType.ToLower().Trim().Equals("varbinary")&&((OperatingPolicySetting)_parent).Encrypt)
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
            sql.Remove(sql.Length - 1, 1);
            sql.Append(" WHERE ");
            foreach (SqlFieldMappingEntity field in OpEntity.Fields)
            {
                if (field.MappingField == null) continue;
                if (OpEntity.MappingKey.ToLower().Trim().Equals(field.MappingField.ToLower().Trim()))
                {
                    // Any auto-increment key throws, which stops construction of the helper.
                    if (field.IsAuto)
                    {
                        throw new Exception("不能向自增ID为主键的表修改数据！");
                    }
                    sql.Append(field.FieldName);
                    sql.Append(" = @");
                    sql.Append(field.FieldName);
                    break;
                }
            }

            // If the UPDATE matched no row, the INSERT runs with the same parameters.
            sql.Append(" if(@@ROWCOUNT=0) ");
            sql.Append("INSERT INTO ");
            sql.Append(OpEntity.TableName);
            sql.Append("(");
            foreach (SqlFieldMappingEntity field in OpEntity.Fields)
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
            foreach (SqlFieldMappingEntity field in OpEntity.Fields)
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
                // Parameters are made in the same order BulidParameters walks, so index j lines up
                // with each field.
                var para = new SqlParameter {ParameterName = "@" + field.FieldName};
                _parameters.Add(para);
            }
            sql.Remove(sql.Length - 1, 1);
            sql.Append(")");
            _sql = sql.ToString();
        }

        /// <summary>
        ///    根据数据行批量设置SQL参数
        /// </summary>    
        private SqlParameter[] BulidParameters(DataRow dr)
        {
            // j counts only kept fields, matching the order in which BulidSql created _parameters.
            var j = 0;
            foreach (SqlFieldMappingEntity field in OpEntity.Fields)
            {
                if (!IsField(field)) continue;
                if (field.HasDefault)
                {
                    if (string.IsNullOrWhiteSpace(field.MappingField))
                    {
                        // CheckValue sees the value actually sent, so substituted defaults are
                        // checked too.
                        CheckValue(field, field.DefaultValue);
                        _parameters[j++].Value =field.DefaultValue;
                    }
                    else
                    {
                        var value = dr[field.MappingField];
                        // A DBNull source value is replaced by the field's default, e.g. DBNull
                        // with DefaultValue 0 sends 0.
                        if (value == DBNull.Value) value = field.DefaultValue;
                        CheckValue(field, value);
                        _parameters[j++].Value = value;
                    }
                }
                else
                {
                    CheckValue(field, dr[field.MappingField]);
                    _parameters[j++].Value = dr[field.MappingField];
                }
            }
            return _parameters.ToArray();
        }

        /// <summary>
        /// Only logs a truncation warning and never changes the value. Fixed-size types are
        /// compared by marshalled size, e.g. an int (4 bytes) in a field of Length 2 logs a
        /// warning.
        /// </summary>
        private void CheckValue(SqlFieldMappingEntity field, object value)
        {
            try
            {
                // Types that Marshal.SizeOf cannot measure, such as string, throw here and are
                // checked in the catch instead.
                if (field.Length < Marshal.SizeOf(value.GetType()))
                {
                    _context.Log.Write(_context.RunId,_context.ContextId,"列名为：" + field.FieldName + "可能截断字符串！",LogType.Warning, _context.OperatorCode);
                    
                }
            }
            catch (Exception)
            {
                // DateTime values are compared against 8. Other values are compared by text
                // length, e.g. Length 10 against "abcdefghijkl" (12 characters) logs a warning.
                if (value.GetType().Equals(typeof (DateTime)))
                {
                    if (field.Length < 8) _context.Log.Write(_context.RunId, _context.ContextId, "列名为：" + field.FieldName + "可能截断字符串！", LogType.Warning, _context.OperatorCode);
                }
                else if (field.Length < Convert.ToString(value).Length)
                {
                    _context.Log.Write(_context.RunId, _context.ContextId, "列名为：" + field.FieldName + "可能截断字符串！", LogType.Warning, _context.OperatorCode);
                }
            }
           
        }

    }
}
