/*
 * Maps CLR types and type names to class metadata, creating it on first request and caching hits
 * and misses in two hashtables, one keyed by full name and one by Type. Misses are stored as a
 * private sentinel so repeated lookups of unknown types stay cheap; lookups read without a lock
 * and recheck under lock(this) before resolving. The design-time subclass resolves types through
 * an IDesignerHost, scans the root component's assembly and the assemblies that are or reference
 * the one defining IXPSimpleObject, and clears the caches when a cached Type no longer matches the
 * host's.
 */
using System;
using System.Data;
using System.Collections;
using System.ComponentModel.Design;
using System.Reflection;
using DevExpress.Xpo.Helpers;
using DevExpress.Xpo.Exceptions;
using DevExpress.Xpo.Metadata.Helpers;

namespace DevExpress.Xpo.Metadata {
	using DevExpress.Xpo.Metadata.Helpers;
	using System.Security;

	public class ReflectionDictionary : XPDictionary {
		private static Object NoTypeFound = new object();
		protected IDictionary classesByName = new Hashtable();
		protected IDictionary classesByType = new Hashtable();
		public override bool CanGetClassInfoByType(Type classType) {
			return DefaultCanGetClassInfoByType(classType);
		}
		/// <summary>
		/// Accepts classes that are not open generic definitions and either implement
		/// IXPSimpleObject or carry PersistentAttribute or NonPersistentAttribute, inherited ones
		/// included.
		/// </summary>
		public static bool DefaultCanGetClassInfoByType(Type classType) {
			if(classType == null)
				return false;
			if(!classType.IsClass)
				return false;
			if (classType.IsGenericTypeDefinition) return false;
			if(typeof(IXPSimpleObject).IsAssignableFrom(classType))
				return true;
			if(classType.GetCustomAttributes(PersistentAttribute.AttributeType, true).Length > 0)
				return true;
			if(classType.GetCustomAttributes(NonPersistentAttribute.AttributeType, true).Length > 0)
				return true;
			return false;
		}
		protected XPClassInfo ResolveClassInfoByType(Type classType) {
			if(CanGetClassInfoByType(classType))
				return new ReflectionClassInfo(classType, this);
			// DataTable types get a table-based class info; if building it throws, the type is
			// treated as unknown.
			if(typeof(DataTable).IsAssignableFrom(classType)) {
				try {
					return new XPDataTableClassInfo(this, classType);
				}
				catch {
				}
			}
			return null;
		}
		protected virtual XPClassInfo ResolveClassInfoByName(string assemblyName, string typeName) {
			if(assemblyName == null || assemblyName == string.Empty)
				return null;
			Type classType = XPTypeActivator.GetType(assemblyName, typeName);
			if(classType == null)
				return null;
			return ResolveClassInfoByType(classType);
		}
		public override System.Collections.ICollection Classes {
			get {
				ArrayList list = new ArrayList();
				// Skips the NoTypeFound markers that share this table with real class infos.
				foreach(DictionaryEntry ent in classesByName)
					if(ent.Value is XPClassInfo)
						list.Add(ent.Value);
				return list;
			}
		}
		protected override void AddClassInfoCore(XPClassInfo info) {
			classesByName[info.FullName] = info;
			// The name entry is overwritten, but the type entry goes through Add, which throws if
			// classType already has an entry.
			if(info.ClassType != null)
				classesByType.Add(info.ClassType, info);
		}
		public override XPClassInfo QueryClassInfo(Type classType) {
			if(classType == null)
				return null;
			object cached = classesByType[classType];
			// A NoTypeFound marker is non-null, so the as cast turns a cached miss into null.
			if(cached != null) return cached as XPClassInfo;
			lock(this) {
				cached = classesByType[classType];
				if(cached != null) return cached as XPClassInfo;
				string name = GetFullName(classType);
				if (name != null) {
					Object resolvedByName = classesByName[name];
					// A different Type already registered under the same full name, such as the
					// same class from two assemblies, is an error rather than a second class info.
					if (resolvedByName != null && resolvedByName != NoTypeFound) {
						throw new InvalidOperationException(Res.GetString("Metadata_SeveralClassesWithSameName", classType.Assembly.FullName, classType.FullName));
					}
				}
				XPClassInfo ret = ResolveClassInfoByType(classType);
				// Only misses are cached here; a resolved class info is not stored by this method.
				if(ret == null)
					classesByType[classType] = NoTypeFound;
				return ret;
			}
		}
		/// <summary>
		/// Open generic definitions give null; constructed generics are spelled
		/// Namespace.Name&lt;args&gt; with each argument named recursively, so
		/// Dictionary&lt;string,int&gt; becomes
		/// System.Collections.Generic.Dictionary`2&lt;System.String,System.Int32&gt;.
		/// </summary>
		internal static String GetFullName(Type classType) {
			String res = classType.FullName;
			if ( classType.IsGenericTypeDefinition ) return null;
			if ( classType.IsGenericType ) {
				res = classType.Namespace + "." + classType.Name + "<";
				bool comma = false;
				Type arg;
				foreach ( Type t in classType.GetGenericArguments() ) {
					arg = t;
					if ( comma )
						res += ",";
					else {
						comma = true;
					}
					res += GetFullName(arg);
				}
				res += ">";
			}
			return res;
		}
		public override XPClassInfo QueryClassInfo(string assemblyName, string className) {
			if(className == null)
				return null;
			object cached = classesByName[className];
			if(cached != null) return cached as XPClassInfo;
			lock(this) {
				cached = classesByName[className];
				if(cached != null) return cached as XPClassInfo;
				XPClassInfo ret = ResolveClassInfoByName(assemblyName, className);
				if(ret == null)
					classesByName.Add(className, NoTypeFound);
				return ret;
			}
		}
		private void ClearClasses() {
			classesByName = new Hashtable();
			classesByType = new Hashtable();
		}
	}
	public class DesignTimeReflection : ReflectionDictionary {
		IDesignerHost host;
		/// <summary>
		/// Memo of each visited assembly to whether it is or references the assembly defining
		/// IXPSimpleObject; cleared after each scan.
		/// </summary>
		Hashtable list = new Hashtable();
		bool inited = false;
		public DesignTimeReflection(IServiceProvider provider) {
			host = (IDesignerHost)provider.GetService(typeof(IDesignerHost));
		}
		bool Init(AssemblyName name) {
			Assembly assembly;
			try {
				assembly = Assembly.Load(name);
			}
			catch {
				return false;
			}
			return Init(assembly);
		}
		bool Init(Assembly assembly) {
			if(list.Contains(assembly))
				return (bool)list[assembly];
			// Marked false before recursing so reference cycles end instead of looping.
			list.Add(assembly, false);
			bool res = false;
			string XpoAssemblyName = typeof(IXPSimpleObject).Assembly.GetName().Name;
			if(assembly.GetName().Name == XpoAssemblyName) {
				res = true;
			}
			else {
				foreach(AssemblyName child in assembly.GetReferencedAssemblies()) {
					if(Init(child))
						res = true;
				}
			}
			if(res) {
				foreach(Type raw in assembly.GetTypes()) {
					// Each type is looked up again through the host so that the host's Type is the
					// one registered; a failure on a single type is ignored.
					Type type = host.GetType(raw.FullName);
					if(type != null) {
						try {
							QueryClassInfo(type);
						}
						catch {
							//doesn't matter
						}
					}
				}
			}
			list[assembly] = res;
			return res;
		}
		public override ICollection Classes {
			get {
				Init();
				return base.Classes;
			}
		}
		void Init() {
			bool needClear = false;
			foreach(XPClassInfo info in base.Classes) {
				// A cached Type that differs from what the host now returns for the same name
				// means the cached metadata no longer matches, so the caches are cleared and
				// rescanned.
				if(info.ClassType != null && info.ClassType != host.GetType(info.ClassType.FullName)) {
					inited = false;
					needClear = true;
					break;
				}
			}
			if(!inited) {
				Type rootType = host.GetType(host.RootComponentClassName);
				if(rootType != null) {
					if(needClear) {
						classesByName.Clear();
						classesByType.Clear();
					}
					inited = true;
					Init(host.GetType(host.RootComponentClassName).Assembly);
					ITypeDiscoveryService svc = (ITypeDiscoveryService)host.GetService(typeof(ITypeDiscoveryService));
					foreach(Type raw in svc.GetTypes(typeof(DataTable), true)) {
						Type type = host.GetType(raw.FullName);
						if(type != null) {
							try {
								QueryClassInfo(type);
							}
							catch {
								//doesn't matter
							}
						}
					}
					list.Clear();
				}
				else {
					if(!needClear) {
						Hashtable temp = new Hashtable();
						foreach(XPClassInfo info in base.Classes) {
							if(info.ClassType != null)
								temp[info.ClassType.Assembly] = null;
						}
						foreach(Assembly asm in temp.Keys)
							Init(asm.GetName());
						list.Clear();
					}
				}
			}
		}
		protected override XPClassInfo ResolveClassInfoByName(string assemblyName, string typeName) {
			Init();
			// Resolves through the host and ignores assemblyName, so unlike the base class an
			// empty assembly name still resolves.
			Type type = host.GetType(typeName);
			if(type == null) return null;
			XPClassInfo info = (XPClassInfo)classesByName[typeName];
			if(info != null) return info;
			return ResolveClassInfoByType(type);
		}
		/// <summary>
		/// Overridden with an empty body, so no descendant cache is dropped here.
		/// </summary>
		protected override void DropDescendantsCache(XPClassInfo changedClassInfo) {
		}
	}
}
