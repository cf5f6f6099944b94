/*
 * Persistent pointer to another saved object, stored as that object's XPObjectType plus its key
 * serialized as text. Target resolves the pair back through the session. KeyToString writes each
 * key part as a property operand named by the value's type, followed by a value operand holding
 * its invariant-culture text, with parts separated by commas. StringToKey lexes that text with
 * CriteriaLexer and converts each pair back, returning a bare value for a single part and an
 * IdList for several.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Collections;
using System.IO;
using System.Globalization;

using DevExpress.Data.Filtering;
using DevExpress.Data.Filtering.Helpers;
using DevExpress.Xpo.Exceptions;
using DevExpress.Xpo.Helpers;
using DevExpress.Xpo.DB;
using DevExpress.Xpo.DB.Exceptions;
using DevExpress.Xpo.Metadata;
using DevExpress.Xpo.Metadata.Helpers;


namespace DevExpress.Xpo {
	[MemberDesignTimeVisibility(false)]
	public class XPWeakReference : XPCustomObject, IXPOServiceClass {
		public XPWeakReference() { }
		public XPWeakReference(Session session) : base(session) { }
		public XPWeakReference(Session session, object target) : base(session) { Target = target; }
		public XPWeakReference(IXPSimpleObject target) : this(target.Session, target) { }
		[Key(true)]
		public Guid Oid;
		[NonPersistent]
		protected object TargetKeyValue;
		[NonPersistent]
		public bool IsAlive { get { return Target != null; } }
		[NonPersistent]
		public object Target {
			get {
				// Returns null when no key is stored or the stored type no longer resolves to a
				// class.
				if(TargetKeyValue == null) return null;
				if(!TargetType.IsValidType) return null;
				return this.Session.GetObjectByKey(TargetType.TypeClassInfo, TargetKeyValue);
			}
			set {
				if(value == null) {
					TargetType = null;
					TargetKeyValue = null;
				}
				else {
					// Unsaved objects are rejected with an ArgumentException.
					if(this.Session.IsNewObject(value)) {
						throw new ArgumentException(Res.GetString("XPWeakReference_SavedObjectExpected"));
					}
					TargetType = this.Session.GetObjectType(value);
					TargetKeyValue = this.Session.GetKeyValue(value);
				}
				// Raised after both branches, including when Target is cleared to null.
				OnChanged();
			}
		}
		[Persistent]
		protected XPObjectType TargetType;
		[Persistent]
		protected virtual string TargetKey {
			get { return KeyToString(TargetKeyValue); }
			set { TargetKeyValue = StringToKey(value); }
		}
		public static string KeyToString(object key) {
			if(key == null) return null;
			// Only an ArrayList counts as a composite key; any other value is wrapped as one part,
			// and an empty ArrayList yields null.
			ICollection keys = key as ArrayList;
			if(keys == null) keys = new object[] { key };
			if(keys.Count == 0) return null;
			string result = String.Empty;
			foreach(object obj in keys) {
				string s = SimpleKeyToString(obj);
				if(result.Length > 0) result += ',';
				result += s;
			}
			return result;
		}
		public static object StringToKey(string s) {
			if(s == null) return null;
			if(s.Length == 0) return null;
			ICollection pairs = SplitStringToSimplePairs(s);
			IdList list = new IdList();
			foreach(string[] pair in pairs) {
				list.Add(SimpleStringToKey(pair[0], pair[1]));
			}
			// Text with no tokens produces no pairs, so it gives null like an empty string.
			if(list.Count == 0) return null;
			if(list.Count == 1) return list[0];
			return list;
		}
		private static ICollection SplitStringToSimplePairs(string s) {
			ArrayList result = new ArrayList();
			CriteriaLexer lex = new CriteriaLexer(new StringReader(s));
			if(lex.Advance()) {
				while(true) {
					OperandProperty key = lex.CurrentValue as OperandProperty;
					// Expected shape: a property token, then a value token, then either the end or
					// a comma and another pair. Any other shape, including a trailing comma,
					// throws ArgumentException.
					if(ReferenceEquals(key, null)) throw new ArgumentException();

					if(!lex.Advance()) throw new ArgumentException();
					OperandValue value = lex.CurrentValue as OperandValue;
					if(ReferenceEquals(value, null)) throw new ArgumentException();

					// The cast holds for text written by SimpleKeyToString, which always writes
					// values as strings.
					result.Add(new string[] { key.PropertyName, (string)value.Value });
					if(!lex.Advance()){
						break;
					}
					if(!(lex.CurrentToken == ',')) throw new ArgumentException();
					if(!lex.Advance()) throw new ArgumentException();
				}
			} 
			return result;
		}
		private static string SimpleKeyToString(object key) {
			if(key == null) throw new ArgumentNullException();
			string type, value;
			// Guid is tested first because it is not IConvertible and would otherwise throw.
			if(key is Guid) {
				type = "Guid";
				value = ((Guid)key).ToString();
			}
			else if(key is IConvertible) {
				// For the int 5 the type is "Int32" and the value "5"; invariant culture keeps
				// decimals and dates readable regardless of locale.
				type = Type.GetTypeCode(key.GetType()).ToString();
				value = Convert.ToString(key, CultureInfo.InvariantCulture);
			}
			else throw new ArgumentException();
			object keyOp = new OperandProperty(type);
			object valueOp = new OperandValue(value);
			return keyOp.ToString() + valueOp.ToString();
		}
		private static object SimpleStringToKey(string typeCodeString, string value) {
			if(typeCodeString == "Guid")
				return new Guid(value);
			// The TypeCode name is matched case-sensitively. ("Int32", "5") gives the int 5 via
			// Convert.ChangeType.
			TypeCode keyTypeCode = (TypeCode)Enum.Parse(typeof(TypeCode), typeCodeString, false);
			return Convert.ChangeType(value, keyTypeCode, CultureInfo.InvariantCulture);
		}
	}
}
