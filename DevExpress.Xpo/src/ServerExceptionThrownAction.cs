/*
 * Action after a server exception: Skip is zero, Rethrow is one.
 */
namespace DevExpress.Xpo;

public enum ServerExceptionThrownAction {
    Skip = 0,
    
    Rethrow = 1
}
