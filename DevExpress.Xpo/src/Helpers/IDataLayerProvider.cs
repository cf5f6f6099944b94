/*
 * Exposes a data layer alongside the dictionary inherited from IXPDictionaryProvider.
 */
namespace DevExpress.Xpo.Helpers;

using DevExpress.Xpo.Metadata.Helpers;

public interface IDataLayerProvider : IXPDictionaryProvider {
    IDataLayer DataLayer { get; }
}
