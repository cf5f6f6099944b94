/*
 * Persistent record that names a type by assembly and type name, with TypeName uniquely indexed.
 * It resolves lazily to an XPClassInfo through the dictionary of the session given at
 * construction, and it caches both that class info and its System.Type. IsValidType reports
 * whether that lookup succeeds. FieldsClass supplies criteria operands for the three persisted
 * members.
 */
using System;
using System.ComponentModel;

using DevExpress.Data.Filtering;
using DevExpress.Xpo.DB;
using DevExpress.Xpo.Metadata;
using DevExpress.Xpo.Metadata.Helpers;
using DevExpress.Xpo.Exceptions;
namespace DevExpress.Xpo {
	using DevExpress.Xpo.Helpers;

	[Persistent]
	[MemberDesignTimeVisibility(false)]
	public sealed class XPObjectType : IXPOServiceClass {
		public const string ObjectTypePropertyName = "ObjectType";
		[Persistent("OID")]
		[Key(AutoGenerate=true)]
		public int Oid = -1;
		[Size(254)]
		[Indexed(Unique = true)]
		public string TypeName {
			get { return typeName; }
			set { typeName = value; }
		}
		[Size(254)]
		public string AssemblyName {
			get { return assemblyName; }
			set { assemblyName = value; }
		}
		[Browsable(false)]
		public bool IsValidType {
			get { return this.TypeClassInfo != null; }
		}
		[Browsable(false)]
		public Type SystemType {
			get {
				// Call IsValidType first: SystemType reads TypeClassInfo.ClassType without
				// checking for null.
				if(this.systemType == null) {
					this.systemType = TypeClassInfo.ClassType;
				}
				return this.systemType;
			}
		}
		[Browsable(false)]
		public XPClassInfo TypeClassInfo {
			get {
				// A class info is cached only once found. While QueryClassInfo returns null, each
				// access repeats the lookup.
				if(classInfo == null) classInfo = dictionary.QueryClassInfo(this.AssemblyName, this.TypeName);
				return classInfo;
			}
		}
		public XPObjectType(Session session)
			: this(session, string.Empty, string.Empty) {
		}
		public XPObjectType(Session session, string assemblyName, string typeName) {
			// Only the dictionary is kept, so later lookups go through it and not through the
			// session.
			this.dictionary = session.Dictionary;
			this.assemblyName = assemblyName;
			this.typeName = typeName;
		}
		public static FieldsClass Fields { get { return new FieldsClass(); } }
		public class FieldsClass : Helpers.FieldsClassBase {
			public FieldsClass() : base() { }
			public FieldsClass(string propertyName) : base(propertyName) { }
			public OperandProperty Oid {
				get { return new OperandProperty(GetNestedName("Oid")); }
			}
			public OperandProperty TypeName {
				get { return new OperandProperty(GetNestedName("TypeName")); }
			}
			public OperandProperty AssemblyName {
				get { return new OperandProperty(GetNestedName("AssemblyName")); }
			}
		}
		XPDictionary dictionary;
		Type systemType;
		string typeName;
		string assemblyName;
		XPClassInfo classInfo;
	}
}
