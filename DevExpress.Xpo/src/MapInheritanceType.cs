/*
 * Chooses whether a subclass maps to its parent's table or its own.
 */
namespace DevExpress.Xpo;

public enum MapInheritanceType {
    ParentTable = 0,
    
    OwnTable = 1
}
