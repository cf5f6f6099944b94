/*
 * Hidden, deferred-deletion object type whose metadata comes from the XPClassInfo passed in with
 * its session.
 */
using System.ComponentModel;

using DevExpress.Xpo.Metadata;
namespace DevExpress.Xpo {
	[EditorBrowsable(EditorBrowsableState.Never), NonPersistent]
	[Browsable(false)]
	[MemberDesignTimeVisibility(false)]
	[DeferredDeletion]
	public class XPDataObject : XPBaseObject {
		public XPDataObject(Session session, XPClassInfo classInfo) : base(session, classInfo) {}
	}
}
