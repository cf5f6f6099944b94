/*
 * The minimal persistent object: its owning Session and its class metadata.
 */
namespace DevExpress.Xpo;

using DevExpress.Xpo.Metadata;

public interface IXPSimpleObject {
    Session Session { get; }

    DevExpress.Xpo.Metadata.XPClassInfo ClassInfo { get; }
}
