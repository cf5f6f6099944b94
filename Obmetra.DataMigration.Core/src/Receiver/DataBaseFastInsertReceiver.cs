/*
 * Writes a data container to the receiving database one table at a time. The provider's main table
 * is converted and passed to the subclass's PutATable first, then every other table in the
 * container, and finally the version number is recorded if the container carries one. Conversion
 * reads an empty receiver table to get its columns, then fills one new row per provider row by
 * looking up each receiver column's field mapping. How each whole table is stored is left to
 * PutATable.
 */
using System;
using System.Linq;
using System.Data;
using Obmetra.DataMigration.Core.Architecture;
using Obmetra.DataMigration.Core.DatabaseAccess;

namespace Obmetra.DataMigration.Core.Receiver
{
   public abstract class DataBaseFastInsertReceiver : DataBaseReceiver
    {
        public override void PutData(DataContainer pDt)
        {

            DataTable mainTable = pDt.TheDate.Tables[migrObj.Provider.Relation.mainTableName];

            DataTable recevierTable = ProviderToReceiver(mainTable);
            //入库主表
            PutATable(recevierTable);

            //循环把辅助表数据存入
            foreach (DataTable wingTable in pDt.TheDate.Tables)
            {
                // The main table was already stored above, so it is skipped here to avoid
                // inserting it twice.
                if (wingTable.TableName == migrObj.Provider.Relation.mainTableName)
                    continue;
                DataTable recevierassistantTable = ProviderToReceiver(wingTable);
                PutATable(recevierassistantTable);
            }

            if (pDt is VariationDataContainer)
            {
                SetReceiverVersionNumber(((VariationDataContainer)pDt).VersionNumber);
            }
        }

        protected abstract void PutATable(DataTable pTable);

        protected DataTable ProviderToReceiver(DataTable pProviderDataTable)
        {
            // The mapping is chosen by the provider table's name, and the first match wins.
            TableMapping map = migrObj.Maps.Where(ww => ww.ProviderTable.Name == pProviderDataTable.TableName).FirstOrDefault();
            DataTable reviverDataTable = GetReceiverDataTable(map);

            foreach (DataRow pRow in pProviderDataTable.Rows)
            {
                DataRow receivirRow = reviverDataTable.NewRow();
                foreach (DataColumn iReceiverDc in reviverDataTable.Columns)
                {
                    // Each receiver column is matched to its field mapping by the receiver field
                    // name.
                    var dr = map.FieldMappings.Where(ww => ww.ReceiverField.FieldName == iReceiverDc.ColumnName).FirstOrDefault();
                    bool bIsProviderSrcFieldHaveValue = (dr.ProviderField != null && !string.IsNullOrWhiteSpace(dr.ProviderField.FieldName));
                    // With a default, a missing source field or a DBNull source value gets the
                    // converted default; otherwise the source value is copied.
                    if (dr.HasDefault)
                    {
                        //如果为空就填入.
                        if ((!bIsProviderSrcFieldHaveValue) || (pRow[dr.ProviderField.FieldName] == DBNull.Value))
                        {
                            receivirRow[iReceiverDc.ColumnName] = GetDefultValue(iReceiverDc, dr);
                        }
                        else
                        {
                            receivirRow[iReceiverDc.ColumnName] = pRow[dr.ProviderField.FieldName];
                        }
                    }
                    else
                    {
                        // A nullable receiver column with no source field is skipped, so the new
                        // row keeps whatever value NewRow gave that column.
                        if (dr.ReceiverField.CanNull && (!bIsProviderSrcFieldHaveValue))
                        {
                            continue;
                        }
                        var val = pRow[dr.ProviderField.FieldName];
                        // DBNull and an empty string both have empty text, so either one in a
                        // field marked non-nullable on the provider side is stored as the literal
                        // "?".
                        if ((!dr.ProviderField.CanNull) && (string.IsNullOrEmpty(val.ToString())))// "?"
                        {
                            receivirRow[iReceiverDc.ColumnName] = "?";
                        }
                        else
                        {
                            receivirRow[iReceiverDc.ColumnName] = pRow[dr.ProviderField.FieldName];
                        }
                    }
                }
                reviverDataTable.Rows.Add(receivirRow);
            }

            return reviverDataTable;
        }

        /// <summary>
        /// Converts the mapping's default to the column type by invoking the first public static
        /// one-parameter Parse found on that type. For an Int32 column, a default of "5" becomes
        /// the int 5. A type with no such method, such as string, gets the default unchanged.
        /// </summary>
        private object GetDefultValue(DataColumn iReceiverDc, FieldMapping fieldMap)
        {
            Type cType = iReceiverDc.DataType;
            System.Reflection.MethodInfo convMethod = null;

            System.Reflection.MethodInfo[] methods = cType.GetMethods(System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public);
            for (int i = 0; i < methods.Length; i++)
            {
                var currMethod = methods[i];
                if (currMethod.Name == "Parse" && currMethod.GetParameters().Length == 1)
                {
                    convMethod = currMethod;
                    break;
                }
            }

            if (convMethod != null)
                return convMethod.Invoke(null, new object[] { fieldMap.DefaultValue });
            else
                return fieldMap.DefaultValue;
        }

        /// <summary>
        /// The "where 1=2" condition matches no rows, so the query returns only the receiver
        /// table's column schema. The table is then renamed to the receiver table name before rows
        /// are added.
        /// </summary>
        private DataTable GetReceiverDataTable(TableMapping tMap)
        {
            DmDbProvider dbProvider = new DmDbProvider();
            dbProvider = dbProvider.Init(DBAreaID, DBKey);

            DataSet ds = dbProvider.GetDbHelper().ExcuteQuery("select * from " + tMap.ReceiverTable.Name + " where 1=2 ", null);
            DataTable reviverDataTable = ds.Tables[0];
            reviverDataTable.TableName = tMap.ReceiverTable.Name;
            return reviverDataTable;
        }
    }
}
