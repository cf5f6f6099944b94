/*
 * Supports in-memory query processing over criteria trees. ReferenceColumnsFinder walks a join
 * node's condition as a visitor, descending only through AND groups, and collects equalities that
 * link a sub-node column to a parent-node column as ReferenceElement entries, with the parent
 * operand first. SortingComparer orders rows by evaluating each sort expression in turn and
 * negating the result for descending entries. InMemoryGroup is a value-equality key over an array
 * of group values. InMemoryGroupDescriptor lets evaluators read a group, held as an IList of rows,
 * through its first row, or enumerate all its rows for the empty collection name.
 */
using System;
using DevExpress.Xpo.DB;
using DevExpress.Data.Filtering;
using System.Collections;
using DevExpress.Xpo.DB.Helpers;
using DevExpress.Data.Filtering.Helpers;
namespace DevExpress.Xpo.DB.Helpers {
    public class ReferenceColumnsFinder: IQueryCriteriaVisitor{
        private readonly string SubNodeAlias;
        private readonly string ParentNodeAlias;
        private readonly ArrayList References = new ArrayList();
        private ReferenceColumnsFinder(string subNodeAlias, string parentNodeAlias) {
            this.SubNodeAlias = subNodeAlias;
            this.ParentNodeAlias = parentNodeAlias;
        }
        object ICriteriaVisitor.Visit(BetweenOperator theOperator) {
            return null;
        }
        private void ProcessBinary(BinaryOperator theOperator) {
            // Only equality comparisons count as references; every other binary operator is
            // ignored.
            if(theOperator.OperatorType != BinaryOperatorType.Equal) return;
            QueryOperand left = theOperator.LeftOperand as QueryOperand;
            QueryOperand right = theOperator.RightOperand as QueryOperand;
            // Both sides must be column operands, so a comparison against a constant or function
            // is skipped.
            if(object.ReferenceEquals(left, null) || object.ReferenceEquals(right, null)) return;
            // The parent-side operand always goes first, so both sub.A = parent.B and parent.B =
            // sub.A yield (parent.B, sub.A); equalities between other aliases add nothing.
            if(this.SubNodeAlias == left.NodeAlias && this.ParentNodeAlias == right.NodeAlias) {
                this.References.Add(new ReferenceElement(right, left));
            } else if(this.ParentNodeAlias == left.NodeAlias && this.SubNodeAlias == right.NodeAlias) {
                this.References.Add(new ReferenceElement(left, right));
            }
        }
        object ICriteriaVisitor.Visit(BinaryOperator theOperator) {
            this.ProcessBinary(theOperator);
            return null;
        }
        object ICriteriaVisitor.Visit(UnaryOperator theOperator) {
            return null;
        }
        object ICriteriaVisitor.Visit(InOperator theOperator) {
            return null;
        }
        object ICriteriaVisitor.Visit(GroupOperator theOperator) {
            // Only the operands of an And group are searched, so equalities nested inside Or or
            // Not groups are never collected.
            if(theOperator.OperatorType != GroupOperatorType.And)return null;
            for(int i=0; i< theOperator.Operands.Count;i++)
                this.SearchAt((CriteriaOperator)theOperator.Operands[i]);
            return null;
        }
        object ICriteriaVisitor.Visit(OperandValue theOperand) {
            return null;
        }
        object ICriteriaVisitor.Visit(FunctionOperator theOperator) {
            return null;
        }        
        object IQueryCriteriaVisitor.Visit(QueryOperand theOperand) {
            return null;
        }
        object IQueryCriteriaVisitor.Visit(QuerySubQueryContainer theOperand) {
            return null;
        }        
        private void SearchAt(CriteriaOperator criteria) {
            // A null condition, or a null operand inside a group, is skipped, which leaves the
            // result empty for a join with no condition.
            if(Object.ReferenceEquals(criteria, null))return;
            criteria.Accept(this);            
        }
        public static ReferenceElement[] FindJoinReferences(JoinNode subNode, JoinNode parentNode) {
            ReferenceColumnsFinder rcf = new ReferenceColumnsFinder(subNode.Alias, parentNode.Alias);
            rcf.SearchAt(subNode.Condition);
            // Matches come back in the order they were found in the condition tree.
            return (ReferenceElement[])rcf.References.ToArray(typeof (ReferenceElement));
        }        
    }
}
namespace DevExpress.Xpo.DB.Helpers { 
    public class SortingComparer: IComparer {
        ExpressionEvaluator[] evaluators;
        QuerySortingCollection operands;
        public SortingComparer(ExpressionEvaluator[] sortingEvaluators, QuerySortingCollection operands) {
            this.evaluators = sortingEvaluators;
            this.operands = operands;
        }
        int IComparer.Compare(object x, object y) {
            // Evaluators and sort operands are matched by index, so operands needs at least as
            // many entries as evaluators. A later key is consulted only when all earlier keys tie.
            for(int i = 0; i < evaluators.Length; i++) {
                ExpressionEvaluator evaluator = evaluators[i];
                // Comparer.Default puts null before any value and uses IComparable otherwise, so
                // values that cannot be compared throw here.
                int compareResult = Comparer.Default.Compare(evaluator.Evaluate(x), evaluator.Evaluate(y));
                if(compareResult != 0)
                    return operands[i].Direction == SortingDirection.Ascending ? compareResult : -compareResult;
            }
            return 0;
        }
    }
    public class InMemoryGroup {
        public readonly object[] GroupValues;
        public InMemoryGroup(object[] groupValues) {
            this.GroupValues = groupValues;
        }
        public override bool Equals(object obj) {
            InMemoryGroup another = obj as InMemoryGroup;
            if(another == null) return false;
            if(this.GroupValues.Length != another.GroupValues.Length) return false;
            // Values are compared from last to first, and the first mismatch decides; a null
            // equals only another null.
            for(int i = this.GroupValues.Length; i > 0; i--) {
                if(!object.Equals(this.GroupValues[i - 1], another.GroupValues[i - 1])) return false;
            }
            return true;
        }
        /// <summary>
        /// Hashes of non-null values are XORed, so nulls add nothing and order is lost: (1, 2) and
        /// (2, 1) hash the same but still differ under Equals.
        /// </summary>
        public override int GetHashCode() {
            int result = 0;
            foreach(object value in this.GroupValues) {
                if(value != null) {
                    result = result ^ value.GetHashCode();
                }
            }
            return result;
        }
    }
}
namespace DevExpress.Xpo.DB.Helpers {
    public class InMemoryGroupDescriptor: EvaluatorContextDescriptor {
        public readonly EvaluatorContextDescriptor InnerDescriptor;
        public InMemoryGroupDescriptor(EvaluatorContextDescriptor innerDescriptor) {
            this.InnerDescriptor = innerDescriptor;
        }
        /// <summary>
        /// The outer source must be an IList of rows, or the cast throws. A null or empty list
        /// yields null.
        /// </summary>
        private object GetInnerSource(object outerSource) {
            if (outerSource == null) return null;
            IList l = (IList)outerSource;
            if (l.Count == 0) return null;
            return l[0];
        }
        /// <summary>
        /// A group's property value is read from its first row, and an empty group gives null.
        /// </summary>
        public override object GetPropertyValue(object source, EvaluatorProperty propertyPath) {
            object inner = this.GetInnerSource(source);
            if (inner == null) return null;
            return this.InnerDescriptor.GetPropertyValue(inner, propertyPath);
        }
        public override EvaluatorContext GetNestedContext(object source, string propertyPath) {
            object inner = this.GetInnerSource(source);
            if (inner == null) return null;
            return InnerDescriptor.GetNestedContext(inner, propertyPath);
        }
        public override IEnumerable GetCollectionContexts(object source, string collectionName) {
            // A non-empty name reads that collection from the first row. The empty name enumerates
            // the group's own rows, each evaluated through the inner descriptor.
            if (collectionName != String.Empty) {
                object inner = this.GetInnerSource(source);
                if (inner == null) return null;
                return InnerDescriptor.GetCollectionContexts(inner, collectionName);
            } else return new CollectionContexts(this.InnerDescriptor, (IEnumerable)source);
        }
    }
}
