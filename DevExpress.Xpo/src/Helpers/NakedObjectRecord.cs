/*
 * Keeps custom property values for a wrapped object in a dictionary created only on the first
 * non-null assignment. Each real change is reported to the object when it accepts change notices.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DevExpress.Xpo.Metadata;
using System.Collections.Specialized;
using DevExpress.Data.Filtering;
namespace DevExpress.Xpo.Helpers {
	public class NakedObjectRecord : ObjectRecord,IXPCustomPropertyStore {
		IDictionary customPropertyStore;
		IDictionary CustomPropertyStore {
			get {    
				if(customPropertyStore == null) customPropertyStore = new HybridDictionary();
				return customPropertyStore;
			}
		}
		public NakedObjectRecord(object theObject) : base(theObject) {}
		protected override void Dispose() {
			customPropertyStore = null;
			base.Dispose();
		}
		public bool HasCustomPropertyStore { get { return customPropertyStore != null; } }
		object IXPCustomPropertyStore.GetCustomPropertyValue(XPMemberInfo property) {
			// Reading never creates the store, and a missing entry reads as null.
			return HasCustomPropertyStore ? CustomPropertyStore[property] : null;
		}
		bool IXPCustomPropertyStore.SetCustomPropertyValue(XPMemberInfo property, object theValue) {
			// Assigning null with no store does nothing, since every value already reads as null.
			if(HasCustomPropertyStore || theValue != null) {
				object oldValue = ((IXPCustomPropertyStore)this).GetCustomPropertyValue(property);
				// Returns false without storing or notifying when the old and new values count as
				// equal.
				if(XPBaseObject.CanSkipAssignement(oldValue, theValue)) return false;
				CustomPropertyStore[property] = theValue;
				IXPChangeableObject changeable = Object as IXPChangeableObject;
				if(changeable != null) {
					changeable.FireChangedByCustomPropertyStore(property, oldValue, theValue);
				}
				return true;
			} else
				return false;
		}
	}
}
