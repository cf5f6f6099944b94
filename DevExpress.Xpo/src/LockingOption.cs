/*
 * Two locking choices; None is zero and so an unset field's value.
 */
namespace DevExpress.Xpo;

public enum LockingOption {
    None = 0,
    
    Optimistic = 1
}
