/*
 * Builds a copy of a criteria tree in which each operand value holding an object mapped in the
 * nested unit of work's dictionary is replaced by that unit's parent object. GetNestedCriteria
 * creates a generator and calls Process. Process dispatches each node through Accept to the
 * matching Visit overload. Each overload calls Process on its child operands and builds a new
 * operator from the results. Property references and values of unmapped types are returned as the
 * same instances.
 */
using System.Collections.Generic;
using DevExpress.Xpo.DB;
using DevExpress.Data.Filtering;
using DevExpress.Data.Filtering.Exceptions;
using DevExpress.Xpo;
namespace DevExpress.Xpo.Helpers {
    using DevExpress.Xpo;
    public class ParentCriteriaGenerator : IClientCriteriaVisitor, ICriteriaVisitor {
        /// <summary>
        /// Supplies the dictionary lookup and GetParentObject used when translating values. It is
        /// set once by the constructor.
        /// </summary>
        protected readonly NestedUnitOfWork NUOW;

        protected ParentCriteriaGenerator(NestedUnitOfWork nuow)
        {
            NUOW = nuow;
        }
        #region IClientCriteriaVisitor Members

        object DevExpress.Data.Filtering.IClientCriteriaVisitor.Visit(DevExpress.Data.Filtering.OperandProperty theOperand)
        {
            return theOperand;
        }

        object DevExpress.Data.Filtering.IClientCriteriaVisitor.Visit(DevExpress.Data.Filtering.AggregateOperand theOperand)
        {
            // The collection property is kept as is. Process returns null for a missing condition,
            // so a condition-less aggregate stays condition-less.
            return new AggregateOperand(theOperand.CollectionProperty, Process(theOperand.AggregatedExpression), theOperand.AggregateType, Process(theOperand.Condition));
        }
        #endregion

        #region ICriteriaVisitor Members

        object DevExpress.Data.Filtering.ICriteriaVisitor.Visit(DevExpress.Data.Filtering.FunctionOperator theOperator)
        {
            // Starts with an empty operand list and appends each processed argument in turn, so
            // the argument order is preserved.
            FunctionOperator result = new FunctionOperator(theOperator.OperatorType, new CriteriaOperator[] { });
            foreach (CriteriaOperator par in theOperator.Operands)
            {
                result.Operands.Add(Process(par));
            }
            return result;
        }

        object DevExpress.Data.Filtering.ICriteriaVisitor.Visit(DevExpress.Data.Filtering.OperandValue theOperand)
        {
            // A null class info means the value's type is not mapped, such as a plain number or
            // string, so the operand can be reused unchanged.
            if (NUOW.Dictionary.QueryClassInfo(theOperand.Value) == null) return theOperand;
            return new OperandValue(NUOW.GetParentObject(theOperand.Value));
        }

        object DevExpress.Data.Filtering.ICriteriaVisitor.Visit(DevExpress.Data.Filtering.GroupOperator theOperator)
        {
            CriteriaOperator result = null;
            foreach (CriteriaOperator op in theOperator.Operands)
            {
                // Folding from null means And(A, B) becomes Combine(null, A) = A, then Combine(A,
                // B). A single operand therefore comes back unwrapped, and an empty group yields
                // null.
                result = GroupOperator.Combine(theOperator.OperatorType, result, Process(op));
            }
            return result;
        }

        object DevExpress.Data.Filtering.ICriteriaVisitor.Visit(DevExpress.Data.Filtering.InOperator theOperator)
        {
            DevExpress.Data.Filtering.InOperator result = new DevExpress.Data.Filtering.InOperator();
            result.LeftOperand = Process(theOperator.LeftOperand);
            foreach (CriteriaOperator op in theOperator.Operands)
            {
                result.Operands.Add(Process(op));
            }
            return result;
        }

        object DevExpress.Data.Filtering.ICriteriaVisitor.Visit(DevExpress.Data.Filtering.UnaryOperator theOperator)
        {
            return new UnaryOperator(theOperator.OperatorType, Process(theOperator.Operand));
        }

        object DevExpress.Data.Filtering.ICriteriaVisitor.Visit(DevExpress.Data.Filtering.BinaryOperator theOperator)
        {
            return new BinaryOperator(Process(theOperator.LeftOperand), Process(theOperator.RightOperand), theOperator.OperatorType);
        }

        object DevExpress.Data.Filtering.ICriteriaVisitor.Visit(DevExpress.Data.Filtering.BetweenOperator theOperator)
        {
            return new BetweenOperator(Process(theOperator.TestExpression), Process(theOperator.BeginExpression), Process(theOperator.EndExpression));
        }
        #endregion


        private CriteriaOperator Process(CriteriaOperator op)
        {
            // Lets optional children, such as a missing aggregate condition, pass through as null.
            if (object.ReferenceEquals(op, null)) return null;
            return (CriteriaOperator)op.Accept((ICriteriaVisitor)this);
        }

        public static CriteriaOperator GetNestedCriteria(NestedUnitOfWork nuow, CriteriaOperator op)
        {
            // Each call uses a fresh generator, whose only state is the unit of work.
            return new ParentCriteriaGenerator(nuow).Process(op);
        }
    }
}
