/*
 * Two evaluation points for persistent criteria; BeforeTransaction is zero, the unset value.
 */
namespace DevExpress.Xpo;

public enum PersistentCriteriaEvaluationBehavior {
    BeforeTransaction = 0,
    
    InTransaction = 1
}
