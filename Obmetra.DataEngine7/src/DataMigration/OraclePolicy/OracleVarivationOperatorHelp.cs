/*
 * Builds one Oracle command per change row. The Status_ column picks a DELETE keyed by the KeyId_
 * value, or a MERGE that updates the row with a matching key and inserts it otherwise. Column
 * mappings come from the OracleOperatorEntity for the context's operator code, loaded on first
 * use. The constructor resolves the key column from MappingKey. The last MERGE text is saved with
 * CompensateData's XML and schema by SaveCompensateData.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OracleClient;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Xml;
using Obmetra.DataEngine7.Entity;
using Obmetra.FrameWork7.Services.ORM;

namespace Obmetra.DataEngine7.DataMigration.OraclePolicy
{
    class OracleVarivationOperatorHelp
    {
        private readonly OracleOperatorContext _context;
        private readonly IPolicy _parent;
        /// <summary>
        /// Created lazily as a Clone of the context data, so it has the same columns but no rows.
        /// </summary>
        private DataTable _compensateData;
        /// <summary>
        /// Target column name of the key. It stays empty if no field's MappingField matches
        /// MappingKey.
        /// </summary>
        private string _keyField = "";
        private OracleOperatorEntity _operatorEntity;
        private readonly List<OracleParameter> _parametersIU=new List<OracleParameter>();
        private readonly List<OracleParameter> _parametersD=new List<OracleParameter>();
        /// <summary>
        /// Only the most recent MERGE text is kept and saved in the compensation record.
        /// </summary>
        private string _sqlMer = "";
        private string _sqlDel = "";

        public OracleVarivationOperatorHelp(OracleOperatorContext context,IPolicy parent)
        {
            _context = context;
            _parent = parent;
            // MappingKey is compared with each MappingField, trimmed and lower-cased, so " ID "
            // matches "id". The first match sets the key to that field's FieldName. An
            // auto-increment key throws, since rows could not be merged by it.
            foreach (OracleFieldMappingEntity field in OpEntity.Fields)
            {
                if (string.IsNullOrWhiteSpace(field.MappingField))
                {
                    continue;
                }
                if (!OpEntity.MappingKey.ToLower().Trim().Equals(field.MappingField.ToLower().Trim())) continue;
                if (field.IsAuto)
                {
                    throw new Exception("不能向自增ID为主键的表修改数据！");
                }
                _keyField = field.FieldName;
                break;
            }
        }
        internal OracleOperatorEntity OpEntity
        {
            get
            {
                // Loaded on first access (the constructor triggers it) and reused for every row
                // afterwards.
                return _operatorEntity ??
                       (_operatorEntity =
                        MigrationCommon.GetDal<OracleOperatorEntity>()
                                       .Get(where => where.Code == _context.OperatorCode));
            }
        }
        internal DataTable CompensateData
        {
            get { return _compensateData ?? (_compensateData = ((DataTable) _context.Data).Clone()); }
        }
        internal dbCommand GetCommand(DataRow dr)
        {
            // Status_ goes through ToString and then Convert.ToInt32, so a non-numeric value
            // throws FormatException.
            var status = Convert.ToInt32(dr["Status_"].ToString());
            var command = new dbCommand();
            // Only the Delete status deletes; every other status value produces a MERGE.
            if (status == (int) VarivationStatus.Delete)
            {
                InitDelCommand(OpEntity,dr, ref command);
                return command;
            }

            InitMergeCommand(OpEntity, dr, ref command);
            return command;
        }

        private void InitMergeCommand( OracleOperatorEntity OpEntity, DataRow dr,ref dbCommand merCmd)
        {
            var sql = new StringBuilder();
            var fieldsStr = new StringBuilder();
            var valuesStr = new StringBuilder();
            var updateStr = new StringBuilder();
            var keyField = new OracleFieldMappingEntity();

            // Field order here sets the column order of the UPDATE, INSERT and VALUES lists. Each
            // kept column gets a parameter named ":" plus FieldName.
            foreach (OracleFieldMappingEntity field in OpEntity.Fields)
            {
                if (!IsField(field))
                {
                    continue;
                }
                try
                {
                    // A date or timestamp value that does not parse leaves the column out of this
                    // row's MERGE. An exception from reading the row, such as a missing column, is
                    // swallowed and the field is still included.
                    if (!isValueChecked(field, dr[field.MappingField]))
                    {
                        continue;
                    }
                }
                catch
                {
                }

                fieldsStr.Append(field.FieldName);
                fieldsStr.Append(",");

                valuesStr.Append(OracleCharacterHelper.TypeDispose(":" + field.FieldName, field.DataType));
                valuesStr.Append(",");

                updateStr.Append(field.FieldName);
                updateStr.Append(" = ");
                updateStr.Append(OracleCharacterHelper.TypeDispose(":" + field.FieldName, field.DataType));
                updateStr.Append(",");

                // This matches the key column found by the constructor. If nothing matches,
                // keyField keeps its new, empty DataType.
                if (field.FieldName.ToUpper() == _keyField.ToUpper())
                {
                    keyField = field;
                }
                //设置参数
                var value = new DbParameter();
                value.Name = ":" + field.FieldName;
                //判断置默认值
                if (field.HasDefault)
                {
                    // This rewrites DefaultValue on the cached entity, so the conversion is
                    // applied again for every row.
                    field.DefaultValue =
                        OracleCharacterHelper.ValueTypeDispose(field.DefaultValue, field.DataType).ToString().Trim();
                    if (string.IsNullOrWhiteSpace(field.MappingField))
                    {
                        value.Value = OracleCharacterHelper.DefaultValueTypeConvert(field);
                    }
                    else
                    {
                        // An empty string or DBNull in the source column is replaced by the
                        // converted default.
                        object v = dr[field.MappingField];
                        if (v == DBNull.Value || string.IsNullOrEmpty(v.ToString()))
                            v = OracleCharacterHelper.DefaultValueTypeConvert(field);
                        value.Value = v;
                    }
                }
                else
                {
                    // A non-nullable column with no source column or an empty source value is
                    // sent the literal "NonValue".
                    if (!field.CanNull && (string.IsNullOrWhiteSpace(field.MappingField) ||
                        string.IsNullOrEmpty(dr[field.MappingField].ToString())))
                    {
                        value.Value = "NonValue";
                    }
                    else
                    {
                        // DBNull and all other source values are passed through unchanged.
                        value.Value = dr[field.MappingField];
                    }
                }
                merCmd.Parameters.Add(value);
            }
            // The subquery counts rows with the key value, and ON b.co>0 picks UPDATE when one
            // exists and INSERT otherwise. The ":"+key placeholder reuses the parameter added for
            // the key column in the loop above.
            sql.Append(" MERGE INTO ");
            sql.Append(OpEntity.TableName);
            sql.Append(" a USING (select count(*) co from ");
            sql.Append(OpEntity.TableName);
            sql.Append(" where ");
            sql.Append(_keyField);
            sql.Append(" = ");
            sql.Append(OracleCharacterHelper.TypeDispose(":" + _keyField, keyField.DataType));
            sql.Append(" ) b  ON (b.co>0) WHEN MATCHED THEN UPDATE SET ");
            // Remove drops the trailing comma. If no field was kept, Length-1 is -1 and Remove
            // throws ArgumentOutOfRangeException.
            sql.Append(updateStr.ToString().Remove(updateStr.ToString().Length - 1, 1));
            sql.Append(" where ");
            sql.Append(_keyField);
            sql.Append(" = ");
            sql.Append(OracleCharacterHelper.TypeDispose(":" + _keyField, keyField.DataType));
            sql.Append(" WHEN NOT MATCHED THEN INSERT ( ");
            sql.Append(fieldsStr.ToString().Remove(fieldsStr.ToString().Length - 1, 1));
            sql.Append(" ) ");
            sql.Append(" VALUES ( ");
            sql.Append(valuesStr.ToString().Remove(valuesStr.ToString().Length - 1, 1));
            sql.Append(" ) ");

            // The command carries the SQL text along with the parameters already added to it.
            merCmd.strSql = sql.ToString();
            _sqlMer = merCmd.strSql;
        }

        private void InitDelCommand(OracleOperatorEntity OpEntity, DataRow dr,ref dbCommand cmd)
        {
            //sql
            var sql = new StringBuilder();
            sql.Append("DELETE FROM ");
            sql.Append(OpEntity.TableName);
            sql.Append(" WHERE ");
            sql.Append(_keyField);
            sql.Append(" = :");
            sql.Append(_keyField);

            cmd.strSql = sql.ToString();
            //param
            var param=new DbParameter();
            param.Name = ":"+_keyField;
            // The key value is read from KeyId_ as a trimmed string, whatever the key column's
            // type.
            param.Value = dr["KeyId_"].ToString().Trim();
            cmd.Parameters.Add(param);
            _sqlDel = sql.ToString();
        }

        private bool isValueChecked(OracleFieldMappingEntity field, object Value)
        {
            // Only date or timestamp columns without a default are checked. A null value throws
            // inside the try and yields false, and DBNull gives an empty string that fails to
            // parse, so both also drop the column.
            if (!field.HasDefault && (field.DataType.ToUpper().Contains("DATE") ||
                                      field.DataType.ToUpper().Contains("TIMESTAMP")))
            {
                try
                {
                    DateTime.Parse(Value.ToString().Trim());
                    return true;
                }
                catch
                {
                    return false;
                }
            }
            return true;
        }

        internal void SaveCompensateData()
        {
            var xmlFile = new StringBuilder();
            // The data XML goes into one StringBuilder, and a fresh one then receives the schema.
            // Each record gets a new GUID KeyId plus the context's operator code and RunId.
            using (var xmlWriter = XmlWriter.Create(xmlFile))
            {
                var re=new OracleCommpensateEntity
                           {OperatorCode = _context.OperatorCode, Sql = _sqlMer, TableName = CompensateData.TableName,KeyId = Guid.NewGuid().ToString(),RunId=_context.RunId};
                CompensateData.WriteXml(xmlWriter);
                re.Xml = xmlFile.ToString();
                xmlFile = new StringBuilder();
                using (var xmlWriter1 = XmlWriter.Create(xmlFile))
                {
                    CompensateData.WriteXmlSchema(xmlWriter1);
                    re.XmlSchema = xmlFile.ToString();
                    // The record is saved through the DAL with false as its second argument.
                    MigrationCommon.GetDal<OracleCommpensateEntity>().Add(re,false);
                }
            }
        }

        private bool IsField(OracleFieldMappingEntity field)
        {
            // Auto-increment columns are never written. Nullable columns with no source are left
            // out, while non-nullable ones without a source stay in so they get a default or
            // "NonValue".
            if (field.IsAuto)
                return false;
            if (string.IsNullOrWhiteSpace(field.MappingField) && field.CanNull)
                return false;
            return true;
        }
          private void CheckValue(OracleFieldMappingEntity field, object value)
        {
            try
            {
                // Marshal.SizeOf gives the unmanaged size of the value's type, so an Int32 (4
                // bytes) in a column of Length 2 logs a warning.
                if (field.Length < Marshal.SizeOf(value.GetType()))
                {
                    _context.Log.Write(_context.RunId, _context.ContextId,
                                       "列名为：" + field.FieldName + "可能截断字符串！", LogType.Warning,
                                       _context.OperatorCode);
                }
            }
            catch (Exception)
            {
                // SizeOf throws for types such as string and DateTime. DateTime is then compared
                // with 8, and anything else uses its string length, so "abcdef" in Length 4 warns.
                // This only ever logs a warning.
                if (value.GetType().Equals(typeof (DateTime)))
                {
                    if (field.Length < 8)
                        _context.Log.Write(_context.RunId,_context.ContextId,
                                           "列名为：" + field.FieldName + "可能截断字符串！", LogType.Warning,
                                           _context.OperatorCode);
                }
                else
                {
                    if (field.Length < Convert.ToString(value).Length)
                        _context.Log.Write(_context.RunId,_context.ContextId,
                                           "列名为：" + field.FieldName + "可能截断字符串！", LogType.Warning,
                                           _context.OperatorCode);
                }
            }
        }
    }
}
