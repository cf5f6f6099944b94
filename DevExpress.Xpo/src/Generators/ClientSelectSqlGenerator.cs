/*
 * Builds one SelectStatement from a criteria plus optional output properties, grouping, group
 * condition and sorting for a class. InternalGenerateSql resolves these in a fixed order: output
 * properties, the patched criteria, grouping, group condition, then sorting. While output,
 * grouping and sort expressions are resolved, the shared join type is switched to LeftOuter and
 * restored to Inner in a finally block.
 */
using System;
using System.Collections;
using DevExpress.Data.Filtering;
using DevExpress.Xpo;
using DevExpress.Xpo.Metadata;
using DevExpress.Xpo.DB;
using DevExpress.Xpo.Metadata.Helpers;
namespace DevExpress.Xpo.Generators
{
	public class ClientSelectSqlGenerator : BaseQueryGenerator {
		private CriteriaOperatorCollection grouping;
		private CriteriaOperator groupCriteria;
		private CriteriaOperatorCollection properties;
		CriteriaOperatorCollection Properties {
			get {
				return properties;
			}
		}
		protected new SelectStatement Root {
			get {
				return (SelectStatement)base.Root;
			}
		}
		protected override BaseStatement CreateRootStatement(DBTable table, string alias) {
			return new SelectStatement(table, alias);
		}
		void BuildAssociationByGrouping() {
			if(grouping == null) return;
			Root.GroupProperties.AddRange(BuildAssociation(grouping));
		}
		/// <summary>
		/// Turns each expression into query operands. A resolved PropertyAlias yields one column
		/// per mapping field, qualified by its node's alias, so an alias with Count 2 adds two
		/// operands. Any other result is added as the processed operator.
		/// </summary>
		ArrayList BuildAssociation(CriteriaOperatorCollection properties) {
			ArrayList result = new ArrayList(properties.Count);
			// Expects inner joins on entry, so these blocks must not nest.
			System.Diagnostics.Debug.Assert(currentJoinType == JoinType.Inner);
			// Joins opened while resolving these expressions are left outer, so rows whose
			// referenced object is missing are kept.
			currentJoinType = JoinType.LeftOuter;
			try
			{
				foreach(CriteriaOperator actualProperty in properties) {
					object operand = Process(actualProperty);
					if(operand is PropertyAlias) {
						PropertyAlias pAlias = (PropertyAlias)operand;
						int count = pAlias.Count;
						for(int i = 0; i < count; i++) result.Add(new QueryOperand(pAlias.Node.GetColumn(pAlias.GetMappingField(i)), pAlias.Node.Alias));
					} else {
						result.Add((CriteriaOperator)operand);
					}
				}
			}
			finally {
				// Restored even when Process throws, so later steps start again with inner joins.
				currentJoinType = JoinType.Inner;
			}
			return result;
		}
		void BuildAssociationByGroupCriteria() {
			// Unlike the other steps, this runs with inner joins and passes groupCriteria to
			// Process without a null check.
			Root.GroupCondition = (CriteriaOperator)Process(groupCriteria);
		}
		SortingCollection sorting;
		void BuildAssociationBySorting() {
			if(sorting == null || sorting.Count == 0) return;
			System.Diagnostics.Debug.Assert(currentJoinType == JoinType.Inner);
			currentJoinType = JoinType.LeftOuter;
			try {
				foreach(SortProperty property in sorting) {
					// The sort name is parsed as criteria text; every column of a multi-column
					// alias gets the same direction.
					object operand = Process(CriteriaOperator.Parse(property.PropertyName));
					if(operand is PropertyAlias) {
						PropertyAlias pAlias = (PropertyAlias)operand;
						int count = pAlias.Count;
						for(int i = 0; i < count; i++) Root.SortProperties.Add(new SortingColumn(new QueryOperand(pAlias.Node.GetColumn(pAlias.GetMappingField(i)), pAlias.Node.Alias), property.Direction));
					} else {
						Root.SortProperties.Add(new SortingColumn((CriteriaOperator)operand, property.Direction));
					}
				}
			}
			finally {
				currentJoinType = JoinType.Inner;
			}
		}
		void BuildAssociationByProperties(CriteriaOperatorCollection properties) {
			if(properties == null || properties.Count == 0) return;
			Root.Operands.AddRange(BuildAssociation(properties));
		}
		protected override void InternalGenerateSql(CriteriaOperator criteria) {
			// Output properties are resolved before the criteria, grouping and sorting, in the
			// order shown here.
			BuildAssociationByProperties(Properties);
			CriteriaOperator op = PatchCriteria(criteria);
			BuildAssociationTree(op);
			BuildAssociationByGrouping();
			BuildAssociationByGroupCriteria();
			BuildAssociationBySorting();
		}
		ClientSelectSqlGenerator(XPClassInfo objectInfo, BatchWideDataHolder batchWideData, CriteriaOperatorCollection properties, SortingCollection sorting, CriteriaOperatorCollection grouping, CriteriaOperator groupCriteria, CollectionCriteriaPatcher collectionCriteriaPatcher) : base(objectInfo, batchWideData, collectionCriteriaPatcher) {
			this.sorting = sorting;
			this.properties = properties;
			this.grouping = grouping;
			this.groupCriteria = groupCriteria;
		}
		public static SelectStatement GenerateSelect(XPClassInfo objectInfo, CriteriaOperator criteria, CriteriaOperatorCollection properties, SortingCollection sorting, CriteriaOperatorCollection grouping, CriteriaOperator groupCriteria, CollectionCriteriaPatcher collectionCriteriaPatcher, int topSelectedRecords)
		{
			// Each call gets a fresh BatchWideDataHolder; the row limit is applied after
			// generation.
			SelectStatement result = (SelectStatement)new ClientSelectSqlGenerator(objectInfo, new BatchWideDataHolder(objectInfo.Dictionary), properties, sorting, grouping, groupCriteria, collectionCriteriaPatcher).GenerateSql(criteria);
			result.TopSelectedRecords = topSelectedRecords;
			return result;
		}
		public static SelectStatement GenerateSelect(XPClassInfo objectInfo, CriteriaOperator criteria, MemberPathCollection properties, SortingCollection sorting, CriteriaOperatorCollection grouping, CriteriaOperator groupCriteria, CollectionCriteriaPatcher collectionCriteriaPatcher, int topSelectedRecords)
		{
			CriteriaOperatorCollection actualProperties = new CriteriaOperatorCollection();
			// Each member path becomes an OperandProperty of its string form before delegating.
			foreach (MemberInfoCollection property in properties) {
				actualProperties.Add(new OperandProperty(property.ToString()));
			}
			return GenerateSelect(objectInfo, criteria, actualProperties, sorting, grouping, groupCriteria, collectionCriteriaPatcher, topSelectedRecords);
		}
	}
}
