/*
 * Holds a persistent property's value until it is first read. GetDelayedPropertyContainer finds
 * the container either in the object's custom property store or in a field named by the Delayed
 * attribute. Init stores the raw value and marks it unloaded. Reading Value calls LoadValue: new
 * objects need no query, reference members turn their stored key into an object, and other members
 * load their whole group in a single LoadDelayedProperties call. SetValue first reads the old
 * value, then raises a change notice on the owner.
 */
using System.Collections;
using System.Diagnostics;

using DevExpress.Xpo.Exceptions;
using DevExpress.Xpo.Helpers;
using DevExpress.Xpo.Metadata;
using DevExpress.Xpo.Metadata.Helpers;

namespace DevExpress.Xpo {
	public class XPDelayedProperty {
		private Session session = null;
		private bool isLoaded = false;
		private object owner = null;
		private XPMemberInfo property = null;
		public XPDelayedProperty() {
		}
		internal XPDelayedProperty(Session session, object theObject, XPMemberInfo mi) {
			this.session = session;
			this.owner = theObject;
			this.property = mi;
		}
		private object _value;
		internal static string GetGroupName(XPMemberInfo mi) {
			return ((DelayedAttribute)mi.GetAttributeInfo(typeof(DelayedAttribute))).GroupName;
		}
		internal static XPDelayedProperty GetDelayedPropertyContainer(object theObject, XPMemberInfo mi) {
			DelayedAttribute da = (DelayedAttribute)mi.GetAttributeInfo(typeof(DelayedAttribute));
			// With an empty FieldName on an object that is not an IXPCustomPropertyStore, the else
			// branch looks up an empty member name, finds nothing and throws
			// PropertyMissingException.
			if((da.FieldName == null || da.FieldName.Length == 0) && theObject is IXPCustomPropertyStore) {
				return (XPDelayedProperty)((IXPCustomPropertyStore)theObject).GetCustomPropertyValue(mi);
			} else {
				XPMemberInfo m = mi.Owner.GetMember(da.FieldName);
				XPDelayedProperty result = null;
				if(m != null) result = m.GetValue(theObject) as XPDelayedProperty;
				if(result == null) throw new PropertyMissingException(theObject.GetType().FullName, da.FieldName);
				return result;
			}
		}
		internal static void Init(Session session, object theObject, XPMemberInfo mi, object val) {
			XPDelayedProperty dp = GetDelayedPropertyContainer(theObject, mi);
			dp.property = mi;
			dp.owner = theObject;
			dp._value = val;
			dp.isLoaded = false;
			dp.session = session;
		}
		internal object InternalValue {
			// Clearing isLoaded makes the next read of Value load or resolve the value again.
			set {
				isLoaded = false;
				_value = value;
			}
			get { return _value; }
		}
		private void LoadValue() {
			if(isLoaded)
				return;
			if(owner == null)
				return;
			// A new object has nothing stored yet, so it is marked loaded without a query.
			if(session.IsNewObject(owner)) {
				Debug.Assert(_value == null);
				isLoaded = true;
				return;
			}
			// For a reference member, _value holds the key until load and is then replaced by the
			// object GetObjectByKey returns. A null key stays null but still counts as loaded.
			XPClassInfo referenceTypeClassInfo = property.ReferenceType;
			if(referenceTypeClassInfo != null) {
				if(_value != null)
					_value = session.GetObjectByKey(referenceTypeClassInfo, _value);
				isLoaded = true;
			} else {
				// This container is itself one of the group's unloaded members, so the group load
				// sets its isLoaded.
				LoadDelayedGroup(session, owner, GetGroupName(property));
				Debug.Assert(isLoaded);
			}
		}
		private static void LoadDelayedGroup(Session session, object owner, string groupName) {
			XPClassInfo classInfo = session.GetClassInfo(owner);
			MemberPathCollection members = new MemberPathCollection();
			ArrayList containers = new ArrayList();
			foreach(XPMemberInfo mi in classInfo.PersistentProperties) {
				if(!mi.IsDelayed) continue;
				if(mi.ReferenceType != null) continue; // Delayed association type members is explicitly resolved in delayed type GetValue 
				if(GetGroupName(mi) != groupName) continue;
				XPDelayedProperty dp = GetDelayedPropertyContainer(owner, mi);
				// Already loaded members are skipped, so a group load never overwrites a value set
				// locally through SetValue.
				if(dp.IsLoaded) continue;
				members.Add(new MemberInfoCollection(classInfo, mi));
				containers.Add(dp);
			}
			Debug.Assert(members.Count > 0);
			object[] results = session.LoadDelayedProperties(owner, members);
			// results, members and containers line up by index because members and containers are
			// appended together.
			for(int i = 0; i < members.Count; i++) {
				XPDelayedProperty dp = (XPDelayedProperty)containers[i];
				dp._value = results[i];
				dp.isLoaded = true;
			}
		}
		public object Value {
			get {
				LoadValue();
				return _value;
			}
			set {
			 	SetValue( value);
			}
		}
		public bool IsLoaded {
			get { return isLoaded; }
		}
		internal bool SetValue(object newValue) {
			// Reading Value may trigger a load, so the comparison and the change notice use the
			// real previous value.
			object old = this.Value;
			if(XPBaseObject.CanSkipAssignement(old, newValue))
				return false;
			_value = newValue;
			isLoaded = true;
			IXPChangeableObject co = owner as IXPChangeableObject;
			if(co != null) {
				co.FireChangedByCustomPropertyStore(property, old, newValue);
			}
			return true;
		}
	}
}
