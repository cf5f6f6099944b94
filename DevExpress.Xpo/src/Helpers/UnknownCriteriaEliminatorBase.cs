/*
 * Rewrites a criteria tree node by node, folding constant true and false branches and marking
 * subtrees that cannot be kept as criteria as needing post-processing, with the cause recorded as
 * a string. Each Visit returns an ExpandedCriteriaHolder in which null criteria mean true, the
 * fixed 1 = 2 criterion means false, and a non-null cause means the result is partial or
 * indeterminate. Property and value operands are left to subclasses, which also supply
 * ProcessInContext for aggregate scopes. The underNot flag records whether the current node sits
 * under an odd number of Not operators, because that swaps how And and Or may drop uncertain
 * parts.
 */
namespace DevExpress.Xpo.Helpers {
	using System;
	using DevExpress.Data.Filtering;
	using DevExpress.Xpo.Metadata;
	using System.Diagnostics;
	public abstract class UnknownCriteriaEleminatorBase : StronglyTypedCriteriaVisitorBase {
		bool underNot = false;
		protected UnknownCriteriaEleminatorBase(XPClassInfo[] upLevelsClassInfo) : base(upLevelsClassInfo) { }
		abstract protected ExpandedCriteriaHolder ProcessInContext(XPClassInfo[] upLevels, CriteriaOperator operand);
		/// <summary>
		/// The collection property is processed first because its expanded form fixes the class
		/// chain in which the aggregated expression and condition are processed; any indeterminate
		/// part makes the whole aggregate indeterminate.
		/// </summary>
		protected sealed override object Visit(AggregateOperand theOperand) {		
			ExpandedCriteriaHolder collection = this.Process(theOperand.CollectionProperty);
			if (collection.RequiresPostProcessing) return ExpandedCriteriaHolder.Indeterminate(collection.PostProcessingCause);
			// Expects the subclass to expand a collection property into an OperandProperty; any
			// other result makes this cast throw.
			OperandProperty collectionOperand = (OperandProperty)(object)collection.ExpandedCriteria;
			XPClassInfo[] newUpLevels = this.GetUpLevels(collectionOperand);
			ExpandedCriteriaHolder expression = this.ProcessInContext(newUpLevels, theOperand.AggregatedExpression);
			if (expression.RequiresPostProcessing) return ExpandedCriteriaHolder.Indeterminate(expression.PostProcessingCause);
			ExpandedCriteriaHolder condition = this.ProcessInContext(newUpLevels, theOperand.Condition);
			if (condition.RequiresPostProcessing) return ExpandedCriteriaHolder.Indeterminate(condition.PostProcessingCause);
			// A condition folded to false means no element matches, so the aggregate is replaced
			// by its value over an empty set.
			if (condition.IsFalse) return this.GetFalseConditionAggregate(theOperand.AggregateType);
			CriteriaOperator result = new AggregateOperand(collectionOperand, expression.ExpandedCriteria, theOperand.AggregateType, condition.ExpandedCriteria);
			return new ExpandedCriteriaHolder(result);
		}
		/// <summary>
		/// Exists over no elements is false and Count is 0; every other aggregate type yields a
		/// null value.
		/// </summary>
		ExpandedCriteriaHolder GetFalseConditionAggregate(Aggregate aggregate) {
			switch(aggregate) {
				case Aggregate.Exists:
					return ExpandedCriteriaHolder.False;
				case Aggregate.Count:
					return new ExpandedCriteriaHolder(new OperandValue(0));
				default:
					return new ExpandedCriteriaHolder(new OperandValue(null));
			}
		}
		protected sealed override object Visit(FunctionOperator theOperator) {
			// Any indeterminate argument makes the whole function indeterminate; a null argument
			// is carried on as null, since Process maps null to True.
			FunctionOperator newOp = new FunctionOperator(theOperator.OperatorType, new CriteriaOperator[0]);
			foreach(CriteriaOperator op in theOperator.Operands) {
				ExpandedCriteriaHolder c = this.Process(op);
				if (c.RequiresPostProcessing) return ExpandedCriteriaHolder.Indeterminate(c.PostProcessingCause);
				newOp.Operands.Add(c.ExpandedCriteria);
			}
			return new ExpandedCriteriaHolder(newOp);
		}
		/// <summary>
		/// Null operands are skipped. In an And a false operand ends the group as False; in an Or a
		/// definite true operand ends it as True. Other true operands are dropped, and
		/// indeterminate ones, which also report IsTrue, are counted but not combined, leaving only
		/// their cause. For example, And(X, uncertain) gives X with the cause, a looser filter that
		/// still carries the cause.
		/// </summary>
		protected sealed override object Visit(GroupOperator theOperator) {
			bool hasFalse = false;
			int processed = 0;
			CriteriaOperator expressionSoFar = null;
			string cause = null;
			foreach (CriteriaOperator op in theOperator.Operands) {
				if (object.ReferenceEquals(op, null)) continue;
				ExpandedCriteriaHolder c = this.Process(op);
				if (c.RequiresPostProcessing) cause = c.PostProcessingCause;
				if(c.IsFalse) {
					hasFalse = true;
					if (theOperator.OperatorType == GroupOperatorType.And) return ExpandedCriteriaHolder.False;
				}
				else {
					++processed;
					if (c.IsTrue) {
						// An indeterminate operand also has null criteria, so the cause check
						// keeps it from settling an Or as True.
						if (!c.RequiresPostProcessing && theOperator.OperatorType == GroupOperatorType.Or) return ExpandedCriteriaHolder.True;
					}
					else {
						expressionSoFar = GroupOperator.Combine(theOperator.OperatorType, expressionSoFar, c.ExpandedCriteria);
					}
				}
			}
			// An And with a false operand has already returned, so this is an Or whose operands
			// were all false; a group of only null operands falls through to True.
			if (hasFalse && processed == 0) {
				return ExpandedCriteriaHolder.False;
			}
			else if (processed > 1 && cause != null && (int)theOperator.OperatorType == (this.underNot ? (int)GroupOperatorType.And : (int)GroupOperatorType.Or)) {
				// With more than one kept operand, dropping an uncertain one could lose matches in
				// an Or, or in an And under Not where the roles swap, so the whole group becomes
				// Indeterminate.
				return ExpandedCriteriaHolder.Indeterminate(cause);
			}
			return new ExpandedCriteriaHolder(expressionSoFar, cause);
		}
		protected sealed override object Visit(InOperator theOperator) {
			ExpandedCriteriaHolder op = this.Process(theOperator.LeftOperand);
			if (op.RequiresPostProcessing) return ExpandedCriteriaHolder.Indeterminate(op.PostProcessingCause);
			InOperator resultOp = new InOperator(op.ExpandedCriteria, new CriteriaOperator[0]);
			string cause = null;
			foreach (CriteriaOperator o in theOperator.Operands) {
				ExpandedCriteriaHolder c = this.Process(o);
				if (c.RequiresPostProcessing) {
					cause = c.PostProcessingCause;
					// Outside Not an uncertain list item could add matches, so the whole In is
					// Indeterminate; under Not the item is left out and the cause carried.
					if (!this.underNot) return ExpandedCriteriaHolder.Indeterminate(cause);
					continue;
				}
				resultOp.Operands.Add(c.ExpandedCriteria);
			}
			// Every list item was uncertain, so nothing remains to test.
			if (cause != null && resultOp.Operands.Count == 0) return ExpandedCriteriaHolder.Indeterminate(cause);
			return new ExpandedCriteriaHolder(resultOp, cause);
		}
		protected sealed override object Visit(UnaryOperator theOperator) {                        
			ExpandedCriteriaHolder op;
			if (theOperator.OperatorType == UnaryOperatorType.Not) {
				// Flipped on entry and restored in finally, so nested Not operators toggle it and
				// an exception leaves it as the caller had it.
				this.underNot = !this.underNot;
				try {
					op = this.Process(theOperator.Operand);
					// Indeterminate holders also report IsTrue, so the cause is checked first: Not
					// of an indeterminate stays indeterminate, Not of a plain true is False.
					if (op.IsTrue) {
						if (op.RequiresPostProcessing) return ExpandedCriteriaHolder.Indeterminate(op.PostProcessingCause);
						return ExpandedCriteriaHolder.False;
					}
					if (op.IsFalse) {
						return ExpandedCriteriaHolder.True;
					}
					// A partial result keeps its cause after negation.
					return new ExpandedCriteriaHolder(op.ExpandedCriteria.Not(), op.PostProcessingCause);
				}
				finally {
					this.underNot = !this.underNot;
				}
			}
			else {
				op = this.Process(theOperator.Operand);
				if (op.RequiresPostProcessing) return ExpandedCriteriaHolder.Indeterminate(op.PostProcessingCause);
				CriteriaOperator operand = new UnaryOperator(theOperator.OperatorType, op.ExpandedCriteria);
				return new ExpandedCriteriaHolder(operand);
			}
		}
		protected sealed override object Visit(BinaryOperator theOperator) {
			ExpandedCriteriaHolder left = this.Process(theOperator.LeftOperand);
			if (left.RequiresPostProcessing) return ExpandedCriteriaHolder.Indeterminate(left.PostProcessingCause);
			ExpandedCriteriaHolder right = this.Process(theOperator.RightOperand);
			if (right.RequiresPostProcessing) return ExpandedCriteriaHolder.Indeterminate(right.PostProcessingCause);
			BinaryOperator result = new BinaryOperator(left.ExpandedCriteria, right.ExpandedCriteria, theOperator.OperatorType);
			// A side that was null or folded to True has null criteria, which this rejects with an
			// exception.
			if (object.ReferenceEquals(result.LeftOperand, null)) throw new ArgumentNullException("result.LeftOperand", Res.GetString("Generator_OneOfBinaryOperatorsOperandsIsNull"));
			if (object.ReferenceEquals(result.RightOperand, null)) throw new ArgumentNullException("result.RightOperand", Res.GetString("Generator_OneOfBinaryOperatorsOperandsIsNull"));
			return new ExpandedCriteriaHolder(result);
		}
		protected sealed override object Visit(BetweenOperator theOperator) {
			ExpandedCriteriaHolder testExpression = this.Process(theOperator.TestExpression);
			if (testExpression.RequiresPostProcessing) return ExpandedCriteriaHolder.Indeterminate(testExpression.PostProcessingCause);
			ExpandedCriteriaHolder beginExpression = this.Process(theOperator.BeginExpression);
			if (beginExpression.RequiresPostProcessing) return ExpandedCriteriaHolder.Indeterminate(beginExpression.PostProcessingCause);
			ExpandedCriteriaHolder endExpression = this.Process(theOperator.EndExpression);
			if (endExpression.RequiresPostProcessing) return ExpandedCriteriaHolder.Indeterminate(endExpression.PostProcessingCause);
			CriteriaOperator result = new BetweenOperator(testExpression.ExpandedCriteria, beginExpression.ExpandedCriteria, endExpression.ExpandedCriteria);
			return new ExpandedCriteriaHolder(result);
		}
		protected ExpandedCriteriaHolder Process(CriteriaOperator operand) {
			// A missing operand counts as True, so absent conditions drop out of groups and
			// aggregates.
			if (object.ReferenceEquals(operand, null)) return ExpandedCriteriaHolder.True;
			return (ExpandedCriteriaHolder)operand.Accept(this);
		}
	}
	public class ExpandedCriteriaHolder {
		/// <summary>
		/// The canonical false value; IsFalse compares against it with object.Equals rather than by
		/// reference.
		/// </summary>
		public static readonly CriteriaOperator AlwaysFalseCriteria = new OperandValue(1) == new OperandValue(2);
		public readonly CriteriaOperator ExpandedCriteria;
		public readonly string PostProcessingCause;
		public bool RequiresPostProcessing { get { return this.PostProcessingCause != null; } }
		public ExpandedCriteriaHolder(CriteriaOperator expandedCriteria) : this(expandedCriteria, null) { }
		public ExpandedCriteriaHolder(CriteriaOperator expandedCriteria, string postProcessingCause) {
			this.ExpandedCriteria = expandedCriteria;
			this.PostProcessingCause = postProcessingCause;
		}
		/// <summary>
		/// Also true for Indeterminate holders, whose criteria are null too; callers check
		/// RequiresPostProcessing to tell them apart.
		/// </summary>
		public bool IsTrue { get { return object.ReferenceEquals(ExpandedCriteria, null); } }
		public bool IsFalse { get { return object.Equals(ExpandedCriteria, AlwaysFalseCriteria); } }
		public static readonly ExpandedCriteriaHolder True = new ExpandedCriteriaHolder(null);
		public static readonly ExpandedCriteriaHolder False = new ExpandedCriteriaHolder(AlwaysFalseCriteria);
		public static ExpandedCriteriaHolder Indeterminate(string causeProperty) {
			Debug.Assert(causeProperty != null);
			return new ExpandedCriteriaHolder(null, causeProperty);
		}
		public static ExpandedCriteriaHolder Indeterminate(OperandProperty indeterminateProperty) {
			string causeProperty = indeterminateProperty.PropertyName;
			// A null property name becomes an empty cause, which is still non-null, so the holder
			// reports RequiresPostProcessing.
			if (causeProperty == null) causeProperty = string.Empty;
			return Indeterminate(causeProperty);
		}
	}
}
