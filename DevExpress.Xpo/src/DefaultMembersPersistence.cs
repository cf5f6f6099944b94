/*
 * Two member persistence modes; Default is zero, the value of an unset field.
 */
namespace DevExpress.Xpo;

public enum DefaultMembersPersistence {
    Default = 0,
    
    OnlyDeclaredAsPersistent = 1
}
