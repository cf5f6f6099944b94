/*
 * Gathers the state shared by one batch of generated statements. It hands out one numbered
 * parameter per distinct value and reuses it when that value comes up again. It also keeps sets of
 * objects registered as inserted or deleted. Parameters for objects known to the dictionary carry
 * the object's key.
 */
using System;
using System.Collections;
using DevExpress.Xpo.Metadata;
using DevExpress.Xpo.Metadata.Helpers;
using DevExpress.Data.Filtering;
using DevExpress.Xpo.DB;

namespace DevExpress.Xpo.Generators
{
	public class BatchWideDataHolder {
		readonly IDictionary parametersByValues = new Hashtable();
		public ParameterValue CreateIdentityParameter(object theObject) {
			// The index is the current entry count, so parameters are numbered 0, 1, 2 in order of
			// creation. Add throws if this object already has one.
			ParameterValue result = new ParameterValue(parametersByValues.Count);
			parametersByValues.Add(theObject, result);
			return result;
		}
		public OperandValue GetParameter(object value) {
			if(value == null)
				return new OperandValue(null);
			// The Hashtable lookup uses the value's Equals and GetHashCode. A miss returns null,
			// which leads to creating a new parameter.
			ParameterValue result = (ParameterValue)parametersByValues[value];
			if(!Object.ReferenceEquals(result, null))
				return result;
			result = new ParameterValue(parametersByValues.Count);
			parametersByValues.Add(value, result);
			// Only here is Value assigned. Identity parameters keep theirs unset.
			result.Value = ExtractPlainValue(value);
			return result;
		}
		object ExtractPlainValue(object value) {
			XPClassInfo classInfo = Dictionary.QueryClassInfo(value);
			if(classInfo != null)
				return classInfo.GetId(value);
			else
				return value;
		}
		IDictionary insertedObjects;
		public void RegisterInsertedObject(object theObject) {
			if(insertedObjects == null)
				insertedObjects = new Hashtable();
			// Registering the same object twice makes Add throw.
			insertedObjects.Add(theObject, theObject);
		}
		IDictionary deletedObjects;
		public void RegisterDeletedObject(object theObject) {
			if(deletedObjects == null)
				deletedObjects = new Hashtable();
			deletedObjects.Add(theObject, theObject);
		}
		public bool IsObjectAlreadyInserted(object theObject) {
			if (insertedObjects == null) return false;
			return insertedObjects.Contains(theObject);
		}
		public ICollection InsertedObjects {
			// Returns null, not an empty collection, when nothing was registered.
			get { return insertedObjects == null ? null : insertedObjects.Keys; }
		}
		public ICollection DeletedObjects {
			get { return deletedObjects == null ? null : deletedObjects.Keys; }
		}
		readonly XPDictionary dictionary;
		public XPDictionary Dictionary { get { return dictionary; } }
		public BatchWideDataHolder(IXPDictionaryProvider dictionary) {
			this.dictionary = dictionary.Dictionary;
		}
	}
}
