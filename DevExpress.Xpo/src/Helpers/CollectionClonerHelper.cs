/*
 * Copies persistent objects, or a whole collection of them, from one Session into another. The
 * collection overload finds the matching class info in the destination by assembly and full name,
 * then clones each element through the object overload. The object overload reuses a destination
 * object already loaded under the same key; otherwise it creates one, caches it, and copies each
 * persistent property between OnLoading and OnLoaded. Reference members are cloned recursively,
 * and other values that implement ICloneable are cloned.
 */
namespace DevExpress.Xpo.Helpers {
	using System;
	using DevExpress.Xpo;
	using DevExpress.Xpo.Metadata;
	using DevExpress.Data.Filtering;

	public class CollectionClonerHelper {
		CollectionClonerHelper() { }
		public static XPBaseCollection Clone(XPBaseCollection source, Session destination) {
			XPClassInfo sourceCI = source.GetObjectClassInfo();
			XPClassInfo destinationCI = destination.GetClassInfo(sourceCI.AssemblyName, sourceCI.FullName);
			XPBaseCollection result = new XPCollection(destination, destinationCI, false);
			foreach(object obj in source) {
				result.BaseAdd(Clone(source.Session, obj, destination));
			}
			return result;
		}
		public static object Clone(Session srcSession, object obj, Session dstSession) {
			if(obj == null) return null;
			// Only objects with no pending insert, save or delete in the source session are
			// accepted; any other object throws InvalidOperationException.
			if (srcSession.IsNewObject(obj, true) || srcSession.IsObjectToSave(obj, true) || srcSession.IsObjectToDelete(obj, true))
				throw new InvalidOperationException("The object must be non-modified for clonning");
			XPClassInfo sci = srcSession.GetClassInfo(obj);
			XPClassInfo dci = dstSession.GetClassInfo(sci.AssemblyName, sci.FullName);
			object key = srcSession.GetKeyValue(obj);
			// The key lookup makes repeated references to one source object resolve to a single
			// destination object.
			object res = dstSession.GetLoadedObjectByKey(dci, key);
			if(res != null) return res;
			res = dci.CreateObject(dstSession);
			// Caching the new object before its members are copied means a reference cycle that
			// leads back to this object stops at the key lookup above instead of creating a second
			// copy.
			dstSession.Cache.loadedObjects.Add(res, key);
			IXPObject ixpo = res as IXPObject;
			if(ixpo != null) ixpo.OnLoading();
			foreach(XPMemberInfo mi in sci.PersistentProperties) {
				object val = mi.GetValue(obj);
				// Reference members recurse, so a whole graph of unmodified objects is copied into
				// the destination session.
				if(mi.ReferenceType != null) {
					val = Clone(srcSession, val, dstSession);
				} else {
					ICloneable cld = val as ICloneable;
					if(cld != null) {
						val = cld.Clone();
					}
				}
				XPMemberInfo dmi = dci.GetMember(mi.Name);
				dmi.SetValue(res, val);
			}
			if(ixpo != null) ixpo.OnLoaded();
			return res;
		}
	}
}
