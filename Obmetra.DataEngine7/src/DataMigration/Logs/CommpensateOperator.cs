/*
 * Marks compensation records as handled by moving each one from the SqlCommpensateEntity store
 * into the SqlCommpensateBackupEntity store, stamped with a HandledTime. Each method gets its own
 * provider from MigrationCommon and looks up the stored row by KeyId. It copies that row's fields
 * into a backup entity, then deletes the row and inserts the backup between Begin and Commit. On
 * any exception it calls Rollback and rethrows. The single-record overloads read the row before
 * Begin, while the batch overloads read inside it and abort the whole batch when any key is
 * missing.
 */
using System;
using System.Collections.Generic;
using Obmetra.DataEngine7.Entity;
using Obmetra.FrameWork7.Services.ORM;

namespace Obmetra.DataEngine7.DataMigration.Logs
{
    /// <summary>
    /// 补偿数据操作
    /// </summary>
    public class CommpensateOperator
    {
        #region Public operator methods

        /// <summary>
        /// 设置补偿数据为已处理
        /// </summary>
        /// <param name="commID">补偿数据主键</param>
        public void SetCommpensateState(string commID)
        {
            try
            {
                // The provider is created for this call and disposed in the finally below, so
                // nothing from it is kept between calls.
                IDbProvider db = MigrationCommon.GetDbProvider();
                try
                {

                    // Both DALs come from the same provider, whose Begin, Commit and Rollback
                    // bracket the writes below.
                    IDal<SqlCommpensateEntity> compdal = db.GetDal<SqlCommpensateEntity>();
                    IDal<SqlCommpensateBackupEntity> commbackdal =
                        db.GetDal<SqlCommpensateBackupEntity>();
                    // The lookup runs before Begin, so a missing key throws before any write is
                    // attempted.
                    SqlCommpensateEntity comm = compdal.Get(a => a.KeyId == commID);
                    IList<SqlCommpensateBackupEntity> listbackupcomm = new List<SqlCommpensateBackupEntity>();
                    if (comm == null)
                        throw new Exception("你想要删除的记录不存在");
                    // The backup copies each listed field from the stored row and takes
                    // DateTime.Now, the local clock at copy time, as HandledTime.
                    listbackupcomm.Add(new SqlCommpensateBackupEntity
                    {
                        HandledTime = DateTime.Now,
                        KeyId = comm.KeyId,
                        OperatorCode = comm.OperatorCode,
                        ParentId = comm.ParentId,
                        RunId = comm.RunId,
                        Sql = comm.Sql,
                        Xml = comm.Xml,
                        XmlSchema = comm.XmlSchema,
                        TableName = comm.TableName
                    });
                    try
                    {
                        // The delete comes before the backup insert, and Commit is reached only
                        // when both return without throwing.
                        db.Begin();
                        compdal.Delete(a => a.KeyId == commID);
                        commbackdal.Add(listbackupcomm);
                        db.Commit();
                    }
                    catch (Exception ex)
                    {
                        // Any failure in the delete, the insert or Commit lands here, and the
                        // exception is rethrown after Rollback.
                        db.Rollback();
                        throw ex;
                    }
                }
                finally
                {
                    if (db != null)
                        db.Dispose();
                }


            }
            catch (Exception ex)
            {
                // The outer catch also covers failures from GetDbProvider itself and passes them
                // on to the caller.
                throw ex;
            }
        }


