/*
 * Rewrites a criterion so it can serve as a hint while objects of some classes are changed in a
 * transaction. A property reference is marked Indeterminate when its path passes through a class
 * that any changed class is assignable to. Otherwise the property is kept as a clone, and values
 * are always cloned unchanged. GetHintCriteria starts with objType as the only level and returns
 * the rewritten ExpandedCriteria.
 */
namespace DevExpress.Xpo.Helpers {
	using DevExpress.Data.Filtering;
	using DevExpress.Xpo.Metadata;
	using DevExpress.Data.Filtering.Helpers;
	using System.Collections;
	using System.Diagnostics;
	using DevExpress.Xpo;
    using DevExpress.Xpo.Metadata.Helpers;

	public class PersistentCriteriaInTransactionHintCriteriaGenerator : UnknownCriteriaEleminatorBase {
		readonly ICollection ChangedClassInfos;
		/// <summary>
		/// Nested contexts get a fresh instance through ProcessInContext that shares the same
		/// ChangedClassInfos.
		/// </summary>
		PersistentCriteriaInTransactionHintCriteriaGenerator(XPClassInfo[] upLevels, ICollection changedClassInfos) : base(upLevels) {
			ChangedClassInfos = changedClassInfos;
		}
		protected override ExpandedCriteriaHolder ProcessInContext(XPClassInfo[] upLevels, CriteriaOperator operand) {
			return new PersistentCriteriaInTransactionHintCriteriaGenerator(upLevels, ChangedClassInfos).Process(operand);
		}
		bool IsClassInfoChanged(XPClassInfo testClassInfo) {
			foreach(XPClassInfo ci in ChangedClassInfos) {
				// True when some changed class is the tested class or derives from it.
				if(ci.IsAssignableTo(testClassInfo))
					return true;
			}
			return false;
		}
		protected override object Visit(OperandProperty theOperand) {
			// When more than one level is in scope, a change affecting UpLevelsClassInfos[0] makes
			// every property indeterminate.
			if(UpLevelsClassInfos.Length > 1 && IsClassInfoChanged(UpLevelsClassInfos[0])) return ExpandedCriteriaHolder.Indeterminate(theOperand);
			EvaluatorProperty ep = EvaluatorProperty.Create(theOperand);
			XPClassInfo upClassInfo = UpLevelsClassInfos[ep.UpDepth];
			MemberInfoCollection mic = new MemberInfoCollection(upClassInfo, ep.PropertyPath);
			// The last member is skipped because only the references along the path lead to other
			// objects. For "A.B.Name", mic holds A, B and Name, and only the reference types of A
			// and B are tested.
			for(int i = 0; i < mic.Count - 1; ++i) {
				if(IsClassInfoChanged(mic[i].ReferenceType)) return ExpandedCriteriaHolder.Indeterminate(theOperand);
			}
			return new ExpandedCriteriaHolder((CriteriaOperator)theOperand.Clone());
		}
		protected override object Visit(OperandValue theOperand) {
			return new ExpandedCriteriaHolder((CriteriaOperator)theOperand.Clone());
		}
		public static CriteriaOperator GetHintCriteria(XPClassInfo objType, ICollection touchedClasses, CriteriaOperator pc) {
			return new PersistentCriteriaInTransactionHintCriteriaGenerator(new XPClassInfo[] { objType }, touchedClasses).Process(pc).ExpandedCriteria;
		}
	}
}
