/*
 * A parameterless, void callback type, named for a hard reset.
 */
namespace DevExpress.Xpo.Helpers;

public delegate void HardResetDelegate();
