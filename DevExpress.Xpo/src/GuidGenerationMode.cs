/*
 * Two GUID generation modes; FrameworkDefault is zero and so the unset value.
 */
namespace DevExpress.Xpo;

public enum GuidGenerationMode {
    FrameworkDefault = 0,
    
    UuidCreateSequential = 1
}
