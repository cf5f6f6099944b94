/*
 * Loads migrated data into a receiving database one main-table row at a time, each in its own
 * transaction together with its assistant-table (wing) rows. A row is inserted or updated and its
 * wing rows are replaced. In only-new runs with a variation container, a row whose Status_ is 2 is
 * deleted together with its wing rows instead. A failing row is rolled back and logged, and the
 * loop continues. The container's version number is then written, and GetReceiverVersionNumber
 * reads it back. All SQL comes from ReceiverHelper.
 */
using System;
using System.Linq;
using System.Xml.Serialization;
using System.Data;
using Obmetra.DataMigration.Core.Architecture;
using Obmetra.DataMigration.Core.DatabaseAccess;
using Obmetra.DataMigration.Core.Util;
using Obmetra.FrameWork7.Services.ORM;

namespace Obmetra.DataMigration.Core.Receiver
{
    [Serializable]
    public class DataBaseReceiver : DataReceiver
    {
        public DataBaseReceiver()
        {

        }

        //接收数据库名
        private string dbAreaId;
        /// <summary>
        /// DBAreaID and DBKey are passed to DmDbProvider.Init each time this class opens a provider
        /// for the receiving database.
        /// </summary>
        public string DBAreaID
        {
            get { return dbAreaId; }
            set { dbAreaId = value; }
        }

        //接收数据库名
        private string dbKey;
        public string DBKey
        {
            get { return dbKey; }
            set { dbKey = value; }
        }

        //数据库操作帮助
        private IReceiverHelper receiverHelper;
        /// <summary>
        /// 数据库操作帮助
        /// </summary>
        [XmlIgnore]
        public IReceiverHelper ReceiverHelper
        {
            get { return receiverHelper; }
            set { receiverHelper = value; }
        }

        /// <summary>
        /// Runs the helper's version query and returns the first cell of the first row as text. An
        /// empty result falls back to "-1". Failures in building or running the query are wrapped,
        /// with the original kept as the inner exception.
        /// </summary>
        public string GetReceiverVersionNumber()
        {
            DmDbProvider dbProvider = new DmDbProvider();
            dbProvider = dbProvider.Init(DBAreaID, DBKey);
            try
            {
                DbCommand dbCmd = ReceiverHelper.GetVersionNumberCmd();
                DataSet ds = dbProvider.GetDbHelper().ExcuteQuery(dbCmd.strSql, dbCmd.Parameters);
                string returnStr = "-1";
                try
                {
                    returnStr = ds.Tables[0].Rows[0][0].ToString();
                }
                catch
                {
                }
                return returnStr;
            }
            catch (Exception ex)
            {
                throw new Exception("取目标的版本号失败:" + ex.Message, ex);
            }
        }

