/*
 * Describes one member of a persistent class and derives its storage metadata. Subclasses supply
 * the name, type, visibility and value access; this base class reads attributes to answer key,
 * delayed, aliased, association, converter and size questions, and works out the column name and
 * the class whose table holds the column. Several answers are computed lazily into private fields,
 * and DropCache clears most of them before asking the owner class to drop its own cache. An
 * association is resolved on first request by scanning the other class's own members for a
 * matching association name. When both sides are collections, an intermediate class is looked up
 * or built, and the two sealed helper classes at the end describe its reference columns and its
 * key.
 */
using System;
using System.Collections;
using System.Reflection;
using DevExpress.Xpo.Helpers;
using DevExpress.Xpo.Exceptions;
using DevExpress.Xpo.Metadata.Helpers;
using System.Globalization;
namespace DevExpress.Xpo.Metadata {
	public abstract class XPMemberInfo : XPTypeInfo {
		private bool isReadOnly;
		/// <summary>
		/// Set only by subclasses; when it is non-null, GetMappingClass delegates to it instead of
		/// resolving through this member's owner.
		/// </summary>
		protected XPMemberInfo valueParent;
		/// <summary>
		/// Each *Cached flag records whether its paired field holds a computed answer, so an
		/// attribute that is absent (false) is not looked up again.
		/// </summary>
		private bool isDelayedCached;
		private bool isDelayed;
		private bool isAliasedCached;
		private bool isAliased;
		/// <summary>
		/// Null means not yet computed; MappingField fills it and DropCache clears it.
		/// </summary>
		private string mappingField;
		private XPClassInfo owner;
		/// <summary>
		/// Cached result of GetAssociatedMember; like intermediateClass, it is not reset by
		/// DropCache.
		/// </summary>
		private XPMemberInfo associatedMember;
		private XPClassInfo collectionElementType;
		private XPClassInfo intermediateClass;
		private XPClassInfo referenceType;
		public abstract bool IsPublic { get; }
		public abstract Type MemberType { get; }
		public abstract object GetValue(object theObject);
		public abstract void SetValue(object theObject, object theValue);
		public abstract string Name { get; }
		/// <summary>
		/// Recomputation only happens because the flags and nulls are reset here; associatedMember
		/// and intermediateClass keep their resolved values.
		/// </summary>
		protected override void DropCache() {
			mappingField = null;
			isDelayedCached = false;
			isAliasedCached = false;
			collectionElementType = null;
			isReferenceTypeCached = false;
			base.DropCache();
			Owner.DoDrop();
		}
		public bool IsReadOnly { get { return isReadOnly; } }
		public bool IsKey { get { return HasAttribute(typeof(KeyAttribute)); } }
		public bool IsAutoGenerate { get { KeyAttribute keyAttr = (KeyAttribute)FindAttributeInfo(typeof(KeyAttribute)); if (keyAttr == null) return false; else return keyAttr.AutoGenerate; } }
		public bool IsIdentity { get { return StorageType == typeof(Int32) && IsAutoGenerate; } }
		/// <summary>
		/// Defaults to the shared static EmptyList, so subclasses that have sub-members replace the
		/// list rather than adding to this one.
		/// </summary>
		protected ArrayList subMembersArray = EmptyList;
		public IList SubMembers { get { return subMembersArray; } }
		internal XPMemberInfo ValueParent { get { return valueParent; } }
		public bool IsDelayed { get { if (!isDelayedCached) { isDelayed = HasAttribute(typeof(DelayedAttribute)); isDelayedCached = true; } return isDelayed; } }
		public bool IsAliased { get { if (!isAliasedCached) { isAliased = HasAttribute(typeof(PersistentAliasAttribute)); isAliasedCached = true; } return isAliased; } }
		/// <summary>
		/// A ValueConverterAttribute on the member wins; otherwise the dictionary is asked by
		/// member type, and StorageType copes with a null result.
		/// </summary>
		public ValueConverter Converter { get { ValueConverterAttribute attr = (ValueConverterAttribute)FindAttributeInfo(typeof(ValueConverterAttribute)); if (attr != null) return attr.Converter; else return Owner.Dictionary.GetConverter(MemberType); } }
		/// <summary>
		/// Example: with no converter, a DateTime? member stores as DateTime and a string member
		/// stores as string.
		/// </summary>
		public Type StorageType { get { ValueConverter converter = Converter; if (converter != null) return converter.StorageType; else { Type nt = Nullable.GetUnderlyingType(MemberType); if (nt != null) return nt; else return MemberType; } } }
		public string MappingField {
			get {
				// Only persistent or struct members get a column name; for others the result stays
				// null. A MapTo from PersistentAttribute is used when non-empty. A null MapTo
				// falls back to GetDefaultMappingField, the member name by default. An empty MapTo
				// also falls back, unless the referenced class has a struct key, in which case the
				// empty name is cached.
				if (mappingField == null && (IsPersistent || IsStruct)) {
					PersistentAttribute attr = (PersistentAttribute)FindAttributeInfo(PersistentAttribute.AttributeType);
					if (attr != null)
						mappingField = attr.MapTo;
					if (mappingField == null || (mappingField.Length == 0 && (ReferenceType == null || ReferenceType.KeyProperty == null || !ReferenceType.KeyProperty.IsStruct)))
						mappingField = GetDefaultMappingField();
				}
				return mappingField;
			}
		}
		protected virtual string GetDefaultMappingField() { return Name; }
		/// <summary>
		/// Only string storage has a size: the SizeAttribute value, or 100 without one; every other
		/// storage type reports 0.
		/// </summary>
		public int MappingFieldSize { get { if (StorageType == typeof(string)) { SizeAttribute szAttr = (SizeAttribute)FindAttributeInfo(typeof(SizeAttribute)); if (szAttr != null) return szAttr.Size; else return 100; } else return 0; } }
		/// <summary>
		/// ExpandId calls this on each persistent sub-member, passing the parent member, to get the
		/// value that sub-member then expands; the base returns the target unchanged.
		/// </summary>
		public virtual object GetConst(object target, XPMemberInfo targetMember) { return target; }
		public XPClassInfo Owner { get { return owner; } }
		private bool isReferenceTypeCached = false;
		protected XPMemberInfo(XPClassInfo owner, bool isReadOnly) {
			this.owner = owner;
			this.isReadOnly = isReadOnly;
		}
		/// <summary>
		/// False when GetMappingClass finds no class; otherwise compares table names, so two
		/// classes sharing a table both match.
		/// </summary>
		public bool IsMappingClass(XPClassInfo branch) {
			XPClassInfo memberRootClass = GetMappingClass(branch);
			if (memberRootClass == null) return false;
			else return branch.TableName == memberRootClass.TableName;
		}
		public string DisplayName {
			get {
				Attribute[] attrs = Attributes;
				foreach (Attribute attr in attrs) {
					DisplayNameAttribute dnAttr = attr as DisplayNameAttribute;
					if (dnAttr != null) return dnAttr.DisplayName;
				}
				return string.Empty;
			}
		}
		public override string ToString() { return Name; }
		/// <summary>
		/// Resolution order is as follows. A branch that is not derived from the owner, or is not
		/// persistent, gives null. A key resolves to the branch itself, and a value parent decides
		/// for this member. A persistent owner holds the column. Otherwise the walk goes from the
		/// branch up to the owner, keeping the highest persistent class below it. Example: with
		/// owner A non-persistent, B : A persistent and C : B persistent, branch C yields B; with
		/// no persistent class in between, C itself is returned.
		/// </summary>
		public XPClassInfo GetMappingClass(XPClassInfo branch) {
			if (!branch.IsAssignableTo(Owner)) return null;
			if (!branch.IsPersistent) return null;
			if (IsKey) return branch;
			if (valueParent != null) return valueParent.GetMappingClass(branch);
			if (Owner.IsPersistent) return Owner;
			XPClassInfo pclass = branch;
			for (XPClassInfo parent = pclass.BaseClass; parent != Owner; parent = parent.BaseClass) {
				if (parent.IsPersistent) pclass = parent;
			}
			return pclass;
		}
		/// <summary>
		/// Resolved once and cached. A candidate must carry an association with the same name,
		/// where null counts as empty. It must also point exactly back to this owner: a mismatch is
		/// skipped for unnamed associations but throws for named ones. Two matches clear the
		/// result, so both ambiguity and absence end in PropertyMissingException.
		/// </summary>
		public XPMemberInfo GetAssociatedMember() {
			if (associatedMember == null) {
				AssociationAttribute myAssoc = GetAssociationAttributeInfo();
				string myAssocName = myAssoc.Name;
				if (myAssocName == null) myAssocName = string.Empty;
				XPClassInfo assocElementType = IsCollection ? CollectionElementType : ReferenceType;
				XPMemberInfo foundProperty = null;
				// Iterates a snapshot of OwnMembers, so members added to that class during the
				// scan are not visited.
				foreach (XPMemberInfo property in new ArrayList(assocElementType.OwnMembers)) {
					if (ReferenceEquals(this, property)) continue;
					AssociationAttribute assocAttr = property.FindAssociationAttributeInfo();
					if (assocAttr == null) continue;
                    string assocName = assocAttr.Name;
					if (assocName == null) assocName = string.Empty;
					if (myAssocName != assocName) continue;
					XPClassInfo refType = property.IsCollection ? property.CollectionElementType : property.ReferenceType;
					if (!ReferenceEquals(refType, Owner)) {
						if (myAssocName.Length == 0)
							continue;
						throw new PropertyTypeMismatchException(property, myAssocName);
					}
					if (foundProperty != null) {
						foundProperty = null;
						break;
					}
					foundProperty = property;
					// Both sides must agree on this flag, since either side may build the shared
					// intermediate table name.
					if (assocAttr.UseAssociationNameAsIntermediateTableName != myAssoc.UseAssociationNameAsIntermediateTableName)
						throw new ArgumentException("AssociationAttribute.UseAssociationNameAsIntermediateTableName must be the same on both sides of the association '" + myAssoc.Name + "'");
				}
				if (foundProperty == null) throw new PropertyMissingException(assocElementType.FullName, Res.GetString("MetaData_PropertyMissingReferenceType", Owner.FullName));
				associatedMember = foundProperty;
				// Only a collection paired with a collection is many-to-many; the association name
				// replaces the generated table name when the flag is set.
				if (IsCollection && associatedMember.IsCollection) {
					string tnOverload = myAssoc.UseAssociationNameAsIntermediateTableName ? myAssoc.Name : null;
					InitIntermediateClassInfo(associatedMember, tnOverload);
				}
			}
			return associatedMember;
		}
		[Obsolete("Use GetAssociatedMember method instead")]
		public XPMemberInfo GetAssociatedProperty() { return IsAssociation ? GetAssociatedMember() : null; }
		/// <summary>
		/// Requires both an association attribute and a member type derived from XPBaseCollection.
		/// </summary>
		public bool IsCollection { get { return IsAssociation && MemberType != null && MemberType.IsSubclassOf(typeof(XPBaseCollection)); } }
		public XPClassInfo CollectionElementType {
			get {
				// Lookup order: the explicit ElementType first, then ElementTypeName with
				// AssemblyName, then the type argument of the first IList<T> the member type
				// implements. If nothing resolves, including when there is no association
				// attribute, it throws.
				if (collectionElementType == null) {
					AssociationAttribute assoc = FindAssociationAttributeInfo();
					if (assoc != null) {
						if (assoc.ElementType != null)
							collectionElementType = Owner.Dictionary.GetClassInfo(assoc.ElementType);
						if (collectionElementType == null) {
							if (assoc.ElementTypeName.Length > 0)
								collectionElementType = Owner.Dictionary.GetClassInfo(assoc.AssemblyName, assoc.ElementTypeName);
							else {
								Type[] interfaces = MemberType.GetInterfaces();
								foreach (Type type in interfaces) {
									if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(System.Collections.Generic.IList<>)) {
										collectionElementType = Owner.Dictionary.GetClassInfo(type.GetGenericArguments()[0]);
										break;
									}
								}
							}
						}
					}
					if (collectionElementType == null)
						throw new AssociationElementTypeMissingException(Name);
				}
				return collectionElementType;
			}
		}
		[Obsolete("Use GetAssociatedMember method instead")]
		public XPMemberInfo GetAssociatedCollectionProperty() { return GetAssociatedMember(); }
		/// <summary>
		/// Keeps collection sides in step when a reference changes. For example, when an item's
		/// reference moves from x to y, the item is removed from x's collection and added to y's.
		/// It returns early for the same object, for a member that does not reference a class, or
		/// for a member that is not an association.
		/// </summary>
		public void ProcessAssociationRefChange(object referenceMemberOwner, object oldValue, object newValue) {
			if (ReferenceEquals(oldValue, newValue)) return;
			if (ReferenceType == null) return;
			if (!IsAssociation) return;
			XPMemberInfo otherProperty = GetAssociatedMember();
			if (oldValue != null) {
				XPBaseCollection col = (XPBaseCollection)otherProperty.GetValue(oldValue);
				if (col != null) col.BaseRemove(referenceMemberOwner);
			}
			if (newValue != null) {
				XPBaseCollection col = (XPBaseCollection)otherProperty.GetValue(newValue);
				if (col != null) col.BaseAdd(referenceMemberOwner);
			}
		}
		protected AssociationAttribute FindAssociationAttributeInfo() { return (AssociationAttribute)FindAttributeInfo(typeof(AssociationAttribute)); }
		protected AssociationAttribute GetAssociationAttributeInfo() { return (AssociationAttribute)GetAttributeInfo(typeof(AssociationAttribute)); }
		public bool IsAssociation { get { return HasAttribute(typeof(AssociationAttribute)); } }
		public bool IsManyToMany { get { return IntermediateClass != null; } }
		/// <summary>
		/// Calling GetAssociatedMember is what creates intermediateClass, so the result is null for
		/// non-collections and for one-to-many collections.
		/// </summary>
		public XPClassInfo IntermediateClass { get { if (!IsCollection) return null; GetAssociatedMember(); return intermediateClass; } }
		/// <summary>
		/// A class already registered under the table name with an empty assembly name is reused;
		/// otherwise a new intermediate class is built with the left side passed first.
		/// </summary>
		private void InitIntermediateClassInfo(XPMemberInfo relatedProperty, string tableNameOverload) {
			bool isLeft;
			string intermediateTable = GetRelationTableName(out isLeft, relatedProperty, tableNameOverload);
			intermediateClass = Owner.Dictionary.QueryClassInfo(string.Empty, intermediateTable);
			if (intermediateClass == null)
				intermediateClass = new IntermediateClassInfo(isLeft ? this : relatedProperty, isLeft ? relatedProperty : this, Owner.Dictionary, intermediateTable);
		}
		/// <summary>
		/// Each side's key is its element table name plus its member name, and the name always puts
		/// the key that sorts later first. This makes both sides agree. Example: Post.Tags gives
		/// TagTags and Tag.Posts gives PostPosts, so either side produces TagTags_PostPosts.
		/// CompareTo uses the current culture.
		/// </summary>
		private string GetRelationTableName(out bool isLeft, XPMemberInfo relatedProperty, string tableNameOverload) {
			string leftSide = CollectionElementType.TableName + Name;
			string rightSide = relatedProperty.CollectionElementType.TableName + relatedProperty.Name;
			isLeft = rightSide.CompareTo(leftSide) > 0;
			if (tableNameOverload != null && tableNameOverload.Length > 0)
				return tableNameOverload;
			return
				String.Format(CultureInfo.InvariantCulture, isLeft ? "{0}_{1}" : "{1}_{0}", rightSide, leftSide);
		}
		[Obsolete("Use GetAssociatedMember method instead")]
		public XPMemberInfo ManyToManyRelatedProperty { get { return IsAssociation && IsManyToMany ? GetAssociatedMember() : null; } }
		public virtual XPClassInfo ReferenceType {
			get {
				// A null result is cached as well, which is why a separate flag is used; null
				// means the member type is not a known class.
				if (!isReferenceTypeCached) {
					referenceType = Owner.Dictionary.QueryClassInfo(MemberType);
					isReferenceTypeCached = true;
				}
				return referenceType;
			}
		}
		public virtual bool IsStruct { get { return false; } }
		/// <summary>
		/// With sub-members, an ArrayList is wrapped as an IdList; any other value is split across
		/// the persistent sub-members, each of which is expanded recursively. Without sub-members,
		/// a non-null reference is replaced by the referenced object's id; anything else is
		/// returned as is.
		/// </summary>
		public object ExpandId(object id) {
			if (SubMembers.Count > 0) {
				if (id is ArrayList) {
					id = new IdList((ArrayList)id);
				} else {
					IdList retId = new IdList();
					foreach (XPMemberInfo keyMember in SubMembers)
						if (keyMember.IsPersistent) {
							retId.Add(keyMember.ExpandId(keyMember.GetConst(id, this)));
						}
					id = retId;
				}
			} else {
				if (ReferenceType != null && id != null) {
					id = ReferenceType.GetId(id);
				}
			}
			return id;
		}
		public bool IsAggregated { get { return HasAttribute(typeof(AggregatedAttribute)); } }
		protected static ArrayList EmptyList = new ArrayList(0);
	}
}
namespace DevExpress.Xpo.Metadata.Helpers {
	/// <summary>
	/// One of the two reference columns of an intermediate object; it takes its name from the
	/// collection member it stands for, and isLeft selects which object field it reads and writes.
	/// </summary>
	public sealed class IntermediateObjectFieldInfo : XPMemberInfo {
		internal XPMemberInfo refProperty;
		bool isLeft;
		public override string Name { get { return refProperty.Name; } }
		/// <summary>
		/// Points at the element class of the collection, so MemberType and the column refer to
		/// that class.
		/// </summary>
		public override XPClassInfo ReferenceType { get { return refProperty.CollectionElementType; } }
		public IntermediateObjectFieldInfo(XPMemberInfo refProperty, XPClassInfo owner, bool isLeft)
			: base(owner, false) {
			this.refProperty = refProperty;
			this.isLeft = isLeft;
			// Registers itself with the owner on construction and marks the member for explicit
			// loading.
			Owner.AddMember(this);
			AddAttribute(new ExplicitLoadingAttribute());
		}
		protected override bool CanPersist { get { return true; } }
		public override bool IsPublic { get { return true; } }
		public override Type MemberType { get { return ReferenceType.ClassType; } }
		public override object GetValue(object theObject) { return isLeft ? ((IntermediateObject)theObject).LeftIntermediateObjectField : ((IntermediateObject)theObject).RightIntermediateObjectField; }
		public override void SetValue(object theObject, object theValue) { if (isLeft) ((IntermediateObject)theObject).LeftIntermediateObjectField = theValue; else ((IntermediateObject)theObject).RightIntermediateObjectField = theValue; }
	}
	public sealed class IntermediateObjectKeyFieldInfo : XPMemberInfo {
		public override string Name { get { return "OID"; } }
		Type keyType;
		public IntermediateObjectKeyFieldInfo(XPClassInfo owner, Type keyType) : base(owner, false) {
			this.keyType = keyType;
			AddAttribute(new KeyAttribute(true));
			Owner.AddMember(this);
		}
		protected override bool CanPersist { get { return true; } }
		public override bool IsPublic { get { return true; } }
		public override Type MemberType { get { return keyType; } }
		public override object GetValue(object theObject) { return ((IntermediateObject)theObject).IntermediateObjectOid; }
		public override void SetValue(object theObject, object theValue) { ((IntermediateObject)theObject).IntermediateObjectOid = theValue; }
	}
}
