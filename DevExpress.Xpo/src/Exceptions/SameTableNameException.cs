/*
 * Builds its message from the "Metadata_SameTableName" resource string, filled with the full names
 * of the two class infos passed in; the protected constructor restores it during deserialization.
 */
namespace DevExpress.Xpo.Exceptions {
	using System;
	using System.Resources;
	using System.Data;
	using System.Runtime.Serialization;
	using DevExpress.Xpo;
	using DevExpress.Xpo.Metadata;
	
	[Serializable]
	public class SameTableNameException : Exception {
		protected SameTableNameException(SerializationInfo info, StreamingContext context) : base(info, context) { }
		public SameTableNameException(XPClassInfo firstClass, XPClassInfo secondClass)
			: base(Res.GetString("Metadata_SameTableName", firstClass.FullName, secondClass.FullName)) {
		}
	}
}