        /// <summary>
        /// 加载数据
        /// </summary>
        /// <param name="pDt"></param>
        public override void PutData(DataContainer pDt)
        {
            // A null container, or a main table with no rows, ends the call before any database
            // work, so no version number is written in either case.
            if (pDt == null)
                return;
            DmDbProvider dbProvider = new DmDbProvider();
            dbProvider = dbProvider.Init(DBAreaID, DBKey);

            // One LogManage instance serves every row error logged during this call.
            LogManage lm = new LogManage();


            DataSet dt = pDt.TheDate;
            DataTable mainTable = dt.Tables[migrObj.Provider.Relation.mainTableName];
            if (mainTable.Rows.Count < 1)
                return;

            // First throws when no mapping exists for the main table, which aborts the whole call
            // before any row is processed.
            TableMapping map = migrObj.Maps.First(ww => ww.ProviderTable.Name == mainTable.TableName);



            // The insert-or-update and delete statements are built once and reused for every row.
            // The delete is keyed by the receiver field mapped from the provider's single primary
            // key.
            string insertMainTableSqlStr = ReceiverHelper.GetInsertOrUpdateCmd_StrSql(map);
            string mainKey = map.ProviderTable.SinglePrimaryKey;
            string mainPk = map.GetReceiverField(mainKey).FieldName;
            string deleteMainTableSqlStr = ReceiverHelper.GetDeleteCmd_StrSql(map, mainPk);

            // Only-new runs fed a variation container treat Status_ 2 as a deletion; every other
            // row is inserted or updated.
            if (migrObj.IsOnlyNew && pDt is VariationDataContainer)
            {
                foreach (DataRow dr in mainTable.Rows)
                {
                    try
                    {
                        dbProvider.Begin();
                        // Status_ must be present and numeric. Otherwise the conversion throws,
                        // and the row is rolled back and logged like any other failure.
                        int Status_ = Convert.ToInt32(dr["Status_"].ToString());
                        if (Status_ == 2)
                        {
                            DeleteRow(dr, map, deleteMainTableSqlStr, dbProvider, pDt);
                        }
                        else
                        {
                            PutRow(dr, map, insertMainTableSqlStr, dbProvider, pDt);
                        }
                        dbProvider.Commit();
                    }
                    catch (Exception ex)
                    {
                        // A failure during rollback is swallowed, so the original error is still
                        // logged and the remaining rows are still processed.
                        try { dbProvider.Rollback(); } catch { }
                        LogInfo li = new LogInfo();
                        li.MigrObjCode = migrObj.MigrObjCode;
                        // A missing owner plan is logged with an empty plan code.
                        li.MigrPlanCode = migrObj.OwnerPlan == null ? "" : migrObj.OwnerPlan.migrPlanCode;

                        li.LogType = LogType.Error;
                        li.Message = "处理一行数据失败:" + ex.Message;
                        lm.Save(li);
                    }
                }
                // The version is recorded even when some rows failed, because row failures are
                // only logged.
                SetReceiverVersionNumber(((VariationDataContainer)pDt).VersionNumber);
            }
            else
            {
                foreach (DataRow dr in mainTable.Rows)
                {
                    try
                    {
                        dbProvider.Begin();
                        PutRow(dr, map, insertMainTableSqlStr, dbProvider, pDt);
                        dbProvider.Commit();
                    }
                    catch (Exception ex)
                    {
                        try { dbProvider.Rollback(); } catch { }
                        LogInfo li = new LogInfo();
                        li.MigrObjCode = migrObj.MigrObjCode;
                        li.MigrPlanCode = migrObj.OwnerPlan == null ? "" : migrObj.OwnerPlan.migrPlanCode;
                        li.LogType = LogType.Error;
                        li.Message = "处理一行数据失败:" + ex.Message;
                        lm.Save(li);
                    }
                }

                if (pDt is VariationDataContainer)
                {
                    SetReceiverVersionNumber(((VariationDataContainer)pDt).VersionNumber);
                }
            }
        }




