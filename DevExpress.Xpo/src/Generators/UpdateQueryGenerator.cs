/*
 * Builds update statements, one per table, that set the mapped columns of an object, or of a class
 * when no object is given, where a criteria holds. Each statement's WHERE is the given criteria.
 * On the table that also holds the id class, the extra idClassCriteria is joined to it with AND.
 * The key is never among the set columns, and each statement has RecordsAffected set to 1.
 */
using System;
using System.Collections;
using DevExpress.Data.Filtering;
using DevExpress.Xpo.Metadata;
using DevExpress.Xpo.DB;
using DevExpress.Xpo.Metadata.Helpers;
namespace DevExpress.Xpo.Generators {
	public class UpdateQueryGenerator : BaseObjectQueryGenerator
	{
		readonly CriteriaOperator idClassCriteria;
		protected new UpdateStatement Root
		{
			get
			{
				return (UpdateStatement)base.Root;
			}
		}
		protected override void InitData()
		{
			base.InitData();
			Root.RecordsAffected = 1;
		}
		protected override void AddParameter(OperandValue parameter)
		{
			Root.Parameters.Add(parameter);
		}
		CriteriaOperator GetFeaturedCriteria(CriteriaOperator criteria)
		{
			// Only the statement for the id class's table receives idClassCriteria; the others get
			// the criteria unchanged.
			if (ClassInfo.IdClass.TableName != ClassInfo.TableName) return criteria;
			else return CriteriaOperator.And(criteria, idClassCriteria);
		}
		protected override void InternalGenerateSql(CriteriaOperator criteria)
		{
            // Removes the key from the shared collection, which is the caller's own collection
            // when one was passed, so the key is never a SET column.
            properties.Remove(ClassInfo.KeyProperty);
			BuildFieldList();
			BuildAssociationTree(GetFeaturedCriteria(criteria));
		}
		UpdateQueryGenerator(XPDictionary dictionary, BatchWideDataHolder batchWideData, object theObject, CriteriaOperator idClassCriteria)
			: base(dictionary, batchWideData, theObject)
		{
			this.idClassCriteria = idClassCriteria;
		}
		UpdateQueryGenerator(XPClassInfo classInfo, BatchWideDataHolder batchWideData)
			: base(classInfo, batchWideData)
		{
		}
		public static ArrayList GenerateUpdate(XPDictionary dictionary, BatchWideDataHolder batchWideData, object theObject, MemberInfoCollection properties, CriteriaOperator criteria, CriteriaOperator idClassCriteria)
		{
			// The object's own key match is combined with the caller's criteria, so the update
			// targets that object.
			CriteriaOperator keyCriteria = BuildKeyCriteria(dictionary, theObject);
			CriteriaOperator newCriteria = CriteriaOperator.And(keyCriteria, criteria);
			return new UpdateQueryGenerator(dictionary, batchWideData, theObject, idClassCriteria).GenerateSql(newCriteria, properties);
		}
        [Obsolete("Use overload with BatchWideDataHolder instead")]
		public static ArrayList GenerateUpdate(XPDictionary dictionary, object theObject, MemberInfoCollection properties, CriteriaOperator criteria, CriteriaOperator idClassCriteria)
		{
			return GenerateUpdate(dictionary, new BatchWideDataHolder(dictionary), theObject, properties, criteria, idClassCriteria);
		}
		public static ArrayList GenerateUpdate(XPClassInfo classInfo, MemberInfoCollection properties, CriteriaOperator criteria, BatchWideDataHolder batchWideData) {
			// Without an object, theObject stays null, so every set value becomes a null constant
			// and no idClassCriteria is applied.
			return new UpdateQueryGenerator(classInfo, batchWideData).GenerateSql(criteria, properties);
		}
		public static ArrayList GenerateUpdate(XPDictionary dictionary, BatchWideDataHolder batchWideData, object theObject, MemberInfoCollection properties, CriteriaOperator criteria) {
			return GenerateUpdate(dictionary, batchWideData, theObject, properties, criteria, null);
		}
		public static ArrayList GenerateUpdate(XPDictionary dictionary, BatchWideDataHolder batchWideData, object theObject, MemberInfoCollection properties)
		{
			return GenerateUpdate(dictionary, batchWideData, theObject, properties, null);
		}
		protected override BaseStatement CreateRootStatement(DevExpress.Xpo.DB.DBTable table, string alias) {
			return new UpdateStatement(table, alias);
		}
	}
}
