/*
 * Collection helpers for an owner object's association property. The base class fixes the
 * criteria, so SetCriteria throws, and it builds no query while the owner is new. One-to-many sets
 * each child's back reference to the owner on Add and clears it on Remove, and tracks persisted
 * children in added and removed lists for Save. Many-to-many keeps referred objects in ObjList and
 * maps each one to its IntermediateObject link in Hash. It mirrors every Add and Remove into the
 * referred object's own collection, and on Save it saves added links and deletes removed ones.
 * After saving, both kinds add themselves to Session.Cache.collections.
 */
namespace DevExpress.Xpo.Helpers {
	using System;
	using System.Collections;
	using System.Diagnostics;
	using DevExpress.Data.Filtering;
	using DevExpress.Xpo.Metadata;
	using DevExpress.Xpo.Metadata.Helpers;
	using DevExpress.Xpo.Generators;

	public abstract class XPRefCollectionHelper : XPCollectionHelper {
		readonly object ownerObject;
		readonly XPMemberInfo refProperty;
		public object OwnerObject { get { return ownerObject; } }
		public XPMemberInfo RefProperty { get { return refProperty; } }
		protected XPRefCollectionHelper(IObjectChange eventHandler, object ownerObject, XPMemberInfo refProperty) : base(eventHandler) {
			this.ownerObject = ownerObject;
			this.refProperty = refProperty;
		}
		public override void SetCriteria(CriteriaOperator criteria) {
			throw new InvalidOperationException();
		}
		protected override ObjectsQuery LoadContent() {
			// A new owner has nothing stored, so no query is returned and BeginLoad marks the
			// collection loaded and empty.
			if(!this.Session.IsNewObject(OwnerObject)) return base.LoadContent();
			return null;
		}		
	}
	public sealed class XPRefCollectionHelperOneToMany : XPRefCollectionHelper {
		ArrayList added;
		ArrayList removed;
		public XPRefCollectionHelperOneToMany(IObjectChange eventHandler, object ownerObject, XPMemberInfo refProperty) : base(eventHandler, ownerObject, refProperty) {
			// Selects objects whose associated member equals the owner.
			fCriteria = new BinaryOperator(new OperandProperty(RefProperty.GetAssociatedMember().Name), new OperandValue(OwnerObject), BinaryOperatorType.Equal);
		}
		public override void ClearChangesCache() {
			this.added = null;
			this.removed = null;
		}
		public override void Save() {
			// An unloaded collection is loaded here only when it is aggregated outside a
			// UnitOfWork, so that its children can be saved; in every other unloaded case Save
			// returns without doing anything.
			if(!Loaded) {
				if (!Session.IsUnitOfWork && RefProperty.IsAggregated) {
					ObjectsQuery qu = BeginLoad(true);
					if (qu != null) EndLoad(Session.GetObjects(qu));
				} else return;
			}
			if (removed != null) {
				foreach (object val in removed) {
					object flushObject = val;
					IXPDisposableObject idisobj = flushObject as IXPDisposableObject;
					// Removed children that are already disposed are skipped.
					if (idisobj != null && idisobj.IsDisposed) continue;
					Session.Save(flushObject);
				}
			}
			// An aggregated collection outside a UnitOfWork saves every child. Otherwise only new
			// children and those recorded as added are saved.
			if (RefProperty.IsAggregated && !Session.IsUnitOfWork) {
				foreach (object val in ObjList) {
					object flushObject = val;
					Session.Save(flushObject);
				}
			}
			else {
				foreach (object val in ObjList) {
					object flushObject = val;
					if (Session.IsNewObject(flushObject)) Session.Save(flushObject);
				}
				if (added != null) {
					foreach (object val in added) {
						object flushObject = val;
						Session.Save(flushObject);
					}
				}
			}
			Session.Cache.collections.Add(this);
		}
		void SetObjectPropertyValue(object theObject, object newValue) {
			GetObjectProperty().SetValue(theObject, newValue);
		}
		object GetObjectPropertyValue(object theObject) {
			return GetObjectProperty().GetValue(theObject);
		}
		XPMemberInfo GetObjectProperty() {
			return RefProperty.GetAssociatedMember();
		}
		public override int Add(object newObject) {
			// The back reference is assigned only when it does not already point at the owner.
			if(!object.ReferenceEquals(GetObjectPropertyValue(newObject), OwnerObject))
				SetObjectPropertyValue(newObject, OwnerObject);
			// Only persisted children are tracked, and adding cancels any pending removal of the
			// same child.
			if(!Session.IsNewObject(newObject)) {
				if(added == null) added = new ArrayList(4);
				added.Add(newObject);
				if(removed != null) removed.Remove(newObject);
			}
			return base.Add(newObject);
		}
		/// <summary>
		/// Walks from the associated member up through ValueParent, returning true if it or any
		/// enclosing member is a key.
		/// </summary>
		bool IsKeyPropety() {
			XPMemberInfo prop = GetObjectProperty();
			do {
				if(prop.IsKey) return true;
				prop = prop.ValueParent;
			} while(prop != null);
			return false;
		}
		public override void Remove(object theObject) {
			if(theObject == null) throw new ArgumentNullException("theObject");
			Debug.Assert(ObjList.IndexOf(theObject) >= 0);
			base.Remove(theObject);
			if (!Session.IsNewObject(theObject)) {
				if (added != null) added.Remove(theObject);
				if (removed == null) removed = new ArrayList(4);
				removed.Add(theObject);
			}
			// The back reference is cleared only if it still points at this owner and is not part
			// of a key.
			if(object.ReferenceEquals(GetObjectPropertyValue(theObject), OwnerObject)) {
				if(!IsKeyPropety()) {
					SetObjectPropertyValue(theObject, null);
				}
			}
		}
		public override void Reload() {
			ClearChangesCache();
			base.Reload();
		}
	}
	public sealed class XPRefCollectionHelperManyToMany : XPRefCollectionHelper {
		/// <summary>
		/// Maps each referred object to the IntermediateObject that links it to the owner.
		/// </summary>
		Hashtable hash;
		ArrayList added;
		ArrayList removed;
		Hashtable Hash {
			get {
				if (hash == null) hash = new Hashtable();
				return hash;
			}
		}
		/// <summary>
		/// Returns the link object for each referred object in ObjList, in list order.
		/// </summary>
		public override ICollection IntObjList {
			get {
				ArrayList res = new ArrayList();
				foreach(object obj in base.IntObjList) res.Add(Hash[obj]);
				return res;
			}
		}
		public XPRefCollectionHelperManyToMany(IObjectChange eventHandler, object ownerObject, XPMemberInfo refProperty)
			: base(eventHandler, ownerObject, refProperty) {
			fCriteria = new BinaryOperator(new OperandProperty(RefProperty.GetAssociatedMember().Name), new OperandValue(OwnerObject), BinaryOperatorType.Equal);
		}
		IntermediateObject GetIntermediateObject(object referred) {
			return (IntermediateObject)Hash[referred];
		}
		/// <summary>
		/// Sorting and queries run on the intermediate class, so a sort property such as "Name"
		/// becomes the RefProperty name, a dot, then "Name".
		/// </summary>
		protected override String GetPrefix() {
			return RefProperty.Name + ".";
		}
		internal void AddIntermediateObject(IntermediateObject iObject, object referred) {
			// The first link registered for a referred object is kept, and later ones are ignored.
			if(GetIntermediateObject(referred) == null) Hash.Add(referred, iObject);
		}
		/// <summary>
		/// Reuses a link already mapped for the referred object, for example on a re-add after a
		/// remove; otherwise it creates a link with the owner side and the referred side both set.
		/// </summary>
		IntermediateObject CreateIntermediateObject(object referred) {
			IntermediateObject io = GetIntermediateObject(referred);
			if (io == null) {
				io = new IntermediateObject(Session, InternalObjectClassInfo);
				IntermediateClassInfo ici = (IntermediateClassInfo)io.ClassInfo;
				ici.GetFieldInfo(RefProperty.GetAssociatedMember()).SetValue(io, OwnerObject);
				ici.GetFieldInfo(RefProperty).SetValue(io, referred);
			}
			return io;
		}
		object GetReferredObject(IntermediateObject io) {
			return io.ClassInfo.GetMember(RefProperty.Name).GetValue(io);
		}
		XPBaseCollection GetReferredCollection(IntermediateObject io) {
			return GetReferredCollection(GetReferredObject(io));
		}
		XPBaseCollection GetReferredCollection(object obj) {
			return (XPBaseCollection)RefProperty.GetAssociatedMember().GetValue(obj);
		}
		XPRefCollectionHelperManyToMany GetReferredHelper(IntermediateObject io) {
			return (XPRefCollectionHelperManyToMany)GetReferredCollection(io).Helper;
		}
		/// <summary>
		/// Clears this side's pending lists and removes the same links from the opposite helpers'
		/// lists. Removed links also lose their Hash mappings on both sides.
		/// </summary>
		public override void ClearChangesCache() {
			if(added != null) {
				foreach(IntermediateObject obj in added) {
					XPRefCollectionHelperManyToMany helper = GetReferredHelper(obj);
					if(helper.added != null) {
						helper.added.Remove(obj);
					}
				}
				added = null;
			}
			if(removed != null) {
				foreach(IntermediateObject obj in removed) {
					Hash.Remove(GetReferredObject(obj));
					XPRefCollectionHelperManyToMany helper = GetReferredHelper(obj);
					helper.Hash.Remove(OwnerObject);
					if(helper.removed != null) {
						helper.removed.Remove(obj);
					}
				}
				removed = null;
			}
		}
		public override void Save() {
			// Nothing is saved before the collection is loaded.
			if(!Loaded) return;
			if(added != null) {
				foreach(IntermediateObject flushObject in added) {
					flushObject.Save();
				}
			}
			if(removed != null) {
				foreach(IntermediateObject flushObject in removed) {
					if(((IXPDisposableObject)flushObject).IsDisposed) continue;
					flushObject.Delete();
				}
			}
			Session.Cache.collections.Add(this);
		}
		void MarkObjectsChangedInUOW(object referredObject) {
			// In a UnitOfWork, the owner is queued with Session.Save only when neither it nor the
			// referred object is already queued to save or delete.
			if(!Session.IsUnitOfWork) return;
			if(Session.IsObjectToSave(OwnerObject) || Session.IsObjectToDelete(OwnerObject)) return;
			if(Session.IsObjectToSave(referredObject) || Session.IsObjectToDelete(referredObject)) return;
			Session.Save(OwnerObject);
		}
		public override int Add(object newObject) {
			// Flow: get or create the link, record it as added, cancel any pending removal, store
			// it through InternalAddObject, then register the same link and the owner in the
			// referred object's collection.
			IntermediateObject io = CreateIntermediateObject(newObject);
			if(added == null) added = new ArrayList(4);
			added.Add(io);
			if(removed != null) removed.Remove(io);
			int result = base.Add(io);
			XPBaseCollection referredCollection = GetReferredCollection(newObject);
			XPRefCollectionHelperManyToMany helper = (XPRefCollectionHelperManyToMany)referredCollection.Helper;
			helper.AddIntermediateObject(io, OwnerObject);
			referredCollection.BaseAdd(OwnerObject);
			MarkObjectsChangedInUOW(newObject);
			return result;
		}
		public override void Remove(object theObject) {
			if(theObject == null) throw new ArgumentNullException("theObject");
			// Removing an object that is not in the list does nothing.
			if(ObjList.IndexOf(theObject) < 0) return;
			base.Remove(theObject);
			IntermediateObject io = GetIntermediateObject(theObject);
			// A link added since the last clear loses its added entry and its mapping. It is still
			// recorded in removed, so Save calls Delete on it.
			if(added != null && added.IndexOf(io) >= 0) {
				added.Remove(io);
				Hash.Remove(theObject);
			}
			if(removed == null) removed = new ArrayList(4);
			removed.Add(io);
			// The owner is removed from the opposite collection through BaseRemove.
			GetReferredCollection(theObject).BaseRemove(OwnerObject);
			MarkObjectsChangedInUOW(theObject);
		}
		/// <summary>
		/// Loading queries the intermediate link class rather than the referred class.
		/// </summary>
		public override XPClassInfo InternalObjectClassInfo { get { return RefProperty.IntermediateClass; } }
		public override int InternalAddObject(object newObject) {
			// Receives a link, either from Add or from loaded query results, and reads the
			// referred object through the RefProperty member. It maps that object to the link and
			// stores the referred object itself in ObjList.
			XPMemberInfo member = Session.GetClassInfo(newObject).GetMember(RefProperty.Name);
			object o = member.GetValue(newObject);
			AddIntermediateObject((IntermediateObject)newObject, o);
			return base.InternalAddObject(o);
		}
	}
}