        /// <summary>
        /// Runs the main row's insert-or-update, then replaces that row's wing rows: for each wing
        /// table it deletes the existing children by foreign key and inserts the container's rows.
        /// Every statement runs inside the caller's transaction, so an exception here rolls back
        /// the whole row.
        /// </summary>
        private void PutRow(DataRow dr, TableMapping map, string putMainTableSqlStr, DmDbProvider dbProvider,
                            DataContainer dataContainer)
        {

            DbParameterCollection pms = ReceiverHelper.GetInsertOrUpdateCmd_Parameter(dr, map);
            // The statement is also rendered with its parameter values written inline, so an error
            // message can carry a copy of it that has no parameters.
            string rawSQL = ReceiverHelper.DataBaseCharacterHelper.ConvertSqlTextToNonParameter(
                new DbCommand() { strSql = putMainTableSqlStr, Parameters = pms });
            
            try
            {
                dbProvider.GetDbHelper().ExcuteNonQuery(putMainTableSqlStr, pms);
            }
            catch (Exception ex)
            {
                string errorMessage = ex.Message +" 补偿语句："+rawSQL;
               
                var ex2 = new Exception(errorMessage);
                throw ex2;
            }


            // A null result means no relation key is configured, and the wing tables are then left
            // untouched.
            DataSet wingDataDs = GetWingData(dr, dataContainer);

            if (wingDataDs != null)
            {
                //循环把辅助表数据存入
                foreach (DataTable wingTable in wingDataDs.Tables)
                {
                    // Each wing table is matched to its mapping and to its assistant-table entry
                    // by provider table name. First throws if either is missing, which fails the
                    // row.
                    var subMap = migrObj.Maps.Where(ww => ww.ProviderTable.Name == wingTable.TableName).First();
                    string wingForeignKey = migrObj.Provider.Relation.assistantTables.Where(ww => ww.tableName == subMap.ProviderTable.Name).First().foreignKey;
                    string wingfK = subMap.GetReceiverField(wingForeignKey).FieldName;
                    string deleteSubTableSqlStr = ReceiverHelper.GetDeleteCmd_StrSql(subMap, wingfK);
                    // Existing child rows matching the main row's relation key value are deleted
                    // before the new ones are inserted, so a rerun replaces the children instead
                    // of adding to them.
                    DbParameterCollection deleteWingdbPms = ReceiverHelper.GetDeleteCmd_Parameter(dr, wingfK, migrObj.Provider.Relation.relationPrimaryKey);
                    dbProvider.GetDbHelper().ExcuteNonQuery(deleteSubTableSqlStr, deleteWingdbPms);

                    string insertSubTableSqlStr = ReceiverHelper.GetInsertOrUpdateCmd_StrSql(subMap);
                    foreach (DataRow wingdr in wingTable.Rows)
                    {
                        DbParameterCollection insertWingdbPms = ReceiverHelper.GetInsertOrUpdateCmd_Parameter(wingdr, subMap);
                        var wingRawSQL = ReceiverHelper.DataBaseCharacterHelper.ConvertSqlTextToNonParameter(new DbCommand()
                            {
                                strSql = insertSubTableSqlStr,
                                Parameters = insertWingdbPms
                            });


                        try
                        {
                            dbProvider.GetDbHelper().ExcuteNonQuery(insertSubTableSqlStr, insertWingdbPms);
                        }
                        catch (Exception ex)
                        {
                            string errorMessage = ex.Message + " 补偿语句：" + wingRawSQL;
                            var ex2 = new Exception(errorMessage);
                            throw ex2;
                        } 
                    }
                }
            }
        }

        /// <summary>
        /// Deletes the wing rows linked to the main row first and then the main row itself, so no
        /// child rows keyed to it remain. Each failure is rethrown with the inlined statement, and
        /// the caller then rolls back the row's transaction.
        /// </summary>
        private void DeleteRow(DataRow dr, TableMapping map, string deleteMainTableSqlStr, DmDbProvider dbProvider,
                            DataContainer dataContainer)
        {
            DataSet wingDataDs = GetWingData(dr, dataContainer);
            if (wingDataDs != null)
            {
                foreach (DataTable table in wingDataDs.Tables)
                {
                    var subMap = migrObj.Maps.Where(ww => ww.ProviderTable.Name == table.TableName).First();
                    string wingForeignKey = migrObj.Provider.Relation.assistantTables.Where(ww => ww.tableName == subMap.ProviderTable.Name).First().foreignKey;
                    string wfK = subMap.GetReceiverField(wingForeignKey).FieldName;
                    string deleteSubTableSqlStr = ReceiverHelper.GetDeleteCmd_StrSql(subMap, wfK);
                    DbParameterCollection deleteSubTabledbPms = ReceiverHelper.GetDeleteCmd_Parameter(dr,wfK, migrObj.Provider.Relation.relationPrimaryKey);
                    
                    string mDeleteSubRawSQL = ReceiverHelper.DataBaseCharacterHelper.ConvertSqlTextToNonParameter(new DbCommand() { strSql = deleteSubTableSqlStr, Parameters = deleteSubTabledbPms });
                    try
                    {
                        dbProvider.GetDbHelper().ExcuteNonQuery(deleteSubTableSqlStr, deleteSubTabledbPms);
                    }
                    catch (Exception ex)
                    {
                        string errorMessage = ex.Message + " 补偿语句：" + mDeleteSubRawSQL;
                        var ex2 = new Exception(errorMessage);
                        throw ex2;
                    }
                }
            }

            // Unlike the wing deletes, which pass the receiver foreign key and the provider
            // relation key, this call passes the receiver table's single primary key in both
            // positions.
            DbParameterCollection dbPms = ReceiverHelper.GetDeleteCmd_Parameter(dr, map.ReceiverTable.SinglePrimaryKey, map.ReceiverTable.SinglePrimaryKey);
            string deleteMainTableRawSQL = ReceiverHelper.DataBaseCharacterHelper.ConvertSqlTextToNonParameter(new DbCommand() { strSql = deleteMainTableSqlStr, Parameters = dbPms });
            try
            {
                dbProvider.GetDbHelper().ExcuteNonQuery(deleteMainTableSqlStr, dbPms);
            }
            catch (Exception ex)
            {
                string errorMessage = ex.Message + " 补偿语句：" + deleteMainTableRawSQL;
                var ex2 = new Exception(errorMessage);
                throw ex2;
            } 


        }

