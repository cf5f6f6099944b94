/*
 * Builds insert statements for one object, one per table, holding the mapped columns and their
 * values. On the table that also holds the id class, an identity key is not written. Instead, an
 * identity parameter is taken from BatchWideData for the object, and the key column is recorded on
 * the statement. No criteria is used.
 */
using System;
using System.Collections;
using DevExpress.Data.Filtering;
using DevExpress.Xpo.DB;
using DevExpress.Xpo.Metadata;
using DevExpress.Xpo.Metadata.Helpers;
namespace DevExpress.Xpo.Generators
{
    public class InsertQueryGenerator : BaseObjectQueryGenerator
    {
        private bool autoIncrement;
        protected new InsertStatement Root
        {
            get
            {
                return (InsertStatement)base.Root;
            }
        }
        protected override void InitData()
        {
            base.InitData();
            XPMemberInfo keyProperty = ClassInfo.KeyProperty;
            // Only the table holding the id class can carry the identity; on other tables, the key
            // column is written as an ordinary value.
            if ((ClassInfo.TableName == ClassInfo.IdClass.TableName) && keyProperty.IsIdentity)
            {
                Root.IdentityParameter = BatchWideData.CreateIdentityParameter(theObject);
                Root.IdentityColumn = keyProperty.MappingField;
                // Assigned in both branches so that the value set for one table never carries over
                // to the next.
                autoIncrement = true;
            }
            else autoIncrement = false;
        }
        protected override void AddParameter(OperandValue parameter)
        {
            Root.Parameters.Add(parameter);
        }
        protected override bool ShoudPersist(XPMemberInfo member)
        {
            // The identity key is skipped because its value comes from the identity parameter
            // rather than from a column value.
            if (autoIncrement && member.IsKey) return false;
            else return member.IsMappingClass(ClassInfo);
        }
        protected override void InternalGenerateSql(CriteriaOperator criteria)
        {
            BuildFieldList();
        }
        InsertQueryGenerator(XPDictionary dictionary, BatchWideDataHolder batchWideData, object theObject) : base(dictionary, batchWideData, theObject)
        {
        }
        [Obsolete("Use overload with BatchWideDataHolder instead")]
        public static ArrayList GenerateInsert(XPDictionary dictionary, object theObject, MemberInfoCollection properties)
        {
            return GenerateInsert(dictionary, new BatchWideDataHolder(dictionary), theObject, properties);
        }
        public static ArrayList GenerateInsert(XPDictionary dictionary, BatchWideDataHolder batchWideData, object theObject, MemberInfoCollection properties)
        {
            // Uses the reversing GenerateSql overload, so base-class tables come first in the
            // returned list.
            return new InsertQueryGenerator(dictionary, batchWideData, theObject).GenerateSql(null, properties);
        }
        protected override BaseStatement CreateRootStatement(DBTable table, string alias)
        {
            return new InsertStatement(table, alias);
        }
    }
}
