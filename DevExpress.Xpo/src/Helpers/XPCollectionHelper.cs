/*
 * Holds the in-memory state of a persistent collection: loaded objects, criteria, sorting, top
 * count and change subscriptions. Loading has two phases. BeginLoad returns an ObjectsQuery that
 * the caller runs and passes to EndLoad, or it loads straight from HintCollection and returns
 * null. Each object added through InternalAddObject is subscribed to change notifications, and
 * Remove and Clear unsubscribe it. Save, Reload, ClearChangesCache and LoadContent are virtual and
 * empty or simple here, for derived helpers to fill.
 */
namespace DevExpress.Xpo.Helpers {
	using System;
	using System.Collections;
	using DevExpress.Data.Filtering;
	using DevExpress.Xpo;
	using DevExpress.Xpo.DB;
	using DevExpress.Xpo.Generators;
	using DevExpress.Xpo.Metadata;
	using DevExpress.Xpo.Metadata.Helpers;
	using DevExpress.Data.Filtering.Helpers;

	public class XPCollectionHelper {
		/// <summary>
		/// Starts as the IObjectChange given to the constructor and is replaced by a subscriber
		/// wrapper on first use of EventHandler.
		/// </summary>
		object eventHandler;
		public int TopReturnedObjects;
		public bool Loaded;
		public bool SelectDeleted;
		protected CriteriaOperator fCriteria;
		public SortingCollection Sorting;
		public XPClassInfo ObjInfo;
		public Session Session;
		IList objList;
		public IEnumerable HintCollection;
		ChangeSubsriber EventHandler {
			get {
				// The first access wraps the handler: a weak subscriber when the session caches
				// weakly, a strong one otherwise. The wrapper is not an IObjectChange, so later
				// accesses return it as is. Session must be set before the first access.
				IObjectChange ec = eventHandler as IObjectChange;
				if(ec != null) {
					if(Session.GetCacheBehavior() == CacheBehavior.Weak) eventHandler = new WeakChangeSubsriber(ec);
					else eventHandler = new StrongChangeSubsriber(ec);
				}
				return (ChangeSubsriber)eventHandler;
			}
		}
		public CriteriaOperator Criteria {
			get { return fCriteria; }
		}
		public virtual void SetCriteria(CriteriaOperator criteria) {
			fCriteria = criteria;
		}
		public IList ObjList {
			get {
				// Created lazily as an ObjectList, so lookups and removals match by instance.
				if(objList == null) objList = new ObjectList();
				return objList;
			}
		}
		public XPCollectionHelper(IObjectChange eventHandler) {
			this.eventHandler = eventHandler;
		}
		public virtual void ClearChangesCache() {
		}
		public virtual void Save() {
		}
		public virtual int Add(object newObject) {
			return InternalAddObject(newObject);
		}
		public virtual void Remove(object theObject) {
			ObjList.Remove(theObject);
			EventHandler.Remove(theObject);
		}
		public virtual XPClassInfo InternalObjectClassInfo { get { return ObjInfo; } }
		public virtual int InternalAddObject(object newObject) {
			int result = ObjList.Add(newObject);
			EventHandler.Add(newObject);
			return result;
		}
		public void Clear() {
			// Resetting Loaded makes the next BeginLoad load the content again.
			Loaded = false;
			foreach(object obj in ObjList) {
				EventHandler.Remove(obj);
			}
			ObjList.Clear();
		}
		public virtual ICollection IntObjList { get { return ObjList; } }
		public virtual void Reload() {
		}
		protected virtual string GetPrefix() {
			return string.Empty;
		}
		private SortingCollection BuildSorting() {
			SortingCollection sorts = new SortingCollection(null);
			if(Sorting != null) {
				foreach(SortProperty sp in Sorting) {
					// Each sort property is expanded against ObjInfo. Those needing
					// post-processing are left out of the query's sorting, and the rest get
					// GetPrefix prepended.
					ExpandedCriteriaHolder result = PersistentCriterionExpander.Expand(this.Session, ObjInfo, new OperandProperty(sp.PropertyName));
					if(result.RequiresPostProcessing) {
						continue;
					}
					sorts.Add(new SortProperty(GetPrefix() + ((OperandProperty)result.ExpandedCriteria).PropertyName, sp.Direction));
				}
			}
			return sorts;
		}
		IEnumerable GetHintContentCore() {
			// A hint is used only when HintCollection is set and neither a top count nor sorting
			// is requested; otherwise null sends loading to the query.
			if(HintCollection == null) return null;
			if(TopReturnedObjects != 0) return null;
			if(Sorting != null && Sorting.Count > 0) return null;
			CriteriaOperator criteria = Criteria;
			// Unless deleted objects are requested, classes with a deleted-record marker are
			// filtered to rows where that marker is null.
			if(!SelectDeleted && InternalObjectClassInfo.IsGCRecordObject) {
				// The existing criteria are combined with the deleted-record filter.
				criteria = CriteriaOperator.And(criteria, new OperandProperty(GCRecordField.StaticName).IsNull());
			}
			return new XPCollection(this.Session, InternalObjectClassInfo, HintCollection, criteria);
		}
		ObjectsQuery GetObjectsQuery() {
			return new ObjectsQuery(InternalObjectClassInfo, Criteria, BuildSorting(), TopReturnedObjects, 
				new CollectionCriteriaPatcher(SelectDeleted, this.Session.TypesManager), false);
		}
		protected virtual ObjectsQuery LoadContent() {
			IEnumerable enumerable = GetHintContentCore();
			if(enumerable == null)
				return GetObjectsQuery();
			// The hint path fills the list at once and clears HintCollection, so any later load
			// goes through a query.
			EndLoad(enumerable);
			HintCollection = null;
			return null;
		}
		/// <summary>
		/// When loadingEnabled is false, or the hint path loaded the objects, the collection is
		/// marked loaded and null is returned. A non-null query leaves Loaded false until EndLoad
		/// is called with its results.
		/// </summary>
		public ObjectsQuery BeginLoad(bool loadingEnabled) {
			if(!Loaded) {
				if(loadingEnabled) {
					ObjectsQuery qu = LoadContent();
					if(qu != null)
						return qu;
				}
				Loaded = true;
			}
			return null;
		}
		/// <summary>
		/// Objects are appended to whatever the list already holds; nothing is cleared first.
		/// </summary>
		public void EndLoad(IEnumerable objects) {
			foreach(object obj in objects)
				InternalAddObject(obj);
			Loaded = true;
		}
		abstract class ChangeSubsriber {
			public abstract void Add(object obj);
			public abstract void Remove(object obj);
		}
		/// <summary>
		/// Subscribes through an ObjectRecord obtained for the handler rather than through a direct
		/// delegate.
		/// </summary>
		class WeakChangeSubsriber : ChangeSubsriber {
			ObjectRecord eventHandler;
			public WeakChangeSubsriber(IObjectChange change) {
				eventHandler = ObjectRecord.GetObjectRecord(change);
			}
			public override void Add(object obj) {
				ObjectRecord.AddChangeHandler(obj, eventHandler);
			}
			public override void Remove(object obj) {
				ObjectRecord.RemoveChangeHandler(obj, eventHandler);
			}
		}
		/// <summary>
		/// Subscribes a delegate bound to the handler's OnObjectChanged directly on each object.
		/// </summary>
		class StrongChangeSubsriber : ChangeSubsriber {
			ObjectChangeEventHandler eventHandler;
			public StrongChangeSubsriber(IObjectChange change) {
				eventHandler = new ObjectChangeEventHandler(change.OnObjectChanged);
			}
			public override void Add(object obj) {
				XPBaseObject.AddChangedEventHandler(obj, eventHandler);
			}
			public override void Remove(object obj) {
				XPBaseObject.RemoveChangedEventHandler(obj, eventHandler);
			}
		}
	}
}
