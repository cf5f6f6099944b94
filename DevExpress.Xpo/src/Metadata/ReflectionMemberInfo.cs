/*
 * Shared base for field and property member infos. It names nested struct members, maps null to a
 * per-member null value, and reads and writes through an accessor chosen on first use. With fast
 * accessors, a getter and setter are emitted into DynamicMethods once per reflected member and
 * cached in a static table. Otherwise the member's own reflection IFieldAccessor is used. Members
 * inside a struct member are wrapped in ValueParentAccessor, which reads the struct from the
 * owner, changes the copy and writes it back.
 */
namespace DevExpress.Xpo.Metadata {
	using System;
	using System.Collections;
	using System.Reflection;
	using System.Reflection.Emit;

	public abstract class ReflectionMemberInfo : XPMemberInfo, IFieldAccessor {
		private static Hashtable accessors = new Hashtable();
		/// <summary>
		/// Marker meaning the null value has not been computed yet, so a computed null can be told
		/// apart from no value.
		/// </summary>
		private static object emtpyNullValue = new object();
		private object nullValue = emtpyNullValue;

		private IFieldAccessor fieldAccessor;
		private string name;

		protected abstract System.Reflection.MemberInfo Info { get; }
		
		/// <summary>
		/// The member is added to subMembersArray of every enclosing value parent, so an outer
		/// struct member lists nested members at every depth. A field Y under member "Point" is
		/// named "Point.Y".
		/// </summary>
		protected ReflectionMemberInfo(XPClassInfo owner, System.Reflection.MemberInfo info, XPMemberInfo valueParent, bool isReadOnly) : base(owner, isReadOnly) {
			this.valueParent = valueParent;
			ReflectionMemberInfo parent = valueParent as ReflectionMemberInfo;
			while (parent != null) {
				if (parent.subMembersArray == XPMemberInfo.EmptyList)
					parent.subMembersArray = new ArrayList(4);
				parent.subMembersArray.Add(this);
				parent = parent.valueParent as ReflectionMemberInfo;
			}
			name = valueParent != null ? (this.valueParent.Name + '.' + info.Name) : info.Name;
		}
		private void CreateAccessor() {
			IFieldAccessor accessor;
			if (XpoDefault.UseFastAccessors) {
				accessor = (IFieldAccessor)accessors[Info];
				if (accessor == null) {
					lock (accessors) {
						accessor = (IFieldAccessor)accessors[Info];
						if (accessor == null) {
							// Passing true skips visibility checks, so private fields and
							// accessors of the declaring type can be reached.
							DynamicMethod getter = new DynamicMethod(string.Empty, typeof(object), new Type[] { typeof(object) }, Info.DeclaringType, true);
							CreateGetter(getter.GetILGenerator());
							DynamicMethod setter = new DynamicMethod(string.Empty, null, new Type[] { typeof(object), typeof(object) }, Info.DeclaringType, true);
							CreateSetter(setter.GetILGenerator());
							accessor = new DelegateFieldAccessor(
								(GetValueDelegate)getter.CreateDelegate(typeof(GetValueDelegate)),
								(SetValueDelegate)setter.CreateDelegate(typeof(SetValueDelegate))
								);
							// The cache is keyed only by the reflected member; the ValueParent
							// wrapper below is added per instance after the lookup.
							accessors[Info] = accessor;
						}
					}
				}
			}
			else {
				// Falls back to the subclass's reflection-based IFieldAccessor implementation.
				accessor = this;
			}
			if (ValueParent != null)
				accessor = new ValueParentAccessor(ValueParent, accessor);
			fieldAccessor = accessor;
		}
		protected abstract void EmitGetter(ILGenerator ilGenerator);
		protected abstract void EmitSetter(ILGenerator ilGenerator);
		private IFieldAccessor Accessor {
			get {
				if (fieldAccessor == null) CreateAccessor();
				return fieldAccessor;
			}
		}
		protected override void DropCache() {
			nullValue = emtpyNullValue;
			base.DropCache();
		}
		/// <summary>
		/// Computed once from GetNullValue and reset by DropCache.
		/// </summary>
		private object NullValue { 
			get {
				object localNullValue = nullValue;
				if (emtpyNullValue == localNullValue) {
					localNullValue = GetNullValue();
					nullValue = localNullValue;
				}
				return localNullValue;
			}
		}
		private delegate object GetValueDelegate(object obj);
		private delegate void SetValueDelegate(object obj, object value);
		/// <summary>
		/// The struct read from the owner is a boxed copy. SetValue changes that box in place and
		/// then writes it back through the parent, and without the write-back the change would be
		/// lost.
		/// </summary>
		private sealed class ValueParentAccessor : IFieldAccessor {
			private XPMemberInfo valueParent;
			private IFieldAccessor accessor;
			object IFieldAccessor.GetValue(object theObject) {
				return accessor.GetValue(valueParent.GetValue(theObject));
			}
			void IFieldAccessor.SetValue(object theObject, object theValue) {
				object structValue = valueParent.GetValue(theObject);
				accessor.SetValue(structValue, theValue);
				valueParent.SetValue(theObject, structValue);
			}
			public IFieldAccessor Accessor { get { return accessor; } }
			public ValueParentAccessor(XPMemberInfo valueParent, IFieldAccessor accessor) {
				this.valueParent = valueParent;
				this.accessor = accessor;
			}
		}
		private void CreateAcc(TypeBuilder RelType) {
			RelType.AddInterfaceImplementation(typeof(IFieldAccessor));
			MethodBuilder method = RelType.DefineMethod("GetValue", MethodAttributes.Public | MethodAttributes.Virtual, typeof(object), new Type[] { typeof(object) });
			ILGenerator ilGenerator = method.GetILGenerator();
			CreateGetter(ilGenerator);
			RelType.DefineMethodOverride(method, typeof(IFieldAccessor).GetMethod("GetValue"));
			method = RelType.DefineMethod("SetValue", MethodAttributes.Public | MethodAttributes.Virtual, null, new Type[] { typeof(object), typeof(object) });
			ilGenerator = method.GetILGenerator();
			CreateSetter(ilGenerator);
			RelType.DefineMethodOverride(method, typeof(IFieldAccessor).GetMethod("SetValue"));
		}
		/// <summary>
		/// For non-nullable value types, a null argument jumps straight to ret, so the stored value
		/// stays unchanged. Read-only members get a body that only returns. Unbox yields the
		/// address inside the boxed struct, so the store changes the box that ValueParentAccessor
		/// later writes back.
		/// </summary>
		private void CreateSetter(ILGenerator ilGenerator) {
			Label ret = ilGenerator.DefineLabel();
			if (!IsReadOnly) {
				if (this.MemberType.IsValueType && Nullable.GetUnderlyingType(MemberType) == null) {
					ilGenerator.Emit(OpCodes.Ldarg_1);
					ilGenerator.Emit(OpCodes.Brfalse_S, ret);
				}
				ilGenerator.Emit(OpCodes.Ldarg_0);
				if (ValueParent != null) {
					ilGenerator.Emit(OpCodes.Unbox, ValueParent.MemberType);
				}
				else
					ilGenerator.Emit(OpCodes.Castclass, Info.DeclaringType);
				ilGenerator.Emit(OpCodes.Ldarg_1);
				if (MemberType.IsValueType) {
					ilGenerator.Emit(OpCodes.Unbox, MemberType);
					ilGenerator.Emit(OpCodes.Ldobj, MemberType);
				}
				else
					ilGenerator.Emit(OpCodes.Castclass, MemberType);
				EmitSetter(ilGenerator);
			}
			ilGenerator.MarkLabel(ret);
			ilGenerator.Emit(OpCodes.Ret);
		}
		/// <summary>
		/// For a member inside a struct, the struct is copied to a local and its address is pushed,
		/// because reading a field or calling a getter on a value type needs an address. Value-type
		/// results are boxed to fit the object return type.
		/// </summary>
		private void CreateGetter(ILGenerator ilGenerator) {
			ilGenerator.Emit(OpCodes.Ldarg_0);
			if (ValueParent != null) {
				LocalBuilder local = ilGenerator.DeclareLocal(ValueParent.MemberType);
				ilGenerator.Emit(OpCodes.Unbox, ValueParent.MemberType);
				ilGenerator.Emit(OpCodes.Ldobj, ValueParent.MemberType);
				ilGenerator.Emit(OpCodes.Stloc_0, local);
				ilGenerator.Emit(OpCodes.Ldloca_S, local);
			}
			else
				ilGenerator.Emit(OpCodes.Castclass, Info.DeclaringType);
			EmitGetter(ilGenerator);
			if (MemberType.IsValueType)
				ilGenerator.Emit(OpCodes.Box, MemberType);
			ilGenerator.Emit(OpCodes.Ret);
		}
		public override string Name {
			get {
				return name;
			}
		}
		public override object GetConst(object target, XPMemberInfo targetMember) {
			if (this == targetMember) return target;
			// For a nested member, the parent's constant is computed first and the unwrapped
			// accessor reads this member from it.
			object ret = valueParent != null ? ((ValueParentAccessor)Accessor).Accessor.GetValue(valueParent.GetConst(target, targetMember)) : target;
			if (ret != null && ret.Equals(NullValue)) ret = null;
			return ret;
		}
		public override object GetValue(object theObject) {
			object ret = Accessor.GetValue(theObject);
			// A stored value equal to NullValue is reported as null. For a DateTime member with no
			// NullValue attribute, a stored DateTime(0) reads back as null, and setting null
			// stores DateTime(0).
			return ret != null && ret.Equals(NullValue) ? null : ret;
		}
		public override void SetValue(object theObject, object theValue) {
			// Writes to read-only members are ignored.
			if (!IsReadOnly)
				Accessor.SetValue(theObject, theValue == null ? NullValue : theValue);
		}
		private object GetNullValue() {
			NullValueAttribute nullAttr = (NullValueAttribute)FindAttributeInfo(typeof(NullValueAttribute));
			return nullAttr != null ? nullAttr.Value : MemberType == typeof(System.DateTime) ? new System.DateTime(0) : null;
		}
		protected override string GetDefaultMappingField() {
			// The parent's mapping field and the member name are joined with no separator, so X
			// under "Point" maps to "PointX".
			return valueParent != null ? valueParent.MappingField + Info.Name : Info.Name;
		}
		/// <summary>
		/// A value type counts as a struct only when its storage type cannot be stored directly in
		/// a column.
		/// </summary>
		public override bool IsStruct {
			get {
				return MemberType.IsValueType && !DevExpress.Xpo.DB.DBColumn.IsStorableType(StorageType);
			}
		}

		/// <summary>
		/// Wraps the emitted getter and setter delegates.
		/// </summary>
		private class DelegateFieldAccessor : IFieldAccessor {
			private GetValueDelegate get;
			private SetValueDelegate set;
			public DelegateFieldAccessor(GetValueDelegate get, SetValueDelegate set) {
				this.get = get;
				this.set = set;
			}
			public void SetValue(object theObject, object value) {
				set(theObject, value);
			}
			public object GetValue(object theObject) {
				return get(theObject);
			}
		}

	}
}
