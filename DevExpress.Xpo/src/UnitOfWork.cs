/*
 * Session variant that reports itself as a unit of work. Committing flushes the open transaction;
 * reloading re-reads every object pending save or delete, then rolls the transaction back.
 */
using System;
using System.Diagnostics;
using System.Collections;
using System.Runtime.Remoting;

using DevExpress.Data.Filtering;
using DevExpress.Xpo.DB;
using DevExpress.Xpo.Helpers;
using DevExpress.Xpo.Metadata;
using DevExpress.Xpo.Exceptions;

namespace DevExpress.Xpo {
    public class UnitOfWork : Session {
        protected internal override bool IsUnitOfWork { get { return true; } }
        public UnitOfWork() : base() {
        }
        public UnitOfWork(XPDictionary dictionary) : base(dictionary) {
        }
        public UnitOfWork(IDataLayer layer, params IDisposable[] disposeOnDisconnect) : base(layer, disposeOnDisconnect) {
        }
        public void CommitChanges() {
            // With no open transaction the call returns without committing.
            if(!InTransaction) return;
            CommitTransaction();
        }
        public void ReloadChangedObjects() {
            if(!InTransaction) return;
            // Keying by object removes duplicates, so an object queued for both delete and save
            // reloads once.
            IDictionary objects = new System.Collections.Hashtable();
            object obj;
            foreach(object o in GetObjectsToDelete()) {
                obj = o;
                objects[obj] = obj;
            }
            foreach(object o in GetObjectsToSave()) {
                obj = o;
                objects[obj] = obj;
            }
            foreach(object o in objects.Keys) {
                obj = o;
                // Purged objects cannot be reloaded and are skipped so the rest still reload.
                try {
                    Reload(obj);
                }
                catch(CannotReloadPurgedObjectException) {
                }
            }
            // Reloading is expected to have emptied both pending lists before the rollback.
            Debug.Assert(GetObjectsToDelete().Count == 0 && GetObjectsToSave().Count == 0);
            RollbackTransaction();
        }
    }
}