        /// <summary>
        /// 设置补偿数据为已处理(此方法只用于修复数据时使用)
        /// </summary>
        public void SetCommpensateState(SqlCommpensateEntity comm)
        {
            try
            {
                IDbProvider db = MigrationCommon.GetDbProvider();
                try
                {

                    IDal<SqlCommpensateEntity> compdal = db.GetDal<SqlCommpensateEntity>();
                    IDal<SqlCommpensateBackupEntity> commbackdal =
                        db.GetDal<SqlCommpensateBackupEntity>();
                    // Only comm.KeyId is read from the argument. The backup is built from the row
                    // currently stored, so any edited fields on the passed entity are ignored.
                    SqlCommpensateEntity curcomm = compdal.Get(a => a.KeyId == comm.KeyId);
                    IList<SqlCommpensateBackupEntity> listbackupcomm = new List<SqlCommpensateBackupEntity>();
                    if (curcomm == null)
                        throw new Exception("你想要删除的记录不存在");
                    listbackupcomm.Add(new SqlCommpensateBackupEntity
                    {
                        HandledTime = DateTime.Now,
                        KeyId = curcomm.KeyId,
                        OperatorCode = curcomm.OperatorCode,
                        ParentId = curcomm.ParentId,
                        RunId = curcomm.RunId,
                        Sql = curcomm.Sql,
                        Xml = curcomm.Xml,
                        XmlSchema = curcomm.XmlSchema,
                        TableName = curcomm.TableName
                    });
                    try
                    {
                        db.Begin();
                        // Same order as the string overload: delete by key, insert the one-element
                        // backup list, then commit.
                        compdal.Delete(a => a.KeyId == comm.KeyId);
                        commbackdal.Add(listbackupcomm);
                        db.Commit();
                    }
                    catch (Exception ex)
                    {
                        db.Rollback();
                        throw ex;
                    }
                }
                finally
                {
                    if (db != null)
                        db.Dispose();
                }


            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 设置补偿数据为已处理
        /// </summary>
        /// <param name="commIDs">补偿数据主键集</param>
        public void SetCommpensateStatePatch(List<string> commIDs)
        {
            try
            {
                // Here a using block disposes the provider, in place of the explicit finally used
                // by the single-record overloads.
                using (IDbProvider db = MigrationCommon.GetDbProvider())
                {

                    IDal<SqlCommpensateEntity> compdal = db.GetDal<SqlCommpensateEntity>();
                    IDal<SqlCommpensateBackupEntity> commbackdal =
                        db.GetDal<SqlCommpensateBackupEntity>();
                    // Backups accumulate in this list and are inserted in one Add after the loop,
                    // while deletes happen key by key inside it.
                    IList<SqlCommpensateBackupEntity> listbackupcomm =
                        new List<SqlCommpensateBackupEntity>();
                    try
                    {

                        // One timestamp is taken before the loop, so every backup in the batch
                        // shares it. For example, three keys yield three backup rows with
                        // identical HandledTime.
                        DateTime date = DateTime.Now;
                        db.Begin();
                        // An empty list skips the loop, so Add is called with an empty list and
                        // Commit still runs.
                        foreach (string commID in commIDs)
                        {
                            SqlCommpensateEntity comm = compdal.Get(a => a.KeyId == commID);
                            // A missing key anywhere aborts the batch. The exception reaches the
                            // catch, Rollback runs, and Commit is never reached for the earlier
                            // deletes.
                            if (comm == null)
                                throw new Exception("你想要删除的记录不存在");
                            listbackupcomm.Add(new SqlCommpensateBackupEntity
                            {
                                HandledTime = date,
                                KeyId = comm.KeyId,
                                OperatorCode = comm.OperatorCode,
                                ParentId = comm.ParentId,
                                RunId = comm.RunId,
                                Sql = comm.Sql,
                                Xml = comm.Xml,
                                XmlSchema = comm.XmlSchema,
                                TableName = comm.TableName
                            });
                            // Each row is deleted right after its backup is queued, still before
                            // Commit.
                            compdal.Delete(a => a.KeyId == commID);
                        }

                        commbackdal.Add(listbackupcomm);
                        db.Commit();
                    }
                    catch (Exception ex)
                    {
                        // Rollback covers every delete issued so far in this batch, then the
                        // exception is rethrown.
                        db.Rollback();
                        throw ex;
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }


        /// <summary>
        ///  设置补偿数据为已处理 ( 此方法只用于修复数据时使用)
        /// </summary>
        public void SetCommpensateStatePatch(List<SqlCommpensateEntity> comms)
        {
            try
            {
                using (IDbProvider db = MigrationCommon.GetDbProvider())
                {

                    IDal<SqlCommpensateEntity> compdal = db.GetDal<SqlCommpensateEntity>();
                    IDal<SqlCommpensateBackupEntity> commbackdal =
                        db.GetDal<SqlCommpensateBackupEntity>();
                    IList<SqlCommpensateBackupEntity> listbackupcomm =
                        new List<SqlCommpensateBackupEntity>();
                    try
                    {

                        DateTime date = DateTime.Now;
                        db.Begin();
                        foreach (SqlCommpensateEntity comm in comms)
                        {
                            // As in the single entity overload, only the KeyId of each passed
                            // entity is used, and the copied fields come from the stored row.
                            SqlCommpensateEntity curcomm = compdal.Get(a => a.KeyId == comm.KeyId);
                            if (curcomm == null)
                                throw new Exception("你想要删除的记录不存在");
                            listbackupcomm.Add(new SqlCommpensateBackupEntity
                            {
                                HandledTime = date,
                                KeyId = curcomm.KeyId,
                                OperatorCode = curcomm.OperatorCode,
                                ParentId = curcomm.ParentId,
                                RunId = curcomm.RunId,
                                Sql = curcomm.Sql,
                                Xml = curcomm.Xml,
                                XmlSchema = curcomm.XmlSchema,
                                TableName = curcomm.TableName
                            });
                            // The delete matches on the passed KeyId, which is the same key just
                            // used for the lookup.
                            compdal.Delete(a => a.KeyId == comm.KeyId);
                        }

                        // The whole batch's backups are inserted once, after every delete in the
                        // loop has returned.
                        commbackdal.Add(listbackupcomm);
                        db.Commit();
                    }
                    catch (Exception ex)
                    {
                        // A missing row or a failed write rolls back the entire batch, not just
                        // the current item.
                        db.Rollback();
                        throw ex;
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion
    }
}
