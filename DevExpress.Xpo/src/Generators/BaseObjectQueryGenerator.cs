/*
 * Generates one write statement per database table for a single persistent object, or for a class
 * when no object is given. GenerateSql collects the persistent classes that own a table, switches
 * ClassInfo to each in turn and runs the base single-statement generation, putting each result in
 * that class's list slot. During that generation, subclasses call BuildFieldList, which walks the
 * shared properties collection and adds a column operand for every member that ShoudPersist
 * accepts. Each column is followed at once by one AddParameter call carrying its value, so
 * operands and parameters line up by index.
 */
using System;
using System.Data;
using System.Collections;
using DevExpress.Data.Filtering;
using DevExpress.Xpo.Metadata;
using DevExpress.Xpo.DB;
using DevExpress.Xpo.Metadata.Helpers;
namespace DevExpress.Xpo.Generators {
	public abstract class BaseObjectQueryGenerator : BaseQueryGenerator
	{
		/// <summary>
		/// Object whose member values are written; when it is null, GetMemberParameter turns every
		/// value into a null constant.
		/// </summary>
		protected object theObject;
		protected MemberInfoCollection properties;
		protected ArrayList GenerateSql(CriteriaOperator criteria, MemberInfoCollection properties)
		{
			return GenerateSql(criteria, properties, true);
		}
		protected ArrayList GenerateSql(CriteriaOperator criteria, MemberInfoCollection properties, bool reverse)
		{
			// The default list is taken from the starting class, before the loop below reassigns
			// ClassInfo, so every table sees the most-derived class's members.
			if (properties == null)
			{
				properties = new MemberInfoCollection(ClassInfo);
				foreach (XPMemberInfo info in ClassInfo.PersistentProperties) properties.Add(info);
			}
			// Kept in a field because BuildFieldList reads it during each per-table generation, so
			// every table works from this same collection.
			this.properties = properties;
			ArrayList classes = GetClasses();
			// GetClasses yields the most-derived table first, so reversing puts base-class tables
			// first.
			if (reverse) classes.Reverse();
			for (int i = 0; i < classes.Count; i++)
			{
				// ShoudPersist and the base generation both read ClassInfo, so it must point at
				// this table's class before generating; after the loop it is left on the last
				// class.
				ClassInfo = (XPClassInfo)classes[i];
				classes[i] = GenerateSql(criteria);
			}
			return classes;
		}
		protected ArrayList GetClasses()
		{
			// Adds the nearest persistent class seen since the previous table owner, not the
			// owning class itself. Example: for C : B : A with all OwnTable the result is [C, B,
			// A]; if B maps into A's table instead, the result is [C, B], and B stands for A's
			// table.
			ArrayList result = new ArrayList(4);
			XPClassInfo xpInfo = ClassInfo;
			XPClassInfo provider = xpInfo;
			do
			{
				if (xpInfo.IsPersistent && xpInfo.TableMapType == MapInheritanceType.OwnTable)
				{
					result.Add(provider);
					provider = xpInfo.BaseClass;
					while (provider != null && !provider.IsPersistent) provider = provider.BaseClass;
				}
				xpInfo = xpInfo.BaseClass;
			} while (xpInfo != null);
			return result;
		}
		OperandValue GetMemberParameter(XPMemberInfo member, object theObject)
		{
			if (theObject == null) return new OperandValue(null);
			else {
				object value;
				// A key member takes the passed object itself as its value rather than reading a
				// member from it; any converter then maps the value to its storage form.
				if(member.IsKey) value = theObject;
				else value = member.GetValue(theObject);
				ValueConverter converter = member.Converter;
				if (converter != null) value = converter.ConvertToStorageType(value);
				return GetConstParameter(value);
			}
		}
		/// <summary>
		/// By default a member is written only into the table of the class that maps it, which
		/// splits columns across the per-table statements.
		/// </summary>
		protected virtual bool ShoudPersist(XPMemberInfo member)
		{
			return member.IsMappingClass(ClassInfo);
		}
		/// <summary>
		/// Hook called once per column, in column order; the base does nothing with the value.
		/// </summary>
		protected virtual void AddParameter(OperandValue parameter)
		{
		}
		protected void BuildFieldList()
		{
			int count = properties.Count;
			for (int i = 0; i < count; i++)
			{
				XPMemberInfo prop = properties[i];
				if(!ShoudPersist(prop)) continue;
				string prefix;
				ArrayList components = GetMembers(prop, out prefix);
				// A null component list means the member maps to exactly one column of the current
				// table.
				if (components == null)
				{
					Root.Operands.Add(new QueryOperand(Root.GetColumn(prop.MappingField), null));
					AddParameter(GetMemberParameter(prop, theObject));
				}
				else
				{
					// For a reference member whose components are not the member itself, values
					// are read from the referenced object; otherwise they come from theObject.
					// Each column name is the prefix joined to the component's mapping field.
					object parentValue = ((prop.ReferenceType != null) && (components[0] != prop) ? prop.GetValue(theObject) : theObject);
					int componentCount = components.Count;
					for (int j = 0; j < componentCount; j++)
					{
						XPMemberInfo component = (XPMemberInfo)components[j];
						Root.Operands.Add(new QueryOperand(Root.GetColumn(prefix + component.MappingField), null));
						AddParameter(GetMemberParameter(component, parentValue));
					}
				}
			}
		}
		protected static CriteriaOperator BuildKeyCriteria(XPDictionary dictionary, object theObject) {
			// Matches the object's key property against the object itself, with the class looked
			// up from the object's runtime type.
			return new BinaryOperator(new OperandProperty(dictionary.GetClassInfo(theObject).KeyProperty.Name), new OperandValue(theObject), BinaryOperatorType.Equal);
		}
		protected override void InitData() {
			base.InitData();
			Root.Alias = null;
		}
		protected BaseObjectQueryGenerator(XPDictionary dictionary, BatchWideDataHolder batchWideData, object theObject) : this(dictionary.GetClassInfo(theObject), batchWideData) {
			this.theObject = theObject;
		}
		protected BaseObjectQueryGenerator(XPClassInfo classInfo, BatchWideDataHolder batchWideData) : base(classInfo, batchWideData) {
		}
		public static CriteriaOperator GetLockingCriteria(int version, XPMemberInfo optimisticLock)
		{
			// A version of -1 also matches a null lock column; any other version must match
			// exactly, e.g. 3 gives Lock = 3.
			if (version == -1) return CriteriaOperator.Or(new BinaryOperator(optimisticLock.Name, version), new NullOperator(optimisticLock.Name));
			else return new BinaryOperator(optimisticLock.Name, version);
		}
	}
}
