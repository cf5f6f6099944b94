/*
 * Abstract base with deferred deletion. IsDeleted is true whenever the GCRecordField.StaticName
 * member holds any non-null value. With no session given, construction uses
 * Session.DefaultSession.
 */
using System.ComponentModel;
using DevExpress.Xpo.Metadata.Helpers;

namespace DevExpress.Xpo {
	[DeferredDeletion]
	[NonPersistent]
	[MemberDesignTimeVisibility(false)]
	public abstract class XPCustomObject : XPBaseObject {
		protected XPCustomObject()
			: this(Session.DefaultSession) {
		}
		protected XPCustomObject(Session session) : base(session) {
		}
		[Browsable(false)]
		[MemberDesignTimeVisibility(false)]
		public bool IsDeleted { get { return GetMemberValue(GCRecordField.StaticName) != null; } }
	}
}
