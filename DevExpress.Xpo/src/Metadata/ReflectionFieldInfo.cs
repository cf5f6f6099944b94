/*
 * Describes a member backed by a CLR field. It supplies the ldfld and stfld instructions that the
 * base class wraps into emitted accessors, the persistence rules for fields, and a reflection
 * accessor used when fast accessors are off.
 */
namespace DevExpress.Xpo.Metadata {
	using System;
	using System.Reflection;
	using System.Reflection.Emit;
	using System.Runtime.Serialization;

	public sealed class ReflectionFieldInfo : ReflectionMemberInfo, IFieldAccessor {
		private System.Reflection.MemberInfo[] infoArray;

		private FieldInfo info;
		protected override System.Reflection.MemberInfo Info { get { return (MemberInfo)info; } }
		/// <summary>
		/// Readonly fields become read-only members. Constructing the member also registers it with
		/// its owner.
		/// </summary>
		public ReflectionFieldInfo(XPClassInfo owner, FieldInfo finfo, XPMemberInfo valueParent) : base(owner, finfo, valueParent, finfo.IsInitOnly) {
			this.info = finfo;
			this.infoArray = new MemberInfo[] {info};
			foreach (Attribute attr in info.GetCustomAttributes(true)) {
				AddAttribute(attr);
			}
			Owner.AddMember(this);
		}
		protected override void EmitGetter(ILGenerator ilGenerator) {
			ilGenerator.Emit(OpCodes.Ldfld, info);
		}
		protected override void EmitSetter(ILGenerator ilGenerator) {
			ilGenerator.Emit(OpCodes.Stfld, info);
		}
		/// <summary>
		/// An explicit Persistent attribute wins, except for a struct member nested inside another
		/// struct member. Without it, the field must be public, writable and not aliased, and its
		/// storage type must be storable or have class info.
		/// </summary>
		protected override bool CanPersist {
			get {
				if(HasAttribute(PersistentAttribute.AttributeType)) {
					if(IsStruct) {
						return ValueParent == null;
					}
					return true;
				}
				ReflectionClassInfo rci = Owner as ReflectionClassInfo;
				if (rci != null && rci.DefaultMembersPersistence == DefaultMembersPersistence.OnlyDeclaredAsPersistent) return false;
				if(HasAttribute(NonPersistentAttribute.AttributeType)) return false;
				if(IsAliased) return false;
				if(!info.IsPublic) return false;
				if(info.IsInitOnly) return false;
				if(DevExpress.Xpo.DB.DBColumn.IsStorableType(StorageType)) return true;
				if(Owner.Dictionary.CanGetClassInfoByType(StorageType)) return true;
				return false;
			}
		}
		public override bool IsPublic {
			get {
				return info.IsPublic;
			}
		}
		public override Type MemberType {
			get { return info.FieldType; }
		}
		object IFieldAccessor.GetValue(object theObject) {
			if(XpoDefault.UseFastAccessors)
				return GetValueFast(theObject);
			else
				return info.GetValue(theObject);
		}
		private object GetValueFast(object theObject) {
			// infoArray holds just this field, so element 0 of the returned data is its value.
			return FormatterServices.GetObjectData(theObject, infoArray)[0];
		}
		void IFieldAccessor.SetValue(object theObject, object theValue) {
			// A null value always goes through FieldInfo.SetValue, whatever the accessor setting.
			if(theValue == null || !XpoDefault.UseFastAccessors)
				info.SetValue(theObject, theValue);
			else
				SetValueFast(theObject, theValue);
		}
		private void SetValueFast(object theObject, object theValue) {
			FormatterServices.PopulateObjectMembers(theObject, infoArray, new object[] { theValue });
		}
	}
}
