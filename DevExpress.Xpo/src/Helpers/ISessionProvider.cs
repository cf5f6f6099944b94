/*
 * Adds a Session to the data layer and dictionary a provider already exposes.
 */
namespace DevExpress.Xpo.Helpers;

public interface ISessionProvider : IDataLayerProvider {
    DevExpress.Xpo.Session Session { get; }
}
