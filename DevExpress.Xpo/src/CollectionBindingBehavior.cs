/*
 * Combinable flags; AllowNew | AllowRemove gives 3, and AllowNone (0) allows neither.
 */
namespace DevExpress.Xpo;

[System.Flags]
public enum CollectionBindingBehavior {
    AllowNone = 0,
    
    AllowNew = 1,
    
    AllowRemove = 2
}
