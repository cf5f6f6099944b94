/*
 * Collection change stages: before and after add (0, 1), before and after remove (2, 3).
 */
namespace DevExpress.Xpo;

public enum XPCollectionChangedType {
    BeforeAdd = 0,
    
    AfterAdd = 1,
    
    BeforeRemove = 2,
    
    AfterRemove = 3
}
