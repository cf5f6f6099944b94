/*
 * Three cache behaviors; Default is zero, which an unset field holds.
 */
namespace DevExpress.Xpo;

public enum CacheBehavior {
    Default = 0,
    
    Weak = 1,
    
    Strong = 2
}
