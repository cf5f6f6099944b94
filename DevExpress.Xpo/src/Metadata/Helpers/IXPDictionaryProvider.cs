/*
 * Exposes an XPDictionary to callers that need class metadata.
 */
namespace DevExpress.Xpo.Metadata.Helpers;

public interface IXPDictionaryProvider {
    DevExpress.Xpo.Metadata.XPDictionary Dictionary { get; }
}
