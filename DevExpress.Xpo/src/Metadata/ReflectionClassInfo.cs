/*
 * Builds XPO class metadata for a CLR type by reflection and creates instances of that type. The
 * constructor looks up the base class info, copies the type's own attributes and walks its fields
 * and properties. For persistent struct members it also walks the struct's members. It then sets
 * up service members, runs member checks and registers itself with the dictionary. Each member
 * info made during the walk adds itself through AddMember, which fills ownMembers and clears the
 * name cache. Object creation picks a constructor on first use and then calls it either through a
 * cached emitted delegate or through reflection, depending on XpoDefault.UseFastAccessors.
 */
namespace DevExpress.Xpo.Metadata {
	using System;
	using System.Collections;
	using System.Reflection;
	using DevExpress.Xpo.Exceptions;
	using System.Reflection.Emit;
	using System.Data;
	using DevExpress.Xpo.DB;

	public class ReflectionClassInfo : XPClassInfo {
		private Type classType;
		private IConstructor creator;
		private IList ownMembers = new ArrayList();
		private XPClassInfo baseClass;
		public ReflectionClassInfo(Type classType, XPDictionary dictionary) : base(dictionary) {
			this.classType = classType;
			// The base class info must be known before members are collected, because the
			// collection reads BaseClass to decide whether inherited members are included and
			// whether a virtual property is already described by the base.
			baseClass = Dictionary.QueryClassInfo(classType.BaseType);
			// Passing false copies only attributes declared directly on this type; inherited ones
			// are not added here.
			foreach (Attribute attr in classType.GetCustomAttributes(false)) {
				AddAttribute(attr);
			}
			CollectMembers(classType);
			InitServiceMembers();
			CheckMembers();
			Dictionary.AddClassInfo(this);
		}
		/// <summary>
		/// Maps member name to own member, built lazily by GetOwnMember; null means it must be
		/// rebuilt, so AddMember and DropCache reset it.
		/// </summary>
		private IDictionary membersCache = null;
		protected override void DropCache() {
			membersCache = null;
			base.DropCache();
		}
		/// <summary>
		/// The member infos created here are not kept, because their constructors add themselves to
		/// this class info. A persistent struct member is walked again with itself as
		/// currentValueParent and with inherited off, so its declared fields and properties become
		/// nested members such as "Point.X".
		/// </summary>
		private void InternalCollectMembers(Type currentType, XPMemberInfo currentValueParent, bool inherited) {
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
			BindingFlags bindingFlags = inherited ? flags : (flags | BindingFlags.DeclaredOnly);
			foreach (FieldInfo fieldInfo in currentType.GetFields(bindingFlags)) {
				XPMemberInfo memberInfo = new ReflectionFieldInfo(this, fieldInfo, currentValueParent);
				if (memberInfo.IsStruct && memberInfo.HasAttribute(PersistentAttribute.AttributeType))
					InternalCollectMembers(memberInfo.MemberType, memberInfo, false);
			}
			foreach (PropertyInfo propertyInfo in currentType.GetProperties(bindingFlags)) {
				// A SecurityException while reflecting on a property skips only that property.
				try {
					MethodInfo getter = propertyInfo.GetGetMethod(true);
					// Write-only properties are skipped, and indexers, whose getter takes
					// parameters, are skipped as well.
					if (getter == null) continue;
					MethodInfo setter = propertyInfo.GetSetMethod(true);
					if (getter.GetParameters().Length != 0) continue;
					// A virtual property whose name the base class info already resolves is left
					// to the base, so an override does not produce a second member with the same
					// name.
					if ((getter.IsVirtual || (setter != null && setter.IsVirtual)) && BaseClass != null && BaseClass.GetMember(propertyInfo.Name) != null) continue;
					XPMemberInfo memberInfo = new ReflectionPropertyInfo(this, propertyInfo, currentValueParent);
					if (memberInfo.IsStruct && memberInfo.HasAttribute(PersistentAttribute.AttributeType))
						InternalCollectMembers(memberInfo.MemberType, memberInfo, false);
				} catch (System.Security.SecurityException) { }
			}
		}
		private void CollectMembers(Type currentType) {
			// Inherited members are walked only when no base class info was found, so members
			// declared on ancestors without their own class info still appear here.
			InternalCollectMembers(classType, null, BaseClass == null);
		}
		public override void AddMember(XPMemberInfo newMember) {
			ownMembers.Add(newMember);
			membersCache = null;
			base.AddMember(newMember);
		}
		protected internal override XPMemberInfo GetOwnMember(string memberName) {
			if (membersCache == null) {
				Hashtable ret = new Hashtable();
				foreach (XPMemberInfo i in OwnMembers) {
					// Hashtable.Add throws if two own members share a name; a name that is not
					// present makes the lookup return null.
					ret.Add(i.Name, i);
				}
				membersCache = ret;
			}
			return (XPMemberInfo)membersCache[memberName];
		}
		/// <summary>
		/// IConstructor.Create validates the session before creating the object, while
		/// ICreator.Create calls the constructor through reflection with no check.
		/// </summary>
		private interface IConstructor {
			object Create(Session session, XPClassInfo ci);
		}
		public interface ICreator {
			object Create(Session session, XPClassInfo ci);
		}
		private delegate object CreatorDelegate(Session session, XPClassInfo ci);
		private class ConstructorWithoutSession : IConstructor, ICreator {
			/// <summary>
			/// Shared by all instances and keyed by ConstructorInfo. The second lookup under the
			/// lock keeps two threads from each emitting a method for the same constructor.
			/// </summary>
			private static Hashtable creators = new Hashtable();
			private CreatorDelegate creator;
			protected CreatorDelegate Creator { get { return creator; } }
			private System.Reflection.ConstructorInfo constr;
			protected System.Reflection.ConstructorInfo Constr { get { return constr; } }
			public ConstructorWithoutSession(System.Reflection.ConstructorInfo constr) {
				this.constr = constr;
				if (XpoDefault.UseFastAccessors) {
					this.creator = (CreatorDelegate)creators[Constr];
					if (this.creator == null) {
						lock (creators) {
							this.creator = (CreatorDelegate)creators[Constr];
							if (this.creator == null) {
								// The method is static with parameters (Session, XPClassInfo),
								// matching CreatorDelegate. Binding it to the declaring type lets
								// the emitted code call non-public constructors.
								DynamicMethod method = new DynamicMethod(String.Empty, typeof(object), new Type[] { typeof(Session), typeof(XPClassInfo) }, constr.DeclaringType);
								EmitCreator(method.GetILGenerator());
								this.creator = (CreatorDelegate)method.CreateDelegate(typeof(CreatorDelegate));
								creators[Constr] = this.creator;
							}
						}
					}
				}
				else {
					creator = new CreatorDelegate(InvokeConstructor);
				}
			}
			/// <summary>
			/// A parameterless constructor cannot receive a session. For IXPSimpleObject types, any
			/// session other than the default one is therefore rejected.
			/// </summary>
			protected virtual void CheckParameters(Session session, XPClassInfo ci) {
				if (session != Session.DefaultSession && typeof(IXPSimpleObject).IsAssignableFrom(ci.ClassType))
					throw new SessionCtorAbsentException(ci);
			}
			protected virtual object InvokeConstructor(Session session, XPClassInfo ci) {
				return Constr.Invoke(null);
			}
			object ICreator.Create(Session session, XPClassInfo ci) {
				return InvokeConstructor(session, ci);
			}
			object IConstructor.Create(Session session, XPClassInfo ci) {
				CheckParameters(session, ci);
				return Creator(session, ci);
			}
			protected virtual void EmitParameters(ILGenerator ilGenerator) {
			}
			/// <summary>
			/// Adds an ICreator.Create implementation with the same IL body to a type under
			/// construction.
			/// </summary>
			private void CreateCreator(TypeBuilder RelType) {
				RelType.AddInterfaceImplementation(typeof(ICreator));

				MethodBuilder method = RelType.DefineMethod("Create", MethodAttributes.Public | MethodAttributes.Virtual, typeof(object), new Type[] { typeof(Session), typeof(XPClassInfo) });
				ILGenerator ilGenerator = method.GetILGenerator();
				EmitCreator(ilGenerator);
				RelType.DefineMethodOverride(method, typeof(ICreator).GetMethod("Create"));
			}
			/// <summary>
			/// The emitted body pushes the arguments chosen by the subclass, then newobj and ret.
			/// For ConstructorWithClassInfo whose first parameter is a Session subclass this gives
			/// ldarg.0, castclass, ldarg.1, newobj, ret.
			/// </summary>
			private void EmitCreator(ILGenerator ilGenerator) {
				EmitParameters(ilGenerator);
				ilGenerator.Emit(OpCodes.Newobj, Constr);
				ilGenerator.Emit(OpCodes.Ret);
			}
		}
		private class Constructor : ConstructorWithoutSession {
			private Type sessionType;
			protected System.Type SessionType { get { return sessionType; } }
			public Constructor(System.Reflection.ConstructorInfo constr)
				: base(constr) {
				// When the first parameter is exactly Session, no cast is emitted and no type
				// check is made; when it is a subclass, the session is cast in IL and checked in
				// CheckParameters.
				sessionType = constr.GetParameters()[0].ParameterType;
				if (sessionType == typeof(Session)) sessionType = null;
			}
			protected override void EmitParameters(ILGenerator ilGenerator) {
				// In the static dynamic method, argument 0 is the session and argument 1 is the
				// class info.
				ilGenerator.Emit(OpCodes.Ldarg_0);
				if (SessionType != null)
					ilGenerator.Emit(OpCodes.Castclass, SessionType);
			}
			protected override void CheckParameters(Session session, XPClassInfo ci) {
				if (SessionType != null && !SessionType.IsInstanceOfType(session))
					throw new SessionCtorAbsentException(ci);
			}
			protected override object InvokeConstructor(Session session, XPClassInfo ci) {
				return Constr.Invoke(new object[] { session });
			}
		}
		private sealed class ConstructorWithClassInfo : Constructor {
			public ConstructorWithClassInfo(System.Reflection.ConstructorInfo constr)
				: base(constr) {
			}
			protected override void EmitParameters(ILGenerator ilGenerator) {
				base.EmitParameters(ilGenerator);
				ilGenerator.Emit(OpCodes.Ldarg_1);
			}
			protected override object InvokeConstructor(Session session, XPClassInfo ci) {
				return Constr.Invoke(new object[] { session, ci });
			}
		}
		/// <summary>
		/// Built on first use and kept for the life of this class info.
		/// </summary>
		private IConstructor Creator {
			get {
				if (creator == null) creator = CreateConstructor();
				return creator;
			}
		}
		/// <summary>
		/// Constructors are chosen by preference: (Session, XPClassInfo), then (Session), then
		/// parameterless. Each parameter may be a subtype, and the first match in GetConstructors
		/// order wins. For example, a type with both (Session) and () constructors gets
		/// Constructor. Abstract types, and types with none of these constructors, get
		/// NullConstructor.
		/// </summary>
		private IConstructor CreateConstructor() {
			if (ClassType.IsAbstract) return new NullConstructor();
			System.Reflection.ConstructorInfo[] constrs = classType.GetConstructors(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			foreach (System.Reflection.ConstructorInfo ci in constrs) {
				System.Reflection.ParameterInfo[] pi = ci.GetParameters();
				if (pi.Length == 2 && typeof(Session).IsAssignableFrom(pi[0].ParameterType) && typeof(XPClassInfo).IsAssignableFrom(pi[1].ParameterType)) {
					return new ConstructorWithClassInfo(ci);
				}
			}
			foreach (System.Reflection.ConstructorInfo ci in constrs) {
				System.Reflection.ParameterInfo[] pi = ci.GetParameters();
				if (pi.Length == 1 && typeof(Session).IsAssignableFrom(pi[0].ParameterType)) {
					return new Constructor(ci);
				}
			}
			foreach (System.Reflection.ConstructorInfo ci in constrs) {
				System.Reflection.ParameterInfo[] pi = ci.GetParameters();
				if (pi.Length == 0) {
					return new ConstructorWithoutSession(ci);
				}
			}
			return new NullConstructor();
		}
		/// <summary>
		/// Every creation attempt throws SessionCtorAbsentException.
		/// </summary>
		private class NullConstructor : IConstructor {
			object IConstructor.Create(Session session, XPClassInfo classInfo) {
				throw new SessionCtorAbsentException(classInfo);
			}
		}
		public override XPClassInfo BaseClass {
			get {
				return baseClass;
			}
		}
		public override ICollection OwnMembers {
			get { return ownMembers; }
		}
		public override string FullName {
			get { return ReflectionDictionary.GetFullName(classType); }
		}
		/// <summary>
		/// Keeps the simple name before the first comma of the assembly's full name, so "Lib,
		/// Culture=neutral" yields "Lib"; a name with no comma is returned whole.
		/// </summary>
		public override string AssemblyName {
			get {
				string result = ClassType.Assembly.FullName;
				int indexComma = result.IndexOf(',');
				if (indexComma > 0)
					result = result.Substring(0, indexComma).TrimEnd();
				return result;
			}
		}
		protected override string GetDefaultTableName() {
			return ClassType.Name;
		}
		/// <summary>
		/// Generic types never persist, and marking one Persistent throws instead of being ignored.
		/// Other types persist unless they carry NonPersistent.
		/// </summary>
		protected override bool CanPersist {
			get {
				if (classType.IsGenericType || classType.IsGenericTypeDefinition) {
					if (this.HasAttribute(PersistentAttribute.AttributeType))
						throw new InvalidOperationException(Res.GetString("Metadata_CantPersistGenericType", classType.FullName));
					else return false;
				}
				return !HasAttribute(NonPersistentAttribute.AttributeType);
			}
		}
		public override Type ClassType {
			get { return classType; }
		}
		public delegate void CreateType(TypeBuilder builder);
		/// <summary>
		/// For IXPSimpleObject results, the new object must report the same session and the same
		/// class info instance that were passed in; otherwise it throws. Other results are returned
		/// unchecked.
		/// </summary>
		protected internal override object CreateObjectInstance(Session session, XPClassInfo instantiationClassInfo) {
			object result = Creator.Create(session, instantiationClassInfo);
			IXPSimpleObject xpso = result as IXPSimpleObject;
			if (xpso != null) {
				if (xpso.Session != session)
					throw new SessionMixingException(session, xpso);
				if (xpso.ClassInfo != instantiationClassInfo)
					throw new InvalidOperationException(String.Format("The {0} object belongs to {1} class info; {2} expected", xpso, xpso.ClassInfo, instantiationClassInfo));
			}
			return result;
		}
		/// <summary>
		/// An attribute on this class wins. Otherwise the value comes recursively from the base
		/// ReflectionClassInfo chain, and is Default when the chain ends or the base is another
		/// kind of class info.
		/// </summary>
		public DefaultMembersPersistence DefaultMembersPersistence {
			get {
				DefaultMembersPersistenceAttribute attr = (DefaultMembersPersistenceAttribute)FindAttributeInfo(typeof(DefaultMembersPersistenceAttribute));
				if (attr == null) {
					ReflectionClassInfo baseRCI = BaseClass as ReflectionClassInfo;
					if (baseRCI == null) {
						return DefaultMembersPersistence.Default;
					} else {
						return baseRCI.DefaultMembersPersistence;
					}
				} else {
					return attr.DefaultMembersPersistence;
				}
			}
		}
	}
}