        /// <summary>
        /// Versions below 1 are not stored, so "0" or "-1" returns at once, and a non-numeric
        /// string makes Convert.ToInt64 throw before any database work.
        /// </summary>
        protected void SetReceiverVersionNumber(string versionNumber)
        {
            if (Convert.ToInt64(versionNumber) < 1)
                return;
            DmDbProvider dbProvider = new DmDbProvider();
            dbProvider = dbProvider.Init(DBAreaID, DBKey);

            try
            {
                DbCommand dbCmd = ReceiverHelper.SetVersionNumberCmd(versionNumber);
                dbProvider.GetDbHelper().ExcuteNonQuery(dbCmd.strSql, dbCmd.Parameters);
            }
            catch (Exception ex)
            {
                // A failed version write is raised only in only-new runs and is otherwise ignored.
                if (migrObj.IsOnlyNew)
                {
                    throw new Exception("保存目标版本号失败:" + ex.Message);
                }
            }
        }

        /// <summary>
        /// Returns null when no relation key is configured. Otherwise it returns a DataSet with one
        /// table per assistant table, skipping any assistant table named like the main table. Each
        /// table is a schema clone holding only the rows whose foreign key equals the main row's
        /// relation key value.
        /// </summary>
        private DataSet GetWingData(DataRow dr, DataContainer dataContainer)
        {
            if(string.IsNullOrWhiteSpace(migrObj.Provider.Relation.relationPrimaryKey))
                return null;
            DataSet rawData = dataContainer.TheDate;
            DataSet dsWingTables = new DataSet();
            //创建辅助临时表
            string mainKeyValue = dr[migrObj.Provider.Relation.relationPrimaryKey].ToString();
            foreach (AssistantTable wingTable in  migrObj.Provider.Relation.assistantTables)
            {
                if (wingTable.tableName == migrObj.Provider.Relation.mainTableName)
                    continue;
                DataTable dtWingTableClone = new DataTable(wingTable.tableName);
                dtWingTableClone = rawData.Tables[wingTable.tableName].Clone();
                // The key is compared as quoted text in a DataTable.Select filter, with single
                // quotes doubled so that a value like a'b becomes 'a''b' and stays one literal.
                DataRow[] drWings = rawData.Tables[wingTable.tableName].Select(wingTable.foreignKey + " = '" + mainKeyValue.Replace("'", "''") + "'");
                foreach (DataRow drWing in drWings)
                {
                    dtWingTableClone.Rows.Add(drWing.ItemArray);
                }
                dsWingTables.Tables.Add(dtWingTableClone);
            }

            return dsWingTables;
        }

        /// <summary>
        /// 是否可用
        /// </summary>
        /// <returns></returns>
        public override bool IsUsable()
        {
            // Usability is decided entirely by ReceiverHelper, which must already be assigned.
            return  ReceiverHelper.IsUsable();

        }
    }
}
