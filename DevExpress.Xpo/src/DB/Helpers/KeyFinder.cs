/*
 * Scans filter criteria for the values that the table's single-column primary key is required to
 * equal, and returns them as a list, or null when no such restriction can be shown. Visitor
 * results follow one scheme: the key marker for the key column, the literal for a value operand,
 * an ArrayList of candidate keys for Equal, In and groups, and null for anything else.
 */
using System.Data;
using System.Collections;
using DevExpress.Data.Filtering;
using DevExpress.Xpo.DB;
namespace DevExpress.Xpo.DB.Helpers {
    public class KeyFinder: IClientCriteriaVisitor {
        DataTable table;
		/// <summary>
		/// Marker returned for an operand naming the key column; it is compared by reference.
		/// </summary>
		static object key = new object();
		private object Process(CriteriaOperator criteria) {
            if(object.ReferenceEquals(criteria, null)) return null;
            return criteria.Accept(this);
        }
        object ICriteriaVisitor.Visit(FunctionOperator theOperator) {
            return null;
        }
        object ICriteriaVisitor.Visit(OperandValue theOperand) {
            return theOperand.Value;
        }
        object ICriteriaVisitor.Visit(GroupOperator theOperator) {
			int count = theOperator.Operands.Count;
			ArrayList operands = null;
			// In an Or group, any branch without a key list could match any row, so the whole
			// group yields null; an And group keeps the lists it finds and ignores other operands.
			// For example, Oid = 5 Or Oid In (6, 7) gives [5, 6, 7], and Oid = 5 And Name = 'x'
			// gives [5].
			for(int i = 0; i < count; i++) {
				object operand = Process((CriteriaOperator)theOperator.Operands[i]);
				ArrayList items = operand as ArrayList;
				if(items != null) {
					// The first list found is reused, and later lists are appended to it.
					if(operands == null) operands = items;
					else operands.AddRange(items);
				} else {
					if(theOperator.OperatorType == GroupOperatorType.Or) return null;
				}
			}
			return operands;
        }
        object ICriteriaVisitor.Visit(InOperator theOperator) {
			object leftObj = Process(theOperator.LeftOperand);
			if(!ReferenceEquals(leftObj, key)) return null;
			int count = theOperator.Operands.Count;
			ArrayList operands = new ArrayList(count);
			for(int i = 0; i < count; i++) {
				object rightObj = Process((CriteriaOperator)theOperator.Operands[i]);
				// Operands that evaluate to null, such as functions, are dropped; if none remain,
				// the In yields null.
				if(rightObj != null)
					operands.Add(rightObj);
			}
            return operands.Count > 0 ? operands : null;
        }
        object ICriteriaVisitor.Visit(UnaryOperator theOperator) {
            return null;
        }
        object ICriteriaVisitor.Visit(BinaryOperator theOperator) {
            if(theOperator.OperatorType != BinaryOperatorType.Equal) return null;
			object leftObj = Process(theOperator.LeftOperand);
			object rightObj = Process(theOperator.RightOperand);
			// Either side may hold the key column, so Oid = 5 and 5 = Oid both give [5].
			if(ReferenceEquals(leftObj, key) && rightObj != null) {
				ArrayList operands = new ArrayList(1);
				operands.Add(rightObj);
				return operands;
			}			
			if(ReferenceEquals(rightObj, key) && leftObj != null) {
				ArrayList operands = new ArrayList(1);
				operands.Add(leftObj);
				return operands;
			}
			return null;
        }
        object ICriteriaVisitor.Visit(BetweenOperator theOperator) {
            return null;
        }
        public KeyFinder(DataTable table) {
            this.table = table;
        }
        public IList Find(CriteriaOperator criteria) {
            // An absent or composite primary key gives null before the criteria is visited.
            if(table.PrimaryKey == null || table.PrimaryKey.Length != 1) return null;
            return (IList)Process(criteria);
        }
        object IClientCriteriaVisitor.Visit(OperandProperty theOperand) {
            if(table.PrimaryKey[0].ColumnName == theOperand.PropertyName) return key;
            return null;
        }
        object IClientCriteriaVisitor.Visit(AggregateOperand theOperand) {
            return null;
        }
    }
}
