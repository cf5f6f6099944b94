/*
 * Builds the select statement for an aggregate subquery nested inside a parent generator. Names
 * starting with "^." refer to the parent; they are rewritten against the split collection path and
 * resolved by the parent, which also supplies node aliases. The optional aggregate property
 * becomes the single selected operand. ManySubSelectQueryGenerator starts from the intermediate
 * class and routes local names through its reference member.
 */
using System;
using DevExpress.Data.Filtering;
using DevExpress.Xpo.Metadata;
using DevExpress.Xpo.DB;
namespace DevExpress.Xpo.Generators {
	public class SubSelectQueryGenerator : BaseQueryGenerator {
		string[] propertyName;
		BaseQueryGenerator parent;
		/// <summary>
		/// The criteria is patched and joined before the selected value is resolved.
		/// </summary>
		protected override void InternalGenerateSql(CriteriaOperator criteria) {
			CriteriaOperator op = PatchCriteria(criteria);
			BuildAssociationTree(op);
			AddSelectValue();
		}
		CriteriaOperator aggregateProperty;
		void AddSelectValue() {
			// With no aggregate property, the statement gets no operands.
			if(!object.ReferenceEquals(aggregateProperty, null)) {
				object prop = Process(aggregateProperty);
				if(prop is PropertyAlias) {
					PropertyAlias alias = (PropertyAlias)prop;
					Root.Operands.Add(new QueryOperand(Root.GetColumn(alias.MappingField), alias.Node.Alias));
				} else {
					Root.Operands.Add((CriteriaOperator)prop);
				}
			}
		}
		protected internal override string GetNextNodeAlias() {
			// Aliases come from the parent, so they are numbered once across the whole query.
			return parent.GetNextNodeAlias();
		}
		protected internal override PropertyAlias GetPropertyNode(OperandProperty property, JoinType type) {
			string propertyName = property.PropertyName;
			if(propertyName.StartsWith("^.")) {
				// A join operand already carries its resolved node, so that node is returned
				// directly.
				if(property is JoinOperandProperty) return ((JoinOperandProperty)property).Alias;
				int length = this.propertyName.Length;
				// num counts the leading "^." markers. Example with path "Customer.Orders" (length
				// 2): "^.Name" gives num 1, so the text becomes ".Name", then "Customer.Name".
				// "^.^.X" gives num 2, which is not below 2, so the text becomes "X" and is
				// resolved in the parent.
				int num = propertyName.LastIndexOf("^.") / 2 + 1;
				if(num < length)
				{
					propertyName = propertyName.Remove(0, num * 2 - 1);
					propertyName = String.Join(".", this.propertyName, 0, length - num) + propertyName;
				} else {
					propertyName = propertyName.Remove(0, length * 2);
				}
				return parent.GetPropertyNode(new OperandProperty(propertyName), type);
			} else {
				// Properties local to the subquery join with the join type the caller asked for.
				return base.GetPropertyNode(property, type);
			}
		}
		public SubSelectQueryGenerator(BaseQueryGenerator parent, BatchWideDataHolder batchWideData, string propertyName, XPClassInfo objectInfo, CriteriaOperator aggregateProperty, Aggregate aggregate, CollectionCriteriaPatcher collectionCriteriaPatcher) : base(objectInfo, batchWideData, collectionCriteriaPatcher) {
			this.aggregateProperty = aggregateProperty;
			// Stored as segments so that up-level references can drop trailing segments.
			this.propertyName = propertyName.Split('.');
			this.parent = parent;
		}
		public BaseStatement GenerateSelect(CriteriaOperator criteria) {
			return GenerateSql(criteria);
		}
		protected override BaseStatement CreateRootStatement(DBTable table, string alias) {
			return new SelectStatement(table, alias);
		}
	}
	public class ManySubSelectQueryGenerator : SubSelectQueryGenerator {
		XPMemberInfo refProperty;
		protected internal override PropertyAlias GetPropertyNode(OperandProperty property, JoinType type) {
			string propertyName = property.PropertyName;
			// "!" stands for the member associated with the reference; other local names are
			// prefixed with the reference name; names starting with "^." pass through unchanged.
			if(propertyName == "!") property = new OperandProperty(refProperty.GetAssociatedMember().Name);
			else if(!propertyName.StartsWith("^.")) property = new OperandProperty(refProperty.Name + '.' + propertyName);
			return base.GetPropertyNode(property, type);
		}
		/// <summary>
		/// The subquery is rooted at the reference member's intermediate class rather than at a
		/// class passed by the caller.
		/// </summary>
		public ManySubSelectQueryGenerator(XPMemberInfo refProperty, BaseQueryGenerator parent, BatchWideDataHolder batchWideData, string propertyName, CriteriaOperator aggregateProperty, Aggregate aggregate, CollectionCriteriaPatcher collectionCriteriaPatcher) : base(parent, batchWideData, propertyName, refProperty.IntermediateClass, aggregateProperty, aggregate, collectionCriteriaPatcher) {
			this.refProperty = refProperty;
		}
	}
}
