/*
 * Bookkeeping types for purging. PurgerObjectUid is an identity key built from a class's IdClass
 * and a key value. PurgerObjectRecord ties a class and key into a two-way reference graph whose
 * lists are created only when first read. PurgeResult holds plain counters, and PurgeFK pairs a
 * reference member with a mapping class so the pair can serve as a hash key.
 */
using System;
using System.Collections;

using DevExpress.Data.Filtering;
using DevExpress.Data.Filtering.Helpers;
using DevExpress.Xpo.Exceptions;
using DevExpress.Xpo;
using DevExpress.Xpo.DB;
using DevExpress.Xpo.Metadata;
using DevExpress.Xpo.Metadata.Helpers;

namespace DevExpress.Xpo.Helpers {
	/// <summary>
	/// Equality compares IdClass, not the class passed in, so two classes sharing an IdClass with
	/// equal keys give equal uids. The hash uses only Key, so Key must be non-null whenever a uid
	/// is hashed.
	/// </summary>
	public class PurgerObjectUid {
		public readonly XPClassInfo IdClass;
		public readonly object Key;
		public PurgerObjectUid(XPClassInfo classInfo, object key) {
			IdClass = classInfo.IdClass;
			Key = key;
		}
		public override int GetHashCode() {
			return Key.GetHashCode();
		}
		public override bool Equals(object obj) {
			PurgerObjectUid other = obj as PurgerObjectUid;
			if(other == null)
				return false;
			return Object.Equals(IdClass, other.IdClass) && Object.Equals(Key, other.Key);
		}
	}

	public class PurgerObjectRecord {
		public readonly Purger Owner;
		public readonly XPClassInfo ClassInfo;
		public readonly object Key;
		
		ArrayList _ReferencedObjects;
		public IList ReferencedObjects { 
			get { 
				if(_ReferencedObjects == null) _ReferencedObjects = new ArrayList(); 
				return _ReferencedObjects; 
			} 
		}

		ArrayList _ReferredByObjects;

		/// <summary>
		/// Reads the backing field first, so asking does not allocate an empty list.
		/// </summary>
		public bool IsReferredBy { get { if(_ReferredByObjects == null) return false; else return ReferredByObjects.Count > 0; } }
		public IList ReferredByObjects { 
			get { 
				if(_ReferredByObjects == null) _ReferredByObjects = new ArrayList(); 
				return _ReferredByObjects; 
			} 
		}

		public PurgerObjectRecord(Purger owner, XPClassInfo classInfo, object key) {
			ClassInfo = classInfo;
			Key = key;
			Owner = owner;
		}
		public PurgerObjectUid GetUid() {
			return new PurgerObjectUid(ClassInfo, Key);
		}
		/// <summary>
		/// Removes this record from the ReferredByObjects of each record it references, keeping the
		/// two lists mirrored. The field is nulled before the loop, so the record ends with no list
		/// and the enumerated list is never the one edited. ArrayList.Remove drops only the first
		/// match, so a duplicated link leaves one copy behind.
		/// </summary>
		public void ClearReferencedObjects() {
			if(_ReferencedObjects == null) return;
			IEnumerable objectCleared = _ReferencedObjects;
			_ReferencedObjects = null;
			foreach(PurgerObjectRecord record in objectCleared) {
				record.ReferredByObjects.Remove(this);
			}
		}
		/// <summary>
		/// Mirror of ClearReferencedObjects: each referrer drops this record from its
		/// ReferencedObjects.
		/// </summary>
		public void ClearReferredByObjects() {
			if(_ReferredByObjects == null) return;
			IEnumerable objectCleared = _ReferredByObjects;
			_ReferredByObjects = null;
			foreach(PurgerObjectRecord record in objectCleared) {
				record.ReferencedObjects.Remove(this);
			}
		}
	}

	public class PurgeResult {
		public int Processed;
		public int Purged;
		public int NonPurged;
		public int ReferencedByNonDeletedObjects;
	}

	public class PurgeFK {
		public readonly XPMemberInfo Reference;
		public readonly XPClassInfo MappingClass;
		public override bool Equals(object obj) {
			PurgeFK other = obj as PurgeFK;
			if(other == null) return false;
			return Object.Equals(Reference, other.Reference) && Object.Equals(MappingClass, other.MappingClass);
		}
		/// <summary>
		/// Both members must be non-null for hashing, because both hashes are XORed directly.
		/// </summary>
		public override int GetHashCode() {
			return Reference.GetHashCode() ^ MappingClass.GetHashCode();
		}
		public PurgeFK(XPMemberInfo reference, XPClassInfo mappingClass) {
			Reference = reference;
			MappingClass = mappingClass;
		}
	}
}
