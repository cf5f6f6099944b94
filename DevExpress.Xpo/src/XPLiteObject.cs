/*
 * Abstract base with optimistic locking turned off; it only forwards construction, defaulting to
 * Session.DefaultSession.
 */
using DevExpress.Xpo.Helpers;
namespace DevExpress.Xpo {
	[MemberDesignTimeVisibility(false)]
	[NonPersistent]
	[OptimisticLocking(false)]
	public abstract class XPLiteObject : XPBaseObject {
		protected XPLiteObject()
			: this(Session.DefaultSession) {
		}
		protected XPLiteObject(Session session) : base(session) {
		}
	}
}
