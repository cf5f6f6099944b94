/*
 * Stores and loads migration plans, migration objects and per-object locks through the ORM
 * provider and DALs handed out by MigrationCommon, converting between view types and entity types
 * with Extension.ToEntity and ToView. A plan is kept as a plan row plus one MigrationMappingEntity
 * row per linked object code, and a migration object is kept as a graph of provider, receiver,
 * tables, fields, table relation, table and field mappings and SQL script policies. The save
 * helpers write child rows before the rows that own them, and the delete methods remove the owning
 * object, mapping and relation rows along with their children. Modify methods replace a stored
 * item by deleting it under its old code and then saving the new one. Locks are rows keyed by
 * migration code with a timestamp, and CheckObject treats a lock older than a given number of
 * minutes as expired and removes it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obmetra.FrameWork7.Services;
using Obmetra.FrameWork7.Services.ORM;
using Obmetra.DataMigration.Core.Architecture;
using Obmetra.DataMigration.Core.Entity;
using Obmetra.FrameWork7.Helper.Database;
using Obmetra.FrameWork7.Loader;

namespace Obmetra.DataMigration.Core.Util
{
    /// <summary>
    /// Holds no fields; each method gets a fresh provider or DAL from MigrationCommon for each
    /// step.
    /// </summary>
    public class MigrationManage
    {
        public MigrationManage()
        {
            // Runs once per instance, so it happens before any method of that instance can query.
            AppLoader.Load();
        }

        #region MigrationPlan管理
        /// <summary>
        /// Loads every plan row and converts each one to a view, so an empty table gives an empty
        /// list, not null.
        /// </summary>
        public List<MigrationPlan> GetAllMigrationPlans()
        {
            List<MigrationPlan> migrationPlanList = new List<MigrationPlan>();
            List<MigrationPlanEntity> migrationPlanEntityList = MigrationCommon.GetDbProvider().GetQuery<MigrationPlanEntity>().ToList();
            foreach (MigrationPlanEntity migrationPlanEntity in migrationPlanEntityList)
            {
                migrationPlanList.Add(Extension.ToView(migrationPlanEntity));
            }
            return migrationPlanList;
        }

        public MigrationPlan GetMigrationPlan(string pMigrPlanCode)
        {
            // A null, empty or whitespace code throws, while a well-formed code with no stored
            // plan returns null below.
            if (string.IsNullOrWhiteSpace(pMigrPlanCode)) throw new ArgumentNullException();

            MigrationPlanEntity migrationPlanEntity = MigrationCommon.GetDal<MigrationPlanEntity>().Get(what => what.MigrPlanCode == pMigrPlanCode, false);
            if (migrationPlanEntity == null)
            {
                return null;
            }
            else
            {
                return Extension.ToView(migrationPlanEntity);
            }
        }


        /// <summary>
        /// Writes the plan row and then one link row per object in plan.Objects between one Begin
        /// and Commit, and any failure rolls back and rethrows. For a plan P with objects A and B,
        /// three rows are added: P, (P, A) and (P, B).
        /// </summary>
        public void SaveMigrationPlan(MigrationPlan plan)
        {
            if (plan == null)
            {
                throw new ArgumentNullException();
            }

            MigrationPlanEntity migrationPlanEntity = Extension.ToEntity(plan);
            using (IDbProvider dbProvider = MigrationCommon.GetDbProvider())
            {
                try
                {
                    dbProvider.Begin();
                    dbProvider.GetDal<MigrationPlanEntity>().Add(migrationPlanEntity, false);
                    MigrationMappingEntity mm;
                    foreach (MigrationObject mo in plan.Objects)
                    {
                        mm = new MigrationMappingEntity();
                        // The link rows take the plan's own code, so they match the plan row
                        // written above.
                        mm.MigrPlanCode = plan.migrPlanCode;
                        mm.MigrObjCode = mo.MigrObjCode;
                        dbProvider.GetDal<MigrationMappingEntity>().Add(mm, false);
                    } dbProvider.Commit();
                }
                catch (Exception e)
                {
                    dbProvider.Rollback();
                    throw;
                }
            }

        }

        /// <summary>
        /// A blank code throws, and an unknown code returns without touching the store.
        /// </summary>
        public void DeleteMigrationPlan(string pMigrPlanCode)
        {
            if (string.IsNullOrWhiteSpace(pMigrPlanCode))
            {
                throw new ArgumentNullException();
            }

            // GetMigrationPlan returns null for an unknown code, and nothing is deleted then.
            MigrationPlan plan = GetMigrationPlan(pMigrPlanCode);
            if (plan == null)
            {
                return;
            }
            using (IDbProvider idp = MigrationCommon.GetDbProvider())
            {
                try
                {
                    idp.Begin();
                    MigrationPlanEntity migrationPlanEntity = Extension.ToEntity(plan);
                    // The plan row and every link row carrying its code are deleted, which unlinks
                    // its objects but leaves the object rows themselves in place.
                    idp.GetDal<MigrationPlanEntity>().Delete(migrationPlanEntity);
                    idp.GetDal<MigrationMappingEntity>().Delete(what => what.MigrPlanCode == plan.migrPlanCode);
                    idp.Commit();
                }
                catch (Exception e)
                {
                    idp.Rollback();
                    throw;
                }
            }
        }

        /// <summary>
        /// Replaces the plan stored under oldPlanCode with newPlan, which may carry a different
        /// code. A blank oldPlanCode throws inside GetMigrationPlan before anything is written.
        /// </summary>
        public void ModifyMigrationPlan(string oldPlanCode, MigrationPlan newPlan)
        {
            if (newPlan == null) throw new ArgumentNullException();

            MigrationPlan oldPlan = GetMigrationPlan(oldPlanCode);

            using (IDbProvider dbProvider = MigrationCommon.GetDbProvider())
            {
                try
                {
                    dbProvider.Begin();
                    // When no plan exists for oldPlanCode, GetMigrationPlan returns null and only
                    // newPlan is saved.
                    if (oldPlan != null) DeleteMigrationPlan(oldPlan.migrPlanCode);
                    // SaveMigrationPlan and DeleteMigrationPlan each get their own provider from
                    // MigrationCommon and run their own Begin and Commit.
                    SaveMigrationPlan(newPlan);
                    dbProvider.Commit();
                }
                catch (Exception e)
                {
                    dbProvider.Rollback();
                    throw;
                }
            }
        }

        /// <summary>
        /// Only oldPlan.migrPlanCode is used, so its other fields need not match the store. If no
        /// plan has that code, the delete returns quietly and newPlan is still saved.
        /// </summary>
        public void ModifyMigrationPlan(MigrationPlan oldPlan, MigrationPlan newPlan)
        {
            if (oldPlan == null || newPlan == null) throw new ArgumentNullException();

            using (IDbProvider dbProvider = MigrationCommon.GetDbProvider())
            {
                try
                {
                    dbProvider.Begin();
                    DeleteMigrationPlan(oldPlan.migrPlanCode);
                    SaveMigrationPlan(newPlan);
                    dbProvider.Commit();
                }
                catch (Exception e)
                {
                    dbProvider.Rollback();
                    throw;
                }
            }
        }

        public bool HadBindToPlan(string pMairCode)
        {
            // Returns true when at least one link row ties this object code to some plan. The
            // matching rows are loaded into a list before they are counted.
            return MigrationCommon.GetDbProvider().GetQuery<MigrationMappingEntity>().Where(m => m.MigrObjCode == pMairCode).ToList().Count > 0;
        }
       
        #endregion
        

        #region Migration管理

        /// <summary>
        /// Converts each entity with ToView(false), unlike GetMigration, which uses the
        /// one-argument Extension.ToView and also fills OwnerPlan and the back-references.
        /// </summary>
        public List<MigrationObject> GetAllMigrations()
        {
            List<MigrationObject> migrationObjectList = new List<MigrationObject>();
            List<MigrationObjectEntity> migrationObjectEntityList = MigrationCommon.GetDbProvider().GetQuery<MigrationObjectEntity>().ToList();
            foreach (MigrationObjectEntity migrationObjectEntity in migrationObjectEntityList)
            {
                migrationObjectList.Add(migrationObjectEntity.ToView(false));
            }
            return migrationObjectList;
        }

        public MigrationObject GetMigration(string pMigrObjCode)
        {
            // A blank code throws, and an unknown code returns null.
            if (string.IsNullOrWhiteSpace(pMigrObjCode)) throw new ArgumentNullException();

            MigrationObjectEntity migrationObjectEntity = MigrationCommon.GetDal<MigrationObjectEntity>().Get(what => what.MigrObjCode == pMigrObjCode, false);

            if (migrationObjectEntity == null)
            {
                return null;
            }
            else
            {
                MigrationObject migration = Extension.ToView(migrationObjectEntity);
                // Only the first link row returned for this object is used. If several plans list
                // the object, OwnerPlan is the plan of whichever row comes first, and it stays
                // unset when the linked plan row is missing.
                MigrationMappingEntity migrationMappingEntity= MigrationCommon.GetDbProvider().GetQuery<MigrationMappingEntity>().Where(m => m.MigrObjCode == pMigrObjCode).FirstOrDefault();
                if (migrationMappingEntity != null)
                {
                   MigrationPlanEntity pn= MigrationCommon.GetDbProvider().GetQuery<MigrationPlanEntity>().Where(m => m.MigrPlanCode == migrationMappingEntity.MigrPlanCode).FirstOrDefault();
                   if (pn != null)
                   {
                       migration.OwnerPlan = pn.ToView();
                   }
                }
                // Provider and Receiver are given a reference back to the object that owns them.
                migration.Provider.migrObj = migration;
                migration.Receiver.migrObj = migration;
                return migration;
            } 
        }

        /// <summary>
        /// Saves the whole object graph: the provider (relation, assistant tables, fields, tables,
        /// provider row), then the receiver, then table mappings, policies, the field mappings of
        /// each table mapping, and last the object row. Any failure rolls back and rethrows.
        /// </summary>
        public void SaveMigration(MigrationObject migration)
        {
            if (migration == null)
            {
                throw new ArgumentNullException();
            }
            MigrationObjectEntity migrationObjectEntity = Extension.ToEntity(migration);
            using (IDbProvider idp = MigrationCommon.GetDbProvider())
            {
                try
                {
                    idp.Begin();
                    // These helpers write through MigrationCommon.GetDal rather than through idp.
                    SaveProvider(migrationObjectEntity.Provider);
                    SaveReceiver(migrationObjectEntity.Receiver);
                    idp.GetDal<TableMappingEntity>().Add(migrationObjectEntity.Maps, false);
                    idp.GetDal<SqlScriptPolicyEntity>().Add(migrationObjectEntity.Policies, false);
                    foreach (TableMappingEntity tme in migrationObjectEntity.Maps)
                    {
                        idp.GetDal<FieldMappingEntity>().Add(tme.FieldMappings,false);
                    }
                    idp.GetDal<MigrationObjectEntity>().Add(migrationObjectEntity, false);
                    idp.Commit();
                }
                catch (Exception e)
                {
                    idp.Rollback();
                    throw;
                }
            }
        }


        /// <summary>
        /// Deletes the stored object by the old code and saves the new one. Both must be non-null,
        /// and oldObject contributes only its MigrObjCode.
        /// </summary>
        public void ModifyMigration(MigrationObject oldObject, MigrationObject newObject)
        {
            if (oldObject == null || newObject == null) throw new ArgumentNullException();

            using (IDbProvider dbProvider = MigrationCommon.GetDbProvider())
            {
                try
                {
                    dbProvider.Begin();
                    DeleteMigration(oldObject.MigrObjCode);
                    SaveMigration(newObject);
                    dbProvider.Commit();
                }
                catch (Exception e)
                {
                    dbProvider.Rollback();
                    throw;
                }
            }
        }

        public void DeleteMigration(string pMigrObjCode)
        {
            // A blank code throws, and an unknown code skips the whole delete.
            if (string.IsNullOrWhiteSpace(pMigrObjCode)) throw new ArgumentNullException();

            MigrationObjectEntity migrationObjectEntity = MigrationCommon.GetDal<MigrationObjectEntity>().Get(what => what.MigrObjCode == pMigrObjCode, false);
            if (migrationObjectEntity != null)
            {
                using (IDbProvider idp = MigrationCommon.GetDbProvider())
                {
                    try
                    {
                        idp.Begin();
                        idp.GetDal<MigrationObjectEntity>().Delete(what => what.MigrObjCode == migrationObjectEntity.MigrObjCode);
                        // Removes the field and table mappings, then the provider graph and the
                        // receiver graph, using the children already loaded on the entity.
                        DelMapping(migrationObjectEntity.Maps);
                        DelProvider(migrationObjectEntity.Provider);
                        DelReceiver(migrationObjectEntity.Receiver);
                        MigrationCommon.GetDal<MigrationObjectEntity>().Delete(what => what.MigrObjCode == pMigrObjCode);
                        // Deleting link rows by object code unlinks the object from every plan, so
                        // HadBindToPlan returns false for it afterwards.
                        MigrationCommon.GetDal<MigrationMappingEntity>().Delete(what => what.MigrObjCode == pMigrObjCode);
                        MigrationCommon.GetDal<SqlScriptPolicyEntity>().Delete(what => what.MigrObjCode == pMigrObjCode);
                        idp.Commit();
                    }
                    catch (Exception e)
                    {
                        idp.Rollback();
                        throw;
                    }
                }
            }
        }

        #endregion


        #region MigrationObject锁管理
        /// <summary>
        /// Returns true when the object may be taken: either no lock row exists, or the first lock
        /// row is older than TimeRequest minutes, in which case every lock row for the code is
        /// deleted first.
        /// </summary>
        public bool CheckObject(string pMigrObjCode, int TimeRequest)
        {
            List<LockerEntity> lockEntityList = MigrationCommon.GetDbProvider().GetQuery<LockerEntity>().Where(ww => ww.MigrationCode == pMigrObjCode).ToList();
            if (lockEntityList.Count == 0)
            {
                return true;
            }
            else
            {
                // Only the first row is checked. For a lock taken at 10:00 with TimeRequest 30, a
                // check at 10:31 gives 31 > 30, so the lock is removed and the method returns
                // true; a check at exactly 10:30 gives 30, which is not greater, so it returns
                // false.
                if ((DateTime.Now - lockEntityList[0].LockTime).TotalMinutes > TimeRequest)
                {
                    UnLockMigrationObject(pMigrObjCode);
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Adds a lock row stamped with DateTime.Now only when no row exists for the code. An
        /// existing lock is left as it is and its time is not refreshed.
        /// </summary>
        public void LockMigrationObject(string pObjectCode)
        {
            if (MigrationCommon.GetDbProvider().GetQuery<LockerEntity>().Where(ww => ww.MigrationCode == pObjectCode).Count() == 0)
            {
                IDbProvider idp = MigrationCommon.GetDbProvider();
                try
                {
                    LockerEntity lockEntity = new LockerEntity();
                    lockEntity.LockTime = DateTime.Now;
                    lockEntity.MigrationCode = pObjectCode;
                    idp.GetDal<LockerEntity>().Add(lockEntity, false);
                }
                finally
                {
                    // The provider is disposed whether the add succeeds or throws.
                    if (idp != null) idp.Dispose();
                }
            }
        }

        public void UnLockMigrationObject(string pObjectCode)
        {
            // When rows exist for the code, all of them are deleted; otherwise nothing happens.
            if (MigrationCommon.GetDbProvider().GetQuery<LockerEntity>().Where(ww => ww.MigrationCode == pObjectCode).Count() > 0)
            {
                IDbProvider idp = MigrationCommon.GetDbProvider();
                try
                {
                    idp.GetDal<LockerEntity>().Delete(dd=>dd.MigrationCode==pObjectCode);
                }
                finally
                {
                    if (idp != null) idp.Dispose();
                }
            }
        }

        /// <summary>
        /// Returns the raw lock entities without converting them to views.
        /// </summary>
        public List<LockerEntity> GetAllLockedMigrationObjects()
        {
            return MigrationCommon.GetDbProvider().GetQuery<LockerEntity>().ToList();
        }
        #endregion

        #region receiver tables provider
        /// <summary>
        /// Writes the fields of each table, then the tables, then the receiver row. SaveProvider
        /// follows the same order after saving its relation.
        /// </summary>
        private void SaveReceiver(DataBaseReceiverEntity receiverEntity)
        {
            foreach (DataBaseTableEntity tableEntity in receiverEntity.Tables)
            {
                MigrationCommon.GetDal<FieldEntity>().Add(tableEntity.Fields, false);
            }
            MigrationCommon.GetDal<DataBaseTableEntity>().Add(receiverEntity.Tables, false);
            MigrationCommon.GetDal<DataBaseReceiverEntity>().Add(receiverEntity, false);
        }

        private void SaveProvider(DataBaseProviderEntity providerEntity)
        {
            SaveRelation(providerEntity.Relation);
            foreach (DataBaseTableEntity tableEntity in providerEntity.Tables)
            {
                MigrationCommon.GetDal<FieldEntity>().Add(tableEntity.Fields, false);
            }
            MigrationCommon.GetDal<DataBaseTableEntity>().Add(providerEntity.Tables, false);
            MigrationCommon.GetDal<DataBaseProviderEntity>().Add(providerEntity, false);
        }

        /// <summary>
        /// Writes the assistant tables before the relation row that lists them.
        /// </summary>
        private void SaveRelation(TablesRelationEntity tablesRelationEntity)
        {
            MigrationCommon.GetDal<AssistantTableEntity>().Add(tablesRelationEntity.AssistantTables, false);
            MigrationCommon.GetDal<TablesRelationEntity>().Add(tablesRelationEntity, false);
        }

        /// <summary>
        /// Removes the assistant tables, the relation, the tables with their fields and then the
        /// provider row, so provider.Relation must be set.
        /// </summary>
        private void DelProvider(DataBaseProviderEntity provider)
        {
            //assistant
            MigrationCommon.GetDal<AssistantTableEntity>().Delete(provider.Relation.AssistantTables);
            //relation
            MigrationCommon.GetDal<TablesRelationEntity>().Delete(what => what.Id == provider.Relation.Id);
            //tables
            DelTables(provider.Tables);
            //provider
            MigrationCommon.GetDal<DataBaseProviderEntity>().Delete(what=>what.Id==provider.Id);
        }

        private void DelReceiver(DataBaseReceiverEntity receiver)
        {
            //tables
            DelTables(receiver.Tables);
            //receiver
            MigrationCommon.GetDal<DataBaseReceiverEntity>().Delete(what=>what.Id==receiver.Id);
        }

        /// <summary>
        /// Deletes the fields of each table before the tables themselves.
        /// </summary>
        private void DelTables(List<DataBaseTableEntity> tables)
        {
            foreach (DataBaseTableEntity table in tables)
            {
                MigrationCommon.GetDal<FieldEntity>().Delete(table.Fields);
            }
            MigrationCommon.GetDal<DataBaseTableEntity>().Delete(tables);
        }
        #endregion

        #region mapping
        /// <summary>
        /// Deletes the field mappings of each table mapping before the table mappings themselves.
        /// </summary>
        private void DelMapping(List<TableMappingEntity> maps)
        {
            foreach (TableMappingEntity map in maps)
            {
                MigrationCommon.GetDal<FieldMappingEntity>().Delete(map.FieldMappings);
            }
            MigrationCommon.GetDal<TableMappingEntity>().Delete(maps);
        }
        #endregion




    }
}
