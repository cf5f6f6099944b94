/*
 * Describes a member backed by a CLR property. It emits calls to the property's getter and setter
 * for the base class's fast accessors, decides whether the property persists, and falls back to
 * PropertyInfo reflection when fast accessors are off.
 */
namespace DevExpress.Xpo.Metadata {
	using System;
	using System.Reflection;
	using System.Reflection.Emit;

	public sealed class ReflectionPropertyInfo : ReflectionMemberInfo, IFieldAccessor {
		private PropertyInfo info;
		protected override MemberInfo Info { get { return info; } }
		/// <summary>
		/// Properties without a setter become read-only members. Constructing the member registers
		/// it with its owner.
		/// </summary>
		public ReflectionPropertyInfo(XPClassInfo owner, PropertyInfo pinfo, XPMemberInfo valueParent) : base(owner, pinfo, valueParent, !pinfo.CanWrite) {
			this.info = pinfo;
			foreach (Attribute attr in info.GetCustomAttributes(true)) {
				AddAttribute(attr);
			}
			Owner.AddMember(this);
		}
		protected override void EmitGetter(ILGenerator ilGenerator) {
			MethodInfo getter = info.GetGetMethod(true);
			// Virtual accessors are called with callvirt so overrides on the runtime type run.
			ilGenerator.Emit(getter.IsVirtual ? OpCodes.Callvirt : OpCodes.Call, getter);
		}
		protected override void EmitSetter(ILGenerator ilGenerator) {
			MethodInfo setter = info.GetSetMethod(true);
			ilGenerator.Emit(setter.IsVirtual ? OpCodes.Callvirt : OpCodes.Call, setter);
		}
		public override bool IsPublic {
			get {
				// GetAccessors() without arguments returns only public accessors, so this is true
				// when at least one accessor is public.
				return info.GetAccessors().Length != 0;
			}
		}
		/// <summary>
		/// An explicit Persistent attribute wins, except for a struct nested in another struct
		/// member. Without it, both accessors must be public, the member must not be aliased, and
		/// the storage type must be storable or have class info.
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
				if(info.GetGetMethod() == null) return false;
				if(info.GetSetMethod() == null) return false;
				if(DevExpress.Xpo.DB.DBColumn.IsStorableType(StorageType)) return true;
				if(Owner.Dictionary.CanGetClassInfoByType(StorageType)) return true;
				return false;
			}
		}
		public override Type MemberType {
			get { return info.PropertyType; }
		}
		object IFieldAccessor.GetValue(object theObject) {
			return info.GetValue(theObject, null);
		}
		void IFieldAccessor.SetValue(object theObject, object theValue) {
			info.SetValue(theObject, theValue, null);
		}
	}
}
