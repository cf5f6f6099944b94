/*
 * Change reasons; PropertyChanged is zero, and the last covers a descriptor change within
 * BeginEdit.
 */
namespace DevExpress.Xpo;

public enum ObjectChangeReason {
    PropertyChanged = 0,
    
    Reset = 1,
    
    Delete = 2,
    
    EndEdit = 3,
    
    CancelEdit = 4,
    
    BeginEdit = 5,
    
    BeforePropertyDescriptorChangeWithinBeginEdit = 6
}
