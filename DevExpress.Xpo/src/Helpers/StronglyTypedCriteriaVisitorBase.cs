/*
 * Adapts the two criteria visitor interfaces to one set of protected abstract Visit overloads, so
 * a subclass implements each node kind once and receives calls made through either interface. It
 * also keeps the chain of class infos for the current nesting level and computes the chain for a
 * nested collection scope, which subclasses use when they descend into an aggregate.
 */
namespace DevExpress.Xpo.Helpers {
	using System;
	using System.Collections;
	using DevExpress.Data.Filtering;
	using DevExpress.Data.Filtering.Helpers;
	using DevExpress.Xpo.Exceptions;
	using DevExpress.Xpo.Metadata;
	using DevExpress.Xpo.Metadata.Helpers;
	public abstract class StronglyTypedCriteriaVisitorBase : IClientCriteriaVisitor, ICriteriaVisitor {
		/// <summary>
		/// Index 0 is the current class and higher indexes are enclosing levels reached by
		/// up-references; the constructor rejects null.
		/// </summary>
		protected readonly XPClassInfo[] UpLevelsClassInfos;
		protected StronglyTypedCriteriaVisitorBase(XPClassInfo[] upLevelsClassInfos) {
			if (upLevelsClassInfos == null) throw new ArgumentNullException("upLevelsClassInfos");
			this.UpLevelsClassInfos = upLevelsClassInfos;
		}
		/// <summary>
		/// Keeps upLevels from prop.UpDepth onward in their order, then walks each path token from
		/// upLevels[prop.UpDepth], pushing each referenced or element class to the front. For
		/// example, upLevels [A, B], UpDepth 1 and a path of one collection of C gives [C, B].
		/// Every token, the last included, must be a reference or collection member, or this
		/// throws.
		/// </summary>
		protected static XPClassInfo[] GetUpLevels(XPClassInfo[] upLevels, EvaluatorProperty prop) {
			ArrayList list = new ArrayList();
			for (int i = upLevels.Length - 1; i >= prop.UpDepth; i--) { list.Insert(0, upLevels[i]); }
			XPClassInfo current = upLevels[prop.UpDepth];
			foreach (string part in prop.PropertyPathTokenized) {
				XPMemberInfo mi = MemberInfoCollection.GetMember(current, part);
				if (mi == null) throw new PropertyMissingException(current.FullName, part);
				if (mi.ReferenceType != null) {
					current = mi.ReferenceType;
				} else if (mi.IsCollection) {
					current = mi.CollectionElementType;
				} else {
					throw new ArgumentException(Res.GetString("PersistentAliasExpander_ReferenceOrCollectionExpectedInTheMiddleOfThePath", mi.Name));
				}
				list.Insert(0, current);
			}
			return (XPClassInfo[])list.ToArray(typeof(XPClassInfo));
		}
		protected XPClassInfo[] GetUpLevels(OperandProperty collection) {
			// A null or empty collection property stays at the current level and returns the same
			// array instance.
			if (object.ReferenceEquals(collection, null) || collection.PropertyName == null || collection.PropertyName.Length == 0) return this.UpLevelsClassInfos;
			return GetUpLevels(this.UpLevelsClassInfos, EvaluatorProperty.Create(collection));
		}
		protected abstract object Visit(OperandProperty theOperand);
		protected abstract object Visit(AggregateOperand theOperand);
		protected abstract object Visit(FunctionOperator theOperator);
		protected abstract object Visit(OperandValue theOperand);
		protected abstract object Visit(GroupOperator theOperator);
		protected abstract object Visit(InOperator theOperator);
		protected abstract object Visit(UnaryOperator theOperator);
		protected abstract object Visit(BinaryOperator theOperator);
		protected abstract object Visit(BetweenOperator theOperator);
		object IClientCriteriaVisitor.Visit(OperandProperty theOperand) { return Visit(theOperand); }
		object IClientCriteriaVisitor.Visit(AggregateOperand theOperand) { return Visit(theOperand); }
		object ICriteriaVisitor.Visit(FunctionOperator theOperator) { return Visit(theOperator); }
		object ICriteriaVisitor.Visit(OperandValue theOperand) { return Visit(theOperand); }
		object ICriteriaVisitor.Visit(GroupOperator theOperator) { return Visit(theOperator); }
		object ICriteriaVisitor.Visit(InOperator theOperator) { return Visit(theOperator); }
		object ICriteriaVisitor.Visit(UnaryOperator theOperator) { return Visit(theOperator); }
		object ICriteriaVisitor.Visit(BinaryOperator theOperator) { return Visit(theOperator); }
		object ICriteriaVisitor.Visit(BetweenOperator theOperator) { return Visit(theOperator); }
	}
}
