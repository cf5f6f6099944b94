using DevExpress.Xpo.Helpers;
namespace DevExpress.Xpo {
	[MemberDesignTimeVisibility(false)]
	[NonPersistent]
	public abstract class XPObject : XPCustomObject {
		protected XPObject()
			: this(Session.DefaultSession) {
		}
		public static FieldsClass Fields {
			get { return new FieldsClass(); }
		}
		protected XPObject(Session session) : base(session) {}
		[Persistent("OID")]
		[Key(AutoGenerate = true)]
		public int Oid {
			get { return oid; }
			set {
				int old = this.Oid;
				if(old == value)
					return;
				oid = value;
				OnChanged("Oid", old, value);
			}
		}
		/// <summary>
		/// -1 until a key is assigned.
		/// </summary>
		int oid = -1;
		public class FieldsClass : XPBaseObject.FieldsClass {
			public FieldsClass() : base() { }
			public FieldsClass(string propertyName) : base(propertyName) { }
			public DevExpress.Data.Filtering.OperandProperty Oid {
				get { return new DevExpress.Data.Filtering.OperandProperty(GetNestedName("Oid")); }
			} 
		}
	}
}
